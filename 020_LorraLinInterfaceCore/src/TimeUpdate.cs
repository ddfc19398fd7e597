/*
 * Keeps an order form's start-time, end-time, end-date, suspend-time and maximum-time-span
 * controls consistent with trading-day bounds, and moves their values to and from a VirtualOrder.
 * The host wires controls in through property setters and Set… methods, which attach event
 * handlers; those handlers log edits, revalidate start against end, and switch the automatic
 * modes. Automatic start time fills the start picker from the effective trading-day start or, when
 * the user option CurrentTimeToStartTime is on, from a one-second timer that copies the exchange
 * clock. Most programmatic writes run inside a lock from the shared BoolLock, and the handlers
 * check Locked to tell those writes apart from user edits. Import fills the controls from an
 * order, OnNew sets defaults for a new order, and Export writes the values back.
 */
using System;
using System.Windows.Forms;
using LorraLin.Logging;
using LorraLin.Interface.Core.Properties;
using EFMsgs;
using System.Drawing;
using LorraLin.Common.Utils;
using LorraLin.Fix.Text;
using IxnoZa.Structures;
using LorraLin.ClientServer;

namespace LorraLin.Interface.Core
{
	public class TimeUpdate
	{

		#region Fields
		/// <summary>
		/// When true, a checked start-time check box means automatic start time; when false, an
		/// unchecked box means automatic (see AutoStartTime).
		/// </summary>
		private bool _chkStartTimeInvert;
		/// <summary>
		/// Set by SetChkStartTime; ImportStartTime rewrites the start title with the order's
		/// creation date only when this is true.
		/// </summary>
		private bool _updateStartTimeAssignTitle;
		private bool _lblStartTimeAssignText;

		/// <summary>
		/// Offset added to the nominal trading-day start in UpdateAutoStartTime's fallback path;
		/// zero ticks means no offset.
		/// </summary>
		private TimeSpan _autoStartTimeDiff = TimeSpan.Zero;
		
		/// <summary>
		/// Source descriptions shown in parentheses after the end and start titles; when empty, or
		/// when they start with RobotConfigText or SecurityInfo, the title keeps the default text
		/// colour.
		/// </summary>
		private string _safeEndTimeSrc = "";
		private string _safeStartTimeSrc = "";

		/// <summary>
		/// Same inversion rule as _chkStartTimeInvert, applied to the until-end-of-day check box in
		/// IsUntilEndOfDay.
		/// </summary>
		private bool _chkUntilEndOfDayInvert;
		/// <summary>
		/// Shared flag; while any lock created from it is held, the value-changed handlers treat
		/// changes as programmatic and skip their follow-up logic. The SelfUpdate setter replaces
		/// it, so several objects can observe one flag.
		/// </summary>
		private BoolLock _selfUpdate = new BoolLock();
		
		/// <summary>
		/// Last seen Checked state of the start picker's own check box; dtpStartTime_ValueChanged
		/// compares against it to detect that the box was toggled.
		/// </summary>
		private bool _dtpStartTimeChecked;

		/// <summary>
		/// When true, the timer may copy a clock time earlier than the trading-day start, and OnNew
		/// leaves the start picker's value alone.
		/// </summary>
		private bool _startTimeBeforeMarketOpen;

		/// <summary>
		/// Set when an order with a non-zero VirtualOrderID is imported; dtpEndDate_ValueChanged
		/// then also counts a start date other than today as backdated.
		/// </summary>
		private bool _loadingVo;

		/// <summary>
		/// When true, the end-date picker font is not struck out, whatever date it shows.
		/// </summary>
		private bool _forceCheckEndDate;

		/// <summary>
		/// Created by the AutoStartTime setter the first time automatic start time is turned on
		/// with CurrentTimeToStartTime; null until then and again after Dispose.
		/// </summary>
		Timer _tmTimeUpdate;
		

		Validator _validator;

		Label _lblStartTime;
		Label _lblEndTime;

		DateTimePicker _dtpEndTime;
		DateTimePicker _dtpEndDate;
		DateTimePicker _dtpSuspendTime;

		CheckBox _chkStartTime;
		CheckBox _chkEndDate;
		CheckBox _chkSuspendTime;
		CheckBox _chkUntilEndOfDay;
		
		DateTimePicker _dtpStartTime;

		ErrorProvider _errorProvider;
		ITimeSource _timeSource;

		ComboBox _cmbMaxTimeSpan;
		/// <summary>
		/// The nominal values come from application config and a fixed 17:00; the effective ones
		/// come from user config when set and are the times that automatic start, OnNew and
		/// until-end-of-day actually write into the pickers.
		/// </summary>
		TimeSpan _startOfTradingDayTime;
		TimeSpan _effectiveStartOfTradingDayTime;
		TimeSpan _endOfTradingDayTime;
		TimeSpan _effectiveEndOfTradingDayTime;
		
		OrderFormUtils _utils;
		
		Exchange _exchange;
		IRegistry _context;
		/// <summary>
		/// Non-null while UiSelfUpdates is false; holds a lock from _selfUpdate so handlers skip
		/// their follow-up logic until UiSelfUpdates is set back to true.
		/// </summary>
		IDisposable _selfUpdateLock;
		/// <summary>
		/// Last order passed to any Import method; EndDayTime and dtpEndDate_ValueChanged consult
		/// it to decide how the end date behaves.
		/// </summary>
		VirtualOrder _importedVo;

		#endregion Fields
		#region Constructors

		/// <summary>
		/// Initializes TimeUpdate
		/// </summary>
		public TimeUpdate(IRegistry context)
		{
			_context = context;
			_startOfTradingDayTime = Config.Application.StartOfTradingDay;
			_endOfTradingDayTime = new TimeSpan(17, 0, 0);

			// TimeSpan.MinValue in user config means "not set": the start then falls back to the
			// application's start of trading day, and the end falls back to 16:54, six minutes
			// before the 17:00 nominal end.
			if (Config.User.EffectiveStartOfTradingDayBvsp != TimeSpan.MinValue)
			{
				_effectiveStartOfTradingDayTime = Config.User.EffectiveStartOfTradingDayBvsp;

				Log.Trace("TimeUpdate.TimeUpdate - StartTime was set on Config");
			}
			else
			{
				_effectiveStartOfTradingDayTime = Config.Application.StartOfTradingDay;

				Log.Trace("TimeUpdate.TimeUpdate - StartTime using start of trading day");
			}

			if (Config.User.EffectiveEndOfTradingDayBvsp != TimeSpan.MinValue)
			{
				_effectiveEndOfTradingDayTime = Config.User.EffectiveEndOfTradingDayBvsp;

				Log.Trace("TimeUpdate.TimeUpdate - EndTime was set on Config");
			}
			else
			{
				_effectiveEndOfTradingDayTime = new TimeSpan(16, 54, 0);

				Log.Trace("TimeUpdate.TimeUpdate - EndTime using end of trading day");
			}
		}
		#endregion Constructors

		#region Robot Config
		/// <summary>
		/// Resource prefix that, at the start of a source string, keeps the start and end titles in
		/// the default text colour.
		/// </summary>
		public static string RobotConfigText
		{
			get
			{
				return Resources.Robot;
			}
		}
		#endregion Robot Config


		#region Locks
		/// <summary>
		/// Locks created before a replacement belong to the old instance, so the replacement should
		/// happen before controls are wired.
		/// </summary>
		public BoolLock SelfUpdate
		{
			set { _selfUpdate = value; }
		}
		#endregion Locks

		#region Common Fields

		public Exchange Exchange
		{
			get { return _exchange; }
			set { _exchange = value; }
		}
		/// <summary>
		/// Setting the helper recomputes the end time because UpdateEndTime checks the parent
		/// form's IsMultiEdit.
		/// </summary>
		public OrderFormUtils OrderFormUtils
		{
			get
			{
				return _utils;
			}
			set
			{
				_utils = value;
				UpdateEndTime();
			}
		}
		internal Validator Validator
		{
			get
			{
				return _validator;
			}
			set
			{
				_validator = value;
			}
		}
		public ErrorProvider ErrorProvider
		{
			get { return _errorProvider; }
			set { _errorProvider = value; }
		}
		internal ITimeSource TimeSource
		{
			get
			{
				return _timeSource;
			}
			set
			{
				_timeSource = value;
			}
		}
		/// <summary>
		/// Identifies the owning form in log lines; "?" when no parent form is attached.
		/// </summary>
		protected string OwnerUniqueId
		{
			get
			{
				if (_utils != null && _utils.ParentFrmOrder != null)
					return _utils.ParentFrmOrder.UniqueId.ToString();
				return "?";
			}
		}
		#endregion Common Fields
		/// <summary>
		/// True when no standing lock is held. Setting false takes one lock, and a second false
		/// does nothing; setting true disposes it. For example, false, false, true leaves no lock
		/// held.
		/// </summary>
		internal bool UiSelfUpdates
		{
			get
			{
				return _selfUpdateLock == null;
			}
			set
			{
				if (value)
				{
					if (_selfUpdateLock != null)
						_selfUpdateLock.Dispose();
					_selfUpdateLock = null;
				}
				else if (_selfUpdateLock == null)
					_selfUpdateLock = _selfUpdate.CreateLock();
			}
		}
		/// <summary>
		/// Registers help texts on the pickers; the end-date text and its link to the end-date
		/// check box are added only when those controls were wired.
		/// </summary>
		public UcOnlineHelp OnlineHelp
		{
			set
			{
				value.SetHelpText(_dtpStartTime, OnlineHelpTexts.StartTime);
				value.SetHelpText(_dtpEndTime, OnlineHelpTexts.EndTime);
				if (_dtpEndDate != null)
				{
					value.SetHelpText(_dtpEndDate, OnlineHelpTexts.EndDate);
					if (_chkEndDate != null)
						value.SetRelatedControl(_dtpEndDate, new Control[] { _chkEndDate });
				}
			}
		}

		#region Start Time Controls
		public DateTimePicker DtpStartTime
		{
			get { return _dtpStartTime; }
			set
			{
				// Wiring happens under the lock, so resetting Value to the minimum date makes the
				// ValueChanged handler return after logging, without recomputing the end time or
				// turning off automatic mode.
				using (_selfUpdate.CreateLock())
				{
					_dtpStartTime = value;
					_dtpStartTime.Validating += new System.ComponentModel.CancelEventHandler(ValidateStartTime);
					_dtpStartTime.ValueChanged += new EventHandler(dtpStartTime_ValueChanged);
					_dtpStartTime.Value = DateTimePicker.MinimumDateTime;

					// Records the initial state as the baseline that dtpStartTime_ValueChanged
					// uses to detect toggles.
					_dtpStartTimeChecked = _dtpStartTime.Checked;
					CheckCorrectChecked(value);
				}
			}
		}
		/// <summary>
		/// With a separate check box, automatic when Checked equals AutoStartTimeWhenChecked; for
		/// example, with invert false an unchecked box means automatic. Without a check box,
		/// automatic when the picker shows its own check box and it is unchecked.
		/// </summary>
		public bool AutoStartTime
		{
			get
			{
				if (_chkStartTime != null)
				{
					return _chkStartTime.Checked == AutoStartTimeWhenChecked;
				}
				else
				{
					return _dtpStartTime.ShowCheckBox && !_dtpStartTime.Checked;
				}
			}
			set
			{
				// The old value is captured so the mode change is logged only when it actually
				// changes.
				var oldValue = this.AutoStartTime;

				if (_chkStartTime != null)
				{
					_chkStartTime.Checked = value == AutoStartTimeWhenChecked;

					// Grey text marks automatic mode only when an until-end-of-day box is also
					// wired and an unchecked start box means automatic.
					if (_chkUntilEndOfDay != null)
						if (!AutoStartTimeWhenChecked && value)
							_chkStartTime.ForeColor = Color.Gray;
						else
							_chkStartTime.ForeColor = Color.Black;
				}
				else if (_dtpStartTime.ShowCheckBox)
				{
					_dtpStartTime.Checked = !value;
				}

				// The one-second timer runs only in automatic mode with the user option set; in
				// every other case an existing timer is stopped.
				if (value && Config.User.CurrentTimeToStartTime)
				{
					if (_tmTimeUpdate == null)
					{
						_tmTimeUpdate = new Timer();
						_tmTimeUpdate.Interval = 1000; // milis
						_tmTimeUpdate.Tick += new EventHandler(tmTimeUpdate_Tick);
					}
					_tmTimeUpdate.Enabled = true;
				}
				else if (_tmTimeUpdate != null)
				{
					_tmTimeUpdate.Enabled = false;
				}

				// UpdateAutoStartTime returns at once when not automatic, so this call only
				// refreshes the picker in automatic mode.
				UpdateAutoStartTime();
				if (value != oldValue)
				{
					PrintAutoStartTime(value);
				}
			}
		}
		/// <summary>
		/// With a check box, this is its Enabled state. Without one, it reads like AutoStartTime's
		/// fallback, and setting it flips the picker's own check box (true unchecks it, which means
		/// automatic).
		/// </summary>
		public bool AutoStartTimeEnabled
		{
			get
			{
				if (_chkStartTime != null)
				{
					return _chkStartTime.Enabled;
				}
				else
				{
					return _dtpStartTime.ShowCheckBox && !_dtpStartTime.Checked;
				}
			}
			set
			{
				if (_chkStartTime != null)
				{
					_chkStartTime.Enabled = value;
				}
				else
				{
					if (_dtpStartTime.ShowCheckBox)
					{
						_dtpStartTime.Checked = !value;
					}
				}
			}
		}
		public bool AutoStartTimeWhenChecked
		{
			get
			{
				return _chkStartTimeInvert;
			}
			set
			{
				_chkStartTimeInvert = value;
			}
		}
		public bool StartTimeBeforeMarketOpen
		{
			get { return _startTimeBeforeMarketOpen; }
			set { _startTimeBeforeMarketOpen = value; }
		}
		public TimeSpan StartOfTradingDayTime
		{
			get
			{
				return _startOfTradingDayTime;
			}
			set
			{
				// Under the lock, reapplying the automatic start after a new start of day does not
				// make the ValueChanged handler recompute the end time.
				using (_selfUpdate.CreateLock())
				{
					_startOfTradingDayTime = value;

					var autoStartTime = this.AutoStartTime;

					if (autoStartTime)
					{
						UpdateAutoStartTime();
						PrintAutoStartTime(autoStartTime);
					}
				}
			}
		}
		/// <summary>
		/// invert chooses which check box state means automatic and which title resource is
		/// assigned. When no start label is wired, the UpdateStartTimeTitleOnNew call that follows
		/// sets the check box text itself.
		/// </summary>
		public void SetChkStartTime(CheckBox chk, bool assignText, bool invert)
		{
			_chkStartTime = chk;
			_chkStartTimeInvert = invert;
			_updateStartTimeAssignTitle = assignText;

			chk.CheckedChanged += new EventHandler(chkStartTime_CheckedChanged);

			if (assignText)
			{
				if (!invert)
				{
					chk.Text = Resources.StartTimeTitle;
				}
				else
				{
					chk.Text = Resources.UseAutomaticStartTimeTitle;
				}
			}

			UpdateStartTimeTitleOnNew();
		}
		internal void SetLblStartTime(Label lbl, bool assignText)
		{
			_lblStartTime = lbl;
			_lblStartTimeAssignText = assignText;

			if (assignText)
				lbl.Text = Resources.StartTimeTitle;

			UpdateStartTimeTitleOnNew();
		}
		/// <summary>
		/// A MinValue start time means automatic: the picker keeps its value, and the box is set so
		/// that XOR with the inversion gives the automatic state. For example, with invert false
		/// and no start time, Checked becomes false, so AutoStartTime is true. The picker is
		/// written before the box, so the box's CheckedChanged handler decides the final mode.
		/// </summary>
		public void ImportStartTime(VirtualOrder vo)
		{
			_loadingVo = ((Order)vo).VirtualOrderID != 0;
			_importedVo = vo;
			if (vo.StartTime != DateTime.MinValue)
			{
				_dtpStartTime.Value = Utils.CreateTodayDateTime(vo.StartTime);
			}
			if (_chkStartTime != null)
				_chkStartTime.Checked = (vo.StartTime != DateTime.MinValue) ^ _chkStartTimeInvert;
			if (_updateStartTimeAssignTitle)
				UpdateStartTimeTitleOnLoad(vo);
		}

		/// <summary>
		/// While the timer runs, the result is delegated to one tick so the current clock wins.
		/// Otherwise the effective start is used, or, when that is TimeSpan.MaxValue, the nominal
		/// start plus the offset. For example, a 10:00 start, a 0:15 offset and a MaxValue
		/// effective start give 10:15.
		/// </summary>
		void UpdateAutoStartTime()
		{
			if (!AutoStartTime)
				return;

			if (_tmTimeUpdate != null && _tmTimeUpdate.Enabled)
			{
				tmTimeUpdate_Tick(null, null);
				return;
			}

			var startTime = _startOfTradingDayTime;
			var effectiveStartTime = GetEffectiveStartTime();
			if (_autoStartTimeDiff.Ticks != 0)
			{
				startTime = startTime.Add(_autoStartTimeDiff);
			}

			using (_selfUpdate.CreateLock())
			{
				if (effectiveStartTime == TimeSpan.MaxValue)
					_dtpStartTime.Value = Utils.CreateTodayDateTime(startTime);
				else
					_dtpStartTime.Value = Utils.CreateTodayDateTime(effectiveStartTime);
			}
		}
		/// <summary>
		/// Prefers the start label over the check box. The title changes only when the creation
		/// date is set and differs from today's date from the time source, and then it shows that
		/// date as dd/MM/yyyy.
		/// </summary>
		void UpdateStartTimeTitleOnLoad(VirtualOrder vo)
		{
			var control = (_lblStartTime == null) ? (Control)_chkStartTime : (Control)_lblStartTime ;
			if (control == null)
				return;

			var dt = vo.CreateDateTime;

			var dateOrder = dt.Date;
			var dateToday = _context.Get<ITimeSource>().GetCurrentDateTime();
			if (dateOrder != dateToday.Date && dt != DateTime.MinValue)
				control.Text = Resources.StartTimeAbrev6 + " (" + vo.CreateDateTime.Date.ToString("dd/MM/yyyy") + ")";
		}
		/// <summary>
		/// Prefers the label, then the check box. Blue text flags a start source that is not empty
		/// and does not begin with the robot-config or security-info prefixes.
		/// </summary>
		internal void UpdateStartTimeTitleOnNew()
		{
			Control control;
			if (_lblStartTime != null)
			{
				control = _lblStartTime;
			}
			else if (_chkStartTime != null)
			{
				control = _chkStartTime;
			}
			else
			{
				control = null;
			}
			if (control == null)
				return;

			if (!string.IsNullOrEmpty(_safeStartTimeSrc))
				control.Text = string.Format("{0} ({1})", Resources.StartTimeAbrev6, _safeStartTimeSrc);
			else
				control.Text = Resources.StartTimeTitle;

			if (  string.IsNullOrEmpty(_safeStartTimeSrc)
				|| _safeStartTimeSrc.StartsWith(RobotConfigText)
				|| _safeStartTimeSrc.StartsWith(Resources.SecurityInfo)
				)
				control.ForeColor = SystemColors.ControlText;
			else
				control.ForeColor = Color.RoyalBlue;
		}
		/// <summary>
		/// Manual values are logged even under the lock; the rest runs only for user edits. Without
		/// a picker check box, any user edit turns off automatic mode. With one, a toggled box sets
		/// automatic mode to its inverse and updates the baseline.
		/// </summary>
		private void dtpStartTime_ValueChanged(object sender, EventArgs e)
		{
			if (!AutoStartTime)
			{
				Log.Info("TimeUpdate[{0}] - Hora inicial - Alterada para '{1}'", OwnerUniqueId, _dtpStartTime.Value);
			}
				
			if (_selfUpdate.Locked)
				return;

			UpdateEndTime();
			ValidateStartTime(null, null);
			ValidateEndTime(true);

			if (! _dtpStartTime.ShowCheckBox)
			{
				if (!_selfUpdate.Locked)
				{
					AutoStartTime = false;
				}
			}
			else if (_dtpStartTime.Checked != _dtpStartTimeChecked)
			{
				AutoStartTime = !_dtpStartTime.Checked;
				_dtpStartTimeChecked = _dtpStartTime.Checked;
			}
		}
		#endregion Start Time Controls

		#region End Time Controls

		/// <summary>
		/// With a check box, the state is Checked != invert; for example, with invert true an
		/// unchecked box means until end of day. Otherwise the end picker's own unchecked box means
		/// until end of day; with neither, the state is false.
		/// </summary>
		public bool IsUntilEndOfDay
		{
			get
			{
				if (_chkUntilEndOfDay != null)
				{
					return _chkUntilEndOfDay.Checked != _chkUntilEndOfDayInvert;
				}
				else if (_dtpEndTime != null && _dtpEndTime.ShowCheckBox)
				{
					return !_dtpEndTime.Checked;
				}
				else
				{
					return false;
				}
			}
			// Setting Checked raises chkUntilEndOfDay_CheckedChanged, which reassigns this
			// property with the same state, so the nested assignment changes nothing further.
			set
			{
				if (_chkUntilEndOfDay != null)
				{
					_chkUntilEndOfDay.Checked = (value != _chkUntilEndOfDayInvert);
					if (value)
						_chkUntilEndOfDay.ForeColor = Color.Gray;
					else
						_chkUntilEndOfDay.ForeColor = Color.Black;
				}
				else if (_dtpEndTime.ShowCheckBox)
				{
					_dtpEndTime.Checked = !value;
				}

				if (value)
					_dtpEndTime.ForeColor = Color.Gray;
				else
					_dtpEndTime.ForeColor = Color.Black;
				// The property is read back rather than trusting value, because when no control
				// can hold the state it stays false and the end time must not be recomputed.
				if (IsUntilEndOfDay)
				{
					UpdateEndTime();
				}
			}
		}
		public CheckBox ChkUntilEndOfDay
		{
			get
			{
				return _chkUntilEndOfDay;
			}
		}
		public TimeSpan EndOfTradingDayTime
		{
			get
			{
				return _endOfTradingDayTime;
			}
			set
			{
				_endOfTradingDayTime = value;
			}
		}
		/// <summary>
		/// The setter recomputes the end time under the same condition as UpdateEndTime:
		/// until-end-of-day mode or a multi-edit form.
		/// </summary>
		public TimeSpan EffectiveEndOfTradingDayTime
		{
			get
			{
				return _effectiveEndOfTradingDayTime;
			}
			set
			{
				var frmOrder = _utils != null && _utils.ParentFrmOrder != null ? _utils.ParentFrmOrder : null;
				_effectiveEndOfTradingDayTime = value;
				if (IsUntilEndOfDay || (frmOrder != null && frmOrder.IsMultiEdit))
				{
					UpdateEndTime();
				}
			}
		}
		public TimeSpan EffectiveStartOfTradingDayTime
		{
			get
			{
				return _effectiveStartOfTradingDayTime;
			}
			// The new effective start is pushed into the picker only when a parent form is
			// attached and its IsReplacing is false.
			set
			{
				_effectiveStartOfTradingDayTime = value;
				bool replacing = _utils != null && _utils.ParentFrmOrder != null && !_utils.ParentFrmOrder.IsReplacing;
				if (replacing)
					UpdateStartTime();
			}
		}
		public TimeSpan AutoStartTimeDiff
		{
			get { return _autoStartTimeDiff; }
			// A new offset takes effect immediately only in automatic mode; otherwise it is used
			// the next time automatic mode is applied.
			set
			{
				_autoStartTimeDiff = value;
				if (AutoStartTime)
					UpdateAutoStartTime();
			}
		}
		public DateTimePicker DtpEndTime
		{
			get { return _dtpEndTime; }
			// Unlike the start picker, no lock is taken, so the handlers attached here react to
			// any value set later by the host.
			set
			{
				_dtpEndTime = value;
				value.Validating += new System.ComponentModel.CancelEventHandler(ValidateEndTime);
				value.ValueChanged += new EventHandler(dtpEndTime_ValueChanged);
				CheckCorrectChecked(value);
			}
		}
		public Label LblEndTime
		{
			get { return _lblEndTime; }
			set { _lblEndTime = value; }
		}
		public string SafeEndTimeSrc
		{
			get
			{
				return _safeEndTimeSrc;
			}
			set
			{
				_safeEndTimeSrc = value;
			}
		}
		public string SafeStartTimeSrc
		{
			get
			{
				return _safeStartTimeSrc;
			}
			set
			{
				_safeStartTimeSrc = value;
			}
		}
		/// <summary>
		/// A midnight time of day means no end time: the picker keeps its value. The box is written
		/// only when not inverted, and then Checked becomes (midnight) XOR false, so midnight turns
		/// until-end-of-day on. Because the picker write is not locked, its handler first turns the
		/// mode off, and the box write afterwards decides the final state.
		/// </summary>
		internal void ImportEndTime(DateTime endTime)
		{
			CheckCorrectChecked(_dtpEndTime);

			if (endTime.TimeOfDay != TimeSpan.Zero)
			{
				_dtpEndTime.Value = Utils.CreateTodayDateTime(endTime);
			}
			if (_chkUntilEndOfDay != null && ! _chkUntilEndOfDayInvert)
			{
				_chkUntilEndOfDay.Checked = (endTime.TimeOfDay == TimeSpan.Zero) ^ _chkUntilEndOfDayInvert;
			}
		}
		internal void ImportEndTime(VirtualOrder vo)
		{
			_importedVo = vo;
			ImportEndTime(vo.Endtime);
		}
		/// <summary>
		/// Without an EndDayTime, the end date follows the date of Endtime when that date is set.
		/// With one, the order is recorded, the date applied, and a non-zero time that differs from
		/// Endtime's time is shown in the end-date title and logged as an error.
		/// </summary>
		internal void ImportEndDayTime(VirtualOrder vo)
		{
			if (vo.EndDayTime == DateTime.MinValue)
			{
				if (vo.Endtime.Date != DateTime.MinValue)
					if (_dtpEndDate.Value != vo.Endtime.Date)
					{
						var minDate = vo.Endtime.Date;
						// MinDate is lowered first, because a DateTimePicker throws
						// ArgumentOutOfRangeException when Value is set below MinDate.
						if (_dtpEndDate.MinDate > minDate)
							_dtpEndDate.MinDate = minDate;
						_dtpEndDate.Value = minDate;
					}
			}
			else
			{
				_importedVo = vo;
				if (((Order)vo).VirtualOrderID != 0)
					_loadingVo = true;

				var minDate = vo.EndDayTime.Date;
				if (_dtpEndDate.MinDate > minDate)
					_dtpEndDate.MinDate = minDate;
				_dtpEndDate.Value = minDate;

				if (vo.EndDayTime.TimeOfDay.Ticks != 0 && vo.EndDayTime.TimeOfDay != vo.Endtime.TimeOfDay)
				{
					var message = Resources.EndDayTimeHasDifferentTime;

					_chkEndDate.Text = Resources.EndDateTitle + " (" + vo.EndDayTime.TimeOfDay.ToString() + ")"; ;
					Log.Error(message + " " + vo.EndDayTime.TimeOfDay.ToString() + " / " + vo.Endtime.TimeOfDay.ToString());
				}
				else
				{
					_chkEndDate.Text = Resources.EndDateTitle;
				}
			}
		}
		/// <summary>
		/// Every change is logged and the start is revalidated against the new end. User edits turn
		/// off until-end-of-day; locked writes from UpdateEndTimeAutomatically keep it.
		/// </summary>
		private void dtpEndTime_ValueChanged(object sender, EventArgs e)
		{
			Log.Info("TimeUpdate[{0}] - Hora final - Alterada para '{1}'", OwnerUniqueId, _dtpEndTime.Value);
			ValidateStartTime(null, null);
			
			if (!_selfUpdate.Locked)
			{
				IsUntilEndOfDay = false;
			}
		}
		public DateTimePicker DtpEndDate
		{
			get { return _dtpEndDate; }
			set
			{
				_dtpEndDate = value;
				_dtpEndDate.ValueChanged += new EventHandler(dtpEndDate_ValueChanged);
				var timeSource = _context.Get<ITimeSource>();
				// MinDate starts at today's date from the time source, so earlier dates can only
				// appear after an import lowers it.
				value.MinDate = timeSource.GetCurrentDateTime().Date;
			}
		}
		public CheckBox ChkEndDate
		{
			get { return _chkEndDate; }
		}
		public bool ForceCheckEndDate
		{
			get
			{
				return _forceCheckEndDate;
			}
			set
			{
				_forceCheckEndDate = value;
			}
		}
		/// <summary>
		/// Returns MinValue when there is no date picker, or when the box is unchecked and the
		/// imported order's Endtime has no date. When the imported order has no end day and the box
		/// is unchecked, the order's Endtime date is returned and also written into the picker.
		/// Otherwise the picked date is combined with the end picker's time, e.g. the picked date
		/// at 15:30.
		/// </summary>
		public DateTime EndDayTime
		{
			get
			{
				if (_dtpEndDate == null || ( ! _chkEndDate.Checked && _importedVo != null && _importedVo.Endtime.Date == DateTime.MinValue))
				{
					return DateTime.MinValue;
				}
				if ((_importedVo != null) && (_importedVo.EndDayTime.Date == DateTime.MinValue) && ( ! _chkEndDate.Checked))
				{
					if (_importedVo.Endtime.Date != DateTime.MinValue)
					{
						var minDate = _importedVo.Endtime.Date;
						if (_dtpEndDate.MinDate > minDate)
							_dtpEndDate.MinDate = minDate;
						return _dtpEndDate.Value = minDate;
					}
				}
				return _dtpEndDate.Value.Date.Add(
					_dtpEndTime.Value.TimeOfDay
				);
			}
		}
		public void SetChkEndDate(CheckBox chk, bool assignText)
		{
			_chkEndDate = chk;
			chk.CheckedChanged += new EventHandler(chkEndDate_CheckedChanged);
			chk.Validating += new System.ComponentModel.CancelEventHandler(chkEndDate_Validating);
			if (assignText)
				chk.Text = Resources.EndDateTitle;
		}
		/// <summary>
		/// Any date other than today, or a loaded order whose start date is not today, counts as
		/// backdated. A strikeout font marks today's date unless ForceCheckEndDate is set. The
		/// check box follows that state for imported orders that carry an end day or have no
		/// positive ID. The validator then requires the date to be today or later.
		/// </summary>
		private void dtpEndDate_ValueChanged(object sender, EventArgs e)
		{
			var timeSource = _context.Get<ITimeSource>();
			var today = timeSource.GetCurrentDateTime();
			var todayDate = today.Date;
			var isBackdatedOrder = (_dtpEndDate.Value.Date != todayDate ||
				(_loadingVo && (_importedVo != null) && _importedVo.StartTime.Date != todayDate));

			if (ForceCheckEndDate)
				_dtpEndDate.Font = Utils.SetFontStrikeout(_dtpEndDate.Font, false);
			else
				_dtpEndDate.Font = Utils.SetFontStrikeout(_dtpEndDate.Font, !isBackdatedOrder);
			if (_importedVo != null && (_importedVo.EndDayTime.Date != DateTime.MinValue || ((Order)_importedVo).VirtualOrderID <= 0))
			{
				if (_chkEndDate != null)
					_chkEndDate.Checked = isBackdatedOrder;
			}

			if (_validator != null)
				_validator.ValidateDateTime(_dtpEndDate, _dtpEndDate.Value, Validator.Compare.IsGreaterOrEqual, todayDate, _dtpEndDate.Text);
		}
		/// <summary>
		/// Unchecking resets the date to today from DateTime.Today, the system clock rather than
		/// the time source, and strikes the font out.
		/// </summary>
		private void chkEndDate_CheckedChanged(object sender, EventArgs e)
		{
			if (!_chkEndDate.Checked)
			{
				var today = DateTime.Today;
				if (_dtpEndDate.Value.Date != today)
				{
					_dtpEndDate.Value = today;
				}
				_dtpEndDate.Font = Utils.SetFontStrikeout(_dtpEndDate.Font, true);
			}
			else
			{
				_dtpEndDate.Font = Utils.SetFontStrikeout(_dtpEndDate.Font, false);
			}
		}
		/// <summary>
		/// Only for the PortfolioUpdateCashCarry strategy does a visible, enabled, unchecked box
		/// count as an error; in all other cases the error is cleared.
		/// </summary>
		private void chkEndDate_Validating(object sender, EventArgs e)
		{
			var ensureUncheckedIsFilled = _utils != null && _utils.ParentFrmOrder != null
				&& _utils.ParentFrmOrder.Strategy == UiStrategy.PortfolioUpdateCashCarry;
			var isVisible = _chkEndDate.Visible && _chkEndDate.Enabled;
			if (ensureUncheckedIsFilled && isVisible && ! _chkEndDate.Checked)
			{
				var msg = string.Format(Resources.ValueOfControlMustBeFilled, Resources.EndDateTitle);
				_validator.ValidateError(_chkEndDate, msg);
			}
			else
				_validator.ValidateSuccess(_chkEndDate);
		}
		/// <summary>
		/// Reassigning the property reapplies the colours and, when the mode is on, the end time
		/// after the user toggles the box.
		/// </summary>
		private void chkUntilEndOfDay_CheckedChanged(object sender, EventArgs e)
		{
			IsUntilEndOfDay = IsUntilEndOfDay;
		}

		/// <summary>
		/// In until-end-of-day mode or on a multi-edit form, the end picker is set to the effective
		/// end and then validated without blinking.
		/// </summary>
		void UpdateEndTime()
		{
			var frmOrder = _utils != null && _utils.ParentFrmOrder != null ? _utils.ParentFrmOrder : null;
			if (IsUntilEndOfDay || (frmOrder != null && frmOrder.IsMultiEdit))
			{
				UpdateEndTimeToEndOfDay();
				ValidateEndTime(true);
			}
		}
		
		/// <summary>
		/// TimeSpan.MinValue means nothing to apply. The lock keeps the start handler from treating
		/// the write as a user edit.
		/// </summary>
		public void UpdateStartTime()
		{
			TimeSpan value;
			value = GetEffectiveStartTime();

			if (value == TimeSpan.MinValue) return;
					
			using (_selfUpdate.CreateLock())
			{
				DateTime dtTime = Utils.CreateTodayDateTime(value);

				_dtpStartTime.Text = "";
				_dtpStartTime.Value = dtTime;
			}
		}
		/// <summary>
		/// TimeSpan.MinValue means nothing to apply.
		/// </summary>
		public void UpdateEndTimeToEndOfDay()
		{
			TimeSpan value;

			value = GetEffectiveEndTime();

			if (value == TimeSpan.MinValue) return;

			UpdateEndTimeAutomatically (value);

		}

		/// <summary>
		/// The lock is held across the label update, and the method returns without change when no
		/// end picker is wired.
		/// </summary>
		private void UpdateEndTimeAutomatically(TimeSpan value)
		{
			using (_selfUpdate.CreateLock())
			{
				var dtTime = Utils.CreateTodayDateTime(value);

				if (_dtpEndTime == null)
					return;
				_dtpEndTime.Text = "";
				_dtpEndTime.Value = dtTime;
				UpdateLblEndTime();
			}
		}

		/// <summary>
		/// The label is preferred; the until-end box takes the title only when it is inverted. Blue
		/// text needs a non-default source and an active until-end-of-day mode.
		/// </summary>
		public void UpdateLblEndTime()
		{
			Control control;
			if (_lblEndTime != null)
			{
				control = _lblEndTime;
			}
			else if (_chkUntilEndOfDayInvert && _chkUntilEndOfDay != null)
			{
				control = _chkUntilEndOfDay;
			}
			else
			{
				control = null;
			}
			if (control == null)
				return;

			if (!string.IsNullOrEmpty(_safeEndTimeSrc))
				control.Text = string.Format("{0} ({1})", Resources.EndTimeTitle, _safeEndTimeSrc);
			else
				control.Text = Resources.EndTimeTitle;

			if (string.IsNullOrEmpty(_safeEndTimeSrc) || _safeEndTimeSrc.StartsWith(RobotConfigText) ||
				_safeEndTimeSrc.StartsWith(Resources.SecurityInfo) || (! IsUntilEndOfDay))
				control.ForeColor = SystemColors.ControlText;
			else
				control.ForeColor = Color.RoyalBlue;
		}

		private TimeSpan GetEffectiveEndTime()
		{
			return _effectiveEndOfTradingDayTime;
		}

		private TimeSpan GetEndTime()
		{
			return _endOfTradingDayTime;
		}

		private TimeSpan GetEffectiveStartTime()
		{
			return _effectiveStartOfTradingDayTime;
		}
		#endregion End Time Controls

		#region Suspend Time Controls
		/// <summary>
		/// The initial value is today at midnight, so UseSuspendTime's fallback reads false until a
		/// time is chosen.
		/// </summary>
		public DateTimePicker DtpSuspendTime
		{
			set
			{
				_dtpSuspendTime = value;
				if (value != null)
				{
					value.ValueChanged += new EventHandler(dtpSuspendTime_ValueChanged);
					value.Value = DateTime.Today;
				}
			}
			get
			{
				return _dtpSuspendTime;
			}
		}
		/// <summary>
		/// The handler is detached from the previous box before being attached to the new one, so
		/// replacing the box does not leave two boxes driving the state; the reassignment at the
		/// end reapplies the colour.
		/// </summary>
		public CheckBox ChkSuspendTime
		{
			set
			{
				if (_chkSuspendTime != null)
				{
					_chkSuspendTime.CheckedChanged -= chkSuspendTime_CheckedChanged;
				}
				_chkSuspendTime = value;
				if (value != null)
				{
					value.CheckedChanged += chkSuspendTime_CheckedChanged;
				}
				UseSuspendTime = UseSuspendTime;
			}
			get
			{
				return _chkSuspendTime;
			}
		}
		/// <summary>
		/// Without a check box, any non-zero time of day means suspend time is in use; for example
		/// 00:00 gives false and 14:00 gives true.
		/// </summary>
		public bool UseSuspendTime
		{
			get
			{
				if (_chkSuspendTime != null)
				{
					return _chkSuspendTime.Checked;
				}
				else if (_dtpSuspendTime != null)
				{
					return _dtpSuspendTime.Value.TimeOfDay.Ticks != 0;
				}
				else
				{
					return false;
				}
			}
			set
			{
				if (_chkSuspendTime != null)
				{
					_chkSuspendTime.Checked = value;
				}
				if (_chkSuspendTime != null)
				{
					if (value)
						_chkSuspendTime.ForeColor = Color.Black;
					else
						_chkSuspendTime.ForeColor = Color.Gray;
				}
			}
		}
		/// <summary>
		/// A MinValue suspend time leaves the picker unchanged and unchecks the box.
		/// </summary>
		internal void ImportSuspendTime(VirtualOrder vo)
		{
			_importedVo = vo;
			if (vo.SuspendTime != DateTime.MinValue)
			{
				_dtpSuspendTime.Value = Utils.CreateTodayDateTime(vo.SuspendTime);
			}
			if (_chkSuspendTime != null)
			{
				_chkSuspendTime.Checked = vo.SuspendTime != DateTime.MinValue;
			}
		}
		/// <summary>
		/// Only user edits of the picker switch suspend time on; locked writes do not.
		/// </summary>
		private void dtpSuspendTime_ValueChanged(object sender, EventArgs e)
		{
			if (!_selfUpdate.Locked)
			{
				UseSuspendTime = true;
			}
		}
		private void chkSuspendTime_CheckedChanged(object sender, EventArgs e)
		{
			UseSuspendTime = UseSuspendTime;
		}
		#endregion Suspend Time Controls

		#region Time Span Controls
		public ComboBox CmbMaxTimeSpan
		{
			get { return _cmbMaxTimeSpan; }
			// Assigning the combo box fills its standard items and then recomputes the end time.
			set
			{
				_cmbMaxTimeSpan = value;
				InitializeCmbTimeSpan();
				UpdateEndTime();
			}
		}
        /// <summary>
        /// Tokens are split on spaces and commas. A number waits in hours until a unit consumes it:
        /// seconds add as is, minutes ×60, hours ×3600, and a trailing bare number counts as hours.
        /// For example, "1 &lt;Hour&gt; 30 &lt;Minutes&gt;" gives 3600 + 1800 = 5400 s, which is
        /// 1:30:00, and "2" gives 7200 s. Minute and second units match case-insensitively; hour
        /// units must match exactly.
        /// </summary>
        internal TimeSpan TypdeMaxTimeSpan
        {
            get
            {
                if (_cmbMaxTimeSpan == null || _cmbMaxTimeSpan.SelectedIndex == 0)
                {
                    if (string.IsNullOrEmpty(_cmbMaxTimeSpan.Text))
                        return TimeSpan.Zero;
                }
                var s = _cmbMaxTimeSpan.Text.Trim();

                var untilEndTime = Resources.UntilEndTime;
                if (s.Length == 0)
                    return TimeSpan.Zero;
                double value = 0;
                double unitialized = -1;
                double hours = unitialized;
                string errorToken = null;

                TimeSpan tsParse;
                // Text that is not a plain number but parses as a TimeSpan, such as "01:30:00", is
                // rewritten into unit words; that conversion also writes those words into the
                // combo box.
                if (!Double.TryParse(s, out _) && TimeSpan.TryParse(s, out tsParse))
                {
                    s = ConvertMaxTipeSpan(tsParse);
                }

                // The "until end time" entry, which is the first item, means no limit and parses
                // to zero without setting an error.
                if (s == untilEndTime)
                    return TimeSpan.Zero;
                foreach (var tkn in s.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (Double.TryParse(tkn, out var intToken))
                    {
                        // A second number before any unit stops parsing, and the first number is
                        // then counted as hours.
                        if (hours != unitialized)
                            break;
                        hours = intToken;
                    }
                    else if (string.Compare(tkn, Resources.Second1, true) == 0 ||
                        string.Compare(tkn, Resources.Second, true) == 0 ||
                        string.Compare(tkn, Resources.Seconds, true) == 0)
                    {
                        value += hours;
                        hours = unitialized;
                    }
                    else if (string.Compare(tkn, Resources.Minute1, true) == 0 ||
                        string.Compare(tkn, Resources.Minute, true) == 0 ||
                        string.Compare(tkn, Resources.Minutes, true) == 0)
                    {
                        value += hours * 60;
                        hours = unitialized;
                    }
                    else if (tkn == Resources.Hour1 ||
                        tkn == Resources.Hour ||
                        tkn == Resources.Hours)
                    {
                        value += hours * 60 * 60;
                        hours = unitialized;
                    }
                    else
                    {
                        // An unrecognised token marks the combo box with an error and yields zero.
                        if (_errorProvider != null)
                        {
                            _errorProvider.SetError(_cmbMaxTimeSpan,
                                string.Format(Resources.InvalidValueX0OnX1, tkn, Resources.MaxTimeSpan));
                        }
                        return TimeSpan.Zero;
                    }
                }
                if (hours != unitialized)
                {
                    value += hours * 60 * 60;
                }
                // A total of zero, for example from "0 <Minutes>", is reported as an invalid
                // value.
                if (value == 0)
                {
                    if (errorToken == null)
                        errorToken = s;
                    if (_errorProvider != null)
                    {
                        _errorProvider.SetError(_cmbMaxTimeSpan,
                            string.Format(Resources.InvalidValueX0OnX1, errorToken, Resources.MaxTimeSpan));
                    }
                    return TimeSpan.Zero;
                }
                // A valid value clears any earlier error on the combo box.
                if (_errorProvider != null)
                {
                    _errorProvider.SetError(_cmbMaxTimeSpan, "");
                }
                return TimeSpan.FromSeconds(value);
            }
        }
		/// <summary>
		/// Returns the combo box text after ConvertMaxTimeSpan has written it; when the span
		/// produced no words, the text is whatever that call left.
		/// </summary>
		public string ConvertMaxTipeSpan(TimeSpan span)
		{
			ConvertMaxTimeSpan(span);

            return _cmbMaxTimeSpan.Text;
		}

		public void ImportMaxTimeSpan(VirtualOrder vo)
		{
			var value = vo.MaxTimeSpan;
			_importedVo = vo;

			ConvertMaxTimeSpan(value);
		}

		/// <summary>
		/// Words are built from the Hours, Minutes and Seconds components with singular units for
		/// 1; for example, 1:30:00 gives "1 &lt;Hour&gt; 30 &lt;Minutes&gt;". When nothing is
		/// produced, the first item is selected only on a form that is not multi-edit.
		/// </summary>
		public void ConvertMaxTimeSpan(TimeSpan span)
		{
			var sb = new SeparatorStringBuilder(" ", 8);

			var untilEndTime = Resources.UntilEndTime;
			if (span.Hours != 0)
			{
				if (span.Hours == 1)
					sb.Append(span.Hours + " " + Resources.Hour);
				else
					sb.Append(span.Hours + " " + Resources.Hours);
			}
			if (span.Minutes != 0)
			{
				if (span.Minutes == 1)
					sb.Append(span.Minutes + " " + Resources.Minute);
				else
					sb.Append(span.Minutes + " " + Resources.Minutes);
			}
			if (span.Seconds != 0)
			{
				if (span.Seconds == 1)
					sb.Append(span.Seconds + " " + Resources.Second);
				else
					sb.Append(span.Seconds + " " + Resources.Seconds);
			}
			if (span.ToString() == untilEndTime || sb.Length == 0)
			{
				if (_utils != null && _utils.ParentFrmOrder != null && !_utils.ParentFrmOrder.IsMultiEdit)
					_cmbMaxTimeSpan.SelectedIndex = 0;
			}

            if (sb.Length != 0)
                _cmbMaxTimeSpan.Text = sb.ToString();
		}
		#endregion Time Span Controls

		#region Events
		/// <summary>
		/// Runs under the lock, and multi-edit master forms are skipped. The start is prefilled
		/// only when the clock is past midnight, the automatic start is enabled and the picker
		/// still reads midnight; the effective start is written unless StartTimeBeforeMarketOpen is
		/// set, and automatic mode is then turned on. An end picker at midnight gets the effective
		/// end and until-end-of-day mode.
		/// </summary>
		public void OnNew()
		{
			using (_selfUpdate.CreateLock())
			{
				if (_utils != null && _utils.ParentFrmOrder != null && _utils.ParentFrmOrder.IsMultiEditMaster)
					return;

				var currentDateTime = _context.Get<ITimeSource>().GetCurrentDateTime();

				if (currentDateTime.TimeOfDay.TotalSeconds > 0.1 && AutoStartTimeEnabled)
				{
					if (_dtpStartTime.Value.TimeOfDay == TimeSpan.Zero)
					{
						if (!StartTimeBeforeMarketOpen)
						{
							_dtpStartTime.Value = DateTimePicker.MinimumDateTime.Add(GetEffectiveStartTime());
						}
						AutoStartTime = true;
						UpdateAutoStartTime();
					}
				}

				if (_dtpEndTime.Value.TimeOfDay == DateTime.MinValue.TimeOfDay)
				{
					_dtpEndTime.Value = DateTimePicker.MinimumDateTime.Add(GetEffectiveEndTime());
					IsUntilEndOfDay = true;
					UpdateEndTimeToEndOfDay();
				}

				UpdateStartTimeTitleOnNew();
			}
		}
		/// <summary>
		/// Each import step runs only for controls that were wired, and the creation-date title is
		/// applied last in every case.
		/// </summary>
		internal void Import(VirtualOrder vo)
		{
			if (_dtpStartTime != null)
			{
				ImportStartTime(vo);
			}
			if (_dtpSuspendTime != null)
			{
				ImportSuspendTime(vo);
			}
			if (_dtpEndTime != null)
			{
				ImportEndTime(vo);
			}
			if (_dtpEndDate != null)
			{
				ImportEndDayTime(vo);
			}
			if (_cmbMaxTimeSpan != null)
			{
				ImportMaxTimeSpan(vo);
			}
			UpdateStartTimeTitleOnLoad(vo);

		}
		/// <summary>
		/// With SuppressAutoFields, an automatic start and an until-end-of-day end are exported as
		/// MinValue; otherwise the picker values are exported. Suspend time is exported only when
		/// in use, and the maximum span only from an enabled combo box, otherwise the order's value
		/// is left as it was.
		/// </summary>
		internal void Export(VirtualOrder vo, ExportOptions options)
		{
			if (!AutoStartTime || (options & ExportOptions.SuppressAutoFields) == 0)
			{
				vo.StartTime = _dtpStartTime.Value;
			}
			else
			{
				vo.StartTime = DateTime.MinValue;
			}
			if (!IsUntilEndOfDay || (options & ExportOptions.SuppressAutoFields) == 0)
			{
				vo.Endtime = _dtpEndTime.Value;

			}
			else
			{
				vo.Endtime = DateTime.MinValue;
			}
			vo.EndDayTime = EndDayTime;

			if (UseSuspendTime)
			{
				vo.SuspendTime = _dtpSuspendTime.Value;
			}
			else
			{
				vo.SuspendTime = DateTime.MinValue;
			}
			if (_cmbMaxTimeSpan != null &&
				_cmbMaxTimeSpan.Enabled)
			{
				vo.MaxTimeSpan = TypdeMaxTimeSpan;
			}
		}
		/// <summary>
		/// Reassigning the property syncs the colours and end time with the box's initial state
		/// under the chosen inversion.
		/// </summary>
		internal void SetChkUntilEndOfDay(CheckBox chkUseEndOfDay, bool assignText, bool invert)
		{
			_chkUntilEndOfDay = chkUseEndOfDay;
			_chkUntilEndOfDayInvert = invert;
			_chkUntilEndOfDay.CheckedChanged += new EventHandler(chkUntilEndOfDay_CheckedChanged);

			IsUntilEndOfDay = IsUntilEndOfDay;
			if (assignText)
				_chkUntilEndOfDay.Text = Resources.UntilEndOfDay;
		}

		#endregion Events

		#region Validation

		/// <summary>
		/// The check runs only when the validator, both pickers, the start label (used as the
		/// message title) and a parent form that is not importing a basket are present; it requires
		/// the start time of day to be earlier than the end time of day.
		/// </summary>
		public void ValidateStartTime(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var cancel = false;
			if (!cancel && _validator != null
				&& _dtpStartTime != null && _dtpEndTime != null && _lblStartTime != null
				&& _utils != null && _utils.ParentFrmOrder != null && ! _utils.ParentFrmOrder.IsBasketImport)
			{
				cancel |= _validator.ValidateTime(_dtpStartTime, _dtpStartTime.Value.TimeOfDay, Validator.Compare.IsLess, _dtpEndTime.Value.TimeOfDay, _lblStartTime.Text);
			}
		}

		public void ValidateEndTime(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateEndTime(false);
		}
		/// <summary>
		/// Requires the end time of day to be later than the start. The title comes from the end
		/// label, then the until-end box, else "&lt;null&gt;". disableBlink suppresses blinking for
		/// programmatic checks and afterwards sets BlinkIfDifferentError.
		/// </summary>
		public void ValidateEndTime(bool disableBlink)
		{
			if (_errorProvider == null || _dtpStartTime == null || _dtpEndTime == null) return;

			var cancel = false;

			if (disableBlink)
			{
				_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			}
			string endTimeTitle;
			if (_lblEndTime != null)
			{
				endTimeTitle = _lblEndTime.Text;
			}
			else if (_chkUntilEndOfDay != null)
			{
				endTimeTitle = _chkUntilEndOfDay.Text;
			}
			else
			{
				endTimeTitle = "<null>";
			}
			if (     _validator != null && _utils != null && _utils.ParentFrmOrder != null && ! _utils.ParentFrmOrder.IsBasketImport)
				cancel = _validator.ValidateTime(_dtpEndTime, _dtpEndTime.Value.TimeOfDay, Validator.Compare.IsGreater, _dtpStartTime.Value.TimeOfDay, endTimeTitle);

			if (disableBlink)
			{
				_errorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
			}
		}

		#endregion Validation

		#region Dispose

		/// <summary>
		/// Stops and drops the timer; the handlers attached to the controls stay attached.
		/// </summary>
		public void Dispose()
		{
			if (_tmTimeUpdate != null)
			{
				_tmTimeUpdate.Enabled = false;
				_tmTimeUpdate = null;
			}
		}

		#endregion

		/// <summary>
		/// Reassigning AutoStartTime starts or stops the timer according to the current user option
		/// and refreshes the automatic value; the mode is then logged and the end time recomputed.
		/// </summary>
		public void Update()
		{
			var autoStartTime = this.AutoStartTime;
			this.AutoStartTime = autoStartTime;
			PrintAutoStartTime(autoStartTime);
            UpdateEndTime();
        }

		/// <summary>
		/// Runs under the lock once the form is shown, so reapplying values, validating and
		/// restyling the end date do not count as user edits.
		/// </summary>
		internal void InitAfterShown()
		{
			using (_selfUpdate.CreateLock())
			{
				ReApplyAll();
				ValidateStartTime(null, null);
				ValidateEndTime(null, null);
				if (_dtpEndDate != null)
					dtpEndDate_ValueChanged(null, null);
				UpdateEndTime();
				UpdateLblEndTime();
				if (_chkSuspendTime != null)
				{
					_chkSuspendTime.Text = Resources.SuspendTimeTitle;
				}
			}
		}
		/// <summary>
		/// The combo box is filled only while it has no items, and the first entry, "until end
		/// time", is selected.
		/// </summary>
		public void UpdateTimeSpan()
		{
			if (_cmbMaxTimeSpan != null && _cmbMaxTimeSpan.Items.Count == 0)
			{
				InitializeCmbTimeSpan();
				_cmbMaxTimeSpan.SelectedIndex = 0;
			}
		}
		/// <summary>
		/// Items are cleared before being added, and the text is emptied so that nothing is
		/// preselected.
		/// </summary>
		private void InitializeCmbTimeSpan()
		{
			_cmbMaxTimeSpan.Validating += new System.ComponentModel.CancelEventHandler(cmbMaxTimeSpan_Validating);
			_cmbMaxTimeSpan.SelectedIndexChanged += new EventHandler(cmbMaxTimeSpan_SelectedIndexChanged);
			_cmbMaxTimeSpan.Items.Clear();
			_cmbMaxTimeSpan.Items.Add(Resources.UntilEndTime);
			_cmbMaxTimeSpan.Items.Add(String.Format("1 {0}", Resources.Minute));
			_cmbMaxTimeSpan.Items.Add(String.Format("5 {0}", Resources.Minutes));
			_cmbMaxTimeSpan.Items.Add(String.Format("15 {0}", Resources.Minutes));
			_cmbMaxTimeSpan.Items.Add(String.Format("30 {0}", Resources.Minutes));
			_cmbMaxTimeSpan.Items.Add(String.Format("1 {0}", Resources.Hour));
			_cmbMaxTimeSpan.Items.Add(String.Format("1 {0} 30 {1}", Resources.Hour, Resources.Minutes));
			_cmbMaxTimeSpan.Items.Add(String.Format("2 {0}", Resources.Hours));
			_cmbMaxTimeSpan.Items.Add(String.Format("4 {0}", Resources.Hours));
			_cmbMaxTimeSpan.Items.Add(String.Format("6 {0}", Resources.Hours));
			_cmbMaxTimeSpan.Text = "";
		}
		private void chkStartTime_CheckedChanged(object sender, EventArgs e)
		{
			AutoStartTime = AutoStartTime;
		}
		/// <summary>
		/// Disposes the timer once the parent form is disposed. Bovespa and Bmf use their
		/// exchange-specific time source; other exchanges use the injected source or the default;
		/// with none, an error is logged and the tick is skipped. Before the trading-day start the
		/// clock is clamped unless StartTimeBeforeMarketOpen is set, e.g. 08:55 with a 10:00 start
		/// gives 10:00.
		/// </summary>
		private void tmTimeUpdate_Tick(object sender, EventArgs e)
		{
			if (_utils != null && _utils.ParentFrm.IsDisposed)
			{
				Dispose();
				return;
			}
			using (_selfUpdate.CreateLock())
			{
				var exchange = _exchange;
				var timeSource = exchange == Exchange.Bovespa || exchange == Exchange.Bmf ?
					_context.Get<ITimeSource>(exchange) :
					(_timeSource ?? _context.Get<ITimeSource>());
				if (timeSource == null)
				{
					Log.Error("No TimeSource found for Exchange={0}", _exchange);
					return;
				}
				var currentTime = timeSource.GetCurrentDateTime().TimeOfDay;

				if (currentTime < _startOfTradingDayTime && !StartTimeBeforeMarketOpen)
				{
					currentTime = _startOfTradingDayTime;
				}
				var startTime = _dtpStartTime.Value;
				var autoStartTime = AutoStartTime;
				if (autoStartTime)
				{
					// The picker is written only when hours, minutes or seconds differ, so
					// repeated ticks within one second leave it alone.
					if ((currentTime.Hours != startTime.Hour ||
						currentTime.Minutes != startTime.Minute ||
						currentTime.Seconds != startTime.Second))
					{
						Log.Trace("TimeUpdate[{2}] - Setting start time: {0} (StartOfDayTime={1})",
							currentTime, _startOfTradingDayTime, OwnerUniqueId);
						var value = _dtpStartTime;
						value.Value = DateTimePicker.MinimumDateTime.Add(currentTime);
						if (autoStartTime && _dtpStartTime.ShowCheckBox)
						{
							_dtpStartTime.Checked = false;
						}
					}
				}
				else
				{
					_dtpStartTime.Value = _dtpStartTime.Value;
				}
			}
		}
		/// <summary>
		/// Parsing is done for its side effect of setting or clearing the combo box error.
		/// </summary>
		private void cmbMaxTimeSpan_Validating(object sender, EventArgs e)
        {
            var maxTimeSpan = TypdeMaxTimeSpan;
        }
		private void cmbMaxTimeSpan_SelectedIndexChanged(object sender, EventArgs e)
		{
			Log.Info("TimeUpdate[{1}] - Usuário alterou o campo Horas Corridas para: '{0}'",
				_cmbMaxTimeSpan.Text, OwnerUniqueId);
		}
		private TimeSpan Min(TimeSpan a, TimeSpan b)
		{
			if (a < b)
				return a;
			return b;
		}
		private void ReApplyAll()
		{
			string maxTimeSpan = null;
			if (_cmbMaxTimeSpan != null)
			{
				maxTimeSpan = _cmbMaxTimeSpan.Text;
			}
			if (_cmbMaxTimeSpan != null)
			{
				_cmbMaxTimeSpan.Text = maxTimeSpan;
			}
		}

		/// <summary>
		/// Logs the mode together with the picker's current value.
		/// </summary>
		private void PrintAutoStartTime(bool value)
		{
			if (value)
			{
				Log.Info("TimeUpdate[{0}] - Hora inicial - Hora automática ativada '{1}'",
					OwnerUniqueId, _dtpStartTime.Value);
			}
			else
			{
				Log.Info("TimeUpdate[{0}] - Hora inicial - Hora automática desativada '{1}'",
					OwnerUniqueId, _dtpStartTime.Value);
			}
		}
		/// <summary>
		/// A picker without a visible check box is forced to Checked so that its value is always
		/// treated as set.
		/// </summary>
		private void CheckCorrectChecked(DateTimePicker dtp)
		{
			if (dtp.ShowCheckBox)
				return;
			dtp.Checked = true;
		}
	}
}
