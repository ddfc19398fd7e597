namespace LorraLin.App.Fix.UI
{
    partial class FrmDictionary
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
            this.dtgAction = new System.Windows.Forms.DataGridView();
            this.colActionFieldTag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActionFieldName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAction = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dtgCondition = new System.Windows.Forms.DataGridView();
            this.spl = new LorraLin.Common.UI.LorraLinSplitContainer();
            this.lblActionsDisabled = new System.Windows.Forms.Label();
            this.btnRemoveCondition = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblConditionsDisabled = new System.Windows.Forms.Label();
            this.btnRemoveAction = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.colCondFieldTag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCondFieldName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCondition = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.btnPrev = new System.Windows.Forms.Button();
            this.cmbConditions = new System.Windows.Forms.ComboBox();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.chkSent = new System.Windows.Forms.CheckBox();
            this.chkReceived = new System.Windows.Forms.CheckBox();
            this.btnRemove = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dtgAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtgCondition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spl)).BeginInit();
            this.spl.Panel1.SuspendLayout();
            this.spl.Panel2.SuspendLayout();
            this.spl.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtgAction
            // 
            this.dtgAction.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtgAction.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtgAction.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colActionFieldTag,
            this.colActionFieldName,
            this.colAction});
            this.dtgAction.Location = new System.Drawing.Point(0, 18);
            this.dtgAction.Name = "dtgAction";
            this.dtgAction.RowHeadersVisible = false;
            this.dtgAction.Size = new System.Drawing.Size(549, 196);
            this.dtgAction.TabIndex = 0;
            this.dtgAction.VirtualMode = true;
            this.dtgAction.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgAction_CellEndEdit);
            this.dtgAction.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dtgAction_CellToolTipTextNeeded);
            this.dtgAction.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dtgAction_CellValueNeeded);
            this.dtgAction.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dtgAction_CellValuePushed);
            this.dtgAction.NewRowNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dtgAction_NewRowNeeded);
            this.dtgAction.Enter += new System.EventHandler(this.dtgAction_Enter);
            this.dtgAction.Leave += new System.EventHandler(this.dtgAction_Leave);
            // 
            // colActionFieldTag
            // 
            this.colActionFieldTag.DataPropertyName = "FieldTag";
            this.colActionFieldTag.HeaderText = "Field Tag";
            this.colActionFieldTag.Name = "colActionFieldTag";
            // 
            // colActionFieldName
            // 
            this.colActionFieldName.DataPropertyName = "FieldName";
            this.colActionFieldName.HeaderText = "Field Name";
            this.colActionFieldName.Name = "colActionFieldName";
            // 
            // colAction
            // 
            this.colAction.DataPropertyName = "Action";
            this.colAction.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colAction.HeaderText = "Action";
            this.colAction.Name = "colAction";
            // 
            // dtgCondition
            // 
            this.dtgCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtgCondition.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtgCondition.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCondFieldTag,
            this.colCondFieldName,
            this.colCondition});
            this.dtgCondition.Location = new System.Drawing.Point(0, 18);
            this.dtgCondition.Name = "dtgCondition";
            this.dtgCondition.RowHeadersVisible = false;
            this.dtgCondition.Size = new System.Drawing.Size(549, 194);
            this.dtgCondition.TabIndex = 0;
            this.dtgCondition.VirtualMode = true;
            this.dtgCondition.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dtgCondition_CellBeginEdit);
            this.dtgCondition.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgCondition_CellEndEdit);
            this.dtgCondition.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dtgCondition_CellValueNeeded);
            this.dtgCondition.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dtgCondition_CellValuePushed);
            this.dtgCondition.NewRowNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dtgCondition_NewRowNeeded);
            this.dtgCondition.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler(this.dtgCondition_ColumnStateChanged);
            this.dtgCondition.Enter += new System.EventHandler(this.dtgCondition_Enter);
            this.dtgCondition.Leave += new System.EventHandler(this.dtgCondition_Leave);
            // 
            // spl
            // 
            this.spl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.spl.Location = new System.Drawing.Point(15, 53);
            this.spl.Name = "spl";
            this.spl.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spl.Panel1
            // 
            this.spl.Panel1.Controls.Add(this.lblActionsDisabled);
            this.spl.Panel1.Controls.Add(this.btnRemoveCondition);
            this.spl.Panel1.Controls.Add(this.label1);
            this.spl.Panel1.Controls.Add(this.dtgCondition);
            // 
            // spl.Panel2
            // 
            this.spl.Panel2.Controls.Add(this.lblConditionsDisabled);
            this.spl.Panel2.Controls.Add(this.btnRemoveAction);
            this.spl.Panel2.Controls.Add(this.label2);
            this.spl.Panel2.Controls.Add(this.dtgAction);
            this.spl.Size = new System.Drawing.Size(582, 432);
            this.spl.SplitterDistance = 212;
            this.spl.TabIndex = 1;
            // 
            // lblActionsDisabled
            // 
            this.lblActionsDisabled.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblActionsDisabled.BackColor = System.Drawing.Color.DarkGray;
            this.lblActionsDisabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblActionsDisabled.Location = new System.Drawing.Point(3, 63);
            this.lblActionsDisabled.Name = "lblActionsDisabled";
            this.lblActionsDisabled.Size = new System.Drawing.Size(546, 20);
            this.lblActionsDisabled.TabIndex = 3;
            this.lblActionsDisabled.Text = "Disabled";
            this.lblActionsDisabled.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblActionsDisabled.Visible = false;
            // 
            // btnRemoveCondition
            // 
            this.btnRemoveCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveCondition.Image = global::LorraLin.App.Fix.Properties.Resources.reciclebin;
            this.btnRemoveCondition.Location = new System.Drawing.Point(552, 17);
            this.btnRemoveCondition.Name = "btnRemoveCondition";
            this.btnRemoveCondition.Size = new System.Drawing.Size(28, 25);
            this.btnRemoveCondition.TabIndex = 2;
            this.btnRemoveCondition.UseVisualStyleBackColor = true;
            this.btnRemoveCondition.Click += new System.EventHandler(this.btnRemoveCondition_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-2, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Trigger condition";
            // 
            // lblConditionsDisabled
            // 
            this.lblConditionsDisabled.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblConditionsDisabled.BackColor = System.Drawing.Color.DarkGray;
            this.lblConditionsDisabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConditionsDisabled.Location = new System.Drawing.Point(3, 66);
            this.lblConditionsDisabled.Name = "lblConditionsDisabled";
            this.lblConditionsDisabled.Size = new System.Drawing.Size(546, 20);
            this.lblConditionsDisabled.TabIndex = 3;
            this.lblConditionsDisabled.Text = "Disabled";
            this.lblConditionsDisabled.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblConditionsDisabled.Visible = false;
            // 
            // btnRemoveAction
            // 
            this.btnRemoveAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveAction.Image = global::LorraLin.App.Fix.Properties.Resources.reciclebin;
            this.btnRemoveAction.Location = new System.Drawing.Point(552, 18);
            this.btnRemoveAction.Name = "btnRemoveAction";
            this.btnRemoveAction.Size = new System.Drawing.Size(28, 25);
            this.btnRemoveAction.TabIndex = 2;
            this.btnRemoveAction.UseVisualStyleBackColor = true;
            this.btnRemoveAction.Click += new System.EventHandler(this.btnRemoveAction_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-2, 3);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Triggered action";
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new System.Drawing.Point(152, 25);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(30, 25);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.Text = "<";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // cmbConditions
            // 
            this.cmbConditions.FormattingEnabled = true;
            this.cmbConditions.Location = new System.Drawing.Point(186, 27);
            this.cmbConditions.Name = "cmbConditions";
            this.cmbConditions.Size = new System.Drawing.Size(121, 21);
            this.cmbConditions.TabIndex = 3;
            this.cmbConditions.SelectedIndexChanged += new System.EventHandler(this.cmbConditions_SelectedIndexChanged);
            this.cmbConditions.TextUpdate += new System.EventHandler(this.cmbConditions_TextUpdate);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(311, 25);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(30, 25);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = ">";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnNew
            // 
            this.btnNew.Image = global::LorraLin.App.Fix.Properties.Resources.new_icon;
            this.btnNew.Location = new System.Drawing.Point(15, 25);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(92, 25);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "New";
            this.btnNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // chkSent
            // 
            this.chkSent.AutoSize = true;
            this.chkSent.Location = new System.Drawing.Point(350, 29);
            this.chkSent.Name = "chkSent";
            this.chkSent.Size = new System.Drawing.Size(48, 17);
            this.chkSent.TabIndex = 4;
            this.chkSent.Text = "&Sent";
            this.chkSent.UseVisualStyleBackColor = true;
            this.chkSent.CheckedChanged += new System.EventHandler(this.chkSent_CheckedChanged);
            // 
            // chkReceived
            // 
            this.chkReceived.AutoSize = true;
            this.chkReceived.Location = new System.Drawing.Point(404, 29);
            this.chkReceived.Name = "chkReceived";
            this.chkReceived.Size = new System.Drawing.Size(72, 17);
            this.chkReceived.TabIndex = 4;
            this.chkReceived.Text = "&Received";
            this.chkReceived.UseVisualStyleBackColor = true;
            this.chkReceived.CheckedChanged += new System.EventHandler(this.chkReceived_CheckedChanged);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = global::LorraLin.App.Fix.Properties.Resources.reciclebin;
            this.btnRemove.Location = new System.Drawing.Point(111, 25);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(30, 25);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // colCondFieldTag
            // 
            this.colCondFieldTag.DataPropertyName = "FieldTag";
            this.colCondFieldTag.HeaderText = "Field Tag";
            this.colCondFieldTag.Name = "colCondFieldTag";
            // 
            // colCondFieldName
            // 
            this.colCondFieldName.DataPropertyName = "FieldName";
            this.colCondFieldName.HeaderText = "Field Name";
            this.colCondFieldName.Name = "colCondFieldName";
            this.colCondFieldName.ReadOnly = true;
            // 
            // colCondition
            // 
            this.colCondition.DataPropertyName = "Condition";
            this.colCondition.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colCondition.HeaderText = "Condition";
            this.colCondition.Name = "colCondition";
            // 
            // FrmDictionary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(597, 497);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.chkReceived);
            this.Controls.Add(this.chkSent);
            this.Controls.Add(this.cmbConditions);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.spl);
            this.Name = "FrmDictionary";
            this.Text = "FrmDictionary";
            ((System.ComponentModel.ISupportInitialize)(this.dtgAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtgCondition)).EndInit();
            this.spl.Panel1.ResumeLayout(false);
            this.spl.Panel1.PerformLayout();
            this.spl.Panel2.ResumeLayout(false);
            this.spl.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spl)).EndInit();
            this.spl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.ComboBox cmbConditions;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.CheckBox chkSent;
        private System.Windows.Forms.CheckBox chkReceived;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.DataGridView dtgAction;
        private System.Windows.Forms.DataGridView dtgCondition;
        private LorraLin.Common.UI.LorraLinSplitContainer spl;
        private System.Windows.Forms.DataGridViewTextBoxColumn colActionFieldTag;
        private System.Windows.Forms.DataGridViewTextBoxColumn colActionFieldName;
        private System.Windows.Forms.DataGridViewComboBoxColumn colAction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnRemoveCondition;
        private System.Windows.Forms.Button btnRemoveAction;
        private System.Windows.Forms.Label lblActionsDisabled;
        private System.Windows.Forms.Label lblConditionsDisabled;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondFieldTag;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondFieldName;
        private System.Windows.Forms.DataGridViewComboBoxColumn colCondition;
    }
}
