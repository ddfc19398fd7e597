/*
 * Describes an importer that can simulate or perform an import against an FrmImport with a
 * caller-supplied reference. It reports error messages and a pending-order count and supplies its
 * own context menu.
 */
namespace LorraLin.Interface.Core
{
    internal interface IOrderImporter
    {
        string ErrorMessages { get; }

        int NumPendingOrders { get; }
        bool KeepImportDialogUntilImportIsConfirmed { get; }

        System.Windows.Forms.ContextMenuStrip BuildContextMenu();
        bool Import(FrmImport frm, object reference);
        bool Simulate(FrmImport frm, object reference);
        void Close();
    }

}
