using System;

using System.Timers;

using System.Threading;

namespace IxnoZa.Util
{
    /// <summary>
    /// Controls the behavior of the system regarding the 
    /// working day variation: during the day the behavior is different than outside
    /// temporal interval. 
    /// </summary>
    public class DayIntervalHandler
    {
        /// <summary>
        /// Default polling interval in milliseconds, used by the four-argument constructor.
        /// </summary>
        const int DefaultVerificationDelay = 1000; 

        public delegate void CallbackDelegate();
        /// <summary>
        /// Inicio de horario com funcionamento.         
        /// </summary>
        TimeSpan startTime;
        /// <summary>
        /// Final do horario de funcionamento.           
        /// </summary>
        TimeSpan endTime;

        CallbackDelegate innerCallback; 
        CallbackDelegate outerCallback;

        /// <summary>
        /// Thread that verifies if it is time to go in or out of the day functioning scope          
        /// </summary>
        Thread timeVerificationThread;
        int timeVerificationDelay;
        /// <summary>
        /// Rejecting begin &gt; end means the interval cannot wrap past midnight; a night shift
        /// must be expressed from the outer callback's point of view. The thread is created here
        /// but not started, and a Thread can be started only once, so each instance supports a
        /// single Start.
        /// </summary>
        public DayIntervalHandler(System.TimeSpan innerBeginTime, System.TimeSpan innerEndTime, 
            CallbackDelegate innerMethod, CallbackDelegate outerMethod, int verificationDelay)
        {

            if (innerBeginTime > innerEndTime)
            {
                throw new Exception("Could not create a DayIntervalHandler object: begin time is later than end time.");
            }

            startTime = innerBeginTime;
            endTime = innerEndTime;

            innerCallback = innerMethod;
            outerCallback = outerMethod;
            timeVerificationDelay = verificationDelay;

            // Run is the thread body; it loops until Stop interrupts it.
            timeVerificationThread = new Thread(this.Run);

        }
        public DayIntervalHandler(System.TimeSpan innerBeginTime, System.TimeSpan innerEndTime,
            CallbackDelegate innerMethod, CallbackDelegate outerMethod)
            : this(innerBeginTime, innerEndTime, innerMethod, outerMethod, DefaultVerificationDelay)
        { }

        public void Start()
        {
            // Calling Start a second time throws ThreadStateException, because the same thread
            // object is reused.
            timeVerificationThread.Start();
        }

        public void Stop()
        {
            // Interrupt takes effect when the thread blocks in Thread.Sleep, so Stop can wait up
            // to one polling interval, plus the time of a callback still running.
            timeVerificationThread.Interrupt();
                            
        }

        /// <summary>
        /// Periodically checks if the system is inside the working hours interval and 
        /// invokes the corresponding callback.
        /// </summary> 
        private void Run()
        {
            try
            {
                // One of the two callbacks is invoked on every pass, not only when the time
                // crosses a boundary, so each callback must tolerate repeated calls. Both
                // endpoints count as inside the interval.
                while (true)
                {
                    // Checks for functioning schedule         
                    if (DateTime.Now.TimeOfDay < startTime || DateTime.Now.TimeOfDay > endTime)
                    {
                        // Invokes previously configured behaviour for the outer functioning schedule
                        outerCallback.Invoke();
                    }
                    else
                    {
                        // Invokes previously configured behaviour for the inner functioning schedule
                        innerCallback.Invoke();
                    }
                                                    
                    // The delay is applied after the callback, so the real period is the callback
                    // duration plus timeVerificationDelay.
                    Thread.Sleep(timeVerificationDelay);
                }
            }
            catch (ThreadInterruptedException)
            {
            }
        }
             
    }
}
