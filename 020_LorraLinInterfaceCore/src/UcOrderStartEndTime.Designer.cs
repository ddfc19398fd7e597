namespace LorraLin.Interface.Core
{
    partial class UcOrderStartEndTime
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcOrderStartEndTime));
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.chkStartTime = new System.Windows.Forms.CheckBox();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.lblSuspendTime = new System.Windows.Forms.Label();
            this.dtpSuspendTime = new System.Windows.Forms.DateTimePicker();
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.chkEndDate = new System.Windows.Forms.CheckBox();
            this.tlp.SuspendLayout();
            this.SuspendLayout();
            // 
            // dtpStartTime
            // 
            resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            // 
            // chkStartTime
            // 
            resources.ApplyResources(this.chkStartTime, "chkStartTime");
            this.chkStartTime.AutoEllipsis = true;
            this.chkStartTime.BackColor = System.Drawing.Color.Transparent;
            this.chkStartTime.Name = "chkStartTime";
            this.chkStartTime.UseVisualStyleBackColor = false;
            // 
            // dtpEndTime
            // 
            resources.ApplyResources(this.dtpEndTime, "dtpEndTime");
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.ShowUpDown = true;
            // 
            // lblEndTime
            // 
            resources.ApplyResources(this.lblEndTime, "lblEndTime");
            this.lblEndTime.AutoEllipsis = true;
            this.lblEndTime.BackColor = System.Drawing.Color.Transparent;
            this.lblEndTime.Name = "lblEndTime";
            // 
            // lblSuspendTime
            // 
            this.lblSuspendTime.AutoEllipsis = true;
            this.lblSuspendTime.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblSuspendTime, "lblSuspendTime");
            this.lblSuspendTime.Name = "lblSuspendTime";
            // 
            // dtpSuspendTime
            // 
            resources.ApplyResources(this.dtpSuspendTime, "dtpSuspendTime");
            this.dtpSuspendTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpSuspendTime.Name = "dtpSuspendTime";
            this.dtpSuspendTime.ShowUpDown = true;
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.Controls.Add(this.dtpEndDate, 0, 7);
            this.tlp.Controls.Add(this.lblSuspendTime, 0, 2);
            this.tlp.Controls.Add(this.dtpStartTime, 0, 1);
            this.tlp.Controls.Add(this.dtpSuspendTime, 0, 3);
            this.tlp.Controls.Add(this.lblEndTime, 0, 4);
            this.tlp.Controls.Add(this.dtpEndTime, 0, 5);
            this.tlp.Controls.Add(this.chkStartTime, 0, 0);
            this.tlp.Controls.Add(this.chkEndDate, 0, 6);
            this.tlp.Name = "tlp";
            // 
            // dtpEndDate
            // 
            resources.ApplyResources(this.dtpEndDate, "dtpEndDate");
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Name = "dtpEndDate";
            // 
            // chkEndDate
            // 
            this.chkEndDate.AutoEllipsis = true;
            resources.ApplyResources(this.chkEndDate, "chkEndDate");
            this.chkEndDate.Name = "chkEndDate";
            this.chkEndDate.UseVisualStyleBackColor = true;
            // 
            // UcOrderStartEndTime
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlp);
            this.Name = "UcOrderStartEndTime";
            this.Validating += new System.ComponentModel.CancelEventHandler(this.UcOrderStartEndTime_Validating);
            this.tlp.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.CheckBox chkStartTime;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.Label lblEndTime;
        private System.Windows.Forms.Label lblSuspendTime;
        private System.Windows.Forms.DateTimePicker dtpSuspendTime;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.CheckBox chkEndDate;
        private System.Windows.Forms.DateTimePicker dtpEndDate;
    }
}
