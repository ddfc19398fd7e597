namespace LorraLin.Interface.Core.UiControls
{
    partial class UcQuickOrderShortcut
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpShortcuts = new System.Windows.Forms.TableLayoutPanel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnMoveRight = new System.Windows.Forms.Button();
            this.ctxBtnOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiBtnRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsiMoveBackward = new System.Windows.Forms.ToolStripMenuItem();
            this.tsiMoveForward = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMoveLeft = new System.Windows.Forms.Button();
            this.tmAnimation = new System.Windows.Forms.Timer(this.components);
            this.tlp = new System.Windows.Forms.TableLayoutPanel();
            this.pnl = new System.Windows.Forms.Panel();
            this.ctxBtnOptions.SuspendLayout();
            this.tlp.SuspendLayout();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpShortcuts
            // 
            this.tlpShortcuts.AutoSize = true;
            this.tlpShortcuts.ColumnCount = 1;
            this.tlpShortcuts.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpShortcuts.Location = new System.Drawing.Point(0, 0);
            this.tlpShortcuts.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tlpShortcuts.MinimumSize = new System.Drawing.Size(150, 37);
            this.tlpShortcuts.Name = "tlpShortcuts";
            this.tlpShortcuts.RowCount = 2;
            this.tlpShortcuts.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpShortcuts.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpShortcuts.Size = new System.Drawing.Size(150, 60);
            this.tlpShortcuts.TabIndex = 0;
            this.tlpShortcuts.Resize += new System.EventHandler(this.tlp_Resize);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.ForeColor = System.Drawing.Color.Gray;
            this.btnAdd.Image = global::LorraLin.Interface.Core.Properties.Resources.add_blue;
            this.btnAdd.Location = new System.Drawing.Point(1, 0);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(24, 54);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "L";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnAdd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnAdd_MouseDown);
            // 
            // btnMoveRight
            // 
            this.btnMoveRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoveRight.Image = global::LorraLin.Interface.Core.Properties.Resources.arrow_right;
            this.btnMoveRight.Location = new System.Drawing.Point(270, 0);
            this.btnMoveRight.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnMoveRight.Name = "btnMoveRight";
            this.btnMoveRight.Size = new System.Drawing.Size(11, 54);
            this.btnMoveRight.TabIndex = 1;
            this.btnMoveRight.UseVisualStyleBackColor = true;
            this.btnMoveRight.Visible = false;
            this.btnMoveRight.Click += new System.EventHandler(this.btnMoveRight_Click);
            // 
            // ctxBtnOptions
            // 
            this.ctxBtnOptions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctxBtnOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiBtnRemove,
            this.toolStripMenuItem1,
            this.tsiMoveBackward,
            this.tsiMoveForward});
            this.ctxBtnOptions.Name = "ctxBtnOptions";
            this.ctxBtnOptions.Size = new System.Drawing.Size(169, 76);
            // 
            // tsiBtnRemove
            // 
            this.tsiBtnRemove.Name = "tsiBtnRemove";
            this.tsiBtnRemove.Size = new System.Drawing.Size(168, 22);
            this.tsiBtnRemove.Text = "&Remover";
            this.tsiBtnRemove.Click += new System.EventHandler(this.tsiBtnRemove_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(165, 6);
            // 
            // tsiMoveBackward
            // 
            this.tsiMoveBackward.Name = "tsiMoveBackward";
            this.tsiMoveBackward.Size = new System.Drawing.Size(168, 22);
            this.tsiMoveBackward.Text = "&Mover para trás";
            this.tsiMoveBackward.Click += new System.EventHandler(this.tsiMoveBackward_Click);
            // 
            // tsiMoveForward
            // 
            this.tsiMoveForward.Name = "tsiMoveForward";
            this.tsiMoveForward.Size = new System.Drawing.Size(168, 22);
            this.tsiMoveForward.Text = "&Mover para frente";
            this.tsiMoveForward.Click += new System.EventHandler(this.tsiMoveForward_Click);
            // 
            // btnMoveLeft
            // 
            this.btnMoveLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.btnMoveLeft.Image = global::LorraLin.Interface.Core.Properties.Resources.arrow_left;
            this.btnMoveLeft.Location = new System.Drawing.Point(31, 0);
            this.btnMoveLeft.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnMoveLeft.Name = "btnMoveLeft";
            this.btnMoveLeft.Size = new System.Drawing.Size(11, 54);
            this.btnMoveLeft.TabIndex = 1;
            this.btnMoveLeft.UseVisualStyleBackColor = true;
            this.btnMoveLeft.Visible = false;
            this.btnMoveLeft.Click += new System.EventHandler(this.btnMoveLeft_Click);
            // 
            // tmAnimation
            // 
            this.tmAnimation.Interval = 10;
            this.tmAnimation.Tick += new System.EventHandler(this.tmAnimation_Tick);
            // 
            // tlp
            // 
            this.tlp.ColumnCount = 4;
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp.Controls.Add(this.btnMoveLeft, 1, 0);
            this.tlp.Controls.Add(this.btnMoveRight, 3, 0);
            this.tlp.Controls.Add(this.btnAdd, 0, 0);
            this.tlp.Controls.Add(this.pnl, 2, 0);
            this.tlp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp.Location = new System.Drawing.Point(0, 0);
            this.tlp.Margin = new System.Windows.Forms.Padding(0);
            this.tlp.Name = "tlp";
            this.tlp.RowCount = 1;
            this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp.Size = new System.Drawing.Size(284, 54);
            this.tlp.TabIndex = 2;
            // 
            // pnl
            // 
            this.pnl.Controls.Add(this.tlpShortcuts);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl.Location = new System.Drawing.Point(45, 0);
            this.pnl.Margin = new System.Windows.Forms.Padding(0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(222, 54);
            this.pnl.TabIndex = 2;
            // 
            // UcQuickOrderShortcut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlp);
            this.Name = "UcQuickOrderShortcut";
            this.Size = new System.Drawing.Size(284, 54);
            this.Load += new System.EventHandler(this.UcQuickOrderShortcut_Load);
            this.Resize += new System.EventHandler(this.UcQuickOrderShortcut_Resize);
            this.ctxBtnOptions.ResumeLayout(false);
            this.tlp.ResumeLayout(false);
            this.pnl.ResumeLayout(false);
            this.pnl.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpShortcuts;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ContextMenuStrip ctxBtnOptions;
        private System.Windows.Forms.ToolStripMenuItem tsiBtnRemove;
        private System.Windows.Forms.Button btnMoveRight;
        private System.Windows.Forms.Button btnMoveLeft;
        private System.Windows.Forms.Timer tmAnimation;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsiMoveForward;
        private System.Windows.Forms.ToolStripMenuItem tsiMoveBackward;
        private System.Windows.Forms.TableLayoutPanel tlp;
        private System.Windows.Forms.Panel pnl;
    }
}
