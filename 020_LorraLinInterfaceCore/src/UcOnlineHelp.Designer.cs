namespace LorraLin.Interface.Core
{
    partial class UcOnlineHelp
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
            this.components = new System.ComponentModel.Container();
            this.picMessage = new System.Windows.Forms.PictureBox();
            this.rtbMessage = new System.Windows.Forms.RichTextBox();
            this.ctxContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tmTick = new System.Windows.Forms.Timer(this.components);
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.picMessage)).BeginInit();
            this.ctxContextMenu.SuspendLayout();
            this.tlp.SuspendLayout();
            this.SuspendLayout();
            // 
            // picMessage
            // 
            this.picMessage.Image = global::LorraLin.Interface.Core.Properties.Resources.question;
            this.picMessage.Location = new System.Drawing.Point(8, 8);
            this.picMessage.Margin = new System.Windows.Forms.Padding(8);
            this.picMessage.Name = "picMessage";
            this.picMessage.Size = new System.Drawing.Size(27, 25);
            this.picMessage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picMessage.TabIndex = 58;
            this.picMessage.TabStop = false;
            // 
            // rtbMessage
            // 
            this.rtbMessage.BackColor = System.Drawing.SystemColors.Info;
            this.rtbMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbMessage.ContextMenuStrip = this.ctxContextMenu;
            this.rtbMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbMessage.Location = new System.Drawing.Point(47, 4);
            this.rtbMessage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rtbMessage.Name = "rtbMessage";
            this.rtbMessage.ShortcutsEnabled = false;
            this.rtbMessage.Size = new System.Drawing.Size(377, 33);
            this.rtbMessage.TabIndex = 59;
            this.rtbMessage.Text = "";
            this.rtbMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rtbMessage_KeyDown);
            // 
            // ctxContextMenu
            // 
            this.ctxContextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiCopy});
            this.ctxContextMenu.Name = "ctxContextMenu";
            this.ctxContextMenu.Size = new System.Drawing.Size(127, 30);
            // 
            // tsiCopy
            // 
            this.tsiCopy.Image = global::LorraLin.Interface.Core.Properties.Resources.copy;
            this.tsiCopy.Name = "tsiCopy";
            this.tsiCopy.Size = new System.Drawing.Size(126, 26);
            this.tsiCopy.Text = "&Copiar";
            this.tsiCopy.Click += new System.EventHandler(this.tsiCopy_Click);
            // 
            // tmTick
            // 
            this.tmTick.Interval = 250;
            this.tmTick.Tick += new System.EventHandler(this.tmTick_Tick);
            // 
            // tlp
            // 
            this.tlp.ColumnCount = 2;
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp.Controls.Add(this.picMessage, 0, 0);
            this.tlp.Controls.Add(this.rtbMessage, 1, 0);
            this.tlp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp.Location = new System.Drawing.Point(0, 0);
            this.tlp.Name = "tlp";
            this.tlp.RowCount = 1;
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp.Size = new System.Drawing.Size(428, 41);
            this.tlp.TabIndex = 60;
            // 
            // UcOnlineHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.tlp);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "UcOnlineHelp";
            this.Size = new System.Drawing.Size(428, 41);
            this.VisibleChanged += new System.EventHandler(this.UcOnlineHelp_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.picMessage)).EndInit();
            this.ctxContextMenu.ResumeLayout(false);
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picMessage;
        private System.Windows.Forms.RichTextBox rtbMessage;
        private System.Windows.Forms.Timer tmTick;
        private System.Windows.Forms.ContextMenuStrip ctxContextMenu;
        private System.Windows.Forms.ToolStripMenuItem tsiCopy;
        private System.Windows.Forms.TableLayoutPanel tlp;
    }
}
