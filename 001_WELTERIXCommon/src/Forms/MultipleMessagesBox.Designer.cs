namespace WELTERIX.Common.Forms
{
    partial class MultipleMessagesBox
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleMessagesBox));
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lvMessages = new System.Windows.Forms.ListView();
            this.cmMessages = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuClearMessages = new System.Windows.Forms.ToolStripMenuItem();
            this.ilMessageIcons = new System.Windows.Forms.ImageList(this.components);
            this.btnOK = new System.Windows.Forms.Button();
            this.cbInactive = new System.Windows.Forms.CheckBox();
            this.timClose = new System.Windows.Forms.Timer(this.components);
            this.tlpMain.SuspendLayout();
            this.cmMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            resources.ApplyResources(this.tlpMain, "tlpMain");
            this.tlpMain.Controls.Add(this.lvMessages, 0, 0);
            this.tlpMain.Controls.Add(this.btnOK, 1, 1);
            this.tlpMain.Controls.Add(this.cbInactive, 2, 1);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.SetColumnSpan(this.lvMessages, 3);
            // 
            // lvMessages
            // 
            this.lvMessages.ContextMenuStrip = this.cmMessages;
            resources.ApplyResources(this.lvMessages, "lvMessages");
            this.lvMessages.FullRowSelect = true;
            this.lvMessages.GridLines = true;
            this.lvMessages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvMessages.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvMessages.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvMessages.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvMessages.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvMessages.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvMessages.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvMessages.Items5")))});
            this.lvMessages.MultiSelect = false;
            this.lvMessages.Name = "lvMessages";
            this.lvMessages.SmallImageList = this.ilMessageIcons;
            this.lvMessages.UseCompatibleStateImageBehavior = false;
            this.lvMessages.View = System.Windows.Forms.View.Details;
            this.lvMessages.SelectedIndexChanged += new System.EventHandler(this.lvMessages_SelectedIndexChanged);
            this.lvMessages.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvMessages_MouseDown);
            // 
            // cmMessages
            // 
            this.cmMessages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuClearMessages});
            this.cmMessages.Name = "cmMessages";
            resources.ApplyResources(this.cmMessages, "cmMessages");
            this.cmMessages.Opening += new System.ComponentModel.CancelEventHandler(this.cmMessages_Opening);
            // 
            // mnuClearMessages
            // 
            this.mnuClearMessages.Name = "mnuClearMessages";
            resources.ApplyResources(this.mnuClearMessages, "mnuClearMessages");
            this.mnuClearMessages.Click += new System.EventHandler(this.mnuClearMessages_Click);
            // 
            // ilMessageIcons
            // 
            this.ilMessageIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMessageIcons.ImageStream")));
            this.ilMessageIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilMessageIcons.Images.SetKeyName(0, "messagebox_info");
            this.ilMessageIcons.Images.SetKeyName(1, "messagebox_warning");
            this.ilMessageIcons.Images.SetKeyName(2, "messagebox_error");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbInactive
            // 
            resources.ApplyResources(this.cbInactive, "cbInactive");
            this.cbInactive.Name = "cbInactive";
            this.cbInactive.UseVisualStyleBackColor = true;
            // 
            // timClose
            // 
            this.timClose.Interval = 60000;
            this.timClose.Tick += new System.EventHandler(this.timClose_Tick);
            // 
            // MultipleMessagesBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultipleMessagesBox";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.MultipleMessagesBox_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MultipleMessagesBox_FormClosing);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.cmMessages.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListView lvMessages;
        private System.Windows.Forms.ImageList ilMessageIcons;
        private System.Windows.Forms.ContextMenuStrip cmMessages;
        private System.Windows.Forms.ToolStripMenuItem mnuClearMessages;
        private System.Windows.Forms.Timer timClose;
        private System.Windows.Forms.CheckBox cbInactive;
    }
}
