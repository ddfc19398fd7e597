namespace LorraLin.Interface.Core.Feeding.Condition {
    partial class FrmConditionList
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConditionList));
            this.dtg = new TryCatchDataGridView();
            this.colCondition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.pnlConditionList = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnRevert = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblEditControlMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
            this.pnlConditionList.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCondition,
            this.colResult});
            this.dtg.MultiSelect = false;
            this.dtg.Name = "dtg";
            this.dtg.RowHeadersVisible = false;
            this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            this.dtg.SelectionChanged += new System.EventHandler(this.dtg_SelectionChanged);
            // 
            // colCondition
            // 
            this.colCondition.DataPropertyName = "IfClause";
            resources.ApplyResources(this.colCondition, "colCondition");
            this.colCondition.Name = "colCondition";
            // 
            // colResult
            // 
            this.colResult.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colResult.DataPropertyName = "ThenStatement";
            resources.ApplyResources(this.colResult, "colResult");
            this.colResult.Name = "colResult";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = global::LorraLin.Interface.Core.Properties.Resources.button_subtract;
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // pnlConditionList
            // 
            this.pnlConditionList.Controls.Add(this.btnAdd);
            this.pnlConditionList.Controls.Add(this.btnRemove);
            this.pnlConditionList.Controls.Add(this.dtg);
            resources.ApplyResources(this.pnlConditionList, "pnlConditionList");
            this.pnlConditionList.Name = "pnlConditionList";
            // 
            // btnClose
            // 
            this.btnClose.Image = global::LorraLin.Interface.Core.Properties.Resources.close;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnRevert
            // 
            this.btnRevert.Image = global::LorraLin.Interface.Core.Properties.Resources.undo;
            resources.ApplyResources(this.btnRevert, "btnRevert");
            this.btnRevert.Enabled = false;
            this.btnRevert.Name = "btnRevert";
            this.btnRevert.UseVisualStyleBackColor = true;
            this.btnRevert.Click += new System.EventHandler(this.btnRevert_Click);
            // 
            // btnApply
            // 
            this.btnApply.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Enabled = false;
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblEditControlMessage
            // 
            resources.ApplyResources(this.lblEditControlMessage, "lblEditControlMessage");
            this.lblEditControlMessage.Name = "lblEditControlMessage";
            // 
            // FrmConditionList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblEditControlMessage);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnRevert);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pnlConditionList);
            this.Name = "FrmConditionList";
            this.Load += new System.EventHandler(this.FrmConditionList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
            this.pnlConditionList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dtg;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCondition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResult;
        private System.Windows.Forms.Panel pnlConditionList;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnRevert;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lblEditControlMessage;
    }
}
