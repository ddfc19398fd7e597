/*
 * Holds a security's trading status, its open time and group, and raises StatusUpdated when these
 * change.
 */
using LorraLin.Fix;
using System;

namespace LorraLin.Interface.Core.Feeding
{
    public interface IUiSecurityStatus
    {
        /// <summary>
        /// Passes a sender object and the status itself, so handlers can tell where the change came
        /// from.
        /// </summary>
        event Action<object, IUiSecurityStatus> StatusUpdated;
        SecurityTradingStatus SecurityStatus { get; set; }
        DateTime OpenTime { get; set; }
        UiSecurityGroup SecurityGroup { get; set; }
        bool IsUndefined { get; }
        /// <summary>
        /// Combines the security status with its SecurityGroup, which is settable here.
        /// </summary>
        bool IsSecurityAndGroupTrading { get; }
        string Description { get; }

        bool IsInAuction { get; }

        void Clear();
        string ToString();
    }
}
