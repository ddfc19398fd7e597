using System;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// How IUserLicense.ShowLicenseDialog shows the licence packages dialog.
    /// </summary>
    [Flags]
    internal enum LicenseDialogOptions
    {
        None = 0,
        /// <summary>
        /// Shown even when the user's licence asks for no dialogs (silent).
        /// </summary>
        ForceShow = 1,
    }
}
