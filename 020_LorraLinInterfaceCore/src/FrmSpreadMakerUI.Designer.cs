namespace LorraLin.Interface.Core
{
    internal partial class FrmSpreadMaker
    {
        // Initialize form components (Part 3)
        private void InitializeComponentPart3()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSpreadMaker));

            // Configure sell work days options button
            this.btnSellWorkDaysOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellWorkDaysOptions.Name = "btnSellWorkDaysOptions";
            this.btnSellWorkDaysOptions.TabStop = false;
            this.btnSellWorkDaysOptions.UseVisualStyleBackColor = true;
            // Configure buy work days panel
            resources.ApplyResources(this.pnlBuyWorkDays, "pnlBuyWorkDays");
            this.pnlBuyWorkDays.Controls.Add(this.btnBuyWorkDaysOptions);
            this.pnlBuyWorkDays.Controls.Add(this.lblBuyWorkDays);
            this.pnlBuyWorkDays.Controls.Add(this.nudBuyWorkDays);
            this.pnlBuyWorkDays.Controls.Add(this.chkBuyAutoWorkDays);
            this.pnlBuyWorkDays.Controls.Add(this.btnBuyCalendar);
            this.pnlBuyWorkDays.Controls.Add(this.lblBuyWorkDaysColor);
            this.pnlBuyWorkDays.Name = "pnlBuyWorkDays";
            // Configure buy work days options button
            resources.ApplyResources(this.btnBuyWorkDaysOptions, "btnBuyWorkDaysOptions");
            this.btnBuyWorkDaysOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyWorkDaysOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyWorkDaysOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyWorkDaysOptions.Name = "btnBuyWorkDaysOptions";
            this.btnBuyWorkDaysOptions.TabStop = false;
            this.btnBuyWorkDaysOptions.UseVisualStyleBackColor = true;
            // Configure sell jump quantity panel
            resources.ApplyResources(this.pnlSellJumpQty, "pnlSellJumpQty");
            this.pnlSellJumpQty.Controls.Add(this.btnSellJumpQtyOptions);
            this.pnlSellJumpQty.Controls.Add(this.lblSellJumpQty);
            this.pnlSellJumpQty.Controls.Add(this.nudSellJumpQty);
            this.pnlSellJumpQty.Controls.Add(this.lblSellJumpQtyColor);
            this.pnlSellJumpQty.Name = "pnlSellJumpQty";
            // Configure sell jump quantity options button
            resources.ApplyResources(this.btnSellJumpQtyOptions, "btnSellJumpQtyOptions");
            this.btnSellJumpQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnSellJumpQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellJumpQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellJumpQtyOptions.Name = "btnSellJumpQtyOptions";
            this.btnSellJumpQtyOptions.TabStop = false;
            this.btnSellJumpQtyOptions.UseVisualStyleBackColor = true;
            this.btnSellJumpQtyOptions.Click += new System.EventHandler(this.btnSellJumpQtyOptions_Click);
            // Configure buy jump quantity panel
            resources.ApplyResources(this.pnlBuyJumpQty, "pnlBuyJumpQty");
            this.pnlBuyJumpQty.Controls.Add(this.btnBuyJumpQtyOptions);
            this.pnlBuyJumpQty.Controls.Add(this.lblBuyJumpQty);
            this.pnlBuyJumpQty.Controls.Add(this.nudBuyJumpQty);
            this.pnlBuyJumpQty.Controls.Add(this.lblBuyJumpQtyColor);
            this.pnlBuyJumpQty.Name = "pnlBuyJumpQty";
            // Configure buy jump quantity options button
            resources.ApplyResources(this.btnBuyJumpQtyOptions, "btnBuyJumpQtyOptions");
            this.btnBuyJumpQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyJumpQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyJumpQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyJumpQtyOptions.Name = "btnBuyJumpQtyOptions";
            this.btnBuyJumpQtyOptions.TabStop = false;
            this.btnBuyJumpQtyOptions.UseVisualStyleBackColor = true;
            this.btnBuyJumpQtyOptions.Click += new System.EventHandler(this.btnBuyJumpQtyOptions_Click);
            // Configure sell max volume participation panel
            resources.ApplyResources(this.pnlSellMaxVolumeParticipation, "pnlSellMaxVolumeParticipation");
            this.pnlSellMaxVolumeParticipation.Controls.Add(this.lblSellMaxVolumeParticipation);
            this.pnlSellMaxVolumeParticipation.Controls.Add(this.btnSellMaxVolumeParticipationOptions);
            this.pnlSellMaxVolumeParticipation.Controls.Add(this.nudSellMaxVolumeParticipation);
            this.pnlSellMaxVolumeParticipation.Controls.Add(this.lblSellMaxVolumeParticipationColor);
            this.pnlSellMaxVolumeParticipation.Name = "pnlSellMaxVolumeParticipation";
            // Configure sell max volume participation options button
            resources.ApplyResources(this.btnSellMaxVolumeParticipationOptions, "btnSellMaxVolumeParticipationOptions");
            this.btnSellMaxVolumeParticipationOptions.FlatAppearance.BorderSize = 0;
            this.btnSellMaxVolumeParticipationOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellMaxVolumeParticipationOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellMaxVolumeParticipationOptions.Name = "btnSellMaxVolumeParticipationOptions";
            this.btnSellMaxVolumeParticipationOptions.TabStop = false;
            this.btnSellMaxVolumeParticipationOptions.UseVisualStyleBackColor = true;
            this.btnSellMaxVolumeParticipationOptions.Click += new System.EventHandler(this.btnSellMaxVolumeParticipationOptions_Click);
            // Configure buy max volume participation panel
            resources.ApplyResources(this.pnlBuyMaxVolumeParticipation, "pnlBuyMaxVolumeParticipation");
            this.pnlBuyMaxVolumeParticipation.Controls.Add(this.lblBuyMaxVolumeParticipation);
            this.pnlBuyMaxVolumeParticipation.Controls.Add(this.btnBuyMaxVolumeParticipationOptions);
            this.pnlBuyMaxVolumeParticipation.Controls.Add(this.nudBuyMaxVolumeParticipation);
            this.pnlBuyMaxVolumeParticipation.Controls.Add(this.lblBuyMaxVolumeParticipationColor);
            this.pnlBuyMaxVolumeParticipation.Name = "pnlBuyMaxVolumeParticipation";
            // Configure buy max volume participation options button
            resources.ApplyResources(this.btnBuyMaxVolumeParticipationOptions, "btnBuyMaxVolumeParticipationOptions");
            this.btnBuyMaxVolumeParticipationOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyMaxVolumeParticipationOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyMaxVolumeParticipationOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyMaxVolumeParticipationOptions.Name = "btnBuyMaxVolumeParticipationOptions";
            this.btnBuyMaxVolumeParticipationOptions.TabStop = false;
            this.btnBuyMaxVolumeParticipationOptions.UseVisualStyleBackColor = true;
            this.btnBuyMaxVolumeParticipationOptions.Click += new System.EventHandler(this.btnBuyMaxVolumeParticipationOptions_Click);
            // Configure sell underlying quantity panel
            resources.ApplyResources(this.pnlSellUnderlyingQty, "pnlSellUnderlyingQty");
            this.pnlSellUnderlyingQty.Controls.Add(this.lblSellUnderlyingQty);
            this.pnlSellUnderlyingQty.Controls.Add(this.nudSellUnderlyingQty);
            this.pnlSellUnderlyingQty.Controls.Add(this.lblSellUnderlyingQtyEstimate);
            this.pnlSellUnderlyingQty.Controls.Add(this.lblSellUnderlyingQtyColor);
            this.pnlSellUnderlyingQty.Name = "pnlSellUnderlyingQty";
            // Configure sell underlying quantity estimate label
            resources.ApplyResources(this.lblSellUnderlyingQtyEstimate, "lblSellUnderlyingQtyEstimate");
            this.lblSellUnderlyingQtyEstimate.AutoEllipsis = true;
            this.lblSellUnderlyingQtyEstimate.ForeColor = System.Drawing.Color.Gray;
            this.lblSellUnderlyingQtyEstimate.Name = "lblSellUnderlyingQtyEstimate";
            // Configure buy underlying quantity panel
            resources.ApplyResources(this.pnlUnderlyingQty, "pnlUnderlyingQty");
            this.pnlUnderlyingQty.Controls.Add(this.lblBuyUnderlyingQty);
            this.pnlUnderlyingQty.Controls.Add(this.nudBuyUnderlyingQty);
            this.pnlUnderlyingQty.Controls.Add(this.lblBuyUnderlyingQtyEstimate);
            this.pnlUnderlyingQty.Controls.Add(this.lblBuyUnderlyingQtyColor);
            this.pnlUnderlyingQty.Name = "pnlUnderlyingQty";
            // Configure buy underlying quantity estimate label
            resources.ApplyResources(this.lblBuyUnderlyingQtyEstimate, "lblBuyUnderlyingQtyEstimate");
            this.lblBuyUnderlyingQtyEstimate.AutoEllipsis = true;
            this.lblBuyUnderlyingQtyEstimate.ForeColor = System.Drawing.Color.Gray;
            this.lblBuyUnderlyingQtyEstimate.Name = "lblBuyUnderlyingQtyEstimate";
            // Configure max replacement options button
            resources.ApplyResources(this.btnMaxReplacementOptions, "btnMaxReplacementOptions");
            this.btnMaxReplacementOptions.FlatAppearance.BorderSize = 0;
            this.btnMaxReplacementOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.flpMaxReplacement.SetFlowBreak(this.btnMaxReplacementOptions, true);
            this.btnMaxReplacementOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnMaxReplacementOptions.Name = "btnMaxReplacementOptions";
            this.btnMaxReplacementOptions.TabStop = false;
            this.btnMaxReplacementOptions.UseVisualStyleBackColor = true;
            this.btnMaxReplacementOptions.Click += new System.EventHandler(this.btnMaxReplacementOptions_Click);
            // Configure partial quantity options button
            resources.ApplyResources(this.btnPartialQtyOptions, "btnPartialQtyOptions");
            this.btnPartialQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnPartialQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnPartialQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnPartialQtyOptions.Name = "btnPartialQtyOptions";
            this.btnPartialQtyOptions.TabStop = false;
            this.btnPartialQtyOptions.UseVisualStyleBackColor = true;
            this.btnPartialQtyOptions.Click += new System.EventHandler(this.btnPartialQtyOptions_Click);
            // Configure Greeks label
            resources.ApplyResources(this.lblGreeks, "lblGreeks");
            this.flpFormula.SetFlowBreak(this.lblGreeks, true);
            this.lblGreeks.ForeColor = System.Drawing.Color.Gray;
            this.lblGreeks.Name = "lblGreeks";
            // Configure formula user control
            this.flpFormula.SetFlowBreak(this.ucFormula, true);
            resources.ApplyResources(this.ucFormula, "ucFormula");
            this.ucFormula.Name = "ucFormula";
            // Configure coefficient options context menu (stop coefficient, external link)
            resources.ApplyResources(this.ctxCoefficientOptions, "ctxCoefficientOptions");
            this.ctxCoefficientOptions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ctxCoefficientOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiSetStopCoefficient,
            this.tsiExternalLink});
            this.ctxCoefficientOptions.Name = "ctxCoefficient";
            // Configure stop coefficient menu item
            this.tsiSetStopCoefficient.CheckOnClick = true;
            this.tsiSetStopCoefficient.Name = "tsiSetStopCoefficient";
            resources.ApplyResources(this.tsiSetStopCoefficient, "tsiSetStopCoefficient");
            this.tsiSetStopCoefficient.Click += new System.EventHandler(this.tsiSetStopCoefficient_Click);
            // Configure external link menu item
            resources.ApplyResources(this.tsiExternalLink, "tsiExternalLink");
            this.tsiExternalLink.Image = global::LorraLin.Interface.Core.Properties.Resources.External_data_16;
            this.tsiExternalLink.Name = "tsiExternalLink";
            this.tsiExternalLink.Click += new System.EventHandler(this.tsiExternalLink_Click);
            // Configure gain/loss options button
            resources.ApplyResources(this.btnGainLossOptions, "btnGainLossOptions");
            this.btnGainLossOptions.FlatAppearance.BorderSize = 0;
            this.btnGainLossOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.flpCash.SetFlowBreak(this.btnGainLossOptions, true);
            this.btnGainLossOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnGainLossOptions.Name = "btnGainLossOptions";
            this.btnGainLossOptions.TabStop = false;
            this.btnGainLossOptions.UseVisualStyleBackColor = true;
            this.btnGainLossOptions.Click += new System.EventHandler(this.btnGainLossOptions_Click);
            // Configure cash flow panel
            resources.ApplyResources(this.flpCash, "flpCash");
            this.flpCash.Controls.Add(this.lblCash);
            this.flpCash.Controls.Add(this.btnGainLossOptions);
            this.flpCash.Controls.Add(this.txtCash);
            this.flpCash.Controls.Add(this.lblCashInfo0);
            this.flpCash.Controls.Add(this.lblCashInfo1);
            this.flpCash.Name = "flpCash";
            resources.ApplyResources(this.txtCash, "txtCash");
            // Configure cash info 0 label
            resources.ApplyResources(this.lblCashInfo0, "lblCashInfo0");
            this.lblCashInfo0.AutoEllipsis = true;
            this.lblCashInfo0.BackColor = System.Drawing.Color.Transparent;
            this.flpCash.SetFlowBreak(this.lblCashInfo0, true);
            this.lblCashInfo0.ForeColor = System.Drawing.Color.Gray;
            this.lblCashInfo0.Name = "lblCashInfo0";
            // Configure cash info 1 label
            resources.ApplyResources(this.lblCashInfo1, "lblCashInfo1");
            this.lblCashInfo1.AutoEllipsis = true;
            this.lblCashInfo1.BackColor = System.Drawing.Color.Transparent;
            this.flpCash.SetFlowBreak(this.lblCashInfo1, true);
            this.lblCashInfo1.ForeColor = System.Drawing.Color.Gray;
            this.lblCashInfo1.Name = "lblCashInfo1";
            // Configure sell quantity options button
            resources.ApplyResources(this.btnSellQtyOptions, "btnSellQtyOptions");
            this.btnSellQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellQtyOptions.Name = "btnSellQtyOptions";
            this.btnSellQtyOptions.TabStop = false;
            this.btnSellQtyOptions.UseVisualStyleBackColor = true;
            this.btnSellQtyOptions.Click += new System.EventHandler(this.btnSellQtyOptions_Click);
            // Configure sell quantity table layout panel
            resources.ApplyResources(this.tlpSellQty, "tlpSellQty");
            this.tlpSellQty.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpSellQty.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 106F));
            this.tlpSellQty.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this.tlpSellQty.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tlpSellQty.Controls.Add(this.txtSellQty, 1, 1);
            this.tlpSellQty.Controls.Add(this.lblSellQtyColor, 0, 1);
            this.tlpSellQty.Controls.Add(this.lblSellQty, 1, 0);
            this.tlpSellQty.Controls.Add(this.lblSellEstimatedQty0, 1, 3);
            this.tlpSellQty.Controls.Add(this.btnSellQtyOptions, 3, 1);
            this.tlpSellQty.Controls.Add(this.lblSellQtyMult, 1, 2);
            this.tlpSellQty.Controls.Add(this.txtSellQtyMult, 2, 2);
            this.tlpSellQty.Controls.Add(this.lblSellEstimatedQty1, 1, 4);
            this.tlpSellQty.Name = "tlpSellQty";
            // Configure sell quantity multiplier label
            resources.ApplyResources(this.lblSellQtyMult, "lblSellQtyMult");
            this.lblSellQtyMult.Name = "lblSellQtyMult";
            // Configure sell quantity multiplier text box
            resources.ApplyResources(this.txtSellQtyMult, "txtSellQtyMult");
            this.tlpSellQty.SetColumnSpan(this.txtSellQtyMult, 2);
            this.txtSellQtyMult.Name = "txtSellQtyMult";
            this.txtSellQtyMult.TextChanged += new System.EventHandler(this.txtSellQtyMult_TextChanged);
            // Configure sell estimated quantity 1 label
            resources.ApplyResources(this.lblSellEstimatedQty1, "lblSellEstimatedQty1");
            this.lblSellEstimatedQty1.AutoEllipsis = true;
            this.tlpSellQty.SetColumnSpan(this.lblSellEstimatedQty1, 3);
            this.lblSellEstimatedQty1.ForeColor = System.Drawing.Color.Gray;
            this.lblSellEstimatedQty1.Name = "lblSellEstimatedQty1";
            this.lblSellEstimatedQty1.Click += new System.EventHandler(this.lblSellEstimatedQty1_Click);
            // Configure quantity options context menu (quantity multiplier)
            this.ctxQtyOptions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ctxQtyOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiSetQtyByMult});
            this.ctxQtyOptions.Name = "ctxQtyOptions";
            resources.ApplyResources(this.ctxQtyOptions, "ctxQtyOptions");
            // Configure set quantity by multiplier menu item
            this.tsiSetQtyByMult.CheckOnClick = true;
            this.tsiSetQtyByMult.Name = "tsiSetQtyByMult";
            resources.ApplyResources(this.tsiSetQtyByMult, "tsiSetQtyByMult");
            this.tsiSetQtyByMult.Click += new System.EventHandler(this.tsiSetQtyByMult_Click);
            // Configure buy quantity multiplier label
            resources.ApplyResources(this.lblBuyQtyMult, "lblBuyQtyMult");
            this.lblBuyQtyMult.Name = "lblBuyQtyMult";
            // Configure buy quantity multiplier text box
            resources.ApplyResources(this.txtBuyQtyMult, "txtBuyQtyMult");
            this.tlpBuyQty.SetColumnSpan(this.txtBuyQtyMult, 2);
            this.txtBuyQtyMult.Name = "txtBuyQtyMult";
            this.txtBuyQtyMult.TextChanged += new System.EventHandler(this.txtBuyQtyMult_TextChanged);
            // Configure partial and ignored quantity options context menu
            this.ctxPartialAndIgnoredQtyOptions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ctxPartialAndIgnoredQtyOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiSetPartialQty,
            this.tsiPercentualPartialQty,
            this.tsiHideIgnoredQty});
            this.ctxPartialAndIgnoredQtyOptions.Name = "ctxPartialQtyOptions";
            resources.ApplyResources(this.ctxPartialAndIgnoredQtyOptions, "ctxPartialAndIgnoredQtyOptions");
            this.ctxPartialAndIgnoredQtyOptions.Opening += new System.ComponentModel.CancelEventHandler(this.ctxPartialAndIgnoredQtyOptions_Opening);
            // Configure set partial quantity menu item
            this.tsiSetPartialQty.Name = "tsiSetPartialQty";
            resources.ApplyResources(this.tsiSetPartialQty, "tsiSetPartialQty");
            this.tsiSetPartialQty.Click += new System.EventHandler(this.tsiSetPartialQty_Click);
            // Configure set percentual partial quantity menu item
            this.tsiPercentualPartialQty.Name = "tsiPercentualPartialQty";
            resources.ApplyResources(this.tsiPercentualPartialQty, "tsiPercentualPartialQty");
            this.tsiPercentualPartialQty.Click += new System.EventHandler(this.tsiPercentualPartialQty_Click);
            // Configure hide ignored quantity menu item
            this.tsiHideIgnoredQty.CheckOnClick = true;
            this.tsiHideIgnoredQty.Name = "tsiHideIgnoredQty";
            resources.ApplyResources(this.tsiHideIgnoredQty, "tsiHideIgnoredQty");
            this.tsiHideIgnoredQty.Click += new System.EventHandler(this.tsiHideIgnoredQty_Click);
            // Configure ask partial quantity panel
            resources.ApplyResources(this.pnlAskPQty, "pnlAskPQty");
            this.pnlAskPQty.Controls.Add(this.btnAskPQtyOptions);
            this.pnlAskPQty.Controls.Add(this.lblAskPQty);
            this.pnlAskPQty.Controls.Add(this.nudAskPQty);
            this.pnlAskPQty.Controls.Add(this.lblAskPQtyColor);
            this.pnlAskPQty.Name = "pnlAskPQty";
            // Configure ask partial quantity options button
            resources.ApplyResources(this.btnAskPQtyOptions, "btnAskPQtyOptions");
            this.btnAskPQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnAskPQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnAskPQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnAskPQtyOptions.Name = "btnAskPQtyOptions";
            this.btnAskPQtyOptions.TabStop = false;
            this.btnAskPQtyOptions.UseVisualStyleBackColor = true;
            this.btnAskPQtyOptions.Click += new System.EventHandler(this.btnAskPQtyOptions_Click);
            // Configure ask partial quantity label
            resources.ApplyResources(this.lblAskPQty, "lblAskPQty");
            this.lblAskPQty.BackColor = System.Drawing.Color.Transparent;
            this.lblAskPQty.Name = "lblAskPQty";
            // Configure ask partial quantity numeric up/down
            resources.ApplyResources(this.nudAskPQty, "nudAskPQty");
            this.nudAskPQty.DecimalPlaces = 1;
            this.nudAskPQty.Name = "nudAskPQty";
            this.nudAskPQty.ValueChanged += new System.EventHandler(this.nudAskPQty_ValueChanged);
            this.nudAskPQty.Validating += new System.ComponentModel.CancelEventHandler(this.nudAskPQty_Validating);
            // Configure ask partial quantity color label
            resources.ApplyResources(this.lblAskPQtyColor, "lblAskPQtyColor");
            this.lblAskPQtyColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblAskPQtyColor.Name = "lblAskPQtyColor";
            // Configure bid partial quantity panel
            resources.ApplyResources(this.pnlBidPQty, "pnlBidPQty");
            this.pnlBidPQty.Controls.Add(this.btnBidPQtyOptions);
            this.pnlBidPQty.Controls.Add(this.lblBidPQty);
            this.pnlBidPQty.Controls.Add(this.nudBidPQty);
            this.pnlBidPQty.Controls.Add(this.lblBidPQtyColor);
            this.pnlBidPQty.Name = "pnlBidPQty";
            // Configure bid partial quantity options button
            resources.ApplyResources(this.btnBidPQtyOptions, "btnBidPQtyOptions");
            this.btnBidPQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnBidPQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBidPQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBidPQtyOptions.Name = "btnBidPQtyOptions";
            this.btnBidPQtyOptions.TabStop = false;
            this.btnBidPQtyOptions.UseVisualStyleBackColor = true;
            this.btnBidPQtyOptions.Click += new System.EventHandler(this.btnBidPQtyOptions_Click);
            // Configure bid partial quantity label
            resources.ApplyResources(this.lblBidPQty, "lblBidPQty");
            this.lblBidPQty.BackColor = System.Drawing.Color.Transparent;
            this.lblBidPQty.Name = "lblBidPQty";
            // Configure bid partial quantity numeric up/down
            resources.ApplyResources(this.nudBidPQty, "nudBidPQty");
            this.nudBidPQty.DecimalPlaces = 1;
            this.nudBidPQty.Name = "nudBidPQty";
            this.nudBidPQty.ValueChanged += new System.EventHandler(this.nudBidPQty_ValueChanged);
            this.nudBidPQty.Validating += new System.ComponentModel.CancelEventHandler(this.nudBidPQty_Validating);
            // Configure bid partial quantity color label
            resources.ApplyResources(this.lblBidPQtyColor, "lblBidPQtyColor");
            this.lblBidPQtyColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblBidPQtyColor.Name = "lblBidPQtyColor";
            // Configure buy symbol checkbox
            resources.ApplyResources(this.chkBuySymbol, "chkBuySymbol");
            this.chkBuySymbol.Checked = true;
            this.chkBuySymbol.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBuySymbol.Name = "chkBuySymbol";
            this.chkBuySymbol.UseVisualStyleBackColor = true;
            this.chkBuySymbol.CheckedChanged += new System.EventHandler(this.chkBuySymbol_CheckedChanged);
            // Configure buy symbol label
            resources.ApplyResources(this.lblBuySymbol, "lblBuySymbol");
            this.lblBuySymbol.BackColor = System.Drawing.Color.Transparent;
            this.lblBuySymbol.Name = "lblBuySymbol";
            // Configure buy symbol color label
            resources.ApplyResources(this.lblBuySymbolColor, "lblBuySymbolColor");
            this.lblBuySymbolColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuySymbolColor.Name = "lblBuySymbolColor";
            // Configure buy adder label
            resources.ApplyResources(this.lblBuyAdder, "lblBuyAdder");
            this.lblBuyAdder.AutoEllipsis = true;
            this.lblBuyAdder.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyAdder.Name = "lblBuyAdder";
            // Configure buy adder options button
            resources.ApplyResources(this.btnBuyAdder, "btnBuyAdder");
            this.btnBuyAdder.FlatAppearance.BorderSize = 0;
            this.btnBuyAdder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.flpBuyAdder.SetFlowBreak(this.btnBuyAdder, true);
            this.btnBuyAdder.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyAdder.Name = "btnBuyAdder";
            this.btnBuyAdder.TabStop = false;
            this.btnBuyAdder.UseVisualStyleBackColor = true;
            // Configure buy adder numeric up/down
            resources.ApplyResources(this.nudBuyAdder, "nudBuyAdder");
            this.nudBuyAdder.Name = "nudBuyAdder";
            this.nudBuyAdder.ValueChanged += new System.EventHandler(this.nudBuyAdder_ValueChanged);
            // Configure buy adder color label
            resources.ApplyResources(this.lblBuyAdderColor, "lblBuyAdderColor");
            this.lblBuyAdderColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyAdderColor.Name = "lblBuyAdderColor";
            // Configure sell adder label
            resources.ApplyResources(this.lblSellAdder, "lblSellAdder");
            this.lblSellAdder.AutoEllipsis = true;
            this.lblSellAdder.Name = "lblSellAdder";
            // Configure sell adder options button
            resources.ApplyResources(this.btnSellAdder, "btnSellAdder");
            this.btnSellAdder.FlatAppearance.BorderSize = 0;
            this.btnSellAdder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.flpSellAdder.SetFlowBreak(this.btnSellAdder, true);
            this.btnSellAdder.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellAdder.Name = "btnSellAdder";
            this.btnSellAdder.TabStop = false;
            this.btnSellAdder.UseVisualStyleBackColor = true;
            // Configure sell adder numeric up/down
            resources.ApplyResources(this.nudSellAdder, "nudSellAdder");
            this.nudSellAdder.Name = "nudSellAdder";
            this.nudSellAdder.ValueChanged += new System.EventHandler(this.nudSellAdder_ValueChanged);
            // Configure sell adder color label
            resources.ApplyResources(this.lblSellAdderColor, "lblSellAdderColor");
            this.lblSellAdderColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellAdderColor.Name = "lblSellAdderColor";
            // Configure buy underlying symbol panel
            resources.ApplyResources(this.pnlBuyUndSymbol, "pnlBuyUndSymbol");
            this.pnlBuyUndSymbol.Controls.Add(this.chkBuyUndSymbol);
            this.pnlBuyUndSymbol.Controls.Add(this.lblBuyUndSymbol);
            this.pnlBuyUndSymbol.Controls.Add(this.btnBuyUndSymbolOptions);
            this.pnlBuyUndSymbol.Controls.Add(this.lblBuyUndSymbolColor);
            this.pnlBuyUndSymbol.Controls.Add(this.cmbBuyUndSymbol);
            this.pnlBuyUndSymbol.Name = "pnlBuyUndSymbol";
            // Configure buy underlying symbol checkbox
            resources.ApplyResources(this.chkBuyUndSymbol, "chkBuyUndSymbol");
            this.chkBuyUndSymbol.Checked = true;
            this.chkBuyUndSymbol.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBuyUndSymbol.Name = "chkBuyUndSymbol";
            this.chkBuyUndSymbol.UseVisualStyleBackColor = true;
            this.chkBuyUndSymbol.CheckedChanged += new System.EventHandler(this.chkBuyUndSymbol_CheckedChanged);
            // Configure buy underlying symbol label
            resources.ApplyResources(this.lblBuyUndSymbol, "lblBuyUndSymbol");
            this.lblBuyUndSymbol.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyUndSymbol.Name = "lblBuyUndSymbol";
            // Configure buy underlying symbol options button
            resources.ApplyResources(this.btnBuyUndSymbolOptions, "btnBuyUndSymbolOptions");
            this.btnBuyUndSymbolOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyUndSymbolOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlBuyUndSymbol.SetFlowBreak(this.btnBuyUndSymbolOptions, true);
            this.btnBuyUndSymbolOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyUndSymbolOptions.Name = "btnBuyUndSymbolOptions";
            this.btnBuyUndSymbolOptions.TabStop = false;
            this.btnBuyUndSymbolOptions.UseVisualStyleBackColor = true;
            // Configure buy underlying symbol color label
            resources.ApplyResources(this.lblBuyUndSymbolColor, "lblBuyUndSymbolColor");
            this.lblBuyUndSymbolColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyUndSymbolColor.Name = "lblBuyUndSymbolColor";
            // Configure buy underlying symbol combo box
            resources.ApplyResources(this.cmbBuyUndSymbol, "cmbBuyUndSymbol");
            this.cmbBuyUndSymbol.AllowResizeDropDown = false;
            this.cmbBuyUndSymbol.ControlSize = new System.Drawing.Size(150, 150);
            this.cmbBuyUndSymbol.CustomFilterText = null;
            this.cmbBuyUndSymbol.DropSize = new System.Drawing.Size(121, 106);
            this.cmbBuyUndSymbol.Name = "cmbBuyUndSymbol";
            this.cmbBuyUndSymbol.SelectionStart2 = 0;
            this.cmbBuyUndSymbol.TextChanged += new System.EventHandler(this.cmbBuyUndSymbol_TextChanged);
            // Configure sell underlying symbol panel
            resources.ApplyResources(this.pnlSellUndSymbol, "pnlSellUndSymbol");
            this.pnlSellUndSymbol.Controls.Add(this.chkSellUndSymbol);
            this.pnlSellUndSymbol.Controls.Add(this.lblSellUndSymbol);
            this.pnlSellUndSymbol.Controls.Add(this.btnSellUndSymbolOptions);
            this.pnlSellUndSymbol.Controls.Add(this.lblSellUndSymbolColor);
            this.pnlSellUndSymbol.Controls.Add(this.cmbSellUndSymbol);
            this.pnlSellUndSymbol.Name = "pnlSellUndSymbol";
            // Configure sell underlying symbol checkbox
            resources.ApplyResources(this.chkSellUndSymbol, "chkSellUndSymbol");
            this.chkSellUndSymbol.Checked = true;
            this.chkSellUndSymbol.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSellUndSymbol.Name = "chkSellUndSymbol";
            this.chkSellUndSymbol.UseVisualStyleBackColor = true;
            this.chkSellUndSymbol.CheckedChanged += new System.EventHandler(this.chkSellUndSymbol_CheckedChanged);
            // Configure sell underlying symbol label
            resources.ApplyResources(this.lblSellUndSymbol, "lblSellUndSymbol");
            this.lblSellUndSymbol.BackColor = System.Drawing.Color.Transparent;
            this.lblSellUndSymbol.Name = "lblSellUndSymbol";
            // Configure sell underlying symbol options button
            resources.ApplyResources(this.btnSellUndSymbolOptions, "btnSellUndSymbolOptions");
            this.btnSellUndSymbolOptions.FlatAppearance.BorderSize = 0;
            this.btnSellUndSymbolOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlSellUndSymbol.SetFlowBreak(this.btnSellUndSymbolOptions, true);
            this.btnSellUndSymbolOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellUndSymbolOptions.Name = "btnSellUndSymbolOptions";
            this.btnSellUndSymbolOptions.TabStop = false;
            this.btnSellUndSymbolOptions.UseVisualStyleBackColor = true;
            // Configure sell underlying symbol color label
            resources.ApplyResources(this.lblSellUndSymbolColor, "lblSellUndSymbolColor");
            this.lblSellUndSymbolColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellUndSymbolColor.Name = "lblSellUndSymbolColor";
            // Configure sell underlying symbol combo box
            resources.ApplyResources(this.cmbSellUndSymbol, "cmbSellUndSymbol");
            this.cmbSellUndSymbol.AllowResizeDropDown = false;
            this.cmbSellUndSymbol.ControlSize = new System.Drawing.Size(150, 150);
            this.cmbSellUndSymbol.CustomFilterText = null;
            this.cmbSellUndSymbol.DropSize = new System.Drawing.Size(121, 106);
            this.cmbSellUndSymbol.Name = "cmbSellUndSymbol";
            this.cmbSellUndSymbol.SelectionStart2 = 0;
            this.cmbSellUndSymbol.TextChanged += new System.EventHandler(this.cmbSellUndSymbol_TextChanged);
            // Configure proclaim price rich text box
            this.rtbProclaimPx.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.flpFormula.SetFlowBreak(this.rtbProclaimPx, true);
            resources.ApplyResources(this.rtbProclaimPx, "rtbProclaimPx");
            this.rtbProclaimPx.Name = "rtbProclaimPx";
            // Configure buy underlying adder panel
            this.pnlBuyUnderlyingAdder.Controls.Add(this.lblBuyUnderlyingAdder);
            this.pnlBuyUnderlyingAdder.Controls.Add(this.btnBuyUnderlyingAdder);
            this.pnlBuyUnderlyingAdder.Controls.Add(this.nudBuyUnderlyingAdder);
            this.pnlBuyUnderlyingAdder.Controls.Add(this.lblBuyUnderlyingAdderColor);
            resources.ApplyResources(this.pnlBuyUnderlyingAdder, "pnlBuyUnderlyingAdder");
            this.pnlBuyUnderlyingAdder.Name = "pnlBuyUnderlyingAdder";
            // Configure buy underlying adder label
            resources.ApplyResources(this.lblBuyUnderlyingAdder, "lblBuyUnderlyingAdder");
            this.lblBuyUnderlyingAdder.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyUnderlyingAdder.Name = "lblBuyUnderlyingAdder";
            // Configure buy underlying adder options button
            resources.ApplyResources(this.btnBuyUnderlyingAdder, "btnBuyUnderlyingAdder");
            this.btnBuyUnderlyingAdder.FlatAppearance.BorderSize = 0;
            this.btnBuyUnderlyingAdder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyUnderlyingAdder.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyUnderlyingAdder.Name = "btnBuyUnderlyingAdder";
            this.btnBuyUnderlyingAdder.TabStop = false;
            this.btnBuyUnderlyingAdder.UseVisualStyleBackColor = true;
            // Configure buy underlying adder numeric up/down
            resources.ApplyResources(this.nudBuyUnderlyingAdder, "nudBuyUnderlyingAdder");
            this.nudBuyUnderlyingAdder.Name = "nudBuyUnderlyingAdder";
            this.nudBuyUnderlyingAdder.ValueChanged += new System.EventHandler(this.nudBuyAdder_ValueChanged);
            // Configure buy underlying adder color label
            resources.ApplyResources(this.lblBuyUnderlyingAdderColor, "lblBuyUnderlyingAdderColor");
            this.lblBuyUnderlyingAdderColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyUnderlyingAdderColor.Name = "lblBuyUnderlyingAdderColor";
            // Configure sell underlying adder panel
            resources.ApplyResources(this.pnlSellUnderlyingAdder, "pnlSellUnderlyingAdder");
            this.pnlSellUnderlyingAdder.Controls.Add(this.lblSellUnderlyingAdder);
            this.pnlSellUnderlyingAdder.Controls.Add(this.btnSellUnderlyingAdder);
            this.pnlSellUnderlyingAdder.Controls.Add(this.nudSellUnderlyingAdder);
            this.pnlSellUnderlyingAdder.Controls.Add(this.lblSellUnderlyingAdderColor);
            this.pnlSellUnderlyingAdder.Name = "pnlSellUnderlyingAdder";
            // Configure sell underlying adder label
            resources.ApplyResources(this.lblSellUnderlyingAdder, "lblSellUnderlyingAdder");
            this.lblSellUnderlyingAdder.Name = "lblSellUnderlyingAdder";
            // Configure sell underlying adder options button
            resources.ApplyResources(this.btnSellUnderlyingAdder, "btnSellUnderlyingAdder");
            this.btnSellUnderlyingAdder.FlatAppearance.BorderSize = 0;
            this.btnSellUnderlyingAdder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellUnderlyingAdder.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellUnderlyingAdder.Name = "btnSellUnderlyingAdder";
            this.btnSellUnderlyingAdder.TabStop = false;
            this.btnSellUnderlyingAdder.UseVisualStyleBackColor = true;
            // Configure sell underlying adder numeric up/down
            resources.ApplyResources(this.nudSellUnderlyingAdder, "nudSellUnderlyingAdder");
            this.nudSellUnderlyingAdder.Name = "nudSellUnderlyingAdder";
            this.nudSellUnderlyingAdder.ValueChanged += new System.EventHandler(this.nudSellAdder_ValueChanged);
            // Configure sell underlying adder color label
            resources.ApplyResources(this.lblSellUnderlyingAdderColor, "lblSellUnderlyingAdderColor");
            this.lblSellUnderlyingAdderColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellUnderlyingAdderColor.Name = "lblSellUnderlyingAdderColor";
            // Configure buy underlying rate panel
            resources.ApplyResources(this.pnlBuyUndRate, "pnlBuyUndRate");
            this.pnlBuyUndRate.Controls.Add(this.btnBuyUndRateOptions);
            this.pnlBuyUndRate.Controls.Add(this.lblBuyUndRate);
            this.pnlBuyUndRate.Controls.Add(this.txtBuyUndRate);
            this.pnlBuyUndRate.Controls.Add(this.lblBuyUndRateColor);
            this.pnlBuyUndRate.Controls.Add(this.lblBuyUndRateSource);
            this.pnlBuyUndRate.Name = "pnlBuyUndRate";
            // Configure buy underlying rate options button
            resources.ApplyResources(this.btnBuyUndRateOptions, "btnBuyUndRateOptions");
            this.btnBuyUndRateOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyUndRateOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyUndRateOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyUndRateOptions.Name = "btnBuyUndRateOptions";
            this.btnBuyUndRateOptions.TabStop = false;
            this.btnBuyUndRateOptions.UseVisualStyleBackColor = true;
            // Configure buy underlying rate label
            resources.ApplyResources(this.lblBuyUndRate, "lblBuyUndRate");
            this.lblBuyUndRate.AutoEllipsis = true;
            this.lblBuyUndRate.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyUndRate.Name = "lblBuyUndRate";
            // Configure buy underlying rate text box
            resources.ApplyResources(this.txtBuyUndRate, "txtBuyUndRate");
            this.txtBuyUndRate.Name = "txtBuyUndRate";
            this.txtBuyUndRate.TextChanged += new System.EventHandler(this.txtBuyRate_txtSellRate_TextChanged);
            this.txtBuyUndRate.Validating += new System.ComponentModel.CancelEventHandler(this.txtBuyRate_Validating);
            // Configure buy underlying rate color label
            resources.ApplyResources(this.lblBuyUndRateColor, "lblBuyUndRateColor");
            this.lblBuyUndRateColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyUndRateColor.Name = "lblBuyUndRateColor";
            // Configure buy underlying rate source label
            resources.ApplyResources(this.lblBuyUndRateSource, "lblBuyUndRateSource");
            this.lblBuyUndRateSource.AutoEllipsis = true;
            this.lblBuyUndRateSource.ForeColor = System.Drawing.Color.Gray;
            this.lblBuyUndRateSource.Name = "lblBuyUndRateSource";
            // Configure sell underlying rate panel
            resources.ApplyResources(this.pnlSellUndRate, "pnlSellUndRate");
            this.pnlSellUndRate.Controls.Add(this.btnSellUndRateOptions);
            this.pnlSellUndRate.Controls.Add(this.lblSellUndRate);
            this.pnlSellUndRate.Controls.Add(this.txtSellUndRate);
            this.pnlSellUndRate.Controls.Add(this.lblSellUndRateColor);
            this.pnlSellUndRate.Controls.Add(this.lblSellUndRateSource);
            this.pnlSellUndRate.Name = "pnlSellUndRate";
            // Configure sell underlying rate options button
            resources.ApplyResources(this.btnSellUndRateOptions, "btnSellUndRateOptions");
            this.btnSellUndRateOptions.FlatAppearance.BorderSize = 0;
            this.btnSellUndRateOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellUndRateOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellUndRateOptions.Name = "btnSellUndRateOptions";
            this.btnSellUndRateOptions.TabStop = false;
            this.btnSellUndRateOptions.UseVisualStyleBackColor = true;
            // Configure sell underlying rate label
            resources.ApplyResources(this.lblSellUndRate, "lblSellUndRate");
            this.lblSellUndRate.AutoEllipsis = true;
            this.lblSellUndRate.BackColor = System.Drawing.Color.Transparent;
            this.lblSellUndRate.Name = "lblSellUndRate";
            // Configure sell underlying rate text box
            resources.ApplyResources(this.txtSellUndRate, "txtSellUndRate");
            this.txtSellUndRate.Name = "txtSellUndRate";
            this.txtSellUndRate.TextChanged += new System.EventHandler(this.txtBuyRate_txtSellRate_TextChanged);
            this.txtSellUndRate.Validating += new System.ComponentModel.CancelEventHandler(this.txtSellRate_Validating);
            // Configure sell underlying rate color label
            resources.ApplyResources(this.lblSellUndRateColor, "lblSellUndRateColor");
            this.lblSellUndRateColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellUndRateColor.Name = "lblSellUndRateColor";
            // Configure sell underlying rate source label
            this.lblSellUndRateSource.AutoEllipsis = true;
            this.lblSellUndRateSource.ForeColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.lblSellUndRateSource, "lblSellUndRateSource");
            this.lblSellUndRateSource.Name = "lblSellUndRateSource";
            // Configure buy underlying work days panel
            resources.ApplyResources(this.pnlBuyUndWorkDays, "pnlBuyUndWorkDays");
            this.pnlBuyUndWorkDays.Controls.Add(this.btnBuyUndWorkDaysOptions);
            this.pnlBuyUndWorkDays.Controls.Add(this.lblBuyUndWorkDays);
            this.pnlBuyUndWorkDays.Controls.Add(this.nudBuyUndWorkDays);
            this.pnlBuyUndWorkDays.Controls.Add(this.chkBuyUndAutoWorkDays);
            this.pnlBuyUndWorkDays.Controls.Add(this.btnBuyUndCalendar);
            this.pnlBuyUndWorkDays.Controls.Add(this.lblBuyUndWorkDaysColor);
            this.pnlBuyUndWorkDays.Name = "pnlBuyUndWorkDays";
            // Configure buy underlying work days options button
            resources.ApplyResources(this.btnBuyUndWorkDaysOptions, "btnBuyUndWorkDaysOptions");
            this.btnBuyUndWorkDaysOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyUndWorkDaysOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyUndWorkDaysOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyUndWorkDaysOptions.Name = "btnBuyUndWorkDaysOptions";
            this.btnBuyUndWorkDaysOptions.TabStop = false;
            this.btnBuyUndWorkDaysOptions.UseVisualStyleBackColor = true;
            // Configure buy underlying work days label
            resources.ApplyResources(this.lblBuyUndWorkDays, "lblBuyUndWorkDays");
            this.lblBuyUndWorkDays.Name = "lblBuyUndWorkDays";
            // Configure buy underlying work days numeric up/down
            resources.ApplyResources(this.nudBuyUndWorkDays, "nudBuyUndWorkDays");
            this.nudBuyUndWorkDays.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudBuyUndWorkDays.Name = "nudBuyUndWorkDays";
            this.nudBuyUndWorkDays.ValueChanged += new System.EventHandler(this.nudBuyWorkDays_ValueChanged);
            // Configure buy underlying auto work days checkbox
            resources.ApplyResources(this.chkBuyUndAutoWorkDays, "chkBuyUndAutoWorkDays");
            this.chkBuyUndAutoWorkDays.Checked = true;
            this.chkBuyUndAutoWorkDays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBuyUndAutoWorkDays.Name = "chkBuyUndAutoWorkDays";
            this.chkBuyUndAutoWorkDays.TabStop = false;
            this.chkBuyUndAutoWorkDays.UseVisualStyleBackColor = true;
            this.chkBuyUndAutoWorkDays.CheckedChanged += new System.EventHandler(this.chkBuyAutoWorkDays_CheckedChanged);
            this.chkBuyUndAutoWorkDays.EnabledChanged += new System.EventHandler(this.chkBuyAutoWorkDays_EnabledChanged);
            // Configure buy underlying calendar button
            resources.ApplyResources(this.btnBuyUndCalendar, "btnBuyUndCalendar");
            this.btnBuyUndCalendar.Image = global::LorraLin.Interface.Core.Properties.Resources.calendar;
            this.btnBuyUndCalendar.Name = "btnBuyUndCalendar";
            this.btnBuyUndCalendar.TabStop = false;
            this.btnBuyUndCalendar.UseVisualStyleBackColor = true;
            this.btnBuyUndCalendar.Click += new System.EventHandler(this.btnBuyCalendar_Click);
            // Configure buy underlying work days color label
            resources.ApplyResources(this.lblBuyUndWorkDaysColor, "lblBuyUndWorkDaysColor");
            this.lblBuyUndWorkDaysColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyUndWorkDaysColor.Name = "lblBuyUndWorkDaysColor";
            // Configure sell underlying work days panel
            resources.ApplyResources(this.pnlSellUndWorkDays, "pnlSellUndWorkDays");
            this.pnlSellUndWorkDays.Controls.Add(this.btnSellUndWorkDaysOptions);
            this.pnlSellUndWorkDays.Controls.Add(this.lblSellUndWorkDays);
            this.pnlSellUndWorkDays.Controls.Add(this.nudSellUndWorkDays);
            this.pnlSellUndWorkDays.Controls.Add(this.chkSellUndAutoWorkDays);
            this.pnlSellUndWorkDays.Controls.Add(this.lblSellUndWorkDaysColor);
            this.pnlSellUndWorkDays.Controls.Add(this.btnSellUndCalendar);
            this.pnlSellUndWorkDays.Name = "pnlSellUndWorkDays";
            // Configure sell underlying work days options button
            resources.ApplyResources(this.btnSellUndWorkDaysOptions, "btnSellUndWorkDaysOptions");
            this.btnSellUndWorkDaysOptions.FlatAppearance.BorderSize = 0;
            this.btnSellUndWorkDaysOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellUndWorkDaysOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellUndWorkDaysOptions.Name = "btnSellUndWorkDaysOptions";
            this.btnSellUndWorkDaysOptions.TabStop = false;
            this.btnSellUndWorkDaysOptions.UseVisualStyleBackColor = true;
            // Configure sell underlying work days label
            resources.ApplyResources(this.lblSellUndWorkDays, "lblSellUndWorkDays");
            this.lblSellUndWorkDays.Name = "lblSellUndWorkDays";
            // Configure sell underlying work days numeric up/down
            resources.ApplyResources(this.nudSellUndWorkDays, "nudSellUndWorkDays");
            this.nudSellUndWorkDays.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudSellUndWorkDays.Name = "nudSellUndWorkDays";
            this.nudSellUndWorkDays.ValueChanged += new System.EventHandler(this.nudSellWorkDays_ValueChanged);
            // Configure sell underlying auto work days checkbox
            resources.ApplyResources(this.chkSellUndAutoWorkDays, "chkSellUndAutoWorkDays");
            this.chkSellUndAutoWorkDays.Checked = true;
            this.chkSellUndAutoWorkDays.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSellUndAutoWorkDays.Name = "chkSellUndAutoWorkDays";
            this.chkSellUndAutoWorkDays.TabStop = false;
            this.chkSellUndAutoWorkDays.UseVisualStyleBackColor = true;
            this.chkSellUndAutoWorkDays.CheckedChanged += new System.EventHandler(this.chkSellAutoWorkDays_CheckedChanged);
            this.chkSellUndAutoWorkDays.EnabledChanged += new System.EventHandler(this.chkSellAutoWorkDays_EnabledChanged);
            // Configure sell underlying work days color label
            resources.ApplyResources(this.lblSellUndWorkDaysColor, "lblSellUndWorkDaysColor");
            this.lblSellUndWorkDaysColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellUndWorkDaysColor.Name = "lblSellUndWorkDaysColor";
            // Configure sell underlying calendar button
            resources.ApplyResources(this.btnSellUndCalendar, "btnSellUndCalendar");
            this.btnSellUndCalendar.Image = global::LorraLin.Interface.Core.Properties.Resources.calendar;
            this.btnSellUndCalendar.Name = "btnSellUndCalendar";
            this.btnSellUndCalendar.TabStop = false;
            this.btnSellUndCalendar.UseVisualStyleBackColor = true;
            this.btnSellUndCalendar.Click += new System.EventHandler(this.btnSellCalendar_Click);
            // Configure buy missing leg quantity panel
            resources.ApplyResources(this.pnlBuyMissLegQty, "pnlBuyMissLegQty");
            this.pnlBuyMissLegQty.Controls.Add(this.lblBuyMissLegQty);
            this.pnlBuyMissLegQty.Controls.Add(this.btnBuyMissLegQtyOptions);
            this.pnlBuyMissLegQty.Controls.Add(this.lblBuyMissLegQtyColor);
            this.pnlBuyMissLegQty.Controls.Add(this.nudBuyMissLegQty);
            this.pnlBuyMissLegQty.Name = "pnlBuyMissLegQty";
            // Configure buy missing leg qty label
            resources.ApplyResources(this.lblBuyMissLegQty, "lblBuyMissLegQty");
            this.lblBuyMissLegQty.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyMissLegQty.Name = "lblBuyMissLegQty";
            // Configure buy missing leg qty options button
            resources.ApplyResources(this.btnBuyMissLegQtyOptions, "btnBuyMissLegQtyOptions");
            this.btnBuyMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyMissLegQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyMissLegQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyMissLegQtyOptions.Name = "btnBuyMissLegQtyOptions";
            this.btnBuyMissLegQtyOptions.TabStop = false;
            this.btnBuyMissLegQtyOptions.UseVisualStyleBackColor = true;
            // Configure buy missing leg qty color label
            resources.ApplyResources(this.lblBuyMissLegQtyColor, "lblBuyMissLegQtyColor");
            this.lblBuyMissLegQtyColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyMissLegQtyColor.Name = "lblBuyMissLegQtyColor";
            // Configure buy missing leg qty numeric up/down
            resources.ApplyResources(this.nudBuyMissLegQty, "nudBuyMissLegQty");
            this.nudBuyMissLegQty.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudBuyMissLegQty.Name = "nudBuyMissLegQty";
            // Configure sell missing leg quantity panel
            resources.ApplyResources(this.pnlSellMissLegQty, "pnlSellMissLegQty");
            this.pnlSellMissLegQty.Controls.Add(this.lblSellMissLegQty);
            this.pnlSellMissLegQty.Controls.Add(this.btnSellMissLegQtyOptions);
            this.pnlSellMissLegQty.Controls.Add(this.nudSellMissLegQty);
            this.pnlSellMissLegQty.Controls.Add(this.lblSellMissLegQtyColor);
            this.pnlSellMissLegQty.Name = "pnlSellMissLegQty";
            // Configure sell missing leg qty label
            resources.ApplyResources(this.lblSellMissLegQty, "lblSellMissLegQty");
            this.lblSellMissLegQty.BackColor = System.Drawing.Color.Transparent;
            this.lblSellMissLegQty.Name = "lblSellMissLegQty";
            // Configure sell missing leg qty options button
            resources.ApplyResources(this.btnSellMissLegQtyOptions, "btnSellMissLegQtyOptions");
            this.btnSellMissLegQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnSellMissLegQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellMissLegQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellMissLegQtyOptions.Name = "btnSellMissLegQtyOptions";
            this.btnSellMissLegQtyOptions.TabStop = false;
            this.btnSellMissLegQtyOptions.UseVisualStyleBackColor = true;
            // Configure sell missing leg qty numeric up/down
            resources.ApplyResources(this.nudSellMissLegQty, "nudSellMissLegQty");
            this.nudSellMissLegQty.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudSellMissLegQty.Name = "nudSellMissLegQty";
            // Configure sell missing leg qty color label
            resources.ApplyResources(this.lblSellMissLegQtyColor, "lblSellMissLegQtyColor");
            this.lblSellMissLegQtyColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellMissLegQtyColor.Name = "lblSellMissLegQtyColor";
            // Configure spread close interval options button
            resources.ApplyResources(this.btnSpreadCloseIntervalOptions, "btnSpreadCloseIntervalOptions");
            this.btnSpreadCloseIntervalOptions.FlatAppearance.BorderSize = 0;
            this.btnSpreadCloseIntervalOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.flpSpreadCloseInterval.SetFlowBreak(this.btnSpreadCloseIntervalOptions, true);
            this.btnSpreadCloseIntervalOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSpreadCloseIntervalOptions.Name = "btnSpreadCloseIntervalOptions";
            this.btnSpreadCloseIntervalOptions.TabStop = false;
            this.btnSpreadCloseIntervalOptions.UseVisualStyleBackColor = true;
            this.btnSpreadCloseIntervalOptions.Click += new System.EventHandler(this.btnSpreadCloseIntervalOptions_Click);
            // Configure spread close interval label
            resources.ApplyResources(this.lblSpreadCloseInterval, "lblSpreadCloseInterval");
            this.lblSpreadCloseInterval.BackColor = System.Drawing.Color.Transparent;
            this.lblSpreadCloseInterval.Name = "lblSpreadCloseInterval";
            // Configure partial quantity flow layout panel
            resources.ApplyResources(this.flpPartialQty, "flpPartialQty");
            this.flpPartialQty.Controls.Add(this.lblPartialQty);
            this.flpPartialQty.Controls.Add(this.btnPartialQtyOptions);
            this.flpPartialQty.Controls.Add(this.txtPartialQty);
            this.flpPartialQty.Name = "flpPartialQty";
            resources.ApplyResources(this.txtPartialQty, "txtPartialQty");
            // Configure label3
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // Configure label32
            resources.ApplyResources(this.label32, "label32");
            this.label32.BackColor = System.Drawing.Color.Transparent;
            this.label32.Name = "label32";
            // Configure suspend time label
            resources.ApplyResources(this.lblSuspendTime, "lblSuspendTime");
            this.lblSuspendTime.AutoEllipsis = true;
            this.lblSuspendTime.BackColor = System.Drawing.Color.Transparent;
            this.lblSuspendTime.Name = "lblSuspendTime";
            // Configure suspend time date time picker
            resources.ApplyResources(this.dtpSuspendTime, "dtpSuspendTime");
            this.dtpSuspendTime.CalendarTitleBackColor = System.Drawing.SystemColors.ControlText;
            this.dtpSuspendTime.CalendarTitleForeColor = System.Drawing.Color.Silver;
            this.dtpSuspendTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpSuspendTime.Name = "dtpSuspendTime";
            this.dtpSuspendTime.ShowUpDown = true;
            this.dtpSuspendTime.ValueChanged += new System.EventHandler(this.dtpSuspendTime_ValueChanged);
            // Configure buy price limit panel
            resources.ApplyResources(this.pnlBuyPriceLimit, "pnlBuyPriceLimit");
            this.pnlBuyPriceLimit.Controls.Add(this.btnBuyPriceLimitOptions);
            this.pnlBuyPriceLimit.Controls.Add(this.lblBuyPriceLimit);
            this.pnlBuyPriceLimit.Controls.Add(this.nudBuyPriceLimit);
            this.pnlBuyPriceLimit.Controls.Add(this.lblBuyPriceLimitColor);
            this.pnlBuyPriceLimit.Name = "pnlBuyPriceLimit";
            resources.ApplyResources(this.nudBuyPriceLimit, "nudBuyPriceLimit");
            this.nudBuyPriceLimit.ValueChanged += new System.EventHandler(this.nudBuyPriceLimit_ValueChanged);
            this.nudBuyPriceLimit.Validating += new System.ComponentModel.CancelEventHandler(this.nudBuyPriceLimit_Validating);
            // Configure buy price limit options button
            resources.ApplyResources(this.btnBuyPriceLimitOptions, "btnBuyPriceLimitOptions");
            this.btnBuyPriceLimitOptions.FlatAppearance.BorderSize = 0;
            this.btnBuyPriceLimitOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBuyPriceLimitOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnBuyPriceLimitOptions.Name = "btnBuyPriceLimitOptions";
            this.btnBuyPriceLimitOptions.TabStop = false;
            this.btnBuyPriceLimitOptions.UseVisualStyleBackColor = true;
            // Configure buy price limit label
            resources.ApplyResources(this.lblBuyPriceLimit, "lblBuyPriceLimit");
            this.lblBuyPriceLimit.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyPriceLimit.Name = "lblBuyPriceLimit";
            // Configure buy price limit color label
            resources.ApplyResources(this.lblBuyPriceLimitColor, "lblBuyPriceLimitColor");
            this.lblBuyPriceLimitColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(255)))), ((int)(((byte)(208)))));
            this.lblBuyPriceLimitColor.Name = "lblBuyPriceLimitColor";
            // Configure sell price limit panel
            resources.ApplyResources(this.pnlSellPriceLimit, "pnlSellPriceLimit");
            this.pnlSellPriceLimit.Controls.Add(this.btnSellPriceLimitOptions);
            this.pnlSellPriceLimit.Controls.Add(this.lblSellPriceLimit);
            this.pnlSellPriceLimit.Controls.Add(this.nudSellPriceLimit);
            this.pnlSellPriceLimit.Controls.Add(this.lblSellPriceLimitColor);
            this.pnlSellPriceLimit.Name = "pnlSellPriceLimit";
            resources.ApplyResources(this.nudSellPriceLimit, "nudSellPriceLimit");
            this.nudSellPriceLimit.ValueChanged += new System.EventHandler(this.nudSellPriceLimit_ValueChanged);
            this.nudSellPriceLimit.Validating += new System.ComponentModel.CancelEventHandler(this.nudSellPriceLimit_Validating);
            // Configure sell price limit options button
            resources.ApplyResources(this.btnSellPriceLimitOptions, "btnSellPriceLimitOptions");
            this.btnSellPriceLimitOptions.FlatAppearance.BorderSize = 0;
            this.btnSellPriceLimitOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSellPriceLimitOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnSellPriceLimitOptions.Name = "btnSellPriceLimitOptions";
            this.btnSellPriceLimitOptions.TabStop = false;
            this.btnSellPriceLimitOptions.UseVisualStyleBackColor = true;
            // Configure sell price limit label
            resources.ApplyResources(this.lblSellPriceLimit, "lblSellPriceLimit");
            this.lblSellPriceLimit.BackColor = System.Drawing.Color.Transparent;
            this.lblSellPriceLimit.Name = "lblSellPriceLimit";
            // Configure sell price limit color label
            resources.ApplyResources(this.lblSellPriceLimitColor, "lblSellPriceLimitColor");
            this.lblSellPriceLimitColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(186)))));
            this.lblSellPriceLimitColor.Name = "lblSellPriceLimitColor";
            // Configure buy min price limit panel
            resources.ApplyResources(this.pnlBuyMinPriceLimit, "pnlBuyMinPriceLimit");
            this.pnlBuyMinPriceLimit.Controls.Add(this.btnBuyMinPriceLimitOptions);
            this.pnlBuyMinPriceLimit.Controls.Add(this.lblBuyMinPriceLimit);
            this.pnlBuyMinPriceLimit.Controls.Add(this.nudBuyMinPriceLimit);
            resources.ApplyResources(this.btnBuyMinPriceLimitOptions, "btnBuyMinPriceLimitOptions");
            resources.ApplyResources(this.lblBuyMinPriceLimit, "lblBuyMinPriceLimit");
            resources.ApplyResources(this.nudBuyMinPriceLimit, "nudBuyMinPriceLimit");
            this.nudBuyMinPriceLimit.ValueChanged += new System.EventHandler(this.nudBuyMinPriceLimit_ValueChanged);
            // Configure sell max price limit panel
            resources.ApplyResources(this.pnlSellMaxPriceLimit, "pnlSellMaxPriceLimit");
            this.pnlSellMaxPriceLimit.Controls.Add(this.btnSellMaxPriceLimitOptions);
            this.pnlSellMaxPriceLimit.Controls.Add(this.lblSellMaxPriceLimit);
            this.pnlSellMaxPriceLimit.Controls.Add(this.nudSellMaxPriceLimit);
            resources.ApplyResources(this.btnSellMaxPriceLimitOptions, "btnSellMaxPriceLimitOptions");
            resources.ApplyResources(this.lblSellMaxPriceLimit, "lblSellMaxPriceLimit");
            resources.ApplyResources(this.nudSellMaxPriceLimit, "nudSellMaxPriceLimit");
            this.nudSellMaxPriceLimit.ValueChanged += new System.EventHandler(this.nudSellMaxPriceLimit_ValueChanged);
            // Configure numeric up/down 2
            this.numericUpDown2.DecimalPlaces = 1;
            resources.ApplyResources(this.numericUpDown2, "numericUpDown2");
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.ValueChanged += new System.EventHandler(this.nudBidPQty_ValueChanged);
            this.numericUpDown2.Validating += new System.ComponentModel.CancelEventHandler(this.nudBidPQty_Validating);
            // Configure label39
            resources.ApplyResources(this.label39, "label39");
            this.label39.BackColor = System.Drawing.Color.Transparent;
            this.label39.Name = "label39";
            // Configure simulation book user control
            resources.ApplyResources(this.ucSimulationBook2, "ucSimulationBook2");
            this.ucSimulationBook2.Name = "ucSimulationBook2";
            // Configure buy simulation table layout panel
            resources.ApplyResources(this.tlpBuySimul, "tlpBuySimul");
            this.tlpBuySimul.Controls.Add(this.lblBuySimulation, 0, 0);
            this.tlpBuySimul.Name = "tlpBuySimul";
            // Configure buy simulation label
            resources.ApplyResources(this.lblBuySimulation, "lblBuySimulation");
            this.lblBuySimulation.BackColor = System.Drawing.Color.Transparent;
            this.lblBuySimulation.Name = "lblBuySimulation";
            // Configure buy simulation label at tlp
            resources.ApplyResources(this.lblBuySimul, "lblBuySimul");
            this.lblBuySimul.BackColor = System.Drawing.Color.Transparent;
            this.lblBuySimul.Name = "lblBuySimul";
            // Configure table layout panel
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblBuySimul, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // Configure sell simulation table layout panel
            resources.ApplyResources(this.tlpSellSimul, "tlpSellSimul");
            this.tlpSellSimul.Controls.Add(this.lblSellSimulation, 0, 0);
            this.tlpSellSimul.Name = "tlpSellSimul";
            // Configure sell simulation label
            resources.ApplyResources(this.lblSellSimulation, "lblSellSimulation");
            this.lblSellSimulation.BackColor = System.Drawing.Color.Transparent;
            this.lblSellSimulation.Name = "lblSellSimulation";
            // Configure other table layout panel
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // Configure buy adder flow layout panel
            resources.ApplyResources(this.flpBuyAdder, "flpBuyAdder");
            this.flpBuyAdder.Controls.Add(this.lblBuyAdder);
            this.flpBuyAdder.Controls.Add(this.btnBuyAdder);
            this.flpBuyAdder.Controls.Add(this.lblBuyAdderColor);
            this.flpBuyAdder.Controls.Add(this.nudBuyAdder);
            this.flpBuyAdder.Name = "flpBuyAdder";
            // Configure sell adder flow layout panel
            resources.ApplyResources(this.flpSellAdder, "flpSellAdder");
            this.flpSellAdder.Controls.Add(this.lblSellAdder);
            this.flpSellAdder.Controls.Add(this.btnSellAdder);
            this.flpSellAdder.Controls.Add(this.lblSellAdderColor);
            this.flpSellAdder.Controls.Add(this.nudSellAdder);
            this.flpSellAdder.Name = "flpSellAdder";
            // Configure button2
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.button2.Name = "button2";
            this.button2.TabStop = false;
            this.button2.UseVisualStyleBackColor = true;
            // Configure button3
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.button3, "button3");
            this.button3.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.button3.Name = "button3";
            this.button3.TabStop = false;
            this.button3.UseVisualStyleBackColor = true;
            // Configure button1
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.button1, "button1");
            this.button1.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.button1.Name = "button1";
            this.button1.TabStop = false;
            this.button1.UseVisualStyleBackColor = true;
            // Configure min qty flow layout panel
            resources.ApplyResources(this.flpMinQty, "flpMinQty");
            this.flpMinQty.Controls.Add(this.lblMinQty);
            this.flpMinQty.Controls.Add(this.btnMinQtyOptions);
            this.flpMinQty.Controls.Add(this.txtMinQty);
            this.flpMinQty.Name = "flpMinQty";
            resources.ApplyResources(this.txtMinQty, "txtMinQty");
            // Configure minimum quantity label
            resources.ApplyResources(this.lblMinQty, "lblMinQty");
            this.lblMinQty.BackColor = System.Drawing.Color.Transparent;
            this.lblMinQty.Name = "lblMinQty";
            // Configure minimum quantity options button
            resources.ApplyResources(this.btnMinQtyOptions, "btnMinQtyOptions");
            this.btnMinQtyOptions.FlatAppearance.BorderSize = 0;
            this.btnMinQtyOptions.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnMinQtyOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.dropdown_arrow;
            this.btnMinQtyOptions.Name = "btnMinQtyOptions";
            this.btnMinQtyOptions.TabStop = false;
            this.btnMinQtyOptions.UseVisualStyleBackColor = true;
            this.btnMinQtyOptions.Click += new System.EventHandler(this.btnMinQtyOptions_Click);
            // Configure DAP price start gain flow layout panel
            resources.ApplyResources(this.flpDapPriceStartGain, "flpDapPriceStartGain");
            this.flpDapPriceStartGain.Controls.Add(this.lblDapPriceStartGain);
            this.flpDapPriceStartGain.Controls.Add(this.txtDapPriceStartGain);
            this.flpDapPriceStartGain.Name = "flpDapPriceStartGain";
            resources.ApplyResources(this.txtDapPriceStartGain, "txtDapPriceStartGain");
            // Configure DAP price start gain label
            resources.ApplyResources(this.lblDapPriceStartGain, "lblDapPriceStartGain");
            this.lblDapPriceStartGain.BackColor = System.Drawing.Color.Transparent;
            this.lblDapPriceStartGain.Name = "lblDapPriceStartGain";
            // Configure DAP last price max percent variation flow layout panel
            resources.ApplyResources(this.flpDapLastPriceMaxPercentVar, "flpDapLastPriceMaxPercentVar");
            this.flpDapLastPriceMaxPercentVar.Controls.Add(this.lblDapLastPriceMaxPercentVar);
        }
    }
}
