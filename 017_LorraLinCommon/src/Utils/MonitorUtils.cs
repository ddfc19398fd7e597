/*
 * Acquires monitors on several objects in sequence. It returns an IDisposable from Guardian.Guard
 * whose action exits each monitor in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LorraLin.Common.Utils
{
    public static class MonitorUtils
    {
        public static IDisposable Enter<T>(IEnumerable<T> objs) where T : class
        {
            var objsList = objs.ToList();

            try
            {
                foreach (T obj in objs)
                    Monitor.Enter(obj);
                // Monitor.Exit must run on the thread that entered, so the returned object should
                // be disposed on the calling thread.
                return Guardian.Guard(() =>
                {
                    objsList.ForEach((o) => Monitor.Exit(o));
                });
            }
            catch(Exception)
            {
                // On an exception, the catch exits the listed objects and returns null instead of
                // a disposable.
                foreach (T obj in objsList)
                    Monitor.Exit(obj);
                return null;
            }

        }

        public static IDisposable Enter(IEnumerable<object> objs)
        {
            var objsList = objs.ToList();

            try
            {
                foreach (object obj in objs)
                    Monitor.Enter(obj);
                return Guardian.Guard(() =>
                {
                    objsList.ForEach((o) => Monitor.Exit(o));
                });
            }
            catch (Exception)
            {
                foreach (object obj in objsList)
                    Monitor.Exit(obj);
                return null;
            }

        }
    }
}
