using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;
using System.Collections.Generic;
using System.Threading;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// Accepted is 0 and so is the default value; the other members number upward from it in the
    /// order listed.
    /// </summary>
    public enum SubscriptionStatus { Accepted = 0, Requesting, Cancelled, NeverRequested, Error, PendingRefresh };

    /// <summary>
    /// Can either be a security record in table @[Security_Info.dbo.Security] or a virtual record in
    /// @[Security_Info.dbo.Security] (happens when symbols for BrokerProvider is not yet defined in
    /// @[Security_Info.dbo.Security] and need to be stored)
    /// </summary>
    public interface ISubscriptionTarget
    {
        /// <summary>
        /// One target serves a pair of security and entry type and holds every subscription and
        /// wait handle for that pair.
        /// </summary>
        ISecurity Security { get; }
        /// <summary>
        /// Settable, so one target can be pointed at another market field.
        /// </summary>
        MDEntryType EntryType { get; set; }
        string ShortDescription { get; }
        SubscriptionStatus Status { get; }
        List<ISubscription> Subscriptions { get; }
        List<EventWaitHandle> WaitHandles { get; }
    }
}
