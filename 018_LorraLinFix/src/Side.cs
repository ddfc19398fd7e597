namespace LorraLin.Fix
{
    /// <summary>
    /// Side (54). Stored as a coded int: '1' is 1 and so on. Undefined is 255, clear of every
    /// code; AnySide (254) matches either side in filters. The other names are the spellings
    /// callers use for the same values.
    /// </summary>
    public enum Side : byte
    {
        Buy = 1,
        Sell = 2,
        BuyMinus = 3,
        SellPlus = 4,
        SellShort = 5,
        SellShortExempt = 6,
        Undisclosed = 7,
        Cross = 8,
        AnySide = 254,
        Undefined = 255,

        BUY = Buy,
        SELL = Sell,
        UNDEFINED = Undefined,
        Unknown = Undefined,
        unknown = Undefined,
        None = Undefined,
        NotSet = Undefined,
        Blank = Undefined,
        Void = Undefined,
    }
}
