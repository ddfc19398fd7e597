/*
 * Calls a callback once a day at a fixed local time of day. Run computes the delay to the next
 * occurrence and starts a repeating System.Timers.Timer. Each Elapsed event first sets the delay
 * to the following day's occurrence and then calls the callback, which runs on a thread-pool
 * thread.
 */
using System;
using System.Timers;

namespace IxnoZa.Util {
    public class DailyTimer {
        public delegate void ResetCallbackDelegate();

        private int triggerHour;
        private int triggerMinute;
        private int triggerSecond;
        private ResetCallbackDelegate callback;
        private Timer timer;

        public DailyTimer(int hour, int minute, int second, ResetCallbackDelegate callback) {
            this.triggerHour = hour;
            this.triggerMinute = minute;
            this.triggerSecond = second;
            this.callback = callback;

            this.timer = new Timer();
            this.timer.AutoReset = true;
            this.timer.Elapsed += new ElapsedEventHandler(this.timerElapsed);
            this.timer.Stop();
        }

        /// <summary>
        /// Only the time-of-day parts are kept, so a TimeSpan of 1.02:00:00 schedules 02:00.
        /// </summary>
        public DailyTimer(TimeSpan time, ResetCallbackDelegate callback) : this(time.Hours, time.Minutes, time.Seconds, callback) { }

        ///<summary>
        ///Ativa o temporizador para a chamada do método associado à hora especificada.
        ///</summary>
        public void Run() {
            this.SetTimerInterval();
            this.timer.Start();
        }

        ///<summary>
        ///Desativa o temporizador fortemente vinculado à hora especificada.
        ///</summary>
        public void Stop() {
            this.timer.Stop();
        }

        private void SetTimerInterval() {
            DateTime scheduleTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, triggerHour, triggerMinute, triggerSecond);
            // A trigger time equal to or before now moves to tomorrow, so at 23:00 with a 06:00
            // trigger the interval is seven hours.
            if (scheduleTime <= DateTime.Now)
                scheduleTime = scheduleTime.AddDays(1);

            this.timer.Interval = scheduleTime.Subtract(DateTime.Now).TotalMilliseconds;
        }

        private void timerElapsed(object sender, EventArgs e) {
            SetTimerInterval();
            this.callback.Invoke();
        }
    }
}
