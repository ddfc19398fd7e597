/*
 * Tracks one market-data subscription for a security. It reports status changes through
 * StatusUpdated and offers a wait handle, cancellation, and cloning. Subscriptions can be nested:
 * a child reports to its parent through NotifyStatusUpdated.
 */
using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using System;
using System.Threading;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Applies to a pair instrument / market field (Book, Trade, MarkerStatus, ...)
    /// </summary>
    public interface ISubscription
    {
        /// <summary>
        /// Passes the subscription itself, so one handler can serve many subscriptions.
        /// </summary>
        event Action<ISubscription> StatusUpdated;

        /// <summary>
        /// Status takes values from the SubscriptionStatus enum, in which Accepted is 0.
        /// IsAcceptedOrRequested also covers the Requesting state.
        /// </summary>
        bool IsAccepted { get; }
        bool IsAcceptedOrRequested { get; }
        ISecurity Security { get; }
        string ShortDescription { get; }
        ISubscriptionTarget Target { get; }
        SubscriptionStatus Status { get; }
        /// <summary>
        /// Declared as a WaitHandle, so callers can block on it with WaitOne or combine it with
        /// other handles in WaitHandle.WaitAll or WaitAny.
        /// </summary>
        WaitHandle SubscriptionWaitHandle { get;}

        object Clone();
        void Unsubscribe();
        /// <summary>
        /// The argument is the child whose status changed, so the parent can recompute its own
        /// status from it.
        /// </summary>
        void NotifyStatusUpdated(ISubscription childSubscription);
    }
}
