namespace LorraLin.AutoUpdate
{
	partial class FrmUpdates
	{
		private System.ComponentModel.IContainer components = null;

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
			System.Windows.Forms.DataGridViewCellStyle alternatingCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle orderCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpdates));
			this.dtg = new System.Windows.Forms.DataGridView();
			this.colOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFilename = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTags = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pnl = new System.Windows.Forms.Panel();
			this.flp = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblVersion = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
			this.pnl.SuspendLayout();
			this.flp.SuspendLayout();
			this.SuspendLayout();
			// 
			// dtg
			// 
			this.dtg.AllowUserToAddRows = false;
			this.dtg.AllowUserToDeleteRows = false;
			this.dtg.AllowUserToResizeRows = false;
			alternatingCellStyle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.dtg.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
			this.dtg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colOrder,
			this.colFilename,
			this.colTags,
			this.colVersion});
			this.dtg.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dtg.GridColor = System.Drawing.Color.White;
			this.dtg.Location = new System.Drawing.Point(12, 12);
			this.dtg.Name = "dtg";
			this.dtg.ReadOnly = true;
			this.dtg.RowHeadersVisible = false;
			this.dtg.RowHeadersWidth = 51;
			this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dtg.Size = new System.Drawing.Size(379, 251);
			this.dtg.TabIndex = 0;
			this.dtg.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtg_CellDoubleClick);
			// 
			// colOrder
			// 
			this.colOrder.DataPropertyName = "Order";
			orderCellStyle.ForeColor = System.Drawing.Color.Gray;
			this.colOrder.DefaultCellStyle = orderCellStyle;
			this.colOrder.HeaderText = "#";
			this.colOrder.MinimumWidth = 6;
			this.colOrder.Name = "colOrder";
			this.colOrder.ReadOnly = true;
			this.colOrder.Width = 30;
			// 
			// colFilename
			// 
			this.colFilename.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colFilename.DataPropertyName = "Name";
			this.colFilename.HeaderText = "Nome";
			this.colFilename.MinimumWidth = 6;
			this.colFilename.Name = "colFilename";
			this.colFilename.ReadOnly = true;
			// 
			// colTags
			// 
			this.colTags.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colTags.DataPropertyName = "Tags";
			this.colTags.HeaderText = "Tags";
			this.colTags.MinimumWidth = 6;
			this.colTags.Name = "colTags";
			this.colTags.ReadOnly = true;
			this.colTags.Width = 56;
			// 
			// colVersion
			// 
			this.colVersion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colVersion.DataPropertyName = "Version";
			this.colVersion.HeaderText = "Versão";
			this.colVersion.MinimumWidth = 6;
			this.colVersion.Name = "colVersion";
			this.colVersion.ReadOnly = true;
			this.colVersion.Width = 65;
			// 
			// pnl
			// 
			this.pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pnl.BackColor = System.Drawing.Color.White;
			this.pnl.Controls.Add(this.flp);
			this.pnl.Controls.Add(this.dtg);
			this.pnl.Location = new System.Drawing.Point(0, 0);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(404, 287);
			this.pnl.TabIndex = 1;
			// 
			// flp
			// 
			this.flp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.flp.Controls.Add(this.label1);
			this.flp.Location = new System.Drawing.Point(12, 263);
			this.flp.Name = "flp";
			this.flp.Size = new System.Drawing.Size(379, 21);
			this.flp.TabIndex = 4;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 3);
			this.label1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(45, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Mostrar:";
			// 
			// btnUpdate
			// 
			this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUpdate.Image = global::LorraLin.AutoUpdate.Properties.Resources.play_button;
			this.btnUpdate.Location = new System.Drawing.Point(235, 293);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(78, 25);
			this.btnUpdate.TabIndex = 2;
			this.btnUpdate.Text = "&Atualizar";
			this.btnUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnUpdate.UseVisualStyleBackColor = true;
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Image = global::LorraLin.AutoUpdate.Properties.Resources.close;
			this.btnClose.Location = new System.Drawing.Point(319, 293);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(78, 25);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "&Fechar";
			this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblVersion
			// 
			this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblVersion.AutoSize = true;
			this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblVersion.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lblVersion.Location = new System.Drawing.Point(12, 300);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(42, 12);
			this.lblVersion.TabIndex = 3;
			this.lblVersion.Text = "#Version";
			// 
			// FrmUpdates
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(404, 326);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.pnl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmUpdates";
			this.Text = "Atualizações e versões antigas";
			((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
			this.pnl.ResumeLayout(false);
			this.flp.ResumeLayout(false);
			this.flp.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.DataGridView dtg;
		private System.Windows.Forms.Panel pnl;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.DataGridViewTextBoxColumn colOrder;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFilename;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTags;
		private System.Windows.Forms.DataGridViewTextBoxColumn colVersion;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.FlowLayoutPanel flp;
		private System.Windows.Forms.Label lblVersion;
	}
}
