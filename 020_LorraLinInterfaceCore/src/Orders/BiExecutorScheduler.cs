/*
 * Keeps BI order executors that must run after a delay and fires them from a single timer armed at
 * the earliest due time. Add records each executor with its due time and marks its order as
 * pending in _scheduledOrders. When the timer fires, OnSchedule takes out every due entry, stamps
 * its order with the run time, re-arms the timer for the rest and then calls each executor outside
 * the Lock() scope. Setting Active to false disarms the timer and freezes "now" at that moment;
 * setting it back shifts every due time by the paused span, so remaining delays are kept. A lost
 * robot connection pauses the scheduler, and ExecutorsUpdated tells listeners after each change.
 */
using System;
using System.Collections.Generic;
using EFMsgs;
using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders
{
    /// <summary>
    /// This object store quickorder strategies
    /// </summary>
    internal class BiExecutorScheduler
    {
        /// <summary>
        /// Subscribes to the robot client's connection loss; the removal first drops an earlier
        /// subscription of this instance's handler, if any, so it is attached once.
        /// </summary>
        public BiExecutorScheduler()
        {
            ClientManager.RobotClient.ConnectionLost -= OnConnectionLost;
            ClientManager.RobotClient.ConnectionLost += OnConnectionLost;
        }

        /// <summary>
        /// Raised with this scheduler as argument after Add, CancelSchedule, OnSchedule and a lost
        /// connection, each time after the Lock() scope has been left.
        /// </summary>
        public event Action<object> ExecutorsUpdated;
       
        /// <summary>
        /// One pending run: the executor to call, the order to pass to it and the UTC time it
        /// becomes due.
        /// </summary>
        internal class ScheduleData
        {
            internal DateTime ExecuteAt;
            internal IBiOrderExecutor Executor;
            internal IUiOrder Order;
        }

        /// <summary>
        /// The one timer currently armed; null while inactive or when nothing is left pending after
        /// a run.
        /// </summary>
        LorraLin.Common.Utils.Scheduler.IEvent _event;
        readonly List<ScheduleData> _scheduledExecutors = new List<ScheduleData>();
        /// <summary>
        ///   DateTime.MaxValue while the order waits to execute, the time of execution once it ran.
        /// </summary>
        readonly Dictionary<string, DateTime> _scheduledOrders = new Dictionary<string, DateTime>();
        /// <summary>
        /// DateTime.MinValue while active; otherwise the UTC moment of deactivation, which Add and
        /// GetCount use as a frozen "now".
        /// </summary>
        DateTime _inactivateTime = DateTime.MinValue;
        /// <summary>
        /// Returns the live list itself, so callers see the scheduler's own entries.
        /// </summary>
        internal List<ScheduleData> ScheduledExecutors { get  { return _scheduledExecutors; }}

        public bool Active
        {
            get { return _inactivateTime == DateTime.MinValue; }
            set {
                using (_scheduledExecutors.Lock())
                {
                    if (value)
                    {
                        // Setting true on an already active scheduler changes nothing.
                        if (_inactivateTime == DateTime.MinValue) { return; }
                        //if scheduler is active we need to fix scheduled executors base on inactive time
                        var now = DateTime.UtcNow;
                        var nextMaxExecutionTime = DateTime.MaxValue;
                        // The paused span is added to every entry: paused at 10:00:00 and resumed
                        // at 10:05:00, an entry due at 10:02:00 moves to 10:07:00.
                        var scheduleBias = now.Subtract(_inactivateTime);
                        foreach (var scheduledExecutor in _scheduledExecutors)
                        {
                            var newScheduleTime = scheduledExecutor.ExecuteAt.Add(scheduleBias);
                            scheduledExecutor.ExecuteAt = newScheduleTime;
                            // Keeps the smallest shifted time; with an empty list it stays
                            // DateTime.MaxValue and the timer is armed at that value.
                            var localDiff = newScheduleTime.Subtract(nextMaxExecutionTime);
                            if (localDiff.Ticks<0)
                            {
                                nextMaxExecutionTime = newScheduleTime;
                            }
                        }
                        _inactivateTime = DateTime.MinValue;
                        _event = Utils.Scheduler.AtDateTime(nextMaxExecutionTime, OnSchedule, null);

                    }
                    else
                    {
                        // Freezes the clock and disarms the timer; entries stay in the list until
                        // reactivation.
                        _inactivateTime = DateTime.UtcNow;
                        var evt = _event;
                        if (evt != null)
                        {
                            Utils.Scheduler.Remove(evt);
                            _event = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add an executor to be executed at a datetime
        /// </summary>
        /// <param name="executor"></param>
        /// <param name="order"></param>
        /// <param name="span"></param>
        public void Add( IBiOrderExecutor executor, IUiOrder order, TimeSpan span)
        {
            var active = Active;
            // While inactive the delay counts from the deactivation moment so the later shift
            // keeps it relative: paused at 10:00, added at 10:04 with 30 s gives 10:00:30, and
            // resuming at 10:05 moves it to 10:05:30.
            var startTime = active?DateTime.UtcNow:_inactivateTime;
            var executeAt = startTime.Add(span);
            var data = new ScheduleData{ Executor=executor, Order=order, ExecuteAt=executeAt};
            using (_scheduledExecutors.Lock())
            {
                _scheduledExecutors.Add(data);
                // Marks the order pending; a second Add for the same order overwrites this mark
                // while both list entries remain.
                _scheduledOrders[order.OrderID] = DateTime.MaxValue;
            }
            var action = ExecutorsUpdated;
            if (action != null) { action(this); }
           
            var evt = _event;
            string scheduleExplanation;
            if (evt != null)
            {
                // An armed timer due no later than the new entry already covers it, so it is kept
                // and the method returns before logging.
                if (executeAt >= evt.DateTime)
                {
                    scheduleExplanation = "Prev schedule kept";
                    return;
                }
                else
                {
                    Utils.Scheduler.Remove(evt);
                    scheduleExplanation = active
                                ? "Reescheduled at: " + executeAt.ToString()
                                : "Sscheduled cancelled";
                }
            }
            else
            {
                scheduleExplanation = active
                            ? "Scheduled at: " + executeAt.ToString()
                            : "Not scheduled";

            }

            // While inactive no timer is armed here; reactivation arms one.
            if (active)
            {
                _event = Utils.Scheduler.AtDateTime(executeAt, OnSchedule, null);
            }
            Log.Trace("BI Auto Exec - Executor for #{0} pending ({1}): {2}", order.OrderID, scheduleExplanation, executor);

        }

        /// <summary>
        /// TSpan to the proper execution
        /// </summary>
        /// <param name="nextToExec">Amount of oders to exec at next datetime</param>
        /// <param name="nextExecTime">Span to next exec datetime</param>
        /// <param name="othersToExec">Amount of oders to exec after that</param>
        /// <param name="lastExecTime"></param>
        public void GetCount(out int nextToExec, out TimeSpan nextExecTime, out int othersToExec, out TimeSpan lastExecTime)
        {
            // With an empty list both counts stay 0 and both spans stay TimeSpan.MaxValue.
            nextToExec = othersToExec = 0;
            nextExecTime = TimeSpan.MaxValue;
            lastExecTime = TimeSpan.MaxValue;
            var active = Active;
            {
                var now = active?DateTime.UtcNow:_inactivateTime;
                using (_scheduledExecutors.Lock())
                {
                    foreach (var item in _scheduledExecutors)
                    {
                        var localSpanToExec = item.ExecuteAt.Subtract(now);
                        if (localSpanToExec < nextExecTime)
                        {
                            nextExecTime = localSpanToExec;
                        }
                    }
                    foreach (var item in _scheduledExecutors)
                    {
                        var localSpanToExec = item.ExecuteAt.Subtract(now);
                        // Entries due within one second (10,000,000 ticks) of the earliest count
                        // as next: spans of 5.0 s, 5.6 s and 9 s give nextToExec 2, othersToExec 1
                        // and lastExecTime 9 s, the nearest of the others.
                        if (localSpanToExec.Subtract(nextExecTime).Ticks<10000000)
                        {
                            nextToExec += 1;
                        }
                        else
                        {
                            othersToExec += 1;
                            if (localSpanToExec < lastExecTime)
                            {
                                lastExecTime = localSpanToExec;
                            }
                        }

                    }
                }
                // An entry already past due while active is run at once by calling OnSchedule on
                // this thread, after the Lock() scope is left.
                if (active && nextExecTime.Ticks<0)
                {
                    OnSchedule(this, null);
                }
            }
        }

        /// <summary>
        /// Returns true if a given UiBiOrder is waiting to execute, or if it recently was executed
        /// This function is used by Show Orders Dlg to avoid List Changed while operator is double clicking.
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        internal bool IsScheduledOrWasRecently(IUiOrder order)
        {
            using (_scheduledExecutors.Lock())
            {
                DateTime execTime;
                if (!_scheduledOrders.TryGetValue(order.OrderID, out execTime)) { return false; }
                // A pending order holds DateTime.MaxValue, so the difference is negative and
                // counts as recent; an executed order stays true for 30 seconds after it ran and
                // is then dropped from the map.
                if (DateTime.UtcNow.Subtract(execTime).Ticks <  30 * TimeSpan.TicksPerSecond) { return true; }
                _scheduledOrders.Remove(order.OrderID);
                return false;
            }
        }

        /// <summary>
        /// returns true if the order with the specified ID is waiting to execute
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        internal bool IsScheduled(IUiOrder order)
        {
            using (_scheduledExecutors.Lock())
            {
                DateTime execTime;
                if (!_scheduledOrders.TryGetValue(order.OrderID, out execTime)) { return false; }
                if (execTime == DateTime.MaxValue) { return true; }
                // Executed within the last 30 seconds: not pending, but the entry is kept for
                // IsScheduledOrWasRecently.
                if (DateTime.UtcNow.Subtract(execTime).Ticks < 30 * TimeSpan.TicksPerSecond) { return false; }
                // Older executed entries are removed only while active; while inactive they are
                // kept.
                if (Active)
                {
                    _scheduledOrders.Remove(order.OrderID);
                }
                return false;
            }
        }

        /// <summary>
        /// Cancels all schedules where its order.OrderID matches
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        internal bool CancelSchedule (IUiOrder order) 
        {
            using (_scheduledExecutors.Lock())
            {
                // An order absent from the map returns false without raising ExecutorsUpdated; an
                // entry kept only as recently executed is removed and true is returned even if no
                // list entry matches.
                if (!_scheduledOrders.Remove(order.OrderID)) { return false; }
                // Walks backwards so RemoveAt does not shift entries not yet visited.
                for (var i = _scheduledExecutors.Count - 1; i >= 0; i-- )
                {
                    var item = _scheduledExecutors[i];
                    if (item.Order.OrderID == order.OrderID)
                    {
                        _scheduledExecutors.RemoveAt(i);
                        Log.Trace("BI Auto Exec - Schedule removed for #{0}", order.OrderID);
                    }
                }
            }
            // The armed timer is left as is; when it fires with nothing due, OnSchedule re-arms it
            // at the earliest remaining entry.
            var action = ExecutorsUpdated;
            if (action != null) { action(this); }
            return true;
        }

        /// <summary>
        /// Returns the schedule for a given order or null, in case it is not scheduled
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        internal ScheduleData GetSchedule(IUiOrder order)
        {
            using (_scheduledExecutors.Lock())
            {
                // Returns only the first matching entry; further entries for the same order are
                // not reported.
                foreach (var item in _scheduledExecutors)
                {
                    if (item.Order.OrderID == order.OrderID)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        private void OnSchedule(object sender, object userData)
        {
            var now = DateTime.UtcNow;
            var toExec = new List<ScheduleData>(1);
            int prevCount;
            using (_scheduledExecutors.Lock())
            {
                prevCount = _scheduledExecutors.Count;
                foreach (var item in _scheduledExecutors)
                {
                    // Takes every entry due at or before now and stamps its order with the run
                    // time, which IsScheduled and IsScheduledOrWasRecently read.
                    if (item.ExecuteAt <= now)
                    {
                        toExec.Add(item);
                        _scheduledOrders[item.Order.OrderID] = DateTime.UtcNow;
                    }
                }
                // Removed in a second pass because the list can't change while it is being
                // enumerated.
                foreach (var item in toExec)
                {
                    _scheduledExecutors.Remove(item);
                }

                // While active, one timer is armed at the earliest remaining ExecuteAt.
                var evt = _event;
                if (evt != null)
                {
                    Utils.Scheduler.Remove(evt);
                }
                _event = null;
                // Nothing is re-armed while inactive; setting Active to true arms the timer again.
                if (Active && _scheduledExecutors.Count > 0)
                {
                    var nextExecuteAt = DateTime.MaxValue;
                    foreach (var item in _scheduledExecutors)
                    {
                        if (item.ExecuteAt < nextExecuteAt) { nextExecuteAt = item.ExecuteAt; }
                    }
                    _event = Utils.Scheduler.AtDateTime(nextExecuteAt, OnSchedule, null);
                }
               
            }
            Log.Trace("BI Auto Exec - OnSchedule - Executing {0} / {1}", toExec.Count, prevCount);
            {

                var action = ExecutorsUpdated;
                if (action != null) { action(this); }

                // Executors run after the Lock() scope ends, so one that calls back into Add or
                // CancelSchedule does not do so inside it; a non-empty string from Execute is
                // logged as an error and the remaining executors still run.
                foreach (var item in toExec)
                {
                    var desc = item.Executor.Execute(item.Order);
                    if (!string.IsNullOrEmpty(desc))
                    {
                        Log.Error("BI Auto Exec - " + Properties.Resources.Error + "(" + Properties.Resources.BiOrder + " #" + item.Order.OrderID + "): " + desc);
                    }
                }
            }
        }

        /// <summary>
        /// connection to server lost, deactivate executor so scheduled execution won't happen automatically
        /// </summary>
        private void OnConnectionLost()
        {
            // Deactivates only when entries are pending, freezing their remaining delays at the
            // loss time until Active is set again; listeners are told either way.
            if (ScheduledExecutors.Count > 0)
            {
                Active = false;  
            }
            var action = ExecutorsUpdated;
            if (action != null) { action(this); }
        }

    }
}
