/*
 * Exposes a current security, with a fallback, and raises ValidSecuritySet with the sender and two
 * ISecurity values.
 */
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
    internal interface ISecuritySource
    {
        event Deleg<object, ISecurity, ISecurity> ValidSecuritySet;

        ISecurity Security { get; }
        ISecurity SecurityOrDefault { get; }
    }

}
