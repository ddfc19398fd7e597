/*
 * Takes a whole set of Monitor locks or none and holds them until Dispose, so a using block can
 * hold several objects together. Each round tries every lock without waiting. At the first busy
 * one it releases those already taken, then retries after a pause, and throws TimeoutException
 * once the timeout has passed. Dispose must run on the constructing thread, because Monitor
 * ownership belongs to a thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;

namespace IxnoZa.Util
{
    /// <summary>
    /// This is the corresponding class that will hold the acquired locks until
    /// the Dispose method is called in a MultiLock instance. This way we can use the
    /// MultiLock class with a using keyword.
    /// </summary>
    public class MultiLock : IDisposable
    {
        public const int InfiniteTimeout = -1;
        public const int DefaultRetry = 10;

        private IList lockObjects = null;

        /// <summary>
        /// With InfiniteTimeout there is no sleep, so rounds repeat at once until every lock is
        /// free. With a timeout of 100 and a retry of 10, about ten rounds run before the throw. An
        /// empty list succeeds at once.
        /// </summary>
        public MultiLock(IList lockObjects, int millisecondsTimeout,int millisecondsRetry)
        {
            this.lockObjects = lockObjects;
            DateTime inicTime = DateTime.Now;
            while (true)
            {

                bool allAcquired = true;
                for (int i = 0; i < lockObjects.Count; ++i)
                {
                    if (!Monitor.TryEnter(lockObjects[i]))
                    {
                        // Release all the previously acquired locks, since it is all or nothing
                        allAcquired = false;
                        for (int j = 0; j < i; ++j)
                            Monitor.Exit(lockObjects[j]);
                        break;
                    }
                }

                if (allAcquired)
                    break;

                // spin an wait before trying again
                if (millisecondsTimeout != InfiniteTimeout)
                {
                    if (DateTime.Now.Subtract(inicTime).TotalMilliseconds > millisecondsTimeout)
                        throw new TimeoutException("Unable to acquire the locks in the specified timeout.");
                    Thread.Sleep(millisecondsRetry);
                }
            }
        }

        public void Dispose()
        {
            // Locks are released in reverse order of acquisition.
            for (int i = lockObjects.Count - 1; i >= 0; --i)
                Monitor.Exit(lockObjects[i]);
        }
    }
}
