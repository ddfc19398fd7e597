/*
 * Byte-backed units for price limits, with 255 meaning undefined.
 */
using System;

namespace LorraLin.InterfaceServer.Core.Md
{
    public enum PriceLimitType : byte
    {
        PriceUnit = 0, Ticks = 1, Percentage = 2, Undefined = Byte.MaxValue,
        // Names 020 (LorraLin.Interface.Core) uses.
        PercFromLastPx = 3,
        PercentageOverRef = 4,
        /// <summary>
        /// These alias Undefined rather than adding separate values.
        /// </summary>
        Unknown = Undefined,
        Unset = Undefined,
    }
}
