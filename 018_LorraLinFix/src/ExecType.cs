namespace LorraLin.Fix
{
    /// <summary>
    /// ExecType (150), stored as a coded int ('F' is 15). Codes 0 to 18 are the FIX ones and
    /// match ExtendedExecType. The platform's own types start at 200; Undefined is 255.
    /// </summary>
    public enum ExecType : byte
    {
        New = 0,
        PartialFill = 1,
        Fill = 2,
        DoneForDay = 3,
        Canceled = 4,
        Replace = 5,
        PendingCancel = 6,
        Stopped = 7,
        Rejected = 8,
        Suspended = 9,
        PendingNew = 10,
        Calculated = 11,
        Expired = 12,
        Restated = 13,
        PendingReplace = 14,
        Trade = 15,
        TradeCorrect = 16,
        TradeCancel = 17,
        OrderStatus = 18,

        Forward = 200,
        ManualTradeBust = 201,
        ManualBiTradeCreate = 202,
        Undefined = 255,

        Cancelled = Canceled,
        Replaced = Replace,
        TradeBust = TradeCancel,
        Unknown = Undefined,
        NotSpecified = Undefined,
    }
}
