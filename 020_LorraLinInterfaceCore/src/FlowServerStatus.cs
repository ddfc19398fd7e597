/*
 * Shows one small status panel for each reported system module and module id, and folds modules
 * that have stayed OK into a single summary panel. Status messages arrive through the client's
 * events and may be adjusted first: stale timestamps become warnings and latency parts are parsed.
 * Only the latest message per key is queued in _statusMsgs until the UI signal drains the queue
 * into UpdateSystemStatus. That method creates or updates the panel, colors its title, logs or
 * raises alerts on state changes, and schedules OK or Disabled panels for removal after ten
 * seconds. The scheduler callback hands the removal to the panel's thread with BeginInvoke, where
 * the panel is dropped and its data moves into _okControlsSet, which UpdateOkControls summarizes.
 * Most access to the collections locks SyncRoot, which is the _statusMsgs instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using EFMsgs;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
  /// <summary>
  /// Manage the status icons in the lower-right corner of the FrmMain.
  /// </summary>
  class FlowServerStatus: IEnumerable<EFSystemStatusMsg>
  {
    /// <summary>
    /// Per-panel state stored in the Tag of the panel and of both its labels, so any clicked or
    /// iterated control leads back to its module, key and status.
    /// </summary>
    class ControlData
    {
      /// <summary>
      /// Last state applied by UpdateSystemStatus; OnRemoveOkControl checks it so removal is
      /// skipped if the module has left OK or Disabled in the meantime.
      /// </summary>
      public ModuleState State;
      public SystemModule Module;
      public string ModuleId;
      /// <summary>
      /// Handle of the pending delayed removal, or null; it is cleared when the scheduler callback
      /// fires.
      /// </summary>
      public Scheduler.IEvent Event;
      /// <summary>
      /// For folded entries, this is the time shown in the summary tooltip and reported by the
      /// enumerator.
      /// </summary>
      public DateTime Time;
      public string Description;
      /// <summary>
      /// Back-reference to the owning panel, needed because the scheduler hands only this object to
      /// OnRemoveOkControl.
      /// </summary>
      public TableLayoutPanel Tlp;

      public ControlData(SystemModule module, string moduleId, DateTime time)
      {
        Module   = module;
        ModuleId = moduleId;
        Time     = time;
      }
    }

    /// <summary>
    /// Extra module codes beyond SystemModule, cast into it to key the summary panel.
    /// </summary>
    enum ExtentedSystemModules: byte
    {
      /// <summary>
      /// Used as (SystemModule)14 for the summary panel, so InsertAtSortedPosition reads
      /// MODULES_ORDER[14], which is 16, to place it.
      /// </summary>
      SystemsOk                             = 14,
    }

    /// <summary>
    /// Sort weight indexed by the numeric module value; InsertAtSortedPosition puts panels with a
    /// larger weight earlier in the flow panel, and modules past the end of the array get
    /// int.MaxValue, which puts them first.
    /// </summary>
    readonly int[] MODULES_ORDER = new int[]
      {
        -1, 0, 10, 20, 13, 14, 40, 11, 1, 21, 30, -1, 12, 2, 16, 17, 18, 99,
      };

    #region Private data
    /// <summary>
    /// Tooltip set on panels and labels; it can be replaced through the ToolTip property.
    /// </summary>
    private ToolTip _toolTip;
    private readonly FlowLayoutPanel _flowLayoutPanel;
    private readonly Scheduler  _scheduler;
    /// <summary>
    /// Summary panel for folded OK modules; UpdateOkControls creates it on first use and Clear sets
    /// it back to null.
    /// </summary>
    private TableLayoutPanel _okControlsTlp;
    /// <summary>
    /// Panels currently shown, keyed by module and normalized module id (see GetKey); the summary
    /// panel is not held here.
    /// </summary>
    private Dictionary<tuple<SystemModule, string>, TableLayoutPanel> _statusControls = new Dictionary<tuple<SystemModule, string>, TableLayoutPanel>();
    /// <summary>
    /// Latest pending message per key, overwritten until UpdateUi drains it; this instance also
    /// serves as SyncRoot.
    /// </summary>
    private Dictionary<tuple<SystemModule, string>, EFSystemStatusMsg> _statusMsgs = new Dictionary<tuple<SystemModule, string>, EFSystemStatusMsg>();
    private IRegistry _context;
    /// <summary>
    /// Modules whose OK panel was removed after the delay; they appear only in the summary panel
    /// and its tooltip.
    /// </summary>
    private Dictionary<tuple<SystemModule, string>, ControlData> _okControlsSet = new Dictionary<tuple<SystemModule, string>, ControlData>();
    /// <summary>
    /// Signaled by OnSystemStatus; its callback, UpdateUi, applies the queued messages.
    /// </summary>
    private readonly UiSignal _updateUi;
    private Stopwatch _isStatusSw;
    private long _isMinTickDif = long.MaxValue;
    private long _isMaxDrift = long.MinValue;
    #endregion

    #region Public interface
    /// <summary>
    /// Sets the flow panel so it does not wrap and grows with its content, then subscribes to the
    /// client's status events, so messages can arrive as soon as this returns.
    /// </summary>
    public FlowServerStatus(FlowLayoutPanel flowLayoutPanel, IRegistry context, System.ComponentModel.IContainer container)
    {
      _flowLayoutPanel = flowLayoutPanel;
      _flowLayoutPanel.WrapContents = false;
      _flowLayoutPanel.AutoSize = true;
      _flowLayoutPanel.Padding = new Padding(0, 14, 6, 0);
      _context = context;
      _updateUi = new UiSignal(_flowLayoutPanel, "FlowServerStatus");
      _updateUi.Callback += UpdateUi;

      _toolTip = new ToolTip();
      _scheduler = new Scheduler();

      // Scheduled removals come back through OnRemoveOkControl, with the ControlData passed as
      // user data.
      _scheduler.Event += OnRemoveOkControl;

      ClientManager.RobotClient.EfFixClient.Receiver.SystemStatus += OnSystemStatus;
      ClientManager.RobotClient.EfFixClient.StatusUpdated += OnRobotClientStatusUpdated;
      ClientManager.RobotClient.EfFixClient.Receiver.UMDFchannelState += OnUMDFchannelState;
    }
    #endregion

    public ToolTip ToolTip
    {
      get { return _toolTip; }
      set { _toolTip = value; }
    }

    #region SyncRoot
    /// <summary>
    /// A single lock object for the message queue and the UI collections; it is the _statusMsgs
    /// dictionary itself.
    /// </summary>
    private object SyncRoot
    {
      get { return _statusMsgs; }
    }
    #endregion

    /// <summary>
    /// Builds a list snapshot under the lock, so callers can iterate freely while updates continue.
    /// </summary>
    IEnumerator<EFSystemStatusMsg> IEnumerable<EFSystemStatusMsg>.GetEnumerator()
    {
      List<EFSystemStatusMsg> arr = new List<EFSystemStatusMsg>();

      using (var a = Safe.LockInternal(SyncRoot))
      {
        foreach (var kv in _statusControls)
        {
          // Shown panels report their last applied state and description; StatusTime keeps
          // whatever the message constructor gives it.
          ControlData data = (ControlData) kv.Value.Tag;
          EFSystemStatusMsg msg = new EFSystemStatusMsg(data.State, kv.Key.First, kv.Key.Second, data.Description);
          arr.Add(msg);
        }

        // Folded entries are reported as OK, with their stored time and an empty description.
        foreach (var kv in _okControlsSet)
        {
          tuple<SystemModule, string> key = kv.Key;
          EFSystemStatusMsg msg = new EFSystemStatusMsg(ModuleState.OK, key.First, key.Second, "");
          msg.StatusTime = kv.Value.Time;
          arr.Add(msg);
        }
      }
      return arr.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((IEnumerable<EFSystemStatusMsg>)this).GetEnumerator();
    }

    /// <summary>
    /// Removes every panel, including the summary; messages still queued in _statusMsgs are kept,
    /// so the next UpdateUi recreates their panels.
    /// </summary>
    public void Clear()
    {
      using (var a = Safe.LockInternal(SyncRoot))
      {
        _okControlsSet.Clear();
        _statusControls.Clear();
        _flowLayoutPanel.Controls.Clear();
        // Null makes UpdateOkControls build a new summary panel on its next call.
        _okControlsTlp = null;
      }
    }

    /// <summary>
    /// Applies a locally made status at once on the calling thread and also queues it, so the next
    /// UpdateUi applies the same message again.
    /// </summary>
    public void AddArtificialStatus(EFSystemStatusMsg msg)
    {
      tuple<SystemModule, string> key = GetKey(msg);

      using (var a = Safe.LockInternal(SyncRoot))
      {
        _statusMsgs[key] = msg;
      }

      UpdateSystemStatus(msg);
    }

    #region Private interface
    /// <summary>
    /// Adjusts some incoming messages before queuing them. OK heartbeats from RobotServer or
    /// KiwoomMessageBroker that are too old become warnings, and IB descriptions carrying '|' parts
    /// get their latency decoded.
    /// </summary>
    private void OnSystemStatus(object sender, EFSystemStatusMsg msg)
    {
      tuple<SystemModule, string> key = GetKey(msg);

      switch (msg.Module)
      {
        case SystemModule.RobotServer:
        case SystemModule.KiwoomMessageBroker:
          // The age check applies only to OK messages with a real timestamp, and it is skipped in
          // log analysis mode.
          if (msg.Status == ModuleState.OK  &&  msg.StatusTime != DateTime.MinValue && (Config.Application == null || !Config.Application.LogAnalysisMode))
          {
            DateTime now = DateTime.Now;
            TimeSpan maxTimeDelay = TimeSpan.MaxValue; // no limitation
            if (Config.User != null)
              maxTimeDelay = Config.User.MaxSystemStatusTimeDelay;

            // Example: with a 30 second limit, a status stamped 10:00:00 and received at 10:00:45
            // is older than now minus 30 seconds, so it turns into a Warning. Checking for
            // MaxValue first also avoids subtracting TimeSpan.MaxValue from now.
            if (maxTimeDelay != TimeSpan.MaxValue  &&  msg.StatusTime < now.Subtract(maxTimeDelay))
            {
              msg.Status = ModuleState.Warning; // status is delayed
              string text = string.Format(Resources.ServerTimeDelayed, msg.StatusTime, now);

              if (string.IsNullOrEmpty(msg.Description))
                msg.Description = text;
              else
                msg.Description = text + " / " + msg.Description;
            }
          }
          break;
        case SystemModule.IB:
        {
          string desc = msg.Description ?? "";
          // Only descriptions containing '|' are decomposed; the first part becomes the visible
          // text and the later parts may carry values.
          int i = desc.IndexOf('|');
          if (i != -1)
          {
            // Decompose the description and append latency info to front
            EFSystemStatusMsg orig = msg;
            // Works on a new message object, so orig keeps the full description for the split
            // below.
            msg = new EFSystemStatusMsg(msg);

            // A leading part that starts with "tick" is dropped, which leaves an empty
            // description.
            if (!msg.Description.StartsWith("tick"))
              msg.Description = msg.Description.Substring(0, i);
            else
              msg.Description = "";

            string[] arrText = orig.Description.Split('|');
            foreach (string part in arrText)
            {
              try
              {
                if (!part.StartsWith("tick")  &&  part.StartsWith("lat"))
                {
                  // Substring(4) skips the three-letter prefix and one separator character; a part
                  // written as lat:1500, for example, yields 1500 ticks, which are printed and
                  // compared with ReceiveLatencyWarningTicks.
                  long valLat = long.Parse(part.Substring(4));
                  msg.Description = Resources.IsInterfaceLatency + ": " + Print.PrintStopwatchTimeInTicks(valLat) + " " + msg.Description;
                  // Only raises OK to Warning; Error and other states are left as they are.
                  if (msg.Status == ModuleState.OK  &&  valLat > Config.Application.ReceiveLatencyWarningTicks)
                    msg.Status = ModuleState.Warning;
                }
              }
              catch (Exception x)
              {
                // A malformed part is logged and skipped, so the remaining parts are still
                // processed.
                Log.Exception("Unexpected error processing system status dsecription part '{0}'", x, part);
              }
            }
          }
          break;
        }
      }

      // Overwriting by key means that several messages for one module between two UI updates
      // collapse to the latest one.
      using (var a = Safe.LockInternal(SyncRoot))
      {
        _statusMsgs[key] = msg;
        _updateUi.Signal();
      }
    }

    /// <summary>
    /// Drains the queue: copies and clears _statusMsgs under the lock, then applies each message.
    /// Messages that arrive meanwhile wait on the lock and are applied on the next signal.
    /// </summary>
    private void UpdateUi()
    {
      using (var a = Safe.LockInternal(SyncRoot))
      {
        List<EFSystemStatusMsg> arr = new List<EFSystemStatusMsg>(_statusMsgs.Values);
        _statusMsgs.Clear();
        foreach (EFSystemStatusMsg msg in arr)
        {
          UpdateSystemStatus(msg);
        }
      }
    }

    /// <summary>
    /// Brings one module's panel in line with a message: it creates the panel, updates color, id
    /// line and tooltip, fires alerts on transitions, and schedules or cancels hiding. Disabled
    /// removes a shown panel, and an OK for a folded module only refreshes the summary.
    /// </summary>
    private void UpdateSystemStatus(EFSystemStatusMsg msg)
    {
      string moduleId = msg.ModuleID;

      // Same normalization as GetKey, so the keys built here match the queue keys.
      if (moduleId == null  ||  moduleId == msg.Module.ToString())
        moduleId = "";

      var key = tuple.Make(msg.Module, moduleId);
      using (var a = Safe.LockInternal(SyncRoot))
      {
        TableLayoutPanel tlp = _statusControls.Get(key);
        // Disabled on a shown panel removes it at once instead of waiting for the delayed removal.
        if (tlp != null  &&  msg.Status == ModuleState.Disabled)
        {
          RemoveControl(tlp, msg.Module, moduleId);
          return;
        }
        
        ModuleState curState = ModuleState.Disabled;
        bool newConrol = false;
        bool controlUpdate = false;
        ControlData data;
        Label lblTitle, lblId;
        if (tlp == null)
        {
          // No control created yet
          controlUpdate = true;

          // A Disabled module with no panel needs nothing shown.
          if (msg.Status == ModuleState.Disabled)
            return;

          data = _okControlsSet.Get(key);
          // An OK message for a module already folded into the summary keeps it folded; only a
          // changed time or description refreshes the summary text.
          if (msg.Status == ModuleState.OK)
          {
            // If we are already waiting for removing control, ignore
            if (data != null)
            {
              if (msg.StatusTime != data.Time  ||  msg.Description != data.Description)
              {
                data.Time = msg.StatusTime;
                data.Description = msg.Description;
                UpdateOkControls();
              }
              return;
            }

            if (_okControlsSet.ContainsKey(key))
              return;
          }

          // Any non-OK message, or a first OK, gets a new panel even when the module is folded;
          // InsertAtSortedPosition then takes the module out of _okControlsSet.
          data = new ControlData(msg.Module, moduleId, msg.StatusTime);
          string text = Utils.GetModuleName(msg.Module);
          tlp = CreateTlp(text, data, out lblTitle, out lblId);
          data.Tlp = tlp;

          // If we didn't automatically set the title, do it here
          if (lblTitle.Text != text)
            lblTitle.Text = text;

          newConrol = true;

          // Add the control even if it is ignored below
          using (var b = Safe.LockInternal(SyncRoot))
          {
            _statusControls[key] = tlp;
          }
        }
        else
        {
          data = (ControlData) tlp.Tag;
          // Relies on CreateTlp adding the title first and the id label second.
          lblTitle = (Label) tlp.Controls[0];
          lblId = (tlp.Controls.Count > 1) ? (Label) tlp.Controls[1] : null;

          // data.State is only updated after the switch below, so the alerts compare against the
          // previous state held in curState.
          curState = data.State;
          // A message identical in state, description and time changes nothing visible; only the
          // removal scheduling below still runs.
          if (msg.Status == curState  &&  msg.Description == data.Description  &&  msg.StatusTime == data.Time)
          {
            // nop
            controlUpdate = false;
          }
          else
          {
            // Description has changed, changed backcolors
            controlUpdate = true;

            data.Time = msg.StatusTime;
          }
        }

        Color color;
        // Set ID
        if (controlUpdate)
        {
          string refStatus;
          // Picks the title color and the tooltip status text and logs or raises alerts; for a new
          // panel curState stays Disabled, so transitions are judged against that.
          switch (msg.Status)
          {
            case ModuleState.OK:
              color = Color.Green;
              refStatus = Resources.WorkingPerfectly;

              // A change to OK from a real earlier state is logged; a brand-new OK panel is not.
              if (curState != msg.Status  &&  curState != ModuleState.Disabled)
              {
                string strMsg = string.Format("{0} - {1}: {2} ({3}): {4}", msg.StatusTime.ToLongTimeString(), Resources.WorkingPerfectly, lblTitle.Text, moduleId, msg.Description);
                IFeedbackChannel feedback = _context.Get<IFeedbackChannel>();
                if (feedback != null)
                  feedback.ForceLogMessage(Log.Level.Trace, strMsg);
                Log.Info(strMsg);
              }
              break;
            case ModuleState.Error:
            {
              string txt = string.Format("{0} - {1}: {2} ({3}): '{4}'", msg.StatusTime.ToLongTimeString(), Resources.ErrorIn, lblTitle.Text, moduleId, msg.Description);
              bool handled = true;
              // Alerts fire only on a change into Error, not for possible resends and not when
              // sounds are muted; in those cases handled stays true and nothing more is written
              // here.
              if (msg.Status != curState  &&  !msg.PossResend  &&  !Config.Application.MuteAllSounds)
              {
                EventManager.Args arg = new EventManager.Args((txt));
                arg.LogLevel = Log.Level.Important;
                // Routes the alert by module; modules without a route fall through to the log
                // entry below.
                switch (msg.Module)
                {
                  case SystemModule.RobotServer:
                  case SystemModule.KiwoomMessageBroker:
                    EventManager.OnStatusRobotError(arg); break;
                  case SystemModule.LiveChannel:
                  case SystemModule.GsxMessageBroker:
                  case SystemModule.Release:
                    EventManager.OnStatusLiveFeederError(arg); break;
                  case SystemModule.FeedSource:
                  case SystemModule.DataFeedSource:
                  case SystemModule.UMDFs:
                    EventManager.OnStatusDataFeedSourceError(arg); break;
                  case SystemModule.IB:
                    EventManager.OnStatusIsError(arg); break;
                  default:
                    handled = false; break;
                }
              }
              if (!handled)
              {
                // Possible resends are logged without the application error email alert.
                var le = new FeedbackLogEntry(Log.Level.Important, DateTime.Now, txt, null, msg.PossResend ? LogOptions.NoApplicationErrorEmailAlert : LogOptions.Default);
                Log.Write(le);
              }

              color = Color.Red;
              refStatus = Resources.ErrorRefStatus;
              break;
            }
            case ModuleState.Unknown:
              color = Color.Gray;
              refStatus = Resources.Unknown;
              break;
            case ModuleState.Warning:
            {
              // Logged on every update of the panel, including a repeated Warning with a new time
              // or description.
              string txt = string.Format(Resources.WarningInX, lblTitle.Text) + string.Format(" ({0}): {1}", moduleId, msg.Description);
              var le = new FeedbackLogEntry(Log.Level.Warning, DateTime.Now, txt, null, msg.PossResend ? LogOptions.NoApplicationErrorEmailAlert : LogOptions.Default);
              Log.Write(le);

              color = Color.Gold;
              refStatus = Resources.WarningRefStatus;
              break;
            }
            case ModuleState.Recovery:
            {
              string txt = string.Format(Resources.RecoveryInX, lblTitle.Text + " (" + moduleId + ")") + string.Format(": {0} - {1}", msg.Description, msg.StatusTime.ToLongTimeString());
              // A resent Recovery is only logged; a fresh one raises the updating alert on a
              // change of state unless sounds are muted.
              if (msg.PossResend)
              {
                var le = new FeedbackLogEntry(Log.Level.Warning, DateTime.Now, txt, null, LogOptions.NoApplicationErrorEmailAlert);
                Log.Write(le);
              }
              else
              {
                if (msg.Status != curState && !Config.Application.MuteAllSounds)
                {
                  EventManager.Args arg = new EventManager.Args(txt);
                  arg.LogLevel = Log.Level.Warning;
                  EventManager.OnStatusRobotUpdating(arg);
                }
              }

              color = Color.Gold;
              refStatus = Resources.RecoveryRefStatus;
              break;
            }
            case ModuleState.Disabled:
              color = Color.LightGray;
              refStatus = Resources.Disabled;
              break;
            default:
              color = Color.Black;
              refStatus = "";
              break;
          }

          // These two modules show their status time on the id line through AppendDateTime.
          switch (msg.Module)
          {
            case SystemModule.RobotServer:
            case SystemModule.KiwoomMessageBroker:
              moduleId = AppendDateTime(moduleId, msg);
              break;
          }

          // The description follows the id after " - "; a whitespace-only description is shown in
          // quotes so it stays visible.
          if (!string.IsNullOrEmpty(msg.Description))
          {
            if (!string.IsNullOrEmpty(moduleId))
              moduleId += " - ";

            if (msg.Description.Trim().Length > 0)
              moduleId += msg.Description;
            else
              moduleId = moduleId + "'" + msg.Description + "'";
          }
          data.Description = msg.Description;

          // For example, a RobotServer with no id and the description "link ok" at 10:15:00 shows
          // "10:15:00 - link ok".
          lblId.Text = moduleId;

          if (!string.IsNullOrEmpty(msg.Description))
          {
            if (!string.IsNullOrEmpty(refStatus))
              refStatus += " - ";
            refStatus += msg.Description;
          }

          try
          {
            _toolTip.SetToolTip(lblTitle, refStatus);
            if (lblId != null)
              _toolTip.SetToolTip(lblId, refStatus);
          }
          catch (Exception x)
          {
            // NOTE: caught this once. Not sure why. in any case, it is enough reason to surround it with try/catch
            Log.Exception("Error setting FlowServerStatus ToolTip.", x);
          }

          // If we are replacing the control status to OK,
          // dispose the control and add it to the "ok" status
          if (IsHideableStatus(msg.Status)  &&  _okControlsSet.ContainsKey(key))
            newConrol = false;

          if (newConrol)
          {
            InsertAtSortedPosition(tlp, key, msg.Status);
            newConrol = false;
          }

          // data.Time already equals msg.StatusTime on both paths above, so this refresh runs when
          // the state changes and then stores the new state.
          if (data.State != msg.Status  || data.Time != msg.StatusTime)
          {
            data.State = msg.Status;
            UpdateOkControls();
          }
        }
        else
        {
          color = Color.Navy;
        }
        
        // Depending on the state, schedule removal or not
        // OK is removed after some while, others stay
        if (IsHideableStatus(msg.Status))
        {
          // tlp is set on both paths above, so each OK or Disabled message schedules another
          // removal 10 seconds out and keeps its handle in data.Event.
          if (data.Event == null  ||  tlp != null)
            data.Event = _scheduler.AddSeconds(10, data);
        }
        else if (data.Event != null)
        {
          // Any other state cancels a pending removal, so error, warning and recovery panels stay
          // until a later OK or Disabled.
          _scheduler.Remove(data.Event);
          data.Event = null;
        }

        if (newConrol)
          InsertAtSortedPosition(tlp, key, msg.Status);
        
        // The color changes only when the panel was updated.
        if (controlUpdate  &&  lblTitle.ForeColor != color)
          lblTitle.ForeColor = color;
      }
    }

    /// <summary>
    /// Turns a UMDF channel state into a status message for module UMDFs, with the channel as id
    /// and the local time, and passes it through OnSystemStatus.
    /// </summary>
    private void OnUMDFchannelState(object sender, PNTUMDFchannelState msg)
    {
      EFSystemStatusMsg statusMsg = new EFSystemStatusMsg();
      statusMsg.Module = SystemModule.UMDFs;
      statusMsg.ModuleID = msg.UMDFchannel;
      statusMsg.StatusTime = DateTime.Now;

      switch (msg.UMDFchstatus)
      {
        case UMDFchannelState.Disconnected:
          statusMsg.Status = ModuleState.Error;
          statusMsg.Description = string.Format("Channel '{0}' is disconnected.", msg.UMDFchannel);
          break;
        case UMDFchannelState.Recovering:
          statusMsg.Status = ModuleState.Recovery;
          statusMsg.Description = string.Format("Channel '{0}' is recovering.", msg.UMDFchannel);
          break;
        case UMDFchannelState.Ok:
          statusMsg.Status = ModuleState.OK;
          statusMsg.Description = string.Format("Channel '{0}' is OK.", msg.UMDFchannel);

          // If the status message was removed from the control collection (see OnRemoveOkControl),
          // it can be ignored now
          var key = tuple.Make(SystemModule.UMDFs, msg.UMDFchannel);
          // An OK for a channel that is not shown, folded or queued is dropped, so healthy
          // channels do not add panels on their own.
          using (Safe.LockInternal(_statusControls))
          {
            if (!_statusControls.ContainsKey(key) && !_okControlsSet.ContainsKey(key) && !_statusMsgs.ContainsKey(key))
              return;
          }

          break;
      }

      OnSystemStatus(sender, statusMsg);
    }

    /// <summary>
    /// Places a panel before the first child whose MODULES_ORDER weight is smaller, so weights
    /// descend along the flow and a new panel goes after equal weights. Example: inserting weight
    /// 14 among children weighted 99 and 10 puts it at index 1.
    /// </summary>
    private void InsertAtSortedPosition(TableLayoutPanel tlp, tuple<SystemModule, string> key, ModuleState status)
    {
      int order = int.MaxValue;
      if ((int) key.First < MODULES_ORDER.Length)
        order = MODULES_ORDER[(int) key.First];

      // Removing it first lets a panel that is already shown be moved instead of duplicated.
      if (_flowLayoutPanel.Controls.Contains(tlp))
      {
        _flowLayoutPanel.Controls.Remove(tlp);
        Log.Trace("FlowServerStatus - SystemStats control removed: {0}-{1} ({2})", key.First, key.Second, status);
      }

      bool inserted = false;
      for (int i = 0; i < _flowLayoutPanel.Controls.Count; i++)
      {
        Control control = _flowLayoutPanel.Controls[i];
        // Every child, including the summary panel, carries ControlData in its Tag; this cast
        // depends on that.
        var data = (ControlData) control.Tag;
        var ckey = tuple.Make(data.Module, data.ModuleId);

        int deltaOrder = int.MaxValue;
        if ((int) ckey.First < MODULES_ORDER.Length)
          deltaOrder = MODULES_ORDER[(int) ckey.First];
        
        if (order > deltaOrder)
        {
          inserted = true;
          _flowLayoutPanel.Controls.Add(tlp);
          _flowLayoutPanel.Controls.SetChildIndex(tlp, i);
          Log.Trace("FlowServerStatus - SystemStats control inserted at #{3}: {0}-{1} ({2})", key.First, key.Second, status, i);
          break;
        }
      }
      
      if (!inserted)
      {
        // Appended at the end when no child has a smaller weight.
        _flowLayoutPanel.Controls.Add(tlp);
        Log.Trace("FlowServerStatus - SystemStats control added: {0}-{1} ({2})", key.First, key.Second, status);
      }

      // A module that gets a shown panel leaves the folded set, and the summary is refreshed if it
      // was there.
      bool removeExtraControl = _okControlsSet.Remove(key);
      if (removeExtraControl)
        UpdateOkControls();
    }
    
    /// <summary>
    /// Appends the status time as HH:mm:ss, plus the short date when it is not today, after " - "
    /// when there is an id; for example "srv1 - 09:30:00".
    /// </summary>
    private string AppendDateTime(string moduleId, EFSystemStatusMsg msg)
    {
      if (!string.IsNullOrEmpty(moduleId))
        moduleId += " - ";

      moduleId += msg.StatusTime.ToString("HH:mm:ss");
      if (msg.StatusTime.Date != DateTime.Today)
        moduleId = moduleId + " " + msg.StatusTime.ToShortDateString();

      return moduleId;
    }

    private void OnRobotClientStatusUpdated(ClientServer.IConnector sender, ConnectionStatus status)
    {
    }

    #region OK status control removal

    /// <summary>
    /// Scheduler callback: clears the pending handle, then removes the panel only if the flow panel
    /// exists and the module is still OK or Disabled. BeginInvoke queues RemoveOkControl on the
    /// flow panel's thread without waiting.
    /// </summary>
    private void OnRemoveOkControl(object sender, object userData)
    {
      ControlData data = (ControlData) userData;
      TableLayoutPanel tlp = data.Tlp;
      data.Event = null;
      
      if (!_flowLayoutPanel.Created  ||  !IsHideableStatus(data.State))
        return;

      // NOTE: Cross-thread operation not valid: Control '_flowLayoutPanel' accessed from a thread other than
      // the thread it was created on. at System.Windows.Forms.Control.get_FormCreationException()
      // when using _flowLayoutPanel.Invoke instead of _flowLayoutPanel.BeginInvoke
      _flowLayoutPanel.BeginInvoke((Deleg<TableLayoutPanel, ControlData>)RemoveOkControl, tlp, data);
    }

    private void RemoveControl(TableLayoutPanel tlp, SystemModule module, string moduleId)
    {
      tuple<SystemModule, string> key = tuple.Make(module, moduleId);
      RemoveControl(tlp, key);
    }

    /// <summary>
    /// Removes the panel and its key, then scans backwards for any other child with the same module
    /// and id and removes it too, so no duplicate stays behind; going backwards keeps the unvisited
    /// indices valid under RemoveAt.
    /// </summary>
    private void RemoveControl(TableLayoutPanel tlp, tuple<SystemModule, string> key)
    {
      using (var a = Safe.LockInternal(SyncRoot))
      {
        _flowLayoutPanel.Controls.Remove(tlp);
        _statusControls.Remove(key);
        Log.Trace("FlowServerStatus - SystemStats removed: {0}-{1}", key.First, key.Second);

        for (int i = _flowLayoutPanel.Controls.Count - 1; i >= 0; i--)
        {
          ControlData data = (ControlData) _flowLayoutPanel.Controls[i].Tag;
          if (data.Module == key.First  &&  data.ModuleId == key.Second)
          {
            _flowLayoutPanel.Controls.RemoveAt(i);
            Log.Trace("FlowServerStatus - SystemStats removed ghost control: {0}-{1}", key.First, key.Second);
          }
        }
      }
    }

    /// <summary>
    /// Runs on the flow panel's thread: drops the panel and moves its data, with its time, into
    /// _okControlsSet for the summary.
    /// </summary>
    private void RemoveOkControl(TableLayoutPanel tlp, ControlData data)
    {
      var key = tuple.Make(data.Module, data.ModuleId);
      using (var a = Safe.LockInternal(SyncRoot))
      {
        RemoveControl(tlp, key);
        _okControlsSet[key] = data;
        UpdateOkControls();
      }
    }
    #endregion

    /// <summary>
    /// Rebuilds the summary panel. Header and footer text come from the folded count and from the
    /// time range of folded RobotServer and KiwoomMessageBroker entries, and the tooltip lists
    /// every folded entry.
    /// </summary>
    private void UpdateOkControls()
    {
      int totalComponetns = 0 + _okControlsSet.Count;
      int okComponents = 0;
      using (Safe.LockInternal(SyncRoot))
      {
        // Evaluated before the loop while okComponents is still 0, so allOk is true exactly when
        // no individual panel is shown.
        bool allOk = okComponents == _statusControls.Count;
        foreach (TableLayoutPanel tlp in _statusControls.Values)
        {
          ControlData data = (ControlData) tlp.Tag;
          if (data.State == ModuleState.OK)
            okComponents++;
        }

        // Get all OK initial date and time
        DateTime first = DateTime.MaxValue;
        DateTime lastTime = DateTime.MinValue;
        {
          List<string> arr = new List<string>();
          foreach (var kv in _okControlsSet)
          {
            StringBuilder sbMsg = new StringBuilder();
            var key = kv.Key;
            sbMsg.AppendFormat("[{0}:{1} - OK", Utils.GetModuleName(key.First), key.Second);

            switch (kv.Value.Module)
            {
              case SystemModule.RobotServer:
              case SystemModule.KiwoomMessageBroker:
                if (kv.Value.Time != DateTime.MinValue)
                {
                  sbMsg.Append(" - ");
                  DateTime tm = kv.Value.Time;
                  if (tm.Date != DateTime.Today)
                    sbMsg.AppendFormat("{0} - ", tm.ToShortDateString());

                  // Times with a zero time of day are shown but kept out of the range.
                  if (tm.TimeOfDay.Ticks != 0)
                  {
                    if (tm > lastTime)
                      lastTime = tm;
                    if (tm < first)
                      first = tm;
                  }
                  sbMsg.Append(kv.Value.Time.ToString("HH:mm:ss"));
                }
                break;
            }

            sbMsg.Append("] ");

            arr.Add(sbMsg.ToString());
          }

          // Entries are sorted as text, so the list runs by module display name.
          arr.Sort();

          int j = 0;
          StringBuilder sbTotalMsg = new StringBuilder();
          foreach (string txt in arr)
          {
            sbTotalMsg.Append(txt);
            // Breaks the tooltip line after every sixth entry: j reaches 6 on the sixth append,
            // exceeds 5, and is reset.
            if (++j > 5)
            {
              sbTotalMsg.Append(Environment.NewLine);
              j = 0;
            }
          }

          string strTime = "";
          if (lastTime != DateTime.MinValue)
          {
            strTime = lastTime.ToString("HH:mm:ss");

            // A range is shown only when the times span more than 30 seconds: 10:00:05 and
            // 10:01:00 give "10:00:05 - 10:01:00", while 10:00:05 and 10:00:20 give just
            // "10:00:20".
            TimeSpan span = lastTime.Subtract(first);
            if (span.TotalSeconds > 30)
              strTime = first.ToString("HH:mm:ss") + " - " + strTime;
          }

          string tlpText = "";
          string subText = "";

          // With no individual panels the header reads ServerOK and the footer carries the time
          // and count; otherwise the header shows the count.
          if (allOk)
          {
            tlpText = Resources.ServerOK;
            subText = string.Format("{0} comp. OK", totalComponetns);
            if (!string.IsNullOrEmpty(strTime))
              subText = strTime + " - " + subText;
          }
          else
          {
            tlpText = string.Format("{0} comp. OK", totalComponetns);
            subText = strTime;
          }

          // Created on first use, even while the folded set is empty, and placed by MODULES_ORDER
          // like any other panel.
          if (_okControlsTlp == null)
          {
            SystemModule extModule = (SystemModule) ExtentedSystemModules.SystemsOk;
            var controlData = new ControlData(extModule, "", DateTime.MinValue);
            controlData.State = ModuleState.OK;
            _okControlsTlp = CreateTlp(tlpText, controlData, out var titleLabel, out var idLabel);
            controlData.Tlp = _okControlsTlp;

            titleLabel.ForeColor = Color.Green;
            var key = tuple.Make(extModule, "");
            InsertAtSortedPosition(_okControlsTlp, key, ModuleState.OK);
          }

          // Same two-label layout as every panel made by CreateTlp.
          var header = (Label) _okControlsTlp.Controls[0];
          var footer = (Label) _okControlsTlp.Controls[1];
          header.Text = tlpText;

          string tip = sbTotalMsg.ToString();
          footer.Text = subText;
          _toolTip.SetToolTip(_okControlsTlp, tip);
          _toolTip.SetToolTip(header, tip);
          _toolTip.SetToolTip(footer, tip);
        }
      }
    }

    /// <summary>
    /// Builds a bordered white two-row panel with a bold title label and a gray id label limited to
    /// 120x11 with ellipsis. data goes into the Tag of all three, and each forwards clicks to
    /// OnStatusClick; callers rely on the title at Controls[0] and the id at Controls[1].
    /// </summary>
    private TableLayoutPanel CreateTlp(string text, ControlData data, out Label lblTitle, out Label lblId)
    {
      TableLayoutPanel tlp = new TableLayoutPanel();
      tlp.BorderStyle = BorderStyle.FixedSingle;
      tlp.BackColor = Color.White;
      tlp.Margin = new Padding(0, 0, 1, 1);
      tlp.AutoSize = true;
      tlp.RowCount = 2;
      tlp.ColumnCount = 1;
      tlp.Size = new Size(200, 13);
      tlp.Tag = data;
      tlp.Click += OnStatusClick;

      lblTitle = new Label();
      lblTitle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
      lblTitle.MaximumSize = new Size(int.MaxValue, 13);
      lblTitle.AutoSize = true;
      lblTitle.Margin = new Padding(2, 1, 2, 0);
      lblTitle.Dock = DockStyle.Fill;
      lblTitle.TextAlign = ContentAlignment.MiddleCenter;
      lblTitle.Tag = data;
      lblTitle.Click += OnStatusClick;
      tlp.Controls.Add(lblTitle);

      lblId = new Label();
      lblId.AutoSize = true;
      lblId.Text = data.ModuleId;
      lblId.ForeColor = Color.Gray;
      lblId.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      lblId.Font = new Font("Arial", 8f);
      lblId.Margin = new Padding(2, 0, 2, 2);
      lblId.Dock = DockStyle.Fill;
      lblId.TextAlign = ContentAlignment.MiddleCenter;
      lblId.AutoEllipsis = true;
      lblId.MaximumSize = new Size(120, 11);
      lblId.Size = lblId.MaximumSize;
      lblId.Tag = data;
      lblId.Click += OnStatusClick;
      tlp.Controls.Add(lblId);

      return tlp;
    }

    /// <summary>
    /// Shows a message box for the clicked panel or label, with an icon that follows the state. The
    /// summary panel lists each folded entry on one line; any other panel describes its own module
    /// over several lines.
    /// </summary>
    void OnStatusClick(object sender, EventArgs e)
    {
      Control ctrl = ((Control) sender);
      ControlData data = (ControlData) ctrl.Tag;
      ModuleState status = data.State;

      MessageBoxIcon icon;
      switch (status)
      {
        case ModuleState.OK: icon = MessageBoxIcon.Asterisk; break;
        case ModuleState.Recovery: icon = MessageBoxIcon.Asterisk; break;
        case ModuleState.Warning: icon = MessageBoxIcon.Exclamation; break;
        case ModuleState.Error: icon = MessageBoxIcon.Hand; break;
        case ModuleState.Disabled: icon = MessageBoxIcon.Asterisk; break;
        default: icon = MessageBoxIcon.Asterisk; break;
      }

      StringBuilder sbMsg = new StringBuilder(32);

      if (data.Tlp != _okControlsTlp)
      {
        AppendControlDesc(sbMsg, data, true);
      }
      else
      {
        var first = true;
        foreach (ControlData data2 in _okControlsSet.Values)
        {
          if (!first)
          {
            sbMsg.AppendLine();
          }
          else
            first = false;

          AppendControlDesc(sbMsg, data2, false);
        }
      }
      
      MessageBox.Show(sbMsg.ToString(), FrmMain.Instance.Text, MessageBoxButtons.OK, icon);
    }

    /// <summary>
    /// Writes "state: description", or a not-provided marker. When there is an id or a time, it
    /// then adds the module name, id and time after a blank line or " - ".
    /// </summary>
    private void AppendControlDesc(StringBuilder sbMsg, ControlData data, bool multipleLines)
    {
      sbMsg.Append(Utils.GetModuleStateName(data.State));
      sbMsg.Append(": ");
      if (!string.IsNullOrEmpty(data.Description))
        sbMsg.Append(data.Description);
      else
        sbMsg.Append("<" + Resources.ErrorDescNotProvided + ">");

      if (!string.IsNullOrEmpty(data.ModuleId)  ||  data.Time != DateTime.MinValue)
      {
        if (multipleLines)
          sbMsg.Append(Environment.NewLine + Environment.NewLine);
        else
          sbMsg.Append(" - ");

        sbMsg.Append(Utils.GetModuleName(data.Module));
        if (!string.IsNullOrEmpty(data.ModuleId))
        {
          sbMsg.Append(" - ");
          sbMsg.Append(data.ModuleId);
        }

        if (data.Time != DateTime.MinValue)
        {
          sbMsg.Append(" - ");
          sbMsg.Append(data.Time);
        }
      }
    }

    /// <summary>
    /// OK and Disabled panels are removed after the delay and may fold into the summary; other
    /// states stay visible.
    /// </summary>
    private bool IsHideableStatus(ModuleState status)
    {
      return status == ModuleState.OK  ||  status == ModuleState.Disabled;
    }

    /// <summary>
    /// Builds the queue key and writes "" back into a null ModuleID, so later code can read it
    /// without null checks. An id equal to the module's enum name also maps to ""; for example, IB
    /// with id "IB" is keyed as (IB, "").
    /// </summary>
    private tuple<SystemModule, string> GetKey(EFSystemStatusMsg msg)
    {
      string moduleId = msg.ModuleID;
      if (moduleId == null)
      {
        moduleId = "";
        msg.ModuleID = ""; // missing or null indicates no module id
      }
      if (moduleId == msg.Module.ToString())
        moduleId = "";

      tuple<SystemModule, string> key = tuple.Make(msg.Module, moduleId);
      return key;
    }
    #endregion
  }
}
