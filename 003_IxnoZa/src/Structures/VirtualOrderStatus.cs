namespace IxnoZa.Structures
{
    /// <summary>
    /// Three-digit values are substates of their leading digit, e.g. 101 to 104 under OnHold 1 and
    /// 201 under OK 2.
    /// </summary>
    public enum VirtualOrderStatus : short
    {
        Unknown = 0,
        OnHold = 1,
        OnHoldOnMarket = 101,
        OnHoldLocked = 102,
        OnHoldUnLock = 103,
        OnHoldAuth = 104,
        OK = 2,
        OKUnLock = 201,
        Error = 3,
        Finished = 4,
        Cancelled = 5,
        Faster = 6,
        Slower = 7,
        Completed = 8,
        Rejected = 9,
        Replaced = 10,
        PendingOnHold = 11,
        PendingCancel = 12,
        Accepted = 13,
        PendingNew = 14,
        PendingReplace = 15,
        Ahead = 16,
        RejectedOrErrorOnSender = 17
    }
}
