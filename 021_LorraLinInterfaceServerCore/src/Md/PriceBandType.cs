/*
 * Byte-backed price band kinds, with 255 meaning undefined.
 */
using System;

namespace LorraLin.InterfaceServer.Core.Md
{
    public enum PriceBandType : byte
    {
        HardLimit = 1, AuctionLimits = 2, RejectionBand = 3, Undefined = Byte.MaxValue,
        // Names 020 (LorraLin.Interface.Core) uses.
        CurrentDay = 4,
        LifetimePxBand = 5,
        OpeningAuctionPriceBand = 6,
        /// <summary>
        /// Unknown and Unset share Undefined's value, so all three compare equal.
        /// </summary>
        Unknown = Undefined,
        Unset = Undefined,
    }
}
