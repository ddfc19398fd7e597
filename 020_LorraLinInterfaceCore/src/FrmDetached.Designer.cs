using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core;

partial class FrmDetached
{
    private IContainer components;
    private TableLayoutPanel tlpDetached;
    private Panel pnlContainer;
    private TableLayoutPanel tlpInfo;
    private Button btnMinimize;
    private Button btnAttach;
    private FlowLayoutPanel flpTitle;
    private PictureBox picRobot;
    private Label lblTitle;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmDetached));
        this.tlpDetached = new TableLayoutPanel();
        this.pnlContainer = new Panel();
        this.tlpInfo = new TableLayoutPanel();
        this.btnMinimize = new Button();
        this.btnAttach = new Button();
        this.flpTitle = new FlowLayoutPanel();
        this.picRobot = new PictureBox();
        this.lblTitle = new Label();
        this.tlpDetached.SuspendLayout();
        this.tlpInfo.SuspendLayout();
        this.flpTitle.SuspendLayout();
        ((ISupportInitialize)this.picRobot).BeginInit();
        this.SuspendLayout();
        // 
        // tlpDetached
        // 
        this.tlpDetached.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.tlpDetached.BackColor = Color.White;
        this.tlpDetached.ColumnCount = 1;
        this.tlpDetached.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.tlpDetached.Controls.Add(this.pnlContainer, 0, 1);
        this.tlpDetached.Controls.Add(this.tlpInfo, 0, 0);
        this.tlpDetached.Location = new Point(1, 1);
        this.tlpDetached.Margin = new Padding(5, 5, 8, 8);
        this.tlpDetached.Name = "tlpDetached";
        this.tlpDetached.RowCount = 2;
        this.tlpDetached.RowStyles.Add(new RowStyle());
        this.tlpDetached.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.tlpDetached.Size = new Size(814, 445);
        this.tlpDetached.TabIndex = 1;
        // 
        // pnlContainer
        // 
        this.pnlContainer.AutoSize = true;
        this.pnlContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.pnlContainer.BackColor = Color.White;
        this.pnlContainer.Dock = DockStyle.Fill;
        this.pnlContainer.ForeColor = Color.Black;
        this.pnlContainer.Location = new Point(2, 32);
        this.pnlContainer.Margin = new Padding(2, 0, 2, 2);
        this.pnlContainer.Name = "pnlContainer";
        this.pnlContainer.Size = new Size(810, 411);
        this.pnlContainer.TabIndex = 20;
        // 
        // tlpInfo
        // 
        this.tlpInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.tlpInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.tlpInfo.BackColor = Color.White;
        this.tlpInfo.ColumnCount = 4;
        this.tlpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 90.36827F));
        this.tlpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 9.631728F));
        this.tlpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 61F));
        this.tlpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 66F));
        this.tlpInfo.Controls.Add(this.btnMinimize, 2, 0);
        this.tlpInfo.Controls.Add(this.btnAttach, 1, 0);
        this.tlpInfo.Controls.Add(this.flpTitle, 0, 0);
        this.tlpInfo.Location = new Point(2, 2);
        this.tlpInfo.Margin = new Padding(2, 2, 2, 0);
        this.tlpInfo.MinimumSize = new Size(0, 18);
        this.tlpInfo.Name = "tlpInfo";
        this.tlpInfo.RowCount = 1;
        this.tlpInfo.RowStyles.Add(new RowStyle());
        this.tlpInfo.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
        this.tlpInfo.Size = new Size(810, 30);
        this.tlpInfo.TabIndex = 19;
        this.tlpInfo.MouseDown += new MouseEventHandler(this.tlpInfo_MouseDown);
        // 
        // btnMinimize
        // 
        this.btnMinimize.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.btnMinimize.BackgroundImageLayout = ImageLayout.None;
        this.btnMinimize.FlatAppearance.BorderSize = 0;
        this.btnMinimize.FlatAppearance.MouseDownBackColor = Color.FromArgb(224, 224, 224);
        this.btnMinimize.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 224, 224);
        this.btnMinimize.FlatStyle = FlatStyle.Flat;
        this.btnMinimize.ForeColor = Color.White;
        this.btnMinimize.Image = Resources.minimize_button;
        this.btnMinimize.Location = new Point(688, 3);
        this.btnMinimize.Name = "btnMinimize";
        this.btnMinimize.Size = new Size(52, 32);
        this.btnMinimize.TabIndex = 1;
        this.btnMinimize.UseVisualStyleBackColor = true;
        this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
        // 
        // btnAttach
        // 
        this.btnAttach.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.btnAttach.BackgroundImageLayout = ImageLayout.None;
        this.btnAttach.FlatAppearance.BorderSize = 0;
        this.btnAttach.FlatAppearance.MouseDownBackColor = Color.FromArgb(224, 224, 224);
        this.btnAttach.FlatAppearance.MouseOverBackColor = Color.FromArgb(224, 224, 224);
        this.btnAttach.FlatStyle = FlatStyle.Flat;
        this.btnAttach.ForeColor = Color.White;
        this.btnAttach.Image = Resources.attach_icon_21;
        this.btnAttach.Location = new Point(627, 3);
        this.btnAttach.Name = "btnAttach";
        this.btnAttach.Size = new Size(52, 32);
        this.btnAttach.TabIndex = 0;
        this.btnAttach.UseVisualStyleBackColor = true;
        this.btnAttach.Click += new System.EventHandler(this.btnAttach_Click);
        // 
        // flpTitle
        // 
        this.flpTitle.Controls.Add(this.picRobot);
        this.flpTitle.Controls.Add(this.lblTitle);
        this.flpTitle.Location = new Point(3, 7);
        this.flpTitle.Margin = new Padding(3, 7, 3, 3);
        this.flpTitle.Name = "flpTitle";
        this.flpTitle.Size = new Size(124, 19);
        this.flpTitle.TabIndex = 19;
        // 
        // picRobot
        // 
        this.picRobot.Image = Resources.robo_icone_16;
        this.picRobot.ImeMode = ImeMode.NoControl;
        this.picRobot.Location = new Point(3, 2);
        this.picRobot.Margin = new Padding(3, 2, 2, 3);
        this.picRobot.Name = "picRobot";
        this.picRobot.Size = new Size(16, 16);
        this.picRobot.SizeMode = PictureBoxSizeMode.AutoSize;
        this.picRobot.TabIndex = 21;
        this.picRobot.TabStop = false;
        // 
        // lblTitle
        // 
        this.lblTitle.AutoSize = true;
        this.lblTitle.Location = new Point(24, 3);
        this.lblTitle.Margin = new Padding(3, 3, 3, 0);
        this.lblTitle.Name = "lblTitle";
        this.lblTitle.Size = new Size(23, 13);
        this.lblTitle.TabIndex = 22;
        this.lblTitle.Text = "title";
        // 
        // FrmDetached
        // 
        this.AutoScaleMode = AutoScaleMode.Inherit;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.BackColor = SystemColors.ActiveCaption;
        this.ClientSize = new Size(816, 447);
        this.ControlBox = false;
        this.Controls.Add(this.tlpDetached);
        this.DoubleBuffered = true;
        this.FormBorderStyle = FormBorderStyle.None;
        this.Icon = (Icon)resources.GetObject("$this.Icon");
        this.MinimumSize = new Size(400, 400);
        this.Name = "FrmDetached";
        this.Padding = new Padding(6, 6, 6, 9);
        this.FormClosed += new FormClosedEventHandler(this.FrmDetached_FormClosed);
        this.Resize += new System.EventHandler(this.FrmDetached_Resize);
        this.tlpDetached.ResumeLayout(false);
        this.tlpDetached.PerformLayout();
        this.tlpInfo.ResumeLayout(false);
        this.flpTitle.ResumeLayout(false);
        this.flpTitle.PerformLayout();
        ((ISupportInitialize)this.picRobot).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
