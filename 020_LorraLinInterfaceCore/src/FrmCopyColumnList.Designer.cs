namespace LorraLin.Interface.Core {
  partial class FrmCopyColumnList {
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCopyColumnList));
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.btnExclude = new System.Windows.Forms.Button();
      this.btnNew = new System.Windows.Forms.Button();
      this.btnCopy = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.btnUpColumnSet = new System.Windows.Forms.Button();
      this.btnDownColumnSet = new System.Windows.Forms.Button();
      this.lstColumnSets = new System.Windows.Forms.ListBox();
      this.label4 = new System.Windows.Forms.Label();
      this.chkAutomatic = new System.Windows.Forms.CheckBox();
      this.label3 = new System.Windows.Forms.Label();
      this.btnUndo = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.btnSave = new System.Windows.Forms.Button();
      this.txtColumnSetName = new System.Windows.Forms.TextBox();
      this.btnDown = new System.Windows.Forms.Button();
      this.btnUp = new System.Windows.Forms.Button();
      this.lstColumns = new System.Windows.Forms.CheckedListBox();
      this.btnUncheck = new System.Windows.Forms.Button();
      this.btnCheck = new System.Windows.Forms.Button();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.tmItemCheck = new System.Windows.Forms.Timer(this.components);
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.Panel2.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer
      // 
      resources.ApplyResources(this.splitContainer, "splitContainer");
      this.splitContainer.BackColor = System.Drawing.Color.White;
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.btnExclude);
      this.splitContainer.Panel1.Controls.Add(this.btnNew);
      this.splitContainer.Panel1.Controls.Add(this.btnCopy);
      this.splitContainer.Panel1.Controls.Add(this.label2);
      this.splitContainer.Panel1.Controls.Add(this.btnUpColumnSet);
      this.splitContainer.Panel1.Controls.Add(this.btnDownColumnSet);
      this.splitContainer.Panel1.Controls.Add(this.lstColumnSets);
      // 
      // splitContainer.Panel2
      // 
      this.splitContainer.Panel2.Controls.Add(this.label4);
      this.splitContainer.Panel2.Controls.Add(this.chkAutomatic);
      this.splitContainer.Panel2.Controls.Add(this.label3);
      this.splitContainer.Panel2.Controls.Add(this.btnUndo);
      this.splitContainer.Panel2.Controls.Add(this.label1);
      this.splitContainer.Panel2.Controls.Add(this.btnSave);
      this.splitContainer.Panel2.Controls.Add(this.txtColumnSetName);
      this.splitContainer.Panel2.Controls.Add(this.btnDown);
      this.splitContainer.Panel2.Controls.Add(this.btnUp);
      this.splitContainer.Panel2.Controls.Add(this.lstColumns);
      this.splitContainer.Panel2.Controls.Add(this.btnUncheck);
      this.splitContainer.Panel2.Controls.Add(this.btnCheck);
      // 
      // btnExclude
      // 
      resources.ApplyResources(this.btnExclude, "btnExclude");
      this.btnExclude.Image = global::LorraLin.Interface.Core.Properties.Resources.close;
      this.btnExclude.Name = "btnExclude";
      this.btnExclude.UseVisualStyleBackColor = true;
      this.btnExclude.Click += new System.EventHandler(this.btnExclude_Click);
      // 
      // btnNew
      // 
      resources.ApplyResources(this.btnNew, "btnNew");
      this.btnNew.Image = global::LorraLin.Interface.Core.Properties.Resources.new_icon;
      this.btnNew.Name = "btnNew";
      this.btnNew.UseVisualStyleBackColor = true;
      this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
      // 
      // btnCopy
      // 
      resources.ApplyResources(this.btnCopy, "btnCopy");
      this.btnCopy.Image = global::LorraLin.Interface.Core.Properties.Resources.copy;
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.UseVisualStyleBackColor = true;
      this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // btnUpColumnSet
      // 
      resources.ApplyResources(this.btnUpColumnSet, "btnUpColumnSet");
      this.btnUpColumnSet.Image = global::LorraLin.Interface.Core.Properties.Resources.black_arrow_up;
      this.btnUpColumnSet.Name = "btnUpColumnSet";
      this.btnUpColumnSet.UseVisualStyleBackColor = true;
      this.btnUpColumnSet.Click += new System.EventHandler(this.btnUpColumnSet_Click);
      // 
      // btnDownColumnSet
      // 
      resources.ApplyResources(this.btnDownColumnSet, "btnDownColumnSet");
      this.btnDownColumnSet.Image = global::LorraLin.Interface.Core.Properties.Resources.black_arrow_down;
      this.btnDownColumnSet.Name = "btnDownColumnSet";
      this.btnDownColumnSet.UseVisualStyleBackColor = true;
      this.btnDownColumnSet.Click += new System.EventHandler(this.btnDownColumnSet_Click);
      // 
      // lstColumnSets
      // 
      resources.ApplyResources(this.lstColumnSets, "lstColumnSets");
      this.lstColumnSets.FormattingEnabled = true;
      this.lstColumnSets.Name = "lstColumnSets";
      this.lstColumnSets.SelectedIndexChanged += new System.EventHandler(this.lstColumnSets_SelectedIndexChanged);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.BackColor = System.Drawing.Color.Gainsboro;
      this.label4.Name = "label4";
      // 
      // chkAutomatic
      // 
      resources.ApplyResources(this.chkAutomatic, "chkAutomatic");
      this.chkAutomatic.Name = "chkAutomatic";
      this.chkAutomatic.UseVisualStyleBackColor = true;
      this.chkAutomatic.CheckedChanged += new System.EventHandler(this.chkAutomatic_CheckedChanged);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // btnUndo
      // 
      resources.ApplyResources(this.btnUndo, "btnUndo");
      this.btnUndo.Image = global::LorraLin.Interface.Core.Properties.Resources.undo;
      this.btnUndo.Name = "btnUndo";
      this.btnUndo.UseVisualStyleBackColor = true;
      this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // btnSave
      // 
      resources.ApplyResources(this.btnSave, "btnSave");
      this.btnSave.Image = global::LorraLin.Interface.Core.Properties.Resources.saveHS;
      this.btnSave.Name = "btnSave";
      this.btnSave.UseVisualStyleBackColor = true;
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // txtColumnSetName
      // 
      resources.ApplyResources(this.txtColumnSetName, "txtColumnSetName");
      this.txtColumnSetName.Name = "txtColumnSetName";
      this.txtColumnSetName.TextChanged += new System.EventHandler(this.txtColumnSetName_TextChanged);
      // 
      // btnDown
      // 
      resources.ApplyResources(this.btnDown, "btnDown");
      this.btnDown.Image = global::LorraLin.Interface.Core.Properties.Resources.black_arrow_down;
      this.btnDown.Name = "btnDown";
      this.btnDown.UseVisualStyleBackColor = true;
      this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
      // 
      // btnUp
      // 
      resources.ApplyResources(this.btnUp, "btnUp");
      this.btnUp.Image = global::LorraLin.Interface.Core.Properties.Resources.black_arrow_up;
      this.btnUp.Name = "btnUp";
      this.btnUp.UseVisualStyleBackColor = true;
      this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
      // 
      // lstColumns
      // 
      resources.ApplyResources(this.lstColumns, "lstColumns");
      this.lstColumns.CheckOnClick = true;
      this.lstColumns.FormattingEnabled = true;
      this.lstColumns.Name = "lstColumns";
      this.lstColumns.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstColumns_ItemCheck);
      // 
      // btnUncheck
      // 
      resources.ApplyResources(this.btnUncheck, "btnUncheck");
      this.btnUncheck.Name = "btnUncheck";
      this.btnUncheck.UseVisualStyleBackColor = true;
      this.btnUncheck.Click += new System.EventHandler(this.btnUncheck_Click);
      // 
      // btnCheck
      // 
      resources.ApplyResources(this.btnCheck, "btnCheck");
      this.btnCheck.Name = "btnCheck";
      this.btnCheck.UseVisualStyleBackColor = true;
      this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Image = global::LorraLin.Interface.Core.Properties.Resources.button_cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // tmItemCheck
      // 
      this.tmItemCheck.Interval = 50;
      this.tmItemCheck.Tick += new System.EventHandler(this.tmItemCheck_Tick);
      // 
      // FrmCopyColumnList
      // 
      this.AcceptButton = this.btnOk;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.splitContainer);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnCancel);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FrmCopyColumnList";
      this.Load += new System.EventHandler(this.FrmCopyColumnList_Load);
      this.splitContainer.Panel1.ResumeLayout(false);
      this.splitContainer.Panel1.PerformLayout();
      this.splitContainer.Panel2.ResumeLayout(false);
      this.splitContainer.Panel2.PerformLayout();
      this.splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.CheckedListBox lstColumns;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnCheck;
    private System.Windows.Forms.Button btnUncheck;
    private System.Windows.Forms.Button btnUp;
    private System.Windows.Forms.Button btnDown;
    private System.Windows.Forms.SplitContainer splitContainer;
    private System.Windows.Forms.ListBox lstColumnSets;
    private System.Windows.Forms.TextBox txtColumnSetName;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox chkAutomatic;
    private System.Windows.Forms.Button btnUndo;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.Button btnNew;
    private System.Windows.Forms.Button btnCopy;
    private System.Windows.Forms.Timer tmItemCheck;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Button btnExclude;
    private System.Windows.Forms.Button btnUpColumnSet;
    private System.Windows.Forms.Button btnDownColumnSet;
  }
}
