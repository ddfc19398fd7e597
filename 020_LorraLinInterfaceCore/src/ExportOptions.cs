/*
 * Bit flags meant to be combined with bitwise OR: None is zero, and each other member sets exactly
 * one bit.
 */
#region

using System;

#endregion

namespace LorraLin.Interface.Core
{
    [Flags]
    public enum ExportOptions
    {
        None = 0,
        SuppressAutoFields = 0x00000001,
        CheckForCompatibility = 0x00000002,
        QuickOrderFields = 0x00000004,
        BasketFields = 0x00000008,
        FilePreview = 0x00000010,
        FileSave = 0x00000020,
        MacroPrint = 0x00000040,
        MacroPreview = 0x00000080,
        ReportItem = 0x00000100,
        IgnoreValidation = 0x00000200,
        SkipWidthValidation = 0x00000400,
        /// <summary>
        /// 0x7FF sets every bit from 0x1 through 0x400, so it equals the OR of all eleven
        /// single-bit members above.
        /// </summary>
        All = 0x000007FF
    }
}
