/*
 * Converts a FIX security-type string into the SecurityType enum. A few FIX codes are mapped
 * directly, and any other string is handed to Util.ToSecurityType, whose result is cast to the
 * enum.
 */
using System;

using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Feeding
{
    public static class FeedUtils
    {
        public static SecurityType ToSecurityType(string typeStr)
        {
            switch (typeStr)
            {
                // Common and preferred stock have no statements of their own, so they fall through
                // and map to SecurityType.Cash.
                case FixValues.SecurityType.CommonStock:
                case FixValues.SecurityType.PreferredStock:

                case FixValues.SecurityType.Cash:
                    return SecurityType.Cash;
                
                case FixValues.SecurityType.Index:
                    return SecurityType.Index;

                case FixValues.SecurityType.Future:
                    return SecurityType.Future;

                case FixValues.SecurityType.Option:
                    return SecurityType.Option;

                case FixValues.SecurityType.Fractional:
                    return SecurityType.Fractional;

				default:
                    return (SecurityType)Util.ToSecurityType(typeStr);
            }
        }
    }
}
