/*
 * Shows log entries in a virtual-mode grid and lets the user filter them by level and category.
 * Entries come in three ways: from the logging system through IListener.Log, which counts them and
 * then filters them; from a full replay of the memory log (FullUpdate); and from files or pasted
 * text. Entries that pass go to AddLogEntry. Calls from other threads are queued in
 * _pendingLogEntries and moved onto the UI thread in one batch. Every change to _logEntries starts
 * the 200 ms tmUpdateUi timer. Its tick sets the grid's RowCount, scrolls and refreshes the
 * per-level counters. The grid asks for cells through CellValueNeeded and turns each entry into an
 * icon, a time or text in CellFormatting. _logEntries is also the lock that guards
 * _pendingLogEntries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LorraLin.Logging.Properties;

namespace LorraLin.Logging
{
    public partial class FrmLogView : Form, IListener
    {
        private const int LEVEL_BUTTON_WIDTH_EXPANDED = 136;
        private const int LEVEL_BUTTON_WIDTH_COMPRESSED = 34;
        private const int LEVEL_BUTTON_WIDTH_MID = 85;
        private const int CHECKBOX_MARGIN = 1;
        /// <summary>
        /// Index into _checkBoxes of the last level box still at full width; boxes after it are
        /// narrowed to icon size. A value of -1 means every box is narrowed.
        /// </summary>
        private int _lastExpandedCheckbox;
        private CheckBox[] _checkBoxes;                
        private BackgroundLoaderManager _bgLoaderManager;
        /// <summary>
        /// Level this listener asks for through GetMaxLogLevel. Only UpdateRequiredLogLevel sets
        /// it, and only ever to a level above the memory log's level.
        /// </summary>
        private Log.Level _maxLogLevel;
        /// <summary>
        /// Plural labels indexed by level value, so entry i describes level i. The combo box lists
        /// them in the same order, so its SelectedIndex can be cast straight to Log.Level.
        /// </summary>
        private string[] _messageDescriptions;
        /// <summary>
        /// Longest message text shown in a cell; longer messages are cut to this many characters
        /// and " (...)" is appended.
        /// </summary>
        private int _maxLogMsgSize = 32768;
        private static readonly char[] LINE_SEPARATORS = new char[] { '\n', '\r' };

        /// <summary>
        /// Rows behind the virtual grid. Code on any thread that touches it, or _pendingLogEntries,
        /// locks this object.
        /// </summary>
        private BindingList<ILogEntry> _logEntries = new BindingList<ILogEntry>();
        /// <summary>
        /// Entries waiting to be posted to the UI thread. A BeginInvoke is queued only when this
        /// list goes from empty to one entry.
        /// </summary>
        private List<ILogEntry> _pendingLogEntries = new List<ILogEntry>();
        /// <summary>
        /// Copy-on-write list: the Add and Remove methods swap in a new list, so a loop running
        /// over the old one is not disturbed.
        /// </summary>
        private List<IMessageFilter> _msgFilters = new List<IMessageFilter>();        
        private bool _fullUpdateOnLevelChanged = false;
        private bool _checkBoxSelfUpdate = false;
        /// <summary>
        /// One counter per Log.Level value; the index checks elsewhere skip any level outside the
        /// array.
        /// </summary>
        private int[] _messageCounts = new int[Enum.GetValues(typeof(Log.Level)).Length];
        private bool _disableScreenUpdates = false;
        /// <summary>
        /// Blank 16x16 image shown in the icon column for levels that have no icon.
        /// </summary>
        private Bitmap _nullBitmap;

        #region Constructors
        
        protected FrmLogView()
        {
            // Must run first, since the array below holds the checkbox fields it creates. All
            // boxes start at full width, so the last expanded index is the last box.
            InitializeComponent();
            _checkBoxes = new CheckBox[] { chkCriticalError, chkNormalError, chkWarning, chkInfo, chkTrace, chkDebug };
            _lastExpandedCheckbox = _checkBoxes.Length - 1;

            _messageDescriptions = new string[] { 
                Resources.LabelNonePlural, Resources.LabelCriticalErrorPlural, 
                Resources.LabelErrorPlural, Resources.LabelWarningPlural, Resources.LabelInfoPlural,
                Resources.LabelTracePlural, Resources.LabelDebugPlural, Resources.LabelAll   
            };

            for (int i = 0; i < _messageDescriptions.Length; i++)
            {
                cmbFileLogLevel.Items.Add(_messageDescriptions[i]);
            }
            _logEntries.ListChanged += OnListChanged;
            // Virtual mode: rows are not bound; the grid asks for each value through
            // dtg_CellValueNeeded, and RowCount is set by the UI timer.
            dtg.VirtualMode = true;
            dtg.AutoGenerateColumns = false;
            _bgLoaderManager = new BackgroundLoaderManager(this);
            _nullBitmap = new Bitmap(16, 16);
        }
        #endregion

        #region IListener methods

        /// <summary>
        /// Counts each entry by level before any checkbox or category filter, so the labels give
        /// totals even for hidden levels.
        /// </summary>
        void IListener.Log(ILogEntry logEntry)
        {
            int index = (int)logEntry.Level;
            if (index < _messageCounts.Length) _messageCounts[index]++;
            ProcessLogMessage(logEntry);
        }

        Log.Level IListener.GetMaxLogLevel()
        {
            return _maxLogLevel;
        }
        #endregion

        #region Properties
        public bool FullUpdateOnLevelChanged
        {
            get
            {
                return _fullUpdateOnLevelChanged;
            }
            set
            {
                _fullUpdateOnLevelChanged = value;
            }
        }

        /// <summary>
        /// Hiding either bar changes how much room the table has, so both setters resize it.
        /// </summary>
        public bool TopControlsVisible
        {
            get
            {
                return flpLevel.Visible;
            }
            set
            {
                flpLevel.Visible = value;
                UpdateTlpHeight();
            }
        }

        public bool BottomControlsVisible
        {
            get
            {
                return pnlBottomControls.Visible;
            }
            set
            {
                pnlBottomControls.Visible = value;
                UpdateTlpHeight();
            }
        }

        /// <summary>
        /// Stretches the table down to the top of the bottom panel, or to the bottom of the form
        /// when the panel is hidden.
        /// </summary>
        private void UpdateTlpHeight()
        {
            if (pnlBottomControls.Visible)
                tlp.Height = pnlBottomControls.Top - tlp.Top;
            else
                tlp.Height = this.ClientRectangle.Height - tlp.Top;
        }

        /// <summary>
        /// Setting these changes the checkbox, which fires LogLevelCheckBoxesChanged just as a
        /// click would.
        /// </summary>
        public bool ShowInfo
        {
            get
            {
                return chkInfo.Checked;
            }
            set
            {
                chkInfo.Checked = value;
            }
        }

        public bool ShowTrace
        {
            get
            {
                return chkTrace.Checked;
            }
            set
            {
                chkTrace.Checked = value;
            }
        }

        public DataGridView DataGridView
        {
            get { return dtg; }
        }

        public IList<ILogEntry> LogEntries
        {
            get { return _logEntries; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// When the cached form was disposed, Show throws ObjectDisposedException and a new form is
        /// built and shown in its place. A minimized window is restored before it is activated.
        /// </summary>
        public static FrmLogView ShowInstance()
        {
            FrmLogView viewer = Instance;
            try
            {
                viewer.Show();
            }
            catch (ObjectDisposedException)
            {
                viewer = new FrmLogView();
                viewer.Show();
            }

            if (viewer.WindowState == FormWindowState.Minimized)
                viewer.WindowState = FormWindowState.Normal;
            viewer.Activate();
            return viewer;
        }

        private static FrmLogView s_instance = null;
        /// <summary>
        /// Category whose Active flag decides whether entries with no category of their own are
        /// shown.
        /// </summary>
        private static LogCategory _noCategoryItems = Log.CreateCategory(string.Format("({0})", Resources.NoCateogory), true);
        public static FrmLogView Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new FrmLogView();
                return s_instance;
            }
        }

        /// <summary>
        /// Removes every log entry from the list.
        /// </summary>
        public void Clear()
        {
            // Marshals to the UI thread, because clearing raises ListChanged and so starts the
            // update timer.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(Clear));
            }
            else
            {
                lock (_logEntries)
                {
                    _logEntries.Clear();
                }
            }
        }

        public void LoadFile(string filename)
        {
            _bgLoaderManager.Load(filename);
        }

        /// <summary>
        /// When screen updates are off, the entry is added at once on the calling thread and the
        /// message filters are skipped. Otherwise, off the UI thread, or while earlier entries are
        /// still queued, the entry joins the pending queue so the order is kept. On the UI thread
        /// with an empty queue the filters run and the entry is added at once. Any exception is
        /// swallowed.
        /// </summary>
        internal void AddLogEntry(ILogEntry logEntry)
        {
            if (_disableScreenUpdates)
            {
                lock (_logEntries)
                {
                    _logEntries.Add(logEntry);
                }
            }
            else
                try
                {                    
                    if (this.InvokeRequired || _pendingLogEntries.Count != 0)
                    {
                        // A form without a handle cannot BeginInvoke, so entries that arrive
                        // before creation or after disposal are dropped.
                        if (this.Created && !this.IsDisposed)
                        {
                            lock (_logEntries)
                            {
                                _pendingLogEntries.Add(logEntry);

                                // Only the first queued entry posts the batch handler; later
                                // entries ride along until ProcessPendingLogEntries takes the
                                // list.
                                if (_pendingLogEntries.Count == 1)
                                    this.BeginInvoke(new Action(ProcessPendingLogEntries));
                            }
                        }    
                        return;
                    }

                    // Each filter is isolated: one that throws does not stop the others or the
                    // add.
                    foreach (var filter in _msgFilters)
                    {
                        try
                        {
                            filter.Filter(logEntry);
                        }
                        catch (Exception)
                        {
                            //can't use Log here !!                           
                        }
                    }

                    lock (_logEntries)
                    {
                        _logEntries.Add(logEntry);
                    }

                }
                catch
                {
                    // Suppress exception
                }
        }

        public void AddLogEntry(Log.Level level, DateTime time, string message)
        {
            AddLogEntry(new LogEntry(level, time, message));
        }

        /// <summary>
        /// Sets the progress bar (and automatically hides it when progress is full).
        /// Progress is a number between 0 and 1.
        /// </summary>
        /// <param name="progress"></param>
        public void SetProgress(double progress)
        {
            // Maps a 0..1 fraction onto the bar. With Minimum 0 and Maximum 100, a progress of
            // 0.37 becomes 37. An unchanged value returns before any marshalling is done.
            int updated = (int)(progressBar.Minimum + progress * progressBar.Maximum);
            if (updated == progressBar.Value)
                return;

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(SetProgress), updated);
            }
            else
            {
                SetProgress(updated);
            }
        }

        /// <summary>
        /// Sets the progress bar (and automatically hides it when progress is full).
        /// </summary>
        /// <param name="progress">'Raw' value to set progress bar to. Must be between progressBar.Minimum and progressBar.Maximum</param>
        public void SetProgress(int progress)
        {
            // Reaching Maximum hides the bar; any lower value shows it.
            progressBar.Visible = progress < progressBar.Maximum;
            progressBar.Value = progress;
        }

        public void AddMessageFilter(IMessageFilter filter)
        {
            // A filter already in the list is not added again.
            if (_msgFilters.Contains(filter))
                return;

            var tmp = new List<IMessageFilter>(_msgFilters);
            tmp.Add(filter);
            _msgFilters = tmp;
        }

        public void RemoveMessageFilter(IMessageFilter filter)
        {
            // Removing a filter that isn't in the list still swaps in an identical copy and raises
            // no error.
            var tmp = new List<IMessageFilter>(_msgFilters);
            tmp.Remove(filter);
            _msgFilters = tmp;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Turns the form into a borderless, non-top-level control inside the given container and
        /// sizes it to match. The bottom controls are hidden.
        /// </summary>
        public void AddAsChild(Control control)
        {
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right; // anchor all around      
            FormBorderStyle = FormBorderStyle.None;                       // remove frame                       
            BottomControlsVisible = false;
            TopLevel = false;                                             // connect hierarchically        
            control.Controls.Add(this);
            Size = control.Size;                                          // and fit into container                                  
            Show();                                                       // activate                        
        }
                

        private void FrmLogList_VisibleChanged(object sender, EventArgs e)
        {
            
        }

        private void cmbFileLogLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Combo item positions match Log.Level values, so the index is used directly as the
            // file log's level.
            Log.FileLog.LogLevel = (Log.Level)cmbFileLogLevel.SelectedIndex;
        }

        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The cell value is the whole entry object, from CellValueNeeded; it is replaced here
            // by what each column shows.
            e.FormattingApplied = true;

            LogEntry logEntry = (LogEntry)e.Value;
            if (logEntry == null)
                return;
            e.CellStyle.ForeColor = GetColor(logEntry.Level);

            switch (e.ColumnIndex)
            {
                case 0: //image
                    // Level 1 takes image 0, level 2 image 1, and so on. Level 0, or any level
                    // past the six images, gets the blank bitmap.
                    int index = (int)logEntry.Level;
                    if (index > 0 && index - 1 < imageList.Images.Count)
                        e.Value = imageList.Images[index - 1];
                    else
                        e.Value = _nullBitmap;
                    break;
                case 1: //t
                    // A time of DateTime.MinValue means no time is known and shows as blank;
                    // otherwise 14:03:07.250-style text is shown.
                    if (logEntry.Time != DateTime.MinValue)
                        e.Value = logEntry.Time.ToString("HH:mm:ss.fff");
                    else
                        e.Value = string.Empty;
                    break;
                case 2: //message
                default:
                    if (logEntry.Message == null)
                        e.Value = "(null)";
                    else if (logEntry.Message.Length == 0)
                        e.Value = "(empty)";
                    else if (logEntry.Message.Length > _maxLogMsgSize)
                        e.Value = logEntry.Message.Substring(0, _maxLogMsgSize) + " (...)";
                    else
                        e.Value = logEntry.Message;

                    break;
            }
        }

        private void dtg_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Binding completion is one more reason to refresh row count and scroll, but only when
            // auto-scroll is on and updates are not paused.
            if (tsiAutoScroll.Checked && !_disableScreenUpdates)
                tmUpdateUi.Start();
        }

        private void chkAutoScroll_CheckedChanged(object sender, EventArgs e)
        {
            if (tsiAutoScroll.Checked)
                ScrollDataGridToLastLine();
        }

        private void FrmLogList_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops log entries from reaching a closed form, nor those already handed to its thread
            // from starting its update timer. Clearing s_instance makes Instance build a new form next time.
            Log.RemoveListener(this);
            _logEntries.ListChanged -= OnListChanged;
            s_instance = null;
        }

        private void tmFullUpdate_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer turns itself off, so the replay after Load runs once.
            tmFullUpdate.Enabled = false;
            FullUpdate();
        }

        private void tmUpdateUi_Tick(object sender, EventArgs e)
        {
            // Stopped first so ticks don't pile up. Rows added from now on restart the timer
            // through OnListChanged.
            tmUpdateUi.Stop();
            lock (_logEntries)
                dtg.RowCount = _logEntries.Count;
            if (tsiAutoScroll.Checked)
                ScrollDataGridToLastLine();
            UpdateCheckBoxesLabels();
            // If something restarted the timer during this tick, its countdown is reset, unless
            // screen updates have been paused meanwhile.
            if (tmUpdateUi.Enabled)
            {
                tmUpdateUi.Stop();
                if (!_disableScreenUpdates)
                    tmUpdateUi.Start();
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();            
            dialog.Filter = "Supported files (*.log; *.txt, *.fix)|*.log;*.txt;*.fix|Log files (*.log)|*.log|Text files (*.txt)|*.txt|FIX Log files (*.fix)|*.fix|All files (*.*)|*.*";
            DialogResult result = dialog.ShowDialog(this);
            if (result != DialogResult.OK)
                return;

            // Each chosen file is handed to the background loader, which fills the list without
            // blocking the UI.
            foreach (string filename in dialog.FileNames)
                LoadFile(filename);
        }

        private void tsiWordWrap_CheckedChanged(object sender, EventArgs e)
        {            
            if (tsiWordWrap.Checked)
            {
                // Wrapping needs the message column to fill the width and rows to size to their
                // displayed cells; turning it off undoes all three settings.
                dtg.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                DataGridViewColumn messageColumn = dtg.Columns["colDescription"];
                messageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                messageColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;                
                dtg.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            }
            else
            {
                dtg.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
                DataGridViewColumn messageColumn = dtg.Columns["colDescription"];
                messageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                messageColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
                dtg.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            }
            dtg.UpdateRowHeightInfo(0, true); //needed for some reasone                      
        }

        private void dtg_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            lock (_logEntries)
            {
                // Rows past the end of the list leave the value null, and CellFormatting then
                // returns without drawing anything.
                if (e.RowIndex < _logEntries.Count)
                {
                    ILogEntry logEntry = _logEntries[e.RowIndex];
                    e.Value = logEntry;
                }
            }
        }

        private void FrmLogView_Resize(object sender, EventArgs e)
        {
            // A minimized form reports an empty client size; laying out then would narrow every
            // level box.
            if (ClientSize.IsEmpty)
                return;               
            tlp.SuspendLayout();
            flpLevel.Width = ClientSize.Width;
            dtg.Size = new Size(ClientSize.Width - 2 * 4, tlp.Height - flpLevel.Height - 2 * 2);

            // Narrows level boxes from the last expanded one toward the first, until the drop-down
            // button fits inside the right margin or no box is left to narrow.
            while (btnDropDown.Right > flpLevel.Width - 2 * 4)
            {
                if (_lastExpandedCheckbox < 0)
                    break;
                _checkBoxes[_lastExpandedCheckbox].Width = LEVEL_BUTTON_WIDTH_COMPRESSED;
                _checkBoxes[_lastExpandedCheckbox].ImageAlign = ContentAlignment.MiddleCenter;
                _lastExpandedCheckbox--;                
            }

            // Widens boxes again only while there is room for a full 102-pixel widening (136 -
            // 34), so a size near the limit does not flip between states.
            while (btnDropDown.Right < flpLevel.Width - 2 * 4 - (LEVEL_BUTTON_WIDTH_EXPANDED - LEVEL_BUTTON_WIDTH_COMPRESSED))
            {
                if (_lastExpandedCheckbox >= _checkBoxes.Length - 1)
                    break;
                _lastExpandedCheckbox++;
                _checkBoxes[_lastExpandedCheckbox].Width = LEVEL_BUTTON_WIDTH_EXPANDED;
                _checkBoxes[_lastExpandedCheckbox].ImageAlign = ContentAlignment.MiddleLeft;                                
            }

            // Box widths just changed, and the labels depend on width, so the text is set again.
            UpdateCheckBoxesLabels();
            tlp.ResumeLayout();

        }

        private void FrmLogView_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Ctrl+V pastes wherever focus is inside the form.
            if (e.Control && e.KeyCode == Keys.V)
            {
                PasteData();
            }                
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            PasteData();
        }

        private void tmiFlushLogCache_Click(object sender, EventArgs e)
        {
            Log.Debug("Flushing log");
            Log.FileLog.Flush();
        }

        private void tsiFlushLogCacheAndOpenLogFolder_Click(object sender, EventArgs e)
        {
            Log.Debug("Flushing log");
            Log.FileLog.FlushAndOpenLogFolder();
        }

        private void tsiOpenBinFolder_Click(object sender, EventArgs e)
        {
            string folder = "";
            try
            {
                // The executing assembly's directory is opened in the shell; if this fails, the
                // error is logged with the folder it tried.
                folder = Assembly.GetExecutingAssembly().Location;
                folder = Path.GetDirectoryName(folder);
                Process.Start(folder);
            }
            catch (Exception ex)
            {
                Log.Exception("Could not open bin folde '{0}'", ex, folder);
            }
        }

        private void FrmLogView_Load(object sender, EventArgs e)
        {
            // Registers before the replay, so entries logged after Load are not missed.
            Log.AddListener(this);          
            // Unchecks boxes for levels above the memory log's level, since the memory log holds
            // none of them. Debug is left alone. The flag keeps these changes from calling
            // LogLevelCheckBoxesChanged.
            _checkBoxSelfUpdate = true;
            for (int logLevel = (int)Log.MemoryLog.LogLevel + 1; logLevel < (int)Log.Level.Debug; logLevel++)                
                GetCheckBoxForLevel((Log.Level)logLevel).Checked = false;            
            _checkBoxSelfUpdate = false;
            UpdateComboBoxToReflectLogs();
            tmFullUpdate.Enabled = true;                        
        }

        private void dataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }
        #endregion

        private void btnDropDown_Click(object sender, EventArgs e)
        {
            ContextMenuStrip menu = new ContextMenuStrip();                                    
                        
            // The handler is attached before Checked is set, so building the menu fires it for
            // each active category. That sets Active again and removes entries of inactive
            // categories.
            foreach (LogCategory category in Log.LogCategories)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = category.Name;
                item.Tag = category;
                item.CheckOnClick = true;
                item.CheckedChanged += OnCategoryItemCheckedChanged;
                item.Checked = category.Active;
                menu.Items.Add(item);
            }            

            menu.Show(btnDropDown, 0, btnDropDown.Height);
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            // Paused screen updates leave the timer off; tsiDisableScreenUpdates_Click restarts it
            // when they resume.
            if(!_disableScreenUpdates)
                tmUpdateUi.Start();        
        }

        private void UpdateComboBoxToReflectLogs()
        {
            cmbFileLogLevel.SelectedIndex = (int)Log.FileLog.LogLevel;
        }

        private void FullUpdate()
        {
            lock (_logEntries)
            {
                _logEntries.Clear();
            }

            IEnumerable<ILogEntry> log = Log.MemoryLog.LogItems;
            // Counts are rebuilt from the replay below, because each replayed entry is counted
            // again.
            for (int i = (int)Log.Level.CriticalError; i < (int)Log.Level.Debug; i++)
                _messageCounts[i] = 0;
            // The lock is held for the whole replay so other threads cannot add to the memory log
            // meanwhile; a copy is enumerated, as a filter may still log on this thread.
            lock (log)
            {
                foreach (LogEntry entry in new List<ILogEntry>(log))
                {
                    int index = (int)entry.Level;
                    if (index < _messageCounts.Length)
                        _messageCounts[index]++;
                    // Replayed entries go through the same level and category filters as live
                    // ones.
                    ProcessLogMessage(entry);
                }
            }

            UpdateCheckBoxesLabels();
        }

        private void ProcessLogMessage(ILogEntry logEntry)
        {
            // Checked in order: level checkbox, then the entry's category (or the no-category
            // entry), then whether the form has a handle.
            if (!LogLevelActive(logEntry.Level))
                return;

            if (logEntry.LogCategory != null)
            {
                if (!logEntry.LogCategory.Active)
                    return;
            }
            else
            {
                if (!_noCategoryItems.Active)
                    return;
            }

            // Throws exception if there's no handle
            //    eg: on exit of an application that is waiting an external event
            //  Note: There's no way to know if created before crashing.

            if (!this.Created)
                return;

            AddLogEntry(logEntry);
        }

        private Color GetColor(Log.Level logLevel)
        {
            // Info is dim gray, levels numerically above Info are dark gray, and the rest are
            // black.
            if (logLevel == Log.Level.Info)
                return Color.DimGray;
            else if ((int)logLevel > (int)Log.Level.Info)
                return Color.DarkGray;
            else
                return Color.Black;
        }

        private void UpdateCheckBoxesLabels()
        {
            for (int i = (int)Log.Level.CriticalError; i < (int)Log.Level.Debug; i++)
            {
                CheckBox chk = GetCheckBoxForLevel((Log.Level)i);
                if (chk == null)
                    throw new NullReferenceException(String.Format("Null CheckBox for log level '{0}'", (Log.Level)i));
                
                // Only boxes wider than 50 pixels (full or mid width) show text such as "12
                // Warnings"; narrowed boxes show just the icon.
                if(chk.Width > 50 && _messageDescriptions != null)
                    chk.Text = _messageCounts[i] + " " + _messageDescriptions[i];
                else
                    chk.Text = "";
            }            
        }

        /// <summary>
        /// Levels with no checkbox, such as None, are never shown.
        /// </summary>
        private bool LogLevelActive(Log.Level logLevel)
        {
            CheckBox chk = GetCheckBoxForLevel(logLevel);
            if (chk != null)
                return chk.Checked;
            return false;
        }

        private CheckBox GetCheckBoxForLevel(Log.Level logLevel)
        {
            switch (logLevel)
            {
                case Log.Level.Debug:
                    return chkDebug;
                case Log.Level.Trace:
                    return chkTrace;
                case Log.Level.Info:
                    return chkInfo;
                case Log.Level.Warning:
                    return chkWarning;                                
                case Log.Level.Error:
                    return chkNormalError;                
                case Log.Level.CriticalError:
                    return chkCriticalError;                
                default:
                    return null;                    
            }
        }        

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void LogLevelCheckBoxesChanged(object sender, EventArgs e)
        {
            if (_checkBoxSelfUpdate)
                return;
            // The capture level is recomputed first so the new choice can take effect. A full
            // replay follows only when FullUpdateOnLevelChanged is set.
            UpdateRequiredLogLevel();            

            if(_fullUpdateOnLevelChanged)
                FullUpdate();
        }

        private void UpdateRequiredLogLevel()
        {
            // Takes the most verbose checked level. If Debug and Info are checked, Debug wins; if
            // none is checked, HighestPriority is used.
            Log.Level newLevel = Log.Level.HighestPriority;

            if (chkDebug.Checked)
                newLevel = Log.Level.Debug;
            else if (chkTrace.Checked)
                newLevel = Log.Level.Trace;
            else if (chkInfo.Checked)
                newLevel = Log.Level.Info;
            else if (chkWarning.Checked)
                newLevel = Log.Level.Warning;
            else if (chkNormalError.Checked)
                newLevel = Log.Level.Error;
            else if (chkCriticalError.Checked)
                newLevel = Log.Level.CriticalError;

            // The level is only changed when the boxes ask for more than the memory log already
            // keeps; a lower request leaves _maxLogLevel as it was.
            if ((int)newLevel > (int)Log.MemoryLog.LogLevel)
            {
                _maxLogLevel = newLevel;
                UpdateComboBoxToReflectLogs();
                Log.UpdateMaxLogLevel();
            }
        }

        private void ScrollDataGridToLastLine()
        {
            // Setting the first displayed row on an empty grid would throw.
            if (dtg.Rows.Count == 0)
                return;
            dtg.FirstDisplayedScrollingRowIndex = dtg.Rows.Count - 1;            
        }       

        private void PasteData()
        {
            if (!Clipboard.ContainsText())
            {
                MessageBox.Show(this, "A área de transferência não contém texto.", "Formato inválido", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                var text = Clipboard.GetText();
                // Splitting on both \r and \n and dropping empties means CRLF text yields no blank
                // entries. Each line is parsed as a log file line would be.
                var lines = text.Split(LINE_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
                foreach (var l in lines)
                    AddLogEntry(BackgroundLoader.ToLogEntry(l));                    
            }
        }

        private void OnCategoryItemCheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem currentItem = (ToolStripMenuItem)sender;
            LogCategory category = (LogCategory)(currentItem.Tag);
            // Turning a category on also clears rows of categories that are off. Turning one off
            // only stops new entries of that category, in ProcessLogMessage.
            if (currentItem.Checked)
            {
                category.Active = true;
                RemoveDisabledCategories();
            }
            else
            {
                category.Active = false;
            }
        }

        private void RemoveDisabledCategories()
        {
            lock (_logEntries)
            {
                // Runs backwards so RemoveAt does not shift entries that are still to be checked.
                for(int i = _logEntries.Count - 1; i >= 0; i--)
                {
                    ILogEntry logEntry = _logEntries[i];
                    if(logEntry.LogCategory != null && !logEntry.LogCategory.Active)
                        _logEntries.RemoveAt(i);
                }
            }
        }

        private void dtg_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            e.ContextMenuStrip = ctxGrid;
        }

        private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            ILogEntry logEntry;
            lock (_logEntries)
                logEntry = e.RowIndex < _logEntries.Count ? _logEntries[e.RowIndex] : null;
            // Writes straight to the file log with the entry's message, the column name and the
            // exception text. The error thus skips the listeners, and this form is one of them.
            string message = logEntry != null ? logEntry.Message : null;
            if (message == null)
                message = "(null)";
            //can't use Log here !!
            Log.FileLog.Log(new LogEntry(Log.Level.Error, DateTime.Now,
                                         String.Format("Error formatting LogEntry '{0}' in Column {2}: {1}", message,
                                                       Common.Print.PrintException(e.Exception),
                                                       dtg.Columns[e.ColumnIndex].Name)));
        }

        private void ctxGrid_Opening(object sender, CancelEventArgs e)
        {
            tsiDisableScreenUpdates.Checked = _disableScreenUpdates;
        }

        private void tsiDisableScreenUpdates_Click(object sender, EventArgs e)
        {
            // Resuming restarts the UI timer so rows added while paused show up.
            _disableScreenUpdates = !_disableScreenUpdates;
            if(!_disableScreenUpdates)
                tmUpdateUi.Start();   
        }
      
        #region Pending Entries

        private void ProcessPendingLogEntries()
        {                                        
            List<ILogEntry> entries;
            // The queue is swapped for a new list under the lock, so other threads can keep
            // queueing while this batch is filtered. The next queued entry then posts a new batch.
            lock (_logEntries)
            {
                if (_pendingLogEntries.Count == 0)
                    return;
                entries = _pendingLogEntries;
                _pendingLogEntries = new List<ILogEntry>();
            }

            // Filters run outside the lock so they can take time, or log, without blocking other
            // threads.
            foreach (var logEntry in entries)
            {
                foreach (var filter in _msgFilters)
                {
                    try
                    {
                        filter.Filter(logEntry);
                    }
                    catch (Exception)
                    {
                        //can't use Log here !!
                    }
                }
            }

            lock(_logEntries)
            {
                foreach(LogEntry logEntry in entries)
                    _logEntries.Add(logEntry);
            }
        }
        #endregion
    }
}
