/*
 * Builds the status and information text shown on the order ticket, runs several field checks, and
 * handles a few UI events of the order form. UpdateExtraInfo writes order ids, parent ids,
 * handling origin and PushID into two text boxes. UpdateOrderStatus writes the status icon, the
 * last change, the modifying trader, the item status and license limits into lblOrderStatus. The
 * validators return null when the field is valid and otherwise the message to show. Two fields
 * shape the output across calls: _origHandlInst remembers the last known handling origin, and
 * _historyIndex selects a history snapshot, where int.MaxValue means the live order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using ZenraVan;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using LorraLin.Broker;

#endregion

namespace LorraLin.Interface.Core{
    public partial class FrmOrder : Form, IEscapeCloseableForm
    {
        /// <summary>
        /// Empty hook that OnNewOrLoadVo calls first; it has no effect here.
        /// </summary>
        private void PrepareSimulationOnNewOrLoadVo()
        {
            // Do nothing.
        }


        /// <summary>
        /// Called when starting to edit a new VO or when VO loaded from its id.
        /// </summary>
        private void OnNewOrLoadVo()
        {
            PrepareSimulationOnNewOrLoadVo();

            // The strategy value request service from _context is handed to the order utilities
            // only when an active order form and its OrderUtils both exist; otherwise nothing more
            // happens.
            if (_activeOrderForm != null && _activeOrderForm.OrderUtils != null)
            {
                IStrategyValueRequest valueRequest = _context.Get<IStrategyValueRequest>();
                _activeOrderForm.OrderUtils.StrategyValueRequest = valueRequest;
            }
        }

        protected override void UpdateDefaultButton()
        {
            base.UpdateDefaultButton();
            // Records the control that was active when the default button was refreshed, so
            // LastActiveControl stays in step with the base class update.
            this.LastActiveControl = this.ActiveControl;
        }

        /// <summary>
        /// Only FrmBiLegAssignment forms are checked; other linked forms are skipped. The loop
        /// stops at the first form that reports an error, so later forms are neither validated nor
        /// allowed to show their own message. It returns null when the list is empty or every form
        /// passes.
        /// </summary>
        private string ValidateLinkedForms()
        {
            foreach (ILinkedForm linkedForm in _linkedForms)
            {
                FrmBiLegAssignment f = linkedForm as FrmBiLegAssignment;
                if (f != null)
                {
                    string error = f.ValidateAndShowMessage();
                    if (error != null)
                    {
                        return error;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true as soon as any linked form is of type T, and false for an empty list.
        /// </summary>
        private bool ContainsLinkedFormOfType<T>()
        {
            foreach (ILinkedForm linkedForm in _linkedForms)
            {
                if (linkedForm is T)
                    return true;
            }

            return false;
        }

        private void txtExtraInfo_TextChanged(object sender, EventArgs e)
        {
            // Visibility follows the text, so code that sets Text also shows or hides the box.
            txtExtraInfo.Visible = !string.IsNullOrEmpty(txtExtraInfo.Text);
        }

        /// <summary>
        /// Builds two strings: the order, parent and origin details for txtExtraInfo, and the
        /// PushID for txtOrderInfo. Each builder is created with a space as its separator. A null
        /// vo still shows the parent ids and the last remembered handling origin.
        /// </summary>
        private void UpdateExtraInfo(VirtualOrder vo)
        {
            SeparatorStringBuilder sbExtraInfo = new SeparatorStringBuilder(" ");
            SeparatorStringBuilder sbOrderInfo = new SeparatorStringBuilder(" ");

            string orderID = null;
            if (vo != null)
            {
                // With more than one id, every id is prefixed with "#" and the ids are joined with
                // "; ". An empty id shows as the lower-cased BlankRefData text in angle brackets;
                // for example ids "12" and "34" give "#12; #34". A single id goes through the
                // OrderID branch instead.
                if (vo.OrderIDs != null && vo.OrderIDs.Count > 1)
                {
                    sbExtraInfo.Append(Print.PrintEnumerable(vo.OrderIDs, "; ", s =>
                        {
                            if (!string.IsNullOrEmpty(s))
                                return "#" + s;
                            return "<" + LorraLin.Interface.Core.Properties.Resources.BlankRefData.ToLower() + ">";
                        }));
                }
                else if (!string.IsNullOrEmpty(vo.OrderID))
                {
                    sbExtraInfo.Append("#" + vo.OrderID);
                }
            }
            // Parent ids are labelled "Parent: " only when the builder already holds the order's
            // own ids. For example, parents 7 and 9 alone give "#7; #9", while after "#5" they
            // give "Parent: #7; #9".
            if (orderID == null && ParentOrderIDs != null && ParentOrderIDs.Count > 0)
            {
                if (sbExtraInfo.Length == 0)
                {
                    sbExtraInfo.Append(Print.PrintEnumerableFormat(ParentOrderIDs, "#{0}", "; "));
                }
                else
                {
                    sbExtraInfo.Append("Parent: " + Print.PrintEnumerableFormat(ParentOrderIDs, "#{0}", "; "));
                }
            }

            // The VO's origin wins unless it is UNKNOWN, in which case the value remembered from
            // an earlier call is used. A known value is stored, so a later call with no VO still
            // shows the same origin label.
            HandlInst orig = HandlInst.UNKNOWN;
            if (vo != null)
            {
                orig = vo.OrigHandlInst;
            }
            if (orig == HandlInst.UNKNOWN)
            {
                orig = _origHandlInst;
            }
            else
            {
                _origHandlInst = orig;
            }

            switch (orig)
            {
                case HandlInst.ByRalvelia:
                    sbExtraInfo.AppendFormat("{0}: {1}", LorraLin.Interface.Core.Properties.Resources.BiOrder, orderID);
                    break;
                // Besides the DSA label, the ClOrdID and OrigClOrdID pairs are added only when the
                // VO carries them.
                case HandlInst.DSAMode:
                    sbExtraInfo.AppendFormat("{0}: {1}", LorraLin.Interface.Core.Properties.Resources.DsaOrder, orderID);
                    if (vo != null && !string.IsNullOrEmpty(vo.ClOrdID))
                    {
                        sbExtraInfo.Append("ClOrdID=" + vo.ClOrdID);
                    }
                    if (vo != null && !string.IsNullOrEmpty(vo.OrigClOrdID))
                    {
                        sbExtraInfo.Append("OrigClOrdID=" + vo.OrigClOrdID);
                    }
                    break;
                case HandlInst.ExpirationChange:
                    sbExtraInfo.AppendFormat("Auth OrderID: {0}", orderID);
                    break;
                default:
                    if (!string.IsNullOrEmpty(orderID))
                    {
                        sbExtraInfo.AppendFormat("OrderID: {0}", orderID);
                    }
                    break;
            }
            if (vo != null)
            {
                if ((vo.AuthID != null))
                {
                    sbExtraInfo.AppendFormat("AuthID: {0}", vo.AuthID);
                }
                // The PushID goes into the separate order-info box. When a history snapshot is
                // selected (_historyIndex is not int.MaxValue), the PushID is read from that
                // history entry of _virtualOrder, so it matches the snapshot rather than the live
                // order.
                if (!string.IsNullOrEmpty(vo.PushID))
                {
                    var pushId = vo.PushID;
                    if (_historyIndex != int.MaxValue)
                    {
                        var virtOrdHist = DataManager.GetVirtualOrderHistory(_virtualOrder.VirtualOrderID);
                        // The history list is read inside a lock on the list object, so the index
                        // and the entry are taken together.
                        lock (virtOrdHist)
                        {
                            int localHistoryIndex = _historyIndex;
                            if (localHistoryIndex == int.MaxValue)
                            {
                                localHistoryIndex = virtOrdHist.Count - 1;
                            }
                            VirtualOrder historyVo = virtOrdHist[localHistoryIndex];
                            pushId = historyVo.PushID;
                        }
                    }

                    sbOrderInfo.Append("PushID: " + pushId);
                }
            }

            // txtExtraInfo shows or hides itself through its TextChanged handler. txtOrderInfo is
            // only ever made visible here and never hidden by this method.
            this.txtExtraInfo.Text = sbExtraInfo.ToString();
            this.txtOrderInfo.Text = sbOrderInfo.ToString();
            if (!string.IsNullOrEmpty(this.txtOrderInfo.Text))
            {
                this.txtOrderInfo.Visible = true;
            }
            // The bottom row is refreshed after both texts change, because their visibility may
            // have changed.
            UpdateBottomRow();
        }

        /// <summary>
        /// Collects the symbols typed on the ticket, but only when the Symbol control is not
        /// disabled. The sources are the form's Symbols and the visible symbol combos of valid
        /// legs. Empty entries and SYMBOL_NULL (in any letter case) are skipped, and the HashSet
        /// removes duplicates. errorsAllowBypass is only ever set to false, so the caller's value
        /// survives whenever a bypass is allowed.
        /// </summary>
        private string ValidateMissingSymbols(ref bool errorsAllowBypass)
        {
            HashSet<string> coll = new HashSet<string>();

            if (_activeOrderForm != null && !_disabledControls.ContainsKey("Symbol"))
            {
                var initialSymbols = _activeOrderForm.Symbols;
                if (initialSymbols != null)
                {
                    foreach (string o in initialSymbols)
                    {
                        if (!string.IsNullOrEmpty(o) && !o.Equals(UcSymbolList.SYMBOL_NULL, StringComparison.InvariantCultureIgnoreCase))
                            coll.Add(o);
                    }
                }

                OrderFormUtils orderUtils = _activeOrderForm.OrderUtils;
                if (orderUtils != null)
                {
                    List<OrderFormUtils.SymbolData> symbolDataList = orderUtils.Symbols;
                    int count = symbolDataList.Count;
                    int numValidLegs = _activeOrderForm.NumValidLegs;
                    // NumValidLegs of -1 means no limit. For example, with four combos and two
                    // valid legs, only the first two combos are read.
                    if (numValidLegs != -1 && count > numValidLegs)
                    {
                        count = numValidLegs; // Ignore invalid legs
                    }

                    for (int i = 0; i < count; i++)
                    {
                        OrderFormUtils.SymbolData d = symbolDataList[i];
                        if (d.CmbSymbol.Visible)
                        {
                            string txt = d.CmbSymbol.Text;
                            if (!string.IsNullOrEmpty(txt) && !txt.Equals(UcSymbolList.SYMBOL_NULL, StringComparison.InvariantCultureIgnoreCase))
                            {
                                coll.Add(txt);
                            }
                        }
                    }
                }
            }

            HashSet<string> notFoundSymbols = new HashSet<string>();
            foreach (string symbol in coll)
            {
                // A symbol counts as unknown when DataManager has no info for it. MULTIPLE is
                // exempt because it is a placeholder for several symbols.
                StockInfo stock = DataManager.GetInfo(symbol);
                if (stock == null)
                {
                    if (symbol != MULTIPLE)
                    {
                        notFoundSymbols.Add(symbol);
                    }
                }
            }

            // The user setting chooses between a warning message and a blocking message. The
            // blocking one also forbids a bypass. Both are pluralised by the count; for example,
            // two unknown symbols give count 2 and a "; "-joined list in HashSet order.
            if (notFoundSymbols.Count != 0)
            {
                bool deny = Config.User.BlockNewOrderIfAnySymbolIsUnknown;
                string error;

                if (!deny)
                {
                    error = Print.PluralFormat(
                        LorraLin.Interface.Core.Properties.Resources.SecuritiesNotFoundWhenSendingTicket,
                        notFoundSymbols.Count,
                        Print.PrintEnumerable(notFoundSymbols, "; ")
                        );
                }
                else
                {
                    error = Print.PluralFormat(
                        LorraLin.Interface.Core.Properties.Resources.SecuritiesNotFoundWhenSendingTicketCantSend,
                        notFoundSymbols.Count,
                        Print.PrintEnumerable(notFoundSymbols, "; ")
                        );
                    errorsAllowBypass = false;
                }

                Log.Error("FrmOrder.ValidateMissingSymbols {0}", error);
                return error;
            }
            return null;
        }

        /// <summary>
        /// The side is valid when the BuySell control is disabled or the strategy is not
        /// directional. A directional strategy needs Buy or Sell checked. The validator marks the
        /// result on rbtBuy in every case, which clears any earlier error there.
        /// </summary>
        private string ValidateBuySell()
        {
            if (_disabledControls.ContainsKey("BuySell"))
            {
                _validator.ValidateSuccess(rbtBuy);
            }
            else
            {
                if (Utils.IsDirectional(Strategy))
                {
                    if (!rbtBuy.Checked && !rbtSell.Checked)
                    {
                        string error = String.Format(LorraLin.Interface.Core.Properties.Resources.FieldXMustBeFilled, LorraLin.Interface.Core.Properties.Resources.Side);
                        _validator.ValidateError(rbtBuy, error);
                        return error;
                    }
                    _validator.ValidateSuccess(rbtBuy);
                }
                else
                {
                    _validator.ValidateSuccess(rbtBuy);
                }
            }
            return null;
        }

        private void ValidateUserMemo()
        {
            // Runs only when the user text panel is visible and that text is sent to the memo.
            // Only a plain space at either end triggers the question, but Trim also removes other
            // whitespace. The answer is logged, and the text is replaced only on Yes.
            if (pnlUserText.Visible && SendUserTextToMemo)
            {
                if (txtUserText.Text.StartsWith(" ") || txtUserText.Text.EndsWith(" "))
                {
                    string newValue = txtUserText.Text.Trim();
                    string msg = string.Format(LorraLin.Interface.Core.Properties.Resources.UserMemoValueXContainsSpacesTrimItToY, txtUserText.Text, newValue);
                    var answer = MessageBox.Show(this.GetTopLevelForm(), msg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    Log.Info("User answered '{0}' to question: {1}", answer, msg);
                    if (answer == DialogResult.Yes)
                    {
                        txtUserText.Text = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Composes one status sentence in several parts: the status with its icon, the last change
        /// time and verb, the modifying trader, the first base item's status description, and
        /// license restrictions. The panel is hidden when the result is empty.
        /// </summary>
        private void UpdateOrderStatus()
        {
            var virtOrd = _virtualOrder;
            VirtualOrderStatus? statusv = null;
            if (virtOrd != null)
            {
                statusv = DataManager.GetStatusForVoId(virtOrd.VirtualOrderID);
            }
            StringBuilder sb = new StringBuilder(32);
            if (virtOrd != null)
            {
                // With no status known for the VO, this branch sets no icon, so the previous image
                // stays.
                if (statusv.HasValue)
                {
                    switch (statusv.Value)
                    {
                        case VirtualOrderStatus.Active:
                            picOrderStatus.Image = LorraLin.Interface.Core.Properties.Resources.play_button;
                            sb.Append(LorraLin.Interface.Core.Properties.Resources.Active);
                            break;
                        case VirtualOrderStatus.Cancelled:
                            picOrderStatus.Image = LorraLin.Interface.Core.Properties.Resources.button_cancel;
                            sb.Append("Esta ordem foi Cancelada");
                            break;
                        case VirtualOrderStatus.Suspended:
                            picOrderStatus.Image = LorraLin.Interface.Core.Properties.Resources.pause_button;
                            sb.Append("Esta ordem está inativa. Ela não executará, salvo para fechar pernas em aberto");
                            break;
                        case VirtualOrderStatus.Executed:
                        case VirtualOrderStatus.Placed:
                            picOrderStatus.Image = LorraLin.Interface.Core.Properties.Resources.symbol_information;
                            sb.Append("Esta ordem está em estado '" + Utils.GetVoStatusName(statusv.Value));
                            break;
                        case VirtualOrderStatus.Error:
                            picOrderStatus.Image = LorraLin.Interface.Core.Properties.Resources.task_error;
                            sb.Append("Esta ordem está em estado de erro: ");
                            sb.Append(virtOrd.ErrorDescription);
                            sb.Append(". Clique em Ativar na lista de Ordens Robô para ignorar o erro e reenviar a ordem");
                            break;
                    }

                    // int.MaxValue means the live order. Any other index shows a snapshot, so the
                    // status is marked with the FinalStatus text.
                    if (_historyIndex == int.MaxValue)
                    {
                        sb.Append(". ");
                    }
                    else
                    {
                        sb.Append(" (" + LorraLin.Interface.Core.Properties.Resources.FinalStatus + "). ");
                    }
                }

                bool pointAlreadyAdded = false;
                // DateTime.MinValue means no change time. The time is shown in local time, and the
                // date is added only when ChangeDateTime's date is not today; for example "às
                // 14:03:22" versus "em 3-Mar-2020 às 14:03:22".
                if (virtOrd.ChangeDateTime != DateTime.MinValue)
                {
                    var localTime = virtOrd.ChangeDateTime.ToLocalTime();
                    string text;
                    if (virtOrd.ChangeDateTime.Date == DateTime.Today)
                    {
                        text = "às " + localTime.ToString("HH:mm:ss");
                    }
                    else
                    {
                        text = "em " + localTime.ToString("d-MMM-yyyy") + " às " + localTime.ToString("HH:mm:ss");
                    }
                    // The verb comes from the VO's own Status field, which can differ from the
                    // status DataManager reported above.
                    switch (virtOrd.Status)
                    {
                        case VirtualOrderStatus.Modified: sb.Append(LorraLin.Interface.Core.Properties.Resources.ModifiedFem); break;
                        case VirtualOrderStatus.ModifyRejected: sb.Append(LorraLin.Interface.Core.Properties.Resources.ModifyRejected12); break;
                        case VirtualOrderStatus.Cancelled: sb.Append(LorraLin.Interface.Core.Properties.Resources.CancelledFem); break;
                        case VirtualOrderStatus.Executed: sb.Append(LorraLin.Interface.Core.Properties.Resources.FinishedFem); break;
                        default: sb.Append(LorraLin.Interface.Core.Properties.Resources.ModifiedOrCreatedFem); break;
                    }
                    
                    // A rejected modify adds its error description, when present, before the time,
                    // for example ": <reason> às 14:03:22. ".
                    if (virtOrd.Status == VirtualOrderStatus.ModifyRejected)
                    {
                        if (!StringUtils.IsNullOrWhiteSpace(virtOrd.ErrorDescription))
                        {
                            sb.Append(": ");
                            sb.Append(virtOrd.ErrorDescription);
                        }

                        sb.Append(" ");
                        sb.Append(text);
                        sb.Append(". ");
                    }
                    else
                    {
                        sb.Append(" ");
                        sb.Append(text);
                        sb.Append(". ");
                    }

                    pointAlreadyAdded = true;
                }

                // The modifying trader is shown only when the server protocol is version 58 or
                // later and the modifier differs from the owner. If no change sentence was written
                // above, a "Modificada/criada" lead-in is added first.
                if (ClientManager.RobotClient.ProtocolVersion >= 58
                    && virtOrd.ModifyingTraderID != null
                    && virtOrd.ModifyingTraderID != virtOrd.TraderID)
                {
                    if (!pointAlreadyAdded)
                        sb.Append("Modificada/criada");
                    sb.AppendFormat(" por {0}. ", virtOrd.ModifyingTraderID);
                }

                // The null-conditional covers a VO with no base item; an empty description adds
                // nothing.
                var firstBaseVirtualOrderItemFor = DataManager.GetFirstBaseVirtualOrderItemFor(virtOrd.VirtualOrderID);
                var msg = firstBaseVirtualOrderItemFor?.StatusDescription;
                if (!string.IsNullOrEmpty(msg))
                {
                    sb.Append(msg);
                    sb.Append(". ");
                }
            }
            else
            {
                picOrderStatus.Image = LorraLin.Interface.Core.Properties.Resources.symbol_information;
            }

            IUserLicense userLicense = DataManager.UserLicense;
            if (userLicense != null)
            {
                // The license is checked against the order as currently built from the form, not
                // the saved VO, so the limits reflect the edited ticket.
                RobotOrderCount robotOrderCount = userLicense.GetCountFor(BuildVirtualOrder(ExportOptions.None));
                List<tuple<double, string>> restrictions = new List<tuple<double, string>>();
                BuildUserLicenseStatus(restrictions, robotOrderCount);

                // Each entry's first element is the remaining allowance, which can be negative.
                // The list is sorted with the tuple type's own ordering.
                restrictions.Sort();

                if (restrictions.Count != 0)
                {
                    // " - " separates the license part only when status text already precedes it.
                    if (sb.Length != 0)
                    {
                        sb.Append(" - ");
                    }
                    sb.AppendFormat(LorraLin.Interface.Core.Properties.Resources.LicPackRestructions16 + userLicense.PackageName + ": ");

                    for (int i = 0; i < restrictions.Count; i++)
                    {
                        if (i != 0)
                        {
                            sb.Append("; ");
                        }
                        sb.Append(restrictions[i].Second);
                    }
                }
            }

            lblOrderStatus.Text = sb.ToString();
            pnlOrderStatus.Visible = lblOrderStatus.Text.Length != 0;
        }

        /// <summary>
        /// Adds one (remaining, description) entry for each limit of the package; a limit of
        /// int.MaxValue means unlimited and is skipped. For example, AllowedActive 10 with 7 active
        /// legs gives remaining 3 and "(7 estrat. / 10 estrat.)".
        /// </summary>
        private void BuildUserLicenseStatus(List<tuple<double, string>> list, RobotOrderCount count)
        {
            var pkg = count.Package;
            if (pkg.AllowedActive != int.MaxValue)
            {
                int numActive = count.NumActiveLegs;
                list.Add(tuple.Make((double)(pkg.AllowedActive - numActive), 
                    string.Format("Estratégias '{0}' ativas ({1} estrat. / {2} estrat.)", pkg.Name, numActive, pkg.AllowedActive)));
            }
            if (pkg.AllowedActiveOrSuspended != int.MaxValue)
            {
                int numActiveOrSus = count.NumActiveLegs + count.NumSuspendedLegs;
                list.Add(tuple.Make((double)(pkg.AllowedActiveOrSuspended - count.NumActiveLegs - count.NumSuspendedLegs),
                    string.Format("Estratégias '{0}' ativas ou inativas ({1} estrat. / {2} estrat.)", pkg.Name, numActiveOrSus, pkg.AllowedActiveOrSuspended)));
            }
            if (pkg.AllowedActiveLegs != int.MaxValue)
            {
                int numActive = count.NumActiveLegs;
                list.Add(tuple.Make((double)(pkg.AllowedActiveLegs - numActive),
                    string.Format("Estratégias '{0}' ativas ({1} pernas / {2} pernas)", pkg.Name, numActive, pkg.AllowedActiveLegs)));
            }
            if (pkg.AllowedActiveOrSuspendedLegs != int.MaxValue)
            {
                int numActiveOrSus = count.NumActiveLegs + count.NumSuspendedLegs;
                list.Add(tuple.Make((double)(pkg.AllowedActiveOrSuspendedLegs - numActiveOrSus),
                    string.Format("Estratégias '{0}' ativas ou inativas ({1} pernas / {2} pernas)", pkg.Name, numActiveOrSus, pkg.AllowedActiveOrSuspendedLegs)));
            }

            if (pkg.AllowedOrdersPlacedPerDay != int.MaxValue)
            {
                int numPlacedPerDay = count.NumPlaced;
                list.Add(tuple.Make((double)(pkg.AllowedOrdersPlacedPerDay - numPlacedPerDay), 
                    string.Format("Estratégias '{0}' colocadas no dia ({1} estrat. / {2} estrat.)", pkg.Name, numPlacedPerDay, pkg.AllowedOrdersPlacedPerDay)));
            }
            if (pkg.AllowedOrdersPlacedPerMonth != int.MaxValue)
            {
                int numPlacedPerDay = count.NumPlacedInMonth;
                list.Add(tuple.Make((double)(pkg.AllowedOrdersPlacedPerMonth - numPlacedPerDay), 
                    string.Format("Estratégias '{0}' colocadas no mês ({1} estrat. / {2} estrat.)", pkg.Name, numPlacedPerDay, pkg.AllowedOrdersPlacedPerMonth)));
            }

            // The parent package's limits are added to the same list by recursion, which ends at a
            // count with no parent.
            if (count.ParentCount != null)
            {
                BuildUserLicenseStatus(list, count.ParentCount);
            }
        }

        private void tsiUpdateLicense_Click(object sender, EventArgs e)
        {
            UpdateOrderStatusWithHighlight();
        }

        /// <summary>
        /// Refreshes the status and underlines it. The timer's first tick removes the underline and
        /// stops itself, so each highlight lasts one interval.
        /// </summary>
        private void UpdateOrderStatusWithHighlight()
        {
            UpdateOrderStatus();
            lblOrderStatus.Font = Utils.SetFontUnderline(lblOrderStatus.Font, true);
            tmStatusHighlight.Enabled = true;
        }

        private void tmStatusHighlight_Tick(object sender, EventArgs e)
        {
            lblOrderStatus.Font = Utils.SetFontUnderline(lblOrderStatus.Font, false);
            tmStatusHighlight.Enabled = false;
        }

        /// <summary>
        /// Walks the whole control tree and hooks Click on every ComboBox. Removing the handler
        /// before adding it keeps a single subscription when the same controls are walked again.
        /// </summary>
        private void FocusControlsOnClick(Control control)
        {
            ComboBox cmb = control as ComboBox;
            if (cmb != null)
            {
                cmb.Click -= FocusContorlOnClick;
                cmb.Click += FocusContorlOnClick;
            }
            foreach (Control child in control.Controls)
            {
                FocusControlsOnClick(child);
            }
        }

        private void FocusContorlOnClick(object sender, EventArgs e)
        {
            // Focus is taken only when the clicked control does not already have it.
            Control control = (Control)sender;
            if (!control.Focused)
            {
                control.Focus();
            }
        }

        /// <summary>
        /// Saves the visible columns' DataPropertyName values in display order under the multi-edit
        /// group name; hidden columns are left out. For example, columns A, B and C at display
        /// indexes 2, 0 and 1 are saved as B, C, A.
        /// </summary>
        private void dtgMultiEdit_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            DataGridView dtg = (DataGridView)sender;
            List<DataGridViewColumn> list = new List<DataGridViewColumn>(dtg.Columns.Count);
            foreach (DataGridViewColumn c in dtg.Columns)
            {
                if (c.Visible)
                    list.Add(c);
            }
            list.Sort((a, b) => a.DisplayIndex - b.DisplayIndex);

            string groupName = _multiEdit.MultiEditGroup.GroupName;
            
            List<string> columnOrder = list.Select(c => c.DataPropertyName).ToList();
            Config.User.SetMultiEditColumnOrder(groupName, columnOrder);
        }

        /// <summary>
        /// Combines the two desk ids. If only one is set it is used, and if both are set and equal
        /// that value is used. If both are set and differ, an error is shown and nothing is
        /// imported. If neither is set, nothing happens.
        /// </summary>
        private void ImportIssuer(int issuerIndex, ComboBox cmb, string deskIdBvsp, string deskIdBmf, string issuerFieldDesc)
        {
            string deskId = null;
            if (!string.IsNullOrEmpty(deskIdBvsp))
            {
                if (string.IsNullOrEmpty(deskIdBmf))
                {
                    deskId = deskIdBvsp;
                }
                else
                {
                    if (deskIdBvsp == deskIdBmf)
                    {
                        deskId = deskIdBvsp;
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format(LorraLin.Interface.Core.Properties.Resources.InterfaceDoesNotSupportDifferentBVSPAndBMFDeskIDs, deskIdBvsp, deskIdBmf), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else if (!string.IsNullOrEmpty(deskIdBmf))
            {
                deskId = deskIdBmf;
            }
            if (!string.IsNullOrEmpty(deskId))
            {
                // The text is set first so a desk id with no matching item still appears. The
                // first item whose Code matches is then selected, and every item is cast to
                // DataItem<Issuer>. ValidateIssuer runs whether or not a match was found.
                cmb.Text = deskId;
                for (int i = 0; i < cmb.Items.Count; i++)
                {
                    DataItem<Issuer> issuer = (DataItem<Issuer>)cmb.Items[i];
                    if (issuer.Value.Code == deskId)
                    {
                        cmb.SelectedIndex = i;
                        break;
                    }
                }
                ValidateIssuer(issuerIndex, cmb, deskId, issuerFieldDesc);
            }
        }

        /// <summary>
        /// When the form is hosted inside another top-level form, that form gets the same result,
        /// so closing it reports the same outcome.
        /// </summary>
        private void SetDialogResult(DialogResult result)
        {
            this.DialogResult = result;
            Form topLevelForm = this.GetTopLevelForm();
            if (topLevelForm != null && topLevelForm != this)
            {
                topLevelForm.DialogResult = result;
            }
        }


        private void tsiTicketManualResize_Click(object sender, EventArgs e)
        {
            // The choice is saved to user config. Turning it on makes the hosting form sizable,
            // clears its minimum size and enables scrolling. Turning it off restores a fixed
            // border and disables scrolling but leaves MinimumSize empty.
            Config.User.AllowTicketResize = tsiTicketManualResize.Checked;

            Form frm = this.GetTopLevelForm();
            if (tsiTicketManualResize.Checked)
            {
                frm.FormBorderStyle = FormBorderStyle.Sizable;
                frm.MinimumSize = Size.Empty;
                frm.AutoScroll = true;
            }
            else
            {
                frm.FormBorderStyle = FormBorderStyle.FixedSingle;
                frm.AutoScroll = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
