namespace LorraLin.Fix
{
    /// <summary>
    /// TimeInForce (59), stored as a coded int. AtAuction is 'A' (good for auction) and
    /// AuctionOrCancel 'B'. Undefined is 255. The other names are the spellings callers use for
    /// the same values.
    /// </summary>
    public enum TimeInForce : byte
    {
        Day = 0,
        GoodTillCancel = 1,
        AtTheOpening = 2,
        ImmediateOrCancel = 3,
        FillOrKill = 4,
        GoodTillCrossing = 5,
        GoodTillDate = 6,
        AtTheClose = 7,
        AtAuction = 10,
        AuctionOrCancel = 11,
        Undefined = 255,

        EndOfDay = Day,
        GTC = GoodTillCancel,
        FAK = ImmediateOrCancel,
        ExecuteOrCancel = ImmediateOrCancel,
        Auction = ImmediateOrCancel,
        EqualAuction = ImmediateOrCancel,
        FOX = FillOrKill,
        NEXT_CROSS = GoodTillCrossing,
        AtClose = GoodTillCrossing,
        CloseAuction = GoodTillCrossing,
        GoodUntilDate = GoodTillDate,
        OnClose = AtTheClose,
        CrossNone = AuctionOrCancel,
        None = Undefined,
        Unset = Undefined,
    }
}
