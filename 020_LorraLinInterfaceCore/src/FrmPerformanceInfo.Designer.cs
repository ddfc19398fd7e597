namespace LorraLin.Interface.Core
{
    partial class FrmPerformanceInfo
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPerformanceInfo));
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnCollect = new System.Windows.Forms.Button();
            this.nudCollectCount = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.nudCollectInterval = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.tlpBottom = new System.Windows.Forms.TableLayoutPanel();
            this.lblRuntime = new System.Windows.Forms.Label();
            this.lblProgressInfo = new System.Windows.Forms.Label();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlInfo = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.nudCollectCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCollectInterval)).BeginInit();
            this.tlpBottom.SuspendLayout();
            this.tlp.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtInfo
            // 
            resources.ApplyResources(this.txtInfo, "txtInfo");
            this.txtInfo.Name = "txtInfo";
            // 
            // btnCopy
            // 
            resources.ApplyResources(this.btnCopy, "btnCopy");
            this.btnCopy.Image = global::LorraLin.Interface.Core.Properties.Resources.copy;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnCollect
            // 
            resources.ApplyResources(this.btnCollect, "btnCollect");
            this.btnCollect.Image = global::LorraLin.Interface.Core.Properties.Resources.copy;
            this.btnCollect.Name = "btnCollect";
            this.btnCollect.UseVisualStyleBackColor = true;
            this.btnCollect.Click += new System.EventHandler(this.btnCollect_Click);
            // 
            // nudCollectCount
            // 
            resources.ApplyResources(this.nudCollectCount, "nudCollectCount");
            this.nudCollectCount.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudCollectCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCollectCount.Name = "nudCollectCount";
            this.nudCollectCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCollectCount.ValueChanged += new System.EventHandler(this.nudCollectCount_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::LorraLin.Interface.Core.Properties.Resources.tool_screwdriver_wrench;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // nudCollectInterval
            // 
            resources.ApplyResources(this.nudCollectInterval, "nudCollectInterval");
            this.nudCollectInterval.DecimalPlaces = 2;
            this.nudCollectInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudCollectInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudCollectInterval.Name = "nudCollectInterval";
            this.nudCollectInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudCollectInterval.ValueChanged += new System.EventHandler(this.nudCollectInterval_ValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tlpBottom
            // 
            resources.ApplyResources(this.tlpBottom, "tlpBottom");
            this.tlpBottom.BackColor = System.Drawing.SystemColors.Control;
            this.tlpBottom.Controls.Add(this.nudCollectInterval, 5, 0);
            this.tlpBottom.Controls.Add(this.label2, 4, 0);
            this.tlpBottom.Controls.Add(this.nudCollectCount, 3, 0);
            this.tlpBottom.Controls.Add(this.label1, 2, 0);
            this.tlpBottom.Controls.Add(this.btnCopy, 1, 0);
            this.tlpBottom.Controls.Add(this.btnCollect, 0, 0);
            this.tlpBottom.Controls.Add(this.lblRuntime, 6, 0);
            this.tlpBottom.Name = "tlpBottom";
            // 
            // lblRuntime
            // 
            resources.ApplyResources(this.lblRuntime, "lblRuntime");
            this.lblRuntime.AutoEllipsis = true;
            this.lblRuntime.ForeColor = System.Drawing.Color.Gray;
            this.lblRuntime.Name = "lblRuntime";
            // 
            // lblProgressInfo
            // 
            resources.ApplyResources(this.lblProgressInfo, "lblProgressInfo");
            this.lblProgressInfo.BackColor = System.Drawing.SystemColors.Control;
            this.lblProgressInfo.Name = "lblProgressInfo";
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.Controls.Add(this.label3, 0, 1);
            this.tlp.Controls.Add(this.pnlInfo, 1, 0);
            this.tlp.Controls.Add(this.pictureBox1, 0, 0);
            this.tlp.Controls.Add(this.tlpBottom, 1, 1);
            this.tlp.Name = "tlp";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.SystemColors.Control;
            this.label3.Name = "label3";
            // 
            // pnlInfo
            // 
            resources.ApplyResources(this.pnlInfo, "pnlInfo");
            this.pnlInfo.Controls.Add(this.lblProgressInfo);
            this.pnlInfo.Controls.Add(this.txtInfo);
            this.pnlInfo.Name = "pnlInfo";
            // 
            // FrmPerformanceInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlp);
            this.Name = "FrmPerformanceInfo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmPerformanceInfo_FormClosed);
            this.Load += new System.EventHandler(this.FrmPerformanceInfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudCollectCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCollectInterval)).EndInit();
            this.tlpBottom.ResumeLayout(false);
            this.tlpBottom.PerformLayout();
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox    txtInfo;
        private System.Windows.Forms.Button     btnCopy;
        private System.Windows.Forms.Button     btnCollect;
        private System.Windows.Forms.NumericUpDown     nudCollectCount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudCollectInterval;
        private System.Windows.Forms.TableLayoutPanel tlpBottom;
        private System.Windows.Forms.Label lblProgressInfo;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.Label lblRuntime;
    }
}
