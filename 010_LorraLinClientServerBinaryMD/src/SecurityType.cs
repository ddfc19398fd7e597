/*
 * Broad instrument class held in SecurityInfo.SecurityType; Unknown is the zero default.
 */
using System;

namespace LorraLin.ClientServer.Binary.MD
{
    public enum SecurityType
    {
        Unknown = 0,
        CommonStock = 1,
        PreferedStock = 2,
        Future = 3,
        Option = 4,
        FutureOption = 5,
        Fractionary = 6,
        Forward = 7,
        Index = 8,
        Etf = 9,
        Currency = 10,
        MultiLeg = 11,
        // Names 020's market data mapping uses for existing members.
        PreferredStock = PreferedStock,
        None = Unknown,
    }
}
