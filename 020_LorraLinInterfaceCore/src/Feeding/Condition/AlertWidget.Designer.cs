namespace LorraLin.Interface.Core.Feeding.Condition
{
    partial class AlertWidget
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertWidget));
            this.label1 = new System.Windows.Forms.Label();
            this.chkShowMiniLog = new System.Windows.Forms.CheckBox();
            this.chkShowMessageBox = new System.Windows.Forms.CheckBox();
            this.chkPlaySound = new System.Windows.Forms.CheckBox();
            this.btnSoundBrowse = new System.Windows.Forms.Button();
            this.cmbSoundPath = new System.Windows.Forms.ComboBox();
            this.btnSoundTest = new System.Windows.Forms.Button();
            this.cmbMsg = new System.Windows.Forms.ComboBox();
            this.btnTestAlertBox = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkShowMiniLog
            // 
            resources.ApplyResources(this.chkShowMiniLog, "chkShowMiniLog");
            this.chkShowMiniLog.AutoEllipsis = true;
            this.chkShowMiniLog.Name = "chkShowMiniLog";
            this.chkShowMiniLog.UseVisualStyleBackColor = true;
            this.chkShowMiniLog.CheckedChanged += new System.EventHandler(this.chkShowMiniLog_CheckedChanged);
            // 
            // chkShowMessageBox
            // 
            resources.ApplyResources(this.chkShowMessageBox, "chkShowMessageBox");
            this.chkShowMessageBox.AutoEllipsis = true;
            this.chkShowMessageBox.Name = "chkShowMessageBox";
            this.chkShowMessageBox.UseVisualStyleBackColor = true;
            this.chkShowMessageBox.CheckedChanged += new System.EventHandler(this.chkShowMessageBox_CheckedChanged);
            // 
            // chkPlaySound
            // 
            resources.ApplyResources(this.chkPlaySound, "chkPlaySound");
            this.chkPlaySound.AutoEllipsis = true;
            this.chkPlaySound.Name = "chkPlaySound";
            this.chkPlaySound.UseVisualStyleBackColor = true;
            this.chkPlaySound.CheckedChanged += new System.EventHandler(this.chkPlaySound_CheckedChanged);
            // 
            // btnSoundBrowse
            // 
            resources.ApplyResources(this.btnSoundBrowse, "btnSoundBrowse");
            this.btnSoundBrowse.Name = "btnSoundBrowse";
            this.btnSoundBrowse.UseVisualStyleBackColor = true;
            this.btnSoundBrowse.Click += new System.EventHandler(this.btnSoundBrowse_Click);
            // 
            // cmbSoundPath
            // 
            resources.ApplyResources(this.cmbSoundPath, "cmbSoundPath");
            this.cmbSoundPath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSoundPath.FormattingEnabled = true;
            this.cmbSoundPath.Name = "cmbSoundPath";
            this.cmbSoundPath.TextChanged += new System.EventHandler(this.cmbSoundPath_TextChanged);
            // 
            // btnSoundTest
            // 
            resources.ApplyResources(this.btnSoundTest, "btnSoundTest");
            this.btnSoundTest.Image = global::LorraLin.Interface.Core.Properties.Resources.play_sound_button;
            this.btnSoundTest.Name = "btnSoundTest";
            this.btnSoundTest.UseVisualStyleBackColor = true;
            this.btnSoundTest.Click += new System.EventHandler(this.btnSoundTest_Click);
            // 
            // cmbMsg
            // 
            resources.ApplyResources(this.cmbMsg, "cmbMsg");
            this.cmbMsg.FormattingEnabled = true;
            this.cmbMsg.Name = "cmbMsg";
            this.cmbMsg.SelectedIndexChanged += new System.EventHandler(this.cmbMsg_SelectedIndexChanged);
            this.cmbMsg.TextChanged += new System.EventHandler(this.cmbMsg_TextChanged);
            // 
            // btnTestAlertBox
            // 
            resources.ApplyResources(this.btnTestAlertBox, "btnTestAlertBox");
            this.btnTestAlertBox.Name = "btnTestAlertBox";
            this.btnTestAlertBox.UseVisualStyleBackColor = true;
            this.btnTestAlertBox.Click += new System.EventHandler(this.btnTestAlertBox_Click);
            // 
            // AlertWidget
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTestAlertBox);
            this.Controls.Add(this.cmbMsg);
            this.Controls.Add(this.btnSoundBrowse);
            this.Controls.Add(this.cmbSoundPath);
            this.Controls.Add(this.btnSoundTest);
            this.Controls.Add(this.chkPlaySound);
            this.Controls.Add(this.chkShowMessageBox);
            this.Controls.Add(this.chkShowMiniLog);
            this.Controls.Add(this.label1);
            this.MinimumSize = new System.Drawing.Size(337, 105);
            this.Name = "AlertWidget";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkShowMiniLog;
        private System.Windows.Forms.CheckBox chkShowMessageBox;
        private System.Windows.Forms.CheckBox chkPlaySound;
        private System.Windows.Forms.Button btnSoundBrowse;
        private System.Windows.Forms.ComboBox cmbSoundPath;
        private System.Windows.Forms.Button btnSoundTest;
        private System.Windows.Forms.ComboBox cmbMsg;
        private System.Windows.Forms.Button btnTestAlertBox;
    }
}
