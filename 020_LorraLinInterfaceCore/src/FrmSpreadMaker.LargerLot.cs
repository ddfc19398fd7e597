/*
 * Extends the partial FrmSpreadMaker form with one shared, read-only text constant for larger lot
 * checks.
 */
using System.Windows.Forms;
using System.Management.Instrumentation;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using LorraLin.ClientServer;
using EFMsgs;

namespace LorraLin.Interface.Core {
	internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm {
		/// <summary>
		/// Static readonly, so code outside can read it but cannot reassign it.
		/// </summary>
		public readonly static string LARGER_LOT_CHECKS_OFF = "Larger Lot Checks Off";
	}
}
