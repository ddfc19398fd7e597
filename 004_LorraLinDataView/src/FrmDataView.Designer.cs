using System.ComponentModel;
using System.Windows.Forms;
using LorraLin.Common.UI;

namespace LorraLin.DataView
{
    partial class FrmDataView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private TreeView trv;
        private LorraLinSplitContainer spl;
        private ImageList imageList;
        private Button btnRefresh;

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
            this.trv = new System.Windows.Forms.TreeView();
            this.spl = new LorraLin.Common.UI.LorraLinSplitContainer();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnRefresh = new System.Windows.Forms.Button();
            this.spl.Panel1.SuspendLayout();
            this.spl.SuspendLayout();
            this.SuspendLayout();
            // 
            // trv
            // 
            this.trv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.trv.HideSelection = false;
            this.trv.Location = new System.Drawing.Point(0, 0);
            this.trv.Name = "trv";
            this.trv.Size = new System.Drawing.Size(197, 343);
            this.trv.TabIndex = 0;
            // 
            // spl
            // 
            this.spl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.spl.Location = new System.Drawing.Point(1, 28);
            this.spl.Name = "spl";
            // 
            // spl.Panel1
            // 
            this.spl.Panel1.Controls.Add(this.trv);
            this.spl.Size = new System.Drawing.Size(581, 343);
            this.spl.SplitterDistance = 197;
            this.spl.TabIndex = 3;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = global::LorraLin.DataView.Properties.Resources.refresh;
            this.btnRefresh.Location = new System.Drawing.Point(1, 2);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(106, 23);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "&Refresh (F5)";
            this.btnRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // FrmDataView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(584, 373);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.spl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Name = "FrmDataView";
            this.Text = "Data View";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmDataView_KeyDown);
            this.spl.Panel1.ResumeLayout(false);
            this.spl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
