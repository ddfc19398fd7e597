#region

using System;

#endregion

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Each value is a distinct bit, so options combine with bitwise OR and are tested with
    /// HasFlag.
    /// </summary>
    [Flags]
    public enum ExportOptions
    {
        None = 0,
        SuppressAutoFields = 0x00000001,
        CheckForCompatibility = 0x00000002,
        QuickOrderFields = 0x00000004,
        BasketFields = 0x00000008
    }
}
