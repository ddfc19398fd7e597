namespace LorraLin.Interface.Core
{
	partial class FrmConfigOrders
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfigOrders));
			this.lblSendExcOrder = new System.Windows.Forms.Label();
			this.chkSendExcOrderToOms = new System.Windows.Forms.CheckBox();
			this.chkSendExcOrderToRobot = new System.Windows.Forms.CheckBox();
			this.rbtPreferExcOrderToOms = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.rbtPreferExcOrderToRobot = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.chkIntradayPositionReversionUseCounterPx = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lblSendExcOrder
			// 
			resources.ApplyResources(this.lblSendExcOrder, "lblSendExcOrder");
			this.lblSendExcOrder.Name = "lblSendExcOrder";
			// 
			// chkSendExcOrderToOms
			// 
			resources.ApplyResources(this.chkSendExcOrderToOms, "chkSendExcOrderToOms");
			this.chkSendExcOrderToOms.Name = "chkSendExcOrderToOms";
			this.chkSendExcOrderToOms.UseVisualStyleBackColor = true;
			this.chkSendExcOrderToOms.CheckedChanged += new System.EventHandler(this.chkSendExcOrderToOms_CheckedChanged);
			// 
			// chkSendExcOrderToRobot
			// 
			resources.ApplyResources(this.chkSendExcOrderToRobot, "chkSendExcOrderToRobot");
			this.chkSendExcOrderToRobot.Name = "chkSendExcOrderToRobot";
			this.chkSendExcOrderToRobot.UseVisualStyleBackColor = true;
			this.chkSendExcOrderToRobot.CheckedChanged += new System.EventHandler(this.chkSendExcOrderToRobot_CheckedChanged);
			// 
			// rbtPreferExcOrderToOms
			// 
			resources.ApplyResources(this.rbtPreferExcOrderToOms, "rbtPreferExcOrderToOms");
			this.rbtPreferExcOrderToOms.Name = "rbtPreferExcOrderToOms";
			this.rbtPreferExcOrderToOms.TabStop = true;
			this.rbtPreferExcOrderToOms.UseVisualStyleBackColor = true;
			this.rbtPreferExcOrderToOms.CheckedChanged += new System.EventHandler(this.rbtPreferExcOrderToOms_CheckedChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// rbtPreferExcOrderToRobot
			// 
			resources.ApplyResources(this.rbtPreferExcOrderToRobot, "rbtPreferExcOrderToRobot");
			this.rbtPreferExcOrderToRobot.Name = "rbtPreferExcOrderToRobot";
			this.rbtPreferExcOrderToRobot.TabStop = true;
			this.rbtPreferExcOrderToRobot.UseVisualStyleBackColor = true;
			this.rbtPreferExcOrderToRobot.CheckedChanged += new System.EventHandler(this.rbtPreferExcOrderToRobot_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// chkIntradayPositionReversionUseCounterPx
			// 
			resources.ApplyResources(this.chkIntradayPositionReversionUseCounterPx, "chkIntradayPositionReversionUseCounterPx");
			this.chkIntradayPositionReversionUseCounterPx.Name = "chkIntradayPositionReversionUseCounterPx";
			this.chkIntradayPositionReversionUseCounterPx.UseVisualStyleBackColor = true;
			this.chkIntradayPositionReversionUseCounterPx.CheckedChanged += new System.EventHandler(this.chkIntradayPositionReversionUseCounterPx_CheckedChanged);
			// 
			// FrmConfigOrders
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.rbtPreferExcOrderToRobot);
			this.Controls.Add(this.rbtPreferExcOrderToOms);
			this.Controls.Add(this.chkSendExcOrderToRobot);
			this.Controls.Add(this.chkIntradayPositionReversionUseCounterPx);
			this.Controls.Add(this.chkSendExcOrderToOms);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblSendExcOrder);
			this.Name = "FrmConfigOrders";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lblSendExcOrder;
		private System.Windows.Forms.CheckBox chkSendExcOrderToOms;
		private System.Windows.Forms.CheckBox chkSendExcOrderToRobot;
		private System.Windows.Forms.RadioButton rbtPreferExcOrderToOms;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton rbtPreferExcOrderToRobot;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkIntradayPositionReversionUseCounterPx;
	}
}
