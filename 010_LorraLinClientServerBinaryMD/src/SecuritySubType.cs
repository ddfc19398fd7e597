/*
 * A finer classification of an instrument, held in SecurityInfo.SecuritySubType next to
 * SecurityType. Unknown is the zero default that a new SecurityInfo holds, and the values run
 * without gaps from 0 to 24.
 */
using System;

namespace LorraLin.ClientServer.Binary.MD
{
    public enum SecuritySubType
    {
        Unknown = 0,
        Index = 1,
        Dollar = 2,
        AdjOption = 3,
        Agricultural = 4,
        Carbone = 5,
        Energy = 6,
        Foreigndebt = 7,
        FXrate = 8,
        Gold = 9,
        Indicator = 10,
        Interestrate = 11,
        Strategy = 12,
        // Names 020 (LorraLin.Interface.Core) uses.
        EquitiesOdd = 13,
        EquityOption = 14,
        Forward = 15,
        FutureRollingSpread = 16,
        IndexOption = 17,
        InterSectorSpread = 18,
        MixedSpread = 19,
        Simple = 20,
        Spot = 21,
        Vanilla = 22,
        VarianceFuture = 23,
        VarianceOption = 24,
    }
}
