namespace LorraLin.AutoUpdate
{
	partial class FrmBackgroundOperation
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBackgroundOperation));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.btnCancel = new System.Windows.Forms.Button();
			this.pic = new System.Windows.Forms.PictureBox();
			this.lstTasks = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.lblOperationDesc = new System.Windows.Forms.Label();
			this.flpQuestion = new System.Windows.Forms.FlowLayoutPanel();
			this.tmShow = new System.Windows.Forms.Timer(this.components);
			this.tmClose = new System.Windows.Forms.Timer(this.components);
			this.tlp = new System.Windows.Forms.TableLayoutPanel();
			this.lblVersion = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
			this.tlp.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "transp_white_100.png");
			this.imageList.Images.SetKeyName(1, "task_running.png");
			this.imageList.Images.SetKeyName(2, "task_complete.png");
			this.imageList.Images.SetKeyName(3, "task_error.png");
			this.imageList.Images.SetKeyName(4, "task_warning.png");
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// pic
			// 
			resources.ApplyResources(this.pic, "pic");
			this.pic.Name = "pic";
			this.tlp.SetRowSpan(this.pic, 2);
			this.pic.TabStop = false;
			// 
			// lstTasks
			// 
			resources.ApplyResources(this.lstTasks, "lstTasks");
			this.lstTasks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1});
			this.lstTasks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lstTasks.HideSelection = false;
			this.lstTasks.MultiSelect = false;
			this.lstTasks.Name = "lstTasks";
			this.lstTasks.ShowGroups = false;
			this.lstTasks.ShowItemToolTips = true;
			this.lstTasks.SmallImageList = this.imageList;
			this.lstTasks.UseCompatibleStateImageBehavior = false;
			this.lstTasks.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// lblOperationDesc
			// 
			resources.ApplyResources(this.lblOperationDesc, "lblOperationDesc");
			this.lblOperationDesc.Name = "lblOperationDesc";
			// 
			// flpQuestion
			// 
			resources.ApplyResources(this.flpQuestion, "flpQuestion");
			this.flpQuestion.BackColor = System.Drawing.SystemColors.Info;
			this.tlp.SetColumnSpan(this.flpQuestion, 2);
			this.flpQuestion.Name = "flpQuestion";
			// 
			// tmShow
			// 
			this.tmShow.Tick += new System.EventHandler(this.tmShow_Tick);
			// 
			// tmClose
			// 
			this.tmClose.Interval = 3000;
			this.tmClose.Tick += new System.EventHandler(this.tmClose_Tick);
			// 
			// tlp
			// 
			resources.ApplyResources(this.tlp, "tlp");
			this.tlp.Controls.Add(this.lstTasks, 1, 1);
			this.tlp.Controls.Add(this.btnCancel, 1, 3);
			this.tlp.Controls.Add(this.pic, 0, 0);
			this.tlp.Controls.Add(this.flpQuestion, 0, 2);
			this.tlp.Controls.Add(this.lblOperationDesc, 1, 0);
			this.tlp.Controls.Add(this.lblVersion, 0, 3);
			this.tlp.Name = "tlp";
			// 
			// lblVersion
			// 
			resources.ApplyResources(this.lblVersion, "lblVersion");
			this.lblVersion.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.lblVersion.Name = "lblVersion";
			// 
			// FrmBackgroundOperation
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tlp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FrmBackgroundOperation";
			this.TopMost = true;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmBackgroundOperation_FormClosed);
			this.Shown += new System.EventHandler(this.FrmBackgroundOperation_Shown);
			this.Resize += new System.EventHandler(this.FrmBackgroundOperation_Resize);
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			this.tlp.ResumeLayout(false);
			this.tlp.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.PictureBox pic;
		private System.Windows.Forms.ListView lstTasks;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Label lblOperationDesc;
		private System.Windows.Forms.FlowLayoutPanel flpQuestion;
		private System.Windows.Forms.Timer tmShow;
		private System.Windows.Forms.Timer tmClose;
		private System.Windows.Forms.TableLayoutPanel tlp;
		private System.Windows.Forms.Label lblVersion;
	}
}
