/*
 * Runs a delegate on a thread-pool thread. For the one-argument form, the delegate and its
 * argument are packed into an object array that the callback unpacks and casts back before
 * invoking.
 */
using System.Threading;
using LorraLin.Common.Utils;

namespace LorraLin.Common.Utils
{
    public static class DelegWorkItem
    {
        public static void Queue(DelegVoid deleg)
        {
            ThreadPool.QueueUserWorkItem(WaitCallback, deleg);
        }
        public static void Queue<T0>(Deleg<T0> deleg, T0 v0)
        {
            ThreadPool.QueueUserWorkItem(WaitCallback<T0>, new object[] { deleg, v0 });
        }

        private static void WaitCallback(object state)
        {
            ((DelegVoid)state)();
        }
        private static void WaitCallback<T0>(object state)
        {
            object[] stateArray = (object[])state;
            ((Deleg<T0>)stateArray[0])((T0)stateArray[1]);
        }

    }
}
