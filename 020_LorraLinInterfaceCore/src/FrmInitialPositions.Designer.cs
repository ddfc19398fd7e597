namespace LorraLin.Interface.Core
{
    partial class FrmInitialPositions
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pic;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox chkRobotOrders;
        private System.Windows.Forms.CheckBox chkOrders;
        private System.Windows.Forms.CheckBox chkReports;
        private System.Windows.Forms.CheckBox chkAuctionList;
        private System.Windows.Forms.RadioButton rbtMainAbove;
        private System.Windows.Forms.RadioButton rbtMainLeft;
        private System.Windows.Forms.RadioButton rbtMainNone;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblQuotes;
        private System.Windows.Forms.FlowLayoutPanel flpQuotes;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox chkQuotes;
        private System.Windows.Forms.CheckBox chkBooks;
        private System.Windows.Forms.CheckBox chkTrades;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmInitialPositions));
            this.pic = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkRobotOrders = new System.Windows.Forms.CheckBox();
            this.chkOrders = new System.Windows.Forms.CheckBox();
            this.chkReports = new System.Windows.Forms.CheckBox();
            this.chkAuctionList = new System.Windows.Forms.CheckBox();
            this.rbtMainAbove = new System.Windows.Forms.RadioButton();
            this.rbtMainLeft = new System.Windows.Forms.RadioButton();
            this.rbtMainNone = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.lblQuotes = new System.Windows.Forms.Label();
            this.flpQuotes = new System.Windows.Forms.FlowLayoutPanel();
            this.chkQuotes = new System.Windows.Forms.CheckBox();
            this.chkTrades = new System.Windows.Forms.CheckBox();
            this.chkBooks = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnClose = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.flpQuotes.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pic
            // 
            this.pic.Image = global::LorraLin.Interface.Core.Properties.Resources.monitor;
            resources.ApplyResources(this.pic, "pic");
            this.pic.Name = "pic";
            this.pic.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.chkRobotOrders);
            this.flowLayoutPanel1.Controls.Add(this.chkOrders);
            this.flowLayoutPanel1.Controls.Add(this.chkReports);
            this.flowLayoutPanel1.Controls.Add(this.chkAuctionList);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // chkRobotOrders
            // 
            resources.ApplyResources(this.chkRobotOrders, "chkRobotOrders");
            this.chkRobotOrders.Checked = true;
            this.chkRobotOrders.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRobotOrders.Name = "chkRobotOrders";
            this.chkRobotOrders.UseVisualStyleBackColor = true;
            // 
            // chkOrders
            // 
            resources.ApplyResources(this.chkOrders, "chkOrders");
            this.chkOrders.Checked = true;
            this.chkOrders.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOrders.Name = "chkOrders";
            this.chkOrders.UseVisualStyleBackColor = true;
            // 
            // chkReports
            // 
            resources.ApplyResources(this.chkReports, "chkReports");
            this.chkReports.Checked = true;
            this.chkReports.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkReports.Name = "chkReports";
            this.chkReports.UseVisualStyleBackColor = true;
            // 
            // chkAuctionList
            // 
            resources.ApplyResources(this.chkAuctionList, "chkAuctionList");
            this.chkAuctionList.Name = "chkAuctionList";
            this.chkAuctionList.UseVisualStyleBackColor = true;
            // 
            // rbtMainAbove
            // 
            resources.ApplyResources(this.rbtMainAbove, "rbtMainAbove");
            this.rbtMainAbove.Name = "rbtMainAbove";
            this.rbtMainAbove.UseVisualStyleBackColor = true;
            this.rbtMainAbove.CheckedChanged += new System.EventHandler(this.rbtMainAbove_CheckedChanged);
            this.rbtMainAbove.MouseEnter += new System.EventHandler(this.rbtMainAbove_MouseEnter);
            this.rbtMainAbove.MouseLeave += new System.EventHandler(this.rbtMainAbove_MouseLeave);
            // 
            // rbtMainLeft
            // 
            resources.ApplyResources(this.rbtMainLeft, "rbtMainLeft");
            this.rbtMainLeft.Name = "rbtMainLeft";
            this.rbtMainLeft.UseVisualStyleBackColor = true;
            this.rbtMainLeft.CheckedChanged += new System.EventHandler(this.rbtMainLeft_CheckedChanged);
            this.rbtMainLeft.MouseEnter += new System.EventHandler(this.rbtMainLeft_MouseEnter);
            this.rbtMainLeft.MouseLeave += new System.EventHandler(this.rbtMainLeft_MouseLeave);
            // 
            // rbtMainNone
            // 
            resources.ApplyResources(this.rbtMainNone, "rbtMainNone");
            this.rbtMainNone.Checked = true;
            this.rbtMainNone.Name = "rbtMainNone";
            this.rbtMainNone.TabStop = true;
            this.rbtMainNone.UseVisualStyleBackColor = true;
            this.rbtMainNone.CheckedChanged += new System.EventHandler(this.rbtMainNone_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblQuotes
            // 
            resources.ApplyResources(this.lblQuotes, "lblQuotes");
            this.lblQuotes.Name = "lblQuotes";
            // 
            // flpQuotes
            // 
            this.flpQuotes.Controls.Add(this.chkQuotes);
            this.flpQuotes.Controls.Add(this.chkTrades);
            this.flpQuotes.Controls.Add(this.chkBooks);
            resources.ApplyResources(this.flpQuotes, "flpQuotes");
            this.flpQuotes.Name = "flpQuotes";
            // 
            // chkQuotes
            // 
            resources.ApplyResources(this.chkQuotes, "chkQuotes");
            this.chkQuotes.Checked = true;
            this.chkQuotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkQuotes.Name = "chkQuotes";
            this.chkQuotes.UseVisualStyleBackColor = true;
            // 
            // chkTrades
            // 
            resources.ApplyResources(this.chkTrades, "chkTrades");
            this.chkTrades.Checked = true;
            this.chkTrades.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTrades.Name = "chkTrades";
            this.chkTrades.UseVisualStyleBackColor = true;
            // 
            // chkBooks
            // 
            resources.ApplyResources(this.chkBooks, "chkBooks");
            this.chkBooks.Checked = true;
            this.chkBooks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBooks.Name = "chkBooks";
            this.chkBooks.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnClose
            // 
            this.btnClose.Image = global::LorraLin.Interface.Core.Properties.Resources.close;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.flpQuotes, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblQuotes, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // FrmInitialPositions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.rbtMainNone);
            this.Controls.Add(this.rbtMainLeft);
            this.Controls.Add(this.rbtMainAbove);
            this.Controls.Add(this.pic);
            this.Name = "FrmInitialPositions";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmInitialPositions_FormClosed);
            this.Load += new System.EventHandler(this.FrmInitialPositions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flpQuotes.ResumeLayout(false);
            this.flpQuotes.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
