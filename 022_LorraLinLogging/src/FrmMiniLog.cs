/*
 * Keeps a small always-on-top popup grid of recent log entries that appears near the bottom-right
 * corner of the screen when messages arrive. Entries come either from the memory log's event,
 * which is subscribed on Load and filtered by LevelToDisplay, or from ForceLogMessage. Both paths
 * end in AddLogEntry, which moves the call to the UI thread, appends the entry to the bound list
 * and shows the window. The list is bound to the grid through a BindingSource, so adding or
 * removing entries updates the rows, and hiding the form clears the list. When the user closes the
 * form it is hidden instead, after listing any entries that asked for confirmation.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using LorraLin.Common.Utils;
using System.Drawing;
using System.Diagnostics;
using LorraLin.Logging.Properties;

namespace LorraLin.Logging
{
  public partial class FrmMiniLog : Form, IFeedbackChannel
  {
    /// <summary>
    /// Shared form returned by Instance, created on first access.
    /// </summary>
    private static FrmMiniLog s_instance;
    /// <summary>
    /// Backing list of the displayed entries; every method that adds, removes or clears entries
    /// also uses it as the lock object.
    /// </summary>
    private BindingList<ILogEntry> _logEntries = new BindingList<ILogEntry>();
    private BindingSource _bindingSource = null;
    /// <summary>
    /// OnLogMessage ignores memory-log entries whose level number is greater than this; lower
    /// numbers are more severe, which is how CellFormatting and CheckAndHide compare levels.
    /// </summary>
    private Log.Level _levelToDisplay = Log.Level.Warning;
    private Control _mainControl = null;
    /// <summary>
    /// Set once ShowWindow displays the form; timer_Tick raises Opacity only while this is true.
    /// </summary>
    private bool _showing = false;

    //--------------------------------------
    public FrmMiniLog()
    {
      InitializeComponent();
      // Columns come from the designer, bound to Level and Message, so automatic column creation
      // is turned off.
      dtg.AutoGenerateColumns = false;
      _bindingSource = new BindingSource(_logEntries, "");
      dtg.DataSource = _bindingSource;
      // ShowWindow starts the fade from zero opacity only when transparency is allowed.
      AllowTransparency = true;
      // AddingNew starts tmUpdateData, which scrolls the grid to the last row once, on its next
      // tick.
      _logEntries.AddingNew += new AddingNewEventHandler(OnItemAdded);
    }

    //----------------------------------------
    public static FrmMiniLog Instance
    {
      get
      {
        if (s_instance == null)
          s_instance = new FrmMiniLog();
        return s_instance;
      }
    }

    #region Properties
    //-----------------------------------------
    public Log.Level LevelToDisplay
    {
      get { return _levelToDisplay; }
      set { _levelToDisplay = value; }
    }

    //-------------------------------------------
    public Control MainControl
    {
      get { return _mainControl; }
      set { _mainControl = value; }
    }

    //-------------------------------------------
    public int MsgCount
    {
      get { return _logEntries.Count; }
    }

    //--------------------------------------------
    public int VisibleRows
    {
      // Number of whole rows that fit in the grid after a 2 pixel border; for example, a 98 pixel
      // grid with 22 pixel rows gives 96/22 = 4.
      get { return (dtg.Height - 2) / this.RowHeight; }
      // Resizes the form, not the grid: rows times row height, plus the 2 pixel border, a
      // horizontal scrollbar, and the space the form adds around the grid (form height minus grid
      // height).
      set { this.Height = value * this.RowHeight + 2 + SystemInformation.HorizontalScrollBarHeight + (this.Height - dtg.Height); }
    }

    //--------------------------------------
    public int RowHeight
    {
      get { return dtg.RowTemplate.Height; }
    }

    //--------------------------------------
    public int NonRowHeight
    {
      // Form height not taken by rows: the space around the grid plus the 2 pixel border.
      get { return this.Height - dtg.Height + 2; }
    }

    #endregion

    #region Public methods
    //---------------------------------------
    public void ForceLogMessage(Log.Level logLevel, string message)
    {
      ForceLogMessage(logLevel, message, null, null, LogOptions.None);
    }

    //---------------------------------------
    public void ForceLogMessage(Log.Level logLevel, string message, LogOptions options)
    {
      ForceLogMessage(logLevel, message, null, null, options);
    }

    //---------------------------------------
    public void ForceLogMessage(Log.Level logLevel, string message, Deleg<object> detailsCallback, object userData)
    {
      ForceLogMessage(logLevel, message, detailsCallback, userData, LogOptions.None);
    }

    //---------------------------------------
    public void ForceLogMessage(Log.Level logLevel, string message, Deleg<object> detailsCallback, object userData, LogOptions options)
    {
      // Also writes the message to the normal log, tagged as coming from the popup; this path
      // skips the LevelToDisplay filter that OnLogMessage applies.
      Log.Write(logLevel, "{0} (Log view popup)", message);
      // The callback, user data and options travel with the entry, so btnDetails_Click,
      // RemoveByUserData and CheckAndHide can use them later.
      FeedbackLogEntry entry = new FeedbackLogEntry(logLevel, DateTime.Now, message);
      entry.DetailsCallback = detailsCallback;
      entry.UserData = userData;
      entry.Options = options;
      AddLogEntry(entry);
    }

    //----------------------------------------
    public void RemoveByUserData(object userData)
    {
      lock (_logEntries)
      {
        // i advances only when nothing was removed, because RemoveAt shifts the next entry into
        // position i; for example, matches at 0 and 1 are both removed while i stays 0.
        int i = 0;
        while (i < _logEntries.Count)
        {
          ILogEntry entry = _logEntries[i];
          FeedbackLogEntry fleLogEntry = entry as FeedbackLogEntry;
          // Compared by reference; plain log entries never match.
          if (fleLogEntry != null && fleLogEntry.UserData == userData)
            _logEntries.RemoveAt(i);
          else
            ++i;
        }
      }
    }
    #endregion

    #region IFeedbackChannel members
    //---------------------------------------
    public void HideFeedback()
    {
      this.Hide();
    }
    #endregion

    #region UI event handlers
    //---------------------------------------
    private void dtg_SelectionChanged(object sender, EventArgs e)
    {
      // Details acts on one entry, so it is enabled only when exactly one row is selected.
      btnDetails.Enabled = (dtg.SelectedRows.Count == 1);
    }

    //-----------------------------------------
    private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      // Grid data errors are logged as warnings instead of being left to the grid's own error
      // handling.
      Log.Exception(Log.Level.Warning, "Error in FrmMiniLog DataGrid", e.Exception);
    }

    //---------------------------------------
    private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      if (e.Value == null)
        return;

      // Every cell with a value gets custom formatting: the level picks a grey shade, and in the
      // image column the Level number picks an icon.
      e.FormattingApplied = true;
      DataGridViewColumn col = dtg.Columns[e.ColumnIndex];
      DataGridViewCell cell = dtg[e.ColumnIndex, e.RowIndex];
      LogEntry entry = (LogEntry)dtg.Rows[e.RowIndex].DataBoundItem;

      // Warning and more severe levels use DimGray, Info uses DarkGray, and less severe levels use
      // Gray.
      if (entry.Level <= Log.Level.Warning)
        e.CellStyle.ForeColor = Color.DimGray;
      else if (entry.Level == Log.Level.Info)
        e.CellStyle.ForeColor = Color.DarkGray;
      else if (entry.Level > Log.Level.Info)
        e.CellStyle.ForeColor = Color.Gray;
      switch (e.ColumnIndex)
      {
        case 0:
          Debug.Assert(col.Name == "colImage");
          DataGridViewImageCell imageCell = (DataGridViewImageCell)cell;
          int value = (int)entry.Level;
          // The level number is shifted down by one to index imageList; for example, level 3 shows
          // image 2. A level past the end of the list shows no image.
          if (value >= 0 && value - 1 < imageList.Images.Count)
            e.Value = imageList.Images[value - 1];
          else
            e.Value = null;
          break;
        case 1:
          Debug.Assert(col.Name == "colDescription");
          break;
      }
    }

    //------------------------------------------
    private void dtg_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
    {
      // Selects the new row, then restarts timEnableClose by switching it off and on, so Close
      // stays disabled until 500 ms pass without a new row.
      dtg.CurrentCell = dtg[0, e.RowIndex];
      timEnableClose.Enabled = false;
      timEnableClose.Enabled = true;
      btnClose.Enabled = false;
    }

    //------------------------------------------
    private void timer_Tick(object sender, EventArgs e)
    {
      DateTime now = DateTime.Now;
      // Fades in by 0.2 per 50 ms tick, so opacity reaches 1.0 after five ticks, about a quarter
      // of a second.
      if (_showing)
      {
        if (Opacity < 1.0)
          Opacity += 0.2;
      }
    }
    #endregion

    #region Form event handlers
    //---------------------------------------
    private void FrmMiniLog_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Only closes started by the user are cancelled and turned into a hide, so the form is not
      // disposed; closes for other reasons go ahead.
      if (e.CloseReason == CloseReason.UserClosing)
      {
        CheckAndHide();
        e.Cancel = true;
      }
    }

    //---------------------------------------
    private void btnClose_Click(object sender, EventArgs e)
    {
      CheckAndHide();
    }

    //--------------------------------------
    private void FrmMiniLog_VisibleChanged(object sender, EventArgs e)
    {
      // Hiding empties the list, so each time the popup appears it shows only messages received
      // since then.
      if (!Visible)
      {
        lock (_logEntries)
        {
          _logEntries.Clear();
        }
      }
    }

    //----------------------------------------
    private void timEnableClose_Tick(object sender, EventArgs e)
    {
      // One-shot: turns Close back on and stops itself until dtg_RowsAdded restarts it.
      btnClose.Enabled = true;
      timEnableClose.Enabled = false;
    }

    //-----------------------------------------
    private void tmUpdateData_Tick(object sender, EventArgs e)
    {
      // One-shot, so several entries added close together cause a single scroll.
      tmUpdateData.Enabled = false;
      ScrollDataGridToLastLine();
    }

    //-----------------------------------------
    private void btnCopy_Click(object sender, EventArgs e)
    {
      // Builds one line for each selected row, prefixed with a level letter in parentheses, for
      // example "(w) disk low". Unknown levels get a blank letter, and rows are taken in grid
      // order, not in the order they were selected.
      Clipboard.Clear();
      StringBuilder sb = new StringBuilder();
      foreach (DataGridViewRow row in dtg.Rows)
      {
        if (!row.Selected)
          continue;
        LogEntry entry = (LogEntry)row.DataBoundItem;
        char pref;
        switch (entry.Level)
        {
          case Log.Level.CriticalError:
            pref = 'c';
            break;
          case Log.Level.Error:
            pref = 'e';
            break;
          case Log.Level.Warning:
            pref = 'w';
            break;
          case Log.Level.Info:
            pref = 'i';
            break;
          case Log.Level.Debug:
            pref = 'd';
            break;
          case Log.Level.Trace:
            pref = 't';
            break;
          default:
            pref = ' ';
            break;
        }
        sb.Append("(" + pref + ") " + entry.Message + Environment.NewLine);
      }
      Clipboard.SetText(sb.ToString());
    }

    //---------------------------------------
    private void btnDetails_Click(object sender, EventArgs e)
    {
      // Only the first selected row is used.
      if (dtg.SelectedRows.Count < 1)
        return;

      DataGridViewRow row = dtg.SelectedRows[0];
      LogEntry entry = (LogEntry)row.DataBoundItem;

      FeedbackLogEntry fle = entry as FeedbackLogEntry;
      // Entries that carry a callback open their own details view with their user data; other
      // entries show their message in a box whose icon follows the level.
      if (fle != null && fle.DetailsCallback != null)
      {
        fle.DetailsCallback(fle.UserData);
      }
      else
      {
        MessageBoxIcon icon;
        switch (entry.Level)
        {
          case Log.Level.CriticalError:
          case Log.Level.Error:
            icon = MessageBoxIcon.Error;
            break;
          case Log.Level.Warning:
            icon = MessageBoxIcon.Warning;
            break;
          case Log.Level.Info:
            icon = MessageBoxIcon.Information;
            break;
          default:
            icon = MessageBoxIcon.None;
            break;
        }
        MessageBox.Show(this, entry.Message, "Detalhes - " + this.Text, MessageBoxButtons.OK, icon);
      }
    }

    //----------------------------------------
    private void FrmMiniLog_Load(object sender, EventArgs e)
    {
      // Memory-log messages reach the popup only after this subscription on Load; ForceLogMessage
      // does not depend on it.
      Log.MemoryLog.LogReceivedEvent += new Deleg<ILogEntry>(OnLogMessage);
    }

    #endregion

    #region Private Methods
    //------------------------------------------
    private void OnLogMessage(ILogEntry logEntry)
    {
      // Drops entries less severe than LevelToDisplay, and entries at Log.Level.HighestPriority.
      if (logEntry.Level > _levelToDisplay || logEntry.Level == Log.Level.HighestPriority)
        return;
      AddLogEntry(logEntry);
    }

    //----------------------------------------
    private void AddLogEntry(ILogEntry logEntry)
    {
      // Any exception from moving the call, adding the entry or showing the form is swallowed, so
      // a log call never fails because of the popup.
      try
      {
        // Calls from other threads are posted to the UI thread and return at once; if the form is
        // not created yet, the call continues on the current thread.
        if (InvokeRequired && Created)
        {
          BeginInvoke(new Deleg<LogEntry>(AddLogEntry), logEntry);
          return;
        }
        lock (_logEntries)
        {
          // Adding to the bound list adds a grid row, which fires dtg_RowsAdded.
          _logEntries.Add(logEntry);
        }
        ShowWindow();
      }
      catch (Exception)
      {
      }
    }

    //--------------------------------------
    void ShowWindow()
    {
      // Calls from other threads are posted to the UI thread; if the form has no handle yet,
      // nothing is posted.
      if (InvokeRequired)
      {
        if (Created)
          BeginInvoke(new DelegVoid(ShowWindow));
        return;
      }

      // The form is placed and faded in only when it is hidden and MainControl exists and is
      // created; MainControl decides which screen is used.
      if (Visible == false && _mainControl != null && _mainControl.Created)
      {
        Win32Utils.ShowWithoutActivation(this);
        
        Screen screen = Screen.FromControl(_mainControl);
        Rectangle rect = screen.WorkingArea;

        // Bottom-right of the working area minus the form size, moved in by 20 pixels; for
        // example, a 1920x1040 area at 0,0 and a 433x160 form give 1467,860.
        Point location = rect.Location + rect.Size - this.Size;
        location.X -= 20;
        location.Y -= 20;
        Location = location;

        _showing = true;
        if (AllowTransparency)
        {
          Opacity = 0.0;
          timer.Enabled = true;
        }
      }
    }

    //-------------------------------------
    private void CheckAndHide()
    {
      StringBuilder sb = new StringBuilder();
      // Only entries whose options include RequestConfirmation are collected; minLevel tracks the
      // most severe of them, starting from Debug.
      Log.Level minLevel = Log.Level.Debug;
      lock (_logEntries)
      {
        foreach (LogEntry entry in _logEntries)
        {
          FeedbackLogEntry fle = entry as FeedbackLogEntry;
          if (fle == null || (fle.Options & LogOptions.RequestConfirmation) == 0 )
            continue;

          if (fle.Level < minLevel)
            minLevel = fle.Level;
          // The warning heading from resources comes before the first item, and later items are
          // separated by a blank line.
          if (sb.Length == 0)
            sb.Append(Resources.MiniLogCloseWarning + Environment.NewLine + Environment.NewLine);
          else 
            sb.Append(Environment.NewLine + Environment.NewLine);
          sb.Append(" - ");
          sb.Append(fle.Message);
          sb.Append(" (");
          sb.Append( Utils.GetName( fle.Level));
          sb.Append(" - ");
          sb.Append(fle.Time.ToLongTimeString());
          sb.Append(")");
        }
      }
      // The icon follows the most severe collected level: Error or worse, then Warning, otherwise
      // Information. The form is hidden whether or not a message was shown, and hiding clears the
      // list.
      if (sb.Length != 0)
        MessageBox.Show(this, sb.ToString(), Resources.DetailsTitle, MessageBoxButtons.OK, minLevel <= Log.Level.Error ? MessageBoxIcon.Error : (minLevel <= Log.Level.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information));
      Hide();
    }

    //------------------------------------------
    private void ScrollDataGridToLastLine()
    {
      // An empty grid has no row to scroll to.
      if (dtg.Rows.Count == 0)
        return;
      dtg.FirstDisplayedScrollingRowIndex = dtg.Rows.Count - 1;
    }

    //---------------------------------------
    private void OnItemAdded(object sender, AddingNewEventArgs e)
    {
      tmUpdateData.Enabled = true;
    }
    #endregion
  }




}
