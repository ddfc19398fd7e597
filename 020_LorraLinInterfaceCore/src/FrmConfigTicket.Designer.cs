namespace LorraLin.Interface.Core
{
    partial class FrmConfigTicket
    {
        /// <summary>
        /// Variável de designer necessária.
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

        #region Código gerado pelo Windows Form Designer

        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfigTicket));
            this.label1 = new System.Windows.Forms.Label();
            this.lblBuyTicketBorder = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblBuyTicketBackground = new System.Windows.Forms.Label();
            this.lblSellTicketBorder = new System.Windows.Forms.Label();
            this.lblSellTicketBackground = new System.Windows.Forms.Label();
            this.lblSpreadTicketBorder = new System.Windows.Forms.Label();
            this.lblSpreadTicketBackground = new System.Windows.Forms.Label();
            this.lblClientAccounts = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.rbtAccountName = new System.Windows.Forms.RadioButton();
            this.rbtNameAccount = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.txtMaxReplacement = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.txtJumpQty = new System.Windows.Forms.TextBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.chkLimitNumberOfOrdersInMultiEdit = new System.Windows.Forms.CheckBox();
            this.chkManualSymbolTypeAssignment = new System.Windows.Forms.CheckBox();
            this.flpListIssuers = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.chkListIssuersOnPartialAccountMatch = new System.Windows.Forms.CheckBox();
            this.chkListAllIssuers = new System.Windows.Forms.CheckBox();
            this.chkSuppressUsernameFromTickets = new System.Windows.Forms.CheckBox();
            this.chkSuppressUsernameFromTitle = new System.Windows.Forms.CheckBox();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.cmbRatesSource = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.flpSymbolTypes = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSecurityTypes = new System.Windows.Forms.Label();
            this.flpAccountDesc = new System.Windows.Forms.FlowLayoutPanel();
            this.rbtAccountOnly = new System.Windows.Forms.RadioButton();
            this.rbtNameOnly = new System.Windows.Forms.RadioButton();
            this.rbtNoListing = new System.Windows.Forms.RadioButton();
            this.lblAccountExample = new System.Windows.Forms.Label();
            this.lblMakeCommoditiesLongMinusShort = new System.Windows.Forms.Label();
            this.cmbDefaultSymbolType = new System.Windows.Forms.ComboBox();
            this.nudSkipFrcMonthNumDays = new System.Windows.Forms.NumericUpDown();
            this.label33 = new System.Windows.Forms.Label();
            this.rbtSkipFrcMonthContinuousDays = new System.Windows.Forms.RadioButton();
            this.rbtSkipFrcMonthWorkDays = new System.Windows.Forms.RadioButton();
            this.txtMakeCommoditiesLongMinusShort = new System.Windows.Forms.TextBox();
            this.chkMakeCommoditiesLongMinusShort = new System.Windows.Forms.CheckBox();
            this.chkMakeAllBmfLongMinusShort = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDefaultRoundLot = new System.Windows.Forms.TextBox();
            this.txtMaxShowMinMult = new System.Windows.Forms.TextBox();
            this.txtPartialQty = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblMaxShowMinMult = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.flpCheckBoxes = new System.Windows.Forms.FlowLayoutPanel();
            this.chkTicketConfirmation = new System.Windows.Forms.CheckBox();
            this.chkPreventStrategyAutoChange = new System.Windows.Forms.CheckBox();
            this.chkJumpQtyWarning = new System.Windows.Forms.CheckBox();
            this.chkReplaceAlertOnBmf = new System.Windows.Forms.CheckBox();
            this.chkAutoUpdatePreview = new System.Windows.Forms.CheckBox();
            this.chkBlankOnBehalfOfTraderIdOnNewTickets = new System.Windows.Forms.CheckBox();
            this.chkRealOrderUseRemainingQty = new System.Windows.Forms.CheckBox();
            this.chkResetOrderDefaultOnVirtualOrderLoad = new System.Windows.Forms.CheckBox();
            this.chkUseGroupedSpreadTicket = new System.Windows.Forms.CheckBox();
            this.chkUseGroupedDirectionalTicket = new System.Windows.Forms.CheckBox();
            this.chkAllowOnlyOrderIdsFromKnownValues = new System.Windows.Forms.CheckBox();
            this.chkAllowOnlyNumericOrderIds = new System.Windows.Forms.CheckBox();
            this.chkAllowInvalidOderIDSend = new System.Windows.Forms.CheckBox();
            this.chkBlockNewOrderIfAnySymbolIsUnknown = new System.Windows.Forms.CheckBox();
            this.chkCreateNewRobotOrderSuspended = new System.Windows.Forms.CheckBox();
            this.chkWarnIfBestOfferPxMoreConservativeThanSniperPx = new System.Windows.Forms.CheckBox();
            this.chkExecuteOnEnter = new System.Windows.Forms.CheckBox();
            this.chkAlertOfModuleErrorsOnTicketDisplay = new System.Windows.Forms.CheckBox();
            this.chkTicketShowValidationErrorOnMsgBox = new System.Windows.Forms.CheckBox();
            this.chkAllRobotTicketsAsTopMost = new System.Windows.Forms.CheckBox();
            this.chkAllowCmbClientEditForRestrictedUsers = new System.Windows.Forms.CheckBox();
            this.chkRequestHighFreqyHeartbeats = new System.Windows.Forms.CheckBox();
            this.chkIncludeRobotId = new System.Windows.Forms.CheckBox();
            this.chkResendRobotID = new System.Windows.Forms.CheckBox();
            this.chkDisableSymbolLists = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.pnlMain.SuspendLayout();
            this.flpListIssuers.SuspendLayout();
            this.tlp.SuspendLayout();
            this.flpSymbolTypes.SuspendLayout();
            this.flpAccountDesc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSkipFrcMonthNumDays)).BeginInit();
            this.flpCheckBoxes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblBuyTicketBorder
            // 
            this.lblBuyTicketBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblBuyTicketBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblBuyTicketBorder, "lblBuyTicketBorder");
            this.lblBuyTicketBorder.Name = "lblBuyTicketBorder";
            this.lblBuyTicketBorder.Click += new System.EventHandler(this.lblBuyTicketBorder_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Silver;
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblBuyTicketBackground
            // 
            this.lblBuyTicketBackground.BackColor = System.Drawing.Color.White;
            this.lblBuyTicketBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblBuyTicketBackground, "lblBuyTicketBackground");
            this.lblBuyTicketBackground.Name = "lblBuyTicketBackground";
            this.lblBuyTicketBackground.Click += new System.EventHandler(this.lblBuyTicketBackground_Click);
            // 
            // lblSellTicketBorder
            // 
            this.lblSellTicketBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblSellTicketBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblSellTicketBorder, "lblSellTicketBorder");
            this.lblSellTicketBorder.Name = "lblSellTicketBorder";
            this.lblSellTicketBorder.Click += new System.EventHandler(this.lblSellTicketBorder_Click);
            // 
            // lblSellTicketBackground
            // 
            this.lblSellTicketBackground.BackColor = System.Drawing.Color.White;
            this.lblSellTicketBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblSellTicketBackground, "lblSellTicketBackground");
            this.lblSellTicketBackground.Name = "lblSellTicketBackground";
            this.lblSellTicketBackground.Click += new System.EventHandler(this.lblSellTicketBackground_Click);
            // 
            // lblSpreadTicketBorder
            // 
            this.lblSpreadTicketBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblSpreadTicketBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblSpreadTicketBorder, "lblSpreadTicketBorder");
            this.lblSpreadTicketBorder.Name = "lblSpreadTicketBorder";
            this.lblSpreadTicketBorder.Click += new System.EventHandler(this.lblSpreadTicketBorder_Click);
            // 
            // lblSpreadTicketBackground
            // 
            this.lblSpreadTicketBackground.BackColor = System.Drawing.Color.White;
            this.lblSpreadTicketBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblSpreadTicketBackground, "lblSpreadTicketBackground");
            this.lblSpreadTicketBackground.Name = "lblSpreadTicketBackground";
            this.lblSpreadTicketBackground.Click += new System.EventHandler(this.lblSpreadTicketBackground_Click);
            // 
            // lblClientAccounts
            // 
            resources.ApplyResources(this.lblClientAccounts, "lblClientAccounts");
            this.lblClientAccounts.Name = "lblClientAccounts";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Silver;
            this.label6.Name = "label6";
            // 
            // rbtAccountName
            // 
            resources.ApplyResources(this.rbtAccountName, "rbtAccountName");
            this.rbtAccountName.Name = "rbtAccountName";
            this.rbtAccountName.UseVisualStyleBackColor = true;
            this.rbtAccountName.CheckedChanged += new System.EventHandler(this.rbtAccountName_CheckedChanged);
            // 
            // rbtNameAccount
            // 
            resources.ApplyResources(this.rbtNameAccount, "rbtNameAccount");
            this.rbtNameAccount.Name = "rbtNameAccount";
            this.rbtNameAccount.UseVisualStyleBackColor = true;
            this.rbtNameAccount.CheckedChanged += new System.EventHandler(this.rbtNameAccount_CheckedChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.BackColor = System.Drawing.Color.Silver;
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.BackColor = System.Drawing.Color.Silver;
            this.label19.Name = "label19";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.BackColor = System.Drawing.Color.Silver;
            this.label25.Name = "label25";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // txtMaxReplacement
            // 
            resources.ApplyResources(this.txtMaxReplacement, "txtMaxReplacement");
            this.txtMaxReplacement.Name = "txtMaxReplacement";
            this.txtMaxReplacement.TextChanged += new System.EventHandler(this.txtMaxReplacement_TextChanged);
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // txtJumpQty
            // 
            resources.ApplyResources(this.txtJumpQty, "txtJumpQty");
            this.txtJumpQty.Name = "txtJumpQty";
            this.txtJumpQty.TextChanged += new System.EventHandler(this.txtJumpQty_TextChanged);
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.chkLimitNumberOfOrdersInMultiEdit);
            this.pnlMain.Controls.Add(this.chkManualSymbolTypeAssignment);
            this.pnlMain.Controls.Add(this.flpListIssuers);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.chkSuppressUsernameFromTickets);
            this.pnlMain.Controls.Add(this.chkSuppressUsernameFromTitle);
            this.pnlMain.Controls.Add(this.tlp);
            this.pnlMain.Controls.Add(this.flpAccountDesc);
            this.pnlMain.Controls.Add(this.lblMakeCommoditiesLongMinusShort);
            this.pnlMain.Controls.Add(this.cmbDefaultSymbolType);
            this.pnlMain.Controls.Add(this.nudSkipFrcMonthNumDays);
            this.pnlMain.Controls.Add(this.label33);
            this.pnlMain.Controls.Add(this.rbtSkipFrcMonthContinuousDays);
            this.pnlMain.Controls.Add(this.rbtSkipFrcMonthWorkDays);
            this.pnlMain.Controls.Add(this.txtMakeCommoditiesLongMinusShort);
            this.pnlMain.Controls.Add(this.chkMakeCommoditiesLongMinusShort);
            this.pnlMain.Controls.Add(this.chkMakeAllBmfLongMinusShort);
            this.pnlMain.Controls.Add(this.label7);
            this.pnlMain.Controls.Add(this.txtDefaultRoundLot);
            this.pnlMain.Controls.Add(this.txtMaxShowMinMult);
            this.pnlMain.Controls.Add(this.txtPartialQty);
            this.pnlMain.Controls.Add(this.txtJumpQty);
            this.pnlMain.Controls.Add(this.txtMaxReplacement);
            this.pnlMain.Controls.Add(this.label34);
            this.pnlMain.Controls.Add(this.label18);
            this.pnlMain.Controls.Add(this.label8);
            this.pnlMain.Controls.Add(this.lblMaxShowMinMult);
            this.pnlMain.Controls.Add(this.label22);
            this.pnlMain.Controls.Add(this.label27);
            this.pnlMain.Controls.Add(this.label32);
            this.pnlMain.Controls.Add(this.lblClientAccounts);
            this.pnlMain.Controls.Add(this.label26);
            this.pnlMain.Controls.Add(this.label23);
            this.pnlMain.Controls.Add(this.label11);
            this.pnlMain.Controls.Add(this.label20);
            this.pnlMain.Controls.Add(this.label24);
            this.pnlMain.Controls.Add(this.cmbLanguage);
            this.pnlMain.Controls.Add(this.label17);
            this.pnlMain.Controls.Add(this.label31);
            this.pnlMain.Controls.Add(this.label30);
            this.pnlMain.Controls.Add(this.label29);
            this.pnlMain.Controls.Add(this.label4);
            this.pnlMain.Controls.Add(this.label19);
            this.pnlMain.Controls.Add(this.label5);
            this.pnlMain.Controls.Add(this.label25);
            this.pnlMain.Controls.Add(this.label28);
            this.pnlMain.Controls.Add(this.label16);
            this.pnlMain.Controls.Add(this.label6);
            this.pnlMain.Controls.Add(this.lblBuyTicketBorder);
            this.pnlMain.Controls.Add(this.lblSellTicketBorder);
            this.pnlMain.Controls.Add(this.lblSpreadTicketBorder);
            this.pnlMain.Controls.Add(this.label3);
            this.pnlMain.Controls.Add(this.lblBuyTicketBackground);
            this.pnlMain.Controls.Add(this.lblSpreadTicketBackground);
            this.pnlMain.Controls.Add(this.lblSellTicketBackground);
            this.pnlMain.Controls.Add(this.label21);
            this.pnlMain.Controls.Add(this.flpCheckBoxes);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Resize += new System.EventHandler(this.pnlMain_Resize);
            // 
            // chkLimitNumberOfOrdersInMultiEdit
            // 
            resources.ApplyResources(this.chkLimitNumberOfOrdersInMultiEdit, "chkLimitNumberOfOrdersInMultiEdit");
            this.chkLimitNumberOfOrdersInMultiEdit.Name = "chkLimitNumberOfOrdersInMultiEdit";
            this.chkLimitNumberOfOrdersInMultiEdit.UseVisualStyleBackColor = true;
            this.chkLimitNumberOfOrdersInMultiEdit.CheckedChanged += new System.EventHandler(this.chkLimitNumberOfOrdersInMultiEdit_CheckedChanged);
            // 
            // chkManualSymbolTypeAssignment
            // 
            resources.ApplyResources(this.chkManualSymbolTypeAssignment, "chkManualSymbolTypeAssignment");
            this.chkManualSymbolTypeAssignment.Name = "chkManualSymbolTypeAssignment";
            this.chkManualSymbolTypeAssignment.UseVisualStyleBackColor = true;
            this.chkManualSymbolTypeAssignment.CheckedChanged += new System.EventHandler(this.chkManualSymbolTypeAssignment_CheckedChanged);
            // 
            // flpListIssuers
            // 
            resources.ApplyResources(this.flpListIssuers, "flpListIssuers");
            this.flpListIssuers.Controls.Add(this.label2);
            this.flpListIssuers.Controls.Add(this.chkListIssuersOnPartialAccountMatch);
            this.flpListIssuers.Controls.Add(this.chkListAllIssuers);
            this.flpListIssuers.Name = "flpListIssuers";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkListIssuersOnPartialAccountMatch
            // 
            resources.ApplyResources(this.chkListIssuersOnPartialAccountMatch, "chkListIssuersOnPartialAccountMatch");
            this.chkListIssuersOnPartialAccountMatch.Name = "chkListIssuersOnPartialAccountMatch";
            this.chkListIssuersOnPartialAccountMatch.UseVisualStyleBackColor = true;
            this.chkListIssuersOnPartialAccountMatch.CheckedChanged += new System.EventHandler(this.chkListIssuersOnPartialAccountMatch_CheckedChanged);
            // 
            // chkListAllIssuers
            // 
            resources.ApplyResources(this.chkListAllIssuers, "chkListAllIssuers");
            this.chkListAllIssuers.Name = "chkListAllIssuers";
            this.chkListAllIssuers.UseVisualStyleBackColor = true;
            this.chkListAllIssuers.CheckedChanged += new System.EventHandler(this.chkListAllIssuers_CheckedChanged);
            // 
            // chkSuppressUsernameFromTickets
            // 
            resources.ApplyResources(this.chkSuppressUsernameFromTickets, "chkSuppressUsernameFromTickets");
            this.chkSuppressUsernameFromTickets.Name = "chkSuppressUsernameFromTickets";
            this.chkSuppressUsernameFromTickets.UseVisualStyleBackColor = true;
            this.chkSuppressUsernameFromTickets.CheckedChanged += new System.EventHandler(this.chkSuppressUsernameFromTickets_CheckedChanged);
            // 
            // chkSuppressUsernameFromTitle
            // 
            resources.ApplyResources(this.chkSuppressUsernameFromTitle, "chkSuppressUsernameFromTitle");
            this.chkSuppressUsernameFromTitle.Name = "chkSuppressUsernameFromTitle";
            this.chkSuppressUsernameFromTitle.UseVisualStyleBackColor = true;
            this.chkSuppressUsernameFromTitle.CheckedChanged += new System.EventHandler(this.chkSuppressUsernameFromTitle_CheckedChanged);
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.Controls.Add(this.cmbRatesSource, 1, 0);
            this.tlp.Controls.Add(this.label15, 0, 0);
            this.tlp.Controls.Add(this.flpSymbolTypes, 0, 1);
            this.tlp.Name = "tlp";
            // 
            // cmbRatesSource
            // 
            resources.ApplyResources(this.cmbRatesSource, "cmbRatesSource");
            this.cmbRatesSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRatesSource.FormattingEnabled = true;
            this.cmbRatesSource.Name = "cmbRatesSource";
            this.cmbRatesSource.SelectedIndexChanged += new System.EventHandler(this.cmbRatesSource_SelectedIndexChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // flpSymbolTypes
            // 
            resources.ApplyResources(this.flpSymbolTypes, "flpSymbolTypes");
            this.flpSymbolTypes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tlp.SetColumnSpan(this.flpSymbolTypes, 2);
            this.flpSymbolTypes.Controls.Add(this.lblSecurityTypes);
            this.flpSymbolTypes.Name = "flpSymbolTypes";
            // 
            // lblSecurityTypes
            // 
            resources.ApplyResources(this.lblSecurityTypes, "lblSecurityTypes");
            this.lblSecurityTypes.Name = "lblSecurityTypes";
            // 
            // flpAccountDesc
            // 
            this.flpAccountDesc.Controls.Add(this.rbtNameAccount);
            this.flpAccountDesc.Controls.Add(this.rbtAccountName);
            this.flpAccountDesc.Controls.Add(this.rbtAccountOnly);
            this.flpAccountDesc.Controls.Add(this.rbtNameOnly);
            this.flpAccountDesc.Controls.Add(this.rbtNoListing);
            this.flpAccountDesc.Controls.Add(this.lblAccountExample);
            resources.ApplyResources(this.flpAccountDesc, "flpAccountDesc");
            this.flpAccountDesc.Name = "flpAccountDesc";
            // 
            // rbtAccountOnly
            // 
            resources.ApplyResources(this.rbtAccountOnly, "rbtAccountOnly");
            this.rbtAccountOnly.Name = "rbtAccountOnly";
            this.rbtAccountOnly.UseVisualStyleBackColor = true;
            this.rbtAccountOnly.CheckedChanged += new System.EventHandler(this.rbtAccountOnly_CheckedChanged);
            // 
            // rbtNameOnly
            // 
            resources.ApplyResources(this.rbtNameOnly, "rbtNameOnly");
            this.rbtNameOnly.Name = "rbtNameOnly";
            this.rbtNameOnly.UseVisualStyleBackColor = true;
            this.rbtNameOnly.CheckedChanged += new System.EventHandler(this.rbtNameOnly_CheckedChanged);
            // 
            // rbtNoListing
            // 
            resources.ApplyResources(this.rbtNoListing, "rbtNoListing");
            this.flpAccountDesc.SetFlowBreak(this.rbtNoListing, true);
            this.rbtNoListing.Name = "rbtNoListing";
            this.rbtNoListing.UseVisualStyleBackColor = true;
            this.rbtNoListing.CheckedChanged += new System.EventHandler(this.rbtNoListing_CheckedChanged);
            // 
            // lblAccountExample
            // 
            resources.ApplyResources(this.lblAccountExample, "lblAccountExample");
            this.lblAccountExample.Name = "lblAccountExample";
            // 
            // lblMakeCommoditiesLongMinusShort
            // 
            resources.ApplyResources(this.lblMakeCommoditiesLongMinusShort, "lblMakeCommoditiesLongMinusShort");
            this.lblMakeCommoditiesLongMinusShort.AutoEllipsis = true;
            this.lblMakeCommoditiesLongMinusShort.Name = "lblMakeCommoditiesLongMinusShort";
            // 
            // cmbDefaultSymbolType
            // 
            this.cmbDefaultSymbolType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefaultSymbolType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbDefaultSymbolType, "cmbDefaultSymbolType");
            this.cmbDefaultSymbolType.Name = "cmbDefaultSymbolType";
            this.cmbDefaultSymbolType.SelectedIndexChanged += new System.EventHandler(this.cmbDefaultSymbolType_SelectedIndexChanged);
            // 
            // nudSkipFrcMonthNumDays
            // 
            resources.ApplyResources(this.nudSkipFrcMonthNumDays, "nudSkipFrcMonthNumDays");
            this.nudSkipFrcMonthNumDays.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudSkipFrcMonthNumDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSkipFrcMonthNumDays.Name = "nudSkipFrcMonthNumDays";
            this.nudSkipFrcMonthNumDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSkipFrcMonthNumDays.ValueChanged += new System.EventHandler(this.nudSkipFrcMonthNumDays_ValueChanged);
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // rbtSkipFrcMonthContinuousDays
            // 
            resources.ApplyResources(this.rbtSkipFrcMonthContinuousDays, "rbtSkipFrcMonthContinuousDays");
            this.rbtSkipFrcMonthContinuousDays.Name = "rbtSkipFrcMonthContinuousDays";
            this.rbtSkipFrcMonthContinuousDays.TabStop = true;
            this.rbtSkipFrcMonthContinuousDays.UseVisualStyleBackColor = true;
            this.rbtSkipFrcMonthContinuousDays.CheckedChanged += new System.EventHandler(this.rbtSkipFrcMonthContinuousDays_CheckedChanged);
            // 
            // rbtSkipFrcMonthWorkDays
            // 
            resources.ApplyResources(this.rbtSkipFrcMonthWorkDays, "rbtSkipFrcMonthWorkDays");
            this.rbtSkipFrcMonthWorkDays.Name = "rbtSkipFrcMonthWorkDays";
            this.rbtSkipFrcMonthWorkDays.TabStop = true;
            this.rbtSkipFrcMonthWorkDays.UseVisualStyleBackColor = true;
            this.rbtSkipFrcMonthWorkDays.CheckedChanged += new System.EventHandler(this.rbtSkipFrcMonthWorkDays_CheckedChanged);
            // 
            // txtMakeCommoditiesLongMinusShort
            // 
            resources.ApplyResources(this.txtMakeCommoditiesLongMinusShort, "txtMakeCommoditiesLongMinusShort");
            this.txtMakeCommoditiesLongMinusShort.Name = "txtMakeCommoditiesLongMinusShort";
            this.txtMakeCommoditiesLongMinusShort.TextChanged += new System.EventHandler(this.txtMakeCommoditiesLongMinusShort_TextChanged);
            // 
            // chkMakeCommoditiesLongMinusShort
            // 
            resources.ApplyResources(this.chkMakeCommoditiesLongMinusShort, "chkMakeCommoditiesLongMinusShort");
            this.chkMakeCommoditiesLongMinusShort.Name = "chkMakeCommoditiesLongMinusShort";
            this.chkMakeCommoditiesLongMinusShort.UseVisualStyleBackColor = true;
            this.chkMakeCommoditiesLongMinusShort.CheckedChanged += new System.EventHandler(this.chkMakeCommoditiesLongMinusShort_CheckedChanged);
            // 
            // chkMakeAllBmfLongMinusShort
            // 
            resources.ApplyResources(this.chkMakeAllBmfLongMinusShort, "chkMakeAllBmfLongMinusShort");
            this.chkMakeAllBmfLongMinusShort.Name = "chkMakeAllBmfLongMinusShort";
            this.chkMakeAllBmfLongMinusShort.UseVisualStyleBackColor = true;
            this.chkMakeAllBmfLongMinusShort.CheckedChanged += new System.EventHandler(this.chkMakeAllBmfLongMinusShort_CheckedChanged);
            // 
            // label7
            // 
            this.label7.Image = global::LorraLin.Interface.Core.Properties.Resources.symbol_information;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // txtDefaultRoundLot
            // 
            resources.ApplyResources(this.txtDefaultRoundLot, "txtDefaultRoundLot");
            this.txtDefaultRoundLot.Name = "txtDefaultRoundLot";
            this.txtDefaultRoundLot.TextChanged += new System.EventHandler(this.txtDefaultRoundLot_TextChanged);
            // 
            // txtMaxShowMinMult
            // 
            resources.ApplyResources(this.txtMaxShowMinMult, "txtMaxShowMinMult");
            this.txtMaxShowMinMult.Name = "txtMaxShowMinMult";
            this.txtMaxShowMinMult.TextChanged += new System.EventHandler(this.txtMaxShowMinMult_TextChanged);
            // 
            // txtPartialQty
            // 
            resources.ApplyResources(this.txtPartialQty, "txtPartialQty");
            this.txtPartialQty.Name = "txtPartialQty";
            this.txtPartialQty.TextChanged += new System.EventHandler(this.txtPartialQty_TextChanged);
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblMaxShowMinMult
            // 
            resources.ApplyResources(this.lblMaxShowMinMult, "lblMaxShowMinMult");
            this.lblMaxShowMinMult.Name = "lblMaxShowMinMult";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.BackColor = System.Drawing.Color.Silver;
            this.label28.Name = "label28";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.BackColor = System.Drawing.Color.Silver;
            this.label21.Name = "label21";
            // 
            // flpCheckBoxes
            // 
            this.flpCheckBoxes.Controls.Add(this.chkTicketConfirmation);
            this.flpCheckBoxes.Controls.Add(this.chkPreventStrategyAutoChange);
            this.flpCheckBoxes.Controls.Add(this.chkJumpQtyWarning);
            this.flpCheckBoxes.Controls.Add(this.chkReplaceAlertOnBmf);
            this.flpCheckBoxes.Controls.Add(this.chkAutoUpdatePreview);
            this.flpCheckBoxes.Controls.Add(this.chkBlankOnBehalfOfTraderIdOnNewTickets);
            this.flpCheckBoxes.Controls.Add(this.chkRealOrderUseRemainingQty);
            this.flpCheckBoxes.Controls.Add(this.chkResetOrderDefaultOnVirtualOrderLoad);
            this.flpCheckBoxes.Controls.Add(this.chkUseGroupedSpreadTicket);
            this.flpCheckBoxes.Controls.Add(this.chkUseGroupedDirectionalTicket);
            this.flpCheckBoxes.Controls.Add(this.chkAllowOnlyOrderIdsFromKnownValues);
            this.flpCheckBoxes.Controls.Add(this.chkAllowOnlyNumericOrderIds);
            this.flpCheckBoxes.Controls.Add(this.chkAllowInvalidOderIDSend);
            this.flpCheckBoxes.Controls.Add(this.chkBlockNewOrderIfAnySymbolIsUnknown);
            this.flpCheckBoxes.Controls.Add(this.chkCreateNewRobotOrderSuspended);
            this.flpCheckBoxes.Controls.Add(this.chkWarnIfBestOfferPxMoreConservativeThanSniperPx);
            this.flpCheckBoxes.Controls.Add(this.chkExecuteOnEnter);
            this.flpCheckBoxes.Controls.Add(this.chkAlertOfModuleErrorsOnTicketDisplay);
            this.flpCheckBoxes.Controls.Add(this.chkTicketShowValidationErrorOnMsgBox);
            this.flpCheckBoxes.Controls.Add(this.chkAllRobotTicketsAsTopMost);
            this.flpCheckBoxes.Controls.Add(this.chkAllowCmbClientEditForRestrictedUsers);
            this.flpCheckBoxes.Controls.Add(this.chkRequestHighFreqyHeartbeats);
            this.flpCheckBoxes.Controls.Add(this.chkIncludeRobotId);
            this.flpCheckBoxes.Controls.Add(this.chkResendRobotID);
            this.flpCheckBoxes.Controls.Add(this.chkDisableSymbolLists);
            resources.ApplyResources(this.flpCheckBoxes, "flpCheckBoxes");
            this.flpCheckBoxes.Name = "flpCheckBoxes";
            // 
            // chkTicketConfirmation
            // 
            resources.ApplyResources(this.chkTicketConfirmation, "chkTicketConfirmation");
            this.chkTicketConfirmation.Name = "chkTicketConfirmation";
            this.chkTicketConfirmation.UseVisualStyleBackColor = true;
            this.chkTicketConfirmation.CheckedChanged += new System.EventHandler(this.chkTicketConfirmation_CheckedChanged);
            // 
            // chkPreventStrategyAutoChange
            // 
            resources.ApplyResources(this.chkPreventStrategyAutoChange, "chkPreventStrategyAutoChange");
            this.chkPreventStrategyAutoChange.Name = "chkPreventStrategyAutoChange";
            this.chkPreventStrategyAutoChange.UseVisualStyleBackColor = true;
            this.chkPreventStrategyAutoChange.CheckedChanged += new System.EventHandler(this.chkPreventStrategyAutoChange_CheckedChanged);
            // 
            // chkJumpQtyWarning
            // 
            resources.ApplyResources(this.chkJumpQtyWarning, "chkJumpQtyWarning");
            this.chkJumpQtyWarning.Name = "chkJumpQtyWarning";
            this.chkJumpQtyWarning.UseVisualStyleBackColor = true;
            this.chkJumpQtyWarning.CheckedChanged += new System.EventHandler(this.chkJumpQtyWarning_CheckedChanged);
            // 
            // chkReplaceAlertOnBmf
            // 
            resources.ApplyResources(this.chkReplaceAlertOnBmf, "chkReplaceAlertOnBmf");
            this.chkReplaceAlertOnBmf.Name = "chkReplaceAlertOnBmf";
            this.chkReplaceAlertOnBmf.UseVisualStyleBackColor = true;
            this.chkReplaceAlertOnBmf.CheckedChanged += new System.EventHandler(this.chkReplaceAlertOnBmf_CheckedChanged);
            // 
            // chkAutoUpdatePreview
            // 
            resources.ApplyResources(this.chkAutoUpdatePreview, "chkAutoUpdatePreview");
            this.chkAutoUpdatePreview.Name = "chkAutoUpdatePreview";
            this.chkAutoUpdatePreview.UseVisualStyleBackColor = true;
            this.chkAutoUpdatePreview.CheckedChanged += new System.EventHandler(this.chkAutoUpdatePreview_CheckedChanged);
            // 
            // chkBlankOnBehalfOfTraderIdOnNewTickets
            // 
            resources.ApplyResources(this.chkBlankOnBehalfOfTraderIdOnNewTickets, "chkBlankOnBehalfOfTraderIdOnNewTickets");
            this.chkBlankOnBehalfOfTraderIdOnNewTickets.Name = "chkBlankOnBehalfOfTraderIdOnNewTickets";
            this.chkBlankOnBehalfOfTraderIdOnNewTickets.UseVisualStyleBackColor = true;
            this.chkBlankOnBehalfOfTraderIdOnNewTickets.CheckedChanged += new System.EventHandler(this.chkBlankOnBehalfOfTraderIdOnNewTickets_CheckedChanged);
            // 
            // chkRealOrderUseRemainingQty
            // 
            resources.ApplyResources(this.chkRealOrderUseRemainingQty, "chkRealOrderUseRemainingQty");
            this.chkRealOrderUseRemainingQty.Name = "chkRealOrderUseRemainingQty";
            this.chkRealOrderUseRemainingQty.UseVisualStyleBackColor = true;
            this.chkRealOrderUseRemainingQty.CheckedChanged += new System.EventHandler(this.chkRealOrderUseRemainingQty_CheckedChanged);
            // 
            // chkResetOrderDefaultOnVirtualOrderLoad
            // 
            resources.ApplyResources(this.chkResetOrderDefaultOnVirtualOrderLoad, "chkResetOrderDefaultOnVirtualOrderLoad");
            this.chkResetOrderDefaultOnVirtualOrderLoad.Name = "chkResetOrderDefaultOnVirtualOrderLoad";
            this.chkResetOrderDefaultOnVirtualOrderLoad.UseVisualStyleBackColor = true;
            this.chkResetOrderDefaultOnVirtualOrderLoad.CheckedChanged += new System.EventHandler(this.chkResetOrderDefaultOnVirtualOrderLoad_CheckedChanged);
            // 
            // chkUseGroupedSpreadTicket
            // 
            resources.ApplyResources(this.chkUseGroupedSpreadTicket, "chkUseGroupedSpreadTicket");
            this.chkUseGroupedSpreadTicket.Name = "chkUseGroupedSpreadTicket";
            this.chkUseGroupedSpreadTicket.UseVisualStyleBackColor = true;
            this.chkUseGroupedSpreadTicket.CheckedChanged += new System.EventHandler(this.chkUseGroupedSpreadTicket_CheckedChanged);
            // 
            // chkUseGroupedDirectionalTicket
            // 
            resources.ApplyResources(this.chkUseGroupedDirectionalTicket, "chkUseGroupedDirectionalTicket");
            this.chkUseGroupedDirectionalTicket.Name = "chkUseGroupedDirectionalTicket";
            this.chkUseGroupedDirectionalTicket.UseVisualStyleBackColor = true;
            this.chkUseGroupedDirectionalTicket.CheckedChanged += new System.EventHandler(this.chkUseGroupedDirectionalTicket_CheckedChanged);
            // 
            // chkAllowOnlyOrderIdsFromKnownValues
            // 
            resources.ApplyResources(this.chkAllowOnlyOrderIdsFromKnownValues, "chkAllowOnlyOrderIdsFromKnownValues");
            this.chkAllowOnlyOrderIdsFromKnownValues.Name = "chkAllowOnlyOrderIdsFromKnownValues";
            this.chkAllowOnlyOrderIdsFromKnownValues.UseVisualStyleBackColor = true;
            this.chkAllowOnlyOrderIdsFromKnownValues.CheckedChanged += new System.EventHandler(this.chkAllowOnlyOrderIdsFromKnownValues_CheckedChanged);
            // 
            // chkAllowOnlyNumericOrderIds
            // 
            resources.ApplyResources(this.chkAllowOnlyNumericOrderIds, "chkAllowOnlyNumericOrderIds");
            this.chkAllowOnlyNumericOrderIds.Name = "chkAllowOnlyNumericOrderIds";
            this.chkAllowOnlyNumericOrderIds.UseVisualStyleBackColor = true;
            this.chkAllowOnlyNumericOrderIds.CheckedChanged += new System.EventHandler(this.chkAllowOnlyNumericOrderIds_CheckedChanged);
            // 
            // chkAllowInvalidOderIDSend
            // 
            resources.ApplyResources(this.chkAllowInvalidOderIDSend, "chkAllowInvalidOderIDSend");
            this.chkAllowInvalidOderIDSend.Name = "chkAllowInvalidOderIDSend";
            this.chkAllowInvalidOderIDSend.UseVisualStyleBackColor = true;
            this.chkAllowInvalidOderIDSend.CheckedChanged += new System.EventHandler(this.chkAllowInvalidOderIDSend_CheckedChanged);
            // 
            // chkBlockNewOrderIfAnySymbolIsUnknown
            // 
            resources.ApplyResources(this.chkBlockNewOrderIfAnySymbolIsUnknown, "chkBlockNewOrderIfAnySymbolIsUnknown");
            this.chkBlockNewOrderIfAnySymbolIsUnknown.Name = "chkBlockNewOrderIfAnySymbolIsUnknown";
            this.chkBlockNewOrderIfAnySymbolIsUnknown.UseVisualStyleBackColor = true;
            this.chkBlockNewOrderIfAnySymbolIsUnknown.CheckedChanged += new System.EventHandler(this.chkBlockNewOrderIfAnySymbolIsUnknown_CheckedChanged);
            // 
            // chkCreateNewRobotOrderSuspended
            // 
            resources.ApplyResources(this.chkCreateNewRobotOrderSuspended, "chkCreateNewRobotOrderSuspended");
            this.chkCreateNewRobotOrderSuspended.Name = "chkCreateNewRobotOrderSuspended";
            this.chkCreateNewRobotOrderSuspended.UseVisualStyleBackColor = true;
            this.chkCreateNewRobotOrderSuspended.CheckedChanged += new System.EventHandler(this.chkCreateNewRobotOrderSuspended_CheckedChanged);
            // 
            // chkWarnIfBestOfferPxMoreConservativeThanSniperPx
            // 
            resources.ApplyResources(this.chkWarnIfBestOfferPxMoreConservativeThanSniperPx, "chkWarnIfBestOfferPxMoreConservativeThanSniperPx");
            this.chkWarnIfBestOfferPxMoreConservativeThanSniperPx.AutoEllipsis = true;
            this.chkWarnIfBestOfferPxMoreConservativeThanSniperPx.Name = "chkWarnIfBestOfferPxMoreConservativeThanSniperPx";
            this.chkWarnIfBestOfferPxMoreConservativeThanSniperPx.UseVisualStyleBackColor = true;
            this.chkWarnIfBestOfferPxMoreConservativeThanSniperPx.CheckedChanged += new System.EventHandler(this.chkWarnIfBestOfferPxMoreConservativeThanSniperPx_CheckedChanged);
            // 
            // chkExecuteOnEnter
            // 
            resources.ApplyResources(this.chkExecuteOnEnter, "chkExecuteOnEnter");
            this.chkExecuteOnEnter.Name = "chkExecuteOnEnter";
            this.chkExecuteOnEnter.UseVisualStyleBackColor = true;
            this.chkExecuteOnEnter.CheckedChanged += new System.EventHandler(this.chkExecuteOnEnter_CheckedChanged);
            // 
            // chkAlertOfModuleErrorsOnTicketDisplay
            // 
            resources.ApplyResources(this.chkAlertOfModuleErrorsOnTicketDisplay, "chkAlertOfModuleErrorsOnTicketDisplay");
            this.chkAlertOfModuleErrorsOnTicketDisplay.Name = "chkAlertOfModuleErrorsOnTicketDisplay";
            this.chkAlertOfModuleErrorsOnTicketDisplay.UseVisualStyleBackColor = true;
            this.chkAlertOfModuleErrorsOnTicketDisplay.CheckedChanged += new System.EventHandler(this.chkAlertOfModuleErrorsOnTicketDisplay_CheckedChanged);
            // 
            // chkTicketShowValidationErrorOnMsgBox
            // 
            this.chkTicketShowValidationErrorOnMsgBox.AutoEllipsis = true;
            resources.ApplyResources(this.chkTicketShowValidationErrorOnMsgBox, "chkTicketShowValidationErrorOnMsgBox");
            this.chkTicketShowValidationErrorOnMsgBox.Name = "chkTicketShowValidationErrorOnMsgBox";
            this.chkTicketShowValidationErrorOnMsgBox.UseVisualStyleBackColor = true;
            this.chkTicketShowValidationErrorOnMsgBox.CheckedChanged += new System.EventHandler(this.chkTicketShowValidationErrorOnMsgBox_CheckedChanged);
            // 
            // chkAllRobotTicketsAsTopMost
            // 
            resources.ApplyResources(this.chkAllRobotTicketsAsTopMost, "chkAllRobotTicketsAsTopMost");
            this.chkAllRobotTicketsAsTopMost.AutoEllipsis = true;
            this.chkAllRobotTicketsAsTopMost.Name = "chkAllRobotTicketsAsTopMost";
            this.chkAllRobotTicketsAsTopMost.UseVisualStyleBackColor = true;
            this.chkAllRobotTicketsAsTopMost.CheckedChanged += new System.EventHandler(this.chkAllRobotTicketsAsTopMost_CheckedChanged);
            // 
            // chkAllowCmbClientEditForRestrictedUsers
            // 
            this.chkAllowCmbClientEditForRestrictedUsers.AutoEllipsis = true;
            resources.ApplyResources(this.chkAllowCmbClientEditForRestrictedUsers, "chkAllowCmbClientEditForRestrictedUsers");
            this.chkAllowCmbClientEditForRestrictedUsers.Name = "chkAllowCmbClientEditForRestrictedUsers";
            this.chkAllowCmbClientEditForRestrictedUsers.UseVisualStyleBackColor = true;
            this.chkAllowCmbClientEditForRestrictedUsers.CheckedChanged += new System.EventHandler(this.chkAllowCmbClientEditForRestrictedUsers_CheckedChanged);
            // 
            // chkRequestHighFreqyHeartbeats
            // 
            resources.ApplyResources(this.chkRequestHighFreqyHeartbeats, "chkRequestHighFreqyHeartbeats");
            this.chkRequestHighFreqyHeartbeats.AutoEllipsis = true;
            this.chkRequestHighFreqyHeartbeats.Name = "chkRequestHighFreqyHeartbeats";
            this.chkRequestHighFreqyHeartbeats.UseVisualStyleBackColor = true;
            this.chkRequestHighFreqyHeartbeats.CheckedChanged += new System.EventHandler(this.chkRequestHighFreqyHeartbeats_CheckedChanged);
            // 
            // chkIncludeRobotId
            // 
            resources.ApplyResources(this.chkIncludeRobotId, "chkIncludeRobotId");
            this.chkIncludeRobotId.Name = "chkIncludeRobotId";
            this.chkIncludeRobotId.UseVisualStyleBackColor = true;
            this.chkIncludeRobotId.CheckedChanged += new System.EventHandler(this.chkIncludeRobotId_CheckedChanged);
            // 
            // chkResendRobotID
            // 
            resources.ApplyResources(this.chkResendRobotID, "chkResendRobotID");
            this.chkResendRobotID.AutoEllipsis = true;
            this.chkResendRobotID.Name = "chkResendRobotID";
            this.chkResendRobotID.UseVisualStyleBackColor = true;
            this.chkResendRobotID.CheckedChanged += new System.EventHandler(this.chkResendRobotID_CheckedChanged);
            // 
            // chkDisableSymbolLists
            // 
            resources.ApplyResources(this.chkDisableSymbolLists, "chkDisableSymbolLists");
            this.chkDisableSymbolLists.AutoEllipsis = true;
            this.chkDisableSymbolLists.Name = "chkDisableSymbolLists";
            this.chkDisableSymbolLists.UseVisualStyleBackColor = true;
            this.chkDisableSymbolLists.CheckedChanged += new System.EventHandler(this.chkDisableSymbolLists_CheckedChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // FrmConfigTicket
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlMain);
            this.Name = "FrmConfigTicket";
            this.Load += new System.EventHandler(this.FrmConfigTicket_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.flpListIssuers.ResumeLayout(false);
            this.flpListIssuers.PerformLayout();
            this.tlp.ResumeLayout(false);
            this.flpSymbolTypes.ResumeLayout(false);
            this.flpSymbolTypes.PerformLayout();
            this.flpAccountDesc.ResumeLayout(false);
            this.flpAccountDesc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSkipFrcMonthNumDays)).EndInit();
            this.flpCheckBoxes.ResumeLayout(false);
            this.flpCheckBoxes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Controles

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblBuyTicketBorder;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblBuyTicketBackground;
        private System.Windows.Forms.Label lblSellTicketBorder;
        private System.Windows.Forms.Label lblSellTicketBackground;
        private System.Windows.Forms.Label lblSpreadTicketBorder;
        private System.Windows.Forms.Label lblSpreadTicketBackground;
        private System.Windows.Forms.Label lblClientAccounts;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton rbtAccountName;
        private System.Windows.Forms.RadioButton rbtNameAccount;

        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cmbLanguage;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtMaxReplacement;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtJumpQty;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox txtPartialQty;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cmbRatesSource;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtMaxShowMinMult;
        private System.Windows.Forms.Label lblMaxShowMinMult;
        private System.Windows.Forms.TextBox txtDefaultRoundLot;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox chkMakeAllBmfLongMinusShort;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtMakeCommoditiesLongMinusShort;
        private System.Windows.Forms.CheckBox chkMakeCommoditiesLongMinusShort;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.RadioButton rbtSkipFrcMonthContinuousDays;
        private System.Windows.Forms.RadioButton rbtSkipFrcMonthWorkDays;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.NumericUpDown nudSkipFrcMonthNumDays;
        private System.Windows.Forms.FlowLayoutPanel flpSymbolTypes;
        private System.Windows.Forms.Label lblSecurityTypes;
        private System.Windows.Forms.ComboBox cmbDefaultSymbolType;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label lblMakeCommoditiesLongMinusShort;
        private System.Windows.Forms.FlowLayoutPanel flpAccountDesc;
        private System.Windows.Forms.RadioButton rbtAccountOnly;
        private System.Windows.Forms.Label lblAccountExample;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.RadioButton rbtNameOnly;
        private System.Windows.Forms.CheckBox chkSuppressUsernameFromTickets;
        private System.Windows.Forms.CheckBox chkSuppressUsernameFromTitle;
        private System.Windows.Forms.RadioButton rbtNoListing;
        private System.Windows.Forms.FlowLayoutPanel flpCheckBoxes;
        private System.Windows.Forms.CheckBox chkTicketConfirmation;
        private System.Windows.Forms.CheckBox chkPreventStrategyAutoChange;
        private System.Windows.Forms.CheckBox chkJumpQtyWarning;
        private System.Windows.Forms.CheckBox chkReplaceAlertOnBmf;
        private System.Windows.Forms.CheckBox chkAutoUpdatePreview;
        private System.Windows.Forms.CheckBox chkBlankOnBehalfOfTraderIdOnNewTickets;
        private System.Windows.Forms.CheckBox chkRealOrderUseRemainingQty;
        private System.Windows.Forms.CheckBox chkResetOrderDefaultOnVirtualOrderLoad;
        private System.Windows.Forms.CheckBox chkUseGroupedSpreadTicket;
        private System.Windows.Forms.CheckBox chkUseGroupedDirectionalTicket;
        private System.Windows.Forms.CheckBox chkAllowOnlyOrderIdsFromKnownValues;
        private System.Windows.Forms.CheckBox chkAllowOnlyNumericOrderIds;
        private System.Windows.Forms.CheckBox chkAllowInvalidOderIDSend;
        private System.Windows.Forms.CheckBox chkBlockNewOrderIfAnySymbolIsUnknown;
        private System.Windows.Forms.CheckBox chkCreateNewRobotOrderSuspended;
        private System.Windows.Forms.CheckBox chkWarnIfBestOfferPxMoreConservativeThanSniperPx;
        private System.Windows.Forms.CheckBox chkExecuteOnEnter;
        private System.Windows.Forms.CheckBox chkAlertOfModuleErrorsOnTicketDisplay;
        private System.Windows.Forms.CheckBox chkTicketShowValidationErrorOnMsgBox;
        private System.Windows.Forms.CheckBox chkAllRobotTicketsAsTopMost;
        private System.Windows.Forms.CheckBox chkAllowCmbClientEditForRestrictedUsers;
        private System.Windows.Forms.CheckBox chkRequestHighFreqyHeartbeats;
        private System.Windows.Forms.CheckBox chkDisableSymbolLists;

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkListAllIssuers;
        private System.Windows.Forms.CheckBox chkListIssuersOnPartialAccountMatch;
        private System.Windows.Forms.FlowLayoutPanel flpListIssuers;
        private System.Windows.Forms.CheckBox chkManualSymbolTypeAssignment;
        private System.Windows.Forms.CheckBox chkIncludeRobotId;
        private System.Windows.Forms.CheckBox chkResendRobotID;
        private System.Windows.Forms.CheckBox chkLimitNumberOfOrdersInMultiEdit;
    }
}
