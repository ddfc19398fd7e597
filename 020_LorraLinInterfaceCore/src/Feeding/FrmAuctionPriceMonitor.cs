using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Broker;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using ToolTip = System.Windows.Forms.ToolTip;

namespace LorraLin.Interface.Core.Feeding


{
  public class FrmAuctionPriceMonitor : FrmBase
  {
    /// <summary>
    /// Holds the asset and symbol sets chosen in the filter bar; the filter classes push their
    /// selections into it through SetValues, and Filter decides which securities get subscriptions
    /// and rows.
    /// </summary>
    private SecurityFilter _filter = new SecurityFilter();

    /// <summary>
    /// One market-data subscription per security Id; a key being present also means the security's
    /// event handlers are attached, so Subscribe returns early for it. Guarded by its own lock,
    /// separate from the lines lock.
    /// </summary>
    private Dictionary<int, ISubscription> _subscriptions = new Dictionary<int, ISubscription>();
    /// <summary>
    /// DataPropertyName given to every generated level column; cell formatting and tooltips
    /// recognise level columns by StartsWith on these two values and read the level number from
    /// column.Tag.
    /// </summary>
    private const string PX_MINUS = "PxMinus";
    private const string PX_PLUS = "PxPlus";
    private IRegistry _registry;
    /// <summary>
    /// Number of -i/+i column pairs currently in the grid; only the NumPxLevels setter changes it,
    /// after it has added or removed the columns.
    /// </summary>
    private int _numPxLevels = 0;
    private DtgColumnManager _dtgColManager;
    private CallbackFilterClass<string> _assetFc;
    private StringCallbackFilterClass _symbolFc;
    private IntFilterClass _numPxLevelsFc;
    /// <summary>
    /// Rows bound to dtg, so a row index equals an index into this list; null until OnLoad creates
    /// it.
    /// </summary>
    private BindingList<UiAuctionLine> _lines;
    /// <summary>
    /// Security Id to line. CreateNewLine registers a line here before the posted insert puts it
    /// into _lines, so GetLine(IUiSecurity) already finds it while the insert is pending and no
    /// second line is created.
    /// </summary>
    private Dictionary<int, UiAuctionLine> _linesDic = new Dictionary<int, UiAuctionLine>();
    private Regex _newsParseRegex;
    private SolidBrush _cellTextBrush;
    private SolidBrush _dtgBackgroundBrush;
    /// <summary>
    /// Latest LastBidAskUpdateDateTime seen by the book handlers; UpdateFormText shows it in the
    /// title and shows nothing while it is still MinValue.
    /// </summary>
    private DateTime _lastMdTime = DateTime.MinValue;
    /// <summary>
    /// Plain background bitmap shown in level cells that have no computed quantity; built in
    /// OnLoad.
    /// </summary>
    private Bitmap _bgImage;


    /// <summary>
    /// Wires three filter controls (asset, symbol, number of levels), builds the first level
    /// columns and subscribes to feed-wide security and news events, which OnClosed unsubscribes.
    /// </summary>
    public FrmAuctionPriceMonitor(IRegistry registry)
    {
      InitializeComponent();
      _registry = registry;

      // Asset : single combobox
      _assetFc = new CallbackFilterClass<string>("Asset", Resources.UnderlyingAssetRefSecurity8,
                                                 FillAsset, _filter.Asset.SetValues);
      // The filter offers assets produced by FillAsset and writes the chosen set into
      // _filter.Asset.
      _assetFc.AlwaysShowName = true;
      _assetFc.SaveRecent = true;
      _assetFc.AlwaysShowName = true;
      _assetFc.ShowWhenAllItemsEnabled = true;
      _assetFc.AcceptAllName = Resources.AllMasculine;
      ucFilter.AddFilterClass(_assetFc);
      ucFilter.UpdateControls(_assetFc, true);

      // Symbol : multiple symbol filter is using a simple 'StringCallBackFilter'
      _symbolFc = new StringCallbackFilterClass("Symbol", Resources.Symbol,
                                                FeedDataMngr.GetAllSymbolsTupleCollection, 
                                                _filter.Symbol.SetValues);
      // The symbol list comes from the feed's full symbol set; typed text is split on ';' and each
      // part is checked against that list.
      _symbolFc.SaveRecent = true;
      _symbolFc.AllowTyping = true;
      _symbolFc.ValidateTypedValue = true;
      _symbolFc.MultipleItemSeparators = new char[]{';'};
      _symbolFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.TextBox;
      _symbolFc.SetAcceptAll();
      ucFilter.AddFilterClass(_symbolFc);

      // Levels : simple textbox
      _numPxLevelsFc = new IntFilterClass("NumPxLevels", Resources.Levels);
      _numPxLevelsFc.SaveRecent = true;
      // Hooked before NumPxLevels is set so a changed level count in the textbox rebuilds the
      // columns through OnNumPxLevelChanged.
      _numPxLevelsFc.EnabledItemsChanged += OnNumPxLevelChanged;
      ucFilter.AddFilterClass(_numPxLevelsFc);
      // Builds five column pairs straight away; _lines is still null here, so the DataSource
      // assignment inside the setter binds nothing yet.
      NumPxLevels = 5;
      // Shows the same 5 in the textbox; if this raises EnabledItemsChanged, OnNumPxLevelChanged
      // sets NumPxLevels to the value it already has and no columns change.
      _numPxLevelsFc.SetEnabledItems(new int[] {NumPxLevels});

      //  Filter changes
      ucFilter.EnabledItemsChanged += OnEnabledItemsChanged;

      // Init grid columns and build price increment columns 
      _dtgColManager = new DtgColumnManager(this, dtg);

      // News parse regex
      _newsParseRegex = BuildNewsParseRegex();

      // Some events
      FeedDataMngr.SecurityAddedOrUpdated += OnSecurityAdded;
      // The method group binds to the OnNews overload whose signature matches the event's
      // delegate.
      FeedDataMngr.NewsReceived += OnNews;
    }

    /// <summary>
    /// Number of price steps shown on each side of the opening price. Setting it adds or removes
    /// column pairs, then reorders the display so the grid reads -N … -1, opening price, +1 … +N
    /// after the fixed columns.
    /// </summary>
    public int NumPxLevels
    {
      get { return _numPxLevels; }
      set
      {
        // Growing from 3 to 5 adds colPxMinus4/colPxPlus4 and colPxMinus5/colPxPlus5; each
        // column's Tag holds its level number for the formatting code.
        if (value > _numPxLevels)
        {
          // Add missing columns
          for (int i = _numPxLevels + 1; i <= value; ++i)
          {
            // Image columns, because the cell value is replaced in dtg_CellFormatting by a bitmap
            // holding quantity and price.
            DataGridViewImageColumn colMinus = new DataGridViewImageColumn();
            colMinus.Width = 40;
            colMinus.Name = "colPxMinus" + i;
            colMinus.DataPropertyName = PX_MINUS;
            colMinus.HeaderText = "-" + i;
            colMinus.Tag = i;
            dtg.Columns.Add(colMinus);

            DataGridViewImageColumn colPlus = new DataGridViewImageColumn();
            colPlus.Width = 40;
            colPlus.Name = "colPxPlus" + i;
            colPlus.DataPropertyName = PX_PLUS;
            colPlus.HeaderText = "+" + i;
            colPlus.Tag = i;
            dtg.Columns.Add(colPlus);
          }
        }
        else if (value < _numPxLevels)
        {
          // Remove extra columns
          for (int i = _numPxLevels; i > value; --i)
          {
            // Shrinking from 5 to 3 removes the pairs for levels 5 and 4, looked up by the names
            // given when they were added.
            var column = dtg.Columns["colPxMinus" + i];
            dtg.Columns.Remove(column);
            column = dtg.Columns["colPxPlus" + i];
            dtg.Columns.Remove(column);
          }
        }

        // reorder columns
        int colDispIdx = -1;
        // Finds the highest display index among the fixed columns, skipping the opening price and
        // all level columns, which are placed after it.
        foreach (DataGridViewColumn column in dtg.Columns)
        {
          if (column.DataPropertyName == "OpeningPx") continue;
          if (column.DataPropertyName.StartsWith(PX_MINUS)) continue;
          if (column.DataPropertyName.StartsWith(PX_PLUS)) continue;
          // Keeps only a larger index, so colDispIdx ends as the maximum; with fixed columns at
          // display 0–3 it ends at 3.
          if (column.DisplayIndex <= colDispIdx) continue;
          colDispIdx = column.DisplayIndex;
        }

        // Minus columns go from the highest level down so -1 sits next to the opening price.
        // Continuing the example with value 2: -2 gets 4, -1 gets 5, opening price 6, +1 gets 7,
        // +2 gets 8.
        for (int i = value; i >= 1; --i)
        {
          var column = dtg.Columns["colPxMinus" + i];
          column.DisplayIndex = ++colDispIdx;
        }
        dtg.Columns["colOpeningPx"].DisplayIndex = ++colDispIdx;
        for (int i = 1; i <= value; ++i)
        {
          var column = dtg.Columns["colPxPlus" + i];
          column.DisplayIndex = ++colDispIdx;
        }

        // Stored only after the reorder, because the loops above read value directly and the
        // remove loop needs the old count.
        _numPxLevels = value;
        // reset data to refresh columns
        dtg.DataSource = _lines; 
      }
    }

    /// <summary>
    /// Distinct rows touched by the selected cells, turned into lines by row index; this relies on
    /// the grid rows matching _lines positions.
    /// </summary>
    private ICollection<UiAuctionLine> SelectedRows
    {
      get
      {
        var dtgSelectedCells = this.dtg.SelectedCells;
        var ret = new HashSet<int>();
        var retLines = new List<UiAuctionLine>(dtgSelectedCells.Count);
        foreach (DataGridViewCell cell in dtgSelectedCells)
        {
          // Several selected cells in one row would otherwise add the same line more than once.
          if (ret.Contains(cell.RowIndex)) continue;
          ret.Add(cell.RowIndex);
          retLines.Add(_lines[cell.RowIndex]);
        }
        return retLines;
      }
    }

    /// <summary>
    /// Persists the taskbar flag and the filter selections under a "Filter" child element;
    /// LoadState reads the same names back.
    /// </summary>
    public override void SaveState(XmlDocument doc, XmlElement elem)
    {
      base.SaveState(doc,elem);
      Xml.SetAttributeBool(elem, "ShowInTaskbar", ShowInTaskbar);
      ucFilter.SaveState(Xml.GetOrCreateElement(elem, "Filter"));
    }
    public override void LoadState(XmlDocument doc, XmlElement elem)
    {
      ShowInTaskbar = Xml.GetAttributeBool(elem, "ShowInTaskbar", true);
      // Restoring the filter selections can raise EnabledItemsChanged; before OnLoad,
      // OnEnabledItemsChanged returns at once because _lines is still null.
      ucFilter.LoadState(Xml.GetElement(elem, "Filter"));
      Log.Trace("FrmAuctionMonitor.LoadState() - {0}", Print.PrintEnumerable(_assetFc.Items, ';'));
      base.LoadState(doc, elem);
    }

    /// <summary>
    /// Turns a headline into auction-time data, or null. A matched hour later than the current time
    /// of day gives a timed result; a matched dash-form gives a text-only result. Example with now
    /// at 09:58: an hour of 10:15:00 gives OpenTimeValue 10:15:00, while at 10:20 the same headline
    /// gives null.
    /// </summary>
    private NewsTimeData HasNews(IUiNews uiNews)
    {
      var parseRegex = _newsParseRegex;
      // The pattern's literals are lower case and it is built without IgnoreCase, so the headline
      // is lower-cased before matching.
      var m = parseRegex.Match(uiNews.Headline.ToLower());
      if (!m.Success)
      {
        return null;
      }
      // "hour" exists only inside the timed alternative of "hType", so it fails for the dash-form.
      Group hour = m.Groups["hour"];
      if (hour.Success)
      {
        TimeSpan time;
        // A matched but unparseable time is logged and yields null instead of falling through to
        // the dash-form check.
        if (!Utils.TryParseExact(hour.Value, @"HH\:mm\:ss", CultureInfo.InvariantCulture, out time))
        {
          Log.Error("Error parsing News auction time: '{0}'", hour.Value);
          return null;
        }

        // The current time comes from the registry's time source, not the machine clock, and only
        // its time of day is compared.
        var at = _registry.Get <ITimeSource>();
        DateTime now = at.GetCurrentDateTime();

        // News are for opening time in future.
        if (time > now.TimeOfDay)
        {
          // OpenTime keeps the TimeSpan text, while OpenTimeValue is what UpdateLineWithNews uses
          // to build a date.
          var ret = new NewsTimeData
          {
            OpenTime = time.ToString(),
            OpenTimeValue = time,
            OrigTime = uiNews.OrigTime,
          };
          return ret;
        }
      }

      // check random auction
      Group hType = m.Groups["hType"];
      // When the timed alternative matched but its hour was not in the future, hType starts with
      // that alternative's text rather than "- ", so the method returns null.
      if (hType.Success && hType.Value.StartsWith("- "))
      {
        var ret = new NewsTimeData
        {
          OpenTime = hType.Value.Substring(2),
          OrigTime = uiNews.OrigTime,
        };
        return ret;
      }


      return null;
    }

    /// <summary>
    /// Looks up the news list for the security and returns the HasNews result of the first item
    /// only, which may be null; a null or empty list also gives null.
    /// </summary>
    private NewsTimeData GetNews(IUiSecurity uiSec)
    {
      var newss = FeedDataMngr.GetNewsBySymbol(uiSec);
      if (newss != null)
      {
        foreach (IUiNews uiNews in newss)
        {
          var ret = HasNews(uiNews);
          return ret;
        }
      }
      return null;
    }
    /// <summary>
    /// Applies parsed news to a line. Timed news is placed on today's date and is applied only when
    /// the news is newer than the source of the line's current open time. Dash-form news sets the
    /// text time unconditionally.
    /// </summary>
    private void UpdateLineWithNews(UiAuctionLine line, NewsTimeData data)
    {
      // TimeSpan.MinValue is the marker NewsTimeData uses for news without a parsed time.
      if (data.OpenTimeValue != TimeSpan.MinValue)
      {
        // DateTime.Today is the local date, so 10:15:00 becomes 10:15 today in local time.
        var now = DateTime.Today;
        var time = now.Add(data.OpenTimeValue);
        // Prevents older news from overwriting an open time taken from newer group data or newer
        // news.
        if (data.OrigTime > line.OpenTimeOrigTime)
        {
          line.OpenTimeValue = time;
          line.OpenTimeOrigTime = data.OrigTime;
        }
        return;
      }

      // Random auction news
      if (data.OpenTime != null)
      {
        // Setting OpenTime also resets OpenTimeValue to MinValue, so the grid then shows the text
        // form.
        line.OpenTime = data.OpenTime;
        line.OpenTimeOrigTime = data.OrigTime;
      }
    }

    /// <summary>
    /// Remember: on this method update only the UiAuctionLine: do not start new threads here that updates grid cell
    /// </summary>
    private UiAuctionLine CreateNewLine(IUiSecurity uiSec)
    {
      // Builds a line from the security's current opening price and quantity. It registers the
      // line in _linesDic but not in _lines, so the caller must add it through AddLine_* or
      // UpdateLineAndAdd_*, and the caller is expected to hold the _lines lock.
      var line = new UiAuctionLine();
      line.UiSecurity = uiSec;
      line.OpeningPx = uiSec.OpeningPx;
      line.OpeningQty = uiSec.OpeningQty;
      var ts = _registry.Get<ITimeSource>();
      var nowTime = ts.GetCurrentDateTime();
      if (uiSec.Status.SecurityGroup != null)
      {
        var open = uiSec.Status.SecurityGroup.TradSesOpenTime;
        // The session open time from the security group is used only when it is set and still in
        // the future, and it is converted to local time for display.
        if (open != DateTime.MinValue && open > nowTime)
        {
          line.OpenTimeValue = uiSec.Status.SecurityGroup.TradSesOpenTime.ToLocalTime();
          line.OpenTimeOrigTime = uiSec.Status.SecurityGroup.TransactTime;
        }
      }

      // Only logs; it does not take the lock itself.
      if (!_lines.IsNotLockedOrNotDebug()) Log.Warning("FrmAuctionMonitor._lines should be locked on CreateNewLine()");
      // Assigning rather than calling Add means a repeated call for the same Id replaces the
      // dictionary entry instead of throwing.
      _linesDic[uiSec.Id] = line;
      return line;
    }

    /// <summary>
    /// Safe to call from any thread: all the work is posted to the UI thread with BeginInvoke,
    /// which needs the form's handle to exist.
    /// </summary>
    private void UpdateLineAndAdd_NonUI(UiAuctionLine line, NewsTimeData newsData)
    {
      BeginInvoke((Action<UiAuctionLine, NewsTimeData>)UpdateLineAndAdd_UI, line, newsData);
    }
    /// <summary>
    /// Runs on the UI thread. Level quantities and news are applied before the insert, so the row's
    /// first paint already has them.
    /// </summary>
    private void UpdateLineAndAdd_UI(UiAuctionLine line, NewsTimeData newsData)
    {
      // The bool result is ignored here because the row is inserted next and painted in full
      // anyway.
      UpdatePriceIncs(line);
      if (newsData != null) UpdateLineWithNews(line, newsData);
      AddLine_UI(line);
    }
    /// <summary>
    /// Used where no news has been fetched yet, such as the filter pass, which already runs on the
    /// UI thread.
    /// </summary>
    private void UpdateLineAndAdd_UI(UiAuctionLine line)
    {
      var newsData = GetNews(line.UiSecurity);
      UpdateLineAndAdd_UI(line, newsData);
    }

    /// <summary>
    /// Reacts to a single news item. Only securities that pass the filter and only headlines
    /// HasNews can parse are handled, and the line is created or updated under the _lines lock.
    /// </summary>
    private void OnNews(IUiNews uiNews)
    {
      // News without a symbol cannot be tied to a security or a line.
      if (uiNews.Symbol == null) return;
      IUiSecurity uiSec = FeedDataMngr.GetUiSecurity(uiNews.Symbol);
      if (uiSec == null) return;

      // The filter is checked here as well, because NewsReceived fires for every symbol and not
      // only for subscribed ones.
      if (!_filter.Filter(uiSec)) return;

      var newsData = HasNews(uiNews);
      if (newsData == null) return;

      using (_lines.Lock())
      {
        bool isNew = false;
        // The symbol lookup scans _linesDic, so it also finds a line whose insert is still
        // pending.
        var line = GetLine(uiNews.Symbol);
        if (line == null)
        {
          isNew = true;
          line = CreateNewLine(uiSec);
        }
        // The news is applied before the add is posted, so a new row already shows the announced
        // time.
        UpdateLineWithNews(line, newsData);
        if (isNew)
        {
          // This path only inserts the row; level quantities are computed by the next
          // UpdateLine_UI for the security.
          AddLine_NonUI(line);
          return;
        }
        // For an existing line, the posted update recomputes the levels and resets the row so the
        // new open time is painted.
        UpdateLine_NonUI(uiSec, uiSec.Status);
      }
    }
    /// <summary>
    /// Adapter with the event's two-argument signature; only the UI-side news object is used.
    /// </summary>
    private void OnNews(IUiNews uiNews,INews newsMsg)
    {
      OnNews(uiNews);
    }

    /// <summary>
    /// Built once in the constructor with RegexOptions.Compiled and reused for every headline. The
    /// named group hType covers both alternatives, and hour is nested inside the timed one.
    /// </summary>
    private Regex BuildNewsParseRegex()
    {
      // (call |leilao )de <sym> (prorrogado )?(?<hour>(ate as \d{2}:\d{2}:\d{2})|- randomico)
      var ret = new Regex(@"(call |leilao )de \w+ (prorrogado )?(?<hType>ate as (?<hour>\d{2}:\d{2}:\d{2})|- randomico)", RegexOptions.Compiled);
      // HasNews relies on the group names "hour" and "hType", so renaming them here breaks
      // parsing.
      return ret;
    }

    /// <summary>
    /// Replaces bound values with display values: a blank for a missing opening price, a
    /// symbol-over-maturity bitmap for the instrument, and a quantity-over-price bitmap for each
    /// level cell.
    /// </summary>
    private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      // Rows can briefly outnumber _lines while the bound list is changing; formatting such a row
      // would index past the list.
      if (_lines.Count <= e.RowIndex) return;
      var column = dtg.Columns[e.ColumnIndex];  
      var row = dtg.Rows[e.RowIndex];
      var line = _lines[e.RowIndex];
      var cell = dtg[e.ColumnIndex, e.RowIndex];

      // The switch keys on DataPropertyName and not on the column name, so the generated level
      // columns are handled below.
      switch (column.DataPropertyName)
      {
        case "OpeningPx":
          // double.MinValue is the "no opening price" marker; it would otherwise be printed as a
          // huge negative number.
          if (double.MinValue.Equals(e.Value))
          {
            e.Value = "";
            e.FormattingApplied = true;
          }
          break;
        // The symbol image is cached on the line and rebuilt only when the column width or row
        // height changes.
        case "Symbol":
          e.Value = line.GetSymbolImage(colInstrument.Width, row.Height, GetDtgBackgroundBrush(cell.Selected),
                                        GetCellTextBrush(), dtg.DefaultCellStyle.Font);
          e.FormattingApplied = true;
          break;
      }

      // The level number comes from column.Tag. A level with no computed quantity gets the blank
      // background image, so the cell never shows a broken-image glyph.
      if (column.DataPropertyName.StartsWith(PX_MINUS))
      {
        // Example: the column headed "-3" has Tag 3 and shows the line's third minus level.
        int i = (int)column.Tag;
        var valColumn = dtg.Columns["colPxMinus" + i];
        double qty = line.GetPxMinusQty(i);
        // Quantity is printed with no decimals on top; the price is printed below in a smaller
        // font.
        if (qty != Double.MinValue)
          e.Value = line.GetPxIncImage(valColumn.Width, row.Height, qty.ToString("N0"), line.GetPxMinusPx(i).ToString(),
                                       dtg.DefaultCellStyle.Font,
                                       GetDtgBackgroundBrush(cell.Selected),
                                       GetCellTextBrush());
        else
          e.Value = _bgImage;
        // Marks the value as final, so the grid does not try to convert the bitmap.
        e.FormattingApplied = true;
      }

      // Mirrors the minus branch, using the plus-side lists of the line.
      if (column.DataPropertyName.StartsWith(PX_PLUS))
      {
        int i = (int)column.Tag;
        var valColumn = dtg.Columns["colPxPlus" + i];
        double qty = line.GetPxPlusQty(i);
        if (qty != Double.MinValue)
          e.Value = line.GetPxIncImage(valColumn.Width, row.Height, qty.ToString("N0"), line.GetPxPlusPx(i).ToString(),
                                       dtg.DefaultCellStyle.Font,
                                       GetDtgBackgroundBrush(cell.Selected),
                                       GetCellTextBrush());
        else
          e.Value = _bgImage;
        e.FormattingApplied = true;
      }

    }

    /// <summary>
    /// Logs binding or conversion errors; with this handler attached, the grid does not show its
    /// default error dialog.
    /// </summary>
    private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      Log.Error("FrmAuctionManager.dtg_DataError - " + Print.PrintException(e.Exception));
    }

    private void dtg_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// Shows the formula string recorded by UpdatePriceIncs for the hovered level cell; the header
    /// row (index -1) and rows past the list get none.
    /// </summary>
    private void dtg_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
    {
      if (e.RowIndex == -1 || _lines.Count <= e.RowIndex) return;
      var column = dtg.Columns[e.ColumnIndex];
      var line = _lines[e.RowIndex];
      // Other columns leave ToolTipText unchanged, so the grid's default tooltip applies.
      if (column.DataPropertyName.StartsWith(PX_MINUS))
      {
        int i = (int) column.Tag;
        e.ToolTipText = line.GetPxMinusTooltip(i);
      }
      else if (column.DataPropertyName.StartsWith(PX_PLUS))
      {
        int i = (int)column.Tag;
        e.ToolTipText = line.GetPxPlusTooltip(i);
      }
    }

    /// <summary>
    /// Created on first use from the grid's default fore colour and reused for every cell image.
    /// </summary>
    private SolidBrush GetCellTextBrush()
    {
      if (_cellTextBrush == null) _cellTextBrush = new SolidBrush(dtg.DefaultCellStyle.ForeColor);
      return _cellTextBrush;
    }

    /// <summary>
    /// Created on first use from the grid's default back colour and shared by the cell images and
    /// _bgImage.
    /// </summary>
    private SolidBrush GetDtgBackgroundBrush(bool isSelected)
    {
      if (_dtgBackgroundBrush == null) _dtgBackgroundBrush = new SolidBrush(dtg.DefaultCellStyle.BackColor);
      return _dtgBackgroundBrush;
    }

    /// <summary>
    /// Dictionary lookup under the _lines lock; callers treat a null result as "no line for this
    /// security".
    /// </summary>
    private UiAuctionLine GetLine(IUiSecurity uiSec)
    {
      using (_lines.Lock())
      {
        var ret = _linesDic.Get(uiSec.Id);
        return ret;
      }
    }
    /// <summary>
    /// Finds the line's row position by a reference match on the security; returns null and an
    /// index of -1 when absent.
    /// </summary>
    private UiAuctionLine GetLineAndIndex(IUiSecurity uiSec, out int index)
    {
      using (_lines.Lock())
      {
        int count = _lines.Count;
        for (int i = 0; i < count; ++i)
        {
          if (_lines[i].UiSecurity == uiSec)
          {
            index = i;
            return _lines[i];
          }
        }
      }
      index = -1;
      return null;
    }
    /// <summary>
    /// Linear scan of _linesDic comparing symbols; it returns the first match, or null.
    /// </summary>
    private UiAuctionLine GetLine(string symbol)
    {
      using (_lines.Lock())
      {
        foreach (var line in _linesDic.Values)
        {
          if (line.Symbol == symbol) return line;
        }
      }
      return null;
    }

    /// <summary>
    /// The sender of a status event is the security itself, so it is cast and the whole
    /// add/update/remove decision is run again.
    /// </summary>
    private void OnSecStatusUpdated(object sender, IUiSecurityStatus status)
    {
      var uiSec = (IUiSecurity)sender;
      CheckAddUpdateOrRemoveLine(uiSec);
    }

    private void OnSecGroupStatusUpdated(object sender, SecurityTradingStatus status)
    {
    }

    /// <summary>
    /// The new opening price and quantity are copied onto the line first, because the level
    /// computation reads them from the line and not from the security.
    /// </summary>
    private void OnOpeningPxOrQtyUpdated(IUiSecurity uiSec)
    {
      var refUiSec = GetLine(uiSec);
      if (refUiSec != null)
      {
        // We have to update this in case the openning price/quantity could not be calculated
        refUiSec.OpeningPx = uiSec.OpeningPx;
        refUiSec.OpeningQty = uiSec.OpeningQty;
      }
      // Runs even when no line exists, so a security that has just gained an opening price can get
      // a row.
      CheckAddUpdateOrRemoveLine(uiSec);
    }


    /// <summary>
    /// double.MinValue is the feed's marker for "no theoretical opening price".
    /// </summary>
    private bool HasOpeningPx(IUiSecurity uiSec)
    {
      var ret = uiSec.OpeningPx != Double.MinValue;
      return ret;
    }

    /// <summary>
    /// Decides a security's row. A row is wanted when it is in auction with an opening price, or
    /// when its news has a parsed auction time. Otherwise any row is removed.
    /// </summary>
    private void CheckAddUpdateOrRemoveLine(IUiSecurity uiSec)
    {
      var st = uiSec.Status;
      bool hasAuction = st.IsInAuction;

      bool hasOpeningPx = HasOpeningPx(uiSec);
      var newsData = GetNews(uiSec);
      Log.Trace("FrmAuctionMonitor.CheckAddUpdateOrRemoveLine( '{0}' ) - hasAuction={1} hasOpeningPx={2} newsData='{3}'", uiSec.ShortDesc, hasAuction, hasOpeningPx, newsData);
      // && binds tighter than ||, so parseable news alone is enough for a row even when the
      // security is not in auction.
      if (hasAuction && hasOpeningPx || newsData != null)
      {
        // Holding the lock across lookup and creation keeps two feed threads from both creating a
        // line for one security.
        using (_lines.Lock())
        {
          var line = GetLine(uiSec);
          if (line != null)
          {
            UpdateLine_NonUI(uiSec, st);
            return;
          }

          // CreateNewLine needs this lock to be held; the insert itself is posted to the UI
          // thread.
          line = CreateNewLine(uiSec);
          UpdateLineAndAdd_NonUI(line, newsData);
        }
      }
      else
      {
        // The refresh is posted after the removal. UpdateLine_UI does nothing when it no longer
        // finds a line for the security.
        RemoveLine_NonUI(uiSec);

        using (_lines.Lock()) UpdateLine_NonUI(uiSec, st);
      }
    }

    /// <summary>
    /// Records the line in _linesDic at once, so feed threads see it, and posts the list insert to
    /// the UI thread.
    /// </summary>
    private void AddLine_NonUI(UiAuctionLine line)
    {
      using (_lines.Lock()) _linesDic[line.UiSecurity.Id] = line;
      BeginInvoke(new Action<UiAuctionLine>(AddLine_UI), line);
    }
    /// <summary>
    /// Keeps _lines ordered by maturity. A new line goes before the first line with a later or
    /// missing maturity, equal maturities keep arrival order, and a line without maturity goes to
    /// the end.
    /// </summary>
    private void AddLine_UI(UiAuctionLine line)
    {
      Log.Trace("FrmAuctionMonitor.AddLine_UI( {0} )", line.Symbol);
      IUiSecurity uiSec = line.UiSecurity;
      using (_lines.Lock())
      {
        // Example with maturities [Mar, Jun, none]: Apr is inserted at 1, Jul at 2 (before the
        // line without maturity), and a line without maturity is appended.
        if (uiSec.MaturityDate != null)
        {
          for (int i = 0; i < _lines.Count; ++i)
          {
            var other = _lines[i].UiSecurity;
            if (other.MaturityDate != null)
            {
              if (other.MaturityDate.Value <= uiSec.MaturityDate.Value)
                continue;
            }
            // Inserting into the bound list updates the grid; this is why the method must run on
            // the UI thread.
            _lines.Insert(i, line);
            return;
          }
        }
        _lines.Add(line);
      }
    }
    /// <summary>
    /// Posts a recompute and repaint of the security's row to the UI thread with the status as it
    /// is at posting time.
    /// </summary>
    private void UpdateLine_NonUI(IUiSecurity uiSec, IUiSecurityStatus status)
    {
      BeginInvoke(new Action<IUiSecurity, IUiSecurityStatus>(UpdateLine_UI), uiSec, status);
    }
    /// <summary>
    /// -1 and int.MinValue are the "all sides, all levels" marker checked below.
    /// </summary>
    private void UpdateLine_UI(IUiSecurity uiSec, IUiSecurityStatus status)
    {
      UpdateLine_UI(uiSec, status, -1, int.MinValue);
    }
    /// <summary>
    /// Refreshes one row. It may move the open time to newer security-group data, recomputes level
    /// quantities (all of them, or one side and level when a is not -1), resets the row so the grid
    /// repaints it, and updates the title time.
    /// </summary>
    private void UpdateLine_UI(IUiSecurity uiSec, IUiSecurityStatus status, int a, int i)
    {
      using (_lines.Lock())
      {
        UiAuctionLine line = GetLine(uiSec);

        if (line == null) return;

        // use the best of group update or the updates received in messages
        if (status.SecurityGroup != null)
        {
          // The group's session open time is used only if it is set, comes from a newer
          // transaction than the line's current source, is later than the line's current open
          // time, and is still in the future.
          var at = _registry.Get<ITimeSource>();
          var grp = status.SecurityGroup;
          var now = at.GetCurrentDateTime();
          // A dash-form line has OpenTimeValue MinValue, so a future group time that meets the
          // other conditions replaces its text time.
          if (grp.TradSesOpenTime != DateTime.MinValue && grp.TransactTime > line.OpenTimeOrigTime && grp.TradSesOpenTime > line.OpenTimeValue && grp.TradSesOpenTime > now)
          {
            if (grp.TransactTime != DateTime.MinValue) line.OpenTimeOrigTime = grp.TransactTime;
            line.OpenTimeValue = grp.TradSesOpenTime.ToLocalTime();
          }
        }

        // a == -1 is the marker from the two-argument overload for a full recompute.
        if (a == -1)
          UpdatePriceIncs(line);
        else
          UpdatePriceIncs(line, a, i);
        // A line found in _linesDic can be missing from _lines while its insert is pending or
        // after the user hid it, and then there is no row to reset.
        int index = _lines.IndexOf(line);
        if (index != -1) _lines.ResetItem(index);
      }

      UpdateFormText();
    }
    /// <summary>
    /// Posts the removal to the UI thread; safe to call when the security has no row.
    /// </summary>
    private void RemoveLine_NonUI(IUiSecurity uiSec)
    {
      BeginInvoke(new Action<IUiSecurity>(RemoveLine_UI), uiSec);
    }
    /// <summary>
    /// Removes every row for the security and its dictionary entry; the index is stepped back after
    /// RemoveAt so the row that moved into the freed slot is still checked.
    /// </summary>
    private void RemoveLine_UI(IUiSecurity uiSec)
    {
      using (_lines.Lock())
      {
        for (int index = 0; index < _lines.Count; ++index)
        {
          UiAuctionLine line = _lines[index];
          if (line.UiSecurity == uiSec)
          {
            Log.Trace("FrmAuctionMonitor.RemoveLine_UI( {0} ) - Removed line #{1}", uiSec.ShortDesc, index);
            _linesDic.Remove(uiSec.Id);
            _lines.RemoveAt(index);
            index--;
          }
        }
      }
    }

    /// <summary>
    /// Re-applies the filter to every security: it subscribes those that pass, unsubscribes the
    /// rest, and adds or removes rows. It runs on the UI thread (filter events and OnLoad), so the
    /// *_UI methods are called directly.
    /// </summary>
    private void OnEnabledItemsChanged(object sender, IEnumerable items)
    {
      // Filter events can arrive before OnLoad has created _lines.
      if (_lines == null) return;
      // Holds the feed's securities lock so the collection does not change during the walk.
      using (FeedDataMngr.SecuritiesSyncRoot.Lock())
      {
        foreach (IUiSecurity uiSec in FeedDataMngr.UiSecurities.Data)
        {
          bool hasLine = false;
          // Only concrete UiSecurity instances are handled; other IUiSecurity implementations are
          // skipped completely.
          var sec = uiSec as UiSecurity;
          if (sec != null)
          {
            // Securities are subscribed even when they have no row yet, so later status, price or
            // book events can create one.
            bool inFilter = _filter.Filter(uiSec);
            if (inFilter)
            {
              bool hasAuction = uiSec.Status.IsInAuction;
              bool hasOpeningPx = HasOpeningPx(uiSec);
              var newsData = GetNews(uiSec);
              // Same rule as CheckAddUpdateOrRemoveLine: auction with opening price, or parseable
              // news.
              if (hasAuction && hasOpeningPx || newsData != null)
              {
                hasLine = true;
              }
              Subscribe(uiSec);
            }
            else
            {
              // Only detaches this form's handlers; the _subscriptions entry and the feed
              // subscription are released in OnClosed.
              Unsubscribe(uiSec);
            }

            if (hasLine)
            {
              UiAuctionLine line;
              using (_lines.Lock())
              {
                line = GetLine(uiSec);
                // An existing line is kept as it is, and leaving the using block releases the
                // lock.
                if (line != null) continue;
                line = CreateNewLine(uiSec);
              }
              // Called outside the lock; UpdateLineAndAdd_UI takes the locks it needs itself.
              UpdateLineAndAdd_UI(line);
            }
            else
            {
              // Covers securities that left the filter as well as those that no longer qualify for
              // a row.
              RemoveLine_UI(uiSec);
            }
          }
        }
      }
    }

    /// <summary>
    /// Recomputes every level on both sides from the current books and returns true if any stored
    /// quantity or price changed. Without an opening price, or while the security and its group are
    /// trading, the levels are cleared instead.
    /// </summary>
    private bool UpdatePriceIncs(UiAuctionLine line)
    {
      double thPx = line.OpeningPx;
      if (thPx == double.MinValue || line.UiSecurity.Status.IsSecurityAndGroupTrading)
      {
        return line.ClearPxIncs();
      }

      bool ret = false;
      var uiSec = line.UiSecurity;
      int numPxLevels = NumPxLevels;

      StringBuilder sbCheck = null;
      // Locks the lines and both books together, so all levels are computed from one consistent
      // snapshot of the book.
      using (Safe.LockMulti(new object[] {_lines, uiSec.BuyOffers, uiSec.SellOffers}))
      {
        // thQty is the volume both sides can trade at the opening price. Example book: buys
        // 10.02×300 and 10.00×500, sells 9.99×200 and 10.00×400, thPx 10.00. Buy volume at or
        // above 10.00 is 800, sell volume at or below it is 600, so thQty is 600.
        var bothQtys = new double[] {GetPxBuyQty(uiSec, thPx), GetPxSellQty(uiSec, thPx)};
        var thQty = Math.Min(bothQtys[0], bothQtys[1]);

        // a = 0 fills the plus columns (prices above thPx) and a = 1 fills the minus columns
        // (prices below it).
        for (int a = 0; a < 2; ++a)
        {
          for (int i = 1; i <= numPxLevels; ++i)
          {
            // |= keeps the result true once any level has changed.
            ret |= UpdatePriceIncs(line, a, i, thQty, sbCheck);
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Same as the full version for one side and level; it has no trading-state check, so only a
    /// missing opening price clears the levels.
    /// </summary>
    private bool UpdatePriceIncs(UiAuctionLine line, int a, int i)
    {
      double thPx = line.OpeningPx;
      if (thPx == double.MinValue)
      {
        return line.ClearPxIncs();
      }

      bool ret = false;
      var uiSec = line.UiSecurity;
      int numPxLevels = NumPxLevels;

      StringBuilder sbCheck = null;
      using (Safe.LockMulti(new object[] {_lines, uiSec.BuyOffers, uiSec.SellOffers}))
      {
        var bothQtys = new double[] { GetPxBuyQty(uiSec, thPx), GetPxSellQty(uiSec, thPx) };
        var thQty = Math.Min(bothQtys[0], bothQtys[1]);
        ret |= UpdatePriceIncs(line, a, i, thQty, sbCheck);
      }

      return ret;
    }

    /// <summary>
    /// Computes one level: px is thPx plus or minus i price increments, and the result is the
    /// quantity stored for that px. It starts from thQty less the volume already on side a at px,
    /// adds or subtracts one round lot, caps a negative result by the volume resting ahead of px,
    /// and then loops while the opposite book, taking that quantity, reaches past px.
    /// </summary>
    private bool UpdatePriceIncs(UiAuctionLine line, int a, int i, double thQty, StringBuilder sbCheck)
    {
      bool ret = false;
      var uiSec = line.UiSecurity;

      // Without a minimum increment the step is 0.01; without a round lot the lot is 0, so no lot
      // is added.
      var pxInc = uiSec.MinPriceIncrement ?? 0.01;
      var thPx = line.OpeningPx;
      var lot = uiSec.RoundLot ?? 0;

      // side2 is the opposite book: 0 is buy and 1 is sell throughout this class.
      int side2;
      if (a == 0)
        side2 = 1;
      else
        side2 = 0;

      double px;
      // With thPx 10.00, increment 0.01 and i = 1, px is 10.01 for a = 0 and 9.99 for a = 1.
      if (a == 0)
        px = thPx + pxInc * i;
      else
        px = thPx - pxInc * i;

      // For a = 0 this is buy volume at or above px; for a = 1 it is sell volume at or below px.
      double sideQty = GetPxQty(a, uiSec, px);
      double altQty = GetPxQty(side2, uiSec, px);

      // After the swap below, index 0 always holds buy volume at px and index 1 holds sell volume
      // at px, whatever a is.
      var sideQtys = new double[] { sideQty, altQty };
      if (a == 1) Utils.Swap(ref sideQtys[0], ref sideQtys[1]);

      // Worked example, using the book above with a 100 lot, a = 0, px 10.01: sideQty is 300 (only
      // 10.02), so q = 600 - 300 = 300.
      double q = thQty - sideQty;
      
      double q2;
      int placeSide;
      // A q that is negative by less than the tolerance still counts as non-negative. Continuing
      // the example: q2 = 100, placeSide = 0, and q becomes 400.
      if (q >= -Utils.ComparisonTolerance)
      {
        q2 = lot;
        placeSide = a;
      }
      else
      {
        q2 = -lot;
        placeSide = side2;
      }
      // The loop below walks the book opposite to placeSide.
      int otherSide = (placeSide == 0 ? 1: 0);
      q += q2;

      // The tooltip is overwritten by each later step, so the cell shows the formula of the last
      // step that changed q.
      line.SetPxTooltip(a, i, $"{q:N0} = {thQty:N0} - {sideQty:N0} + lot = thQty - sideQty + lot");

      double minQtyBeforePx;
      // For a negative q, the size is capped by the volume resting on side a at prices strictly
      // better than px, plus one lot.
      if (q < 0)
      {
        // For a = 0 this sums buys priced above px; for a = 1 it sums sells priced below px.
        minQtyBeforePx = GetMinQtyToTakeOffersBeforePx(a, uiSec, px) + lot;
        if (minQtyBeforePx < Math.Abs(q) + Utils.ComparisonTolerance)
        {
          q = -minQtyBeforePx;
          line.SetPxTooltip(a, i, $"{q:N0} = {minQtyBeforePx - lot:N0} - roundLot = MinQtyBeforePx( {px} ) - roundLot");
        }
      }

      // Repeats until taking sideQtys[placeSide] + |q| from book x no longer reaches past px, or
      // book x is too shallow. Example for a = 1, px 9.99: q = 600 - 200 + 100 = 500 and placeSide
      // = 1. Taking 200 + 500 = 700 from the buys ends at 10.00, which is above 9.99, so q becomes
      // 800 - 200 + 100 = 700. Taking 900 then exceeds the book, so the loop stops with q 700.
      for (int x = otherSide;;)
      {
        double lastQty;
        if (x == 0)
        {
          double remainQty = sideQtys[placeSide] + Math.Abs(q);
          lastQty = GetLastPxForQty(x, uiSec, remainQty);
          if (lastQty == Double.MinValue) break;
          // On the buy book, a last price at or below px means px is no longer passed and q
          // stands.
          if (px > lastQty - Utils.ComparisonTolerance) break;
        }
        else
        {
          double remainQty = sideQtys[placeSide] + Math.Abs(q);
          lastQty = GetLastPxForQty(x, uiSec, remainQty);
          if (lastQty == Double.MinValue) break;
          // On the sell book, the loop stops once the last price is at or above px.
          if (px < lastQty + Utils.ComparisonTolerance) break;
        }
        // Despite its name, lastQty holds a price; this is the whole volume on side x up to that
        // price.
        double attemptedQty = GetPxQty(x, uiSec, lastQty);

        // The quantity is recomputed from the volume reached, less what already sits on the
        // placing side, plus one lot.
        q = attemptedQty - sideQtys[placeSide] + Math.Abs(q2);
        // If q2 is negative we have to substract the previously calculated
        // value of q, because we did not update it before to discount q2
        // from it yet as we do in the code right above.
        if (q2 < 0)
        {
          q = -q;
        }
        line.SetPxTooltip(a, i, $"{q:N0} = {attemptedQty:N0} - {sideQtys[a]:N0} + lot = counterLastPxQty ({lastQty}) - sideQty + lot");
      }

      // In the first example, book x (sells, 600 in total) cannot supply 300 + 400 = 700, so the
      // loop breaks at once and the plus-1 level stores 400 at 10.01.
      ret |= line.SetPxQty(a, i, q, px);
      return ret;
    }

    /// <summary>
    /// Side 0 reads the buy book and side 1 the sell book, each cumulated up to px from its best
    /// price.
    /// </summary>
    private double GetPxQty(int a, IUiSecurity uiSec, double px)
    {
      double ret;
      if (a == 0)
        ret = GetPxBuyQty(uiSec, px);
      else
        ret = GetPxSellQty(uiSec, px);

      return ret;
    }

    /// <summary>
    /// Side 0 walks the buy book, side 1 the sell book.
    /// </summary>
    private double GetLastPxForQty(int a, IUiSecurity uiSec, double qty)
    {
      double ret;
      if (a == 0)
        ret = GetLastPxForQty(uiSec.BuyOffers, qty);
      else
        ret = GetLastPxForQty(uiSec.SellOffers, qty);

      return ret;
    }

    /// <summary>
    /// Walks the book from its best offer, subtracting each quantity, and returns the price at
    /// which the running total covers qty. Example: sells 9.99×200, 10.00×400 and qty 500 give
    /// 10.00. A book that cannot cover qty, empty books included, gives double.MinValue.
    /// </summary>
    private double GetLastPxForQty(BindingList<UiOffer> offers, double qty)
    {
      double lastPx = Double.MinValue;
      int count = offers.Count;
      for (int i = 0; i < offers.Count; ++i)
      {
        // The price is taken before the check, so the offer that completes the quantity is the one
        // returned.
        qty -= offers[i].Qty;
        lastPx = offers[i].Price;
        if (qty < Utils.ComparisonTolerance) break;
      }
      // Quantity left over means the whole book was used without covering qty.
      if (qty > Utils.ComparisonTolerance) return Double.MinValue;
      return lastPx;
    }

    /// <summary>
    /// Buy offers are ordered by falling price and sell offers by rising price, which the
    /// increasing flag passes on.
    /// </summary>
    private double GetMinQtyToTakeOffersBeforePx(int a, IUiSecurity uiSec, double px)
    {
      double ret;
      if (a == 0)
        ret = GetMinQtyToTakeOffersBeforePx(a, uiSec.BuyOffers, px, false);
      else
        ret = GetMinQtyToTakeOffersBeforePx(a, uiSec.SellOffers, px, true);

      return ret;
    }

    /// <summary>
    /// Sums offers strictly better than px and stops at the first offer at or beyond px. Example:
    /// sells 9.99×200, 10.00×400 with px 10.00 give 200. The early stop depends on the book being
    /// sorted.
    /// </summary>
    private double GetMinQtyToTakeOffersBeforePx(int a, BindingList<UiOffer> offers, double px, bool increasing)
    {
      double ret = 0;
      int count = offers.Count;
      for (int i = 0; i < offers.Count; ++i)
      {
        double offerPx = offers[i].Price;
        if (increasing)
        {
          if (offerPx > px - Utils.ComparisonTolerance) return ret;
        }
        else
        {
          if (offerPx < px + Utils.ComparisonTolerance) return ret;
        }
        ret += offers[i].Qty;
      }
      return ret;
    } 
    /// <summary>
    /// Builds a new list holding the same offers, then adds qtyToInc at px to the copy; the
    /// caller's list is untouched, because IncPxQty replaces items instead of changing them.
    /// </summary>
    private BindingList <UiOffer> CopyAndIncPxQty(BindingList<UiOffer> offers, double px, double qtyToInc, bool increasingPxs)
    {
      BindingList<UiOffer> ret = new BindingList<UiOffer>();
      foreach (var offer in offers)
      {
        ret.Add(offer);
      }
      IncPxQty(ret, px, qtyToInc, increasingPxs);
      return ret;
    }
    /// <summary>
    /// Adds qtyToInc at px in a list sorted in the given direction. An empty list gets a single new
    /// offer. Example (rising prices 10.00, 10.01, 10.02, px 10.01): the 10.01 entry is replaced by
    /// one with the summed quantity. Example (rising 10.02, px 10.01): a new offer is inserted at
    /// 0.
    /// </summary>
    private void IncPxQty(BindingList<UiOffer> offers, double px, double qtyToInc, bool increasingPxs)
    {
      // max and min widen px by the tolerance on each side for the price comparisons.
      double max = px + Utils.ComparisonTolerance, min = px - Utils.ComparisonTolerance;
      int count = offers.Count;
      int i = 0;
      // Stops at the last index whose next price is not beyond px; for an empty list count - 1 is
      // -1 and the loop does not run.
      for (; i < count - 1; ++i)
      {
        if (increasingPxs)
        {
          if (offers[i + 1].Price > max) break;
        }
        else
        {
          if (offers[i + 1].Price < min) break;
        }
      }

      // i stays 0 when the list is empty, so this branch adds the first offer.
      if (offers.Count <= i)
      {
        offers.Add(new UiOffer(px, qtyToInc));
      }
      else if (increasingPxs)
      {
        // A price not above max is merged at px; a higher price means px belongs before it.
        if (offers[i].Price < max)
          offers[i] = new UiOffer(px, offers[i].Qty + qtyToInc);
        else
          offers.Insert(i, new UiOffer(px, qtyToInc));
      }
      else
      {
        if (offers[i].Price > min)
          offers[i] = new UiOffer(px, offers[i].Qty + qtyToInc);
        else
          offers.Insert(i, new UiOffer(px, qtyToInc));
      }

    }

    /// <returns>The qty and not used</returns>
    private double GetPxQty(BindingList <UiOffer> offers, double px, bool increasing, out double lastPx)
    {
      // Cumulates offers from the best one up to px inclusive; lastPx is the last price included,
      // or double.MinValue when no offer qualifies.
      lastPx = Double.MinValue;
      double ret = 0;
      // i holds the count and j is the position; the loop stops early at the first offer beyond
      // px.
      for (int i = offers.Count, j = 0; j < i; ++j)
      {
        if (increasing)
        { 
          if (offers[j].Price > px + Utils.ComparisonTolerance)
            break;
        }
        else
        {
          if (offers[j].Price < px - Utils.ComparisonTolerance)
            break;
        }
        ret += offers[j].Qty;
        lastPx = offers[j].Price;
      }
      return ret;
    }

    /// <summary>
    /// Volume of buys priced at or above px. It stops at the first lower price, so BuyOffers must
    /// be ordered by falling price. Example: 10.02×300, 10.00×500 give 800 at 10.00 and 300 at
    /// 10.01.
    /// </summary>
    private double GetPxBuyQty(IUiSecurity uiSec, double px)
    {
      double ret = 0;
      for (int i = uiSec.BuyOffers.Count, j = 0; j < i; ++j)
      {
        if (uiSec.BuyOffers[j].Price < px - Utils.ComparisonTolerance)
          break;
        ret += uiSec.BuyOffers[j].Qty;
      }
      return ret;
    }

    /// <summary>
    /// Volume of sells priced at or below px. SellOffers must be ordered by rising price. Example:
    /// 9.99×200, 10.00×400 give 600 at 10.00 and 200 at 9.99.
    /// </summary>
    private double GetPxSellQty(IUiSecurity uiSec, double px)
    {
      double ret = 0;
      for (int i = uiSec.SellOffers.Count, j = 0; j < i; ++j)
      {
        if (uiSec.SellOffers[j].Price > px + Utils.ComparisonTolerance)
          break;
        ret += uiSec.SellOffers[j].Qty;
      }
      return ret;
    }

    /// <summary>
    /// Same test as HasOpeningPx: true when the feed has a theoretical opening price.
    /// </summary>
    private bool CheckAuctionPx(IUiSecurity uiSec)
    {
      var ret = uiSec.OpeningPx != double.MinValue;
      return ret;
    }

    /// <summary>
    /// Creates _lines here, so line handling only starts once the form loads. It then binds the
    /// grid, builds the blank level image and runs the first filter pass, which subscribes and adds
    /// rows.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      Log.Trace("FrmAuctionMonitor.OnLoad()");

      // The names given to both locks are passed to SetLockName.
      _lines = new BindingList<UiAuctionLine>();
      _lines.SetLockName("AuctionMonitor lines");
      _subscriptions.SetLockName("FrmAuctionPriceMonitor._subscriptions");

      // Without AutoGenerateColumns = false, the grid would add a column for every public property
      // of UiAuctionLine.
      dtg.AutoGenerateColumns = false;
      dtg.DataSource = _lines;

      // 32×32 is only the bitmap's own size; it is what level cells without data receive.
      _bgImage = new Bitmap(32, 32);
      using (Graphics gr = Graphics.FromImage(_bgImage))
      {
        // The clip bounds of a graphics object created from a bitmap cover the whole bitmap, so
        // every pixel gets the background colour.
        gr.FillRectangle(GetDtgBackgroundBrush(false), gr.ClipBounds);
      }

      // null sender and items: the pass reads the filter state from _filter and not from the
      // arguments.
      OnEnabledItemsChanged(null, null);
      UpdateFormText();
    }

    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);
      Log.Trace("FrmAuctionMonitor.OnClosed()");


      // Detaches the feed-wide events attached in the constructor, so no callbacks arrive after
      // close.
      FeedDataMngr.SecurityAddedOrUpdated -= OnSecurityAdded;
      FeedDataMngr.NewsReceived -= OnNews;
      List<ISubscription> subs;
      // Takes the securities lock first, then the subscriptions lock, the same order the filter
      // pass can produce when Subscribe runs inside it.
      using (FeedDataMngr.SecuritiesSyncRoot.Lock())
      using (_subscriptions.Lock())
      {
        // Detaches this form's handlers from every subscribed security before the list is copied
        // and cleared.
        foreach (ISubscription sub in _subscriptions.Values)
        {
          var uiSec = FeedDataMngr.GetUiSecurity(sub.Security);
          Unsubscribe(uiSec, sub);
        }
        subs = new List<ISubscription>(_subscriptions.Values.Count);
        subs.AddRange(_subscriptions.Values);
        _subscriptions.Clear();
      }
      // Released outside both locks with the same requester name used by Subscribe.
      FeedDataMngr.SubscriptionManager.Unsubscribe(subs, "Auct Px Mon");
    }

    /// <summary>
    /// Attaches this form's handlers to the security and requests imbalance, opening, settlement
    /// and book data for it. An Id already present in _subscriptions returns at once, so handlers
    /// are never attached twice.
    /// </summary>
    private void Subscribe(IUiSecurity uiSec)
    {
      using (_subscriptions.Lock())
      {
        if (_subscriptions.ContainsKey(uiSec.Id)) return;

        // Group events are hooked only when a group exists; Unsubscribe uses the same check when
        // detaching.
        if (uiSec.Status.SecurityGroup != null) 
          uiSec.Status.SecurityGroup.StatusUpdated += OnSecGroupStatusUpdated;
        uiSec.Status.StatusUpdated += OnSecStatusUpdated;
        uiSec.OpeningPxQtyImbalanceyUpdated += OnOpeningPxOrQtyUpdated;
        uiSec.BidsUpdated += OnBidsUpdated;
        uiSec.AsksUpdated += OnAsksUpdated;
      }

      // The feed request is made outside the lock; the entry is stored only after it returns.
      var sub2 = FeedDataMngr.SubscriptionManager.Subscribe(uiSec.Security, "Auct Px Mon", SubscriptionSource.OnDemand,
                                                                  MDEntryType.ImbalanceQty, MDEntryType.OpeningPrice, MDEntryType.OpenClose_Settle_Price_Bid, MDEntryType.OpenClose_Settle_Price_Offer,
                                                                  MDEntryType.Bid, MDEntryType.Offer);
      using (_subscriptions.Lock())
      {
        // Storing the subscription is what later calls see as "already subscribed".
        _subscriptions[uiSec.Id] = sub2;
        sub2.StatusUpdated += OnSubscriptionStatusUpdated;
      }
    }

    /// <summary>
    /// Detaches the security's handlers if it has a stored subscription; a security that was never
    /// subscribed is ignored.
    /// </summary>
    private void Unsubscribe(IUiSecurity uiSec)
    {
      ISubscription sub;
      using (_subscriptions.Lock())
      {
        // sub is set to null when the Id is missing, and nothing is detached.
        if (!_subscriptions.TryGetValue(uiSec.Id, out sub)) sub = null;
      }

      if (sub != null) Unsubscribe(uiSec, sub);
    }
    /// <summary>
    /// Removes the same handlers Subscribe added; removing a handler that is not attached has no
    /// effect, so a second call does no harm.
    /// </summary>
    private void Unsubscribe(IUiSecurity uiSec, ISubscription sub)
    {
      if (uiSec.Status.SecurityGroup != null)
        uiSec.Status.SecurityGroup.StatusUpdated -= OnSecGroupStatusUpdated;
      uiSec.Status.StatusUpdated -= OnSecStatusUpdated;
      uiSec.OpeningPxQtyImbalanceyUpdated -= OnOpeningPxOrQtyUpdated;
      uiSec.BidsUpdated -= OnBidsUpdated;
      uiSec.AsksUpdated -= OnAsksUpdated;
      if (sub != null) 
        sub.StatusUpdated -= OnSubscriptionStatusUpdated;
    }

    /// <summary>
    /// Book changes only matter for securities that already have a line; for those it tracks the
    /// newest book time for the title and posts a full recompute of the row.
    /// </summary>
    private void OnBidsUpdated(IUiSecurity uiSec, BindingList<UiOffer> bids)
    {
      var line = GetLine(uiSec);
      if (line == null) return;
      // _lastMdTime is written outside the lock and only ever moves forward.
      if (uiSec.LastBidAskUpdateDateTime > _lastMdTime) _lastMdTime = uiSec.LastBidAskUpdateDateTime;
      using (_lines.Lock())
      {
        UpdateLine_NonUI(uiSec, uiSec.Status);
      }
    }
    /// <summary>
    /// Same handling as bid updates; both sides feed the same level computation.
    /// </summary>
    private void OnAsksUpdated(IUiSecurity uiSec, BindingList<UiOffer> bids)
    {
      var line = GetLine(uiSec);
      if (line == null) return;
      if (uiSec.LastBidAskUpdateDateTime > _lastMdTime) _lastMdTime = uiSec.LastBidAskUpdateDateTime;
      using (_lines.Lock())
      {
        UpdateLine_NonUI(uiSec, uiSec.Status);
      }
    }

    private void OnSubscriptionStatusUpdated(ISubscription sub)
    {
      var status = sub.Status;
      if (status == SubscriptionStatus.Accepted)
      {
        var uiSec = FeedDataMngr.GetUiSecurity(sub.Security);
        var stGroup = uiSec.Status.SecurityStatus;
      }
    }

    /// <summary>
    /// A new or changed security that passes the filter is only subscribed; its row appears when a
    /// later status, price or book event meets the row rule.
    /// </summary>
    private void OnSecurityAdded(IUiSecurity uiSec)
    {
      var filter = _filter.Filter(uiSec);
      if (filter) Subscribe(uiSec);
    }

    /// <summary>
    /// Lists the assets of all securities except those of type Unknown, Corp or Cash, as (asset,
    /// asset) pairs for the asset filter combobox, sorted and then passed through Distinct.
    /// </summary>
    private IEnumerable<tuple<string, string>> FillAsset()
    {
      var ret2 = new List<tuple<string, string>>();
      using (FeedDataMngr.SecuritiesSyncRoot.Lock())
      {
        foreach (IUiSecurity uiSec in FeedDataMngr.UiSecurities.Data)
        {
          var sec = uiSec.Security;
            // Listed types are skipped; every other type contributes its asset.
            switch (sec.SecurityType)
            {
              case SecurityType.Unknown:
              case SecurityType.Corp:
              case SecurityType.Cash:
                break;
              default:
              {
                var asset = sec.Asset;
                ret2.Add(new tuple<string, string>(asset, asset));
                break;
              }
            }
        }
      }
      // Sorting first means Distinct returns the values in sorted order.
      ret2.Sort();
      return ret2.Distinct();
    }

    /// <summary>
    /// One-shot: repaints the grid and stops the timer until it is enabled again.
    /// </summary>
    private void tmRefreshGrid_Tick(object sender, EventArgs e)
    {
      dtg.Refresh();
      tmRefreshGrid.Enabled = false;
    }

    /// <summary>
    /// Delete asks for confirmation and then removes the selected lines from the grid list only.
    /// </summary>
    private void dtg_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Delete:
          {
            // Read before the dialog, because the selection could change while it is open.
            var selectedLines = SelectedRows;
            string question = String.Format(Resources.HideXSelectedItems, selectedLines.Count);
            var ans = MessageBox.Show(this, question, FrmMain.Instance.Text,
                                      MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            Log.Info("User answered '{0}' to question '{1}' - FrmAuctionMonitor.OnKeyDown - Delete", ans, question);
            if (ans == DialogResult.Yes)
            {
              foreach (var line in selectedLines)
              {
                // The _linesDic entry stays, so CheckAddUpdateOrRemoveLine still finds a line for
                // the security and does not add the row back; its updates find no row index to
                // reset.
                _lines.Remove(line);

              }
            }
            break;
          }
      }

    }
    /// <summary>
    /// Applies the level count typed in the filter. A null value means the entry was rejected: the
    /// user is warned and 5 is selected again.
    /// </summary>
    private void OnNumPxLevelChanged(object sender, IEnumerable<int> value)
    {
      if (value == null)
      {
        // setSelected default
        MessageBox.Show(this, Resources.InvalidValue, FrmMain.Instance.Text, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
        // Re-enabling 5 goes back through the filter events, which sets NumPxLevels again.
        _numPxLevelsFc.SetItemEnabled(5, true, true);
        return;
      }
      // int.MinValue is passed as the result for an empty selection, and that result leaves the
      // columns unchanged.
      int val = value.First(int.MinValue);
      if (val != int.MinValue)
      {
        NumPxLevels = val;
      }
    }


    /// <summary>
    /// Appends a message to sb when a simulated quantity at px is beaten. For a = 0 that means the
    /// sell book fills qty below px; for a = 1 that means the buy book fills qty above px.
    /// Otherwise it appends a message for the first price above thPx whose tradable volume exceeds
    /// |qty|.
    /// </summary>
    private void CheckOtherPxsHaveLessQty(StringBuilder sb, BindingList<UiOffer> buyOffers, BindingList<UiOffer> sellOffers, int numPxLevels, double thPx, double px, double pxInc, double qty, int a)
    {
      double lastPx;
      switch (a)
      {
        case 0:
          // Sell prices come from the sell book; a last price below px, beyond the tolerance,
          // counts as beating px.
          lastPx = GetLastPxForQty(sellOffers, qty);
          if (lastPx != Double.MinValue && lastPx < px - Utils.ComparisonTolerance)
          {
            sb.AppendFormat("Simulating px {0}, last sell px {1} for qty {2:N0} would dominate th px;   ", px, lastPx, qty);
            return;
          }
          break;
        case 1:
          lastPx = GetLastPxForQty(buyOffers, qty);
          if (lastPx != Double.MinValue && lastPx > px + Utils.ComparisonTolerance)
          {
            sb.AppendFormat("Simulating px {0}, last buy px {1} for qty {2:N0} would dominate th px;   ", px, lastPx, qty);
            return;
          }
          break;
      }

      // Each test price is thPx plus i increments; px itself is skipped.
      for (int side = 0; side < 2; ++side)
      {
        for (int i = 1; i <= numPxLevels; ++i)
        {
          double tstPx = thPx + pxInc * i;
          if (Math.Abs(tstPx - px) < Utils.ComparisonTolerance) continue;
          double buyQty = GetPxQty(buyOffers, tstPx, false, out lastPx);
          double sellQty = GetPxQty(sellOffers, tstPx, true, out lastPx);
          var tstQty = Math.Min(buyQty, sellQty);
          if (tstQty > Math.Abs(qty) + Utils.ComparisonTolerance)
          {
            sb.AppendFormat("Simulated px {3} has qty {2:N0}<{1:N0} than other px {0};   ", tstPx, tstQty, qty, px);
            return;
          }
        }
      }
    }
    /// <summary>
    /// Searches thPx and the prices above it for the one with the largest tradable volume (the
    /// lesser of cumulative buy and sell). It appends a message when qty is positive and that
    /// winning price is px.
    /// </summary>
    private void CheckOtherPxsHaveEqualOrMoreQty(StringBuilder sb, BindingList<UiOffer> buyOffers, BindingList<UiOffer> sellOffers, int numPxLevels, double thPx, double px, double pxInc, double qty, int placeSide)
    {
      // For the record: tolerances on < and > for px is 'inverted'
      double maxTstPx = Double.MinValue;
      double maxTstQty = Double.MinValue;

      for (int side = 0; side < 2; ++side)
      {

        // The first pass starts at level 0, so thPx itself is included once.
        for (int i = (side != 0 ? 1: 0); i <= numPxLevels; ++i)
        {
          double tstPx = thPx + pxInc * i;
          double buyLastPx, sellLastPx;
          double buyQty = GetPxQty(buyOffers, tstPx, false, out buyLastPx);
          double sellQty = GetPxQty(sellOffers, tstPx, true, out sellLastPx);
          var tstQty = Math.Min(buyQty, sellQty);
          
          // A strictly larger volume wins. While the current best is px, an equal volume replaces
          // it as well.
          if (tstQty > maxTstQty + Utils.ComparisonTolerance
            || (Math.Abs(maxTstPx - px) < Utils.ComparisonTolerance && tstQty > maxTstQty - Utils.ComparisonTolerance))
          {
            // The winning price is pulled back to the last price actually reached on the opposite
            // book, when that lies inside the test price.
            switch (placeSide)
            {
              case 0: // Buy th price
                if (sellLastPx < tstPx - Utils.ComparisonTolerance)
                  tstPx = sellLastPx;
                break;
              case 1: // Sell th price
                if (buyLastPx > tstPx + Utils.ComparisonTolerance)
                  tstPx = buyLastPx;
                break;
            }
            maxTstPx = tstPx;
            maxTstQty = tstQty;
          }
        }
      }

      // Only positive quantities are reported.
      if (qty > Utils.ComparisonTolerance)
      {
        if (Math.Abs(maxTstPx - px) < Utils.ComparisonTolerance)
        {
          sb.AppendFormat("Simulated px {0} with qty decreased {1} would still have the largest Theorical Qty {2};   ", px, qty, maxTstQty);
        }
      }
    }


    /// <summary>
    /// Appends the newest book time in local time with milliseconds, for example " - 10:15:03.120";
    /// nothing is appended before the first book update.
    /// </summary>
    private void UpdateFormText()
    {
      Text = Resources.AuctionPriceMonitor + (_lastMdTime != DateTime.MinValue ? " - " + _lastMdTime.ToLocalTime().ToString("HH:mm:ss.fff") : "");
    }


    #region internal classes
    /// <summary>
    /// Decides which securities the monitor follows. A security passes only if it is in every set
    /// that is restricted, and nothing passes while both asset and symbol are set to all.
    /// </summary>
    private class SecurityFilter : IDataFilter<IUiSecurity>, IFilterItemContainer
    {
      private DictionaryFilterItem<string> _asset;
      private DictionaryFilterItem<string> _symbol;
   
      public SecurityFilter()
      {
        _asset = new DictionaryFilterItem<string>(this);
        _symbol = new DictionaryFilterItem<string>(this);
      }

      /// <summary>
      /// Raised by NotifyFilterUpdated; both filter items receive this instance as their container.
      /// </summary>
      public event Deleg<object> FilterUpdated;
      /// <summary>
      /// Example: assets {A} with symbols set to all admits every security of asset A; a security
      /// with a null asset then fails.
      /// </summary>
      public bool Filter(IUiSecurity item)
      {
       
        // With no restriction on either set, no security is selected, so nothing is subscribed.
        if (_asset.IsSetAll && _symbol.IsSetAll) return false;

        var sec = item.Security;

        if (!_asset.IsSetAll)
        {
          // A restricted asset set cannot contain a null asset, so such securities are rejected
          // before the lookup.
          if (sec.Asset == null) return false;
          if (!_asset.Contains(sec.Asset)) return false;
        }

        if (!_symbol.IsSetAll)
        {
          if (!_symbol.Contains(item.Symbol)) return false;
        }

        return true;
      }

      /// <summary>
      /// The handler is copied first, so a handler removed on another thread cannot leave a null to
      /// be invoked.
      /// </summary>
      public void NotifyFilterUpdated()
      {
        var deleg = FilterUpdated;
        if (deleg != null) deleg(this);
      }


      public DictionaryFilterItem<string> Asset
      {
        get { return _asset; }
      }
      public DictionaryFilterItem<string> Symbol
      {
        get { return _symbol; }
      }

    }

    /// <summary>
    /// One grid row. Its public properties are bound by the fixed columns' DataPropertyName. Level
    /// data sits in parallel lists indexed by level - 1, and double.MinValue marks a value not set.
    /// </summary>
    private class UiAuctionLine
    {
      private IUiSecurity _uiSecurity = null;
      /// <summary>
      /// MinValue marks "no timed open"; then OpenTime may still hold dash-form text.
      /// </summary>
      private DateTime _openTimeValue = DateTime.MinValue;
      private string _openTime;
      /// <summary>
      /// Cached symbol-over-maturity image, rebuilt only when the requested size changes.
      /// </summary>
      private Bitmap _symbolImage = null;

      /// <summary>
      /// Same double.MinValue marker the feed uses for a missing opening price.
      /// </summary>
      private double _openingPx = double.MinValue;
      private double _openingQty = double.MinValue;
      /// <summary>
      /// Four parallel lists: the plus and minus quantities, each with the price it was computed
      /// at.
      /// </summary>
      private List<double> _pxPlusQtys = new List<double>();
      private List<double> _pxMinusQtys = new List<double>();
      private List<double> _pxMinusPxs = new List<double>();
      private List<double> _pxPlusPxs = new List<double>();
      private List<string> _pxPlusTooltip = new List<string>();
      private List<string> _pxMinusTooltip = new List<string>();
      private DateTime _openTimeOrigTime = DateTime.MinValue;

      public UiAuctionLine()
      {
      }

      /// <summary>
      /// Copies a line. OpenTime is set before OpenTimeValue because the OpenTime setter clears the
      /// value, and the value setter then rewrites the text from the time.
      /// </summary>
      public UiAuctionLine(UiAuctionLine other)
      {
        UiSecurity = other._uiSecurity;
        OpeningPx = other.OpeningPx;
        OpeningQty = other.OpeningQty;
        _pxPlusQtys.AddRange(other._pxPlusQtys);
        _pxPlusPxs.AddRange(other._pxPlusPxs);
        _pxMinusQtys.AddRange(other._pxMinusQtys);
        _pxMinusPxs.AddRange(other._pxMinusPxs);
        OpenTimeOrigTime = other.OpenTimeOrigTime;
        OpenTime = other.OpenTime;
        // Copying a MinValue would turn the text into the long-time string of MinValue and lose
        // dash-form text.
        if (other.OpenTimeValue != DateTime.MinValue) OpenTimeValue = other.OpenTimeValue;
        _symbolImage = other._symbolImage;
      }

      public string Symbol
      {
        get { return _uiSecurity.Symbol; }
      }

      /// <summary>
      /// Two-line image: the symbol is bottom-aligned in the upper part and the maturity date is
      /// top-aligned below it in a font 1.5 points smaller.
      /// </summary>
      public Bitmap GetSymbolImage(int width, int height, Brush bgBrush, Brush txBrush, Font font)
      {
        // The brushes are not part of the cache check, so colour changes show only after a size
        // change.
        if (_symbolImage == null || _symbolImage.Width != width || _symbolImage.Height != height)
        {
          _symbolImage = new Bitmap(width, height);
          using (Graphics gr = Graphics.FromImage(_symbolImage))
          {
            // Example: a row height of 28 and a font size of 8 give an upper area of 14 + 1.2 =
            // 15.2 pixels and a lower area of 28 - 15.2 - 1 = 11.8.
            var rect = new RectangleF(0, 0, width, height * 0.5f + font.Size * 0.15f);
            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Center;
            fmt.LineAlignment = StringAlignment.Far;
            gr.FillRectangle(bgBrush, 0, 0, width, height);
            gr.DrawString(Symbol, font, txBrush, rect, fmt);
            rect = new RectangleF(rect.Left, rect.Height, rect.Width, height - rect.Height - 1);
            fmt.LineAlignment = StringAlignment.Near;
            // The smaller font is created per drawing and disposed at once.
            using (Font font2 = new Font(font.FontFamily, font.Size - 1.5f))
            {
              gr.DrawString(MaturityDate, font2, txBrush, rect, fmt);
            }
          }
        }
        return _symbolImage;
      }

      /// <summary>
      /// Same layout as the symbol image, with quantity on top and price below; a new bitmap is
      /// created on every call.
      /// </summary>
      public Bitmap GetPxIncImage(int width, int height, string text0, string text1, Font font, Brush bgBrush, Brush txBrush)
      {
        Bitmap ret = new Bitmap(width, height);
        using (Graphics gr = Graphics.FromImage(ret))
        {
          var rect = new RectangleF(0,0,width,height * 0.5f + font.Size*0.15f);
          StringFormat fmtTop = new StringFormat();
          fmtTop.Alignment = StringAlignment.Center;
          fmtTop.LineAlignment = StringAlignment.Far;
          gr.FillRectangle(bgBrush, 0, 0, width, height);
          gr.DrawString(text0, font, txBrush, rect, fmtTop);
          rect = new RectangleF(rect.Left, rect.Height, rect.Width, height-rect.Height-1);
          fmtTop.LineAlignment = StringAlignment.Near;
          using (Font fontSmall = new Font(font.FontFamily, font.Size - 1.5f))
          {
            gr.DrawString(text1, fontSmall, txBrush, rect, fmtTop);
          }
        }
        return ret;
      }
      /// <summary>
      /// Text of the security's current status, shown in the state column.
      /// </summary>
      public string State
      {
        get { return _uiSecurity.Status.Description;  }
      }
      public string MaturityDate
      {
        get { return _uiSecurity.Security.MaturityDate.ToShortDateString(); }
      }

      /// <summary>
      /// Text shown in the open-time column. Setting it directly, as dash-form news does, clears
      /// OpenTimeValue.
      /// </summary>
      public string OpenTime
      {
        get { return _openTime; }
        set
        {
          _openTime = value;
          _openTimeValue = DateTime.MinValue;
        }
      }
      /// <summary>
      /// Setting a time also sets the text to its long-time string in the current culture, so both
      /// stay consistent.
      /// </summary>
      public DateTime OpenTimeValue
      {
        get { return _openTimeValue; }
        set
        {
          _openTime = value.ToLongTimeString();
          _openTimeValue = value;
        }
      }
      internal IUiSecurity UiSecurity
      {
        get { return _uiSecurity; }
        set { _uiSecurity = value; }
      }
      public double OpeningPx
      {
        get { return _openingPx; }
        set { _openingPx = value; }
      }

      public double OpeningQty
      {
        get { return _openingQty; }
        set { _openingQty = value; }
      }

      /// <summary>
      /// Exist only so the generated level columns, bound to PX_MINUS and PX_PLUS, can bind; the
      /// shown image is supplied in dtg_CellFormatting.
      /// </summary>
      public double PxMinus
      {
        get { return 0; }
      }

      public double PxPlus
      {
        get { return 0; }
      }

      public DateTime OpenTimeOrigTime
      {
        get { return _openTimeOrigTime; }
        set { _openTimeOrigTime = value; }
      }

      /// <summary>
      /// Empties all level data and returns true if any quantity or price list had entries, which
      /// is the signal that the row needs repainting; tooltips are cleared but not counted.
      /// </summary>
      public bool ClearPxIncs()
      {
        bool ret = _pxMinusQtys.Count != 0 || _pxPlusQtys.Count != 0 || _pxMinusPxs.Count != 0 || _pxPlusPxs.Count != 0;
        _pxMinusQtys.Clear();
        _pxPlusQtys.Clear();
        _pxMinusPxs.Clear();
        _pxPlusPxs.Clear();
        _pxMinusTooltip.Clear();
        _pxPlusTooltip.Clear();
        return ret;
      }

      /// <summary>
      /// Side 0 stores into the plus lists and side 1 into the minus lists; any other side changes
      /// nothing and returns false.
      /// </summary>
      public bool SetPxQty(int a, int i, double qty, double px)
      {
        switch (a)
        {
          case 0:  return SetPxPlusQty (i, qty, px);
          case 1:  return SetPxMinusQty(i, qty, px);
          default: return false;
        }
      }

      public void SetPxTooltip(int a, int i, string tooltip)
      {
        switch (a)
        {
          case 0:
            SetPxPlusTooltip(i, tooltip);
            break;
          case 1:
            SetPxMinusTooltip(i, tooltip);
            break;
          default:
            Log.Warning("Unsuported value for parameter 'a'={0} in SetPxToolTip()", a);
            break;
        }

      }
      /// <summary>
      /// Levels are 1-based: level 1 reads index 0. A level not yet computed returns
      /// double.MinValue, which the formatting shows as a blank cell.
      /// </summary>
      public double GetPxMinusQty(int i)
      {
        if (_pxMinusQtys.Count >= i)
          return _pxMinusQtys[i - 1];
        return Double.MinValue;
      }
      public double GetPxMinusPx(int i)
      {
        if (_pxMinusPxs.Count >= i)
          return _pxMinusPxs[i - 1];
        return Double.MinValue;
      }
      public string GetPxMinusTooltip(int i)
      {
        if (_pxMinusTooltip.Count >= i)
          return _pxMinusTooltip[i - 1];
        return null;
      }
      /// <summary>
      /// Stores level i's quantity and price and returns true if the level is new or either value
      /// moved beyond the tolerance.
      /// </summary>
      public bool SetPxMinusQty(int i, double qty, double px)
      {
        --i;
        // The Count checks come first in each || pair, so the list is not indexed before it has
        // that many entries.
        bool ret = _pxMinusQtys.Count <= i || Math.Abs(_pxMinusQtys[i] - qty) > Utils.ComparisonTolerance
          || _pxMinusPxs.Count <= i || Math.Abs(_pxMinusPxs[i] - px) > Utils.ComparisonTolerance;
        // SetElem is given double.MinValue, the same value the getters use for "no value".
        _pxMinusQtys.SetElem(i, qty, Double.MinValue);
        _pxMinusPxs.SetElem(i, px, Double.MinValue);
        return ret;
      }
      public void SetPxMinusTooltip(int i, string tooltip)
      {
        _pxMinusTooltip.SetElem(i-1, tooltip, null);
      }
      public double GetPxPlusQty(int i)
      {
        if (_pxPlusQtys.Count >= i)
          return _pxPlusQtys[i - 1];
        return Double.MinValue;
      }
      public double GetPxPlusPx(int i)
      {
        if (_pxPlusPxs.Count >= i)
          return _pxPlusPxs[i - 1];
        return Double.MinValue;
      }
      public string GetPxPlusTooltip(int i)
      {
        if (_pxPlusTooltip.Count >= i)
          return _pxPlusTooltip[i - 1];
        return null;
      }
      public bool SetPxPlusQty(int i, double qty, double px)
      {
        --i;
        bool ret = _pxPlusQtys.Count <= i || Math.Abs(_pxPlusQtys[i] - qty) > Utils.ComparisonTolerance
          || _pxPlusPxs.Count <= i || Math.Abs(_pxPlusPxs[i] - px) > Utils.ComparisonTolerance;
        _pxPlusQtys.SetElem(i, qty, Double.MinValue);
        _pxPlusPxs.SetElem(i, px, Double.MinValue);
        return ret;
      }
      public void SetPxPlusTooltip(int i, string tooltip)
      {
        _pxPlusTooltip.SetElem(i - 1, tooltip, null);
      }

      /// <summary>
      /// Debug text. Minus levels print from the highest level down and plus levels from level 1
      /// up, the same order as the grid columns.
      /// </summary>
      public override string ToString()
      {
        // Capacity estimate only; the builder grows if the text is longer.
        StringBuilder sb = new StringBuilder(56 + _pxPlusQtys.Count*4 + _pxMinusQtys.Count*4);
        sb.Append("AuctionLine:");
        if (_uiSecurity != null)
        {
          sb.Append(" UiSec:");
          sb.Append(_uiSecurity.ShortDesc);
        }
        if (_openingPx != double.MinValue)
        {
          sb.Append(" OpPx:");
          sb.Append(_openingPx);
        }
        if (_openingQty != double.MinValue)
        {
          sb.Append(" OpQty:");
          sb.Append(_openingQty);
        }
        // Only levels present in both the quantity and price lists are printed.
        int i = Math.Min(_pxMinusQtys.Count, _pxMinusPxs.Count);
        sb.Append(" MinusQtys: [");
        for (int ii = i - 1; ii >= 0; --ii)
        {
          if (ii < i - 1) sb.Append(", ");
          sb.Append(_pxMinusQtys[ii].ToString("N0"));
          sb.Append('@');
          sb.Append(_pxMinusPxs[ii]);
        }
        sb.Append("] PlusQtys: [");
        i = Math.Min(_pxPlusQtys.Count, _pxPlusPxs.Count);
        for (int ii = 0; ii < i; ++ii)
        {
          if (ii > 0) sb.Append(", ");
          sb.Append(_pxPlusQtys[ii].ToString("N0"));
          sb.Append('@');
          sb.Append(_pxPlusPxs[ii]);
        }
        sb.Append("]");
        if (_openTime != null)
        {
          sb.Append(" OpenTime:");
          sb.Append(_openTime);
        }
        return sb.ToString();
      }
    }

    /// <summary>
    /// Result of parsing a headline. OpenTimeValue left at MinValue marks dash-form news that has
    /// only text. OrigTime is compared with the line's OpenTimeOrigTime to keep only newer data.
    /// </summary>
    private class NewsTimeData
    {
      public string OpenTime;
      /// <summary>
      /// UpdateLineWithNews tests this marker to choose between the timed and the dash-form
      /// handling.
      /// </summary>
      public TimeSpan OpenTimeValue = TimeSpan.MinValue;
      public DateTime OrigTime = DateTime.MinValue;
    }
    #endregion


    #region Designer
    /// <summary>
    /// Disposes the designer components container, which holds tmRefreshGrid.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && (this.components != null) ) {
        this.components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Builds the read-only grid with five fixed columns (all but the opening price frozen), the
    /// filter bar and the 2-second refresh timer; the level columns are added later by NumPxLevels.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAuctionPriceMonitor));
      this.dtg = new System.Windows.Forms.DataGridView();
      this.colInstrument = new System.Windows.Forms.DataGridViewImageColumn();
      this.colMaturityDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colState = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colOpenTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colOpeningPx = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ucFilter = new LorraLin.Interface.Core.UcFilter();
      this.tmRefreshGrid = new System.Windows.Forms.Timer(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.dtg)).BeginInit();
      this.SuspendLayout();
      // 
      // dtg
      // 
      resources.ApplyResources(this.dtg, "dtg");
      this.dtg.AllowUserToAddRows = false;
      this.dtg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dtg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colInstrument,
            this.colMaturityDate,
            this.colState,
            this.colOpenTime,
            this.colOpeningPx});
      this.dtg.Name = "dtg";
      this.dtg.ReadOnly = true;
      this.dtg.RowHeadersVisible = false;
      this.dtg.RowTemplate.Height = 28;
      this.dtg.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtg_CellContentClick);
      this.dtg.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dtg_CellFormatting);
      this.dtg.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dtg_CellToolTipTextNeeded);
      this.dtg.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dtg_DataError);
      this.dtg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtg_KeyDown);
      // 
      // colInstrument
      // 
      this.colInstrument.DataPropertyName = "Symbol";
      this.colInstrument.Frozen = true;
      resources.ApplyResources(this.colInstrument, "colInstrument");
      this.colInstrument.Name = "colInstrument";
      this.colInstrument.ReadOnly = true;
      // 
      // colMaturityDate
      // 
      this.colMaturityDate.DataPropertyName = "MaturityDate";
      this.colMaturityDate.Frozen = true;
      resources.ApplyResources(this.colMaturityDate, "colMaturityDate");
      this.colMaturityDate.Name = "colMaturityDate";
      this.colMaturityDate.ReadOnly = true;
      // 
      // colState
      // 
      this.colState.DataPropertyName = "State";
      this.colState.Frozen = true;
      resources.ApplyResources(this.colState, "colState");
      this.colState.Name = "colState";
      this.colState.ReadOnly = true;
      // 
      // colOpenTime
      // 
      this.colOpenTime.DataPropertyName = "OpenTime";
      this.colOpenTime.Frozen = true;
      resources.ApplyResources(this.colOpenTime, "colOpenTime");
      this.colOpenTime.Name = "colOpenTime";
      this.colOpenTime.ReadOnly = true;
      // 
      // colOpeningPx
      // 
      this.colOpeningPx.DataPropertyName = "OpeningPx";
      resources.ApplyResources(this.colOpeningPx, "colOpeningPx");
      this.colOpeningPx.Name = "colOpeningPx";
      this.colOpeningPx.ReadOnly = true;
      // 
      // ucFilter
      // 
      resources.ApplyResources(this.ucFilter, "ucFilter");
      this.ucFilter.ContentsMargin = new System.Windows.Forms.Padding(0, 2, 3, 2);
      this.ucFilter.FillEmptySpaceWithFilters = false;
      this.ucFilter.LabelMaxSize = new System.Drawing.Size(2147483647, 2147483647);
      this.ucFilter.MaxItemsOnDropDown = 30;
      this.ucFilter.Name = "ucFilter";
      this.ucFilter.RefreshButtonEnabled = true;
      this.ucFilter.RefreshButtonVisible = false;
      this.ucFilter.Separator = ", ";
      // 
      // tmRefreshGrid
      // 
      this.tmRefreshGrid.Interval = 2000;
      this.tmRefreshGrid.Tick += new System.EventHandler(this.tmRefreshGrid_Tick);
      // 
      // FrmAuctionPriceMonitor
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ucFilter);
      this.Controls.Add(this.dtg);
      this.Name = "FrmAuctionPriceMonitor";
      ((System.ComponentModel.ISupportInitialize)(this.dtg)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private System.ComponentModel.IContainer components;
    private DataGridView dtg;
    private UcFilter ucFilter;
    /// <summary>
    /// One-shot refresh timer; its Tick handler disables it after repainting.
    /// </summary>
    private Timer tmRefreshGrid;
    private DataGridViewImageColumn colInstrument;
    private DataGridViewTextBoxColumn colMaturityDate;
    private DataGridViewTextBoxColumn colState;
    private DataGridViewTextBoxColumn colOpenTime;
    private DataGridViewTextBoxColumn colOpeningPx;
    #endregion
  }
}
