/*
 * Shows log entries as tiles in a list view and sizes itself, and the SplitContainer two levels
 * up, to fit them. Entries come from the memory log's LogReceivedEvent, subscribed on Load, or
 * from ForceLogMessage. Both paths queue into _pendingLogEntries through AddLogEntry, and the
 * TimerUiSignal later calls AddPendingLogEntries, which appends the items, grows the control and
 * scrolls to the last line. Item access locks on listView, and the queue locks on itself. Users
 * can hide the visible items or the last row, drag the top edge to resize, click an entry for
 * details, or move every entry into a separate FrmMiniLog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;

using LorraLin.Common.Utils;
using LorraLin.Common.UI;

namespace LorraLin.Logging {
  public partial class UcLogListView : UserControl, IFeedbackChannel {

    /// <summary>
    /// Nominal tile width in pixels. listView_Resize divides the list width by it to choose a
    /// column count, and the designer uses it as the initial tile width.
    /// </summary>
    private const int BASE_TILE_SIZE = 400;
    /// <summary>
    /// Win32 horizontal scroll message. With SB_LEFT as its code it scrolls the view back to the
    /// left edge after EnsureVisible.
    /// </summary>
    private const int WM_HSCROLL = 0x114;
    private const int SB_LEFT = 6;

    private string _appName;

    /// <summary>
    /// OnLogMessage drops entries whose level compares greater than this, and also drops
    /// HighestPriority entries.
    /// </summary>
    private Log.Level _levelToDisplay = Log.Level.HighestPriority;

    /// <summary>
    /// Screen cursor position at the last step of a top-edge drag. Point.Empty means no drag is in
    /// progress.
    /// </summary>
    private Point _mouseDownPos = Point.Empty;

    /// <summary>
    /// Height limit applied by CheckIncreaseSize, persisted through LoadState and SaveState.
    /// </summary>
    private int _maxHeight = 100;

    /// <summary>
    /// Counter raised once per added entry for the optional number prefix. It goes back to 0
    /// whenever the list is emptied.
    /// </summary>
    private int _lastItemIndex = 0;

    private bool _numberLogItems = false;

    private int _logItemsMaxColumns = 2;

    /// <summary>
    /// Its Callback is AddPendingLogEntries, so queued entries are added in batches rather than one
    /// by one.
    /// </summary>
    private TimerUiSignal _addLogEntries;

    /// <summary>
    /// Created the first time the list holds more than 10000 items and reused afterwards, so
    /// AddPendingLogEntries can recognise it by reference as the last item.
    /// </summary>
    private ILogEntry _tooManyItemsEntry;

    private List<ILogEntry> _pendingLogEntries = new List<ILogEntry>();

    [DllImport("user32.dll")]
    private static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);


    public UcLogListView() {
      InitializeComponent();

      // The signal is bound to this control, with a minimum interval of 1000 set just below.
      _addLogEntries = new TimerUiSignal(this, "UcLogListView.ScrollToLastSignal");
      _addLogEntries.MinSignalInterval = 1000;
      _addLogEntries.Callback += AddPendingLogEntries;
    }

    public string AppName {
      get { return _appName; }
      set { _appName = value; }
    }

    public Log.Level LevelToDisplay {
      get { return _levelToDisplay; }
      set { _levelToDisplay = value; }
    }

    /// <summary>
    /// Counts the items currently shown, which is fewer than the messages received once items are
    /// hidden or moved.
    /// </summary>
    public int MsgCount {
      get {
        lock(listView) {
          return listView.Items.Count;
        }
      }
    }

    /// <summary>
    /// Hides Control.Height so that setting it also moves the splitter. Padding is added unless the
    /// value is 0, so that 0 collapses the panel fully. In the second panel the distance is
    /// measured from the bottom. Example: client height 500, value 100, padding 4 and splitter
    /// width 4 give 500-100-4-4-2 = 390.
    /// </summary>
    public new int Height {
      get { return base.Height; }
      set {
        // Resize the parent splitter
        SplitContainer sc = this.Parent.Parent as SplitContainer;
        if(sc != null) {
          int paddingSize = this.Padding.Vertical + this.Parent.Padding.Vertical;
          if(value == 0)
            paddingSize = 0;
          if(sc.Panel1.Controls.Contains(this)) {
            sc.Panel1MinSize = 0;
            sc.SplitterDistance = value + paddingSize;
          }
          else if(sc.Panel2.Controls.Contains(this)) {
            // A Component in the second panel cannot be collapsed. Therefore we must hide it from the bottom
            int dist = sc.ClientSize.Height - value - paddingSize - sc.SplitterWidth - 2;
            if(dist < 0)
              dist = 0;
            sc.Panel2MinSize = 0;

            if(sc.Height > 0)
              sc.SplitterDistance = dist;
          }
        }
        base.Height = value;
      }
    }

    public int MaxHeight {
      get { return _maxHeight; }
      // Clamps to at least one row. Setting 5 while the last item is 14 pixels tall stores 15.
      set { _maxHeight = Math.Max(value, HeightInc); }
    }

    /// <summary>
    /// Row height is taken from the last item's bounds plus a 1-pixel separator, or 10 when the
    /// list is empty.
    /// </summary>
    protected int HeightInc {
      get {
        lock(listView) {
          if(listView.Items.Count != 0) {
            Rectangle last = listView.Items[listView.Items.Count - 1].Bounds;
            return last.Height + 1;  // Height () + Separator (1)
          }
          else
            return 10;
        }
      }
    }

    public int LogItemsMaxColumns {
      get { return _logItemsMaxColumns; }
      set { _logItemsMaxColumns = value; }
    }

    public bool NumberLogItems {
      get { return _numberLogItems; }
      set { _numberLogItems = value; }
    }

    public void LoadState(System.Xml.XmlDocument doc, System.Xml.XmlElement elem) {
      if(elem == null)
        return;
      // A missing attribute keeps the current value. This writes the field directly, so the
      // MaxHeight clamp is not applied.
      _maxHeight = Xml.GetAttributeInt(elem, "MaxHeight", _maxHeight);
    }

    public void SaveState(System.Xml.XmlDocument doc, System.Xml.XmlElement elem) {
      Xml.SetAttributeInt(elem, "MaxHeight", MaxHeight);
    }

    public void ForceLogMessage(Log.Level logLevel, string message) {
      ForceLogMessage(logLevel, message, null, null, LogOptions.None);
    }

    public void ForceLogMessage(Log.Level logLevel, string message, LogOptions options) {
      ForceLogMessage(logLevel, message, null, null, options);
    }

    public void ForceLogMessage(Log.Level logLevel, string message, Deleg<object> detailsCallback, object userData) {
      ForceLogMessage(logLevel, message, detailsCallback, userData, LogOptions.None);
    }

    /// <summary>
    /// Entries added here go straight to the queue, so the level and NoPopup filters in
    /// OnLogMessage are not applied. They carry local time.
    /// </summary>
    public void ForceLogMessage(Log.Level logLevel, string message, Deleg<object> detailsCallback, object userData, LogOptions options) {
      FeedbackLogEntry fle = new FeedbackLogEntry(logLevel, DateTime.UtcNow, message);
      fle.UserData = this;

      fle = new FeedbackLogEntry(logLevel, DateTime.Now, message);
      fle.DetailsCallback = detailsCallback;
      fle.UserData = userData;
      fle.Options = options;

      AddLogEntry(fle);
    }

    /// <summary>
    /// Removes only the first item whose FeedbackLogEntry.UserData is the same reference. Stopping
    /// right after Remove means the enumeration never continues over the changed collection. The
    /// control is not resized here.
    /// </summary>
    public void RemoveByUserData(object userData) {
      foreach(ListViewItem item in listView.Items) {
        FeedbackLogEntry fleAdd = item.Tag as FeedbackLogEntry;
        if(fleAdd == null || fleAdd.UserData != userData)
          continue;
        listView.Items.Remove(item);
        if(listView.Items.Count == 0)
          _lastItemIndex = 0;
        break;
      }
    }

    #region Event Handlers

    private void tsiHideVisible_Click(object sender, EventArgs e) {
      HideVisible();
    }

    private void btnHideVisible_Click(object sender, EventArgs e) {
      HideVisible();
    }

    /// <summary>
    /// Removes the bottom visual row. That is the last item plus each earlier item whose bottom
    /// lies below the last item's top. The backward scan stops at the first item entirely above it.
    /// The view then scrolls to the new last item and shrinks.
    /// </summary>
    private void btnHideLastLine_Click(object sender, EventArgs e) {
      List<ListViewItem> itemsToDelete = new List<ListViewItem>();
      lock(listView) {
        if(listView.Items.Count == 0)
          return;
        ListViewItem last = listView.Items[listView.Items.Count-1];
        Rectangle rcLast = last.Bounds;
        itemsToDelete.Add(last);
        for(int i = listView.Items.Count - 2; i >= 0; i--) {
          ListViewItem item = listView.Items[i];
          if(item.Bounds.Bottom <= rcLast.Top)
            break;
          itemsToDelete.Add(item);
        }
        foreach(ListViewItem item in itemsToDelete)
          listView.Items.Remove(item);
        if(listView.Items.Count != 0)
          EnsureVisibleWithoutRightScrolling(listView.Items[listView.Items.Count - 1]);
        CheckDecreaseSize();
      }
    }

    private void HideVisible() {
      List<int> itemsToDelete = new List<int>();
      lock(listView) {
        int count = listView.Items.Count;
        // Indices are collected from high to low so that the RemoveAt calls below never shift an
        // index that is still waiting to be removed.
        for(int i = count - 1; i >= 0; i--) {
          ListViewItem item = listView.Items[i];
          Rectangle rect = item.Bounds;
          // Vertically, an item counts only if it lies wholly inside the list's height.
          bool itemVisible = rect.Top >= 0 && rect.Bottom < listView.Height && (rect.Right > 0 || rect.Left < Width);
          if(itemVisible)
            itemsToDelete.Add(i);
        }
        foreach(int index in itemsToDelete)
          listView.Items.RemoveAt(index);
        if(listView.Items.Count == 0)
          _lastItemIndex = 0;
        CheckDecreaseSize();
      }
    }
    #endregion

    #region Log entries managemment

    public void HideFeedback() {
      Clear();
    }

    public void Clear() {
      lock(listView) {
        listView.Items.Clear();
      }
      _lastItemIndex = 0;
      // Goes through the Height setter, so the parent splitter collapses as well.
      this.Height = 0;
    }

    private void UcLogListView_Load(object sender, EventArgs e) {
      // Outside design mode the control starts collapsed. It subscribes to the log only if it is
      // enabled at load time.
      if(!this.DesignMode)
        Clear();
      if(this.Enabled)
        Log.MemoryLog.LogReceivedEvent += OnLogMessage;
    }

    /// <summary>
    /// Drops entries above the display level, entries this channel already showed itself (UserData
    /// is this), and NoPopup entries. Exceptions are discarded, so none reach the raiser of the log
    /// event.
    /// </summary>
    private void OnLogMessage(ILogEntry logEntry) {
      try {
        if(logEntry.Level > this._levelToDisplay || logEntry.Level == Log.Level.HighestPriority)
          return;

        FeedbackLogEntry fle = logEntry as FeedbackLogEntry;
        if(fle != null && ((fle.UserData as IFeedbackChannel) == this || (fle.Options & LogOptions.NoPopup) != 0))
          return;

        AddLogEntry(logEntry);
      }
      catch(Exception) {
      }
    }

    private void AddLogEntry(ILogEntry logEntry) {
      // Entries that arrive before the control's window exists are discarded, not queued.
      if(!this.Created)
        return;
      lock (_pendingLogEntries) {
        _pendingLogEntries.Add(logEntry);
        _addLogEntries.Signal();
      }
    }

    /// <summary>
    /// Items are built outside the listView lock. ImageIndex is the level's numeric value, which
    /// selects the matching imageList slot. With NumberLogItems on, a counter of 4 and the message
    /// "x", the item text is "5- x". If the last tile lands past the right edge, it is moved to
    /// column 0 one row lower.
    /// </summary>
    private void AddLogEntries(ICollection<ILogEntry> logEntries) {
      if(logEntries.Count == 0)
        return;
      ListViewItem []items = new ListViewItem[logEntries.Count];
      int i = 0;
      foreach(LogEntry logEntry in logEntries) {
        _lastItemIndex ++;
        string msg = logEntry.Message;
        if(NumberLogItems)
          msg = _lastItemIndex.ToString() + "- " + msg;
        ListViewItem item = new ListViewItem();
        item.Text = msg;
        item.ImageIndex = (byte)logEntry.Level;
        item.Tag = logEntry;
        items[i++] = item;
      }

      lock(listView) {
        if(!listView.Created)
          return;
        listView.Items.AddRange(items);
        bool itemsWereMoved = false;
        ListViewItem lastAdded = items[items.Length - 1];
        if(lastAdded.Bounds.Left > listView.Width) {
          itemsWereMoved = true;
        }
        if(itemsWereMoved)
          lastAdded.Position = new Point(0, lastAdded.Position.Y + lastAdded.Bounds.Height);
        CheckIncreaseSize(lastAdded);
        ScrollToLastLine();
      }
    }

    private void AddPendingLogEntries() {
      lock (_pendingLogEntries) {
        if(_pendingLogEntries.Count == 0)
          return;
        // Beyond 10000 items the warning entry is appended once. While it remains the last item,
        // later batches are thrown away. If it stops being the last item, the same instance is
        // appended again.
        if(listView.Items.Count > 10000) {
          // A too log list can make the UI unresponsive
          if(_tooManyItemsEntry == null)
            _tooManyItemsEntry = new LogEntry(Log.Level.Error, Log.Now, Properties.Resources.TooManyLogEntriesX0NewEntriesSupressed, listView.Items.Count.ToString("N0"));
          else if(ReferenceEquals(_tooManyItemsEntry, listView.Items[listView.Items.Count-1].Tag)) {
            _pendingLogEntries.Clear();
            return;
          }
          _pendingLogEntries.Add(_tooManyItemsEntry);
        }
        AddLogEntries(_pendingLogEntries);
        _pendingLogEntries.Clear();
      }
    }
    
    /// <summary>
    /// Grows only when the new item's bottom extends past the current height. A collapsed control
    /// reopens at 21 pixels. If one more row would pass the limit, height is set to the maximum and
    /// scrolling is enabled. Otherwise it grows one row, and a second row if a horizontal scrollbar
    /// still shows. Example: height 60, row 15, max 100 gives 75, or 90.
    /// </summary>
    private void CheckIncreaseSize(ListViewItem item) {
      if(Height >= _maxHeight)
        return;
      int heightInc = this.HeightInc;
      if(this.Height == 0) {
        this.Visible = true;
        this.Height = 21;
        this.Refresh();
      }
      else if(item.Bounds.Bottom > this.Height) {
        if(this.Height + heightInc > _maxHeight) // Size Limited
        {
          Log.Debug("UcLogListView - Max Size reached - Height={0} heightInc={1} addedItem.Bounds={2} MAX_HEIGHT={3}",
            this.Height, heightInc, item.Bounds, _maxHeight);
          if(!listView.Scrollable)
            listView.Scrollable = true;
          this.Height = _maxHeight;
        }
        else {  // Size increases
          for(int i = 0; i < 2; i++) {
            Log.Debug("UcLogListView - Increasing size - Height={0} heightInc={1} addedItem.Bounds={2}", Height, heightInc, item.Bounds);
            this.Height += heightInc;
            this.Refresh();
            if(!this.HScrollVisible)
              break;
          }
        }
      }
    }

    private void CheckDecreaseSize() {
      lock(listView) {
        int heightInc;
        if(listView.Items.Count != 0)
          heightInc = listView.Items[0].Bounds.Height;
        else
          heightInc = 12;
        // top starts at 0, so only negative tops widen the span.
        int top = 0;
        int bottom = 0;
        foreach(ListViewItem item in listView.Items) {
          if(item.Bounds.Top < top)
            top = item.Bounds.Top;
          if(item.Bounds.Bottom > bottom)
            bottom = item.Bounds.Bottom;
        }
        int heightSpan = bottom - top;

        if(heightSpan > 0 && heightSpan < heightInc)
          heightSpan = heightInc;

        // Shrinks to the items' span plus 6 when that is smaller than the list. Items from 0 to 30
        // in an 80-pixel list give 36. An empty list hides the control and collapses it to 0.
        if(heightSpan + 6 < listView.Height) {
          if(heightSpan > 0) {
            Log.Debug("UcLogListView - Decreasing size - Height={0} heightInc={1} heightSpan={2}+4", Height, heightInc, heightSpan);
            this.Height = heightSpan + 6;
          }
          else {
            Log.Debug("UcLogListView - Hiding control");
            this.Visible = false;
            this.Height = 0;
          }
        }
      }
    }

    #endregion

    #region View Utils
    /// <summary>
    /// A scrollbar is taken as shown when the gap between the outer size and the client size is at
    /// least the system scrollbar width.
    /// </summary>
    private bool VScrollVisible {
      get {
        Rectangle rcClient = listView.ClientRectangle;
        return (listView.Size.Width - rcClient.Width) >= SystemInformation.VerticalScrollBarWidth;
      }
    }

    private bool HScrollVisible {
      get {
        Rectangle rcClient = listView.ClientRectangle;
        return (listView.Size.Height - rcClient.Height) >= SystemInformation.HorizontalScrollBarHeight;
      }
    }

    #endregion

    #region Show messages details

    /// <summary>
    /// Uses only the first selected item. A feedback entry with a details callback gets that
    /// callback instead, leaving the dictionary empty so no box appears. Otherwise one box is built
    /// with the icon for the entry's level, and the message is cut to 2000 characters plus "...".
    /// </summary>
    private void ShowSelectedItemsDetails() {
      if(listView.SelectedItems.Count == 0)
        return;
      Dictionary<MessageBoxIcon, StringBuilder> d = new Dictionary<MessageBoxIcon, StringBuilder>();
      ListViewItem item = listView.SelectedItems[0];
      LogEntry logEntry = (LogEntry)item.Tag;
      FeedbackLogEntry fle = logEntry as FeedbackLogEntry;
      if(fle != null && fle.DetailsCallback != null) {
        fle.DetailsCallback(fle.UserData);
      }
      else {
        StringBuilder sb;
        switch (logEntry.Level) {
          default:
          case Log.Level.Trace:
          case Log.Level.Info:
          case Log.Level.Debug:
            sb = d.GetOrCreate(MessageBoxIcon.Information);
            sb.Append(Properties.Resources.DetailsTitle);
            break;
          case Log.Level.Warning:
            sb = d.GetOrCreate(MessageBoxIcon.Warning);
            sb.Append(Properties.Resources.AlertDetails);
            break;
          case Log.Level.Error:
          case Log.Level.CriticalError:
            sb = d.GetOrCreate(MessageBoxIcon.Error);
            sb.Append(Properties.Resources.ErrorDetails);
            break;
        }
        string msg = logEntry.Message;
        if(msg.Length > 2000)
          msg = msg.Substring(0, 2000) + "...";
        sb.Append(" :" + Environment.NewLine + Environment.NewLine);
        sb.Append(msg);
        sb.Append(Environment.NewLine + Environment.NewLine + Properties.Resources.Time + ": ");
        sb.Append(logEntry.Time);
      }
      string title = Properties.Resources.DetailsTitle;
      if(_appName != null)
        title += " - " + _appName;
      const MessageBoxButtons okButton = MessageBoxButtons.OK;
      StringBuilder tMsg;
      // Each icon key can hold text, so the boxes are shown in the order error, warning,
      // information.
      tMsg = d.Get(MessageBoxIcon.Error);
      if(tMsg != null)
        MessageBox.Show(this, tMsg.ToString(), title, okButton, MessageBoxIcon.Error);
      tMsg = d.Get(MessageBoxIcon.Warning);
      if(tMsg != null)
        MessageBox.Show(this, tMsg.ToString(), title, okButton, MessageBoxIcon.Warning);
      tMsg = d.Get(MessageBoxIcon.Information);
      if(tMsg != null)
        MessageBox.Show(this, tMsg.ToString(), title, okButton, MessageBoxIcon.Information);
    }

    #endregion

    #region Control resize

    /// <summary>
    /// A press within 3 pixels of the list's top starts a resize drag, recording the screen cursor
    /// position.
    /// </summary>
    private void listView_MouseDown(object sender, MouseEventArgs e) {
      // Control resize
      if(e.Y < 3)
        _mouseDownPos = Cursor.Position;
    }

    /// <summary>
    /// Any click ends a drag. A left click opens the details.
    /// </summary>
    private void listView_MouseClick(object sender, MouseEventArgs e) {
      _mouseDownPos = Point.Empty;

      // показываем детали сообщения, если бакнули 1 раз по нему
      if((e.Button & MouseButtons.Left) != 0)
        ShowSelectedItemsDetails();
    }

    private void UcLogListView_MouseMove(object sender, MouseEventArgs e) {
      if(e.Y < 3)
        this.Cursor = Cursors.SizeNS;
      else
        this.Cursor = Cursors.Default;

      // Control resize
      if(!_mouseDownPos.IsEmpty) {
        Point cursorPos = Cursor.Position;
        // Moving the mouse up by n pixels raises Height by n through the setter, so the splitter
        // follows.
        Height += _mouseDownPos.Y - cursorPos.Y;
        _mouseDownPos = cursorPos;
      }
    }

    #endregion

    private void listView_MouseMove(object sender, MouseEventArgs e) {
      // e.Y here is in list view coordinates, so the 3-pixel edge test applies to the list's own
      // top.
      UcLogListView_MouseMove(sender, e);
    }

    /// <summary>
    /// Copies every entry into a new FrmMiniLog, keeping details callbacks and options for feedback
    /// entries. It sets 3 to 12 visible rows according to the item count, then empties this list
    /// and shrinks it. The window opens with its bottom-right corner at the cursor, clamped inside
    /// the screen.
    /// </summary>
    private void tsiOpenNewWindow_Click(object sender, EventArgs e) {
      ToolStripMenuItem tsi = (ToolStripMenuItem)sender;
      FrmMiniLog log = new FrmMiniLog();
      lock(listView) {
        foreach(ListViewItem item in listView.Items) {
          LogEntry entry = (LogEntry)item.Tag;
          FeedbackLogEntry fle = entry as FeedbackLogEntry;
          if(fle != null) {
            log.ForceLogMessage(fle.Level, fle.Message, fle.DetailsCallback, fle.UserData, fle.Options);
          }
          else
            log.ForceLogMessage(entry.Level, entry.Message);
        }
        int VisibleRows = Math.Max(3, Math.Min(12, listView.Items.Count));
        log.VisibleRows = VisibleRows;
        listView.Items.Clear();
        CheckDecreaseSize();
      }

      Point defLocation = new Point(Cursor.Position.X - log.Width, Cursor.Position.Y - log.Height);
      log.StartPosition = FormStartPosition.Manual;
      log.Location = defLocation;

      Screen s = Screen.FromControl(log);
      if(log.Bottom > s.Bounds.Bottom)
        log.Top = s.Bounds.Bottom - log.Height;
      if(log.Right > s.Bounds.Right)
        log.Left = s.Bounds.Right - log.Width;
      if(log.Left < s.Bounds.Left)
        log.Left = s.Bounds.Left;
      if(log.Top < s.Bounds.Top)
        log.Top = s.Bounds.Top;

      log.Show(this);
    }

    /// <summary>
    /// Requires at least one item, which holds after AddRange of a non-empty batch.
    /// </summary>
    private void ScrollToLastLine() {
      EnsureVisibleWithoutRightScrolling(listView.Items[listView.Items.Count - 1]);
    }

    private void EnsureVisibleWithoutRightScrolling(ListViewItem item) {
      item.EnsureVisible();
      // EnsureVisible can scroll sideways, and this scrolls back to the left edge.
      SendMessage(item.ListView.Handle, WM_HSCROLL, SB_LEFT, 0);
    }

    private void listView_Resize(object sender, EventArgs e) {
      // Columns are width divided by 400, at least 1 and at most LogItemsMaxColumns. A width of
      // 1000 with a maximum of 2 and a 17-pixel scrollbar gives 2 tiles of (1000-17-4)/2 = 489.
      int colum_count = Math.Max(1, listView.Width / BASE_TILE_SIZE);
      int maxColumns = _logItemsMaxColumns;
      if(colum_count > maxColumns)
        colum_count = maxColumns;
      int newTileWidth = Math.Max(1, listView.Width - SystemInformation.VerticalScrollBarWidth - 4) / colum_count;
      listView.TileSize = new Size(newTileWidth, listView.TileSize.Height);
      listView.ArrangeIcons();
    }

    private void UcLogListView_Resize(object sender, EventArgs e) {
      // Stretches the upper button down to the lower button's top, overlapping it by one pixel.
      btnHideVisible.Height = btnHideLastLine.Top - btnHideVisible.Top + 1;
    }
  }
}
