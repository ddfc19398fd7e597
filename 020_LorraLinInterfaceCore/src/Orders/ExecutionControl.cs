/*
 * Handles trade busts on BI executions. From the selected rows it keeps only executions that can
 * be busted, asks the operator for a reason in a single-line dialog, and remembers recent reasons
 * in the user config. It then sends one trade-type execution report per kept execution, using the
 * unsolicited-cancel exec type and the entered reason.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Broker;
using LorraLin.InterfaceServer.Core;
using LorraLin.Common.Utils;
using LorraLin.Common.Containers;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core.Orders
{
    internal class ExecutionControl : OrderControlBase
    {
        public ExecutionControl( IRegistry context )
            : base( context )
        {
        }

        /// <summary>
        /// Warns and stops when nothing is selected. Rows that are not executions, or cannot be
        /// busted, are skipped, and another warning is shown if none are left.
        /// </summary>
        internal void TradeBust( IList<IUiOrder> orders )
        {
            if (orders.Count == 0)
            {
                MessageBox.Show(
                    FrmMain.Instance,
                    "Por favor, selecione as execuções a serem desfeitas (Trade Bust).",
                    FrmMain.Instance.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                    );
                return;
            }

            bool hasTradableOrder = false;
            List<IUiOrder> tradableOrders = new List<IUiOrder>();
            foreach (IUiOrder order in orders)
            {
                UiExec exec = order as UiExec;
                if (exec == null ||
                    !exec.IsTradeBustable)
                {
                    continue;
                }
                hasTradableOrder = true;
                tradableOrders.Add( order );
            }
            if (!hasTradableOrder)
            {
                MessageBox.Show(
                    FrmMain.Instance,
                    "Nenhuma execução para ser desfeita (Trade Bust)",
                    FrmMain.Instance.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                    );
                return;
            }

            string reason = null;

            FrmSingleLineEdit frm = new FrmSingleLineEdit();
            frm.Title = Print.PluralFormat(
                "Razão para desfazer {0} {PLURAL:0:execução:execuções} (Trade Bust)",
                tradableOrders.Count
                );
            frm.Caption = "Razão";
            frm.Description = Print.PluralFormat(
                "Digite a razão para desfazer {0} {PLURAL:0:execução:execuções} (Trade Bust) no diálogo abaixo. Ela será enviada ao cliente que colocou esta ordem BI.",
                tradableOrders.Count
                );
            frm.RecentValues = Config.User.RecentBiTradeBustReasons;
            frm.Image = Resources.reject_text;

            // Closing the dialog without OK stops the action before anything is sent or saved.
            DialogResult r = frm.ShowDialog( FrmMain.Instance );
            if (r != DialogResult.OK)
            {
                return;
            }
            reason = frm.Value;

            IList<string> updatedRecentValues = frm.UpdatedRecentValues;
            if (updatedRecentValues != null)
            {
                Config.User.RecentBiTradeBustReasons = updatedRecentValues;
            }

            ExecutionControl ctrl = _context.Get<ExecutionControl>();
            // The report type Trade, rather than OrderUpdate, is what sets these reports apart
            // from the BI order cancels that use the same exec type.
            SendExecReportTo(
                tradableOrders,
                ExtendedExecType.BiRequestUnsolicitedCancel,
                ReportType.Trade,
                reason
                );
        }
    }
}
