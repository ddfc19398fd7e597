/*
 * Two single-bit options combined with OR; zero has no named member.
 */
using System;

namespace LorraLin.Interface.Core
{
    [Flags]
    public enum FilterClassDescriptionOptions
    {
        AcceptAllEmptyDescription = 0x0001,
        IncludeFilterName = 0x0002
    }
}
