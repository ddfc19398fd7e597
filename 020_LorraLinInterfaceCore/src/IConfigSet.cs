/*
 * Internal contract whose only method, Load, takes an IConfig and returns bool.
 */
using LorraLin.Common.Config;

namespace LorraLin.Interface.Core
{
    internal interface IConfigSet
    {
        bool Load(IConfig config);
    }
}
