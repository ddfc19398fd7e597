/*
 * Holds the process-wide product and application names, their versions and the pending exit reason
 * in static fields, with helpers to name threads, stop threads within a time budget and end the
 * process with a code. Startup code fills the fields, for example TecFin.SetProductInfo for the
 * product ones, and GetFullAppName reads them.
 */
using System;
using System.Threading;
using System.Diagnostics;


using ZenraVan;
using System.Linq;

namespace IxnoZa.Util
{
    public static class Program
    {
        #region ENUMs

        /// <summary>
        /// Exit uses these values as the process exit code: Success 0, UnknownFailure 1,
        /// StartupError 2, ConfigFileError 3, ShutdownError 4.
        /// </summary>
        public enum ExitReasons
        {
            Success = 0,
            UnknownFailure,
            StartupError,
            ConfigFileError,
            ShutdownError
        }

        #endregion
        #region PROPERTIES

        public static ExitReasons ExitReason
        {
            get { return exitReason; }
            set { exitReason = value; }
        }

        public static string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }

        public static string ProductVersion
        {
            get { return productVersion; }
            set { productVersion = value; }
        }

        public static string AppName
        {
            get { return appName; }
            set { appName = value; }
        }

        public static string AppVersion
        {
            get { return appVersion; }
            set { appVersion = value; }
        }

        #endregion
        #region Methods
        #region public

        /// <summary>
        /// A thread can be named only once, so an already named thread keeps its name and any
        /// failure is swallowed. The hash code suffix keeps threads with the same name apart.
        /// </summary>
        public static void SetThreadName(string threadName)
        {
            try
            {
                if (Thread.CurrentThread.Name == null)
                {
                    Thread.CurrentThread.Name = threadName + " (" + Thread.CurrentThread.GetHashCode() + ")";
                }
            }
            catch { }
        }

        /// <summary>
        /// Waits up to timeoutMilliseconds for the thread, aborts it if it is still running, and
        /// returns the time left, never below 0. With 5000 and a join that takes 1200, it returns
        /// 3800, which can be passed to the next call to share one budget. A null thread gives back
        /// the whole timeout.
        /// </summary>
        public static int KillThread(Thread thread, int timeoutMilliseconds)
        {
            if (thread == null)
            {
                return timeoutMilliseconds;
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();
            if (!thread.Join(timeoutMilliseconds))
            {
                thread.Abort();
            }
            sw.Stop();
            int r = timeoutMilliseconds - (int)sw.ElapsedMilliseconds;
            if (r < 0)
            {
                r = 0;
            }
            return r;
        }

        public static void Exit(ExitReasons reason)
        {
            Environment.Exit((int)reason);
        }

        /// <summary>
        /// Exits with the reason stored in ExitReason, which is Success unless it was set.
        /// </summary>
        public static void Exit()
        {
            Exit(exitReason);
        }

        /// <summary>
        /// With useVersion, productVersion "2", appVersion "5", revision 1234 and
        /// LocalModificationsFound true, the result is "&lt;app&gt; - &lt;product&gt;
        /// (v2.5.1234L)". When that flag is false the "L" is left out.
        /// </summary>
        public static string GetFullAppName(bool useVersion)
        {
            string fullName = appName + " - " + productName;
            if (useVersion)
            {
                fullName = fullName + " (v" + productVersion + "." + appVersion +
                    "." + Revision.RepositoryRevision + (Revision.LocalModificationsFound ? "L)" : ")");
            }
            return fullName;
        }
        #endregion
        #region protected
        #endregion
        #region private
        #endregion
        #endregion
        #region Private data

        private static ExitReasons exitReason = ExitReasons.Success;
        private static string productName = "";
        private static string productVersion = "";
        private static string appName = "";
        private static string appVersion = "";
        #endregion
    }
}
