namespace LorraLin.Interface.Core
{
	partial class FrmConfigUpdate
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfigUpdate));
            this.label2 = new System.Windows.Forms.Label();
            this.txtUpdatePath = new System.Windows.Forms.TextBox();
            this.cmbAutoCheckInterval = new System.Windows.Forms.ComboBox();
            this.chkAutoCheckUpdates = new System.Windows.Forms.CheckBox();
            this.lblAutoCheckInterval = new System.Windows.Forms.Label();
            this.chkAutoInstall = new System.Windows.Forms.CheckBox();
            this.lblPathMessage = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.lblRestoreDefaults = new System.Windows.Forms.LinkLabel();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtUpdatePath
            // 
            resources.ApplyResources(this.txtUpdatePath, "txtUpdatePath");
            this.txtUpdatePath.Name = "txtUpdatePath";
            this.txtUpdatePath.TextChanged += new System.EventHandler(this.txtUpdatePath_TextChanged);
            // 
            // cmbAutoCheckInterval
            // 
            this.cmbAutoCheckInterval.FormattingEnabled = true;
            resources.ApplyResources(this.cmbAutoCheckInterval, "cmbAutoCheckInterval");
            this.cmbAutoCheckInterval.Name = "cmbAutoCheckInterval";
            this.cmbAutoCheckInterval.TextChanged += new System.EventHandler(this.cmbAutoCheckInterval_TextChanged);
            // 
            // chkAutoCheckUpdates
            // 
            resources.ApplyResources(this.chkAutoCheckUpdates, "chkAutoCheckUpdates");
            this.chkAutoCheckUpdates.Name = "chkAutoCheckUpdates";
            this.chkAutoCheckUpdates.UseVisualStyleBackColor = true;
            this.chkAutoCheckUpdates.CheckedChanged += new System.EventHandler(this.chkAutoCheckUpdates_CheckedChanged);
            // 
            // lblAutoCheckInterval
            // 
            resources.ApplyResources(this.lblAutoCheckInterval, "lblAutoCheckInterval");
            this.lblAutoCheckInterval.Name = "lblAutoCheckInterval";
            // 
            // chkAutoInstall
            // 
            resources.ApplyResources(this.chkAutoInstall, "chkAutoInstall");
            this.chkAutoInstall.Name = "chkAutoInstall";
            this.chkAutoInstall.UseVisualStyleBackColor = true;
            this.chkAutoInstall.CheckedChanged += new System.EventHandler(this.chkAutoInstall_CheckedChanged);
            // 
            // lblPathMessage
            // 
            resources.ApplyResources(this.lblPathMessage, "lblPathMessage");
            this.lblPathMessage.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lblPathMessage.Name = "lblPathMessage";
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Image = global::LorraLin.Interface.Core.Properties.Resources.button_ok;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblPathMessage, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnRefresh, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtUpdatePath, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblRestoreDefaults, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.chkAutoCheckUpdates, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.chkAutoInstall, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.cmbAutoCheckInterval, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblAutoCheckInterval, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // lblRestoreDefaults
            // 
            resources.ApplyResources(this.lblRestoreDefaults, "lblRestoreDefaults");
            this.lblRestoreDefaults.Name = "lblRestoreDefaults";
            this.lblRestoreDefaults.TabStop = true;
            this.lblRestoreDefaults.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblRestoreDefaults_LinkClicked);
            // 
            // FrmConfigUpdate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FrmConfigUpdate";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtUpdatePath;
        private System.Windows.Forms.ComboBox cmbAutoCheckInterval;
        private System.Windows.Forms.CheckBox chkAutoCheckUpdates;
        private System.Windows.Forms.Label lblAutoCheckInterval;
        private System.Windows.Forms.CheckBox chkAutoInstall;
        private System.Windows.Forms.Label lblPathMessage;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.LinkLabel lblRestoreDefaults;
    }
}
