namespace LorraLin.Interface.Core
{
    partial class FrmSpreadMarket
    {
        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSpreadMarket));
            this.pnlSellRate = new System.Windows.Forms.Panel();
            this.btnSellRateOptions = new System.Windows.Forms.Button();
            this.lblSellRate = new System.Windows.Forms.Label();
            this.txtSellRate = new System.Windows.Forms.TextBox();
            this.lblSellYearRateColor = new System.Windows.Forms.Label();
            this.lblSellRateSource = new System.Windows.Forms.Label();
            this.pnlBuyRate = new System.Windows.Forms.Panel();
            this.btnBuyRateOptions = new System.Windows.Forms.Button();
            this.lblBuyRate = new System.Windows.Forms.Label();
            this.txtBuyRate = new System.Windows.Forms.TextBox();
            this.lblBuyRateColor = new System.Windows.Forms.Label();
            this.lblBuyRateSource = new System.Windows.Forms.Label();
            this.pnlSellWorkDays = new System.Windows.Forms.Panel();
            this.btnSellWorkDaysOptions = new System.Windows.Forms.Button();
            this.lblSellWorkDays = new System.Windows.Forms.Label();
            this.nudSellWorkDays = new System.Windows.Forms.NumericUpDown();
            this.chkSellAutoWorkDays = new System.Windows.Forms.CheckBox();
            this.lblSellWorkDaysColor = new System.Windows.Forms.Label();
            this.btnSellCalendar = new System.Windows.Forms.Button();
            this.pnlBuyWorkDays = new System.Windows.Forms.Panel();
            this.btnBuyWorkDaysOptions = new System.Windows.Forms.Button();
            this.lblBuyWorkDays = new System.Windows.Forms.Label();
            this.nudBuyWorkDays = new System.Windows.Forms.NumericUpDown();
            this.chkBuyAutoWorkDays = new System.Windows.Forms.CheckBox();
            this.btnBuyCalendar = new System.Windows.Forms.Button();
            this.lblBuyWorkDaysColor = new System.Windows.Forms.Label();
            this.pnlSellJumpQty = new System.Windows.Forms.Panel();
            this.btnSellJumpQtyOptions = new System.Windows.Forms.Button();
            this.lblSellJumpQty = new System.Windows.Forms.Label();
            this.nudSellJumpQty = new System.Windows.Forms.NumericUpDown();
            this.lblSellJumpQtyColor = new System.Windows.Forms.Label();
            this.pnlBuyJumpQty = new System.Windows.Forms.Panel();
            this.btnBuyJumpQtyOptions = new System.Windows.Forms.Button();
            this.lblBuyJumpQty = new System.Windows.Forms.Label();
            this.nudBuyJumpQty = new System.Windows.Forms.NumericUpDown();
            this.lblBuyJumpQtyColor = new System.Windows.Forms.Label();
            this.pnlSellTol = new System.Windows.Forms.Panel();
            this.lblSellTol = new System.Windows.Forms.Label();
            this.btnSellTolOptions = new System.Windows.Forms.Button();
            this.nudSellTol = new System.Windows.Forms.NumericUpDown();
            this.lblSellTolColor = new System.Windows.Forms.Label();
            this.pnlSellMissLegQty = new System.Windows.Forms.Panel();
            this.lblSellMissLegQty = new System.Windows.Forms.Label();
            this.btnSellMissLegQtyOptions = new System.Windows.Forms.Button();
            this.nudSellMissLegQty = new System.Windows.Forms.NumericUpDown();
            this.lblSellMissLegQtyColor = new System.Windows.Forms.Label();
            this.pnlBuyTol = new System.Windows.Forms.Panel();
            this.lblBuyTol = new System.Windows.Forms.Label();
            this.btnBuyTolOptions = new System.Windows.Forms.Button();
            this.lblBuyTolColor = new System.Windows.Forms.Label();
            this.nudBuyTol = new System.Windows.Forms.NumericUpDown();
            this.pnlBuyMissLegQty = new System.Windows.Forms.Panel();
            this.lblBuyMissLegQty = new System.Windows.Forms.Label();
            this.btnBuyMissLegQtyOptions = new System.Windows.Forms.Button();
            this.lblBuyMissLegQtyColor = new System.Windows.Forms.Label();
            this.nudBuyMissLegQty = new System.Windows.Forms.NumericUpDown();
            this.pnlSellPartialMissLegQty = new System.Windows.Forms.Panel();
            this.lblSellPartialMissLegQty = new System.Windows.Forms.Label();
            this.btnSellPartialMissLegQtyOptions = new System.Windows.Forms.Button();
            this.nudSellPartialMissLegQty = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlBuyPartialMissLegQty = new System.Windows.Forms.Panel();
            this.lblBuyPartialMissLegQty = new System.Windows.Forms.Label();
            this.btnBuyPartialMissLegQtyOptions = new System.Windows.Forms.Button();
            this.nudBuyPartialMissLegQty = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.tlpSellSymbol = new System.Windows.Forms.TableLayoutPanel();
            this.lblSellSymbol = new System.Windows.Forms.Label();
            this.lblSellSymbolColor = new System.Windows.Forms.Label();
            this.cmbSellSymbol = new CmbSymbolWithType();
            this.tlpBuySymbol = new System.Windows.Forms.TableLayoutPanel();
            this.lblBuySymbolColor = new System.Windows.Forms.Label();
            this.lblBuySymbol = new System.Windows.Forms.Label();
            this.cmbBuySymbol = new CmbSymbolWithType();
            this.pnlClient = new System.Windows.Forms.Panel();
            this.cmbClient = new System.Windows.Forms.ComboBox();
            this.lblClient = new System.Windows.Forms.Label();
            this.flpSpreadCloseInterval = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSpreadCloseInterval = new System.Windows.Forms.Label();
            this.btnSpreadCloseIntervalOptions = new System.Windows.Forms.Button();
            this.txtSpreadCloseInterval = new System.Windows.Forms.TextBox();
            this.flpMaxReplacement = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMaxReplacement = new System.Windows.Forms.Label();
            this.btnMaxReplacementOptions = new System.Windows.Forms.Button();
            this.txtMaxReplacement = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.flpSuspendTime = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSuspendTime = new System.Windows.Forms.Label();
            this.btnSuspendTimeOptions = new System.Windows.Forms.Button();
            this.dtpSuspendTime = new System.Windows.Forms.DateTimePicker();
            this.pnlEndTime = new System.Windows.Forms.Panel();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.chkEndTime = new System.Windows.Forms.CheckBox();
            this.pnlStartTime = new System.Windows.Forms.Panel();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.chkUseExecutionStartTime = new System.Windows.Forms.CheckBox();
            this.ucSymbolList = new LorraLin.Interface.Core.UcSymbolList();
            this.flpMaxExposure = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMaxExposure = new System.Windows.Forms.Label();
            this.btnCoef2 = new System.Windows.Forms.Button();
            this.txtMaxExposure = new System.Windows.Forms.TextBox();
            this.chkIgnoreTunnel = new System.Windows.Forms.CheckBox();
            this.chkExecOnlyOnPrice = new System.Windows.Forms.CheckBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.txtBuyDivisionTol = new System.Windows.Forms.TextBox();
            this.txtSellDivisionTol = new System.Windows.Forms.TextBox();
            this.txtSellQty = new System.Windows.Forms.TextBox();
            this.txtBuyQty = new System.Windows.Forms.TextBox();
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.flpCheckBoxes = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlBuyDivisionTol = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.lblBuyDivisionTol = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlSellDivisionTol = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.lblSellDivisionTol = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tlpSellQty = new System.Windows.Forms.Panel();
            this.lblSellQty = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tlpBuyQty = new System.Windows.Forms.Panel();
            this.lblBuyQty = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.pnlSellRate.SuspendLayout();
            this.pnlBuyRate.SuspendLayout();
            this.pnlSellWorkDays.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellWorkDays)).BeginInit();
            this.pnlBuyWorkDays.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyWorkDays)).BeginInit();
            this.pnlSellJumpQty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellJumpQty)).BeginInit();
            this.pnlBuyJumpQty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyJumpQty)).BeginInit();
            this.pnlSellTol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellTol)).BeginInit();
            this.pnlSellMissLegQty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellMissLegQty)).BeginInit();
            this.pnlBuyTol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyTol)).BeginInit();
            this.pnlBuyMissLegQty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyMissLegQty)).BeginInit();
            this.pnlSellPartialMissLegQty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellPartialMissLegQty)).BeginInit();
            this.pnlBuyPartialMissLegQty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyPartialMissLegQty)).BeginInit();
            this.tlpSellSymbol.SuspendLayout();
            this.tlpBuySymbol.SuspendLayout();
            this.pnlClient.SuspendLayout();
            this.flpSpreadCloseInterval.SuspendLayout();
            this.flpMaxReplacement.SuspendLayout();
            this.flpSuspendTime.SuspendLayout();
            this.pnlEndTime.SuspendLayout();
            this.pnlStartTime.SuspendLayout();
            this.flpMaxExposure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.flpCheckBoxes.SuspendLayout();
            this.pnlBuyDivisionTol.SuspendLayout();
            this.pnlSellDivisionTol.SuspendLayout();
            this.tlpSellQty.SuspendLayout();
            this.tlpBuyQty.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSellRate
            // 
            this.pnlSellRate.AccessibleName = "pnlSellRate";
            this.pnlSellRate.Controls.Add(this.btnSellRateOptions);
            this.pnlSellRate.Controls.Add(this.lblSellRate);
            this.pnlSellRate.Controls.Add(this.txtSellRate);
            this.pnlSellRate.Controls.Add(this.lblSellYearRateColor);
            this.pnlSellRate.Controls.Add(this.lblSellRateSource);
            this.pnlSellRate.Location = new System.Drawing.Point(162, 169);
            this.pnlSellRate.Margin = new System.Windows.Forms.Padding(1);
            this.pnlSellRate.Name = "pnlSellRate";
            this.pnlSellRate.Size = new System.Drawing.Size(159, 57);
            this.pnlSellRate.TabIndex = 14;
            // 
            // btnSellRateOptions
            // 
            this.btnSellRateOptions.AccessibleName = "btnSellRateOptions";
            this.btnSellRateOptions.FlatAppearance.BorderSize = 0;
            this.btnSellRateOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellRateOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSellRateOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellRateOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSellRateOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSellRateOptions.Location = new System.Drawing.Point(141, 2);
            this.btnSellRateOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnSellRateOptions.Name = "btnSellRateOptions";
            this.btnSellRateOptions.Size = new System.Drawing.Size(15, 12);
            this.btnSellRateOptions.TabIndex = 2;
            this.btnSellRateOptions.TabStop = false;
            this.btnSellRateOptions.UseVisualStyleBackColor = true;
            this.btnSellRateOptions.Visible = false;
            // 
            // lblSellRate
            // 
            this.lblSellRate.AccessibleName = "lblSellRate";
            this.lblSellRate.AutoEllipsis = true;
            this.lblSellRate.BackColor = System.Drawing.Color.Transparent;
            this.lblSellRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellRate.Location = new System.Drawing.Point(26, 1);
            this.lblSellRate.Name = "lblSellRate";
            this.lblSellRate.Size = new System.Drawing.Size(124, 14);
            this.lblSellRate.TabIndex = 0;
            this.lblSellRate.Text = "Sell year. rate (%)";
            this.lblSellRate.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // txtSellRate
            // 
            this.txtSellRate.AccessibleName = "txtSellRate";
            this.errorProvider.SetIconAlignment(this.txtSellRate, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtSellRate, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtSellRate.Location = new System.Drawing.Point(28, 17);
            this.txtSellRate.Name = "txtSellRate";
            this.txtSellRate.Size = new System.Drawing.Size(120, 20);
            this.txtSellRate.TabIndex = 1;
            this.txtSellRate.Validating += new System.ComponentModel.CancelEventHandler(this.txtSellRate_Validating);
            // 
            // lblSellYearRateColor
            // 
            this.lblSellYearRateColor.AccessibleName = "lblSellYearRateColor";
            this.lblSellYearRateColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellYearRateColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellYearRateColor.Location = new System.Drawing.Point(25, 18);
            this.lblSellYearRateColor.Name = "lblSellYearRateColor";
            this.lblSellYearRateColor.Size = new System.Drawing.Size(2, 18);
            this.lblSellYearRateColor.TabIndex = 16;
            // 
            // lblSellRateSource
            // 
            this.lblSellRateSource.AutoEllipsis = true;
            this.lblSellRateSource.ForeColor = System.Drawing.Color.Gray;
            this.lblSellRateSource.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellRateSource.Location = new System.Drawing.Point(22, 39);
            this.lblSellRateSource.Name = "lblSellRateSource";
            this.lblSellRateSource.Size = new System.Drawing.Size(131, 13);
            this.lblSellRateSource.TabIndex = 56;
            // 
            // pnlBuyRate
            // 
            this.pnlBuyRate.AccessibleName = "pnlBuyRate";
            this.pnlBuyRate.Controls.Add(this.btnBuyRateOptions);
            this.pnlBuyRate.Controls.Add(this.lblBuyRate);
            this.pnlBuyRate.Controls.Add(this.txtBuyRate);
            this.pnlBuyRate.Controls.Add(this.lblBuyRateColor);
            this.pnlBuyRate.Controls.Add(this.lblBuyRateSource);
            this.pnlBuyRate.Location = new System.Drawing.Point(5, 169);
            this.pnlBuyRate.Margin = new System.Windows.Forms.Padding(1);
            this.pnlBuyRate.Name = "pnlBuyRate";
            this.pnlBuyRate.Size = new System.Drawing.Size(156, 57);
            this.pnlBuyRate.TabIndex = 13;
            // 
            // btnBuyRateOptions
            // 
            this.btnBuyRateOptions.AccessibleName = "btnBuyRateOptions";
            this.btnBuyRateOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyRateOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyRateOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuyRateOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyRateOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBuyRateOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBuyRateOptions.Location = new System.Drawing.Point(139, 2);
            this.btnBuyRateOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnBuyRateOptions.Name = "btnBuyRateOptions";
            this.btnBuyRateOptions.Size = new System.Drawing.Size(15, 12);
            this.btnBuyRateOptions.TabIndex = 2;
            this.btnBuyRateOptions.TabStop = false;
            this.btnBuyRateOptions.UseVisualStyleBackColor = true;
            this.btnBuyRateOptions.Visible = false;
            // 
            // lblBuyRate
            // 
            this.lblBuyRate.AccessibleName = "lblBuyRate";
            this.lblBuyRate.AutoEllipsis = true;
            this.lblBuyRate.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyRate.Location = new System.Drawing.Point(20, 1);
            this.lblBuyRate.Name = "lblBuyRate";
            this.lblBuyRate.Size = new System.Drawing.Size(124, 14);
            this.lblBuyRate.TabIndex = 0;
            this.lblBuyRate.Text = "Buy year. rate (%)";
            this.lblBuyRate.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // txtBuyRate
            // 
            this.txtBuyRate.AccessibleName = "txtBuyRate";
            this.errorProvider.SetIconAlignment(this.txtBuyRate, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtBuyRate, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtBuyRate.Location = new System.Drawing.Point(22, 17);
            this.txtBuyRate.Name = "txtBuyRate";
            this.txtBuyRate.Size = new System.Drawing.Size(120, 20);
            this.txtBuyRate.TabIndex = 1;
            this.txtBuyRate.Validating += new System.ComponentModel.CancelEventHandler(this.txtBuyRate_Validating);
            // 
            // lblBuyRateColor
            // 
            this.lblBuyRateColor.AccessibleName = "lblBuyRateColor";
            this.lblBuyRateColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyRateColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyRateColor.Location = new System.Drawing.Point(18, 18);
            this.lblBuyRateColor.Name = "lblBuyRateColor";
            this.lblBuyRateColor.Size = new System.Drawing.Size(2, 18);
            this.lblBuyRateColor.TabIndex = 25;
            // 
            // lblBuyRateSource
            // 
            this.lblBuyRateSource.AutoEllipsis = true;
            this.lblBuyRateSource.ForeColor = System.Drawing.Color.Gray;
            this.lblBuyRateSource.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyRateSource.Location = new System.Drawing.Point(18, 39);
            this.lblBuyRateSource.Name = "lblBuyRateSource";
            this.lblBuyRateSource.Size = new System.Drawing.Size(131, 13);
            this.lblBuyRateSource.TabIndex = 0;
            // 
            // pnlSellWorkDays
            // 
            this.pnlSellWorkDays.Controls.Add(this.btnSellWorkDaysOptions);
            this.pnlSellWorkDays.Controls.Add(this.lblSellWorkDays);
            this.pnlSellWorkDays.Controls.Add(this.nudSellWorkDays);
            this.pnlSellWorkDays.Controls.Add(this.chkSellAutoWorkDays);
            this.pnlSellWorkDays.Controls.Add(this.lblSellWorkDaysColor);
            this.pnlSellWorkDays.Controls.Add(this.btnSellCalendar);
            this.pnlSellWorkDays.Location = new System.Drawing.Point(162, 227);
            this.pnlSellWorkDays.Margin = new System.Windows.Forms.Padding(1);
            this.pnlSellWorkDays.Name = "pnlSellWorkDays";
            this.pnlSellWorkDays.Size = new System.Drawing.Size(158, 61);
            this.pnlSellWorkDays.TabIndex = 18;
            // 
            // btnSellWorkDaysOptions
            // 
            this.btnSellWorkDaysOptions.AccessibleName = "btnSellWorkDaysOptions";
            this.btnSellWorkDaysOptions.FlatAppearance.BorderSize = 0;
            this.btnSellWorkDaysOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellWorkDaysOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSellWorkDaysOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellWorkDaysOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSellWorkDaysOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSellWorkDaysOptions.Location = new System.Drawing.Point(142, 2);
            this.btnSellWorkDaysOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnSellWorkDaysOptions.Name = "btnSellWorkDaysOptions";
            this.btnSellWorkDaysOptions.Size = new System.Drawing.Size(15, 12);
            this.btnSellWorkDaysOptions.TabIndex = 2;
            this.btnSellWorkDaysOptions.TabStop = false;
            this.btnSellWorkDaysOptions.UseVisualStyleBackColor = true;
            this.btnSellWorkDaysOptions.Visible = false;
            // 
            // lblSellWorkDays
            // 
            this.lblSellWorkDays.AccessibleName = "lblSellWorkDays";
            this.lblSellWorkDays.AutoSize = true;
            this.lblSellWorkDays.Enabled = false;
            this.lblSellWorkDays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellWorkDays.Location = new System.Drawing.Point(25, 2);
            this.lblSellWorkDays.Name = "lblSellWorkDays";
            this.lblSellWorkDays.Size = new System.Drawing.Size(75, 13);
            this.lblSellWorkDays.TabIndex = 0;
            this.lblSellWorkDays.Text = "Sell work days";
            // 
            // nudSellWorkDays
            // 
            this.nudSellWorkDays.AccessibleName = "nudSellWorkDays";
            this.nudSellWorkDays.Location = new System.Drawing.Point(28, 17);
            this.nudSellWorkDays.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudSellWorkDays.Name = "nudSellWorkDays";
            this.nudSellWorkDays.Size = new System.Drawing.Size(95, 20);
            this.nudSellWorkDays.TabIndex = 1;
            this.nudSellWorkDays.ThousandsSeparator = true;
            // 
            // chkSellAutoWorkDays
            // 
            this.chkSellAutoWorkDays.AccessibleName = "chkSellAutoWorkDays";
            this.chkSellAutoWorkDays.AutoSize = true;
            this.chkSellAutoWorkDays.Checked = true;
            this.chkSellAutoWorkDays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSellAutoWorkDays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkSellAutoWorkDays.Location = new System.Drawing.Point(28, 38);
            this.chkSellAutoWorkDays.Name = "chkSellAutoWorkDays";
            this.chkSellAutoWorkDays.Size = new System.Drawing.Size(48, 17);
            this.chkSellAutoWorkDays.TabIndex = 3;
            this.chkSellAutoWorkDays.TabStop = false;
            this.chkSellAutoWorkDays.Text = "Auto";
            this.chkSellAutoWorkDays.UseVisualStyleBackColor = true;
            this.chkSellAutoWorkDays.CheckedChanged += new System.EventHandler(this.chkSellAutoWorkDays_CheckedChanged);
            // 
            // lblSellWorkDaysColor
            // 
            this.lblSellWorkDaysColor.AccessibleName = "lblSellWorkDaysColor";
            this.lblSellWorkDaysColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellWorkDaysColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellWorkDaysColor.Location = new System.Drawing.Point(25, 18);
            this.lblSellWorkDaysColor.Name = "lblSellWorkDaysColor";
            this.lblSellWorkDaysColor.Size = new System.Drawing.Size(2, 18);
            this.lblSellWorkDaysColor.TabIndex = 27;
            // 
            // btnSellCalendar
            // 
            this.btnSellCalendar.AccessibleName = "btnSellCalendar";
            this.btnSellCalendar.Image = global::LorraLin.Interface.Core.Properties.Resources.calendar;
            this.btnSellCalendar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSellCalendar.Location = new System.Drawing.Point(125, 16);
            this.btnSellCalendar.Name = "btnSellCalendar";
            this.btnSellCalendar.Size = new System.Drawing.Size(30, 22);
            this.btnSellCalendar.TabIndex = 2;
            this.btnSellCalendar.TabStop = false;
            this.btnSellCalendar.UseVisualStyleBackColor = true;
            this.btnSellCalendar.Click += new System.EventHandler(this.btnSellCalendar_Click);
            // 
            // pnlBuyWorkDays
            // 
            this.pnlBuyWorkDays.AccessibleName = "pnlBuyWorkDays";
            this.pnlBuyWorkDays.Controls.Add(this.btnBuyWorkDaysOptions);
            this.pnlBuyWorkDays.Controls.Add(this.lblBuyWorkDays);
            this.pnlBuyWorkDays.Controls.Add(this.nudBuyWorkDays);
            this.pnlBuyWorkDays.Controls.Add(this.chkBuyAutoWorkDays);
            this.pnlBuyWorkDays.Controls.Add(this.btnBuyCalendar);
            this.pnlBuyWorkDays.Controls.Add(this.lblBuyWorkDaysColor);
            this.pnlBuyWorkDays.Location = new System.Drawing.Point(5, 227);
            this.pnlBuyWorkDays.Margin = new System.Windows.Forms.Padding(1);
            this.pnlBuyWorkDays.Name = "pnlBuyWorkDays";
            this.pnlBuyWorkDays.Size = new System.Drawing.Size(153, 61);
            this.pnlBuyWorkDays.TabIndex = 17;
            // 
            // btnBuyWorkDaysOptions
            // 
            this.btnBuyWorkDaysOptions.AccessibleName = "btnBuyWorkDaysOptions";
            this.btnBuyWorkDaysOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyWorkDaysOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyWorkDaysOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuyWorkDaysOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyWorkDaysOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBuyWorkDaysOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBuyWorkDaysOptions.Location = new System.Drawing.Point(135, 3);
            this.btnBuyWorkDaysOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnBuyWorkDaysOptions.Name = "btnBuyWorkDaysOptions";
            this.btnBuyWorkDaysOptions.Size = new System.Drawing.Size(15, 12);
            this.btnBuyWorkDaysOptions.TabIndex = 2;
            this.btnBuyWorkDaysOptions.TabStop = false;
            this.btnBuyWorkDaysOptions.UseVisualStyleBackColor = true;
            this.btnBuyWorkDaysOptions.Visible = false;
            // 
            // lblBuyWorkDays
            // 
            this.lblBuyWorkDays.AccessibleName = "lblBuyWorkDays";
            this.lblBuyWorkDays.AutoSize = true;
            this.lblBuyWorkDays.Enabled = false;
            this.lblBuyWorkDays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyWorkDays.Location = new System.Drawing.Point(19, 2);
            this.lblBuyWorkDays.Name = "lblBuyWorkDays";
            this.lblBuyWorkDays.Size = new System.Drawing.Size(76, 13);
            this.lblBuyWorkDays.TabIndex = 0;
            this.lblBuyWorkDays.Text = "Buy work days";
            // 
            // nudBuyWorkDays
            // 
            this.nudBuyWorkDays.AccessibleName = "nudBuyWorkDays";
            this.nudBuyWorkDays.Location = new System.Drawing.Point(22, 17);
            this.nudBuyWorkDays.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudBuyWorkDays.Name = "nudBuyWorkDays";
            this.nudBuyWorkDays.Size = new System.Drawing.Size(96, 20);
            this.nudBuyWorkDays.TabIndex = 1;
            this.nudBuyWorkDays.ThousandsSeparator = true;
            // 
            // chkBuyAutoWorkDays
            // 
            this.chkBuyAutoWorkDays.AccessibleName = "chkBuyAutoWorkDays";
            this.chkBuyAutoWorkDays.AutoSize = true;
            this.chkBuyAutoWorkDays.Checked = true;
            this.chkBuyAutoWorkDays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBuyAutoWorkDays.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkBuyAutoWorkDays.Location = new System.Drawing.Point(22, 38);
            this.chkBuyAutoWorkDays.Name = "chkBuyAutoWorkDays";
            this.chkBuyAutoWorkDays.Size = new System.Drawing.Size(48, 17);
            this.chkBuyAutoWorkDays.TabIndex = 3;
            this.chkBuyAutoWorkDays.TabStop = false;
            this.chkBuyAutoWorkDays.Text = "Auto";
            this.chkBuyAutoWorkDays.UseVisualStyleBackColor = true;
            this.chkBuyAutoWorkDays.CheckedChanged += new System.EventHandler(this.chkBuyAutoWorkDays_CheckedChanged);
            // 
            // btnBuyCalendar
            // 
            this.btnBuyCalendar.AccessibleName = "btnBuyCalendar";
            this.btnBuyCalendar.Image = global::LorraLin.Interface.Core.Properties.Resources.calendar;
            this.btnBuyCalendar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBuyCalendar.Location = new System.Drawing.Point(121, 16);
            this.btnBuyCalendar.Name = "btnBuyCalendar";
            this.btnBuyCalendar.Size = new System.Drawing.Size(30, 22);
            this.btnBuyCalendar.TabIndex = 2;
            this.btnBuyCalendar.TabStop = false;
            this.btnBuyCalendar.UseVisualStyleBackColor = true;
            this.btnBuyCalendar.Click += new System.EventHandler(this.btnBuyCalendar_Click);
            // 
            // lblBuyWorkDaysColor
            // 
            this.lblBuyWorkDaysColor.AccessibleName = "lblBuyWorkDaysColor";
            this.lblBuyWorkDaysColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyWorkDaysColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyWorkDaysColor.Location = new System.Drawing.Point(19, 18);
            this.lblBuyWorkDaysColor.Name = "lblBuyWorkDaysColor";
            this.lblBuyWorkDaysColor.Size = new System.Drawing.Size(2, 18);
            this.lblBuyWorkDaysColor.TabIndex = 25;
            // 
            // pnlSellJumpQty
            // 
            this.pnlSellJumpQty.AccessibleName = "pnlSellJumpQty";
            this.pnlSellJumpQty.Controls.Add(this.btnSellJumpQtyOptions);
            this.pnlSellJumpQty.Controls.Add(this.lblSellJumpQty);
            this.pnlSellJumpQty.Controls.Add(this.nudSellJumpQty);
            this.pnlSellJumpQty.Controls.Add(this.lblSellJumpQtyColor);
            this.pnlSellJumpQty.Location = new System.Drawing.Point(162, 289);
            this.pnlSellJumpQty.Margin = new System.Windows.Forms.Padding(1);
            this.pnlSellJumpQty.Name = "pnlSellJumpQty";
            this.pnlSellJumpQty.Size = new System.Drawing.Size(158, 46);
            this.pnlSellJumpQty.TabIndex = 26;
            // 
            // btnSellJumpQtyOptions
            // 
            this.btnSellJumpQtyOptions.AccessibleName = "btnSellJumpQtyOptions";
            this.btnSellJumpQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnSellJumpQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellJumpQtyOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSellJumpQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellJumpQtyOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSellJumpQtyOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSellJumpQtyOptions.Location = new System.Drawing.Point(132, 3);
            this.btnSellJumpQtyOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnSellJumpQtyOptions.Name = "btnSellJumpQtyOptions";
            this.btnSellJumpQtyOptions.Size = new System.Drawing.Size(15, 12);
            this.btnSellJumpQtyOptions.TabIndex = 2;
            this.btnSellJumpQtyOptions.TabStop = false;
            this.btnSellJumpQtyOptions.UseVisualStyleBackColor = true;
            this.btnSellJumpQtyOptions.Visible = false;
            // 
            // lblSellJumpQty
            // 
            this.lblSellJumpQty.AccessibleName = "lblSellJumpQty";
            this.lblSellJumpQty.AutoSize = true;
            this.lblSellJumpQty.BackColor = System.Drawing.Color.Transparent;
            this.lblSellJumpQty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellJumpQty.Location = new System.Drawing.Point(25, 2);
            this.lblSellJumpQty.Name = "lblSellJumpQty";
            this.lblSellJumpQty.Size = new System.Drawing.Size(104, 13);
            this.lblSellJumpQty.TabIndex = 0;
            this.lblSellJumpQty.Text = "Qtd. ignorada venda";
            // 
            // nudSellJumpQty
            // 
            this.nudSellJumpQty.AccessibleName = "nudSellJumpQty";
            this.nudSellJumpQty.Location = new System.Drawing.Point(28, 17);
            this.nudSellJumpQty.Name = "nudSellJumpQty";
            this.nudSellJumpQty.Size = new System.Drawing.Size(120, 20);
            this.nudSellJumpQty.TabIndex = 1;
            this.nudSellJumpQty.ThousandsSeparator = true;
            // 
            // lblSellJumpQtyColor
            // 
            this.lblSellJumpQtyColor.AccessibleName = "lblSellJumpQtyColor";
            this.lblSellJumpQtyColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellJumpQtyColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellJumpQtyColor.Location = new System.Drawing.Point(25, 18);
            this.lblSellJumpQtyColor.Name = "lblSellJumpQtyColor";
            this.lblSellJumpQtyColor.Size = new System.Drawing.Size(2, 18);
            this.lblSellJumpQtyColor.TabIndex = 33;
            // 
            // pnlBuyJumpQty
            // 
            this.pnlBuyJumpQty.AccessibleName = "pnlBuyJumpQty";
            this.pnlBuyJumpQty.Controls.Add(this.btnBuyJumpQtyOptions);
            this.pnlBuyJumpQty.Controls.Add(this.lblBuyJumpQty);
            this.pnlBuyJumpQty.Controls.Add(this.nudBuyJumpQty);
            this.pnlBuyJumpQty.Controls.Add(this.lblBuyJumpQtyColor);
            this.pnlBuyJumpQty.Location = new System.Drawing.Point(5, 289);
            this.pnlBuyJumpQty.Margin = new System.Windows.Forms.Padding(1);
            this.pnlBuyJumpQty.Name = "pnlBuyJumpQty";
            this.pnlBuyJumpQty.Size = new System.Drawing.Size(153, 46);
            this.pnlBuyJumpQty.TabIndex = 25;
            // 
            // btnBuyJumpQtyOptions
            // 
            this.btnBuyJumpQtyOptions.AccessibleName = "btnBuyJumpQtyOptions";
            this.btnBuyJumpQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyJumpQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyJumpQtyOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuyJumpQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyJumpQtyOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBuyJumpQtyOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBuyJumpQtyOptions.Location = new System.Drawing.Point(135, 3);
            this.btnBuyJumpQtyOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnBuyJumpQtyOptions.Name = "btnBuyJumpQtyOptions";
            this.btnBuyJumpQtyOptions.Size = new System.Drawing.Size(15, 12);
            this.btnBuyJumpQtyOptions.TabIndex = 2;
            this.btnBuyJumpQtyOptions.TabStop = false;
            this.btnBuyJumpQtyOptions.UseVisualStyleBackColor = true;
            this.btnBuyJumpQtyOptions.Visible = false;
            // 
            // lblBuyJumpQty
            // 
            this.lblBuyJumpQty.AccessibleName = "lblBuyJumpQty";
            this.lblBuyJumpQty.AutoSize = true;
            this.lblBuyJumpQty.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyJumpQty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyJumpQty.Location = new System.Drawing.Point(20, 2);
            this.lblBuyJumpQty.Name = "lblBuyJumpQty";
            this.lblBuyJumpQty.Size = new System.Drawing.Size(109, 13);
            this.lblBuyJumpQty.TabIndex = 0;
            this.lblBuyJumpQty.Text = "Qtd. ignorada compra";
            // 
            // nudBuyJumpQty
            // 
            this.nudBuyJumpQty.AccessibleName = "nudBuyJumpQty";
            this.nudBuyJumpQty.Location = new System.Drawing.Point(22, 17);
            this.nudBuyJumpQty.Name = "nudBuyJumpQty";
            this.nudBuyJumpQty.Size = new System.Drawing.Size(120, 20);
            this.nudBuyJumpQty.TabIndex = 1;
            this.nudBuyJumpQty.ThousandsSeparator = true;
            // 
            // lblBuyJumpQtyColor
            // 
            this.lblBuyJumpQtyColor.AccessibleName = "lblBuyJumpQtyColor";
            this.lblBuyJumpQtyColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyJumpQtyColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyJumpQtyColor.Location = new System.Drawing.Point(19, 18);
            this.lblBuyJumpQtyColor.Name = "lblBuyJumpQtyColor";
            this.lblBuyJumpQtyColor.Size = new System.Drawing.Size(2, 18);
            this.lblBuyJumpQtyColor.TabIndex = 32;
            // 
            // pnlSellTol
            // 
            this.pnlSellTol.AccessibleName = "pnlSellTol";
            this.pnlSellTol.Controls.Add(this.lblSellTol);
            this.pnlSellTol.Controls.Add(this.btnSellTolOptions);
            this.pnlSellTol.Controls.Add(this.nudSellTol);
            this.pnlSellTol.Controls.Add(this.lblSellTolColor);
            this.pnlSellTol.Location = new System.Drawing.Point(162, 336);
            this.pnlSellTol.Margin = new System.Windows.Forms.Padding(1);
            this.pnlSellTol.Name = "pnlSellTol";
            this.pnlSellTol.Size = new System.Drawing.Size(158, 46);
            this.pnlSellTol.TabIndex = 28;
            this.pnlSellTol.Visible = false;
            // 
            // lblSellTol
            // 
            this.lblSellTol.AccessibleName = "lblSellTol";
            this.lblSellTol.AutoSize = true;
            this.lblSellTol.BackColor = System.Drawing.Color.Transparent;
            this.lblSellTol.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellTol.Location = new System.Drawing.Point(25, 2);
            this.lblSellTol.Name = "lblSellTol";
            this.lblSellTol.Size = new System.Drawing.Size(106, 13);
            this.lblSellTol.TabIndex = 0;
            this.lblSellTol.Text = "Sell missleg max $ dif";
            // 
            // btnSellTolOptions
            // 
            this.btnSellTolOptions.AccessibleName = "btnSellTolOptions";
            this.btnSellTolOptions.FlatAppearance.BorderSize = 0;
            this.btnSellTolOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellTolOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSellTolOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellTolOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSellTolOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSellTolOptions.Location = new System.Drawing.Point(140, 3);
            this.btnSellTolOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnSellTolOptions.Name = "btnSellTolOptions";
            this.btnSellTolOptions.Size = new System.Drawing.Size(15, 12);
            this.btnSellTolOptions.TabIndex = 2;
            this.btnSellTolOptions.TabStop = false;
            this.btnSellTolOptions.UseVisualStyleBackColor = true;
            this.btnSellTolOptions.Visible = false;
            // 
            // nudSellTol
            // 
            this.nudSellTol.AccessibleName = "nudSellTol";
            this.nudSellTol.DecimalPlaces = 2;
            this.nudSellTol.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudSellTol.Location = new System.Drawing.Point(28, 17);
            this.nudSellTol.Name = "nudSellTol";
            this.nudSellTol.Size = new System.Drawing.Size(120, 20);
            this.nudSellTol.TabIndex = 1;
            this.nudSellTol.ThousandsSeparator = true;
            this.nudSellTol.ValueChanged += new System.EventHandler(this.nudSellTol_ValueChanged);
            this.nudSellTol.Validating += new System.ComponentModel.CancelEventHandler(this.nudSellTol_Validating);
            // 
            // lblSellTolColor
            // 
            this.lblSellTolColor.AccessibleName = "lblSellTolColor";
            this.lblSellTolColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellTolColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellTolColor.Location = new System.Drawing.Point(25, 18);
            this.lblSellTolColor.Name = "lblSellTolColor";
            this.lblSellTolColor.Size = new System.Drawing.Size(2, 18);
            this.lblSellTolColor.TabIndex = 75;
            // 
            // pnlSellMissLegQty
            // 
            this.pnlSellMissLegQty.AccessibleName = "pnlSellMissLegQty";
            this.pnlSellMissLegQty.Controls.Add(this.lblSellMissLegQty);
            this.pnlSellMissLegQty.Controls.Add(this.btnSellMissLegQtyOptions);
            this.pnlSellMissLegQty.Controls.Add(this.nudSellMissLegQty);
            this.pnlSellMissLegQty.Controls.Add(this.lblSellMissLegQtyColor);
            this.pnlSellMissLegQty.Location = new System.Drawing.Point(162, 383);
            this.pnlSellMissLegQty.Margin = new System.Windows.Forms.Padding(1);
            this.pnlSellMissLegQty.Name = "pnlSellMissLegQty";
            this.pnlSellMissLegQty.Size = new System.Drawing.Size(158, 46);
            this.pnlSellMissLegQty.TabIndex = 30;
            // 
            // lblSellMissLegQty
            // 
            this.lblSellMissLegQty.AccessibleName = "lblSellMissLegQty";
            this.lblSellMissLegQty.AutoSize = true;
            this.lblSellMissLegQty.BackColor = System.Drawing.Color.Transparent;
            this.lblSellMissLegQty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellMissLegQty.Location = new System.Drawing.Point(26, 2);
            this.lblSellMissLegQty.Name = "lblSellMissLegQty";
            this.lblSellMissLegQty.Size = new System.Drawing.Size(117, 13);
            this.lblSellMissLegQty.TabIndex = 0;
            this.lblSellMissLegQty.Text = "Qtd. despern. max. ven";
            // 
            // btnSellMissLegQtyOptions
            // 
            this.btnSellMissLegQtyOptions.AccessibleName = "btnSellMissLegQtyOptions";
            this.btnSellMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnSellMissLegQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellMissLegQtyOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSellMissLegQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellMissLegQtyOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSellMissLegQtyOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSellMissLegQtyOptions.Location = new System.Drawing.Point(140, 4);
            this.btnSellMissLegQtyOptions.Margin = new System.Windows.Forms.Padding(2, 3, 0, 2);
            this.btnSellMissLegQtyOptions.Name = "btnSellMissLegQtyOptions";
            this.btnSellMissLegQtyOptions.Size = new System.Drawing.Size(15, 12);
            this.btnSellMissLegQtyOptions.TabIndex = 2;
            this.btnSellMissLegQtyOptions.TabStop = false;
            this.btnSellMissLegQtyOptions.UseVisualStyleBackColor = true;
            this.btnSellMissLegQtyOptions.Visible = false;
            // 
            // nudSellMissLegQty
            // 
            this.nudSellMissLegQty.AccessibleName = "nudSellMissLegQty";
            this.nudSellMissLegQty.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudSellMissLegQty.Location = new System.Drawing.Point(28, 17);
            this.nudSellMissLegQty.Name = "nudSellMissLegQty";
            this.nudSellMissLegQty.Size = new System.Drawing.Size(120, 20);
            this.nudSellMissLegQty.TabIndex = 1;
            this.nudSellMissLegQty.ThousandsSeparator = true;
            // 
            // lblSellMissLegQtyColor
            // 
            this.lblSellMissLegQtyColor.AccessibleName = "lblSellMissLegQtyColor";
            this.lblSellMissLegQtyColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellMissLegQtyColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellMissLegQtyColor.Location = new System.Drawing.Point(25, 18);
            this.lblSellMissLegQtyColor.Name = "lblSellMissLegQtyColor";
            this.lblSellMissLegQtyColor.Size = new System.Drawing.Size(2, 18);
            this.lblSellMissLegQtyColor.TabIndex = 75;
            // 
            // pnlBuyTol
            // 
            this.pnlBuyTol.AccessibleName = "pnlBuyTol";
            this.pnlBuyTol.Controls.Add(this.lblBuyTol);
            this.pnlBuyTol.Controls.Add(this.btnBuyTolOptions);
            this.pnlBuyTol.Controls.Add(this.lblBuyTolColor);
            this.pnlBuyTol.Controls.Add(this.nudBuyTol);
            this.pnlBuyTol.Location = new System.Drawing.Point(5, 336);
            this.pnlBuyTol.Margin = new System.Windows.Forms.Padding(1);
            this.pnlBuyTol.Name = "pnlBuyTol";
            this.pnlBuyTol.Size = new System.Drawing.Size(153, 46);
            this.pnlBuyTol.TabIndex = 27;
            this.pnlBuyTol.Visible = false;
            // 
            // lblBuyTol
            // 
            this.lblBuyTol.AccessibleName = "lblBuyTol";
            this.lblBuyTol.AutoSize = true;
            this.lblBuyTol.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyTol.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyTol.Location = new System.Drawing.Point(19, 2);
            this.lblBuyTol.Name = "lblBuyTol";
            this.lblBuyTol.Size = new System.Drawing.Size(121, 13);
            this.lblBuyTol.TabIndex = 0;
            this.lblBuyTol.Text = "Margem $ despern. com";
            // 
            // btnBuyTolOptions
            // 
            this.btnBuyTolOptions.AccessibleName = "btnBuyTolOptions";
            this.btnBuyTolOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyTolOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyTolOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuyTolOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyTolOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBuyTolOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBuyTolOptions.Location = new System.Drawing.Point(138, 3);
            this.btnBuyTolOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnBuyTolOptions.Name = "btnBuyTolOptions";
            this.btnBuyTolOptions.Size = new System.Drawing.Size(15, 12);
            this.btnBuyTolOptions.TabIndex = 2;
            this.btnBuyTolOptions.TabStop = false;
            this.btnBuyTolOptions.UseVisualStyleBackColor = true;
            this.btnBuyTolOptions.Visible = false;
            // 
            // lblBuyTolColor
            // 
            this.lblBuyTolColor.AccessibleName = "lblBuyTolColor";
            this.lblBuyTolColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyTolColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyTolColor.Location = new System.Drawing.Point(18, 18);
            this.lblBuyTolColor.Name = "lblBuyTolColor";
            this.lblBuyTolColor.Size = new System.Drawing.Size(2, 18);
            this.lblBuyTolColor.TabIndex = 25;
            // 
            // nudBuyTol
            // 
            this.nudBuyTol.AccessibleName = "nudBuyTol";
            this.nudBuyTol.DecimalPlaces = 2;
            this.nudBuyTol.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudBuyTol.Location = new System.Drawing.Point(22, 17);
            this.nudBuyTol.Name = "nudBuyTol";
            this.nudBuyTol.Size = new System.Drawing.Size(120, 20);
            this.nudBuyTol.TabIndex = 1;
            this.nudBuyTol.ThousandsSeparator = true;
            this.nudBuyTol.ValueChanged += new System.EventHandler(this.nudBuyTol_ValueChanged);
            this.nudBuyTol.Validating += new System.ComponentModel.CancelEventHandler(this.nudBuyTol_Validating);
            // 
            // pnlBuyMissLegQty
            // 
            this.pnlBuyMissLegQty.AccessibleName = "pnlBuyMissLegQty";
            this.pnlBuyMissLegQty.Controls.Add(this.lblBuyMissLegQty);
            this.pnlBuyMissLegQty.Controls.Add(this.btnBuyMissLegQtyOptions);
            this.pnlBuyMissLegQty.Controls.Add(this.lblBuyMissLegQtyColor);
            this.pnlBuyMissLegQty.Controls.Add(this.nudBuyMissLegQty);
            this.pnlBuyMissLegQty.Location = new System.Drawing.Point(5, 383);
            this.pnlBuyMissLegQty.Margin = new System.Windows.Forms.Padding(1);
            this.pnlBuyMissLegQty.Name = "pnlBuyMissLegQty";
            this.pnlBuyMissLegQty.Size = new System.Drawing.Size(153, 46);
            this.pnlBuyMissLegQty.TabIndex = 29;
            // 
            // lblBuyMissLegQty
            // 
            this.lblBuyMissLegQty.AccessibleName = "lblBuyMissLegQty";
            this.lblBuyMissLegQty.AutoSize = true;
            this.lblBuyMissLegQty.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyMissLegQty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyMissLegQty.Location = new System.Drawing.Point(20, 2);
            this.lblBuyMissLegQty.Name = "lblBuyMissLegQty";
            this.lblBuyMissLegQty.Size = new System.Drawing.Size(119, 13);
            this.lblBuyMissLegQty.TabIndex = 0;
            this.lblBuyMissLegQty.Text = "Qtd. despern. max. com";
            // 
            // btnBuyMissLegQtyOptions
            // 
            this.btnBuyMissLegQtyOptions.AccessibleName = "btnBuyMissLegQtyOptions";
            this.btnBuyMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyMissLegQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyMissLegQtyOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuyMissLegQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyMissLegQtyOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBuyMissLegQtyOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBuyMissLegQtyOptions.Location = new System.Drawing.Point(136, 3);
            this.btnBuyMissLegQtyOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnBuyMissLegQtyOptions.Name = "btnBuyMissLegQtyOptions";
            this.btnBuyMissLegQtyOptions.Size = new System.Drawing.Size(15, 12);
            this.btnBuyMissLegQtyOptions.TabIndex = 2;
            this.btnBuyMissLegQtyOptions.TabStop = false;
            this.btnBuyMissLegQtyOptions.UseVisualStyleBackColor = true;
            this.btnBuyMissLegQtyOptions.Visible = false;
            // 
            // lblBuyMissLegQtyColor
            // 
            this.lblBuyMissLegQtyColor.AccessibleName = "lblBuyMissLegQtyColor";
            this.lblBuyMissLegQtyColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyMissLegQtyColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyMissLegQtyColor.Location = new System.Drawing.Point(18, 18);
            this.lblBuyMissLegQtyColor.Name = "lblBuyMissLegQtyColor";
            this.lblBuyMissLegQtyColor.Size = new System.Drawing.Size(2, 18);
            this.lblBuyMissLegQtyColor.TabIndex = 25;
            // 
            // nudBuyMissLegQty
            // 
            this.nudBuyMissLegQty.AccessibleName = "nudBuyMissLegQty";
            this.nudBuyMissLegQty.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudBuyMissLegQty.Location = new System.Drawing.Point(22, 17);
            this.nudBuyMissLegQty.Name = "nudBuyMissLegQty";
            this.nudBuyMissLegQty.Size = new System.Drawing.Size(120, 20);
            this.nudBuyMissLegQty.TabIndex = 1;
            this.nudBuyMissLegQty.ThousandsSeparator = true;
            // 
            // pnlSellPartialMissLegQty
            // 
            this.pnlSellPartialMissLegQty.AccessibleName = "pnlSellPartialMissLegQty";
            this.pnlSellPartialMissLegQty.Controls.Add(this.lblSellPartialMissLegQty);
            this.pnlSellPartialMissLegQty.Controls.Add(this.btnSellPartialMissLegQtyOptions);
            this.pnlSellPartialMissLegQty.Controls.Add(this.nudSellPartialMissLegQty);
            this.pnlSellPartialMissLegQty.Controls.Add(this.label2);
            this.pnlSellPartialMissLegQty.Location = new System.Drawing.Point(162, 430);
            this.pnlSellPartialMissLegQty.Margin = new System.Windows.Forms.Padding(1);
            this.pnlSellPartialMissLegQty.Name = "pnlSellPartialMissLegQty";
            this.pnlSellPartialMissLegQty.Size = new System.Drawing.Size(153, 46);
            this.pnlSellPartialMissLegQty.TabIndex = 104;
            // 
            // lblSellPartialMissLegQty
            // 
            this.lblSellPartialMissLegQty.AccessibleName = "lblSellPartialMissLegQty";
            this.lblSellPartialMissLegQty.AutoSize = true;
            this.lblSellPartialMissLegQty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellPartialMissLegQty.Location = new System.Drawing.Point(25, 2);
            this.lblSellPartialMissLegQty.Name = "lblSellPartialMissLegQty";
            this.lblSellPartialMissLegQty.Size = new System.Drawing.Size(122, 13);
            this.lblSellPartialMissLegQty.TabIndex = 0;
            this.lblSellPartialMissLegQty.Text = "Qtd. despern. parc. ven.";
            // 
            // btnSellPartialMissLegQtyOptions
            // 
            this.btnSellPartialMissLegQtyOptions.AccessibleName = "btnSellPartialMissLegQtyOptions";
            this.btnSellPartialMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnSellPartialMissLegQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellPartialMissLegQtyOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSellPartialMissLegQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellPartialMissLegQtyOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSellPartialMissLegQtyOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSellPartialMissLegQtyOptions.Location = new System.Drawing.Point(144, 3);
            this.btnSellPartialMissLegQtyOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnSellPartialMissLegQtyOptions.Name = "btnSellPartialMissLegQtyOptions";
            this.btnSellPartialMissLegQtyOptions.Size = new System.Drawing.Size(15, 12);
            this.btnSellPartialMissLegQtyOptions.TabIndex = 2;
            this.btnSellPartialMissLegQtyOptions.TabStop = false;
            this.btnSellPartialMissLegQtyOptions.UseVisualStyleBackColor = true;
            this.btnSellPartialMissLegQtyOptions.Visible = false;
            // 
            // nudSellPartialMissLegQty
            // 
            this.nudSellPartialMissLegQty.AccessibleName = "nudSellPartialMissLegQty";
            this.nudSellPartialMissLegQty.Location = new System.Drawing.Point(28, 17);
            this.nudSellPartialMissLegQty.Name = "nudSellPartialMissLegQty";
            this.nudSellPartialMissLegQty.Size = new System.Drawing.Size(120, 20);
            this.nudSellPartialMissLegQty.TabIndex = 1;
            this.nudSellPartialMissLegQty.ThousandsSeparator = true;
            // 
            // label2
            // 
            this.label2.AccessibleName = "lblSellUnderlyingAdderColor";
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(25, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(2, 18);
            this.label2.TabIndex = 33;
            // 
            // pnlBuyPartialMissLegQty
            // 
            this.pnlBuyPartialMissLegQty.AccessibleName = "pnlBuyPartialMissLegQty";
            this.pnlBuyPartialMissLegQty.Controls.Add(this.lblBuyPartialMissLegQty);
            this.pnlBuyPartialMissLegQty.Controls.Add(this.btnBuyPartialMissLegQtyOptions);
            this.pnlBuyPartialMissLegQty.Controls.Add(this.nudBuyPartialMissLegQty);
            this.pnlBuyPartialMissLegQty.Controls.Add(this.label5);
            this.pnlBuyPartialMissLegQty.Location = new System.Drawing.Point(5, 430);
            this.pnlBuyPartialMissLegQty.Margin = new System.Windows.Forms.Padding(1);
            this.pnlBuyPartialMissLegQty.Name = "pnlBuyPartialMissLegQty";
            this.pnlBuyPartialMissLegQty.Size = new System.Drawing.Size(153, 46);
            this.pnlBuyPartialMissLegQty.TabIndex = 103;
            // 
            // lblBuyPartialMissLegQty
            // 
            this.lblBuyPartialMissLegQty.AccessibleName = "lblBuyPartialMissLegQty";
            this.lblBuyPartialMissLegQty.AutoSize = true;
            this.lblBuyPartialMissLegQty.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyPartialMissLegQty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyPartialMissLegQty.Location = new System.Drawing.Point(20, 2);
            this.lblBuyPartialMissLegQty.Name = "lblBuyPartialMissLegQty";
            this.lblBuyPartialMissLegQty.Size = new System.Drawing.Size(124, 13);
            this.lblBuyPartialMissLegQty.TabIndex = 0;
            this.lblBuyPartialMissLegQty.Text = "Qtd. despern. parc. com.";
            // 
            // btnBuyPartialMissLegQtyOptions
            // 
            this.btnBuyPartialMissLegQtyOptions.AccessibleName = "btnBuyPartialMissLegQtyOptions";
            this.btnBuyPartialMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyPartialMissLegQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyPartialMissLegQtyOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuyPartialMissLegQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyPartialMissLegQtyOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBuyPartialMissLegQtyOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBuyPartialMissLegQtyOptions.Location = new System.Drawing.Point(140, 3);
            this.btnBuyPartialMissLegQtyOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.btnBuyPartialMissLegQtyOptions.Name = "btnBuyPartialMissLegQtyOptions";
            this.btnBuyPartialMissLegQtyOptions.Size = new System.Drawing.Size(15, 12);
            this.btnBuyPartialMissLegQtyOptions.TabIndex = 2;
            this.btnBuyPartialMissLegQtyOptions.TabStop = false;
            this.btnBuyPartialMissLegQtyOptions.UseVisualStyleBackColor = true;
            this.btnBuyPartialMissLegQtyOptions.Visible = false;
            // 
            // nudBuyPartialMissLegQty
            // 
            this.nudBuyPartialMissLegQty.AccessibleName = "nudBuyPartialMissLegQty";
            this.nudBuyPartialMissLegQty.Location = new System.Drawing.Point(22, 17);
            this.nudBuyPartialMissLegQty.Name = "nudBuyPartialMissLegQty";
            this.nudBuyPartialMissLegQty.Size = new System.Drawing.Size(120, 20);
            this.nudBuyPartialMissLegQty.TabIndex = 1;
            this.nudBuyPartialMissLegQty.ThousandsSeparator = true;
            // 
            // label5
            // 
            this.label5.AccessibleName = "lblBuyUnderlyingAdderColor";
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(18, 18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(2, 18);
            this.label5.TabIndex = 110;
            // 
            // tlpSellSymbol
            // 
            this.tlpSellSymbol.AccessibleName = "tlpSellSymbol";
            this.tlpSellSymbol.ColumnCount = 3;
            this.tlpSellSymbol.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 17F));
            this.tlpSellSymbol.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSellSymbol.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSellSymbol.Controls.Add(this.lblSellSymbol, 2, 0);
            this.tlpSellSymbol.Controls.Add(this.lblSellSymbolColor, 1, 1);
            this.tlpSellSymbol.Controls.Add(this.cmbSellSymbol, 2, 1);
            this.tlpSellSymbol.Location = new System.Drawing.Point(159, 12);
            this.tlpSellSymbol.Name = "tlpSellSymbol";
            this.tlpSellSymbol.RowCount = 2;
            this.tlpSellSymbol.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 28.30189F));
            this.tlpSellSymbol.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 71.69811F));
            this.tlpSellSymbol.Size = new System.Drawing.Size(159, 53);
            this.tlpSellSymbol.TabIndex = 106;
            // 
            // lblSellSymbol
            // 
            this.lblSellSymbol.AccessibleName = "lblSellSymbol";
            this.lblSellSymbol.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellSymbol.Location = new System.Drawing.Point(30, 2);
            this.lblSellSymbol.Margin = new System.Windows.Forms.Padding(0, 2, 3, 0);
            this.lblSellSymbol.Name = "lblSellSymbol";
            this.lblSellSymbol.Size = new System.Drawing.Size(100, 13);
            this.lblSellSymbol.TabIndex = 114;
            this.lblSellSymbol.Text = "# Sell symbol";
            // 
            // lblSellSymbolColor
            // 
            this.lblSellSymbolColor.AccessibleName = "lblSellSymbolColor";
            this.lblSellSymbolColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellSymbolColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellSymbolColor.Location = new System.Drawing.Point(28, 17);
            this.lblSellSymbolColor.Margin = new System.Windows.Forms.Padding(11, 2, 0, 0);
            this.lblSellSymbolColor.Name = "lblSellSymbolColor";
            this.lblSellSymbolColor.Size = new System.Drawing.Size(2, 18);
            this.lblSellSymbolColor.TabIndex = 1;
            // 
            // cmbSellSymbol
            // 
            this.cmbSellSymbol.AccessibleName = "cmbSellSymbol";
            this.cmbSellSymbol.AllowResizeDropDown = false;
            this.cmbSellSymbol.ControlSize = new System.Drawing.Size(150, 150);
            this.cmbSellSymbol.CustomFilterText = null;
            this.cmbSellSymbol.DropDownSizeMode = CustomComboBox.SizeMode.UseDropDownSize;
            this.cmbSellSymbol.DropSize = new System.Drawing.Size(200, 160);
            this.warningProvider.SetIconAlignment(this.cmbSellSymbol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.cmbSellSymbol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.cmbSellSymbol.Location = new System.Drawing.Point(31, 17);
            this.cmbSellSymbol.Margin = new System.Windows.Forms.Padding(1, 2, 0, 1);
            this.cmbSellSymbol.Name = "cmbSellSymbol";
            this.cmbSellSymbol.SelectionStart2 = 0;
            this.cmbSellSymbol.Size = new System.Drawing.Size(120, 21);
            this.cmbSellSymbol.TabIndex = 114;
            this.cmbSellSymbol.TextChanged += new System.EventHandler(this.cmbSellSymbol_TextChanged);
            this.cmbSellSymbol.Leave += new System.EventHandler(this.cmbSellSymbol_Leave);
            this.cmbSellSymbol.Validating += new System.ComponentModel.CancelEventHandler(this.cmbSellSymbol_Validating);
            // 
            // tlpBuySymbol
            // 
            this.tlpBuySymbol.AccessibleName = "tlpBuySymbol";
            this.tlpBuySymbol.ColumnCount = 2;
            this.tlpBuySymbol.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBuySymbol.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBuySymbol.Controls.Add(this.lblBuySymbolColor, 0, 1);
            this.tlpBuySymbol.Controls.Add(this.lblBuySymbol, 1, 0);
            this.tlpBuySymbol.Controls.Add(this.cmbBuySymbol, 1, 1);
            this.tlpBuySymbol.Location = new System.Drawing.Point(5, 12);
            this.tlpBuySymbol.Name = "tlpBuySymbol";
            this.tlpBuySymbol.RowCount = 2;
            this.tlpBuySymbol.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpBuySymbol.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpBuySymbol.Size = new System.Drawing.Size(154, 53);
            this.tlpBuySymbol.TabIndex = 105;
            // 
            // lblBuySymbolColor
            // 
            this.lblBuySymbolColor.AccessibleName = "lblBuySymbolColor";
            this.lblBuySymbolColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuySymbolColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuySymbolColor.Location = new System.Drawing.Point(17, 19);
            this.lblBuySymbolColor.Margin = new System.Windows.Forms.Padding(17, 3, 0, 0);
            this.lblBuySymbolColor.Name = "lblBuySymbolColor";
            this.lblBuySymbolColor.Size = new System.Drawing.Size(2, 18);
            this.lblBuySymbolColor.TabIndex = 1;
            // 
            // lblBuySymbol
            // 
            this.lblBuySymbol.AccessibleName = "lblBuySymbol";
            this.lblBuySymbol.AutoSize = true;
            this.lblBuySymbol.BackColor = System.Drawing.Color.Transparent;
            this.lblBuySymbol.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuySymbol.Location = new System.Drawing.Point(19, 2);
            this.lblBuySymbol.Margin = new System.Windows.Forms.Padding(0, 2, 0, 1);
            this.lblBuySymbol.Name = "lblBuySymbol";
            this.lblBuySymbol.Size = new System.Drawing.Size(70, 13);
            this.lblBuySymbol.TabIndex = 0;
            this.lblBuySymbol.Text = "# Buy symbol";
            // 
            // cmbBuySymbol
            // 
            this.cmbBuySymbol.AccessibleName = "cmbBuySymbol";
            this.cmbBuySymbol.AllowResizeDropDown = false;
            this.cmbBuySymbol.ControlSize = new System.Drawing.Size(150, 150);
            this.cmbBuySymbol.CustomFilterText = null;
            this.cmbBuySymbol.DropDownSizeMode = CustomComboBox.SizeMode.UseDropDownSize;
            this.cmbBuySymbol.DropSize = new System.Drawing.Size(200, 160);
            this.warningProvider.SetIconAlignment(this.cmbBuySymbol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.errorProvider.SetIconAlignment(this.cmbBuySymbol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.cmbBuySymbol.Location = new System.Drawing.Point(22, 17);
            this.cmbBuySymbol.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.cmbBuySymbol.Name = "cmbBuySymbol";
            this.cmbBuySymbol.SelectionStart2 = 0;
            this.cmbBuySymbol.Size = new System.Drawing.Size(120, 21);
            this.cmbBuySymbol.TabIndex = 2;
            this.cmbBuySymbol.TextChanged += new System.EventHandler(this.cmbBuySymbol_TextChanged);
            this.cmbBuySymbol.Leave += new System.EventHandler(this.cmbBuySymbol_Leave);
            this.cmbBuySymbol.Validating += new System.ComponentModel.CancelEventHandler(this.cmbBuySymbol_Validating);
            // 
            // pnlClient
            // 
            this.pnlClient.AccessibleName = "pnlClient";
            this.pnlClient.Controls.Add(this.cmbClient);
            this.pnlClient.Controls.Add(this.lblClient);
            this.pnlClient.Location = new System.Drawing.Point(333, 12);
            this.pnlClient.Margin = new System.Windows.Forms.Padding(1);
            this.pnlClient.Name = "pnlClient";
            this.pnlClient.Size = new System.Drawing.Size(201, 53);
            this.pnlClient.TabIndex = 107;
            // 
            // cmbClient
            // 
            this.cmbClient.AccessibleName = "cmbClient";
            this.cmbClient.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbClient, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.cmbClient, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.cmbClient.Location = new System.Drawing.Point(20, 17);
            this.cmbClient.Margin = new System.Windows.Forms.Padding(1, 0, 3, 3);
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.Size = new System.Drawing.Size(155, 21);
            this.cmbClient.TabIndex = 2;
            // 
            // lblClient
            // 
            this.lblClient.AccessibleName = "lblClient";
            this.lblClient.AutoSize = true;
            this.lblClient.BackColor = System.Drawing.Color.Transparent;
            this.lblClient.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblClient.Location = new System.Drawing.Point(18, 2);
            this.lblClient.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.lblClient.Name = "lblClient";
            this.lblClient.Size = new System.Drawing.Size(49, 13);
            this.lblClient.TabIndex = 42;
            this.lblClient.Text = "# Cliente";
            // 
            // flpSpreadCloseInterval
            // 
            this.flpSpreadCloseInterval.AccessibleName = "flpSpreadCloseInterval";
            this.flpSpreadCloseInterval.Controls.Add(this.lblSpreadCloseInterval);
            this.flpSpreadCloseInterval.Controls.Add(this.btnSpreadCloseIntervalOptions);
            this.flpSpreadCloseInterval.Controls.Add(this.txtSpreadCloseInterval);
            this.flpSpreadCloseInterval.Location = new System.Drawing.Point(333, 66);
            this.flpSpreadCloseInterval.Margin = new System.Windows.Forms.Padding(2);
            this.flpSpreadCloseInterval.Name = "flpSpreadCloseInterval";
            this.flpSpreadCloseInterval.Size = new System.Drawing.Size(201, 40);
            this.flpSpreadCloseInterval.TabIndex = 113;
            // 
            // lblSpreadCloseInterval
            // 
            this.lblSpreadCloseInterval.AccessibleName = "lblSpreadCloseInterval";
            this.lblSpreadCloseInterval.AutoSize = true;
            this.lblSpreadCloseInterval.BackColor = System.Drawing.Color.Transparent;
            this.lblSpreadCloseInterval.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSpreadCloseInterval.Location = new System.Drawing.Point(18, 1);
            this.lblSpreadCloseInterval.Margin = new System.Windows.Forms.Padding(18, 1, 0, 0);
            this.lblSpreadCloseInterval.Name = "lblSpreadCloseInterval";
            this.lblSpreadCloseInterval.Size = new System.Drawing.Size(122, 13);
            this.lblSpreadCloseInterval.TabIndex = 24;
            this.lblSpreadCloseInterval.Text = "# Auto close leg after (s)";
            // 
            // btnSpreadCloseIntervalOptions
            // 
            this.btnSpreadCloseIntervalOptions.AccessibleName = "btnSpreadCloseIntervalOptions";
            this.btnSpreadCloseIntervalOptions.FlatAppearance.BorderSize = 0;
            this.btnSpreadCloseIntervalOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSpreadCloseIntervalOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flpSpreadCloseInterval.SetFlowBreak(this.btnSpreadCloseIntervalOptions, true);
            this.btnSpreadCloseIntervalOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSpreadCloseIntervalOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSpreadCloseIntervalOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSpreadCloseIntervalOptions.Location = new System.Drawing.Point(141, 1);
            this.btnSpreadCloseIntervalOptions.Margin = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.btnSpreadCloseIntervalOptions.Name = "btnSpreadCloseIntervalOptions";
            this.btnSpreadCloseIntervalOptions.Size = new System.Drawing.Size(15, 12);
            this.btnSpreadCloseIntervalOptions.TabIndex = 1;
            this.btnSpreadCloseIntervalOptions.TabStop = false;
            this.btnSpreadCloseIntervalOptions.UseVisualStyleBackColor = true;
            this.btnSpreadCloseIntervalOptions.Visible = false;
            // 
            // txtSpreadCloseInterval
            // 
            this.txtSpreadCloseInterval.AccessibleName = "txtSpreadCloseInterval";
            this.errorProvider.SetIconAlignment(this.txtSpreadCloseInterval, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtSpreadCloseInterval, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtSpreadCloseInterval.Location = new System.Drawing.Point(20, 16);
            this.txtSpreadCloseInterval.Margin = new System.Windows.Forms.Padding(20, 2, 3, 3);
            this.txtSpreadCloseInterval.Name = "txtSpreadCloseInterval";
            this.txtSpreadCloseInterval.Size = new System.Drawing.Size(155, 20);
            this.txtSpreadCloseInterval.TabIndex = 0;
            this.txtSpreadCloseInterval.Validating += new System.ComponentModel.CancelEventHandler(this.txtSpreadCloseInterval_Validating);
            // 
            // flpMaxReplacement
            // 
            this.flpMaxReplacement.AccessibleName = "flpMaxReplacement";
            this.flpMaxReplacement.Controls.Add(this.lblMaxReplacement);
            this.flpMaxReplacement.Controls.Add(this.btnMaxReplacementOptions);
            this.flpMaxReplacement.Controls.Add(this.txtMaxReplacement);
            this.flpMaxReplacement.Controls.Add(this.flowLayoutPanel2);
            this.flpMaxReplacement.Location = new System.Drawing.Point(333, 108);
            this.flpMaxReplacement.Margin = new System.Windows.Forms.Padding(2);
            this.flpMaxReplacement.Name = "flpMaxReplacement";
            this.flpMaxReplacement.Size = new System.Drawing.Size(201, 40);
            this.flpMaxReplacement.TabIndex = 114;
            // 
            // lblMaxReplacement
            // 
            this.lblMaxReplacement.AccessibleName = "lblMaxReplacement";
            this.lblMaxReplacement.AutoSize = true;
            this.lblMaxReplacement.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxReplacement.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxReplacement.Location = new System.Drawing.Point(18, 1);
            this.lblMaxReplacement.Margin = new System.Windows.Forms.Padding(18, 1, 0, 0);
            this.lblMaxReplacement.Name = "lblMaxReplacement";
            this.lblMaxReplacement.Size = new System.Drawing.Size(103, 13);
            this.lblMaxReplacement.TabIndex = 24;
            this.lblMaxReplacement.Text = "# Replacement alert";
            // 
            // btnMaxReplacementOptions
            // 
            this.btnMaxReplacementOptions.AccessibleName = "btnMaxReplacementOptions";
            this.btnMaxReplacementOptions.FlatAppearance.BorderSize = 0;
            this.btnMaxReplacementOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnMaxReplacementOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flpMaxReplacement.SetFlowBreak(this.btnMaxReplacementOptions, true);
            this.btnMaxReplacementOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnMaxReplacementOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMaxReplacementOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnMaxReplacementOptions.Location = new System.Drawing.Point(121, 3);
            this.btnMaxReplacementOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.btnMaxReplacementOptions.Name = "btnMaxReplacementOptions";
            this.btnMaxReplacementOptions.Size = new System.Drawing.Size(15, 12);
            this.btnMaxReplacementOptions.TabIndex = 1;
            this.btnMaxReplacementOptions.TabStop = false;
            this.btnMaxReplacementOptions.UseVisualStyleBackColor = true;
            this.btnMaxReplacementOptions.Visible = false;
            // 
            // txtMaxReplacement
            // 
            this.txtMaxReplacement.AccessibleName = "txtMaxReplacement";
            this.errorProvider.SetIconAlignment(this.txtMaxReplacement, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtMaxReplacement, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtMaxReplacement.Location = new System.Drawing.Point(20, 18);
            this.txtMaxReplacement.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.txtMaxReplacement.Name = "txtMaxReplacement";
            this.txtMaxReplacement.Size = new System.Drawing.Size(155, 20);
            this.txtMaxReplacement.TabIndex = 0;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 44);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(200, 100);
            this.flowLayoutPanel2.TabIndex = 25;
            // 
            // flpSuspendTime
            // 
            this.flpSuspendTime.AccessibleName = "flpSuspendTime";
            this.flpSuspendTime.Controls.Add(this.lblSuspendTime);
            this.flpSuspendTime.Controls.Add(this.btnSuspendTimeOptions);
            this.flpSuspendTime.Controls.Add(this.dtpSuspendTime);
            this.flpSuspendTime.Location = new System.Drawing.Point(544, 67);
            this.flpSuspendTime.Name = "flpSuspendTime";
            this.flpSuspendTime.Size = new System.Drawing.Size(188, 39);
            this.flpSuspendTime.TabIndex = 117;
            // 
            // lblSuspendTime
            // 
            this.lblSuspendTime.AccessibleName = "lblSuspendTime";
            this.lblSuspendTime.AutoEllipsis = true;
            this.lblSuspendTime.AutoSize = true;
            this.lblSuspendTime.BackColor = System.Drawing.Color.Transparent;
            this.lblSuspendTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSuspendTime.Location = new System.Drawing.Point(20, 1);
            this.lblSuspendTime.Margin = new System.Windows.Forms.Padding(20, 1, 0, 0);
            this.lblSuspendTime.Name = "lblSuspendTime";
            this.lblSuspendTime.Size = new System.Drawing.Size(82, 13);
            this.lblSuspendTime.TabIndex = 0;
            this.lblSuspendTime.Text = "# SuspendTime";
            // 
            // btnSuspendTimeOptions
            // 
            this.btnSuspendTimeOptions.AccessibleName = "btnSuspendTimeOptions";
            this.btnSuspendTimeOptions.FlatAppearance.BorderSize = 0;
            this.btnSuspendTimeOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSuspendTimeOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSuspendTimeOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSuspendTimeOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSuspendTimeOptions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSuspendTimeOptions.Location = new System.Drawing.Point(102, 3);
            this.btnSuspendTimeOptions.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.btnSuspendTimeOptions.Name = "btnSuspendTimeOptions";
            this.btnSuspendTimeOptions.Size = new System.Drawing.Size(15, 12);
            this.btnSuspendTimeOptions.TabIndex = 1;
            this.btnSuspendTimeOptions.TabStop = false;
            this.btnSuspendTimeOptions.UseVisualStyleBackColor = true;
            this.btnSuspendTimeOptions.Visible = false;
            // 
            // dtpSuspendTime
            // 
            this.dtpSuspendTime.AccessibleName = "dtpSuspendTime";
            this.dtpSuspendTime.CalendarTitleBackColor = System.Drawing.SystemColors.ControlText;
            this.dtpSuspendTime.CalendarTitleForeColor = System.Drawing.Color.Silver;
            this.dtpSuspendTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.dtpSuspendTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpSuspendTime.Location = new System.Drawing.Point(23, 16);
            this.dtpSuspendTime.Margin = new System.Windows.Forms.Padding(23, 1, 3, 3);
            this.dtpSuspendTime.Name = "dtpSuspendTime";
            this.dtpSuspendTime.ShowUpDown = true;
            this.dtpSuspendTime.Size = new System.Drawing.Size(163, 20);
            this.dtpSuspendTime.TabIndex = 1;
            // 
            // pnlEndTime
            // 
            this.pnlEndTime.AccessibleName = "pnlEndTime";
            this.pnlEndTime.Controls.Add(this.dtpEndTime);
            this.pnlEndTime.Controls.Add(this.chkEndTime);
            this.pnlEndTime.Location = new System.Drawing.Point(544, 107);
            this.pnlEndTime.Margin = new System.Windows.Forms.Padding(1);
            this.pnlEndTime.Name = "pnlEndTime";
            this.pnlEndTime.Size = new System.Drawing.Size(188, 38);
            this.pnlEndTime.TabIndex = 116;
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.AccessibleName = "dtpEndTime";
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpEndTime.Location = new System.Drawing.Point(23, 18);
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            this.dtpEndTime.Size = new System.Drawing.Size(163, 20);
            this.dtpEndTime.TabIndex = 1;
            // 
            // chkEndTime
            // 
            this.chkEndTime.AccessibleName = "chkEndTime";
            this.chkEndTime.AutoEllipsis = true;
            this.chkEndTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkEndTime.Location = new System.Drawing.Point(23, 2);
            this.chkEndTime.Name = "chkEndTime";
            this.chkEndTime.Size = new System.Drawing.Size(162, 17);
            this.chkEndTime.TabIndex = 0;
            this.chkEndTime.Text = "# Hora final";
            this.chkEndTime.UseVisualStyleBackColor = true;
            // 
            // pnlStartTime
            // 
            this.pnlStartTime.AccessibleName = "pnlStartTime";
            this.pnlStartTime.Controls.Add(this.dtpStartTime);
            this.pnlStartTime.Controls.Add(this.lblStartTime);
            this.pnlStartTime.Controls.Add(this.chkUseExecutionStartTime);
            this.pnlStartTime.Location = new System.Drawing.Point(544, 12);
            this.pnlStartTime.Margin = new System.Windows.Forms.Padding(1);
            this.pnlStartTime.Name = "pnlStartTime";
            this.pnlStartTime.Size = new System.Drawing.Size(188, 53);
            this.pnlStartTime.TabIndex = 115;
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Location = new System.Drawing.Point(23, 17);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new System.Drawing.Size(163, 20);
            this.dtpStartTime.TabIndex = 1;
            // 
            // lblStartTime
            // 
            this.lblStartTime.AccessibleName = "lblStartTime";
            this.lblStartTime.AutoEllipsis = true;
            this.lblStartTime.BackColor = System.Drawing.Color.Transparent;
            this.lblStartTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStartTime.Location = new System.Drawing.Point(19, 2);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(167, 13);
            this.lblStartTime.TabIndex = 0;
            this.lblStartTime.Text = "Start time";
            // 
            // chkUseExecutionStartTime
            // 
            this.chkUseExecutionStartTime.AccessibleName = "chkUseExecutionStartTime";
            this.chkUseExecutionStartTime.AutoSize = true;
            this.chkUseExecutionStartTime.BackColor = System.Drawing.Color.Transparent;
            this.chkUseExecutionStartTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.chkUseExecutionStartTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkUseExecutionStartTime.Location = new System.Drawing.Point(22, 37);
            this.chkUseExecutionStartTime.Name = "chkUseExecutionStartTime";
            this.chkUseExecutionStartTime.Size = new System.Drawing.Size(106, 17);
            this.chkUseExecutionStartTime.TabIndex = 2;
            this.chkUseExecutionStartTime.Text = "# Usar hora atual";
            this.chkUseExecutionStartTime.UseVisualStyleBackColor = false;
            // 
            // ucSymbolList
            // 
            this.ucSymbolList.AutomaticExtraLeg = false;
            this.ucSymbolList.BackColor = System.Drawing.Color.White;
            this.ucSymbolList.BookDepthDefault = 0;
            this.ucSymbolList.BookDepthEnabled = false;
            this.ucSymbolList.BookDepthVisible = false;
            this.ucSymbolList.BtnRemovedPressed = false;
            this.ucSymbolList.BuyCoefVisible = true;
            this.ucSymbolList.FillSymbols = true;
            this.ucSymbolList.FinancialLimVisible = false;
            this.ucSymbolList.HasBookDepth0 = false;
            this.ucSymbolList.JumpQtyDefault = 0;
            this.ucSymbolList.JumpQtyVisible = false;
            this.ucSymbolList.Location = new System.Drawing.Point(333, 207);
            this.ucSymbolList.ManualWorkDays = false;
            this.ucSymbolList.ManualWorkDays2 = false;
            this.ucSymbolList.Margin = new System.Windows.Forms.Padding(10, 6, 3, 3);
            this.ucSymbolList.MaxBookDepth = int.MaxValue;
            this.ucSymbolList.MaxHeight = int.MaxValue;
            this.ucSymbolList.MaxLegs = 6;
            this.ucSymbolList.MinimumSize = new System.Drawing.Size(64, 64);
            this.ucSymbolList.MissLegQtysVisible = false;
            this.ucSymbolList.Name = "ucSymbolList";
            this.ucSymbolList.OrderSideTitle = "B/S";
            this.ucSymbolList.OrderSideVisible = false;
            this.ucSymbolList.PartialQtyVisible = true;
            this.ucSymbolList.PriceEnabled = false;
            this.ucSymbolList.PriceVisible = false;
            this.ucSymbolList.QtyMultVisible = false;
            this.ucSymbolList.QtyRoundLotAlert = false;
            this.ucSymbolList.QtyVisible = false;
            this.ucSymbolList.RatesVisible = false;
            this.ucSymbolList.RemoveLegVisible = false;
            this.ucSymbolList.ScrollDownOnNewLine = true;
            this.ucSymbolList.SellCoefVisible = true;
            this.ucSymbolList.Size = new System.Drawing.Size(399, 104);
            this.ucSymbolList.SymbolsEnabled = false;
            this.ucSymbolList.SymbolsVisible = false;
            this.ucSymbolList.TabIndex = 118;
            this.ucSymbolList.WorkDays2Visible = false;
            this.ucSymbolList.WorkDaysVisible = false;
            // 
            // flpMaxExposure
            // 
            this.flpMaxExposure.AccessibleName = "flpMaxExposure";
            this.flpMaxExposure.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpMaxExposure.Controls.Add(this.lblMaxExposure);
            this.flpMaxExposure.Controls.Add(this.btnCoef2);
            this.flpMaxExposure.Controls.Add(this.txtMaxExposure);
            this.flpMaxExposure.Location = new System.Drawing.Point(333, 155);
            this.flpMaxExposure.Margin = new System.Windows.Forms.Padding(3, 0, 3, 1);
            this.flpMaxExposure.Name = "flpMaxExposure";
            this.flpMaxExposure.Size = new System.Drawing.Size(201, 45);
            this.flpMaxExposure.TabIndex = 119;
            // 
            // lblMaxExposure
            // 
            this.lblMaxExposure.AccessibleName = "lblCoef2";
            this.lblMaxExposure.AutoEllipsis = true;
            this.lblMaxExposure.AutoSize = true;
            this.lblMaxExposure.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxExposure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxExposure.Location = new System.Drawing.Point(18, 2);
            this.lblMaxExposure.Margin = new System.Windows.Forms.Padding(18, 2, 3, 0);
            this.lblMaxExposure.Name = "lblMaxExposure";
            this.lblMaxExposure.Size = new System.Drawing.Size(84, 13);
            this.lblMaxExposure.TabIndex = 65;
            this.lblMaxExposure.Text = "# Max Exposure";
            this.lblMaxExposure.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // btnCoef2
            // 
            this.btnCoef2.AccessibleName = "btnCoef2";
            this.btnCoef2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnCoef2.FlatAppearance.BorderSize = 0;
            this.btnCoef2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnCoef2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flpMaxExposure.SetFlowBreak(this.btnCoef2, true);
            this.btnCoef2.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnCoef2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCoef2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCoef2.Location = new System.Drawing.Point(105, 3);
            this.btnCoef2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.btnCoef2.Name = "btnCoef2";
            this.btnCoef2.Size = new System.Drawing.Size(12, 12);
            this.btnCoef2.TabIndex = 67;
            this.btnCoef2.TabStop = false;
            this.btnCoef2.UseVisualStyleBackColor = true;
            this.btnCoef2.Visible = false;
            // 
            // txtMaxExposure
            // 
            this.txtMaxExposure.AccessibleName = "txtMaxExposure";
            this.errorProvider.SetIconAlignment(this.txtMaxExposure, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtMaxExposure, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtMaxExposure.Location = new System.Drawing.Point(20, 18);
            this.txtMaxExposure.Margin = new System.Windows.Forms.Padding(20, 3, 0, 0);
            this.txtMaxExposure.Name = "txtMaxExposure";
            this.txtMaxExposure.Size = new System.Drawing.Size(155, 20);
            this.txtMaxExposure.TabIndex = 1;
            this.txtMaxExposure.TextChanged += new System.EventHandler(this.txtMaxExposure_TextChanged);
            this.txtMaxExposure.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxExposure_Validating);
            // 
            // chkIgnoreTunnel
            // 
            this.chkIgnoreTunnel.AccessibleName = "chkIgnoreTunnel";
            this.chkIgnoreTunnel.AutoSize = true;
            this.chkIgnoreTunnel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkIgnoreTunnel.Location = new System.Drawing.Point(0, 0);
            this.chkIgnoreTunnel.Margin = new System.Windows.Forms.Padding(0);
            this.chkIgnoreTunnel.Name = "chkIgnoreTunnel";
            this.chkIgnoreTunnel.Size = new System.Drawing.Size(99, 17);
            this.chkIgnoreTunnel.TabIndex = 120;
            this.chkIgnoreTunnel.Text = "# IgnoreTunnel";
            this.chkIgnoreTunnel.UseVisualStyleBackColor = true;
            // 
            // chkExecOnlyOnPrice
            // 
            this.chkExecOnlyOnPrice.AccessibleName = "chkExecOnlyOnPrice";
            this.chkExecOnlyOnPrice.AutoSize = true;
            this.chkExecOnlyOnPrice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkExecOnlyOnPrice.Location = new System.Drawing.Point(0, 17);
            this.chkExecOnlyOnPrice.Margin = new System.Windows.Forms.Padding(0);
            this.chkExecOnlyOnPrice.Name = "chkExecOnlyOnPrice";
            this.chkExecOnlyOnPrice.Size = new System.Drawing.Size(89, 17);
            this.chkExecOnlyOnPrice.TabIndex = 121;
            this.chkExecOnlyOnPrice.Text = "# Wait leg px";
            this.chkExecOnlyOnPrice.UseVisualStyleBackColor = true;
            this.chkExecOnlyOnPrice.CheckedChanged += new System.EventHandler(this.chkExecOnlyOnPrice_CheckedChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // txtBuyDivisionTol
            // 
            this.txtBuyDivisionTol.AccessibleName = "txtBuyDivisionTol";
            this.errorProvider.SetIconAlignment(this.txtBuyDivisionTol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtBuyDivisionTol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtBuyDivisionTol.Location = new System.Drawing.Point(22, 17);
            this.txtBuyDivisionTol.Name = "txtBuyDivisionTol";
            this.txtBuyDivisionTol.Size = new System.Drawing.Size(120, 20);
            this.txtBuyDivisionTol.TabIndex = 1;
            this.txtBuyDivisionTol.Validating += new System.ComponentModel.CancelEventHandler(this.txtBuyDivisionTol_Validating);
            // 
            // txtSellDivisionTol
            // 
            this.txtSellDivisionTol.AccessibleName = "txtSellDivisionTol";
            this.errorProvider.SetIconAlignment(this.txtSellDivisionTol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtSellDivisionTol, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtSellDivisionTol.Location = new System.Drawing.Point(28, 17);
            this.txtSellDivisionTol.Name = "txtSellDivisionTol";
            this.txtSellDivisionTol.Size = new System.Drawing.Size(120, 20);
            this.txtSellDivisionTol.TabIndex = 1;
            this.txtSellDivisionTol.Validating += new System.ComponentModel.CancelEventHandler(this.txtSellDivisionTol_Validating);
            // 
            // txtSellQty
            // 
            this.txtSellQty.AccessibleName = "txtSellQty";
            this.errorProvider.SetIconAlignment(this.txtSellQty, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtSellQty, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtSellQty.Location = new System.Drawing.Point(28, 17);
            this.txtSellQty.Name = "txtSellQty";
            this.txtSellQty.Size = new System.Drawing.Size(120, 20);
            this.txtSellQty.TabIndex = 1;
            // 
            // txtBuyQty
            // 
            this.txtBuyQty.AccessibleName = "txtBuyQty";
            this.errorProvider.SetIconAlignment(this.txtBuyQty, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.warningProvider.SetIconAlignment(this.txtBuyQty, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.txtBuyQty.Location = new System.Drawing.Point(22, 17);
            this.txtBuyQty.Name = "txtBuyQty";
            this.txtBuyQty.Size = new System.Drawing.Size(120, 20);
            this.txtBuyQty.TabIndex = 1;
            // 
            // warningProvider
            // 
            this.warningProvider.ContainerControl = this;
            this.warningProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("warningProvider.Icon")));
            // 
            // flpCheckBoxes
            // 
            this.flpCheckBoxes.Controls.Add(this.chkIgnoreTunnel);
            this.flpCheckBoxes.Controls.Add(this.chkExecOnlyOnPrice);
            this.flpCheckBoxes.Location = new System.Drawing.Point(567, 155);
            this.flpCheckBoxes.Name = "flpCheckBoxes";
            this.flpCheckBoxes.Size = new System.Drawing.Size(165, 37);
            this.flpCheckBoxes.TabIndex = 122;
            // 
            // pnlBuyDivisionTol
            // 
            this.pnlBuyDivisionTol.AccessibleName = "pnlBuyRate";
            this.pnlBuyDivisionTol.Controls.Add(this.button2);
            this.pnlBuyDivisionTol.Controls.Add(this.lblBuyDivisionTol);
            this.pnlBuyDivisionTol.Controls.Add(this.txtBuyDivisionTol);
            this.pnlBuyDivisionTol.Controls.Add(this.label6);
            this.pnlBuyDivisionTol.Controls.Add(this.label7);
            this.pnlBuyDivisionTol.Location = new System.Drawing.Point(5, 121);
            this.pnlBuyDivisionTol.Margin = new System.Windows.Forms.Padding(1);
            this.pnlBuyDivisionTol.Name = "pnlBuyDivisionTol";
            this.pnlBuyDivisionTol.Size = new System.Drawing.Size(153, 46);
            this.pnlBuyDivisionTol.TabIndex = 123;
            // 
            // button2
            // 
            this.button2.AccessibleName = "btnBuyRateOptions";
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.button2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(139, 2);
            this.button2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(15, 12);
            this.button2.TabIndex = 2;
            this.button2.TabStop = false;
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            // 
            // lblBuyDivisionTol
            // 
            this.lblBuyDivisionTol.AccessibleName = "lblBtcBuy";
            this.lblBuyDivisionTol.AutoEllipsis = true;
            this.lblBuyDivisionTol.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyDivisionTol.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyDivisionTol.Location = new System.Drawing.Point(20, 1);
            this.lblBuyDivisionTol.Name = "lblBuyDivisionTol";
            this.lblBuyDivisionTol.Size = new System.Drawing.Size(124, 14);
            this.lblBuyDivisionTol.TabIndex = 0;
            this.lblBuyDivisionTol.Text = "#BTC a favor";
            this.lblBuyDivisionTol.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label6
            // 
            this.label6.AccessibleName = "lblBuyRateColor";
            this.label6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(18, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(2, 18);
            this.label6.TabIndex = 25;
            // 
            // label7
            // 
            this.label7.AutoEllipsis = true;
            this.label7.ForeColor = System.Drawing.Color.Gray;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(18, 39);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(131, 13);
            this.label7.TabIndex = 0;
            // 
            // pnlSellDivisionTol
            // 
            this.pnlSellDivisionTol.AccessibleName = "pnlSellRate";
            this.pnlSellDivisionTol.Controls.Add(this.button1);
            this.pnlSellDivisionTol.Controls.Add(this.lblSellDivisionTol);
            this.pnlSellDivisionTol.Controls.Add(this.txtSellDivisionTol);
            this.pnlSellDivisionTol.Controls.Add(this.label3);
            this.pnlSellDivisionTol.Controls.Add(this.label8);
            this.pnlSellDivisionTol.Location = new System.Drawing.Point(162, 121);
            this.pnlSellDivisionTol.Margin = new System.Windows.Forms.Padding(1);
            this.pnlSellDivisionTol.Name = "pnlSellDivisionTol";
            this.pnlSellDivisionTol.Size = new System.Drawing.Size(159, 46);
            this.pnlSellDivisionTol.TabIndex = 124;
            // 
            // button1
            // 
            this.button1.AccessibleName = "btnSellRateOptions";
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(141, 2);
            this.button1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(15, 12);
            this.button1.TabIndex = 2;
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            // 
            // lblSellDivisionTol
            // 
            this.lblSellDivisionTol.AccessibleName = "lblBtcSell";
            this.lblSellDivisionTol.AutoEllipsis = true;
            this.lblSellDivisionTol.BackColor = System.Drawing.Color.Transparent;
            this.lblSellDivisionTol.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellDivisionTol.Location = new System.Drawing.Point(26, 1);
            this.lblSellDivisionTol.Name = "lblSellDivisionTol";
            this.lblSellDivisionTol.Size = new System.Drawing.Size(124, 14);
            this.lblSellDivisionTol.TabIndex = 0;
            this.lblSellDivisionTol.Text = "#BTC contra";
            this.lblSellDivisionTol.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label3
            // 
            this.label3.AccessibleName = "lblSellYearRateColor";
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(25, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(2, 18);
            this.label3.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.AutoEllipsis = true;
            this.label8.ForeColor = System.Drawing.Color.Gray;
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(22, 39);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(131, 13);
            this.label8.TabIndex = 56;
            // 
            // tlpSellQty
            // 
            this.tlpSellQty.AccessibleName = "tlpSellQty";
            this.tlpSellQty.Controls.Add(this.lblSellQty);
            this.tlpSellQty.Controls.Add(this.txtSellQty);
            this.tlpSellQty.Controls.Add(this.label4);
            this.tlpSellQty.Location = new System.Drawing.Point(162, 66);
            this.tlpSellQty.Margin = new System.Windows.Forms.Padding(1);
            this.tlpSellQty.Name = "tlpSellQty";
            this.tlpSellQty.Size = new System.Drawing.Size(159, 53);
            this.tlpSellQty.TabIndex = 126;
            // 
            // lblSellQty
            // 
            this.lblSellQty.AccessibleName = "lblSellQty";
            this.lblSellQty.AutoEllipsis = true;
            this.lblSellQty.BackColor = System.Drawing.Color.Transparent;
            this.lblSellQty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSellQty.Location = new System.Drawing.Point(26, 1);
            this.lblSellQty.Name = "lblSellQty";
            this.lblSellQty.Size = new System.Drawing.Size(124, 14);
            this.lblSellQty.TabIndex = 0;
            this.lblSellQty.Text = "Sell qty";
            this.lblSellQty.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label4
            // 
            this.label4.AccessibleName = "lblSellYearRateColor";
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(25, 18);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(2, 18);
            this.label4.TabIndex = 16;
            // 
            // tlpBuyQty
            // 
            this.tlpBuyQty.AccessibleName = "tlpBuyQty";
            this.tlpBuyQty.Controls.Add(this.lblBuyQty);
            this.tlpBuyQty.Controls.Add(this.txtBuyQty);
            this.tlpBuyQty.Controls.Add(this.label11);
            this.tlpBuyQty.Location = new System.Drawing.Point(5, 66);
            this.tlpBuyQty.Margin = new System.Windows.Forms.Padding(1);
            this.tlpBuyQty.Name = "tlpBuyQty";
            this.tlpBuyQty.Size = new System.Drawing.Size(156, 53);
            this.tlpBuyQty.TabIndex = 125;
            // 
            // lblBuyQty
            // 
            this.lblBuyQty.AccessibleName = "lblBuyQty";
            this.lblBuyQty.AutoEllipsis = true;
            this.lblBuyQty.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyQty.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBuyQty.Location = new System.Drawing.Point(20, 1);
            this.lblBuyQty.Name = "lblBuyQty";
            this.lblBuyQty.Size = new System.Drawing.Size(124, 14);
            this.lblBuyQty.TabIndex = 0;
            this.lblBuyQty.Text = "# Buy qty";
            this.lblBuyQty.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label11
            // 
            this.label11.AccessibleName = "lblBuyRateColor";
            this.label11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(18, 18);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(2, 18);
            this.label11.TabIndex = 25;
            // 
            // FrmSpreadMarket
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(744, 530);
            this.Controls.Add(this.tlpSellQty);
            this.Controls.Add(this.tlpBuyQty);
            this.Controls.Add(this.pnlSellDivisionTol);
            this.Controls.Add(this.pnlBuyDivisionTol);
            this.Controls.Add(this.flpCheckBoxes);
            this.Controls.Add(this.flpMaxExposure);
            this.Controls.Add(this.ucSymbolList);
            this.Controls.Add(this.flpSuspendTime);
            this.Controls.Add(this.pnlEndTime);
            this.Controls.Add(this.pnlStartTime);
            this.Controls.Add(this.flpSpreadCloseInterval);
            this.Controls.Add(this.flpMaxReplacement);
            this.Controls.Add(this.pnlClient);
            this.Controls.Add(this.tlpSellSymbol);
            this.Controls.Add(this.tlpBuySymbol);
            this.Controls.Add(this.pnlSellPartialMissLegQty);
            this.Controls.Add(this.pnlBuyPartialMissLegQty);
            this.Controls.Add(this.pnlSellJumpQty);
            this.Controls.Add(this.pnlBuyJumpQty);
            this.Controls.Add(this.pnlSellTol);
            this.Controls.Add(this.pnlSellMissLegQty);
            this.Controls.Add(this.pnlBuyTol);
            this.Controls.Add(this.pnlBuyMissLegQty);
            this.Controls.Add(this.pnlSellWorkDays);
            this.Controls.Add(this.pnlBuyWorkDays);
            this.Controls.Add(this.pnlSellRate);
            this.Controls.Add(this.pnlBuyRate);
            this.Name = "FrmSpreadMarket";
            this.Sides = new IxnoZa.Structures.OrderSide[0];
            this.Text = "FrmSpreadMarket";
            this.UserHiddenControlNames = ((System.Collections.Generic.List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
            this.Shown += new System.EventHandler(this.FrmSpreadMarket_Shown);
            this.pnlSellRate.ResumeLayout(false);
            this.pnlSellRate.PerformLayout();
            this.pnlBuyRate.ResumeLayout(false);
            this.pnlBuyRate.PerformLayout();
            this.pnlSellWorkDays.ResumeLayout(false);
            this.pnlSellWorkDays.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellWorkDays)).EndInit();
            this.pnlBuyWorkDays.ResumeLayout(false);
            this.pnlBuyWorkDays.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyWorkDays)).EndInit();
            this.pnlSellJumpQty.ResumeLayout(false);
            this.pnlSellJumpQty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellJumpQty)).EndInit();
            this.pnlBuyJumpQty.ResumeLayout(false);
            this.pnlBuyJumpQty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyJumpQty)).EndInit();
            this.pnlSellTol.ResumeLayout(false);
            this.pnlSellTol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellTol)).EndInit();
            this.pnlSellMissLegQty.ResumeLayout(false);
            this.pnlSellMissLegQty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellMissLegQty)).EndInit();
            this.pnlBuyTol.ResumeLayout(false);
            this.pnlBuyTol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyTol)).EndInit();
            this.pnlBuyMissLegQty.ResumeLayout(false);
            this.pnlBuyMissLegQty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyMissLegQty)).EndInit();
            this.pnlSellPartialMissLegQty.ResumeLayout(false);
            this.pnlSellPartialMissLegQty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSellPartialMissLegQty)).EndInit();
            this.pnlBuyPartialMissLegQty.ResumeLayout(false);
            this.pnlBuyPartialMissLegQty.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBuyPartialMissLegQty)).EndInit();
            this.tlpSellSymbol.ResumeLayout(false);
            this.tlpBuySymbol.ResumeLayout(false);
            this.tlpBuySymbol.PerformLayout();
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            this.flpSpreadCloseInterval.ResumeLayout(false);
            this.flpSpreadCloseInterval.PerformLayout();
            this.flpMaxReplacement.ResumeLayout(false);
            this.flpMaxReplacement.PerformLayout();
            this.flpSuspendTime.ResumeLayout(false);
            this.flpSuspendTime.PerformLayout();
            this.pnlEndTime.ResumeLayout(false);
            this.pnlStartTime.ResumeLayout(false);
            this.pnlStartTime.PerformLayout();
            this.flpMaxExposure.ResumeLayout(false);
            this.flpMaxExposure.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.flpCheckBoxes.ResumeLayout(false);
            this.flpCheckBoxes.PerformLayout();
            this.pnlBuyDivisionTol.ResumeLayout(false);
            this.pnlBuyDivisionTol.PerformLayout();
            this.pnlSellDivisionTol.ResumeLayout(false);
            this.pnlSellDivisionTol.PerformLayout();
            this.tlpSellQty.ResumeLayout(false);
            this.tlpSellQty.PerformLayout();
            this.tlpBuyQty.ResumeLayout(false);
            this.tlpBuyQty.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
