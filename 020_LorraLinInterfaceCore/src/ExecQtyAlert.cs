/*
 * Watches one virtual order while a form is open. The first time the confirmed accumulated
 * quantity reported through DataManager.ExecQtyUpdated rises above the reference item's value, it
 * shows an error message box. After that, or when the form closes, it detaches both event
 * handlers, so the alert fires at most once.
 */
using IxnoZa.Structures;
using LorraLin.Interface.Core.Properties;
using System;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal class ExecQtyAlert
    {
        private VirtualOrderItem _refVoItem;
        private Form _Form;

        public ExecQtyAlert(VirtualOrderItem voItem, Form frm)
        {
            _Form = frm;
            _refVoItem = voItem;
            frm.FormClosed += OnFormClosed;
            DataManager.ExecQtyUpdated += OnExecQtyUpdated;
        }

        private void OnExecQtyUpdated(VirtualOrderItem item, VirtualExecReport ve, VirtualExecReport prevVe)
        {
            // The two defaults differ, so an update and a reference that both lack an order id
            // never count as the same order.
            if (item.VirtualOrderIdValue.GetValueOrDefault(long.MinValue) != _refVoItem.VirtualOrderIdValue.GetValueOrDefault(long.MinValue + 1))
                return;
            if (item.SymbolIndex != _refVoItem.SymbolIndex)
                return;
            // Only a strictly higher quantity triggers the alert. A reference with no quantity
            // counts as 0, so any reported quantity above 0 triggers it.
            if (!item.ConfAccumQtyValue.HasValue || item.ConfAccumQtyValue.Value <= _refVoItem.ConfAccumQtyValue.GetValueOrDefault())
                return;
            ShowAlertMsgBox(item);
            // Unsubscribing here makes the alert one-shot.
            UnregisterEvents();
        }

        private void ShowAlertMsgBox(VirtualOrderItem item)
        {
            int confAccumQty = item.ConfAccumQtyValue.Value;
            // The message is two resource-formatted paragraphs separated by a blank line. The
            // first compares the old and new quantities, the second states the quantity the order
            // continues with.
            string message = string.Format(Resources.ExecQtyX0ChangedToX1,
                _refVoItem.ConfAccumQty, confAccumQty.ToString("N0"),
                _refVoItem.FullVirtualOrderId, _refVoItem.LeavesQty, item.LeavesQty)
                + Environment.NewLine
                + Environment.NewLine
                + string.Format(Resources.ContinuingWithQtyX0, _refVoItem.LeavesQty, _refVoItem.OrderQtyValue.ToString("N0"), _refVoItem.FullVirtualOrderId);

            FrmMain.Instance.ShowMsgBox(message, Resources.CreatingFrmError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            UnregisterEvents();
        }

        private void UnregisterEvents()
        {
            _Form.FormClosed -= OnFormClosed;
            DataManager.ExecQtyUpdated -= OnExecQtyUpdated;
        }
    }
}
