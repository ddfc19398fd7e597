namespace LorraLin.Logging {
  partial class UcLogListView {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcLogListView));
      this.listView = new System.Windows.Forms.ListView();
      this.ctx = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.tsiHideVisible = new System.Windows.Forms.ToolStripMenuItem();
      this.tsiOpenNewWindow = new System.Windows.Forms.ToolStripMenuItem();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.btnHideLastLine = new System.Windows.Forms.Button();
      this.btnHideVisible = new System.Windows.Forms.Button();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.tlp = new System.Windows.Forms.TableLayoutPanel();
      this.ctx.SuspendLayout();
      this.tlp.SuspendLayout();
      this.SuspendLayout();
      // 
      // listView
      // 
      this.listView.Activation = System.Windows.Forms.ItemActivation.OneClick;
      resources.ApplyResources(this.listView, "listView");
      this.listView.ContextMenuStrip = this.ctx;
      this.listView.HideSelection = false;
      this.listView.HotTracking = true;
      this.listView.HoverSelection = true;
      this.listView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView.Items")))});
      this.listView.LargeImageList = this.imageList;
      this.listView.Name = "listView";
      this.tlp.SetRowSpan(this.listView, 2);
      this.listView.ShowGroups = false;
      this.listView.SmallImageList = this.imageList;
      this.listView.TileSize = new System.Drawing.Size(BASE_TILE_SIZE, 15);
      this.listView.UseCompatibleStateImageBehavior = false;
      this.listView.View = System.Windows.Forms.View.Tile;
      this.listView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseClick);
      this.listView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDown);
      this.listView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView_MouseMove);
      this.listView.Resize += new System.EventHandler(this.listView_Resize);
      // 
      // ctx
      // 
      this.ctx.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.ctx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiHideVisible,
            this.tsiOpenNewWindow});
      this.ctx.Name = "ctx";
      resources.ApplyResources(this.ctx, "ctx");
      // 
      // tsiHideVisible
      // 
      this.tsiHideVisible.Name = "tsiHideVisible";
      resources.ApplyResources(this.tsiHideVisible, "tsiHideVisible");
      this.tsiHideVisible.Click += new System.EventHandler(this.tsiHideVisible_Click);
      // 
      // tsiOpenNewWindow
      // 
      this.tsiOpenNewWindow.Name = "tsiOpenNewWindow";
      resources.ApplyResources(this.tsiOpenNewWindow, "tsiOpenNewWindow");
      this.tsiOpenNewWindow.Click += new System.EventHandler(this.tsiOpenNewWindow_Click);
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "symbol_error.png");
      this.imageList.Images.SetKeyName(1, "symbol_error.png");
      this.imageList.Images.SetKeyName(2, "symbol_error.png");
      this.imageList.Images.SetKeyName(3, "symbol_warning.png");
      this.imageList.Images.SetKeyName(4, "symbol_information.png");
      this.imageList.Images.SetKeyName(5, "symbol_information.png");
      this.imageList.Images.SetKeyName(6, "symbol_trace.png");
      this.imageList.Images.SetKeyName(7, "symbol_debug.png");
      // 
      // btnHideLastLine
      // 
      resources.ApplyResources(this.btnHideLastLine, "btnHideLastLine");
      this.btnHideLastLine.Image = global::LorraLin.Logging.Properties.Resources.button_cancel;
      this.btnHideLastLine.Name = "btnHideLastLine";
      this.toolTip.SetToolTip(this.btnHideLastLine, resources.GetString("btnHideLastLine.ToolTip"));
      this.btnHideLastLine.UseVisualStyleBackColor = true;
      this.btnHideLastLine.Click += new System.EventHandler(this.btnHideLastLine_Click);
      // 
      // btnHideVisible
      // 
      resources.ApplyResources(this.btnHideVisible, "btnHideVisible");
      this.btnHideVisible.Image = global::LorraLin.Logging.Properties.Resources.button_cancel;
      this.btnHideVisible.Name = "btnHideVisible";
      this.toolTip.SetToolTip(this.btnHideVisible, resources.GetString("btnHideVisible.ToolTip"));
      this.btnHideVisible.UseVisualStyleBackColor = true;
      this.btnHideVisible.Click += new System.EventHandler(this.btnHideVisible_Click);
      // 
      // tlp
      // 
      resources.ApplyResources(this.tlp, "tlp");
      this.tlp.Controls.Add(this.listView, 1, 0);
      this.tlp.Controls.Add(this.btnHideVisible, 0, 0);
      this.tlp.Controls.Add(this.btnHideLastLine, 0, 1);
      this.tlp.Name = "tlp";
      // 
      // UcLogListView
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tlp);
      this.Name = "UcLogListView";
      this.Load += new System.EventHandler(this.UcLogListView_Load);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UcLogListView_MouseMove);
      this.Resize += new System.EventHandler(this.UcLogListView_Resize);
      this.ctx.ResumeLayout(false);
      this.tlp.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.ListView listView;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.ContextMenuStrip ctx;
    private System.Windows.Forms.ToolStripMenuItem tsiHideVisible;
    private System.Windows.Forms.ToolStripMenuItem tsiOpenNewWindow;
    private System.Windows.Forms.Button btnHideLastLine;
    private System.Windows.Forms.Button btnHideVisible;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.TableLayoutPanel tlp;
  }
}
