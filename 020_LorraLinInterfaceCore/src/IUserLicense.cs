/*
 * Describes the user's licence state. It covers the available and active packages and which
 * package and order count apply to a VirtualOrder. It also says which package is needed before new
 * orders or resumed orders can go ahead, passing the reason out as a string. ShowLicenseDialog
 * takes such a package and reason together with an owner window and options.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
    internal interface IUserLicense
    {
        bool ShowDialogs { get; }

        string PackageName { get; }
        LicensePackage ActivePackage { get; set; }
        ICollection<LicensePackage> Packages { get; }

        void Init();
        void ResetPackages();

        IStrategyPackage GetPackageForStrategy(VirtualOrder vo);
        RobotOrderCount GetCountFor(VirtualOrder vo);

        LicensePackage GetRequiredPackageForNewOrder(VirtualOrder vo, out string packUpgradeReason);
        /// <summary>
        /// Both list variants also pass out maxPassedIndex, an index into vos, beside the reason.
        /// </summary>
        LicensePackage GetRequiredPackageForNewOrders(IList<VirtualOrder> vos, out int maxPassedIndex, out string packUpgradeReason);
        LicensePackage GetRequiredPackageForOrdersResume(IList<VirtualOrder> vos, out int maxPassedIndex, out string packUpgradeReason);

        bool ShowLicenseDialog(IWin32Window modalOwner, LicensePackage pack, string actionDesc, string packUpgradeReason, LicenseDialogOptions options);
    }
}
