namespace LorraLin.Fix
{
    /// <summary>
    /// Exchange of a security or order: SecurityExchange (207) and ExDestination (100) as an enum
    /// (Util.ToSecurirtyExchange / ToSecurityExchangeString convert). Unknown (0) is no exchange.
    /// B3 is both Bovespa and BM&amp;F. The other names are the spellings callers use for the same
    /// values.
    /// </summary>
    public enum Exchange : byte
    {
        Unknown = 0,
        Bovespa = 1,
        Bmf = 2,
        B3 = 3,
        Chicago = 4,
        MDFeed = 5,
        Spot = 6,

        Undefined = Unknown,
        None = Unknown,
        NoExchange = Unknown,
        NotAssigned = Unknown,
        NOTSET = Unknown,
        NonSpecified = Unknown,
        BOVESPA = Bovespa,
        BVSP = Bovespa,
        Bvsp = Bovespa,
        XBSP = Bovespa,
        BMF = Bmf,
        XBMF = Bmf,
        BolsaBrasil = B3,
        Brazil = B3,
        BRBM = B3,
        SD = B3,
    }
}
