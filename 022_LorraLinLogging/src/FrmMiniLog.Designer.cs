namespace LorraLin.Logging
{
  partial class FrmMiniLog
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.DataGridView dtg;
    private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.Timer timer;
    private System.Windows.Forms.Button btnClose;
    private System.Windows.Forms.Timer timEnableClose;
    private System.Windows.Forms.Timer tmUpdateData;
    private System.Windows.Forms.Button btnCopy;
    private System.Windows.Forms.Button btnDetails;
    private System.Windows.Forms.DataGridViewImageColumn colImage;
    private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;

    //---------------------------------------
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    //---------------------------------------
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMiniLog));
      this.dtg = new System.Windows.Forms.DataGridView();
      this.colImage = new System.Windows.Forms.DataGridViewImageColumn();
      this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.timEnableClose = new System.Windows.Forms.Timer(this.components);
      this.tmUpdateData = new System.Windows.Forms.Timer(this.components);
      this.btnClose = new System.Windows.Forms.Button();
      this.btnDetails = new System.Windows.Forms.Button();
      this.btnCopy = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
      this.SuspendLayout();
      // 
      // dtg
      // 
      this.dtg.AllowUserToAddRows = false;
      this.dtg.AllowUserToDeleteRows = false;
      this.dtg.AllowUserToResizeRows = false;
      this.dtg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.dtg.BackgroundColor = System.Drawing.Color.White;
      this.dtg.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
      this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dtg.ColumnHeadersVisible = false;
      this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colImage,
            this.colDescription});
      this.dtg.GridColor = System.Drawing.Color.White;
      this.dtg.Location = new System.Drawing.Point(0, 0);
      this.dtg.Name = "dtg";
      this.dtg.ReadOnly = true;
      this.dtg.RowHeadersVisible = false;
      this.dtg.RowTemplate.ReadOnly = true;
      this.dtg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dtg.Size = new System.Drawing.Size(417, 98);
      this.dtg.TabIndex = 13;
      this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
      this.dtg.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dtg_RowsAdded);
      this.dtg.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtg_DataError);
      this.dtg.SelectionChanged += new System.EventHandler(this.dtg_SelectionChanged);
      // 
      // colImage
      // 
      this.colImage.DataPropertyName = "Level";
      this.colImage.HeaderText = "";
      this.colImage.Name = "colImage";
      this.colImage.ReadOnly = true;
      this.colImage.Width = 30;
      // 
      // colDescription
      // 
      this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.colDescription.DataPropertyName = "Message";
      this.colDescription.HeaderText = "Descrição";
      this.colDescription.Name = "colDescription";
      this.colDescription.ReadOnly = true;
      this.colDescription.Width = 5;
      // 
      // dataGridViewImageColumn1
      // 
      this.dataGridViewImageColumn1.DataPropertyName = "This";
      this.dataGridViewImageColumn1.HeaderText = "";
      this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
      this.dataGridViewImageColumn1.Width = 30;
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "symbol_error.png");
      this.imageList.Images.SetKeyName(1, "symbol_error.png");
      this.imageList.Images.SetKeyName(2, "symbol_warning.png");
      this.imageList.Images.SetKeyName(3, "symbol_information.png");
      this.imageList.Images.SetKeyName(4, "symbol_information.png");
      this.imageList.Images.SetKeyName(5, "symbol_trace.png");
      this.imageList.Images.SetKeyName(6, "symbol_debug.png");
      // 
      // timer
      // 
      this.timer.Interval = 50;
      this.timer.Tick += new System.EventHandler(this.timer_Tick);
      // 
      // timEnableClose
      // 
      this.timEnableClose.Enabled = true;
      this.timEnableClose.Interval = 500;
      this.timEnableClose.Tick += new System.EventHandler(this.timEnableClose_Tick);
      // 
      // tmUpdateData
      // 
      this.tmUpdateData.Interval = 200;
      this.tmUpdateData.Tick += new System.EventHandler(this.tmUpdateData_Tick);
      // 
      // btnClose
      // 
      this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnClose.Image = global::LorraLin.Logging.Properties.Resources.close;
      this.btnClose.Location = new System.Drawing.Point(340, 99);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(75, 21);
      this.btnClose.TabIndex = 14;
      this.btnClose.Text = "&Fechar";
      this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // btnDetails
      // 
      this.btnDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnDetails.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnDetails.Image = global::LorraLin.Logging.Properties.Resources.zoom;
      this.btnDetails.Location = new System.Drawing.Point(184, 99);
      this.btnDetails.Name = "btnDetails";
      this.btnDetails.Size = new System.Drawing.Size(75, 21);
      this.btnDetails.TabIndex = 14;
      this.btnDetails.Text = "&Detalhes";
      this.btnDetails.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnDetails.UseVisualStyleBackColor = true;
      this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
      // 
      // btnCopy
      // 
      this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCopy.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCopy.Image = global::LorraLin.Logging.Properties.Resources.copy;
      this.btnCopy.Location = new System.Drawing.Point(262, 99);
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.Size = new System.Drawing.Size(75, 21);
      this.btnCopy.TabIndex = 14;
      this.btnCopy.Text = "&Copiar";
      this.btnCopy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.btnCopy.UseVisualStyleBackColor = true;
      this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
      // 
      // FrmMiniLog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.ClientSize = new System.Drawing.Size(417, 121);
      this.Controls.Add(this.btnDetails);
      this.Controls.Add(this.btnCopy);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.dtg);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.KeyPreview = true;
      this.Name = "FrmMiniLog";
      this.ShowInTaskbar = false;
      this.Text = "Log - Mensagens Recentes";
      this.TopMost = true;
      this.Load += new System.EventHandler(this.FrmMiniLog_Load);
      this.VisibleChanged += new System.EventHandler(this.FrmMiniLog_VisibleChanged);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMiniLog_FormClosing);
      ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
