namespace LorraLin.Interface.Core {
	partial class UcFilter {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.flpOptions = new System.Windows.Forms.FlowLayoutPanel();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.btnAddFilter = new System.Windows.Forms.Button();
			this.pnlProgress = new System.Windows.Forms.Panel();
			this.pbrProgress = new System.Windows.Forms.ProgressBar();
			this.lblProgress = new System.Windows.Forms.Label();
			this.tlp = new System.Windows.Forms.TableLayoutPanel();
			this.flpFilters = new System.Windows.Forms.FlowLayoutPanel();
			this.lblRefreshStatus = new System.Windows.Forms.Label();
			this.flpOptions.SuspendLayout();
			this.pnlProgress.SuspendLayout();
			this.tlp.SuspendLayout();
			this.SuspendLayout();
			// 
			// flpOptions
			// 
			this.flpOptions.AutoSize = true;
			this.flpOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flpOptions.Controls.Add(this.lblRefreshStatus);
			this.flpOptions.Controls.Add(this.btnRefresh);
			this.flpOptions.Controls.Add(this.btnAddFilter);
			this.flpOptions.Controls.Add(this.pnlProgress);
			this.flpOptions.Location = new System.Drawing.Point(356, 0);
			this.flpOptions.Margin = new System.Windows.Forms.Padding(0);
			this.flpOptions.Name = "flpOptions";
			this.flpOptions.Size = new System.Drawing.Size(285, 29);
			this.flpOptions.TabIndex = 0;
			this.flpOptions.WrapContents = false;
			// 
			// btnRefresh
			// 
			this.btnRefresh.AutoSize = true;
			this.btnRefresh.Image = global::LorraLin.Interface.Core.Properties.Resources.refresh;
			this.btnRefresh.Location = new System.Drawing.Point(41, 2);
			this.btnRefresh.Margin = new System.Windows.Forms.Padding(0, 2, 3, 2);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(73, 25);
			this.btnRefresh.TabIndex = 0;
			this.btnRefresh.Text = "Atualizar";
			this.btnRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnRefresh.UseVisualStyleBackColor = true;
			this.btnRefresh.Visible = false;
			// 
			// btnAddFilter
			// 
			this.btnAddFilter.Image = global::LorraLin.Interface.Core.Properties.Resources.filter_add;
			this.btnAddFilter.Location = new System.Drawing.Point(117, 2);
			this.btnAddFilter.Margin = new System.Windows.Forms.Padding(0, 2, 3, 2);
			this.btnAddFilter.Name = "btnAddFilter";
			this.btnAddFilter.Size = new System.Drawing.Size(32, 25);
			this.btnAddFilter.TabIndex = 0;
			this.btnAddFilter.UseVisualStyleBackColor = true;
			this.btnAddFilter.Click += new System.EventHandler(this.btnAddFilter_Click);
			// 
			// pnlProgress
			// 
			this.pnlProgress.Controls.Add(this.pbrProgress);
			this.pnlProgress.Controls.Add(this.lblProgress);
			this.pnlProgress.Location = new System.Drawing.Point(155, 3);
			this.pnlProgress.Name = "pnlProgress";
			this.pnlProgress.Size = new System.Drawing.Size(127, 23);
			this.pnlProgress.TabIndex = 1;
			this.pnlProgress.Visible = false;
			// 
			// pbrProgress
			// 
			this.pbrProgress.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pbrProgress.Location = new System.Drawing.Point(1, 14);
			this.pbrProgress.Maximum = 1000;
			this.pbrProgress.Name = "pbrProgress";
			this.pbrProgress.Size = new System.Drawing.Size(124, 8);
			this.pbrProgress.TabIndex = 1;
			// 
			// lblProgress
			// 
			this.lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblProgress.Location = new System.Drawing.Point(3, 1);
			this.lblProgress.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(122, 12);
			this.lblProgress.TabIndex = 0;
			this.lblProgress.Text = "label1";
			this.lblProgress.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tlp
			// 
			this.tlp.ColumnCount = 2;
			this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlp.Controls.Add(this.flpFilters, 0, 0);
			this.tlp.Controls.Add(this.flpOptions, 1, 0);
			this.tlp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlp.Location = new System.Drawing.Point(0, 0);
			this.tlp.Name = "tlp";
			this.tlp.RowCount = 1;
			this.tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlp.Size = new System.Drawing.Size(641, 29);
			this.tlp.TabIndex = 1;
			// 
			// flpFilters
			// 
			this.flpFilters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flpFilters.Location = new System.Drawing.Point(0, 0);
			this.flpFilters.Margin = new System.Windows.Forms.Padding(0);
			this.flpFilters.Name = "flpFilters";
			this.flpFilters.Size = new System.Drawing.Size(356, 29);
			this.flpFilters.TabIndex = 1;
			this.flpFilters.Resize += new System.EventHandler(this.flpFilters_Resize);
			// 
			// lblRefreshStatus
			// 
			this.lblRefreshStatus.AutoSize = true;
			this.lblRefreshStatus.Location = new System.Drawing.Point(3, 8);
			this.lblRefreshStatus.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
			this.lblRefreshStatus.Name = "lblRefreshStatus";
			this.lblRefreshStatus.Size = new System.Drawing.Size(35, 13);
			this.lblRefreshStatus.TabIndex = 2;
			this.lblRefreshStatus.Text = "label1";
			this.lblRefreshStatus.Visible = false;
			// 
			// UcFilter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tlp);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "UcFilter";
			this.Size = new System.Drawing.Size(641, 29);
			this.flpOptions.ResumeLayout(false);
			this.flpOptions.PerformLayout();
			this.pnlProgress.ResumeLayout(false);
			this.tlp.ResumeLayout(false);
			this.tlp.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel flpOptions;
		private System.Windows.Forms.Button btnAddFilter;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Panel pnlProgress;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.ProgressBar pbrProgress;
		private System.Windows.Forms.TableLayoutPanel tlp;
		private System.Windows.Forms.FlowLayoutPanel flpFilters;
		private System.Windows.Forms.Label lblRefreshStatus;
	}
}
