namespace LorraLin.Fix
{
    /// <summary>
    /// OrdStatus (39), stored as a coded int ('A' is 10). Codes 0 to 14 are the FIX ones and match
    /// ExtendedOrdStatus. The platform's own states start at 200; Any2 (254) matches every status
    /// in filters and Undefined is 255.
    /// </summary>
    public enum OrdStatus : byte
    {
        New = 0,
        PartiallyFilled = 1,
        Filled = 2,
        DoneForDay = 3,
        Canceled = 4,
        Replaced = 5,
        PendingCancel = 6,
        Stopped = 7,
        Rejected = 8,
        Suspended = 9,
        PendingNew = 10,
        Calculated = 11,
        Expired = 12,
        AcceptedForBidding = 13,
        PendingReplace = 14,

        Pending = 200,
        PartialPending = 201,
        InternalStopAccepted = 202,
        InternalStopOnLimit = 203,
        PendingTriggerCancel = 204,
        PendingMonitoringCancel = 205,
        PendingApproval = 206,
        Any2 = 254,
        Undefined = 255,

        Cancelled = Canceled,
        NotUsed = Undefined,
        // Names 020 (LorraLin.Interface.Core) uses.
        NEW = New,
    }
}
