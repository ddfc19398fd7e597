/*
 * A settings page that shows user and application options from Config in its controls and writes
 * each user change straight back into Config. The constructor and the Load handler fill the
 * controls while holding the _selfUpdate BoolLock, and most change handlers return early while
 * that lock is held, so filling the controls does not echo values back. The group of UI-delay
 * options keeps milliseconds in Config but shows seconds with one decimal, and each change in that
 * group asks FrmMain.Instance to refresh its delay info. The log-display handlers also push the
 * new setting into FrmMiniLog and FrmMain.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;

#endregion

namespace LorraLin.Interface.Core
{
  /// <summary>
  /// The controls are created and their handlers attached in InitializeComponent, so that call must
  /// come before any code that sets control values.
  /// </summary>
  public class FrmConfigGeneral : Form
  {
    #region Private fields

    /// <summary>
    ///   Flag that indicates if the form is being updated automatically because any change in the configurations.
    /// </summary>
    private BoolLock              _selfUpdate = new BoolLock();

    #endregion

    #region Form Events

    public FrmConfigGeneral()
    {
      // This runs first, so every control exists and its change handler is already attached before
      // the values are loaded below.
      InitializeComponent();

      // Lock guarding the initial fill; handlers that test _selfUpdate.Locked skip their Config
      // writes until the using block ends.
      using (_selfUpdate.CreateLock())
      {
        chkSymbolStatusChanges.Checked    = Config.User.ShowSymbolStatusChanges;
        // The stored TimeSpan is added to today's UTC date so the picker only has a time of day to
        // show; for example, 17:30 becomes today at 17:30, and the handler reads back TimeOfDay,
        // which is 17:30:00.
        dtpAutoDisconnectTime.Value       = DateTime.UtcNow.Date.Add( Config.User.AutoDisconnectTime );
        chkDeadlockMonitor.Checked        = Config.Application.DeadlockMonitorActive;

        // Each entry pairs a Log.Level with the display text shown in the list; the handlers read
        // the level back from SelectedItem.Value.
        cmbShowErrorLevel.Items.Add( new DataItem<Log.Level>( Log.Level.Warning, "Alerta" ) );
        cmbShowErrorLevel.Items.Add( new DataItem<Log.Level>( Log.Level.Error,   "Erro" ) );
        cmbShowErrorLevel.Items.Add( new DataItem<Log.Level>( Log.Level.CriticalError,"Erro crítico" ) );

        DataItem<Log.Level>.SetSelectedItem( cmbShowErrorLevel, Config.User.ShowErrorLevel );

        cmbMeasureOperationTimes.Items.Add( new DataItem<Log.Level>( Log.Level.Info, "Info" ) );
        cmbMeasureOperationTimes.Items.Add( new DataItem<Log.Level>( Log.Level.Trace, "Rastreamento" ) );
        cmbMeasureOperationTimes.Items.Add( new DataItem<Log.Level>( Log.Level.Debug, "Debug" ) );

        
        // Debug here means "not measuring", so the box is cleared and the list shows Trace as a
        // placeholder. This runs under the lock, so neither handler writes Trace back into Config
        // or ticks the box.
        if( Config.User.MeasureOperationTimes != Log.Level.Debug )
        {
          chkMeasureOperationTimes.Checked = true;
          DataItem<Log.Level>.SetSelectedItem( cmbMeasureOperationTimes, Config.User.MeasureOperationTimes );
        }
        else
        {
          chkMeasureOperationTimes.Checked = false;
          DataItem<Log.Level>.SetSelectedItem( cmbMeasureOperationTimes, Log.Level.Trace );
        }

        // NumericUpDown throws ArgumentOutOfRangeException if the stored day count lies outside
        // the Minimum and Maximum applied from resources.
        nudHistoryNumDays.Value = Config.User.HistoryDefaultNumDays;
        chkResetApplication.Checked = Config.User.ResetApplication;

        chkQueryCpu.Checked                   = Config.Application.PerformanceStatsQueryCpu;
        chkQueryWorkingSet.Checked            = Config.Application.PerformanceStatsQueryWorkingSet;
        chkQueryThreads.Checked               = Config.Application.PerformanceStatsQueryThreads;
        chkQueryOtherProcesses.Checked        = Config.Application.PerformanceStatsQueryOtherProcesses;
        chkQueryPhysicalDisk.Checked          = Config.Application.PerformanceStatsQueryPhysicalDisks;
        // Same time-of-day encoding as the auto-disconnect picker, but based on the local
        // DateTime.Today; an interval of 30 seconds shows as 00:00:30.
        dtpPerformanceStatsInterval.Value     = DateTime.Today.Add( Config.Application.PerformanceStatsInterval );
        chkAssignNumberToLogItems.Checked     = Config.User.AssignNumberToLogItems;
        nudLogItemsMaxColumns.Value           = Config.User.LogItemsMaxColumns;
        chkImprovements.Checked               = Config.User.EnableImprovementsIfChecked;
        chkHeartbeatAbscence.Checked          = Config.User.HeartbeatAbscenceAlert;

        chkShowLog.Visible    = true;
        chkShowLog.Checked    = false;
        chkShowLog.Checked    = !Config.Application.DisableBottomLog;

        chkGiveFullFileSystemPermissionOnLoad.Checked = Config.Application.GiveFullFileSystemPermissionOnLoad;
        chkGiveFullFileSystemPermissionOnSave.Checked = Config.Application.GiveFullFileSystemPermissionOnSave;
      }
    }

    /// <summary>
    /// Fills the debug-logging and UI-delay controls; it is called only from the Load handler,
    /// which holds the lock.
    /// </summary>
    private void LoadValues()
    {
      chkDebugLogging.Checked = Config.Application.DebugLogging;

      var uiDelayMs = Config.Application.UiDelayWarningMiliseconds;
      // A value of zero or less means the warning is off, which is why the checkbox handler stores
      // -1 to disable it.
      if( uiDelayMs > 0 )
      {
        chkUiWarning.Checked                  = true;
        // Milliseconds become seconds for display; for example, 2500 ms shows as 2.5.
        nudUiWarningMiliseconds.Value         = uiDelayMs / 1000.0m;
      }
      else
      {
        chkUiWarning.Checked                  = false;
        nudUiWarningMiliseconds.Value         = 0;
      }

      chkPrintStackTraces.Checked           =     Config.Application.UiDelayPrintStackTraces;
      // Also converted from milliseconds to seconds; the matching handler multiplies by 1000
      // again.
      nudExtraStackTracesInterval.Value     = Config.Application.UiDelayExtraStackTracesInerval / 1000.0m;
      nudNumExtraStackTraces.Value          =     Config.Application.UiDelayNumExtraStackTraces;
    }

    private void chkSymbolStatusChanges_CheckedChanged(object sender, EventArgs e)
    {
      Config.User.ShowSymbolStatusChanges = chkSymbolStatusChanges.Checked;
    }

    /// <summary>
    /// The info label becomes visible once the box changes; no shown code hides it again.
    /// </summary>
    private void chkDeadlockMonitor_CheckedChanged(object sender, EventArgs e)
    {
      Config.Application.DeadlockMonitorActive = chkDeadlockMonitor.Checked;
      lblDeadlockMonitorActiveInfo.Visible   = true;
    }

    private void chkHighlightVirtualOrderQtyChange_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void nudHighlightVirtualOrderQtyChangeTime_ValueChanged(object sender, EventArgs e)
    {
        
    }

    #endregion

    /// <summary>
    /// The new level is stored and pushed to the mini log only when it differs from Config, so
    /// selecting the already stored level during the constructor writes nothing.
    /// </summary>
    private void cmbShowErrorLevel_SelectedIndexChanged(object sender, EventArgs e)
    {
      var newLevel = ((DataItem<Log.Level>) cmbShowErrorLevel.SelectedItem).Value;

      if( Config.User.ShowErrorLevel != newLevel )
      {
        Config.User.ShowErrorLevel     = newLevel;

        // When connected to the strp module, the mini log uses the chosen level; when connected to
        // any other module, it is held at Error.
        if(ClientManager.RobotClient.ModuleConnectedTo == IxnoZa.Structures.SystemModule.strp)
        {
          FrmMiniLog.Instance.LevelToDisplay = Config.User.ShowErrorLevel;
        }
        else
        {
          FrmMiniLog.Instance.LevelToDisplay = Log.Level.Error;
        }
      }
    }

    private void nudHistoryNumDays_ValueChanged( object sender, EventArgs e )
    {
      // Writes only on a real change; the decimal is truncated to int when stored.
      if( nudHistoryNumDays.Value != Config.User.HistoryDefaultNumDays )
      {
        Config.User.HistoryDefaultNumDays = (int) nudHistoryNumDays.Value;
      }
    }

    /// <summary>
    /// Picking any level also ticks the measure box, because an unticked box means Debug is stored.
    /// </summary>
    private void cmbMeasureOperationTimes_SelectedIndexChanged( object sender, EventArgs e )
    {
      if( _selfUpdate.Locked ) return;

      var logLevel = ((DataItem<Log.Level>) cmbMeasureOperationTimes.SelectedItem).Value;
      // If the box was unticked, this fires chkMeasureOperationTimes_CheckedChanged, which calls
      // this method again; that second call stores the same level, and setting Checked to true
      // again raises no event because the value is unchanged, so the recursion stops after one
      // extra pass.
      chkMeasureOperationTimes.Checked = true;
      Config.User.MeasureOperationTimes = logLevel;
    }

    private void chkMeasureOperationTimes_CheckedChanged( object sender, EventArgs e )
    {
      if( _selfUpdate.Locked ) return;

      // Unticking stores Debug and leaves the list's selection as it is, so ticking again restores
      // whatever level is shown.
      if( chkMeasureOperationTimes.Checked == false )
      {
        Config.User.MeasureOperationTimes = Log.Level.Debug; // Debug is the default for this parameter - here the 'Debug' means 'do not measure unless debug'.
      }
      else
      {
        // Set based on current level value.
        cmbMeasureOperationTimes_SelectedIndexChanged( null, null );
      }
    }

    private void chkQueryCpu_CheckedChanged( object sender, EventArgs e )
    {
      if( !_selfUpdate.Locked ) Config.Application.PerformanceStatsQueryCpu             = chkQueryCpu.Checked;
    }

    private void chkQueryWorkingSet_CheckedChanged( object sender, EventArgs e )
    {
      if( !_selfUpdate.Locked ) Config.Application.PerformanceStatsQueryWorkingSet      = chkQueryWorkingSet.Checked;
    }

    private void chkQueryPhysicalDisk_CheckedChanged( object sender, EventArgs e )
    {
      if( !_selfUpdate.Locked ) Config.Application.PerformanceStatsQueryPhysicalDisks   = chkQueryPhysicalDisk.Checked;
    }

    private void chkQueryThreads_CheckedChanged( object sender, EventArgs e )
    {
      if( !_selfUpdate.Locked ) Config.Application.PerformanceStatsQueryThreads         = chkQueryThreads.Checked;
    }

    private void chkQueryOtherProcesses_CheckedChanged( object sender, EventArgs e )
    {
      if( !_selfUpdate.Locked ) Config.Application.PerformanceStatsQueryOtherProcesses  = chkQueryOtherProcesses.Checked;
    }

    /// <summary>
    /// The picker's time of day is used as the interval; for example, 00:01:00 stores one minute.
    /// </summary>
    private void dtpPerformanceStatsInterval_ValueChanged( object sender, EventArgs e )
    {
      if( !_selfUpdate.Locked ) Config.Application.PerformanceStatsInterval             = dtpPerformanceStatsInterval.Value.TimeOfDay;
    }

    /// <summary>
    /// The .NET version label and the values from LoadValues are filled here rather than in the
    /// constructor, still under the lock so the handlers stay silent.
    /// </summary>
    private void FrmConfigGeneral_Load( object sender, EventArgs e )
    {
      using( _selfUpdate.CreateLock() )
      {
        var ver       = Environment.Version;
        var verStr    = Environment.Version.ToString();
        // Only major versions 2 and 4 get a framework name in front; for any other major version,
        // the raw runtime version is shown on its own.
        switch( Environment.Version.Major )
        {
          case 2:
            verStr = "3.5 SP 1 (" + verStr + ")";
            break;
          case 4:
            verStr = "4.6.2 (" + verStr + ")";
            break;
        }
        lblDotNetVersion.Text = Resources.DotNetVesrion + ": " + verStr;

        LoadValues();
      }
    }

    /// <summary>
    /// The date part of the picker is dropped; only the time of day is stored.
    /// </summary>
    private void dtpAutoDisconnectTime_ValueChanged(object sender, EventArgs e)
    {
      if( !_selfUpdate.Locked )
      {
        Config.User.AutoDisconnectTime = dtpAutoDisconnectTime.Value.TimeOfDay;
      }
    }

    private void chkAssignNumberToLogItems_CheckedChanged(object sender, EventArgs e)
    {
      if( !_selfUpdate.Locked ) Config.User.AssignNumberToLogItems = chkAssignNumberToLogItems.Checked;
    }

    private void nudLogItemsMaxColumns_ValueChanged(object sender, EventArgs e)
    {
      if( !_selfUpdate.Locked ) Config.User.LogItemsMaxColumns = (int)nudLogItemsMaxColumns.Value;
    }

    private void chkGiveFullFileSystemPermissionOnLoad_CheckedChanged(object sender, EventArgs e)
    {
      if( !_selfUpdate.Locked ) Config.Application.GiveFullFileSystemPermissionOnLoad = chkGiveFullFileSystemPermissionOnLoad.Checked;
    }

    private void chkGiveFullFileSystemPermissionOnSave_CheckedChanged(object sender, EventArgs e)
    {
      if( !_selfUpdate.Locked ) Config.Application.GiveFullFileSystemPermissionOnSave = chkGiveFullFileSystemPermissionOnSave.Checked;
    }

    /// <summary>
    /// This handler has no lock check, so it also runs when the constructor sets the box and writes
    /// back the same value it read.
    /// </summary>
    private void chkResetApplication_CheckedChanged(object sender, EventArgs e)
    {
      Config.User.ResetApplication = chkResetApplication.Checked;
    }

    private void chkDebugLogging_CheckedChanged(object sender, EventArgs e)
    {
      if( !_selfUpdate.Locked ) Config.Application.DebugLogging = chkDebugLogging.Checked;
    }

    /// <summary>
    /// Turning the warning on needs a nonzero seconds value, because LoadValues treats zero or less
    /// as off.
    /// </summary>
    private void chkUiWarning_CheckedChanged( object sender, EventArgs e )
    {
      if( _selfUpdate.Locked ) return;

      if( chkUiWarning.Checked )
      {
        if( nudUiWarningMiliseconds.Value == 0 )
        {
          // Zero becomes 10 seconds, which is stored as 10000 ms; the value changes and the box is
          // already checked, so the ValueChanged handler stores it.
          nudUiWarningMiliseconds.Value = 10;
          // Value changed from zero - the ValueChanged event does the refresh.
        }
        else
        { 
          nudUiWarningMiliseconds_ValueChanged( null, null );
          // Value did not change - refresh manually.
        }
      }
      else
      {
        // -1 marks the warning as disabled; LoadValues shows any value of zero or less as
        // unchecked with 0 seconds.
        Config.Application.UiDelayWarningMiliseconds = -1;
        FrmMain.Instance.UpdateUiTreadDelayInfo();
      }
    }

    private void nudUiWarningMiliseconds_ValueChanged( object sender, EventArgs e )
    {
      // While the box is unchecked, number edits are not stored, so the stored -1 stays until the
      // box is ticked.
      if( _selfUpdate.Locked || !chkUiWarning.Checked ) return;

      // Seconds back to milliseconds, truncated; for example, 2.5 becomes 2500.
      Config.Application.UiDelayWarningMiliseconds = (int)( nudUiWarningMiliseconds.Value * 1000 );
      FrmMain.Instance.UpdateUiTreadDelayInfo();
    }

    private void chkPrintStackTraces_CheckedChanged( object sender, EventArgs e )
    {
      if( _selfUpdate.Locked ) return;

      Config.Application.UiDelayPrintStackTraces = chkPrintStackTraces.Checked;
      FrmMain.Instance.UpdateUiTreadDelayInfo();
    }

    private void nudExtraStackTracesInterval_ValueChanged( object sender, EventArgs e )
    {
      if( _selfUpdate.Locked ) return;

      // Seconds with one decimal and a step of 0.5, stored as milliseconds; for example, 1.5
      // becomes 1500.
      Config.Application.UiDelayExtraStackTracesInerval = (int)(nudExtraStackTracesInterval.Value * 1000);
      FrmMain.Instance.UpdateUiTreadDelayInfo();
    }

    private void nudNumExtraStackTraces_ValueChanged( object sender, EventArgs e )
    {
      if( _selfUpdate.Locked ) return;

      Config.Application.UiDelayNumExtraStackTraces = (int)nudNumExtraStackTraces.Value;
      FrmMain.Instance.UpdateUiTreadDelayInfo();
    }

    private void chkImprovements_CheckedChanged(object sender, EventArgs e)
    {
        if (!_selfUpdate.Locked) Config.User.EnableImprovementsIfChecked = chkImprovements.Checked;
    }

    /// <summary>
    /// Attached to chkHeartbeatAbscence.CheckedChanged despite its label-style name.
    /// </summary>
    private void lblHeartbeatAbsence_CheckedChanged(object sender, EventArgs e)
    {
      if(!_selfUpdate.Locked) Config.User.HeartbeatAbscenceAlert = chkHeartbeatAbscence.Checked;
    }

    /// <summary>
    /// The form's log state follows the box: ticking it clears DisableBottomLog, shows the bottom
    /// log and repaints FrmMain; unticking it sets the flag and calls DisableBottomLog.
    /// </summary>
    private void chkShowLog_CheckedChanged( object sender, EventArgs e )
    {
      if( !_selfUpdate.Locked )
      {
          if (chkShowLog.Checked) {
              Config.Application.DisableBottomLog = false;
              FrmMain.Instance.ShowBottomLog();
              FrmMain.Instance.Refresh();
          } else {
              Config.Application.DisableBottomLog = true;
              FrmMain.Instance.DisableBottomLog();
          }
      }
    }

    #region Form controls

    /// <summary>
    /// Owns the toolTip component so that it is disposed together with the form.
    /// </summary>
    private IContainer     components;
    private Label          label3;
    private Label          label1;
    private CheckBox       chkSymbolStatusChanges;
    private Label          label7;
    private Label          label8;
    private CheckBox       chkDeadlockMonitor;
    private Label          lblDeadlockMonitorActiveInfo;
    private ToolTip        toolTip;
    private Label          label6;
    private ComboBox       cmbShowErrorLevel;
    private Label          label2;
    private NumericUpDown  nudHistoryNumDays;
    private CheckBox       chkMeasureOperationTimes;
    private ComboBox       cmbMeasureOperationTimes;
    private Label          label4;
    private CheckBox       chkQueryCpu;
    private CheckBox       chkQueryWorkingSet;
    private CheckBox       chkQueryThreads;
    private CheckBox       chkQueryOtherProcesses;
    private CheckBox       chkQueryPhysicalDisk;
    private Label          label5;
    private DateTimePicker dtpPerformanceStatsInterval;
    private Label          label9;
    private Label          label10;
    private Label          label11;
    private DateTimePicker dtpAutoDisconnectTime;
    private CheckBox       chkAssignNumberToLogItems;
    private NumericUpDown  nudLogItemsMaxColumns;
    private Label          lblMaxLogColumns;
    private CheckBox       chkGiveFullFileSystemPermissionOnLoad;
    private CheckBox       chkGiveFullFileSystemPermissionOnSave;
    private CheckBox       chkResetApplication;
    private Label          lblDotNetVersion;
    private CheckBox       chkDebugLogging;
    private CheckBox       chkUiWarning;
    private NumericUpDown  nudUiWarningMiliseconds;
    private Label          label12;
    private Label          label13;
    private NumericUpDown  nudExtraStackTracesInterval;
    private Label          label14;
    private Label          label15;
    private CheckBox       chkPrintStackTraces;
    private NumericUpDown  nudNumExtraStackTraces;
    private Label          label16;
    private Label          label17;
    private CheckBox       chkImprovements;
    private CheckBox       chkShowLog;
    private CheckBox       chkHeartbeatAbscence;

    /// <summary>
    /// Disposes the component container before the base Form disposes the controls.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Creates every control, applies text and layout from the form's resources, and attaches the
    /// change handlers; the NumericUpDown controls are wrapped in BeginInit and EndInit so their
    /// resource values are applied as one batch.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      var resources = new ComponentResourceManager( typeof( FrmConfigGeneral ) );
      label3                                = new Label();
      label1                                = new Label();
      chkSymbolStatusChanges                = new CheckBox();
      label7                                = new Label();
      label8                                = new Label();
      chkDeadlockMonitor                    = new CheckBox();
      lblDeadlockMonitorActiveInfo          = new Label();
      toolTip                               = new ToolTip( components );
      label4                                = new Label();
      label10                               = new Label();
      label6                                = new Label();
      cmbShowErrorLevel                     = new ComboBox();
      label2                                = new Label();
      nudHistoryNumDays                     = new NumericUpDown();
      chkMeasureOperationTimes              = new CheckBox();
      cmbMeasureOperationTimes              = new ComboBox();
      chkQueryCpu                           = new CheckBox();
      chkQueryWorkingSet                    = new CheckBox();
      chkQueryThreads                       = new CheckBox();
      chkQueryOtherProcesses                = new CheckBox();
      chkQueryPhysicalDisk                  = new CheckBox();
      label5                                = new Label();
      dtpPerformanceStatsInterval           = new DateTimePicker();
      label9                                = new Label();
      label11                               = new Label();
      dtpAutoDisconnectTime                 = new DateTimePicker();
      chkAssignNumberToLogItems             = new CheckBox();
      nudLogItemsMaxColumns                 = new NumericUpDown();
      lblMaxLogColumns                      = new Label();
      chkGiveFullFileSystemPermissionOnLoad = new CheckBox();
      chkGiveFullFileSystemPermissionOnSave = new CheckBox();
      chkResetApplication                   = new CheckBox();
      lblDotNetVersion                      = new Label();
      chkDebugLogging                       = new CheckBox();
      chkUiWarning                          = new CheckBox();
      nudUiWarningMiliseconds               = new NumericUpDown();
      label12                               = new Label();
      label13                               = new Label();
      nudExtraStackTracesInterval           = new NumericUpDown();
      label14                               = new Label();
      label15                               = new Label();
      chkPrintStackTraces                   = new CheckBox();
      nudNumExtraStackTraces                = new NumericUpDown();
      label16                               = new Label();
      label17                               = new Label();
      chkImprovements                       = new CheckBox();
      chkShowLog                            = new CheckBox();
      chkHeartbeatAbscence                  = new CheckBox();
      ((ISupportInitialize) nudHistoryNumDays).BeginInit();
      ((ISupportInitialize) nudLogItemsMaxColumns).BeginInit();
      ((ISupportInitialize) nudUiWarningMiliseconds).BeginInit();
      ((ISupportInitialize) nudExtraStackTracesInterval).BeginInit();
      ((ISupportInitialize) nudNumExtraStackTraces).BeginInit();
      SuspendLayout();
      //
      // label3
      //
      resources.ApplyResources( label3, "label3" );
      label3.BackColor = Color.Silver;
      label3.Name      = "label3";
      toolTip.SetToolTip( label3, resources.GetString( "label3.ToolTip" ) );
      //
      // label1
      //
      resources.ApplyResources( label1, "label1" );
      label1.Name = "label1";
      toolTip.SetToolTip( label1, resources.GetString( "label1.ToolTip" ) );
      //
      // chkSymbolStatusChanges
      //
      resources.ApplyResources( chkSymbolStatusChanges, "chkSymbolStatusChanges" );
      chkSymbolStatusChanges.Name                    = "chkSymbolStatusChanges";
      toolTip.SetToolTip( chkSymbolStatusChanges, resources.GetString( "chkSymbolStatusChanges.ToolTip" ) );
      chkSymbolStatusChanges.UseVisualStyleBackColor = true;
      chkSymbolStatusChanges.CheckedChanged          += chkSymbolStatusChanges_CheckedChanged;
      //
      // label7
      //
      resources.ApplyResources( label7, "label7" );
      label7.Name = "label7";
      toolTip.SetToolTip( label7, resources.GetString( "label7.ToolTip" ) );
      //
      // label8
      //
      resources.ApplyResources( label8, "label8" );
      label8.BackColor = Color.Silver;
      label8.Name      = "label8";
      toolTip.SetToolTip( label8, resources.GetString( "label8.ToolTip" ) );
      //
      // chkDeadlockMonitor
      //
      resources.ApplyResources( chkDeadlockMonitor, "chkDeadlockMonitor" );
      chkDeadlockMonitor.Name                    = "chkDeadlockMonitor";
      toolTip.SetToolTip( chkDeadlockMonitor, resources.GetString( "chkDeadlockMonitor.ToolTip" ) );
      chkDeadlockMonitor.UseVisualStyleBackColor = true;
      chkDeadlockMonitor.CheckedChanged          += chkDeadlockMonitor_CheckedChanged;
      //
      // lblDeadlockMonitorActiveInfo
      //
      resources.ApplyResources( lblDeadlockMonitorActiveInfo, "lblDeadlockMonitorActiveInfo" );
      lblDeadlockMonitorActiveInfo.Name = "lblDeadlockMonitorActiveInfo";
      toolTip.SetToolTip( lblDeadlockMonitorActiveInfo, resources.GetString( "lblDeadlockMonitorActiveInfo.ToolTip" ) );
      //
      // label4
      //
      resources.ApplyResources( label4, "label4" );
      label4.Name = "label4";
      toolTip.SetToolTip( label4, resources.GetString( "label4.ToolTip" ) );
      //
      // label10
      //
      resources.ApplyResources( label10, "label10" );
      label10.Name = "label10";
      toolTip.SetToolTip( label10, resources.GetString( "label10.ToolTip" ) );
      //
      // label6
      //
      resources.ApplyResources( label6, "label6" );
      label6.Name = "label6";
      toolTip.SetToolTip( label6, resources.GetString( "label6.ToolTip" ) );
      //
      // cmbShowErrorLevel
      //
      resources.ApplyResources( cmbShowErrorLevel, "cmbShowErrorLevel" );
      cmbShowErrorLevel.DropDownStyle     = ComboBoxStyle.DropDownList;
      cmbShowErrorLevel.FormattingEnabled = true;
      cmbShowErrorLevel.Name              = "cmbShowErrorLevel";
      toolTip.SetToolTip( cmbShowErrorLevel, resources.GetString( "cmbShowErrorLevel.ToolTip" ) );
      cmbShowErrorLevel.SelectedIndexChanged += cmbShowErrorLevel_SelectedIndexChanged;
      //
      // label2
      //
      resources.ApplyResources( label2, "label2" );
      label2.Name = "label2";
      toolTip.SetToolTip( label2, resources.GetString( "label2.ToolTip" ) );
      //
      // nudHistoryNumDays
      //
      resources.ApplyResources( nudHistoryNumDays, "nudHistoryNumDays" );
      nudHistoryNumDays.Name = "nudHistoryNumDays";
      toolTip.SetToolTip( nudHistoryNumDays, resources.GetString( "nudHistoryNumDays.ToolTip" ) );
      nudHistoryNumDays.ValueChanged += nudHistoryNumDays_ValueChanged;
      //
      // chkMeasureOperationTimes
      //
      resources.ApplyResources( chkMeasureOperationTimes, "chkMeasureOperationTimes" );
      chkMeasureOperationTimes.Name                    = "chkMeasureOperationTimes";
      toolTip.SetToolTip( chkMeasureOperationTimes, resources.GetString( "chkMeasureOperationTimes.ToolTip" ) );
      chkMeasureOperationTimes.UseVisualStyleBackColor = true;
      chkMeasureOperationTimes.CheckedChanged          += chkMeasureOperationTimes_CheckedChanged;
      //
      // cmbMeasureOperationTimes
      //
      resources.ApplyResources( cmbMeasureOperationTimes, "cmbMeasureOperationTimes" );
      cmbMeasureOperationTimes.DropDownStyle     = ComboBoxStyle.DropDownList;
      cmbMeasureOperationTimes.FormattingEnabled = true;
      cmbMeasureOperationTimes.Name              = "cmbMeasureOperationTimes";
      toolTip.SetToolTip( cmbMeasureOperationTimes, resources.GetString( "cmbMeasureOperationTimes.ToolTip" ) );
      cmbMeasureOperationTimes.SelectedIndexChanged += cmbMeasureOperationTimes_SelectedIndexChanged;
      //
      // chkQueryCpu
      //
      resources.ApplyResources( chkQueryCpu, "chkQueryCpu" );
      chkQueryCpu.Name                    = "chkQueryCpu";
      toolTip.SetToolTip( chkQueryCpu, resources.GetString( "chkQueryCpu.ToolTip" ) );
      chkQueryCpu.UseVisualStyleBackColor = true;
      chkQueryCpu.CheckedChanged          += chkQueryCpu_CheckedChanged;
      //
      // chkQueryWorkingSet
      //
      resources.ApplyResources( chkQueryWorkingSet, "chkQueryWorkingSet" );
      chkQueryWorkingSet.Name                    = "chkQueryWorkingSet";
      toolTip.SetToolTip( chkQueryWorkingSet, resources.GetString( "chkQueryWorkingSet.ToolTip" ) );
      chkQueryWorkingSet.UseVisualStyleBackColor = true;
      chkQueryWorkingSet.CheckedChanged          += chkQueryWorkingSet_CheckedChanged;
      //
      // chkQueryThreads
      //
      resources.ApplyResources( chkQueryThreads, "chkQueryThreads" );
      chkQueryThreads.Name                    = "chkQueryThreads";
      toolTip.SetToolTip( chkQueryThreads, resources.GetString( "chkQueryThreads.ToolTip" ) );
      chkQueryThreads.UseVisualStyleBackColor = true;
      chkQueryThreads.CheckedChanged          += chkQueryThreads_CheckedChanged;
      //
      // chkQueryOtherProcesses
      //
      resources.ApplyResources( chkQueryOtherProcesses, "chkQueryOtherProcesses" );
      chkQueryOtherProcesses.Name                    = "chkQueryOtherProcesses";
      toolTip.SetToolTip( chkQueryOtherProcesses, resources.GetString( "chkQueryOtherProcesses.ToolTip" ) );
      chkQueryOtherProcesses.UseVisualStyleBackColor = true;
      chkQueryOtherProcesses.CheckedChanged          += chkQueryOtherProcesses_CheckedChanged;
      //
      // chkQueryPhysicalDisk
      //
      resources.ApplyResources( chkQueryPhysicalDisk, "chkQueryPhysicalDisk" );
      chkQueryPhysicalDisk.Name                    = "chkQueryPhysicalDisk";
      toolTip.SetToolTip( chkQueryPhysicalDisk, resources.GetString( "chkQueryPhysicalDisk.ToolTip" ) );
      chkQueryPhysicalDisk.UseVisualStyleBackColor = true;
      chkQueryPhysicalDisk.CheckedChanged          += chkQueryPhysicalDisk_CheckedChanged;
      //
      // label5
      //
      resources.ApplyResources( label5, "label5" );
      label5.Name = "label5";
      toolTip.SetToolTip( label5, resources.GetString( "label5.ToolTip" ) );
      //
      // dtpPerformanceStatsInterval
      //
      resources.ApplyResources( dtpPerformanceStatsInterval, "dtpPerformanceStatsInterval" );
      dtpPerformanceStatsInterval.Format     = DateTimePickerFormat.Time;
      dtpPerformanceStatsInterval.Name       = "dtpPerformanceStatsInterval";
      dtpPerformanceStatsInterval.ShowUpDown = true;
      toolTip.SetToolTip( dtpPerformanceStatsInterval, resources.GetString( "dtpPerformanceStatsInterval.ToolTip" ) );
      dtpPerformanceStatsInterval.ValueChanged += dtpPerformanceStatsInterval_ValueChanged;
      //
      // label9
      //
      resources.ApplyResources( label9, "label9" );
      label9.Name = "label9";
      toolTip.SetToolTip( label9, resources.GetString( "label9.ToolTip" ) );
      //
      // label11
      //
      resources.ApplyResources( label11, "label11" );
      label11.Name = "label11";
      toolTip.SetToolTip( label11, resources.GetString( "label11.ToolTip" ) );
      //
      // dtpAutoDisconnectTime
      //
      resources.ApplyResources( dtpAutoDisconnectTime, "dtpAutoDisconnectTime" );
      dtpAutoDisconnectTime.Format     = DateTimePickerFormat.Time;
      dtpAutoDisconnectTime.Name       = "dtpAutoDisconnectTime";
      dtpAutoDisconnectTime.ShowUpDown = true;
      toolTip.SetToolTip( dtpAutoDisconnectTime, resources.GetString( "dtpAutoDisconnectTime.ToolTip" ) );
      dtpAutoDisconnectTime.ValueChanged += dtpAutoDisconnectTime_ValueChanged;
      //
      // chkAssignNumberToLogItems
      //
      resources.ApplyResources( chkAssignNumberToLogItems, "chkAssignNumberToLogItems" );
      chkAssignNumberToLogItems.Name                    = "chkAssignNumberToLogItems";
      toolTip.SetToolTip( chkAssignNumberToLogItems, resources.GetString( "chkAssignNumberToLogItems.ToolTip" ) );
      chkAssignNumberToLogItems.UseVisualStyleBackColor = true;
      chkAssignNumberToLogItems.CheckedChanged          += chkAssignNumberToLogItems_CheckedChanged;
      //
      // nudLogItemsMaxColumns
      //
      resources.ApplyResources( nudLogItemsMaxColumns, "nudLogItemsMaxColumns" );
      nudLogItemsMaxColumns.Name = "nudLogItemsMaxColumns";
      toolTip.SetToolTip( nudLogItemsMaxColumns, resources.GetString( "nudLogItemsMaxColumns.ToolTip" ) );
      nudLogItemsMaxColumns.ValueChanged += nudLogItemsMaxColumns_ValueChanged;
      //
      // lblMaxLogColumns
      //
      resources.ApplyResources( lblMaxLogColumns, "lblMaxLogColumns" );
      lblMaxLogColumns.Name = "lblMaxLogColumns";
      toolTip.SetToolTip( lblMaxLogColumns, resources.GetString( "lblMaxLogColumns.ToolTip" ) );
      //
      // chkGiveFullFileSystemPermissionOnLoad
      //
      resources.ApplyResources( chkGiveFullFileSystemPermissionOnLoad, "chkGiveFullFileSystemPermissionOnLoad" );
      chkGiveFullFileSystemPermissionOnLoad.Name                    = "chkGiveFullFileSystemPermissionOnLoad";
      toolTip.SetToolTip( chkGiveFullFileSystemPermissionOnLoad, resources.GetString( "chkGiveFullFileSystemPermissionOnLoad.ToolTip" ) );
      chkGiveFullFileSystemPermissionOnLoad.UseVisualStyleBackColor = true;
      chkGiveFullFileSystemPermissionOnLoad.CheckedChanged          += chkGiveFullFileSystemPermissionOnLoad_CheckedChanged;
      //
      // chkGiveFullFileSystemPermissionOnSave
      //
      resources.ApplyResources( chkGiveFullFileSystemPermissionOnSave, "chkGiveFullFileSystemPermissionOnSave" );
      chkGiveFullFileSystemPermissionOnSave.Name                    = "chkGiveFullFileSystemPermissionOnSave";
      toolTip.SetToolTip( chkGiveFullFileSystemPermissionOnSave, resources.GetString( "chkGiveFullFileSystemPermissionOnSave.ToolTip" ) );
      chkGiveFullFileSystemPermissionOnSave.UseVisualStyleBackColor = true;
      chkGiveFullFileSystemPermissionOnSave.CheckedChanged          += chkGiveFullFileSystemPermissionOnSave_CheckedChanged;
      //
      // chkResetApplication
      //
      resources.ApplyResources( chkResetApplication, "chkResetApplication" );
      chkResetApplication.Name                    = "chkResetApplication";
      toolTip.SetToolTip( chkResetApplication, resources.GetString( "chkResetApplication.ToolTip" ) );
      chkResetApplication.UseVisualStyleBackColor = true;
      chkResetApplication.CheckedChanged          += chkResetApplication_CheckedChanged;
      //
      // lblDotNetVersion
      //
      resources.ApplyResources( lblDotNetVersion, "lblDotNetVersion" );
      lblDotNetVersion.ForeColor = Color.Gray;
      lblDotNetVersion.Name      = "lblDotNetVersion";
      toolTip.SetToolTip( lblDotNetVersion, resources.GetString( "lblDotNetVersion.ToolTip" ) );
      //
      // chkDebugLogging
      //
      resources.ApplyResources( chkDebugLogging, "chkDebugLogging" );
      chkDebugLogging.Name                    = "chkDebugLogging";
      toolTip.SetToolTip( chkDebugLogging, resources.GetString( "chkDebugLogging.ToolTip" ) );
      chkDebugLogging.UseVisualStyleBackColor = true;
      chkDebugLogging.CheckedChanged          += chkDebugLogging_CheckedChanged;
      //
      // chkUiWarning
      //
      resources.ApplyResources( chkUiWarning, "chkUiWarning" );
      chkUiWarning.Name                    = "chkUiWarning";
      toolTip.SetToolTip( chkUiWarning, resources.GetString( "chkUiWarning.ToolTip" ) );
      chkUiWarning.UseVisualStyleBackColor = true;
      chkUiWarning.CheckedChanged          += chkUiWarning_CheckedChanged;
      //
      // nudUiWarningMiliseconds
      //
      resources.ApplyResources( nudUiWarningMiliseconds, "nudUiWarningMiliseconds" );
      nudUiWarningMiliseconds.DecimalPlaces = 1;
      nudUiWarningMiliseconds.Name          = "nudUiWarningMiliseconds";
      toolTip.SetToolTip( nudUiWarningMiliseconds, resources.GetString( "nudUiWarningMiliseconds.ToolTip" ) );
      nudUiWarningMiliseconds.ValueChanged += nudUiWarningMiliseconds_ValueChanged;
      //
      // label12
      //
      resources.ApplyResources( label12, "label12" );
      label12.Name = "label12";
      toolTip.SetToolTip( label12, resources.GetString( "label12.ToolTip" ) );
      //
      // label13
      //
      resources.ApplyResources( label13, "label13" );
      label13.Name = "label13";
      toolTip.SetToolTip( label13, resources.GetString( "label13.ToolTip" ) );
      //
      // nudExtraStackTracesInterval
      //
      resources.ApplyResources( nudExtraStackTracesInterval, "nudExtraStackTracesInterval" );
      nudExtraStackTracesInterval.DecimalPlaces = 1;
      nudExtraStackTracesInterval.Increment     = 0.5m;
      nudExtraStackTracesInterval.Name          = "nudExtraStackTracesInterval";
      toolTip.SetToolTip( nudExtraStackTracesInterval, resources.GetString( "nudExtraStackTracesInterval.ToolTip" ) );
      nudExtraStackTracesInterval.ValueChanged += nudExtraStackTracesInterval_ValueChanged;
      //
      // label14
      //
      resources.ApplyResources( label14, "label14" );
      label14.Name = "label14";
      toolTip.SetToolTip( label14, resources.GetString( "label14.ToolTip" ) );
      //
      // label15
      //
      resources.ApplyResources( label15, "label15" );
      label15.Name = "label15";
      toolTip.SetToolTip( label15, resources.GetString( "label15.ToolTip" ) );
      //
      // chkPrintStackTraces
      //
      resources.ApplyResources( chkPrintStackTraces, "chkPrintStackTraces" );
      chkPrintStackTraces.Name                    = "chkPrintStackTraces";
      toolTip.SetToolTip( chkPrintStackTraces, resources.GetString( "chkPrintStackTraces.ToolTip" ) );
      chkPrintStackTraces.UseVisualStyleBackColor = true;
      chkPrintStackTraces.CheckedChanged          += chkPrintStackTraces_CheckedChanged;
      //
      // nudNumExtraStackTraces
      //
      resources.ApplyResources( nudNumExtraStackTraces, "nudNumExtraStackTraces" );
      nudNumExtraStackTraces.Name = "nudNumExtraStackTraces";
      toolTip.SetToolTip( nudNumExtraStackTraces, resources.GetString( "nudNumExtraStackTraces.ToolTip" ) );
      nudNumExtraStackTraces.ValueChanged += nudNumExtraStackTraces_ValueChanged;
      //
      // label16
      //
      resources.ApplyResources( label16, "label16" );
      label16.Name = "label16";
      toolTip.SetToolTip( label16, resources.GetString( "label16.ToolTip" ) );
      //
      // label17
      //
      resources.ApplyResources( label17, "label17" );
      label17.Name = "label17";
      toolTip.SetToolTip( label17, resources.GetString( "label17.ToolTip" ) );
      //
      // chkImprovements
      //
      resources.ApplyResources( chkImprovements, "chkImprovements" );
      chkImprovements.Name                    = "chkImprovements";
      toolTip.SetToolTip( chkImprovements, resources.GetString( "chkImprovements.ToolTip" ) );
      chkImprovements.UseVisualStyleBackColor = true;
      chkImprovements.CheckedChanged          += chkImprovements_CheckedChanged;
      //
      // chkShowLog
      //
      resources.ApplyResources( chkShowLog, "chkShowLog" );
      chkShowLog.Name                    = "chkShowLog";
      toolTip.SetToolTip( chkShowLog, resources.GetString( "chkShowLog.ToolTip" ) );
      chkShowLog.UseVisualStyleBackColor = true;
      chkShowLog.CheckedChanged          += chkShowLog_CheckedChanged;
      //
      // chkHeartbeatAbscence
      //
      resources.ApplyResources( chkHeartbeatAbscence, "chkHeartbeatAbscence" );
      chkHeartbeatAbscence.Name                    = "chkHeartbeatAbscence";
      toolTip.SetToolTip( chkHeartbeatAbscence, resources.GetString( "chkHeartbeatAbscence.ToolTip" ) );
      chkHeartbeatAbscence.UseVisualStyleBackColor = true;
      chkHeartbeatAbscence.CheckedChanged          += lblHeartbeatAbsence_CheckedChanged;
      //
      // FrmConfigGeneral
      //
      resources.ApplyResources( this, "$this" );
      AutoScaleMode = AutoScaleMode.Font;
      BackColor     = Color.White;
      Controls.Add( chkHeartbeatAbscence );
      Controls.Add( chkShowLog );
      Controls.Add( chkImprovements );
      Controls.Add( lblDotNetVersion );
      Controls.Add( chkGiveFullFileSystemPermissionOnSave );
      Controls.Add( chkResetApplication );
      Controls.Add( chkGiveFullFileSystemPermissionOnLoad );
      Controls.Add( label17 );
      Controls.Add( label15 );
      Controls.Add( label12 );
      Controls.Add( label16 );
      Controls.Add( label14 );
      Controls.Add( label13 );
      Controls.Add( lblMaxLogColumns );
      Controls.Add( nudNumExtraStackTraces );
      Controls.Add( nudExtraStackTracesInterval );
      Controls.Add( nudUiWarningMiliseconds );
      Controls.Add( nudLogItemsMaxColumns );
      Controls.Add( dtpAutoDisconnectTime );
      Controls.Add( label11 );
      Controls.Add( dtpPerformanceStatsInterval );
      Controls.Add( label9 );
      Controls.Add( label5 );
      Controls.Add( chkQueryPhysicalDisk );
      Controls.Add( chkQueryOtherProcesses );
      Controls.Add( chkQueryThreads );
      Controls.Add( chkQueryWorkingSet );
      Controls.Add( chkQueryCpu );
      Controls.Add( nudHistoryNumDays );
      Controls.Add( cmbMeasureOperationTimes );
      Controls.Add( cmbShowErrorLevel );
      Controls.Add( label2 );
      Controls.Add( label6 );
      Controls.Add( label4 );
      Controls.Add( label10 );
      Controls.Add( lblDeadlockMonitorActiveInfo );
      Controls.Add( label8 );
      Controls.Add( label3 );
      Controls.Add( label7 );
      Controls.Add( label1 );
      Controls.Add( chkSymbolStatusChanges );
      Controls.Add( chkMeasureOperationTimes );
      Controls.Add( chkDebugLogging );
      Controls.Add( chkAssignNumberToLogItems );
      Controls.Add( chkPrintStackTraces );
      Controls.Add( chkUiWarning );
      Controls.Add( chkDeadlockMonitor );
      Name = "FrmConfigGeneral";
      toolTip.SetToolTip( this, resources.GetString( "$this.ToolTip" ) );
      Load += FrmConfigGeneral_Load;
      ((ISupportInitialize) nudHistoryNumDays).EndInit();
      ((ISupportInitialize) nudLogItemsMaxColumns).EndInit();
      ((ISupportInitialize) nudUiWarningMiliseconds).EndInit();
      ((ISupportInitialize) nudExtraStackTracesInterval).EndInit();
      ((ISupportInitialize) nudNumExtraStackTraces).EndInit();
      ResumeLayout( false );
      PerformLayout();
    }

    #endregion
  }
}
