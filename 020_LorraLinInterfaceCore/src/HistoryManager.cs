/*
 * Tracks which trading days have order history stored locally, listed by the server at logon, or
 * seen in incoming data, and keeps that history in per-day files under a history directory. Init
 * must run first: it sets the directory and registry, subscribes to client events and scans
 * existing files. Range requests send only days the server lists and mark them pending. Incoming
 * virtual orders and exec reports go to a per-day saver, and a "history sent" notification writes
 * that day's file and moves the day from pending to local. Local files load one at a time on the
 * thread pool through a queue, and all shared sets are guarded by locking on the local-day set.
 */
using System;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using static LorraLin.InterfaceServer.Core.Version;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Logging;
using LorraLin.Interface;

namespace LorraLin.Interface.Core {
  /// <summary>
  /// Manages the History db in the 3 modules (Interface)
  /// </summary>
  internal static class HistoryManager {
    
    /// <summary>
    /// When false, ResendPendingRequests, CheckRequestDateRange and RequestDateRange return early
    /// without requesting anything.
    /// </summary>
    static bool _enabled = true;

    /// <summary>
    /// Maps a non-empty notification text to the days whose history-sent notification carried it;
    /// used only to build the progress label summary.
    /// </summary>
    static Dictionary<string, HashSet<DateTime>> _errorDays = new Dictionary<string, HashSet<DateTime>>();
    /// <summary>
    /// Days with a history file on disk; this set is also the lock object exposed as SyncRoot.
    /// </summary>
    static HashSet<DateTime> _localDays = new HashSet<DateTime>();
    /// <summary>
    /// Days sent to the server in a range request whose VirtualOrders_HistorySent notification has
    /// not arrived yet.
    /// </summary>
    static HashSet<DateTime> _pendingDays = new HashSet<DateTime>();
    /// <summary>
    /// Days already requested from the server or queued for local loading; CheckRequestDateRange
    /// skips these so the same day is not fetched twice.
    /// </summary>
    static DictionarySet<DateTime> _pendingOrLoadedDays = new DictionarySet<DateTime>();
    /// <summary>
    /// Days waiting for local loading; the head is the day currently being loaded, and only that
    /// one has a worker running.
    /// </summary>
    static Queue<DateTime> _loadingLocalDays = new Queue<DateTime>();
    /// <summary>
    /// Filled from the logon response; RequestDateRange only asks for days in this set.
    /// </summary>
    static HashSet<DateTime> _serverHistoryDays = new HashSet<DateTime>();
    static CancellationTokenSource _cts = new CancellationTokenSource();
    private const string ALGO_PARAMETERS_NAME = "algo_parameters_";
    private const string ALGO_EXECS_NAME = "algo_execs_";
    private const string NAME_EXTENSION = ".hist";
    /// <summary>
    /// Also begins with ALGO_PARAMETERS_NAME, so the enumeration checks it first and deletes such
    /// files before trying to parse a date.
    /// </summary>
    private const string INVALID_NAME = "algo_parameters_local_";
    static string _historyDir;
    static IRegistry _context;

    /// <summary>
    /// Days seen in received data that were in no other source; they are merged into
    /// AvailableHistoryDays.
    /// </summary>
    static DictionarySet<DateTime> _extraDays = new DictionarySet<DateTime>();
    /// <summary>
    /// Cached union of server, local and extra days; null means dirty and is rebuilt on the next
    /// read of AvailableHistoryDays.
    /// </summary>
    static List<DateTime> _availableHistoryDays = new List<DateTime>();
    /// <summary>
    /// Earliest day that CheckRequestDateRange may auto-request; set in Init to yesterday, but
    /// never earlier than the first of the current month.
    /// </summary>
    static DateTime _minDateToAutoRequest;
    /// <summary>
    /// Defaults to today and is replaced by the server's date from the logon response; days before
    /// it count as history.
    /// </summary>
    static DateTime _serverDate = DateTime.Today;
    /// <summary>
    /// Decremented before each use, so local ids are negative and start at -10000001.
    /// </summary>
    static long _historyRoId = -10000000;
    static HistoryLoaderLabelProgress _historyLoaderLabelProgress = null;
    /// <summary>
    /// One saver per day, created on first data for that day and kept until Reset.
    /// </summary>
    static Dictionary<DateTime, HistoryMapper> _historyMappers = new Dictionary<DateTime, HistoryMapper>();

    public static object SyncRoot {
      get { return _localDays; }
    }

    public static bool Enabled {
      get { return _enabled; }
      set { _enabled = value; }
    }

    /// <summary>
    /// Days with history local
    /// </summary>
    public static IEnumerable<DateTime> LocalHistoryDays {
      get { return _localDays; }
    }

    /// <summary>
    /// Days with history available in the server
    /// </summary>
    public static ICollection<DateTime> ServerHistoryDays {
      get { return _serverHistoryDays; }
    }

    /// <summary>
    /// Builds the list from the logon response's day list, the local days and the extra days, then
    /// sorts it and removes duplicates. The result is cached and the same list object is returned
    /// until DirtyAvailableHistoryDays or Reset clears it.
    /// </summary>
    public static ICollection<DateTime> AvailableHistoryDays {
      get {
        using (Safe.Lock(SyncRoot)) {
          if (_availableHistoryDays != null) {
            return _availableHistoryDays;
          }

          List<DateTime> list = new List<DateTime>();

          // Server //
          List<DateTime> serverDays = null;
          if (ClientManager.RobotClient.LogonResp != null) {
            serverDays = ClientManager.RobotClient.LogonResp.HistoryDays;
          }

          if (serverDays != null) {
            foreach (DateTime day in serverDays) {
              list.Add(day);
            }
          }

          // Local //
          IEnumerable<DateTime> localDays = LocalHistoryDays;
          if (localDays != null) {
            foreach (DateTime day in localDays) {
              list.Add(day);
            }
          }

          foreach (DateTime day in _extraDays) {
            list.Add(day);
          }

          list.Sort();
          // Sources overlap (a day can be both local and on the server), so duplicates are removed
          // here.
          list = new List<DateTime>(list.Distinct());

          _availableHistoryDays = list;

          return _availableHistoryDays;

        }
      }
    }

    /// <summary>
    /// Control that shows extra info when loading history data.
    /// </summary>
    internal static HistoryLoaderLabelProgress HistoryLoaderLabelProgress {
      get { return _historyLoaderLabelProgress;  }
      // Hides the previously shown label before switching and clears any forced text on the new
      // one, so text from a previous load is not shown.
      set {
        if (value == _historyLoaderLabelProgress) return;
        HistoryLoaderLabelProgress oldLP = _historyLoaderLabelProgress;
        if (oldLP != null) {
          oldLP.Hide();
        }
        value.ForceText = null;
        _historyLoaderLabelProgress = value;
      }
    }

    /// <summary>
    /// Current EF server time (until it gets an update).
    /// In other words, days ealier than this might have history in the database.
    /// </summary>
    public static DateTime ServerDate {
      get { return _serverDate; }
    }

    /// <summary>
    /// Initialize this object and open previous histories and logs
    /// </summary>
    public static void Init(object context) {
      // Registers the calling thread with the thread tracker for the duration of initialization.
      using (ThreadTracker.AddCurrentThreadGuardian("IntHistoryManager.Init")) {
        _context = (IRegistry)context;

        DateTime now = DateTime.Today;
        DateTime yesterday = now.AddDays(-1);

        // if it's beginning of the month, do not fetch last month's history.
        if (now.Month != yesterday.Month) {
          yesterday = new DateTime(now.Year, now.Month, 1);
        }

        _minDateToAutoRequest = yesterday;

        // Relative path, so it resolves against the process's current working directory.
        DirectoryInfo info = new DirectoryInfo("../history");
        if (!info.Exists) {
          try {
            info.Create();
          } catch (Exception) {
            MessageBox.Show(FrmMain.Instance, string.Format("Não foi possível criar o diretório de armazenamento local de histórico ({0}).", info.FullName), "Erro criando diretório de histórico", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Returning here leaves the directory unset and no events subscribed, so no history is
            // tracked for this session.
            return;
          }
        }
        _historyDir = info.FullName;

        // Plain and two-factor logon responses carry the same server date and history day list, so
        // one handler serves both.
        ClientManager.RobotClient.EfFixClient.Receiver.SystemLogonResponse += OnSystemLogonResponse;
        ClientManager.RobotClient.EfFixClient.Receiver.TwoFactorAutheticationResponse += OnSystemLogonResponse;
        ClientManager.RobotClient.EfFixClient.Receiver.VirtualOrder += OnVirtualOrder;
        ClientManager.RobotClient.EfFixClient.Receiver.VirtualExecReport += OnVirtualExecReport;
        ClientManager.RobotClient.EfFixClient.Receiver.Notify += OnNotify;
        ClientManager.RobotClient.Connected += OnConnected;

        // Despite the name, the local file scan runs synchronously on this thread.
        OpenLogsInBackground();
      }
    }

    public static long GenerateHistoryVoId() {
      return DataManager.GenerateHistoryVoId();
    }

    public static long GenerateLocalRoId() {
      // Interlocked keeps ids unique when called from several threads.
      long id = Interlocked.Decrement(ref _historyRoId);
      return id;
    }

    /// <summary>
    /// Initialized with an empty delegate so it can be raised without a null check; raised on
    /// whichever thread dirties the cache.
    /// </summary>
    public static event DelegVoid AvailableHistoryDaysUpdated = delegate{};

    /// <summary>
    /// Called everytime data is received from the db, so we can check for older days.
    /// Typically these are articifical virtual orders created for data NOT comming from the history DB, but for instance from he History Console
    /// </summary>
    public static void DataItemReceivedOnDate(DateTime date) {
      // Reading the property rebuilds the cache if it is dirty, so the membership check sees all
      // current sources.
      ICollection<DateTime> availableHistoryDays = AvailableHistoryDays;
      if (availableHistoryDays == null) return;
      if (!availableHistoryDays.Contains(date)) {
        // Dirtying the cache makes the next read include this day and notifies subscribers through
        // AvailableHistoryDaysUpdated.
        _extraDays.Set(date);
        DirtyAvailableHistoryDays();
      }
    }

    /// <summary>
    /// max is the later of the signal's date and today, with MinValue or MaxValue signals resolving
    /// to today; min is the earliest available history day if that is earlier, otherwise max.
    /// Example: a signal two days ahead gives max two days ahead, and with local history starting
    /// ten days ago min is that day.
    /// </summary>
    public static void HistoryBounds(DateTime signal, out DateTime max, out DateTime min) {
      if (signal == DateTime.MinValue) {
        signal = DateTime.Now;
      }

      DateTime endOfHistory = DateTime.Now;
      if (signal > endOfHistory) {
        max = signal.Date;
      } else {
        max = endOfHistory.Date;
      }

      if (signal == DateTime.MaxValue) {
        signal = DateTime.Now;
      }
      if (max == DateTime.MaxValue.Date) {
        max = DateTime.Today;
      }
      min = max;

      ICollection<DateTime> availableHistoryDays = AvailableHistoryDays;
      if (availableHistoryDays != null && availableHistoryDays.Count != 0) {
        DateTime minAvailableDay = availableHistoryDays.Min();
        if (minAvailableDay < min) {
          min = minAvailableDay;
        }
      }
    }

    /// <summary>
    /// Old days that weren find on the db should be re-requested at the next login.
    /// </summary>
    public static void ResendPendingRequests(Log.Level errorLevel) {
      // Takes the earliest and latest days that were requested or queued but have no local file
      // and requests that whole span again; RequestDateRange then keeps only days listed by the
      // server.
      if (!_enabled) return;

      DateTime minDate = DateTime.MaxValue;
      DateTime maxDate = DateTime.MinValue;

      foreach (DateTime day in _pendingOrLoadedDays) {
        if (_localDays.Contains(day)) continue;
        if (day < minDate) {
          minDate = day;
        }
        if (day > maxDate) {
          maxDate = day;
        }
      }

      // Both bounds move together, so this holds exactly when at least one day lacked a local
      // file.
      if (minDate != DateTime.MaxValue && maxDate != DateTime.MinValue) {
        RequestDateRange(minDate, maxDate, errorLevel);
      }
    }

    public static bool HasServerHistoryDay(DateTime day) {
      return _serverHistoryDays.Contains(day);
    }

    /// <summary>
    /// Checks if we need to ask for a range of dates for the history db and does nothing if all days are already loaded.
    /// </summary>
    /// <param name="minDate"></param>
    /// <param name="maxDate"></param>
    /// <param name="errorLevel"></param>
    /// <param name="autoRequest">True if more days than usual are allowed to be requested</param>
    /// <param name="loadedLocalDays"></param>
    public static ICollection<DateTime> CheckRequestDateRange(DateTime minDate, DateTime maxDate, Log.Level errorLevel, bool autoRequest, out ICollection<DateTime> requestedDays, out ICollection<DateTime> loadedLocalDays, out string msg) {
      // Walks each day from minDate to maxDate and sorts it into one of four cases: skipped if
      // already pending or loaded, loaded from disk if a local file exists, requested if
      // autoRequest is set and the day is not before the auto-request limit, or returned as a late
      // date otherwise. Requested days are then filtered to server days and sent as one range.
      List<DateTime> lateDates = new List<DateTime>();
      requestedDays = new List<DateTime>();
      loadedLocalDays = new List<DateTime>();
      msg = null;

      if (!_enabled) {
        msg = Properties.Resources.NotEnabled;
        if (Config.Application.LogAnalysisMode) {
          msg += " - Log analysis";
        }
        return lateDates;
      }

      // do not ask for today's db
      if (maxDate.Date >= _serverDate.Date) {
        // The server's current day has no history yet, so the range is cut to end the day before
        // the server date; for example, with the server on the 10th, a maxDate of the 12th becomes
        // the 9th.
        maxDate = _serverDate.AddDays(-1);
      }

      try {
        using (Safe.Lock(SyncRoot)) {
          for (DateTime date = minDate; date <= maxDate; date = date.AddDays(1)) {
            if (_pendingOrLoadedDays.Contains(date)) continue;

            // Log analysis?
            if (_localDays.Contains(date)) {
              // Marks the day as pending or loaded and queues it, so the next call skips it.
              ScheduleLoadLocalHistoryDay(date);
              loadedLocalDays.Add(date);
              continue;
            } 

            // Do not ask for unrequested past months
            if (autoRequest && date >= _minDateToAutoRequest) {
              requestedDays.Add(date);
              continue;
            }

            lateDates.Add(date);
          }

          msg = "";

          if (loadedLocalDays.Count != 0) {
            msg = Properties.Resources.LoadedFromLocalCache + ": " + loadedLocalDays.Count + ". ";
          }

          ICollection<DateTime> serverHistoryDays = ServerHistoryDays;
          if (serverHistoryDays != null) {
            // remove days not avail on server
            requestedDays = new List<DateTime>(requestedDays.Where(d => HasServerHistoryDay(d)));

            int oldLateCount = lateDates.Count;
            var notAfterDays = new List<DateTime>(lateDates.Where(d => !HasServerHistoryDay(d)));
            // The message is added only when every late date is missing from the server: with
            // three late dates all missing it reports 3, but with two missing out of three it adds
            // nothing.
            if (notAfterDays.Count != 0 && notAfterDays.Count == oldLateCount) {
              msg += Properties.Resources.NotAvailableOnServer + ": " + notAfterDays.Count.ToString("N0");
              if (notAfterDays.Count != 0 && serverHistoryDays.Count != 0) {
                if (notAfterDays[notAfterDays.Count - 1] < serverHistoryDays.First()) {
                  msg += " " + Properties.Resources.MinimumAbrev4 + ": " + serverHistoryDays.Min().Date.ToShortDateString();
                }
              }
            }
          }

          if (requestedDays.Count != 0) {
            // One range request covers the earliest to latest requested day; days in between that
            // were not requested can still fall inside it.
            bool accepted = RequestDateRange(requestedDays.Min(), requestedDays.Max(), errorLevel);
            if (!accepted) {
              // Could not request.
              requestedDays.Clear();
            }
          }
        }
      } catch (Exception ex) {
        Log.Exception(errorLevel, "Erro pedindo histórico de ordens entre {0} e {1}", ex, minDate, maxDate);
      }

      return lateDates;
    }

    /// <summary>
    /// Inclusive startDate and endDate.
    /// Do not create any history file if loaded from disk.
    /// </summary>
    public static bool RequestDateRange(DateTime startDate, DateTime endDate, Log.Level errorLevel) {
      // Returns false, without sending, when history or mass requests are disabled, when either
      // date is MinValue or MaxValue, when the client is not connected to the interface server,
      // when no day in the range is on the server, or when no server is registered.
      if (!_enabled)
        return false;

      if (!Config.User.OrderMassRequestEnabled)
        return false;

      if (startDate == DateTime.MinValue || startDate == DateTime.MaxValue) {
        Log.Error("Invalid valid for startDate in HistoryManage.RequestDateRange(): {0:d}", startDate);
        return false;
      }

      if (endDate == DateTime.MinValue || endDate == DateTime.MaxValue) {
        Log.Error("Invalid valid for endDate in HistoryManage.RequestDateRange(): {0:d}", endDate);
        return false;
      }

      if (ClientManager.RobotClient.ModuleConnectedTo != SystemModule.InterfaceServer) {
        Log.Write(errorLevel, "Não foi possível pedir o histórico. Não conectado ao IS.");
        return false;
      }

      List<DateTime> readyToRequest;
      using (Safe.Lock(SyncRoot)) {
        // Only request days available on the server
        readyToRequest = new List<DateTime>();
        // Days are marked pending before sending, and the bounds shrink to the first and last
        // server day. Example: asking for the 1st to the 10th when the server lists only the 3rd
        // and 7th sends the 3rd to the 7th and marks only those two days pending.
        for (DateTime date = startDate.Date; date <= endDate.Date; date = date.AddDays(1)) {
          if (!HasServerHistoryDay(date)) continue;
          readyToRequest.Add(date);
        }

        foreach (DateTime date in readyToRequest) {
          _pendingOrLoadedDays.Set(date);
          _pendingDays.Add(date);
        }

        if (readyToRequest.Count == 0) {
          Log.Info("History - NOT Requesting history from server ({0} to {1}) - No dates to request.", startDate.ToShortDateString(), endDate.ToShortDateString());
          return false;
        }

        startDate = readyToRequest[0];
        endDate = readyToRequest[readyToRequest.Count - 1];
      }

      IServer server = _context.Get<IServer>();
      if (server == null) {
        Log.Error("Can't request history from server ({0} to {1}), not connected.", startDate.ToShortDateString(), endDate.ToShortDateString());
        return false;
      }

      Log.Info("History - Requesting history from server ({0} to {1})", startDate.ToShortDateString(), endDate.ToShortDateString());

      // Binary-mode clients, or servers at revision R25203, get a structured text message; other
      // servers get the older FIX mass status request.
      if (ClientManager.RobotClient.BinaryMode || ClientManager.RobotClient.IsInVersion(Revisions.R25203)) {
        HistorySources source = Config.User.HistorySource;

        // Create and send StructuredTextNessage manually

        LorraLin.ClientServer.Binary.Messages.StructuredTextNessage msg = new LorraLin.ClientServer.Binary.Messages.StructuredTextNessage();
        msg.MsgNode.Name = "OrderHistReq";
        msg.MsgNode.SetEnum("type", EmsMassStatusReqType.EMS_ORDER_MASS_STATUS_REQ_TYPE_ALL_ORDERS_IN_DATE_RANGE);
        msg.MsgNode.SetDate("startDate", startDate);
        msg.MsgNode.SetDate("endDate", endDate);

        // Omitting the source field requests every history source.
        if (source != HistorySources.All) {
          msg.MsgNode.SetEnum("source", source);
        }

        server.Send(msg);
      } else {
        //if request is sent to an IS in 25203, the msg will fail
        IOrderMassStatusRequest request = ClientManager.RobotClient.FixFactory.NewEmsOrderMassStatusRequest();
        request.StartDate = startDate;
        request.EndDate = endDate;

        request.EmsMassStatusReqType = EmsMassStatusReqType.EMS_ORDER_MASS_STATUS_REQ_TYPE_ALL_ORDERS_IN_DATE_RANGE;

        Log.Warning("Hustory - Sending old history request, IS in version {0}. Msg: {1}", ClientManager.RobotClient.VersionRevision, request);

        server.Send(request); 
      }
      

      return true;
    }

    /// <summary>
    /// Inclusive startDate and endDate
    /// Returns number of days that are available for loading (local file or server)
    /// and found in the [startDate, endDate] range
    /// </summary>
    public static void GetNumberOfLoadedAndServerDays(DateTime startDate, DateTime endDate, out int numLoaded, out int numServer) {
      // numServer counts days in the range found in AvailableHistoryDays, which also holds local
      // and extra days; numLoaded counts those that are also pending or loaded, so numLoaded never
      // exceeds numServer.
      using (Safe.Lock(SyncRoot)) {
        numLoaded = 0;
        numServer = 0;
        ICollection<DateTime> serverDays = AvailableHistoryDays;
        
        for (DateTime date = startDate.Date; date <= endDate.Date; date = date.AddDays(1)) {
          if (!serverDays.Contains(date)) continue;
          ++numServer;
          if (!_pendingOrLoadedDays.Contains(date)) continue;
          ++numLoaded;
        }
      }
    }

    public static void SetDoneForTheDay() {
    }

    public static void Close() {
    }

    /// <summary>
    /// Called when disconnecting, for instance
    /// </summary>
    public static void Reset() {
      // Forgets local, loaded and extra days and all per-day savers, then rescans the history
      // directory, which refills the local days and raises AvailableHistoryDaysUpdated. The server
      // day list, the pending days and the error days are kept.
      _localDays.Clear();
      _historyMappers.Clear();
      _pendingOrLoadedDays.Clear();
      _extraDays.Clear();
      _availableHistoryDays = null;
      OpenLogsInBackground();
    }

    #region Helpers

    /// <summary>
    /// An order whose date cannot be found gets MinValue from GetDate and so always counts as
    /// history.
    /// </summary>
    public static bool IsHistoryVo(VirtualOrder vo) {
      DateTime voTime = GetDate(vo);
      return voTime < _serverDate;
    }

    #endregion

    #region Internal

    /// <summary>
    /// The server date is only replaced when the message carries one, and the server day list only
    /// when the message's list is non-empty, so an empty list keeps the previous days.
    /// </summary>
    static void OnSystemLogonResponse(EFFixClient sender, EFSystemLogonResponseMsg msg) {
      DateTime serverDate = msg.ServerDateTime;
      if (serverDate.Date != DateTime.MinValue) {
        serverDate = msg.ServerDateTime;
        _serverDate = serverDate.Date;
      }

      var days = msg.HistoryDays;
      if (days != null && days.Count != 0) {
        _serverHistoryDays.Clear();
        foreach (DateTime day in days) {
          _serverHistoryDays.Add(day);
        }
      }
    }

    static void OpenLogsInBackground() {
      EnumerateLocalHistoryDays();
    }

    /// <summary>
    /// Each file named with the ALGO_PARAMETERS_NAME prefix, a yyyy-MM-dd date and the .hist
    /// extension adds its date to the local days. The 16-character prefix and the 5-character
    /// extension are stripped so only the date text is parsed. Files that fail to parse are logged
    /// and skipped, and the cache is dirtied once at the end.
    /// </summary>
    static void EnumerateLocalHistoryDays() {
      try {
        using (Safe.Lock(SyncRoot)) {
          DirectoryInfo info = new DirectoryInfo(_historyDir);
          FileInfo[] files = info.GetFiles("*" + NAME_EXTENSION);

          foreach (FileInfo file in files) {
            if (file.Name.StartsWith(INVALID_NAME)) {
              try {
                file.Delete();
              } catch (Exception ex) {
                Log.Exception("Error deleting '{0}'", ex, file.Name);
              }
              continue;
            }

            if (file.Name.StartsWith(ALGO_PARAMETERS_NAME)) {
              string dateString = file.Name.Substring(ALGO_PARAMETERS_NAME.Length);
              dateString = dateString.Remove(dateString.Length - NAME_EXTENSION.Length);

              DateTime date;

              bool ret = DateTime.TryParseExact(dateString, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AllowTrailingWhite, out date);
              if (!ret) {
                Log.Error("Could not parse date in history filename ({0})", file.Name);
                continue;
              }

              _localDays.Add(date);
            }
          }

          DirtyAvailableHistoryDays();
        }
        Log.Info("Found {0} local history days: {1}", _localDays.Count, _localDays.PrintEnumerableFormat("{0:yyy-MM-dd}", ", "));
      } catch (Exception ex) {
        Log.Exception("Erro enumerando dias locais do histórico", ex);
      }
    }

    /// <summary>
    /// Only the call that finds the queue empty starts a worker; later days wait in the queue and
    /// each finished load starts the next one, so files load one at a time and in order.
    /// </summary>
    static void ScheduleLoadLocalHistoryDay(DateTime day) {
      using (Safe.Lock(SyncRoot)) {
        _pendingOrLoadedDays.Set(day);
        _loadingLocalDays.Enqueue(day);
        if (_loadingLocalDays.Count > 1) return;
        else  ThreadPool.QueueUserWorkItem(LoadLocalHistoryDay, day);
      }
    }

    static void LoadLocalHistoryDay(object obj) {
      LoadLocalHistoryDay((DateTime)obj);
    }

    /// <summary>
    /// When the loader reports no history in the file, the day is dropped from the local and loaded
    /// sets, its file is deleted and the cache is dirtied, so the day can be requested from the
    /// server later.
    /// </summary>
    static void LoadLocalHistoryDay(DateTime day) {
      Log.Info("Loading local history file for {0:d}", day);

      string filename = null;
      try {
        filename = BuildHistoryFilename(day);

        IntHistoryLoader intHistoryLoader = new IntHistoryLoader();
        bool ret= intHistoryLoader.Load(filename, day);
        if (!ret) {
          // No history found in the file
          _localDays.Remove(day);
          _pendingOrLoadedDays.Remove(day);
          FileInfo fileInfo = new FileInfo(filename);
          fileInfo.Delete();
          DirtyAvailableHistoryDays();
        }
      } catch (Exception ex) {
        Log.Exception("Error processing local history file '{0}'", ex, filename);
      }

      // Runs even after an exception so one bad file does not stall the rest of the queue.
      CheckLoadNextLocalHistoryDays(day);
    }

    /// <summary>
    /// Dequeues the finished head, which should be the day just loaded and is logged otherwise,
    /// then peeks the next day and starts its worker. That day stays at the head until its own load
    /// finishes, which keeps ScheduleLoadLocalHistoryDay from starting a second worker.
    /// </summary>
    static void CheckLoadNextLocalHistoryDays(DateTime lastLoadedDay) {
      DateTime day;

      while (true) {
        using (Safe.Lock(SyncRoot)) {
          if (_loadingLocalDays.Count == 0) break;
          day = _loadingLocalDays.Dequeue();
          if (day != lastLoadedDay) {
            Log.Error("Local day loading queue out of order. Expected '{0}' but dequeued '{1}'. Queue: {2}", lastLoadedDay, day, _loadingLocalDays.PrintEnumerable(";"));
          }
          if (_loadingLocalDays.Count == 0) break;
          day = _loadingLocalDays.Peek();
        }

        ThreadPool.QueueUserWorkItem(LoadLocalHistoryDay, day);
        break;
      }
    }

    /// <summary>
    /// Clears the cache and raises the update event so listeners read the rebuilt list.
    /// </summary>
    static void DirtyAvailableHistoryDays() {
      _availableHistoryDays = null;
      AvailableHistoryDaysUpdated();
    }

    static void OnConnected() {
      DirtyAvailableHistoryDays();
    }

    #endregion

    #region EF Message Reactions

    /// <summary>
    /// The mapper is null for the server's current day, for undated orders, or when local saving is
    /// disabled; the progress label is updated either way.
    /// </summary>
    static void OnVirtualOrder(object sender, EFVirtualOrderMsg msg) {
      VirtualOrder vo = msg.VirtualOrder;
      HistoryMapper mapper = GetOrCreateHistoryMapperFor(vo);

      if (mapper != null) { //mapper may be null if a vo at the last day of history is received
        mapper.OnVirtualOrder(null, msg);
      }
      HistoryLoaderLabelProgress progressLabel = _historyLoaderLabelProgress;
      if (progressLabel != null) {
        progressLabel.ReceivedVo(vo);
      }
    }

    /// <summary>
    /// The exec report is dated through its parent order, so reports whose order is unknown are
    /// dropped, and the progress label is only told when a mapper exists.
    /// </summary>
    static void OnVirtualExecReport(object sender, EFVirtualExecReportMsg msg) {
      VirtualExecReport ve = msg.VirtualExecReport;
      VirtualOrder vo = DataManager.GetVirtualOrder(ve.VirtualOrderID);
      if (vo == null) return;

      HistoryMapper mapper = GetOrCreateHistoryMapperFor(vo);
      if (mapper == null) return;

      mapper.OnVirtualExecReport(null, msg); 
      HistoryLoaderLabelProgress progressLabel = _historyLoaderLabelProgress;
      if (progressLabel != null) {
        progressLabel.ReceivedVe(ve);
      }
    }

    /// <summary>
    /// A history-sent notification marks the end of one day's data: the day's saver writes and
    /// closes its file, and the day moves from pending to local.
    /// </summary>
    static void OnNotify(object sender, EFNotifyMsg msg) {
      if (msg.NotifyCode == NotifyCodes.VirtualOrders_HistorySent) {
        HistoryMapper mapper = GetOrCreateHistoryMapperFor(msg.DateTime.Date);
        if (mapper == null) return;

        // Every mapper created in GetOrCreateHistoryMapperFor is a HistorySaver, so this cast
        // holds for mappers from that method.
        HistorySaver saver = (HistorySaver)mapper;
        DateTime sentDate = msg.DateTime.Date;

        try {
          bool alreadyHad;
          using (Safe.Lock(SyncRoot)) {
            // A day absent from the pending set means a repeated notification; returning here
            // avoids writing the file a second time.
            if (!_pendingDays.Remove(sentDate)) {
              Log.Warning("History - Notify 'VirtualOrders_HistorySent' was received more than once for '{0}'", sentDate);
              return;
            }
            alreadyHad = !_localDays.Add(sentDate);

            // Only create the file if we have received it ( this also closes the file )
            saver.WriteAll();
            saver.Close();

            if (!alreadyHad) {
              Log.Info("History - Received all Robot Order history for day {0}" , sentDate.ToShortDateString());
            }
            // A non-empty text is the reason reported for that day; days are grouped by that text
            // for the summary below.
            if (!msg.Text.IsNullOrWhiteSpace()) {
              _errorDays.GetOrCreate(msg.Text).Add(sentDate);
            }

          }

          HistoryLoaderLabelProgress progressLabel = _historyLoaderLabelProgress;
          if (progressLabel != null) {
            string text;
            // With nothing pending, the label shows a summary plus each error group, using
            // localized text for the two known markers and the raw text with its day count
            // otherwise; while days remain pending, it shows the day just received and the
            // remaining days.
            if (_pendingDays.Count == 0) {
              text = Properties.Resources.AllDataReceived;
              if (_errorDays.Count != 0) {
                foreach (KeyValuePair<string, HashSet<DateTime>> kvp in _errorDays) {
                  switch (kvp.Key) {
                    case "<no history found>": text += ". (" + string.Format(Properties.Resources.XNotFound, kvp.Value.Count) + ")"; break;
                    case "<history disabled>": text += ". " + Properties.Resources.Disabled; break;
                    default: text += ". (" + kvp.Key + ": " + kvp.Value.Count.ToString() + ")"; break;
                  }
                }
              }
            } else {
              text = Properties.Resources.Received + " " + sentDate.ToShortDateString() + ". " + Properties.Resources.Pending + ": " + _pendingDays.Count.ToString() + " (" + _pendingDays.PrintEnumerable(", ") + ")";
            }
            progressLabel.ForceText = text;
          }
        } catch (Exception ex) {
          // Any failure while writing, closing or updating the label is shown to the user together
          // with the file being written.
          MessageBox.Show(FrmMain.Instance, string.Format("Não foi possível escrever o histórico no disco ({0}). {1}", saver.Filename, ex.PrintException()), "Erro escrevendo histórico", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Returns null for the server's current day and, when no saver exists yet, also when local
    /// saving is disabled; otherwise it creates one saver per day with its file name and caches it.
    /// </summary>
    static HistoryMapper GetOrCreateHistoryMapperFor(DateTime day) {
      if (day.Date == _serverDate.Date) return null;
      using (Safe.Lock(SyncRoot)) {
        HistoryMapper mapper = _historyMappers.Get(day.Date);

        if (mapper == null && Config.User.DisableLocalHistorySaving == false) {
          Log.Trace("Creating HistoryMapper for {0:d}", day);

          HistorySaver saver = new HistorySaver();
          saver.Filename = BuildHistoryFilename(day.Date);
          saver.Day = day.Date;

          mapper = saver;
          _historyMappers[day.Date] = mapper;
        }
        return mapper;
      }
    }

    static HistoryMapper GetOrCreateHistoryMapperFor(VirtualOrder vo) {
      DateTime dateTime = GetDate(vo);
      if (dateTime == DateTime.MinValue) return null;
      return GetOrCreateHistoryMapperFor(dateTime);
    }

    /// <summary>
    /// Prefers the change time converted to local time; otherwise uses the start date unless it is
    /// MinValue or the date picker's minimum, which both mean unset; returns MinValue when neither
    /// is usable.
    /// </summary>
    public static DateTime GetDate(VirtualOrder vo) {
      if (vo.ChangeDateTime != DateTime.MinValue) {
        return vo.ChangeDateTime.ToLocalTime().Date;
      }
      if (vo.StartTime.Date != DateTime.MinValue.Date && vo.StartTime.Date != DateTimePicker.MinimumDateTime.Date) {
        return vo.StartTime.Date;
      }
      return DateTime.MinValue;
    }

    static string BuildHistoryFilename(DateTime day) {
      // Produces the same prefix, yyyy-MM-dd and extension layout that EnumerateLocalHistoryDays
      // parses back into a date.
      return string.Format("{0}/{1}{2:yyyy-MM-dd}{3}", _historyDir, ALGO_PARAMETERS_NAME, day, NAME_EXTENSION);
    }

    #endregion
  }
}
