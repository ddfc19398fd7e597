/*
 * Hands out IDisposable lock handles so callers can release monitors with a using block, and keeps
 * a per-thread set of held lock objects in _activeLocks, a dictionary that also serves as its own
 * lock. Every lock method enters through EnterMonitor, which always throws
 * InvalidOperationException. Lock and LockInternal catch that and fall back to a plain
 * Monitor.Enter, while LockMulti and LockEnumerable swallow it and record no object. Release runs
 * through LockRef.Dispose and ExitMonitor, which exits each monitor and removes it from the
 * current thread's set.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Diagnostics;

namespace LorraLin.Common.Utils
{
    public static class DebugLock
    {
        public static event Deleg<string> InconsistentLock;
        /// <summary>
        /// object current - lock(x), where x was found to violate a previous locking order
        /// </summary>
        public static event Deleg<string /*msg*/, object, string /*lockName*/> WarnOfPreviousLocks;

        public static bool KeepStackTraceOfFirstThread
        {
            get { return false; }
            set { }
        }

        private static object SyncRoot
        {
            get { return _activeLocks; }
        }

        /// <summary>
        /// The caught exception leads to a plain Monitor.Enter, so the returned handle exits the
        /// monitor when disposed.
        /// </summary>
        public static IDisposable Lock(object obj)
        {
            try
            {
                if (!EnterMonitor(obj, true))
                    return null;
            }
            catch (Exception) { Monitor.Enter(obj); }
            return new LockRef(obj);
        }

        public static IDisposable LockInternal(object obj)
        {
            try
            {
                if (!EnterMonitor(obj, false))
                    return null;
            }
            catch (Exception) { Monitor.Enter(obj); }
            return new LockRef(obj);
        }

        /// <summary>
        /// Only the first object is entered with the warning flag. Objects whose entry throws are
        /// not added, so disposal exits only those that were recorded.
        /// </summary>
        public static IDisposable LockMulti(params object[] objs)
        {
            List<object> lockedObjsList = new List<object>(objs.Length);
            for (int i = 0; i < objs.Length; i++)
            {
                var lockObj = objs[i];
                try
                {
                    if (EnterMonitor(lockObj, i == 0))
                        lockedObjsList.Add(lockObj);
                }
                catch (Exception) { }
            }
            // A List<object> binds to the IEnumerable constructor, which copies the list.
            return new LockRef(lockedObjsList);
        }

        public static IDisposable LockEnumerable(IEnumerable objs)
        {
            var lockedObjsList = new List<object>();
            // This flag plays the role of i == 0 in LockMulti, so only the first enumerated object
            // is entered with warnings.
            bool hasNotIterated = true;
            foreach (var lockObj in objs)
            {
                try
                {
                    if (EnterMonitor(lockObj, hasNotIterated))
                        lockedObjsList.Add(lockObj);
                    hasNotIterated = false;
                }
                catch (Exception) { }
            }
            return new LockRef(lockedObjsList);
        }
        /// <summary>
        /// Use for testing only
        /// </summary>
        internal static string GetActiveLocksSummary(bool printStackTraces)
        {
            // The summary is built while holding SyncRoot so no thread changes the dictionary
            // during the walk.
            lock (SyncRoot)
            {
                StringBuilder sb = new StringBuilder(_activeLocks.Count * 32);
                SeparatorStringBuilder threadsMissingFrameInfo = new SeparatorStringBuilder(", ");
                bool isFirst = true;
                foreach (var activeLockKV in _activeLocks)
                {
                    var activeLockData = activeLockKV.Value;
                    // Threads holding no locks are skipped, and a newline goes between the entries
                    // that are printed.
                    if (activeLockData.ActiveLocks.Count == 0)
                        continue;
                    if (isFirst)
                        isFirst = false;
                    else
                        sb.Append(Environment.NewLine);
                    var thread = activeLockKV.Key;
                    sb.AppendFormat("Active Locks for Thread '{0}': [", thread.Name);
                    Print.PrintEnumerable(sb, activeLockData.ActiveLocks, "; ", (obj) => obj.GetType().Name);
                    sb.Append("]");
                    if (printStackTraces)
                    {
                        string stackTrace = ThreadTracker.GetStackTraceString(thread);
                        // Threads whose stack trace comes back as this exact message are collected
                        // by name and listed together after all entries, instead of printing the
                        // message for each one.
                        if (stackTrace == "Unable to retrieve StackTrace: Empty FrameCount.")
                            threadsMissingFrameInfo.Append(thread.Name);
                        else
                        {
                            sb.Append(" - Stack trace: ");
                            sb.Append(stackTrace);
                        }
                    }
                }
                if (threadsMissingFrameInfo.Length != 0)
                {
                    sb.Append("Empty FrameCount threads: ");
                    sb.Append(threadsMissingFrameInfo);
                }
                return sb.ToString();
            }
        }

        public static void SetLockOrder(object a, object b)
        {
        }

        public static void SetLockOrder(params object[] objs)
        {
        }

        public static void SetLockName(this object lockObj, string name)
        {
        }

        /// <summary>
        /// Maps each thread to the set of objects it currently holds. The dictionary itself is the
        /// lock for all access, through SyncRoot.
        /// </summary>
        private static Dictionary<Thread, ActiveLockData> _activeLocks = new Dictionary<Thread, ActiveLockData>();

        internal static void AddAsDependent(object obj, ICollection<object> activeLocks, bool warnOfPreviousLocks)
        {
        }

        private class PerLockData
        {
            public string Name;
            public HashSet<object> DependentLocks = new HashSet<object>();
        }

        private class ActiveLockData
        {
            public HashSet<object> ActiveLocks = new HashSet<object>();
            public override string ToString()
            {
                return ActiveLocks.ToString();
            }
        }

        private static bool EnterMonitor(object obj, bool warnOfPreviousLocks)
        {
            throw new InvalidOperationException("You can not use DebugLock out of debug mode.");
        }

        /// <summary>
        /// The monitor is released before the bookkeeping. The thread's entry is fetched or created
        /// under the lock, and the object is then removed from it under a second acquisition of the
        /// same lock.
        /// </summary>
        private static void ExitMonitor(object obj)
        {
            Monitor.Exit(obj);
            ActiveLockData activeLockData;
            var syncRoot = SyncRoot;
            lock (syncRoot)
                activeLockData = Collections.GetOrCreate(_activeLocks, Thread.CurrentThread);
            var activeLocks = activeLockData.ActiveLocks;
            syncRoot = SyncRoot;
            lock (syncRoot)
            {
                activeLocks.Remove(obj);
            }
        }

        private class LockRef : IDisposable
        {
            List<object> _lockedObjects;
            public LockRef(object obj)
            {
                _lockedObjects = new List<object>(1);
                _lockedObjects.Add(obj);
            }
            public LockRef(object[] objs)
            {
                _lockedObjects = new List<object>(objs);
            }
            public LockRef(IEnumerable objs)
            {
                _lockedObjects = new List<object>(objs.Cast<object>());
            }
            /// <summary>
            /// Each exit is wrapped on its own, so a failure on one object does not stop the
            /// release of those after it.
            /// </summary>
            public void Dispose()
            {
                int len = _lockedObjects.Count;
                for (int i = 0; i < len; i++)
                {
                    object lockObj = _lockedObjects[i];
                    try
                    {
                        ExitMonitor(lockObj);
                    }
                    catch (Exception) { }
                }
            }
        }

    }
}
