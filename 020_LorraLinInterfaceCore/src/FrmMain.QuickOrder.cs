/*
 * Looks up the user's quick order by name and opens an order dialog built from it, or shows an
 * error box when no quick order matches.
 */
using System.Windows.Forms;
using Telerik.WinControls.UI;

using LorraLin.App;

using IxnoZa.Structures;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core {
    public partial class FrmMain : FrmBase {
        private void goto_quickOrder(string quickOrderName) {
            IQuickOrderNode qo = Config.User.FindQuickOrder(quickOrderName, true);
            // With no match the method stops after the error box, so no dialog opens.
            if (qo == null) {
                var msg = string.Format("QuickOrder not found for -goto Ticket '{0}'", quickOrderName);
                ShowMsgBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The order side is always sell here; the caller cannot choose it.
            OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(qo, IxnoZa.Structures.OrderSide.Sell, _userContext,
                this, (o) => {
                });
        }
    }
}
