namespace LorraLin.Interface.Core.Orders
{
    partial class FrmRiskAllocation
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.IContainer components = null;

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
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRiskAllocation));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tlpTextBoxes = new System.Windows.Forms.TableLayoutPanel();
            this.dtpValidity = new System.Windows.Forms.DateTimePicker();
            this.cmbAccount = new LorraLin.Interface.Core.CmbClientAccount();
            this.lblAccount = new System.Windows.Forms.Label();
            this.lblCashAmmount = new System.Windows.Forms.Label();
            this.lblCurCashAmmount = new System.Windows.Forms.Label();
            this.txtCashAmmount = new System.Windows.Forms.TextBox();
            this.lblCurValidity = new System.Windows.Forms.Label();
            this.rbtValidToday = new System.Windows.Forms.RadioButton();
            this.rbtUntilChanged = new System.Windows.Forms.RadioButton();
            this.rbtValidToDate = new System.Windows.Forms.RadioButton();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnChange = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.flpBottom = new System.Windows.Forms.FlowLayoutPanel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.picMessage = new System.Windows.Forms.PictureBox();
            this.flpMessage = new System.Windows.Forms.FlowLayoutPanel();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.tlpTop = new System.Windows.Forms.TableLayoutPanel();
            this.pic = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tlpTextBoxes.SuspendLayout();
            this.flpBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMessage)).BeginInit();
            this.flpMessage.SuspendLayout();
            this.tlp.SuspendLayout();
            this.tlpTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tlpTextBoxes
            // 
            resources.ApplyResources(this.tlpTextBoxes, "tlpTextBoxes");
            this.tlpTextBoxes.Controls.Add(this.dtpValidity, 1, 4);
            this.tlpTextBoxes.Controls.Add(this.cmbAccount, 1, 0);
            this.tlpTextBoxes.Controls.Add(this.lblAccount, 0, 0);
            this.tlpTextBoxes.Controls.Add(this.lblCashAmmount, 0, 1);
            this.tlpTextBoxes.Controls.Add(this.lblCurCashAmmount, 0, 2);
            this.tlpTextBoxes.Controls.Add(this.txtCashAmmount, 1, 1);
            this.tlpTextBoxes.Controls.Add(this.lblCurValidity, 0, 5);
            this.tlpTextBoxes.Controls.Add(this.rbtValidToday, 0, 3);
            this.tlpTextBoxes.Controls.Add(this.rbtUntilChanged, 1, 3);
            this.tlpTextBoxes.Controls.Add(this.rbtValidToDate, 0, 4);
            this.tlpTextBoxes.Name = "tlpTextBoxes";
            this.tlpTextBoxes.Resize += new System.EventHandler(this.tlpTextBoxes_Resize);
            // 
            // dtpValidity
            // 
            resources.ApplyResources(this.dtpValidity, "dtpValidity");
            this.dtpValidity.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpValidity.Name = "dtpValidity";
            // 
            // cmbAccount
            // 
            this.cmbAccount.AllowListUpdates = true;
            resources.ApplyResources(this.cmbAccount, "cmbAccount");
            this.cmbAccount.CreateVirtualClientForTypedAccount = false;
            this.cmbAccount.DefaultSelectedIndex = -1;
            this.cmbAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAccount.DropDownWidth = 290;
            this.cmbAccount.DuplicateOnAllExchangesForSingleTypedAccount = false;
            this.cmbAccount.Exchange = LorraLin.Fix.Exchange.NoExchange;
            this.cmbAccount.FirstItemIsAllItems = false;
            this.cmbAccount.FormattingEnabled = true;
            this.cmbAccount.HasBmf = true;
            this.cmbAccount.HasBvsp = true;
            this.cmbAccount.IsAllClientsSelected = false;
            this.cmbAccount.ListGroups = false;
            this.cmbAccount.Name = "cmbAccount";
            this.cmbAccount.ShowBlankClient = false;
            // 
            // lblAccount
            // 
            resources.ApplyResources(this.lblAccount, "lblAccount");
            this.lblAccount.Name = "lblAccount";
            // 
            // lblCashAmmount
            // 
            resources.ApplyResources(this.lblCashAmmount, "lblCashAmmount");
            this.lblCashAmmount.Name = "lblCashAmmount";
            // 
            // lblCurCashAmmount
            // 
            resources.ApplyResources(this.lblCurCashAmmount, "lblCurCashAmmount");
            this.lblCurCashAmmount.AutoEllipsis = true;
            this.tlpTextBoxes.SetColumnSpan(this.lblCurCashAmmount, 2);
            this.lblCurCashAmmount.ForeColor = System.Drawing.Color.DimGray;
            this.lblCurCashAmmount.Name = "lblCurCashAmmount";
            // 
            // txtCashAmmount
            // 
            resources.ApplyResources(this.txtCashAmmount, "txtCashAmmount");
            this.txtCashAmmount.Name = "txtCashAmmount";
            // 
            // lblCurValidity
            // 
            resources.ApplyResources(this.lblCurValidity, "lblCurValidity");
            this.lblCurValidity.AutoEllipsis = true;
            this.tlpTextBoxes.SetColumnSpan(this.lblCurValidity, 2);
            this.lblCurValidity.ForeColor = System.Drawing.Color.DimGray;
            this.lblCurValidity.Name = "lblCurValidity";
            // 
            // rbtValidToday
            // 
            resources.ApplyResources(this.rbtValidToday, "rbtValidToday");
            this.rbtValidToday.Checked = true;
            this.rbtValidToday.Name = "rbtValidToday";
            this.rbtValidToday.TabStop = true;
            this.rbtValidToday.UseVisualStyleBackColor = true;
            this.rbtValidToday.CheckedChanged += new System.EventHandler(this.rbtValidToday_CheckedChanged);
            // 
            // rbtUntilChanged
            // 
            resources.ApplyResources(this.rbtUntilChanged, "rbtUntilChanged");
            this.rbtUntilChanged.Name = "rbtUntilChanged";
            this.rbtUntilChanged.UseVisualStyleBackColor = true;
            this.rbtUntilChanged.CheckedChanged += new System.EventHandler(this.rbtUntilChanged_CheckedChanged);
            // 
            // rbtValidToDate
            // 
            resources.ApplyResources(this.rbtValidToDate, "rbtValidToDate");
            this.rbtValidToDate.Name = "rbtValidToDate";
            this.rbtValidToDate.UseVisualStyleBackColor = true;
            this.rbtValidToDate.CheckedChanged += new System.EventHandler(this.rbtValidToDate_CheckedChanged);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnChange
            // 
            resources.ApplyResources(this.btnChange, "btnChange");
            this.btnChange.Name = "btnChange";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnRefresh.Image = global::LorraLin.Interface.Core.Properties.Resources.refresh;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // flpBottom
            // 
            resources.ApplyResources(this.flpBottom, "flpBottom");
            this.flpBottom.BackColor = System.Drawing.SystemColors.Control;
            this.flpBottom.Controls.Add(this.btnClose);
            this.flpBottom.Controls.Add(this.btnChange);
            this.flpBottom.Controls.Add(this.btnRefresh);
            this.flpBottom.Name = "flpBottom";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // picMessage
            // 
            resources.ApplyResources(this.picMessage, "picMessage");
            this.picMessage.Name = "picMessage";
            this.picMessage.TabStop = false;
            // 
            // flpMessage
            // 
            resources.ApplyResources(this.flpMessage, "flpMessage");
            this.flpMessage.BackColor = System.Drawing.SystemColors.Info;
            this.flpMessage.Controls.Add(this.picMessage);
            this.flpMessage.Controls.Add(this.lblMessage);
            this.flpMessage.Name = "flpMessage";
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.Controls.Add(this.flpBottom, 0, 2);
            this.tlp.Controls.Add(this.flpMessage, 0, 1);
            this.tlp.Controls.Add(this.tlpTop, 0, 0);
            this.tlp.Name = "tlp";
            // 
            // tlpTop
            // 
            resources.ApplyResources(this.tlpTop, "tlpTop");
            this.tlpTop.Controls.Add(this.pic, 0, 0);
            this.tlpTop.Controls.Add(this.tlpTextBoxes, 1, 0);
            this.tlpTop.Name = "tlpTop";
            // 
            // pic
            // 
            resources.ApplyResources(this.pic, "pic");
            this.pic.Image = global::LorraLin.Interface.Core.Properties.Resources.RiskAllocatoin;
            this.pic.Name = "pic";
            this.pic.TabStop = false;
            // 
            // FrmRiskAllocation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FrmRiskAllocation";
            this.Activated += new System.EventHandler(this.FrmRiskAllocation_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmRiskAllocation_FormClosed);
            this.Load += new System.EventHandler(this.FrmRiskAllocation_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tlpTextBoxes.ResumeLayout(false);
            this.tlpTextBoxes.PerformLayout();
            this.flpBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMessage)).EndInit();
            this.flpMessage.ResumeLayout(false);
            this.flpMessage.PerformLayout();
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.tlpTop.ResumeLayout(false);
            this.tlpTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TableLayoutPanel tlpTextBoxes;
        private System.Windows.Forms.Label lblCurValidity;
        private System.Windows.Forms.DateTimePicker dtpValidity;
        private System.Windows.Forms.TextBox txtCashAmmount;
        private System.Windows.Forms.Label lblCashAmmount;
        private System.Windows.Forms.FlowLayoutPanel flpMessage;
        private System.Windows.Forms.PictureBox picMessage;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.FlowLayoutPanel flpBottom;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.TableLayoutPanel tlpTop;
        private System.Windows.Forms.PictureBox pic;
        private CmbClientAccount cmbAccount;
        private System.Windows.Forms.Label lblAccount;
        private System.Windows.Forms.RadioButton rbtValidToday;
        private System.Windows.Forms.RadioButton rbtUntilChanged;
        private System.Windows.Forms.RadioButton rbtValidToDate;
        private System.Windows.Forms.Label lblCurCashAmmount;
    }
}
