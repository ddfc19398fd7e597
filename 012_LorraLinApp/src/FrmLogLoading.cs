/*
 * Shows a dialog with log-loading progress and lets the user set the simulation speed and a
 * speed-up-until time, and cancel, pause, resume or step the load. The loader callbacks
 * (OnProgressUpdated, OnFileStarted, OnFinished) only store the latest counters and times in
 * fields and call Signal on a TimerUiSignal. That signal's Callback is UpdateUi, which writes the
 * progress bar and labels. Init attaches a loader; without one, UpdateUi shows the values passed
 * to the progress handlers. The stopwatch is created in OnFileStarted and is then used by
 * UpdateUi, OnFinished and the pause and resume buttons, so a file start must come first.
 */
using System;
using System.Linq;
using System.Text;
using LorraLin.Logging;
using System.Windows.Forms;
using System.Threading;
using LorraLin.Common.Utils;
using System.Diagnostics;

namespace LorraLin.App
{
    public partial class FrmLogLoading : Form
    {
        #region Constructors and initialization

        /// <summary>
        /// Hooks the UI signal before anything can report progress. With no Step or Suspend
        /// handlers yet, UpdateSuspendButton leaves both pause and resume disabled.
        /// </summary>
        public FrmLogLoading()
        {
            InitializeComponent();
            _signal = new LorraLin.Common.UI.TimerUiSignal(this);
            _signal.MinSignalInterval = 300;
            _signal.Callback += UpdateUi;
            // Replaces the designer's value with today at midnight. Only the time of day is read
            // later, so the initial speed-up-until time is zero.
            dtpSpeedUpUntil.Value = DateTime.Today;
            UpdateSuspendButton();
        }

        /// <summary>
        /// Written with Interlocked.Exchange by the progress handler and read by UpdateUi, which
        /// clamps it to the range 0 to 1.
        /// </summary>
        double _progress;
        string _lastDesc;
        LorraLin.Common.UI.TimerUiSignal _signal;
        Stopwatch _stopwatch;
        ILogLoader _loader;

        // Event delegates storage
        Action<object> _stepEvent;
        Action<object> _cancelEvent;
        Action<object, bool> _suspendEvent;

        /// <summary>
        /// Custom accessors make each subscribe or unsubscribe recompute the buttons. A Step
        /// handler turns the pause button into an enabled step button whenever pausing is not
        /// available.
        /// </summary>
        public event Action<object> Step
        {
            add { _stepEvent += value; UpdateSuspendButton(); }
            remove { _stepEvent -= value; UpdateSuspendButton(); }
        }

        /// <summary>
        /// Subscribing here can enable the cancel button even when no loader is attached.
        /// </summary>
        public event Action<object> Cancel
        {
            add { _cancelEvent += value; UpdateCancelButton(); }
            remove { _cancelEvent -= value; UpdateCancelButton(); }
        }

        public event Action<object, bool> Suspend
        {
            add { _suspendEvent += value; UpdateSuspendButton(); }
            remove { _suspendEvent -= value; UpdateSuspendButton(); }
        }

        /// <summary>
        /// Setting "lines" makes the title read "Loaded lines". Until the setter runs, the
        /// designer's "Loaded items" text stays.
        /// </summary>
        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; lblNumLoadedItemsTitle.Text = "Loaded " + _itemName; }
        }

        /// <summary>
        /// Raised from nudSimulationSpeed_ValueChanged. This includes changes made through
        /// LoadSpeed or Init that alter the spin box value.
        /// </summary>
        public Action<object, double> LoadSpeedChanged;

        /// <summary>
        /// Goes through the NumericUpDown, whose range is 0.0001 to 100000 with four decimals. The
        /// control rejects values outside that range with an ArgumentOutOfRangeException.
        /// </summary>
        public double LoadSpeed
        {
            get => (double)nudTimeAccel.Value;
            set => nudTimeAccel.Value = (decimal)value;
        }

        /// <summary>
        /// Read only when no loader is attached. long.MinValue means unknown, and then the size
        /// label shows just the bytes read.
        /// </summary>
        public long TotalSize
        {
            get => _totalSize;
            set => _totalSize = value;
        }

        public Action<object, TimeSpan> SpeedLoadUntilChanged;

        /// <summary>
        /// The setter pins the time to today, so 8 hours becomes today at 08:00. If that changes
        /// the picker, dtpSpeedUpUntil_ValueChanged forwards it.
        /// </summary>
        public TimeSpan SpeedLoadUntil
        {
            get => dtpSpeedUpUntil.Value.TimeOfDay;
            set => dtpSpeedUpUntil.Value = DateTime.Today.Add(value);
        }

        /// <summary>
        /// Pushes the picker's time to the loader and copies the loader's acceleration into the
        /// spin box. Before any log time has arrived, the resulting ValueChanged leaves the
        /// loader's acceleration unchanged and only raises LoadSpeedChanged.
        /// </summary>
        public void Init(ILogLoader loader) 
        {
            _loader = loader;
            _loader.ProgressUpdated += OnProgressUpdated;
            _loader.Finished += OnFinished;
            _loader.FileStarted += OnFileStarted;
            _loader.SpeedLoadUntil = SpeedLoadUntil;
            nudTimeAccel.Value = (decimal)_loader.TimeAcceleration;
            _loader.AssignToFrm(this);
        }

        #endregion // Constructors and initialization

        #region Event handlers

        // From engine: progress updated
        public void OnProgressUpdated(object sender, LogLoaderProgressUpdatedArgs e)
        {
            // May run off the UI thread. It only records state and signals, so control updates
            // happen in UpdateUi.
            _lineNum = e.NumLoadedLines;
            _numBytes = e.NumBytesRead;

            // An empty description keeps the previous one, so the last-item label does not go
            // blank between messages.
            if (!string.IsNullOrEmpty(e.LastMsgDesc))
            {
                _lastDesc = e.LastMsgDesc;
            }

            System.Threading.Interlocked.Exchange(ref _progress, e.Progress);

            _logLastTime = e.Time;
            // The first real log time becomes the start point for the average speed. Events that
            // carry DateTime.MinValue do not set it.
            if (_logStartTime == DateTime.MinValue && e.Time != DateTime.MinValue)
            {
                _logStartTime = e.Time;
                _prevLogLastTime = e.Time;
            }

            _signal.Signal();
        }
        #endregion // Event handlers

        /// <summary>
        /// Progress update event handler.
        /// </summary>
        public void OnProgressUpdated (
            object sender, 
            double progress, 
            DateTime time, 
            int lineNum, 
            long numBytes,
            string desc)
        {
            // Packs the loose values into an args object so both overloads share one path.
            OnProgressUpdated(sender, new LogLoaderProgressUpdatedArgs(
                progress, 
                time, 
                lineNum, 
                numBytes, 
                desc,
                TimeSpan.MinValue,
                null));
        }

        /// <summary>
        /// Marshals to the UI thread with BeginInvoke. Stopping the stopwatch there freezes the
        /// elapsed time used by the speed average.
        /// </summary>
        public void OnFinished(object sender)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new Deleg<object>(OnFinished), sender);
            else
            {              
                _stopwatch.Stop();
                this.Text += " - Finished";
            }
        }

        /// <summary>
        /// Starts a fresh stopwatch for each file. With several files, UpdateUi shows the index
        /// one-based.
        /// </summary>
        public void OnFileStarted (object sender, int fileIndex, int numFiles)
        {
            _fileIndex = fileIndex;
            _numFiles = numFiles;
            _stopwatch = Stopwatch.StartNew();
        }

        /// <summary>
        /// Recomputes the buttons at first display, because Init sets the loader without updating
        /// the cancel button.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            UpdateCancelButton();
            UpdateSuspendButton();
        }

        /// <summary>
        /// Detaches the progress and finish handlers so the loader stops calling into the closed
        /// form.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (_loader != null)
            {
                _loader.ProgressUpdated -= OnProgressUpdated;
                _loader.Finished -= OnFinished;
            }
        }


        // Estimated recent speed.
        double _recentAvgSpeed = double.NaN;
        TimeSpan _prevUpdateUiTicks = TimeSpan.Zero;
        /// <summary>
        /// These MinValue defaults mean "not yet reported". For example, _totalSize left at
        /// long.MinValue makes the size label omit a total.
        /// </summary>
        DateTime _logLastTime = DateTime.MinValue;
        DateTime _prevLogLastTime = DateTime.MinValue;
        DateTime _logStartTime = DateTime.MinValue;
        string _itemName = "items";
        int _lineNum = int.MinValue;
        int _fileIndex = int.MinValue;
        int _numFiles = int.MinValue;
        long _numBytes = long.MinValue;
        long _totalSize = long.MinValue;
        bool _isSuspended = false;

        void UpdateUi()
        {

            // Rough progress update.
            double progress = Math.Min(1, Math.Max(0, _progress));
            // With a maximum of 1000, a progress of 0.4567 gives round(456.7) = 457.
            progressBar.Value = (int)Math.Round(progress * progressBar.Maximum);

            // Update log time
            string logTime = _logLastTime.ToString("HH:mm:ss.fff");
            // A UTC time is shown with its local equivalent and a local time with its GMT
            // equivalent. An unspecified kind is shown without conversion.
            switch (_logLastTime.Kind)
            {
                case DateTimeKind.Utc:
                    logTime += " (GMT)";
                    logTime += " - " + _logLastTime.ToLocalTime().ToString("HH:mm:ss.fff") + " (local)";
                    break;

                case DateTimeKind.Local:
                    logTime += " (local)";
                    logTime += " - " + _logLastTime.ToUniversalTime().ToString("HH:mm:ss.fff") + " (GMT)";
                    break;

                case DateTimeKind.Unspecified:
                    logTime += " (GMT or local not specified)";
                    break;
            }
            lblLoadedTime.Text = logTime;

            int numLoadedItems;
            // With a loader, the counts and sizes come from its properties; otherwise they come
            // from the fields set by the progress handlers.
            if (_loader != null)
            {
                numLoadedItems = _loader.NumLoadedItems;
                lblLastData.Text = _loader.LastData;
                lblLoadedSize.Text = _loader.ReadSize.ToString("N0") + " / " + _loader.TotalSize.ToString("N0");
            }
            else
            {
                if (_totalSize != long.MinValue)
                    lblLoadedSize.Text = _numBytes.ToString("N0") + " / " + _totalSize.ToString("N0");
                else
                    lblLoadedSize.Text = _numBytes.ToString("N0");
                numLoadedItems = _lineNum;
                lblLastData.Text = _lastDesc;
            }

            string numLoadedItemsS = numLoadedItems.ToString("N0");
            lblNumLoadedItems.Text = numLoadedItemsS;

            // Update speed if the log time has advanced.
            if (_logLastTime > _prevLogLastTime)
            {
                TimeSpan curUpdateTime = _stopwatch.Elapsed;
                if (curUpdateTime != _prevUpdateUiTicks)
                {
                    StringBuilder sb = new StringBuilder(8);
                    // Uses the overall average from CalcAvgTotalSpeed. For example, 3600 log
                    // seconds over 60 wall seconds shows "60.0x", and a NaN average clears the
                    // label.
                    double avgSpeed = CalcAvgTotalSpeed();
                    if (!double.IsNaN(avgSpeed))
                    {
                        sb.Append(avgSpeed.ToString("N1"));
                        sb.Append("x");
                    }
                    lblSpeed.Text = sb.ToString();
                }
            }

            // This runs after the size text has been rebuilt above, so the suffix is appended once
            // per refresh. File index 0 of 3 appends " (file 1/3)".
            if (_numFiles > 1)
                lblLoadedSize.Text += string.Format(" (file {0}/{1})", _fileIndex + 1, _numFiles);

            if (_logLastTime != DateTime.MinValue)
                UpdateTimeAcceleration();
        }


        #region Button event handlers

        /// <summary>
        /// Cancellation goes only through the loader's Cancel flag, so without a loader the button
        /// does nothing.
        /// </summary>
        void btnCancel_Click(object sender, EventArgs e)
        {
            if (_loader != null)
                _loader.Cancel = true;
        }


        #endregion


        private void nudSimulationSpeed_ValueChanged(object sender, EventArgs e)
        {
            UpdateTimeAcceleration();
            LoadSpeedChanged?.Invoke(this, (double)nudTimeAccel.Value);
        }

        private void dtpSpeedUpUntil_ValueChanged(object sender, EventArgs e)
        {
            // Only the time of day is forwarded; the picker's date part is ignored.
            TimeSpan t = dtpSpeedUpUntil.Value.TimeOfDay;
            if (_loader != null)
                _loader.SpeedLoadUntil = t;
            SpeedLoadUntilChanged?.Invoke(this, t);
        }

        /// <summary>
        /// When called off the UI thread after the handle exists, it re-posts itself with
        /// BeginInvoke. The spin box value reaches the loader only once a log time is known.
        /// </summary>
        void UpdateTimeAcceleration()
        {
            if (InvokeRequired && this.Created)
            {
                BeginInvoke(new DelegVoid(UpdateTimeAcceleration));
                return;
            }
            if (_logLastTime == DateTime.MinValue)
                return;
            if (_loader != null)
                _loader.TimeAcceleration = (double)nudTimeAccel.Value;
        }

        double CalculateExponencialSpeed(TimeSpan time)
        {
            long logTimeDiffTicks = (_logLastTime.TimeOfDay - _prevLogLastTime.TimeOfDay).Ticks;

            // Discard measurements of time advance bigger than five seconds
            if (logTimeDiffTicks > 5 * 1000 * 1000 * 10)
                return _recentAvgSpeed;

            double ratio = (double)logTimeDiffTicks / (time - _prevUpdateUiTicks).Ticks;
            if (double.IsNaN(_recentAvgSpeed))
                return ratio;

            // Exponential moving average
            double numSamples = NumSamples(time);
            double exponentialK = 2.0 / (numSamples + 1);
            return ratio * exponentialK + _recentAvgSpeed * (1 - exponentialK);
        }

        double NumSamples(TimeSpan time)
        {
            long t = time.Ticks < 60L * 1000 * 1000 * 10 ?
                (long)time.Ticks :
                60L * 1000 * 1000 * 10;
            return (double)t / (time - _prevUpdateUiTicks).Ticks;
        }

        /// <summary>
        /// Divides the log time covered since the first progress event by the stopwatch seconds.
        /// For example, 120 log seconds in 4 wall seconds gives 30. Below 1e-5 seconds it returns
        /// NaN, so the speed label shows nothing.
        /// </summary>
        double CalcAvgTotalSpeed()
        {
            double avg = double.NaN;
            TimeSpan elapsedTicks = _stopwatch.Elapsed;
            double seconds = elapsedTicks.TotalSeconds;
            // The full date and time are compared, so logs that run past midnight stay positive.
            double logTimeElapsed = (_logLastTime - _logStartTime).TotalSeconds;
            if (seconds > 1e-5)
                avg = logTimeElapsed / seconds;
            return avg;
        }

        private void UpdateCancelButton()
        {
            // Enabled when a loader exists or at least one Cancel handler is subscribed.
            btnCancel.Enabled = _loader != null || (_cancelEvent != null && _cancelEvent.GetInvocationList().Length > 0);
        }

        private void UpdateSuspendButton()
        {
            // Suspend handlers while running give an enabled pause button, and while suspended an
            // enabled resume button. A step button replaces pause when pausing is unavailable and
            // Step handlers exist; otherwise pause is disabled.
            bool suspendable = _suspendEvent != null && _suspendEvent.GetInvocationList().Length > 0;
            bool steppable = (_stepEvent != null && _stepEvent.GetInvocationList().Length > 0);

            btnResume.Enabled = suspendable && _isSuspended;
            bool pausable = suspendable && !_isSuspended;
            
            if (!pausable && steppable)
            {
                btnPause.Enabled = true;
                btnPause.Image = Properties.Resources.step_button;
                return;
            }

            btnPause.Enabled = pausable;
            btnPause.Image = Properties.Resources.pause_button;
        }

        /// <summary>
        /// Restarting the stopwatch means the paused interval is left out of the average speed.
        /// </summary>
        private void btnResume_Click(object sender, EventArgs e)
        {
            _suspendEvent?.Invoke(this, false);
            _isSuspended = false;
            _stopwatch.Start();
            UpdateSuspendButton();
        }

        /// <summary>
        /// The first click while running suspends; later clicks while suspended raise Step. Either
        /// way the stopwatch stops, so time spent paused or stepping does not lower the average
        /// speed.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if(!_isSuspended)
            {
                _suspendEvent?.Invoke(this, true);
                _isSuspended = true;
            }
            else
            {
                _stepEvent?.Invoke(this);
            }

            _stopwatch.Stop();
            UpdateSuspendButton();
        }
    }
}
