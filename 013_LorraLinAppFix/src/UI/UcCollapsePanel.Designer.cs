namespace LorraLin.App.Fix.UI
{
    partial class UcCollapsePanel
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
            this.pnlContent = new System.Windows.Forms.Panel();
            this.lblBottomDrag = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pic = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.BackColor = System.Drawing.SystemColors.Control;
            this.pnlContent.Location = new System.Drawing.Point(0, 23);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(198, 73);
            this.pnlContent.TabIndex = 0;
            this.pnlContent.Resize += new System.EventHandler(this.pnlContent_Resize);
            // 
            // lblBottomDrag
            // 
            this.lblBottomDrag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBottomDrag.BackColor = System.Drawing.Color.LightGray;
            this.lblBottomDrag.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.lblBottomDrag.Location = new System.Drawing.Point(0, 97);
            this.lblBottomDrag.Name = "lblBottomDrag";
            this.lblBottomDrag.Size = new System.Drawing.Size(200, 3);
            this.lblBottomDrag.TabIndex = 2;
            this.lblBottomDrag.Visible = false;
            this.lblBottomDrag.MouseLeave += new System.EventHandler(this.lblBottomDrag_MouseLeave);
            this.lblBottomDrag.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblBottomDrag_MouseMove);
            this.lblBottomDrag.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblBottomDrag_MouseDown);
            this.lblBottomDrag.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblBottomDrag_MouseUp);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(25, 5);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(32, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title";
            this.lblTitle.MouseLeave += new System.EventHandler(this.lblTitle_MouseLeave);
            this.lblTitle.Click += new System.EventHandler(this.lblTitle_Click);
            this.lblTitle.MouseEnter += new System.EventHandler(this.lblTitle_MouseEnter);
            // 
            // pic
            // 
            this.pic.Image = global::LorraLin.App.Fix.Properties.Resources.expanded2;
            this.pic.Location = new System.Drawing.Point(6, 3);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(16, 16);
            this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pic.TabIndex = 1;
            this.pic.TabStop = false;
            this.pic.MouseLeave += new System.EventHandler(this.pic_MouseLeave);
            this.pic.Click += new System.EventHandler(this.pic_Click);
            this.pic.MouseEnter += new System.EventHandler(this.pic_MouseEnter);
            // 
            // UcCollapsePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblBottomDrag);
            this.Controls.Add(this.pic);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlContent);
            this.Name = "UcCollapsePanel";
            this.Size = new System.Drawing.Size(200, 100);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox pic;
        private System.Windows.Forms.Label lblBottomDrag;
    }
}
