using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorraLin.Logging
{
    partial class FrmLogView
    {
        private IContainer components = null;

        private CheckBox chkDebug;
        private CheckBox chkWarning;
        private CheckBox chkTrace;
        private CheckBox chkNormalError;
        private CheckBox chkInfo;
        private CheckBox chkCriticalError;
        private Button btnClose;
        private ImageList imageList;
        private ComboBox cmbFileLogLevel;
        private Label label1;
        private LorraLin.Common.UI.LorraLinDataGridView dtg;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private Timer tmFullUpdate;
        private Timer tmUpdateUi;
        private Button btnOpen;
        private ProgressBar progressBar;
        private ContextMenuStrip ctxGrid;
        private ToolStripMenuItem tsiAutoScroll;
        private ToolStripMenuItem tsiWordWrap;
        private DataGridViewImageColumn colImage;
        private DataGridViewTextBoxColumn colDateTime;
        private DataGridViewTextBoxColumn colDescription;
        private Panel pnlBottomControls;
        private FlowLayoutPanel flpLevel;
        private Button btnPaste;
        private ToolTip toolTip;
        private ToolStripMenuItem tmiFlushLogCache;
        private ToolStripMenuItem tsiFlushLogCacheAndOpenLogFolder;
        private Button btnDropDown;
        private TableLayoutPanel tlp;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem tsiDisableScreenUpdates;
        private ToolStripMenuItem tsiOpenBinFolder;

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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmLogView));
            DataGridViewCellStyle gridCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle imageCellStyle = new DataGridViewCellStyle();
            this.imageList = new ImageList(this.components);
            this.tlp = new TableLayoutPanel();
            this.flpLevel = new FlowLayoutPanel();
            this.chkCriticalError = new CheckBox();
            this.chkNormalError = new CheckBox();
            this.chkWarning = new CheckBox();
            this.chkInfo = new CheckBox();
            this.chkTrace = new CheckBox();
            this.chkDebug = new CheckBox();
            this.btnDropDown = new Button();
            this.dtg = new LorraLin.Common.UI.LorraLinDataGridView();
            this.colImage = new DataGridViewImageColumn();
            this.colDateTime = new DataGridViewTextBoxColumn();
            this.colDescription = new DataGridViewTextBoxColumn();
            this.ctxGrid = new ContextMenuStrip(this.components);
            this.tsiAutoScroll = new ToolStripMenuItem();
            this.tsiWordWrap = new ToolStripMenuItem();
            this.tmiFlushLogCache = new ToolStripMenuItem();
            this.tsiOpenBinFolder = new ToolStripMenuItem();
            this.tsiFlushLogCacheAndOpenLogFolder = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.tsiDisableScreenUpdates = new ToolStripMenuItem();
            this.btnClose = new Button();
            this.cmbFileLogLevel = new ComboBox();
            this.label1 = new Label();
            this.dataGridViewImageColumn1 = new DataGridViewImageColumn();
            this.tmFullUpdate = new Timer(this.components);
            this.tmUpdateUi = new Timer(this.components);
            this.progressBar = new ProgressBar();
            this.pnlBottomControls = new Panel();
            this.btnPaste = new Button();
            this.btnOpen = new Button();
            this.toolTip = new ToolTip(this.components);
            this.tlp.SuspendLayout();
            this.flpLevel.SuspendLayout();
            ((ISupportInitialize)(this.dtg)).BeginInit();
            this.ctxGrid.SuspendLayout();
            this.pnlBottomControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "symbol_error.png");
            this.imageList.Images.SetKeyName(1, "symbol_error.png");
            this.imageList.Images.SetKeyName(2, "symbol_warning.png");
            this.imageList.Images.SetKeyName(3, "symbol_information.png");
            this.imageList.Images.SetKeyName(4, "symbol_trace.png");
            this.imageList.Images.SetKeyName(5, "symbol_debug.png");
            // 
            // tlp
            // 
            resources.ApplyResources(this.tlp, "tlp");
            this.tlp.Controls.Add(this.flpLevel, 0, 0);
            this.tlp.Controls.Add(this.dtg, 0, 1);
            this.tlp.Name = "tlp";
            // 
            // flpLevel
            // 
            resources.ApplyResources(this.flpLevel, "flpLevel");
            this.flpLevel.Controls.Add(this.chkCriticalError);
            this.flpLevel.Controls.Add(this.chkNormalError);
            this.flpLevel.Controls.Add(this.chkWarning);
            this.flpLevel.Controls.Add(this.chkInfo);
            this.flpLevel.Controls.Add(this.chkTrace);
            this.flpLevel.Controls.Add(this.chkDebug);
            this.flpLevel.Controls.Add(this.btnDropDown);
            this.flpLevel.Name = "flpLevel";
            // 
            // chkCriticalError
            // 
            resources.ApplyResources(this.chkCriticalError, "chkCriticalError");
            this.chkCriticalError.Checked = true;
            this.chkCriticalError.CheckState = CheckState.Checked;
            this.chkCriticalError.Image = Properties.Resources.symbol_error;
            this.chkCriticalError.Name = "chkCriticalError";
            this.toolTip.SetToolTip(this.chkCriticalError, resources.GetString("chkCriticalError.ToolTip"));
            this.chkCriticalError.UseVisualStyleBackColor = true;
            this.chkCriticalError.CheckedChanged += new System.EventHandler(this.LogLevelCheckBoxesChanged);
            // 
            // chkNormalError
            // 
            resources.ApplyResources(this.chkNormalError, "chkNormalError");
            this.chkNormalError.Checked = true;
            this.chkNormalError.CheckState = CheckState.Checked;
            this.chkNormalError.Name = "chkNormalError";
            this.toolTip.SetToolTip(this.chkNormalError, resources.GetString("chkNormalError.ToolTip"));
            this.chkNormalError.UseVisualStyleBackColor = true;
            this.chkNormalError.CheckedChanged += new System.EventHandler(this.LogLevelCheckBoxesChanged);
            // 
            // chkWarning
            // 
            resources.ApplyResources(this.chkWarning, "chkWarning");
            this.chkWarning.Checked = true;
            this.chkWarning.CheckState = CheckState.Checked;
            this.chkWarning.Image = Properties.Resources.symbol_warning;
            this.chkWarning.Name = "chkWarning";
            this.toolTip.SetToolTip(this.chkWarning, resources.GetString("chkWarning.ToolTip"));
            this.chkWarning.UseVisualStyleBackColor = true;
            this.chkWarning.CheckedChanged += new System.EventHandler(this.LogLevelCheckBoxesChanged);
            // 
            // chkInfo
            // 
            resources.ApplyResources(this.chkInfo, "chkInfo");
            this.chkInfo.Checked = true;
            this.chkInfo.CheckState = CheckState.Checked;
            this.chkInfo.Image = Properties.Resources.symbol_information;
            this.chkInfo.Name = "chkInfo";
            this.toolTip.SetToolTip(this.chkInfo, resources.GetString("chkInfo.ToolTip"));
            this.chkInfo.UseVisualStyleBackColor = true;
            this.chkInfo.CheckedChanged += new System.EventHandler(this.LogLevelCheckBoxesChanged);
            // 
            // chkTrace
            // 
            resources.ApplyResources(this.chkTrace, "chkTrace");
            this.chkTrace.Image = Properties.Resources.symbol_trace;
            this.chkTrace.Name = "chkTrace";
            this.toolTip.SetToolTip(this.chkTrace, resources.GetString("chkTrace.ToolTip"));
            this.chkTrace.UseVisualStyleBackColor = true;
            this.chkTrace.CheckedChanged += new System.EventHandler(this.LogLevelCheckBoxesChanged);
            // 
            // chkDebug
            // 
            resources.ApplyResources(this.chkDebug, "chkDebug");
            this.chkDebug.Image = Properties.Resources.symbol_debug;
            this.chkDebug.Name = "chkDebug";
            this.toolTip.SetToolTip(this.chkDebug, resources.GetString("chkDebug.ToolTip"));
            this.chkDebug.UseVisualStyleBackColor = true;
            this.chkDebug.CheckedChanged += new System.EventHandler(this.LogLevelCheckBoxesChanged);
            // 
            // btnDropDown
            // 
            this.btnDropDown.Image = Properties.Resources.dropdown_arrow;
            resources.ApplyResources(this.btnDropDown, "btnDropDown");
            this.btnDropDown.Name = "btnDropDown";
            this.btnDropDown.UseVisualStyleBackColor = true;
            this.btnDropDown.Click += new System.EventHandler(this.btnDropDown_Click);
            // 
            // dtg
            // 
            this.dtg.AllowUserToAddRows = false;
            this.dtg.AllowUserToDeleteRows = false;
            this.dtg.BackgroundColor = Color.White;
            this.dtg.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.dtg.Columns.AddRange(new DataGridViewColumn[] {
                this.colImage,
                this.colDateTime,
                this.colDescription});
            this.dtg.ContextMenuStrip = this.ctxGrid;
            gridCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            gridCellStyle.BackColor = SystemColors.Window;
            gridCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            gridCellStyle.ForeColor = SystemColors.ControlText;
            gridCellStyle.SelectionBackColor = SystemColors.Highlight;
            gridCellStyle.SelectionForeColor = SystemColors.HighlightText;
            gridCellStyle.WrapMode = DataGridViewTriState.False;
            this.dtg.DefaultCellStyle = gridCellStyle;
            this.dtg.GridColor = Color.White;
            resources.ApplyResources(this.dtg, "dtg");
            this.dtg.Name = "dtg";
            this.dtg.ReadOnly = true;
            this.dtg.RowTemplate.ReadOnly = true;
            this.dtg.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dtg.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView_CellContentClick);
            this.dtg.CellContextMenuStripNeeded += new DataGridViewCellContextMenuStripNeededEventHandler(this.dtg_CellContextMenuStripNeeded);
            this.dtg.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
            this.dtg.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dtg_CellValueNeeded);
            this.dtg.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dtg_DataBindingComplete);
            this.dtg.DataError += new DataGridViewDataErrorEventHandler(this.dtg_DataError);
            // 
            // colImage
            // 
            this.colImage.DataPropertyName = "This";
            imageCellStyle.Alignment = DataGridViewContentAlignment.TopCenter;
            imageCellStyle.NullValue = resources.GetObject("dataGridViewCellStyle1.NullValue");
            this.colImage.DefaultCellStyle = imageCellStyle;
            resources.ApplyResources(this.colImage, "colImage");
            this.colImage.Name = "colImage";
            this.colImage.ReadOnly = true;
            // 
            // colDateTime
            // 
            this.colDateTime.DataPropertyName = "This";
            resources.ApplyResources(this.colDateTime, "colDateTime");
            this.colDateTime.Name = "colDateTime";
            this.colDateTime.ReadOnly = true;
            this.colDateTime.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colDescription
            // 
            this.colDescription.DataPropertyName = "This";
            resources.ApplyResources(this.colDescription, "colDescription");
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            this.colDescription.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ctxGrid
            // 
            this.ctxGrid.Items.AddRange(new ToolStripItem[] {
                this.tsiAutoScroll,
                this.tsiWordWrap,
                this.tmiFlushLogCache,
                this.tsiOpenBinFolder,
                this.tsiFlushLogCacheAndOpenLogFolder,
                this.toolStripMenuItem1,
                this.tsiDisableScreenUpdates});
            this.ctxGrid.Name = "ctxGrid";
            resources.ApplyResources(this.ctxGrid, "ctxGrid");
            this.ctxGrid.Opening += new CancelEventHandler(this.ctxGrid_Opening);
            // 
            // tsiAutoScroll
            // 
            this.tsiAutoScroll.Checked = true;
            this.tsiAutoScroll.CheckOnClick = true;
            this.tsiAutoScroll.CheckState = CheckState.Checked;
            this.tsiAutoScroll.Name = "tsiAutoScroll";
            resources.ApplyResources(this.tsiAutoScroll, "tsiAutoScroll");
            // 
            // tsiWordWrap
            // 
            this.tsiWordWrap.CheckOnClick = true;
            this.tsiWordWrap.Name = "tsiWordWrap";
            resources.ApplyResources(this.tsiWordWrap, "tsiWordWrap");
            this.tsiWordWrap.CheckedChanged += new System.EventHandler(this.tsiWordWrap_CheckedChanged);
            // 
            // tmiFlushLogCache
            // 
            this.tmiFlushLogCache.Name = "tmiFlushLogCache";
            resources.ApplyResources(this.tmiFlushLogCache, "tmiFlushLogCache");
            this.tmiFlushLogCache.Click += new System.EventHandler(this.tmiFlushLogCache_Click);
            // 
            // tsiOpenBinFolder
            // 
            this.tsiOpenBinFolder.Image = Properties.Resources.open_small;
            this.tsiOpenBinFolder.Name = "tsiOpenBinFolder";
            resources.ApplyResources(this.tsiOpenBinFolder, "tsiOpenBinFolder");
            this.tsiOpenBinFolder.Click += new System.EventHandler(this.tsiOpenBinFolder_Click);
            // 
            // tsiFlushLogCacheAndOpenLogFolder
            // 
            this.tsiFlushLogCacheAndOpenLogFolder.Image = Properties.Resources.open_small;
            this.tsiFlushLogCacheAndOpenLogFolder.Name = "tsiFlushLogCacheAndOpenLogFolder";
            resources.ApplyResources(this.tsiFlushLogCacheAndOpenLogFolder, "tsiFlushLogCacheAndOpenLogFolder");
            this.tsiFlushLogCacheAndOpenLogFolder.Click += new System.EventHandler(this.tsiFlushLogCacheAndOpenLogFolder_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // tsiDisableScreenUpdates
            // 
            this.tsiDisableScreenUpdates.Name = "tsiDisableScreenUpdates";
            resources.ApplyResources(this.tsiDisableScreenUpdates, "tsiDisableScreenUpdates");
            this.tsiDisableScreenUpdates.Click += new System.EventHandler(this.tsiDisableScreenUpdates_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // cmbFileLogLevel
            // 
            resources.ApplyResources(this.cmbFileLogLevel, "cmbFileLogLevel");
            this.cmbFileLogLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFileLogLevel.FormattingEnabled = true;
            this.cmbFileLogLevel.Name = "cmbFileLogLevel";
            this.cmbFileLogLevel.SelectedIndexChanged += new System.EventHandler(this.cmbFileLogLevel_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.DataPropertyName = "This";
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            // 
            // tmFullUpdate
            // 
            this.tmFullUpdate.Tick += new System.EventHandler(this.tmFullUpdate_Tick);
            // 
            // tmUpdateUi
            // 
            this.tmUpdateUi.Interval = 200;
            this.tmUpdateUi.Tick += new System.EventHandler(this.tmUpdateUi_Tick);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // pnlBottomControls
            // 
            resources.ApplyResources(this.pnlBottomControls, "pnlBottomControls");
            this.pnlBottomControls.BackColor = SystemColors.Control;
            this.pnlBottomControls.Controls.Add(this.btnPaste);
            this.pnlBottomControls.Controls.Add(this.btnOpen);
            this.pnlBottomControls.Controls.Add(this.progressBar);
            this.pnlBottomControls.Controls.Add(this.btnClose);
            this.pnlBottomControls.Controls.Add(this.label1);
            this.pnlBottomControls.Controls.Add(this.cmbFileLogLevel);
            this.pnlBottomControls.Name = "pnlBottomControls";
            // 
            // btnPaste
            // 
            resources.ApplyResources(this.btnPaste, "btnPaste");
            this.btnPaste.Image = Properties.Resources.button_paste;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Image = Properties.Resources.open_small;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // FrmLogView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.tlp);
            this.Controls.Add(this.pnlBottomControls);
            this.KeyPreview = true;
            this.Name = "FrmLogView";
            this.FormClosed += new FormClosedEventHandler(this.FrmLogList_FormClosed);
            this.Load += new System.EventHandler(this.FrmLogView_Load);
            this.VisibleChanged += new System.EventHandler(this.FrmLogList_VisibleChanged);
            this.KeyDown += new KeyEventHandler(this.FrmLogView_KeyDown);
            this.Resize += new System.EventHandler(this.FrmLogView_Resize);
            this.tlp.ResumeLayout(false);
            this.flpLevel.ResumeLayout(false);
            ((ISupportInitialize)(this.dtg)).EndInit();
            this.ctxGrid.ResumeLayout(false);
            this.pnlBottomControls.ResumeLayout(false);
            this.pnlBottomControls.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
