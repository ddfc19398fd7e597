namespace LorraLin.Interface.Core
{
    partial class FrmConfigBiOrdersList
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfigBiOrdersList));
            this.chkBuySide = new System.Windows.Forms.CheckBox();
            this.chkSellSide = new System.Windows.Forms.CheckBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.imlIcons = new System.Windows.Forms.ImageList(this.components);
            this.btnRemoveRule = new System.Windows.Forms.Button();
            this.btnCancelRule = new System.Windows.Forms.Button();
            this.btnPaste = new System.Windows.Forms.Button();
            this.splAll = new LorraLin.Common.UI.LorraLinSplitContainer();
            this.splRulesAndSymbolsList = new LorraLin.Common.UI.LorraLinSplitContainer();
            this.tlpCol0 = new System.Windows.Forms.TableLayoutPanel();
            this.lstRules = new System.Windows.Forms.ListView();
            this.lblHightlightColors = new System.Windows.Forms.Label();
            this.tlpCol1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblSymbolList = new System.Windows.Forms.Label();
            this.lstSymbols = new System.Windows.Forms.ListBox();
            this.tlpCol2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblRuleMessage = new System.Windows.Forms.Label();
            this.lblSymbolMsg = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbtUseOriginal = new System.Windows.Forms.RadioButton();
            this.lblColorPicker = new System.Windows.Forms.Label();
            this.rbtUseSuggested = new System.Windows.Forms.RadioButton();
            this.lblSuggestedColor = new System.Windows.Forms.Label();
            this.cmbSymbol = new LorraLin.Interface.Core.CmbSymbol();
            this.lblSide = new System.Windows.Forms.Label();
            this.flpSide = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSymbols = new System.Windows.Forms.Label();
            this.btnRemoveSymbol = new System.Windows.Forms.Button();
            this.btnAddSymbols = new System.Windows.Forms.Button();
            this.flpRuleButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAddRule = new System.Windows.Forms.Button();
            this.btnUpdateRule = new System.Windows.Forms.Button();
            this.btnApplyChanges = new System.Windows.Forms.Button();
            this.flpColorTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.lblColor = new System.Windows.Forms.Label();
            this.lblClickToChangeColor = new System.Windows.Forms.Label();
            this.btnRemoveAllSymbols = new System.Windows.Forms.Button();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblBiOrdersList = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splAll)).BeginInit();
            this.splAll.Panel1.SuspendLayout();
            this.splAll.Panel2.SuspendLayout();
            this.splAll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splRulesAndSymbolsList)).BeginInit();
            this.splRulesAndSymbolsList.Panel1.SuspendLayout();
            this.splRulesAndSymbolsList.Panel2.SuspendLayout();
            this.splRulesAndSymbolsList.SuspendLayout();
            this.tlpCol0.SuspendLayout();
            this.tlpCol1.SuspendLayout();
            this.tlpCol2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flpSide.SuspendLayout();
            this.flpRuleButtons.SuspendLayout();
            this.flpColorTitle.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // chkBuySide
            // 
            resources.ApplyResources(this.chkBuySide, "chkBuySide");
            this.chkBuySide.Checked = true;
            this.chkBuySide.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBuySide.Name = "chkBuySide";
            this.chkBuySide.UseVisualStyleBackColor = true;
            this.chkBuySide.CheckedChanged += new System.EventHandler(this.chkBuySide_Click);
            // 
            // chkSellSide
            // 
            resources.ApplyResources(this.chkSellSide, "chkSellSide");
            this.chkSellSide.Checked = true;
            this.chkSellSide.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSellSide.Name = "chkSellSide";
            this.chkSellSide.UseVisualStyleBackColor = true;
            this.chkSellSide.CheckedChanged += new System.EventHandler(this.chkSellSide_Click);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            resources.ApplyResources(this.listBox2, "listBox2");
            this.listBox2.Name = "listBox2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // imlIcons
            // 
            this.imlIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imlIcons, "imlIcons");
            this.imlIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnRemoveRule
            // 
            resources.ApplyResources(this.btnRemoveRule, "btnRemoveRule");
            this.errorProvider.SetIconAlignment(this.btnRemoveRule, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnRemoveRule.IconAlignment"))));
            this.btnRemoveRule.Image = global::LorraLin.Interface.Core.Properties.Resources.button_subtract;
            this.btnRemoveRule.Name = "btnRemoveRule";
            this.btnRemoveRule.UseVisualStyleBackColor = true;
            this.btnRemoveRule.Click += new System.EventHandler(this.btnRemoveRule_Click);
            // 
            // btnCancelRule
            // 
            resources.ApplyResources(this.btnCancelRule, "btnCancelRule");
            this.errorProvider.SetIconAlignment(this.btnCancelRule, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCancelRule.IconAlignment"))));
            this.btnCancelRule.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
            this.btnCancelRule.Name = "btnCancelRule";
            this.btnCancelRule.UseVisualStyleBackColor = true;
            this.btnCancelRule.Click += new System.EventHandler(this.btnCancelRule_Click);
            // 
            // btnPaste
            // 
            this.errorProvider.SetIconAlignment(this.btnPaste, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnPaste.IconAlignment"))));
            this.btnPaste.Image = global::LorraLin.Interface.Core.Properties.Resources.button_paste;
            resources.ApplyResources(this.btnPaste, "btnPaste");
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // splAll
            // 
            resources.ApplyResources(this.splAll, "splAll");
            this.splAll.Name = "splAll";
            // 
            // splAll.Panel1
            // 
            this.splAll.Panel1.Controls.Add(this.splRulesAndSymbolsList);
            // 
            // splAll.Panel2
            // 
            this.splAll.Panel2.Controls.Add(this.tlpCol2);
            // 
            // splRulesAndSymbolsList
            // 
            resources.ApplyResources(this.splRulesAndSymbolsList, "splRulesAndSymbolsList");
            this.splRulesAndSymbolsList.Name = "splRulesAndSymbolsList";
            // 
            // splRulesAndSymbolsList.Panel1
            // 
            this.splRulesAndSymbolsList.Panel1.Controls.Add(this.tlpCol0);
            // 
            // splRulesAndSymbolsList.Panel2
            // 
            this.splRulesAndSymbolsList.Panel2.Controls.Add(this.tlpCol1);
            // 
            // tlpCol0
            // 
            resources.ApplyResources(this.tlpCol0, "tlpCol0");
            this.tlpCol0.Controls.Add(this.lstRules, 0, 2);
            this.tlpCol0.Controls.Add(this.lblHightlightColors, 0, 1);
            this.tlpCol0.Name = "tlpCol0";
            // 
            // lstRules
            // 
            this.lstRules.HideSelection = false;
            resources.ApplyResources(this.lstRules, "lstRules");
            this.lstRules.MultiSelect = false;
            this.lstRules.Name = "lstRules";
            this.lstRules.Scrollable = false;
            this.lstRules.SmallImageList = this.imlIcons;
            this.lstRules.StateImageList = this.imlIcons;
            this.lstRules.UseCompatibleStateImageBehavior = false;
            this.lstRules.View = System.Windows.Forms.View.SmallIcon;
            this.lstRules.SelectedIndexChanged += new System.EventHandler(this.lstRules_SelectedIndexChanged);
            // 
            // lblHightlightColors
            // 
            this.lblHightlightColors.AccessibleRole = System.Windows.Forms.AccessibleRole.ButtonDropDown;
            resources.ApplyResources(this.lblHightlightColors, "lblHightlightColors");
            this.lblHightlightColors.Name = "lblHightlightColors";
            // 
            // tlpCol1
            // 
            resources.ApplyResources(this.tlpCol1, "tlpCol1");
            this.tlpCol1.Controls.Add(this.lblSymbolList, 0, 1);
            this.tlpCol1.Controls.Add(this.lstSymbols, 0, 2);
            this.tlpCol1.Name = "tlpCol1";
            // 
            // lblSymbolList
            // 
            resources.ApplyResources(this.lblSymbolList, "lblSymbolList");
            this.lblSymbolList.Name = "lblSymbolList";
            // 
            // lstSymbols
            // 
            this.lstSymbols.FormattingEnabled = true;
            resources.ApplyResources(this.lstSymbols, "lstSymbols");
            this.lstSymbols.Name = "lstSymbols";
            this.lstSymbols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstSymbols.SelectedIndexChanged += new System.EventHandler(this.lstSymbols_SelectedIndexChanged);
            // 
            // tlpCol2
            // 
            resources.ApplyResources(this.tlpCol2, "tlpCol2");
            this.tlpCol2.Controls.Add(this.btnPaste, 0, 16);
            this.tlpCol2.Controls.Add(this.lblRuleMessage, 0, 6);
            this.tlpCol2.Controls.Add(this.lblSymbolMsg, 0, 9);
            this.tlpCol2.Controls.Add(this.flowLayoutPanel3, 0, 2);
            this.tlpCol2.Controls.Add(this.cmbSymbol, 0, 8);
            this.tlpCol2.Controls.Add(this.lblSide, 0, 10);
            this.tlpCol2.Controls.Add(this.flpSide, 0, 11);
            this.tlpCol2.Controls.Add(this.lblSymbols, 0, 7);
            this.tlpCol2.Controls.Add(this.btnRemoveSymbol, 0, 13);
            this.tlpCol2.Controls.Add(this.btnAddSymbols, 0, 12);
            this.tlpCol2.Controls.Add(this.flpRuleButtons, 0, 3);
            this.tlpCol2.Controls.Add(this.btnApplyChanges, 0, 15);
            this.tlpCol2.Controls.Add(this.flpColorTitle, 0, 1);
            this.tlpCol2.Controls.Add(this.btnRemoveAllSymbols, 0, 14);
            this.tlpCol2.Name = "tlpCol2";
            // 
            // lblRuleMessage
            // 
            this.lblRuleMessage.AutoEllipsis = true;
            resources.ApplyResources(this.lblRuleMessage, "lblRuleMessage");
            this.lblRuleMessage.BackColor = System.Drawing.SystemColors.Info;
            this.lblRuleMessage.Name = "lblRuleMessage";
            // 
            // lblSymbolMsg
            // 
            this.lblSymbolMsg.AutoEllipsis = true;
            resources.ApplyResources(this.lblSymbolMsg, "lblSymbolMsg");
            this.lblSymbolMsg.BackColor = System.Drawing.SystemColors.Info;
            this.lblSymbolMsg.Name = "lblSymbolMsg";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.rbtUseOriginal);
            this.flowLayoutPanel3.Controls.Add(this.lblColorPicker);
            this.flowLayoutPanel3.Controls.Add(this.rbtUseSuggested);
            this.flowLayoutPanel3.Controls.Add(this.lblSuggestedColor);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // rbtUseOriginal
            // 
            resources.ApplyResources(this.rbtUseOriginal, "rbtUseOriginal");
            this.rbtUseOriginal.Name = "rbtUseOriginal";
            this.rbtUseOriginal.UseVisualStyleBackColor = true;
            this.rbtUseOriginal.CheckedChanged += new System.EventHandler(this.rbtUseOriginal_CheckedChanged);
            // 
            // lblColorPicker
            // 
            resources.ApplyResources(this.lblColorPicker, "lblColorPicker");
            this.lblColorPicker.BackColor = System.Drawing.Color.White;
            this.lblColorPicker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblColorPicker.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblColorPicker.Name = "lblColorPicker";
            this.lblColorPicker.BackColorChanged += new System.EventHandler(this.lblColorPicker_BackColorChanged);
            this.lblColorPicker.Click += new System.EventHandler(this.lblColorPicker_Click);
            // 
            // rbtUseSuggested
            // 
            resources.ApplyResources(this.rbtUseSuggested, "rbtUseSuggested");
            this.rbtUseSuggested.Checked = true;
            this.rbtUseSuggested.Name = "rbtUseSuggested";
            this.rbtUseSuggested.TabStop = true;
            this.rbtUseSuggested.UseVisualStyleBackColor = true;
            this.rbtUseSuggested.CheckedChanged += new System.EventHandler(this.rbtUseSuggested_CheckedChanged);
            // 
            // lblSuggestedColor
            // 
            resources.ApplyResources(this.lblSuggestedColor, "lblSuggestedColor");
            this.lblSuggestedColor.BackColor = System.Drawing.Color.White;
            this.lblSuggestedColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSuggestedColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSuggestedColor.Name = "lblSuggestedColor";
            this.lblSuggestedColor.Click += new System.EventHandler(this.lblSuggestedColor_Click);
            // 
            // cmbSymbol
            // 
            this.cmbSymbol.AllItemsText = null;
            this.cmbSymbol.AllowClickToResize = false;
            this.cmbSymbol.AlwaysDirty = false;
            this.cmbSymbol.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbSymbol.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbSymbol.ChangedByUser = false;
            this.cmbSymbol.DefaultSelectedIndex = -1;
            this.cmbSymbol.EnumerateSymbolsCallback = null;
            this.cmbSymbol.FirstItemIsAllItems = false;
            resources.ApplyResources(this.cmbSymbol, "cmbSymbol");
            this.cmbSymbol.Name = "cmbSymbol";
            this.cmbSymbol.UpdateAutoCompleteOnTextUpdate = true;
            this.cmbSymbol.TextChanged += new System.EventHandler(this.cmbSymbol_TextChanged);
            this.cmbSymbol.Enter += new System.EventHandler(this.cmbSymbol_Enter);
            this.cmbSymbol.Leave += new System.EventHandler(this.cmbSymbol_Leave);
            this.cmbSymbol.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbSymbol_KeyDown);
            // 
            // lblSide
            // 
            this.lblSide.AccessibleRole = System.Windows.Forms.AccessibleRole.SplitButton;
            resources.ApplyResources(this.lblSide, "lblSide");
            this.lblSide.Name = "lblSide";
            // 
            // flpSide
            // 
            this.flpSide.Controls.Add(this.chkBuySide);
            this.flpSide.Controls.Add(this.chkSellSide);
            resources.ApplyResources(this.flpSide, "flpSide");
            this.flpSide.Name = "flpSide";
            // 
            // lblSymbols
            // 
            resources.ApplyResources(this.lblSymbols, "lblSymbols");
            this.lblSymbols.Name = "lblSymbols";
            // 
            // btnRemoveSymbol
            // 
            this.btnRemoveSymbol.Image = global::LorraLin.Interface.Core.Properties.Resources.button_subtract;
            resources.ApplyResources(this.btnRemoveSymbol, "btnRemoveSymbol");
            this.btnRemoveSymbol.Name = "btnRemoveSymbol";
            this.btnRemoveSymbol.UseVisualStyleBackColor = true;
            this.btnRemoveSymbol.Click += new System.EventHandler(this.btnRemoveSymbol_Click);
            // 
            // btnAddSymbols
            // 
            this.btnAddSymbols.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
            resources.ApplyResources(this.btnAddSymbols, "btnAddSymbols");
            this.btnAddSymbols.Name = "btnAddSymbols";
            this.btnAddSymbols.UseVisualStyleBackColor = true;
            this.btnAddSymbols.Click += new System.EventHandler(this.btnAddSymbols_Click);
            // 
            // flpRuleButtons
            // 
            resources.ApplyResources(this.flpRuleButtons, "flpRuleButtons");
            this.flpRuleButtons.Controls.Add(this.btnAddRule);
            this.flpRuleButtons.Controls.Add(this.btnUpdateRule);
            this.flpRuleButtons.Controls.Add(this.btnRemoveRule);
            this.flpRuleButtons.Controls.Add(this.btnCancelRule);
            this.flpRuleButtons.Name = "flpRuleButtons";
            // 
            // btnAddRule
            // 
            resources.ApplyResources(this.btnAddRule, "btnAddRule");
            this.btnAddRule.Image = global::LorraLin.Interface.Core.Properties.Resources.new_icon;
            this.btnAddRule.Name = "btnAddRule";
            this.btnAddRule.UseVisualStyleBackColor = true;
            this.btnAddRule.Click += new System.EventHandler(this.btnAddRule_Click);
            // 
            // btnUpdateRule
            // 
            resources.ApplyResources(this.btnUpdateRule, "btnUpdateRule");
            this.btnUpdateRule.Image = global::LorraLin.Interface.Core.Properties.Resources.button_edit;
            this.btnUpdateRule.Name = "btnUpdateRule";
            this.btnUpdateRule.UseVisualStyleBackColor = true;
            this.btnUpdateRule.Click += new System.EventHandler(this.btnUpdateRule_Click);
            // 
            // btnApplyChanges
            // 
            resources.ApplyResources(this.btnApplyChanges, "btnApplyChanges");
            this.btnApplyChanges.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            this.btnApplyChanges.Name = "btnApplyChanges";
            this.btnApplyChanges.UseVisualStyleBackColor = true;
            this.btnApplyChanges.Click += new System.EventHandler(this.btnApplyChanges_Click);
            // 
            // flpColorTitle
            // 
            resources.ApplyResources(this.flpColorTitle, "flpColorTitle");
            this.flpColorTitle.Controls.Add(this.lblColor);
            this.flpColorTitle.Controls.Add(this.lblClickToChangeColor);
            this.flpColorTitle.Name = "flpColorTitle";
            // 
            // lblColor
            // 
            this.lblColor.AccessibleRole = System.Windows.Forms.AccessibleRole.SplitButton;
            resources.ApplyResources(this.lblColor, "lblColor");
            this.lblColor.Name = "lblColor";
            // 
            // lblClickToChangeColor
            // 
            this.lblClickToChangeColor.AccessibleRole = System.Windows.Forms.AccessibleRole.SplitButton;
            resources.ApplyResources(this.lblClickToChangeColor, "lblClickToChangeColor");
            this.lblClickToChangeColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblClickToChangeColor.ForeColor = System.Drawing.Color.Gray;
            this.lblClickToChangeColor.Name = "lblClickToChangeColor";
            this.lblClickToChangeColor.Click += new System.EventHandler(this.lblColorPicker_Click);
            // 
            // btnRemoveAllSymbols
            // 
            this.btnRemoveAllSymbols.Image = global::LorraLin.Interface.Core.Properties.Resources.button_subtract;
            resources.ApplyResources(this.btnRemoveAllSymbols, "btnRemoveAllSymbols");
            this.btnRemoveAllSymbols.Name = "btnRemoveAllSymbols";
            this.btnRemoveAllSymbols.UseVisualStyleBackColor = true;
            this.btnRemoveAllSymbols.Click += new System.EventHandler(this.btnRemoveAllSymbols_Click);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.lblBiOrdersList);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // lblBiOrdersList
            // 
            resources.ApplyResources(this.lblBiOrdersList, "lblBiOrdersList");
            this.lblBiOrdersList.Name = "lblBiOrdersList";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // FrmConfigBiOrdersList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.splAll);
            this.DoubleBuffered = true;
            this.Name = "FrmConfigBiOrdersList";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmConfigBiOrdersList_FormClosing);
            this.Load += new System.EventHandler(this.FrmConfigBiOrdersList_Load);
            this.Shown += new System.EventHandler(this.FrmConfigBiOrdersList_Shown);
            this.splAll.Panel1.ResumeLayout(false);
            this.splAll.Panel2.ResumeLayout(false);
            this.splAll.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splAll)).EndInit();
            this.splAll.ResumeLayout(false);
            this.splRulesAndSymbolsList.Panel1.ResumeLayout(false);
            this.splRulesAndSymbolsList.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splRulesAndSymbolsList)).EndInit();
            this.splRulesAndSymbolsList.ResumeLayout(false);
            this.tlpCol0.ResumeLayout(false);
            this.tlpCol0.PerformLayout();
            this.tlpCol1.ResumeLayout(false);
            this.tlpCol1.PerformLayout();
            this.tlpCol2.ResumeLayout(false);
            this.tlpCol2.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flpSide.ResumeLayout(false);
            this.flpSide.PerformLayout();
            this.flpRuleButtons.ResumeLayout(false);
            this.flpRuleButtons.PerformLayout();
            this.flpColorTitle.ResumeLayout(false);
            this.flpColorTitle.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ImageList imlIcons;
        private LorraLin.Common.UI.LorraLinSplitContainer splAll;
        private System.Windows.Forms.TableLayoutPanel tlpCol1;
        private System.Windows.Forms.Label lblSymbolList;
        private System.Windows.Forms.ListBox lstSymbols;
        private System.Windows.Forms.TableLayoutPanel tlpCol2;
        private System.Windows.Forms.Label lblSide;
        private System.Windows.Forms.FlowLayoutPanel flpSide;
        private System.Windows.Forms.CheckBox chkBuySide;
        private System.Windows.Forms.CheckBox chkSellSide;
        private System.Windows.Forms.Label lblSymbols;
        private CmbSymbol cmbSymbol;
        private System.Windows.Forms.Label lblColorPicker;
        private System.Windows.Forms.Button btnRemoveSymbol;
        private System.Windows.Forms.Button btnAddSymbols;
        private System.Windows.Forms.FlowLayoutPanel flpRuleButtons;
        private System.Windows.Forms.Button btnAddRule;
        private System.Windows.Forms.Button btnUpdateRule;
        private System.Windows.Forms.Button btnRemoveRule;
        private System.Windows.Forms.Button btnApplyChanges;
        private System.Windows.Forms.TableLayoutPanel tlpCol0;
        private System.Windows.Forms.ListView lstRules;
        private System.Windows.Forms.Label lblHightlightColors;
        private LorraLin.Common.UI.LorraLinSplitContainer splRulesAndSymbolsList;
        private System.Windows.Forms.FlowLayoutPanel flpColorTitle;
        private System.Windows.Forms.Label lblClickToChangeColor;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.Label lblSymbolMsg;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label lblBiOrdersList;
        private System.Windows.Forms.Button btnRemoveAllSymbols;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.RadioButton rbtUseOriginal;
        private System.Windows.Forms.RadioButton rbtUseSuggested;
        private System.Windows.Forms.Label lblSuggestedColor;
        private System.Windows.Forms.Button btnCancelRule;
        private System.Windows.Forms.Label lblRuleMessage;
        private System.Windows.Forms.Button btnPaste;
    }
}
