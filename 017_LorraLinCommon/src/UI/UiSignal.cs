using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Common.UI
{
    /// <summary>
    /// Runs Callback on a control's UI thread after Signal is called from any thread. Signals
    /// that arrive before the callback has run collapse into one callback. A BeginInvoke that
    /// takes longer than BeginInvokeWarningTime/BeginInvokeErrorTime to reach the UI thread is
    /// reported through BeginInvokeDelayed.
    /// </summary>
    public class UiSignal
    {
        public static TimeSpan BeginInvokeWarningTime = TimeSpan.FromSeconds(2);
        public static TimeSpan BeginInvokeErrorTime = TimeSpan.FromSeconds(10);
        /// <summary>
        /// (signal, level, delay) for each slow BeginInvoke.
        /// </summary>
        public static event Deleg<object, LogLevel, TimeSpan> BeginInvokeDelayed;

        private readonly Control _control;
        private readonly string _name;
        protected readonly object _syncRoot = new object();
        /// <summary>
        /// Set from Signal until the callback is due to run.
        /// </summary>
        protected bool _pending;

        public event DelegVoid Callback;

        public UiSignal(Control control)
            : this(control, null)
        {
        }

        public UiSignal(Control control, string name)
        {
            _control = control;
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// While set, Signal does nothing.
        /// </summary>
        public bool IgnoreSignals { get; set; }

        public virtual void Signal()
        {
            if (IgnoreSignals)
                return;
            lock (_syncRoot)
            {
                if (_pending)
                    return;
                _pending = true;
            }
            InvokeOnControl(() =>
            {
                lock (_syncRoot)
                    _pending = false;
                RunCallback();
            });
        }

        /// <summary>
        /// Queues the callback even when a signal is already pending.
        /// </summary>
        public void ForceSignal()
        {
            if (IgnoreSignals)
                return;
            InvokeOnControl(RunCallback);
        }

        protected void RunCallback()
        {
            var callback = Callback;
            if (callback != null)
                callback();
        }

        /// <summary>
        /// Queues action on the control's thread; dropped when the control has no window.
        /// </summary>
        protected void InvokeOnControl(Action action)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                _control.BeginInvoke((MethodInvoker)delegate
                {
                    ReportDelay(sw.Elapsed);
                    action();
                });
            }
            catch (InvalidOperationException)
            {
                lock (_syncRoot)
                    _pending = false;
            }
        }

        private void ReportDelay(TimeSpan delay)
        {
            var handler = BeginInvokeDelayed;
            if (handler == null)
                return;
            if (delay >= BeginInvokeErrorTime)
                handler(this, LogLevel.Error, delay);
            else if (delay >= BeginInvokeWarningTime)
                handler(this, LogLevel.Warning, delay);
        }

        public override string ToString()
        {
            return _name ?? base.ToString();
        }
    }

    /// <summary>
    /// UiSignal paced by time (milliseconds): the callback runs SignalDelay after the signal and
    /// at least MinSignalInterval after the previous callback. With ResetTimerOnSignal each signal
    /// restarts the wait; with ManualReset the signal stays set after the callback until
    /// ManualResetSignal.
    /// </summary>
    public class TimerUiSignal : UiSignal
    {
        private readonly System.Threading.Timer _timer;
        private DateTime _lastCallback = DateTime.MinValue;

        public TimerUiSignal(Control control)
            : this(control, null)
        {
        }

        public TimerUiSignal(Control control, string name)
            : base(control, name)
        {
            _timer = new System.Threading.Timer(OnTimer);
        }

        public double MinSignalInterval { get; set; }
        public double SignalDelay { get; set; }
        public bool ResetTimerOnSignal { get; set; }
        public bool ManualReset { get; set; }

        public override void Signal()
        {
            if (IgnoreSignals)
                return;
            lock (_syncRoot)
            {
                if (_pending && !ResetTimerOnSignal)
                    return;
                _pending = true;
                double sinceLast = (DateTime.UtcNow - _lastCallback).TotalMilliseconds;
                double due = Math.Max(SignalDelay, MinSignalInterval - sinceLast);
                _timer.Change((long)Math.Max(0, due), Timeout.Infinite);
            }
        }

        /// <summary>
        /// Clears a ManualReset signal, so the next Signal schedules a callback again.
        /// </summary>
        public void ManualResetSignal()
        {
            lock (_syncRoot)
                _pending = false;
        }

        /// <summary>
        /// Drops a scheduled callback.
        /// </summary>
        public void ManualStopTimer()
        {
            lock (_syncRoot)
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                _pending = false;
            }
        }

        private void OnTimer(object state)
        {
            InvokeOnControl(() =>
            {
                lock (_syncRoot)
                {
                    if (!_pending)
                        return;
                    if (!ManualReset)
                        _pending = false;
                    _lastCallback = DateTime.UtcNow;
                }
                RunCallback();
            });
        }
    }
}
