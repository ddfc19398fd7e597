/*
 * Shows a live list of securities that are in an opening or single auction, with their theoretical
 * opening price, quantity, volume, imbalance, variation and trading status. Choosing security
 * types in the symbol-type filter subscribes each matching security to trading-status updates.
 * When a status event reports an auction state, OnStatusUpdated hooks the security's trade,
 * close-price and opening-price events, subscribes its market-data entries through the shared
 * SubscriptionSet, and adds a line to _baseSync, which feeds the grid's binding list through the
 * filtering _sync. Any other status removes the line and unhooks those events.
 * _statusSubscriptions, keyed by security id, records which securities are already watched;
 * subscription work runs under locks on the feed manager's roots because it runs on both
 * thread-pool and UI threads.
 */
namespace LorraLin.Interface.Core.Feeding {
  using LorraLin.Common;
  using LorraLin.Common.UI;
  using LorraLin.Common.Containers;
  using LorraLin.Common.Utils;
  using LorraLin.Fix;
  using LorraLin.InterfaceServer.Core;
  using LorraLin.Logging;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Threading;
  using System.Windows.Forms;
  using LorraLin.Interface.Core.Properties;
  using Utils = LorraLin.Interface.Core.Utils;

  public class FrmAuctionList : FrmBase {
    // Other symbol types
    const SymbolType FractionarySt = SymbolType.Fractionary;

    // ---

    SubscriptionSet _subscriptions;
    /// <summary>
    /// Reports subscription progress in lblSubscribing, with details in the tool tip.
    /// </summary>
    SubscriptionTrackingLabel _subTracking;

    StaticFilterClass<SecurityType> _fcSymbolType;
    StaticFilterClass<bool> _fcHasOpeningQty;

    IRegistry _context;

    /// <summary>
    /// Bound to the grid; only lines that pass Filter reach it.
    /// </summary>
    SortableBindingList<UiAuctionPriceLine> _lines;
    ListDataSync<string, UiAuctionPriceLine> _sync;
    /// <summary>
    /// Holds every auction line keyed by Symbol, including lines that Filter hides; GetLine reads
    /// it, and AddOrUpdateLine_NonUI and RemoveLine_NonUI write it.
    /// </summary>
    CompositeDataSync<string, UiAuctionPriceLine> _baseSync;

    /// <summary>
    /// One trading-status subscription per watched security, keyed by IUiSecurity.Id; an entry here
    /// is what makes IsSubscribed return true.
    /// </summary>
    Dictionary<int, ISubscription> _statusSubscriptions = new Dictionary<int, ISubscription>();

    DtgColumnManager _dtgColumnManager;

    IContainer components;
    UcFilter ucFilter;
    DataGridView dtg;
    TableLayoutPanel tlp;
    Label lblSubscribing;
    ToolTip toolTip;
    DataGridViewTextBoxColumn colSymbol;
    DataGridViewTextBoxColumn colOpeningPx;
    DataGridViewTextBoxColumn colOpeningQty;
    DataGridViewTextBoxColumn colOpeningVolume;
    DataGridViewTextBoxColumn colImbalance;
    DataGridViewImageColumn colDir;
    DataGridViewTextBoxColumn colVariation;
    DataGridViewTextBoxColumn colStatus;
    DataGridViewTextBoxColumn colOpenTime;

    public FrmAuctionList(IRegistry registry) {
      InitializeComponent();

      _context = registry;
      _lines = new SortableBindingList<UiAuctionPriceLine>();

      _subscriptions = new SubscriptionSet();
      _subscriptions.Source = SubscriptionSource.AuctionList;

      InitControlNames();

      // Entry types requested for each security when it enters an auction and gets a line.
      _subscriptions.AddType(
           MDEntryType.AuctionClearingPrice,
           MDEntryType.SimpleOpeningPrice,
           MDEntryType.TheoreticalOpeningPrice);
      // InitializeComponent has already run, so the visibility here comes from the resources;
      // dtg_ColumnStateChanged later adds or removes this type when the user shows or hides the
      // column.
      if (colImbalance.Visible) {
        _subscriptions.AddType(MDEntryType.ImbalanceVolume);
      }

      _baseSync = new CompositeDataSync<string, UiAuctionPriceLine>(line => line.Symbol);

      _sync = new ListDataSync<string, UiAuctionPriceLine>(line => line.Symbol, _lines, this);
      // The filter sits on _sync only, so a hidden line stays in _baseSync and GetLine still finds
      // it; FullRefresh re-runs the filter when the opening-price filter changes.
      _sync.Filter = new CallbackDataFilter<UiAuctionPriceLine>(
        line => Filter(line)
      );
      _baseSync.AddSync(_sync);

      dtg.DataSource = _lines;

      // ---

      _subTracking = new SubscriptionTrackingLabel();
      _subTracking.Label = lblSubscribing;
      _subTracking.ToolTip = toolTip;

      _dtgColumnManager = new DtgColumnManager(this, dtg);

      // ---

      _fcSymbolType = new StaticFilterClass<SecurityType>("SecurityType", Resources.SymbolType);
      _fcSymbolType.AddItem(SecurityType.Cash, GetName(SecurityType.Cash));
      _fcSymbolType.AddItem(SecurityType.Fractional, GetName(SecurityType.Fractional));
      _fcSymbolType.AddItem(SecurityType.Option, GetName(SecurityType.Option));
      _fcSymbolType.AddItem(SecurityType.Index, GetName(SecurityType.Index));
      _fcSymbolType.AddItem(SecurityType.FutureOption, GetName(SecurityType.FutureOption));
      _fcSymbolType.AddItem(SecurityType.Future, GetName(SecurityType.Future));

      _fcSymbolType.ShowWhenAllItemsEnabled = true;
      _fcSymbolType.MultiSelect = false;
      // The changed handler is attached only on the next lines, so this initial setting does not
      // run OnSymbolTypeItemsChanged.
      _fcSymbolType.SetAcceptNone();

      _fcSymbolType.EnabledItemsChanged += OnSymbolTypeItemsChanged;
      // Lets EnabledItemNamesAsString, restored in LoadState, parse saved names back into
      // SecurityType values.
      _fcSymbolType.StringParseCallback = BaseFilterClass<SecurityType>.EnumStringParse;

      ucFilter.AddFilterClass(_fcSymbolType);
      ucFilter.UpdateControls(_fcSymbolType, true);

      // ---

      _fcHasOpeningQty = new StaticFilterClass<bool>("HasOpeningPx", Resources.TheoricalPxAbrev8);
      _fcHasOpeningQty.AlwaysShowName = true;
      _fcHasOpeningQty.PreserveAmperstands = false;
      _fcHasOpeningQty.EnabledItemsChanged += OnHasOpeningQtyFilterUpdated;

      _fcHasOpeningQty.AddItem(true, Resources.Yes);
      _fcHasOpeningQty.AddItem(false, Resources.No);

      ucFilter.AddFilterClass(_fcHasOpeningQty);
    }

    // Load / Save / Close

    public override void LoadState(System.Xml.XmlDocument doc, System.Xml.XmlElement elem) {
      base.LoadState(doc, elem);

      var symbolTypesNames = Xml.GetElementText(elem, "SymbolTypes");

      // A missing or empty element leaves the filter as the constructor set it.
      if (!string.IsNullOrEmpty(symbolTypesNames)) {
        _fcSymbolType.EnabledItemNamesAsString = symbolTypesNames;
      }

      ucFilter.LoadState(elem);

      _dtgColumnManager.LoadState(Xml.GetElement(elem, "Columns"));
    }

    public override void SaveState(System.Xml.XmlDocument doc, System.Xml.XmlElement elem) {
      base.SaveState(doc, elem);

      Xml.SetElementText(elem, "SymbolTypes", _fcSymbolType.EnabledItemNamesAsString);

      ucFilter.SaveState(elem);

      _dtgColumnManager.SaveState(Xml.GetOrCreateElement(elem, "Columns"));
    }

    // ---

    void OnStatusUpdated(object sender, IUiSecurityStatus status) {
      // Also called directly from SubscribeSecurity with the security as sender, so a status that
      // is already known is evaluated at once.
      var uiSec = (IUiSecurity)sender;

      // After the form is gone, the handler detaches itself on its next call instead of touching
      // disposed controls.
      if (!Created) {
        uiSec.Status.StatusUpdated -= OnStatusUpdated;

        return;
      }

      UiAuctionPriceLine line = GetLine(uiSec);

      if (status.SecurityStatus == SecurityTradingStatus.OpeningAuction ||
        status.SecurityStatus == SecurityTradingStatus.SingleAuction) {

        // A line already exists, so the hooks and subscriptions are in place; setting them up
        // again would attach every handler twice.
        if (line != null) {
          // Received when status was OCS and now is OA or SA
          return;
        }

        uiSec.Trade += OnTrade;
        uiSec.YesterdayClosePriceUpdated += OnClosePxUpdated;
        uiSec.OpeningPxQtyImbalanceyUpdated += OnOpeningPxOrQtyUpdated;

        // The returned subscription is stored on the line so RemoveLine_NonUI and FormClosed can
        // unsubscribe it.
        var subevt = _subscriptions.Subscribe(uiSec.Security);

        line = new UiAuctionPriceLine() {
          UiSecurity = uiSec,
        };
        line.Subscriptions.Add(subevt);

        _subTracking.Add(subevt);

        AddOrUpdateLine_NonUI(line);
      }
      else {
        if (line == null) {
          return;
        }

        // Any non-auction status removes the line, which also unsubscribes its entries and
        // detaches the three handlers attached above.
        RemoveLine_NonUI(line);
      }
    }

    /// <summary>
    /// Securities that appear or change after the form opened are handled here; only types enabled
    /// in the filter and not yet watched get a status subscription.
    /// </summary>
    void OnSecurityAdded(IUiSecurity uiSec) {
      if (IsFiltered(uiSec) == false) {
        return;
      }

      if (IsSubscribed(uiSec) == true) {
        return;
      }

      SubscribeSecurity(uiSec);
    }

    void OnTrade(IUiSecurity uiSec, UiTrade trade) {
      if (!Created) {
        uiSec.Trade -= OnTrade;

        return;
      }

      var line = GetLine(uiSec);

      if (line != null) {
        // Re-adding the same line lets the sync refresh its row, because every displayed property
        // is computed from UiSecurity when read.
        AddOrUpdateLine_NonUI(line);
      }
    }

    void OnClosePxUpdated(IUiSecurity uiSec, double? px) {
      if (!Created) {
        uiSec.YesterdayClosePriceUpdated -= OnClosePxUpdated;
        return;
      }

      var line = GetLine(uiSec);

      if (line != null) {
        AddOrUpdateLine_NonUI(line);
      }
    }

    private void OnOpeningPxOrQtyUpdated(IUiSecurity uiSec) {
      if (!Created) {
        uiSec.OpeningPxQtyImbalanceyUpdated -= OnOpeningPxOrQtyUpdated;
        return;
      }

      var line = GetLine(uiSec);

      if (line != null) {
        AddOrUpdateLine_NonUI(line);
      }
    }

    // ---

    protected void FrmAuctionList_Load(Object sender, EventArgs e) {
      // Attached before the permission check; if the form then closes, FormClosed detaches it
      // again.
      FeedDataMngr.SecurityAddedOrUpdated += OnSecurityAdded;

      var colMgr = new DtgColumnManager(this, dtg);

      // Sort
      dtg.Sort(dtg.Columns["colSymbol"], ListSortDirection.Ascending);

      // ---

      const string auctionList = "Interface.Quotes.AuctionSecurityList";

      PermissionSet permissions = _context.Get<PermissionSet>();

      // Without this permission the error is logged and shown, and the window closes before the
      // title is set.
      if (!permissions.Has(auctionList)) {
        var msg = string.Format(Resources.ScreenXIsDisabled, Resources.SecuritiesInAuctionMonitor) +
                  Environment.NewLine + Environment.NewLine +
                  string.Format(Resources.PermissionX0RequiredNotAssignedToYourUserX1, auctionList, Config.User.TraderId);

        Log.Error(msg);

        MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);

        Close();
        return;
      }

      // ---

      UpdateTitle();
    }

    private void FrmAuctionList_FormClosed(Object sender, FormClosedEventArgs e) {

      // Locks are taken in the same order as in SubscribeSecurity and CheckUnsubscribeSecurity,
      // securities root before subscription-manager root, so these paths cannot wait on each other
      // in reverse.
      using (Safe.LockMulti(
          FeedDataMngr.SecuritiesSyncRoot,
          FeedDataMngr.SubscriptionManager.SyncRoot,
          _subscriptions)) {

        _subscriptions.UnsubscribeAll();

        foreach (var extraSub in _statusSubscriptions.Values) {
          extraSub.Unsubscribe();

          // Only trading-status subscriptions had OnStatusUpdated attached to the security's
          // status.
          if (extraSub.Target.EntryType == MDEntryType.SecurityTradingStatus) {
            var uiSec = FeedDataMngr.GetUiSecurity(extraSub.Security);

            uiSec.Status.StatusUpdated -= OnStatusUpdated;
          }
        }

        foreach (var line in _lines) {
          foreach (var sub in line.Subscriptions) {
            sub.Unsubscribe();
          }
          line.Subscriptions.Clear();
        }
      }

      FeedDataMngr.SecurityAddedOrUpdated -= OnSecurityAdded;

      _subTracking.Close();
    }

    // ---

    void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
      // Skips header cells (index -1) and any row index past the list, which can occur while lines
      // are being removed.
      if (e.RowIndex == -1 || e.ColumnIndex == -1 || e.RowIndex >= _lines.Count) {
        return;
      }

      var col = dtg.Columns[e.ColumnIndex];
      var line = _lines[e.RowIndex];

      switch (col.DataPropertyName) {
        case "OpenTime":
          var dt = line.OpenTime;
          // DateTime.MinValue or an exact midnight counts as no open time, so for example a status
          // OpenTime of 00:00:00 shows an empty cell.
          if (dt != DateTime.MinValue && dt.TimeOfDay.Ticks != 0) {
            e.Value = Utils.PrintTimeWithSeconds(_context, dt.ToLocalTime());
          }
          else {
            e.Value = "";
          }

          e.FormattingApplied = true;
          
          break;

        case "Direction":
        case "Variation":
        // These columns are formatted by UiSecurity.CellFormatting with the registry's format
        // provider rather than by default cell formatting.
        case "Imbalance": {
          IFormatProvider iFormatProvider = _context.Get<IFormatProvider>();
          UiSecurity.CellFormatting(line.UiSecurity, e, col.DataPropertyName, iFormatProvider);
        }
        break;
      }
    }

    // ---

    protected void OnSymbolTypeItemsChanged(Object sender, IEnumerable<SecurityType> items) {
      // Walks every market-data security: matching ones not yet watched are collected, while
      // non-matching ones are unsubscribed and lose their lines here, synchronously. Switching
      // from Cash to Option, for example, drops every cash line now and queues the options for
      // subscription.
      var uiSecs = FeedDataMngr.AllMdSecuritiesSorted;

      Log.Trace("FrmAuctionList.OnSymbolTypeItemsChanged( items:{0} )", Print.PrintEnumerable(items, ", "));

      var uiSecsToSubscribe = new List<IUiSecurity>();

      foreach (var uiSec in uiSecs) {
        if (IsFiltered(uiSec) == true) {
          if (IsSubscribed(uiSec) == false) {
            uiSecsToSubscribe.Add(uiSec);
          }
        }
        else {
          CheckUnsubscribeSecurity(uiSec);
        }
      }

      UpdateTitle();

      // Subscribing runs on a thread pool thread through the object overload, which matches the
      // WaitCallback signature.
      ThreadPool.QueueUserWorkItem(SubscribeSecurity, uiSecsToSubscribe);
    }

    private void OnHasOpeningQtyFilterUpdated(object sender, IEnumerable<bool> values) {
      _baseSync.FullRefresh();
    }

    bool Filter(UiAuctionPriceLine line) {
      // When the filter accepts all, every line passes; with Yes enabled, lines with an empty
      // OpeningPx are hidden, and with No enabled, lines that have a price are hidden.
      if (_fcHasOpeningQty.IsAcceptAll == false) {
        var noValue = string.IsNullOrEmpty(line.OpeningPx);

        if ((_fcHasOpeningQty.IsItemEnabled(true) && noValue)) {
          return false;
        }

        if (_fcHasOpeningQty.IsItemEnabled(false) && noValue == false) {
          return false;
        }
      }

      return true;
    }

    void InitControlNames() {
      colImbalance.HeaderText = Resources.ImbalanceQty;
      colOpeningPx.HeaderText = Resources.TheoricalPxAbrev8;
    }

    /// <summary>
    /// The title is the monitor name plus the enabled type names, for example the monitor name, a
    /// dash and the Stock label when only Cash is enabled.
    /// </summary>
    void UpdateTitle() {
      var enabledItemsEnumerable = _fcSymbolType.EnabledItems;
      var sb = new System.Text.StringBuilder();

      sb.Append(Resources.InAuctionSecurityMonitor);

      if (enabledItemsEnumerable != null && Collections.IsEmpty(enabledItemsEnumerable) == false) {
        sb.Append(" - " + Print.PrintEnumerable(enabledItemsEnumerable, ", ", GetName));
      }

      Text = sb.ToString();
    }

    String GetName(SecurityType type) {
      switch (type) {
        case SecurityType.Cash: return Resources.Stock;
        case SecurityType.Fractional: return Resources.Fractionary;
        case SecurityType.Option: return Resources.Option;
        case SecurityType.Index: return Resources.IndexSecurity;
        case SecurityType.FutureOption: return Resources.FutureOption;
        case SecurityType.Future: return Resources.FutureSecurity;
        // Types without their own resource show the enum name.
        default: return type.ToString();
      }
    }

    /// <summary>
    /// True when the security's type is enabled in the symbol-type filter, meaning the security
    /// should be watched.
    /// </summary>
    bool IsFiltered(IUiSecurity uiSec) {
      var secType = uiSec.Security.SecurityType;

      return _fcSymbolType.IsItemEnabled(secType);
    }

    bool IsSubscribed(IUiSecurity uiSec) {
      return _statusSubscriptions.ContainsKey(uiSec.Id);
    }

    /// <summary>
    /// Runs on a thread pool thread from OnSymbolTypeItemsChanged and on the caller's thread from
    /// OnSecurityAdded.
    /// </summary>
    void SubscribeSecurity(ICollection<IUiSecurity> uiSecs) {

      using (Safe.LockMulti(FeedDataMngr.SecuritiesSyncRoot, FeedDataMngr.SubscriptionManager.SyncRoot)) {
        var secList = new List<ISecurity>(uiSecs.Count);

        foreach (var uiSec in uiSecs) {
          if (uiSec.Status != null) {
            // Removing before adding keeps exactly one OnStatusUpdated attached even if the
            // security is subscribed again.
            uiSec.Status.StatusUpdated -= OnStatusUpdated;
            uiSec.Status.StatusUpdated += OnStatusUpdated;
          }

          secList.Add(uiSec.Security);
        }

        if (secList.Count == 0) {
          // lblSubscribing may only be set on the UI thread, so off that thread the change is
          // posted with BeginInvoke.
          if (InvokeRequired) {
            BeginInvoke(new Action(() => lblSubscribing.Text = Resources.NoMonitoredSecurity));
          }
          else {
            lblSubscribing.Text = Resources.NoMonitoredSecurity;
          }
          return;
        }

        // One composite request covers the whole batch, asking only for trading status;
        // market-data entries are requested later, per security, once it is in an auction.
        var compsub = FeedDataMngr.SubscriptionManager.Subscribe(
          secList,
          SubscriptionManager.SubscribeOptions.None,
          "Auction List",
          SubscriptionSource.AuctionList,
          MDEntryType.SecurityTradingStatus);

        // Status handlers attached above stay attached in this case, but nothing is recorded in
        // _statusSubscriptions.
        if (compsub == null) {
          Log.Error("Null CompSubscription returned from SubscriptionManager.Subscribe()");
          return;
        }

        foreach (var sub in compsub.Subscriptions) {
          _statusSubscriptions[sub.Security.Id] = sub;

          _subTracking.Add(sub);

          // A status already known (another window's subscription) is evaluated now: it fires
          // StatusUpdated again only when it changes. The others create their line when it fires.
          if (sub.IsAcceptedOrRequested) {
            var uiSec = FeedDataMngr.GetUiSecurity(sub.Security);
            OnStatusUpdated(uiSec, uiSec.Status);
          }
        }
      }
    }

    void SubscribeSecurity(object obj) {
      SubscribeSecurity((ICollection<IUiSecurity>) obj);
    }

    void SubscribeSecurity(IUiSecurity uiSec) {
      SubscribeSecurity(SingleCollection.Build(uiSec));
    }

    /// <summary>
    /// Stops watching one security: its status subscription is released through the subscription
    /// manager, its status handler is detached and its line, if any, is removed.
    /// </summary>
    void CheckUnsubscribeSecurity(IUiSecurity uiSec) {
      using (Safe.LockMulti(FeedDataMngr.SecuritiesSyncRoot, FeedDataMngr.SubscriptionManager.SyncRoot)) {
        if (_statusSubscriptions.TryGetValue(uiSec.Id, out var sub)) {
          // Dispose Trading Status subscription
          FeedDataMngr.SubscriptionManager.Unsubscribe(sub, "Action List");

          _statusSubscriptions.Remove(uiSec.Id);

          _subTracking.Remove(sub);
        }
      }

      if (uiSec.Status != null) {
        uiSec.Status.StatusUpdated -= OnStatusUpdated;
      }

      var line = GetLine(uiSec);

      if (line != null) {
        RemoveLine_NonUI(line);
      }
    }

    // ---

    UiAuctionPriceLine GetLine(IUiSecurity uiSec) {
      // Returns null when the security has no line, which callers take to mean the security is not
      // in an auction here.
      using (Safe.LockInternal(_baseSync.SyncRoot)) {
        return _baseSync.Get(uiSec.Symbol);
      }
    }

    // ---

    // Can be called Ui or non-Ui threads
    void AddOrUpdateLine_NonUI(UiAuctionPriceLine line) {
      _baseSync.AddOrUpdate(line);
    }

    /// <summary>
    /// Reverses what OnStatusUpdated set up for an auction line: removes it by symbol, releases its
    /// market-data subscriptions and detaches its three event handlers.
    /// </summary>
    void RemoveLine_NonUI(UiAuctionPriceLine line) {
      _baseSync.Remove(line.Symbol);

      foreach (var sub in line.Subscriptions) {
        sub.Unsubscribe();
      }
      line.Subscriptions.Clear();

      line.UiSecurity.Trade -= OnTrade;
      line.UiSecurity.OpeningPxQtyImbalanceyUpdated -= OnOpeningPxOrQtyUpdated;
      line.UiSecurity.YesterdayClosePriceUpdated -= OnClosePxUpdated;
    }

    void dtg_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e) {
      // The grid's handler is attached inside InitializeComponent, before the constructor creates
      // _subscriptions, so column events raised during setup are ignored here.
      if (_subscriptions == null) {
        return; // This shouldn't happen
      }

      var colName = e.Column.DataPropertyName;

      switch (colName) {
        case "Imbalance":
          using (Safe.LockMulti(FeedDataMngr.SubscriptionManager.SyncRoot, _subscriptions)) {
            // Only visibility changes matter: showing Imbalance adds the ImbalanceVolume entry
            // type and hiding it removes it, with HasType checks preventing duplicates.
            if (e.StateChanged == DataGridViewElementStates.Visible) {
              if (e.Column.Visible) {
                if (!_subscriptions.HasType(MDEntryType.ImbalanceVolume)) {
                  _subscriptions.AddType(MDEntryType.ImbalanceVolume);
                }
              }
              else {
                if (_subscriptions.HasType(MDEntryType.ImbalanceVolume)) {
                  _subscriptions.RemoveType(MDEntryType.ImbalanceVolume);
                }
              }
            }
          }
          break; // Case ImbalanceVolume
      }
    }

    // ---

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the grid with nine columns, each bound through DataPropertyName to a
    /// UiAuctionPriceLine property, and attaches the grid, load and close handlers.
    /// </summary>
    void InitializeComponent() {
      components = new Container();
      var alternatingCellStyle = new DataGridViewCellStyle();
      var resources = new ComponentResourceManager(typeof(FrmAuctionList));
      dtg = new DataGridView();
      ucFilter = new UcFilter();
      tlp = new TableLayoutPanel();
      lblSubscribing = new Label();
      toolTip = new ToolTip(components);
      colSymbol = new DataGridViewTextBoxColumn();
      colOpeningPx = new DataGridViewTextBoxColumn();
      colOpeningQty = new DataGridViewTextBoxColumn();
      colOpeningVolume = new DataGridViewTextBoxColumn();
      colImbalance = new DataGridViewTextBoxColumn();
      colDir = new DataGridViewImageColumn();
      colVariation = new DataGridViewTextBoxColumn();
      colStatus = new DataGridViewTextBoxColumn();
      colOpenTime = new DataGridViewTextBoxColumn();
      ((ISupportInitialize)dtg).BeginInit();
      tlp.SuspendLayout();
      SuspendLayout();
      // 
      // dtg
      // 
      dtg.AllowUserToAddRows = false;
      dtg.AllowUserToDeleteRows = false;
      alternatingCellStyle.BackColor = Color.WhiteSmoke;
      dtg.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
      resources.ApplyResources(dtg, "dtg");
      dtg.CellBorderStyle = DataGridViewCellBorderStyle.None;
      dtg.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      dtg.Columns.AddRange(new DataGridViewColumn[] {
        colSymbol,
        colOpeningPx,
        colOpeningQty,
        colOpeningVolume,
        colImbalance,
        colDir,
        colVariation,
        colStatus,
        colOpenTime});
      dtg.Name = "dtg";
      dtg.RowHeadersVisible = false;
      dtg.CellFormatting += dtg_CellFormatting;
      dtg.ColumnStateChanged += dtg_ColumnStateChanged;
      // 
      // ucFilter
      // 
      resources.ApplyResources(ucFilter, "ucFilter");
      ucFilter.ContentsMargin = new Padding(0, 2, 3, 2);
      ucFilter.FillEmptySpaceWithFilters = false;
      ucFilter.LabelMaxSize = new Size(int.MaxValue, int.MaxValue);
      ucFilter.MaxItemsOnDropDown = 30;
      ucFilter.Name = "ucFilter";
      ucFilter.RefreshButtonEnabled = true;
      ucFilter.RefreshButtonVisible = false;
      ucFilter.Separator = ", ";
      // 
      // tlp
      // 
      resources.ApplyResources(tlp, "tlp");
      tlp.Controls.Add(ucFilter, 0, 0);
      tlp.Controls.Add(dtg, 0, 1);
      tlp.Controls.Add(lblSubscribing, 0, 2);
      tlp.Name = "tlp";
      // 
      // lblSubscribing
      // 
      resources.ApplyResources(lblSubscribing, "lblSubscribing");
      lblSubscribing.AutoEllipsis = true;
      lblSubscribing.BackColor = SystemColors.Info;
      lblSubscribing.Name = "lblSubscribing";
      // 
      // colSymbol
      // 
      colSymbol.DataPropertyName = "Symbol";
      resources.ApplyResources(colSymbol, "colSymbol");
      colSymbol.Name = "colSymbol";
      // 
      // colOpeningPx
      // 
      colOpeningPx.DataPropertyName = "OpeningPx";
      resources.ApplyResources(colOpeningPx, "colOpeningPx");
      colOpeningPx.Name = "colOpeningPx";
      // 
      // colOpeningQty
      // 
      colOpeningQty.DataPropertyName = "OpeningQty";
      resources.ApplyResources(colOpeningQty, "colOpeningQty");
      colOpeningQty.Name = "colOpeningQty";
      // 
      // colOpeningVolume
      // 
      colOpeningVolume.DataPropertyName = "OpeningVolume";
      resources.ApplyResources(colOpeningVolume, "colOpeningVolume");
      colOpeningVolume.Name = "colOpeningVolume";
      // 
      // colImbalance
      // 
      colImbalance.DataPropertyName = "Imbalance";
      resources.ApplyResources(colImbalance, "colImbalance");
      colImbalance.Name = "colImbalance";
      // 
      // colDir
      // 
      colDir.DataPropertyName = "Direction";
      resources.ApplyResources(colDir, "colDir");
      colDir.Name = "colDir";
      colDir.Resizable = DataGridViewTriState.True;
      colDir.SortMode = DataGridViewColumnSortMode.Automatic;
      // 
      // colVariation
      // 
      colVariation.DataPropertyName = "Variation";
      resources.ApplyResources(colVariation, "colVariation");
      colVariation.Name = "colVariation";
      // 
      // colStatus
      // 
      colStatus.DataPropertyName = "Status";
      resources.ApplyResources(colStatus, "colStatus");
      colStatus.Name = "colStatus";
      // 
      // colOpenTime
      // 
      colOpenTime.DataPropertyName = "OpenTime";
      resources.ApplyResources(colOpenTime, "colOpenTime");
      colOpenTime.Name = "colOpenTime";
      // 
      // FrmAuctionList
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(tlp);
      Name = "FrmAuctionList";
      FormClosed += FrmAuctionList_FormClosed;
      Load += FrmAuctionList_Load;
      ((ISupportInitialize)dtg).EndInit();
      tlp.ResumeLayout(false);
      ResumeLayout(false);
    }

    // ---

    private class UiAuctionPriceLine {
      /// <summary>
      /// A grid row for one security; each property reads UiSecurity at the time it is shown, so
      /// nothing is cached here.
      /// </summary>
      public IUiSecurity UiSecurity;
      public List<ISubscription> Subscriptions = new List<ISubscription>();

      public string Symbol {
        get { return UiSecurity.Symbol; }
      }
      public string OpeningPx {
        get {
          var openingPx = UiSecurity.OpeningPx;

          // double.MinValue marks a missing opening price and becomes an empty string, which
          // Filter treats as no price.
          if (openingPx == double.MinValue) {
            return "";
          }

          return Utils.PrintPrice(UiSecurity.Security, openingPx);
        }
      }
      public string OpeningQty {
        get {
          var openingQty = UiSecurity.OpeningQty;

          if (openingQty == Double.MinValue) {
            return "";
          }

          // Whole number with group separators, for example 1500 becomes "1,500" in a culture that
          // groups with commas.
          return openingQty.ToString("N0");
        }
      }
      public string OpeningVolume {
        get {
          var openingPx = UiSecurity.OpeningPx;
          var openingQty = UiSecurity.OpeningQty;

          // Volume is shown only when both price and quantity are known.
          if (openingPx == double.MinValue || openingQty == Double.MinValue) {
            return "";
          }

          return Utils.PrintPrice(UiSecurity.Security, Utils.CalcVolume(UiSecurity.Security, openingPx, openingQty));
        }
      }

      public string Status {
        get {
          var uiSecStatus = UiSecurity.Status;

          if (uiSecStatus != null) {

            return uiSecStatus.Description;
          }

          // Shown when the security has no status object yet.
          return "<null>";
        }
      }
      public double? Variation {
        get { return UiSecurity.Variation; }
      }
      public double Imbalance {
        get { return UiSecurity.Imbalance; }
      }
      public DateTime OpenTime {
        get {
          var uiSecStatus = UiSecurity.Status;

          if (uiSecStatus != null) {
            return uiSecStatus.OpenTime;
          }

          // dtg_CellFormatting shows DateTime.MinValue as an empty cell.
          return DateTime.MinValue;
        }
      }

      public static String GetSymbol(UiAuctionPriceLine line) {
        return line.Symbol;
      }
    } // class UiAuctionPriceLine
  }
}
