/*
 * Keeps the virtual-order list's filter object `_voFilter` in step with the form's filter
 * controls. The account, underlying-symbol and date handlers write control values into the filter
 * while holding its `SyncRoot`, and `UpdateUiFromData` copies a filter's state back into the
 * controls. The `_selfUpdate` lock marks changes made by code: `UpdateVoAccount` then returns
 * early, and the date handlers skip the history check and list refresh. Date changes also ask
 * `HistoryManager` which past days are loaded or still need requesting. When a normal tab's range
 * starts before today, that range is handed to a separate history tab, either an existing one or a
 * newly created one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.UiSupport;
using LorraLin.Logging;
using Telerik.WinControls.UI;
using Size = System.Drawing.Size;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        /// <summary>
        /// Returns the client for the account combo. A selected `DataItem&lt;ITradingClient&gt;`
        /// takes priority; otherwise the typed text is parsed. Returns null when there is no
        /// selection and no text, or when free text cannot be placed because neither exchange flag
        /// is set.
        /// </summary>
        private TradingClient SelectedClient()
        {
            bool filterBvsp, filterBmf;
            // These two flags only matter for free text without the "(x/y)" form; they decide
            // which account slots that text fills.
            _utils.GetSymbolTypesExchanges(out filterBvsp, out filterBmf);

            if (cddlVoAccount.SelectedIndex != -1)
            {
                object selected = cddlVoAccount.SelectedItem;
                var item = selected as DataItem<ITradingClient>;
                if (item != null)
                {
                    var trClient = item.Value;
                    // The as-cast gives null for any `ITradingClient` that is not a
                    // `TradingClient`; `UpdateVoAccount` then substitutes an empty
                    // `TradingClient`.
                    return trClient as TradingClient;
                }
            }

            if (cddlVoAccount.Text.Trim().Length > 0)
            {
                // Matches text such as "Name (123 / 456)": group 1 holds the digits before the
                // slash (Bvsp), group 2 those after it (Bmf), with optional spaces around the
                // slash.
                string pattern = @"\((\d+)\s*/\s*(\d+)\)";
                var match = Regex.Match(cddlVoAccount.Text, pattern);

                string str;
                if (!match.Success)
                {
                    // The trimmed text is passed as the Bvsp argument, the Bmf argument, or both,
                    // depending on which exchange flags are set.
                    str = cddlVoAccount.Text.Trim();
                    if (filterBvsp && !filterBmf)
                        return new TradingClient("?", str);
                    if (filterBmf && !filterBvsp)
                        return new TradingClient("?", null, str);
                    if (filterBmf && filterBvsp)
                        return new TradingClient("?", str, str);
                    // With neither exchange flag set, free text cannot be assigned to an account,
                    // so no client is produced.
                    return null;
                }
                var bvspStr = match.Groups[1].Value; // Captura o número antes da barra
                var bmfStr = match.Groups[2].Value;  // Captura o número depois da barra
                return new TradingClient("?", bvspStr.Trim(), bmfStr.Trim());
            }
            return null;
        }


        /// <summary>
        /// Rebuilds the accepted Bvsp and Bmf account sets of `_voFilter` from the account combo,
        /// then notifies real orders in `ShowAll` mode and refreshes the caption. Any exception is
        /// logged and not rethrown.
        /// </summary>
        private void UpdateVoAccount()
        {
            // When code such as `UpdateUiFromData` is filling the controls, the filter must not be
            // rebuilt from half-loaded combo text.
            if (_selfUpdate.Locked) return;

            try
            {
                Log.Trace("VoAccount_Leave( {0} )", cddlVoAccount.Text);

                using (Safe.Lock(_voFilter.SyncRoot))
                {
                    // The filter is rebuilt only when there is text and either the selected index
                    // is not 0 or some underlying symbol is checked; in every other case the
                    // account filter is just cleared.
                    if ((cddlVoAccount.Text.Trim().Length > 0 && cddlVoAccount.SelectedIndex != 0) || (cddlVoAccount.Text.Trim().Length > 0 && cddlVoUnderlyingSymbol.CheckedItems.Count != 0))
                    {

                        // Clearing first means the accepted sets end up holding only the accounts
                        // named in the current text, not ones left over from earlier edits.
                        _voFilter.ClearValidClientAccounts();

                        TradingClient client;

                        client = SelectedClient();
                        if (client == null)
                            client = new TradingClient();

                        var acc = "";
                        var bmf = "";
                        // When `SelectedClient` yielded no account numbers, for example the empty
                        // client substituted for null, `ParseAccountInfo` derives them from the
                        // whole combo text.
                        if (string.IsNullOrEmpty(client.BvspAccount) && string.IsNullOrEmpty(client.BmfAccount))
                        {
                            ParseAccountInfo(cddlVoAccount.Text, out acc, out bmf);
                            client.BvspAccount = acc;
                            client.BmfAccount = bmf;
                        }



                        // The `AllClients` instance adds nothing, so choosing it leaves the
                        // account filter empty after the clear above.
                        if (client != TradingClient.AllClients && client != null)
                        {
                            // With one or no checked item, the whole text counts as a single
                            // account. With several, the text is split by `FILTER_SEPARATORS` and
                            // each piece is parsed and added separately.
                            if (cddlVoAccount.CheckedItems.Count <= 1)
                            {
                                UpdateFilterAndAddItem(client, cddlVoAccount.Text.Trim());
                            }
                            else
                            {
                                string[] individualItemsText = cddlVoAccount.Text.Split(FILTER_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
                                foreach (var strAccount in individualItemsText)
                                {
                                    ParseAccountInfo(strAccount, out acc, out bmf);

                                    // The same client object is reused for every piece. Its
                                    // accounts are overwritten just before each
                                    // `UpdateFilterAndAddItem` call, which reads them at once, so
                                    // each piece's accounts reach the filter.
                                    client.BvspAccount = acc;
                                    client.BmfAccount = bmf;

                                    UpdateFilterAndAddItem(client, strAccount);
                                }

                            }
                        }
                    }
                    else
                    {
                        _voFilter.ClearValidClientAccounts();
                    }
                }

                // Only in `ShowAll` mode is the real-order filter also told about the change, with
                // a null argument.
                switch (ShowRoMode)
                {
                    case ShowRoModes.ShowAll:
                        OnRealOrderFilterUpdated(null);
                        break;
                }

                UpdateFilterCaption();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Example: "Ana (123/456);" loses its semicolons, the parenthesised "123/456" is split at
        /// the slash, and the result is bvsp "123", bmf "456". Text without parentheses, such as
        /// "789", sets both to "789". Parenthesised content that does not split into exactly two
        /// parts, such as "(123)", leaves both empty.
        /// </summary>
        private void ParseAccountInfo(string str, out string bvsp, out string bmf)
        {
            bvsp = "";
            bmf = "";
            if (str.Contains(";"))
            {
                str = str.Replace(";", "");
            }
            // Only the first parenthesised group in the text is examined.
            var match = Regex.Match(str, @"\(([^)]+)\)");

            if (match.Success)
            {

                var contentInParentheses = match.Groups[1].Value.Trim();

                // Divide o conteúdo entre parênteses pela barra e remove espaços em branco
                string[] splitContent = contentInParentheses.Split('/');

                if (splitContent.Length == 2) // Espera-se que contenha duas partes
                {
                    bvsp = splitContent[0].Trim(); // Antes da barra
                    bmf = splitContent[1].Trim(); // Depois da barra
                }
            }
            else
            {
                bvsp = str.Trim();
                bmf = str.Trim();
            }
        }



        /// <summary>
        /// Adds the client's non-empty accounts to the filter's accepted sets, then makes sure the
        /// account text appears as a checked item in the combo, also recording it in
        /// `_ddlVoAccount`.
        /// </summary>
        private void UpdateFilterAndAddItem(TradingClient client, string str)
        {
            if (str.Contains(";"))
            {
                str = str.Replace(";", "");
            }
            if (!string.IsNullOrEmpty(client.BvspAccount))
            {
                _voFilter.AddAcceptedBvspAccount(client.BvspAccount);
            }
            if (!string.IsNullOrEmpty(client.BmfAccount))
            {
                _voFilter.AddAcceptedBmfAccount(client.BmfAccount);
            }


            if (!cddlVoAccount.Items.Contains(str.Trim()))
            {

                var accountItem = new RadCheckedListDataItem();
                accountItem.Text = str;

                // This second check compares item texts, so an item is added only when its text is
                // non-empty and no existing item already shows it; this keeps repeated edits from
                // duplicating entries.
                var checkedList = cddlVoAccount.Items.Any(account => account.Text == str);

                if (!string.IsNullOrEmpty(accountItem.Text) && !checkedList)
                {
                    _ddlVoAccount.Add(accountItem);
                    cddlVoAccount.Items.Add(accountItem);
                    // The item is checked after it has been added to both lists, so it appears as
                    // an active filter entry.
                    accountItem.Checked = true;
                }
            }
        }


        /// <summary>
        /// Rebuilds `_voFilter.UnderlyingSymbols` from the symbol combo on every check change. The
        /// virtual-order lists and the filter are locked together so no list reads a half-built
        /// symbol set. The refresh and caption update run after the locks are released.
        /// </summary>
        void cmbVoUnderlyingSymbol_ItemCheckedChanged(object sender, RadCheckedListDataItemEventArgs e)
        {
            using (Safe.LockMulti(DataManager.VirtualOrders.SyncRoot, DataManager.VisibleVirtualOrders.SyncRoot, _voFilter.SyncRoot))
            {
                if (cddlVoUnderlyingSymbol.Text.Trim().Length > 0)
                {
                    _voFilter.UnderlyingSymbols.Clear();

                    // With nothing checked, the whole typed text, minus semicolons, is taken as
                    // one symbol; otherwise each separated entry of the text becomes a symbol.
                    if (cddlVoUnderlyingSymbol.CheckedItems.Count == 0)
                    {
                        var underlyingSymbol = cddlVoUnderlyingSymbol.Text;

                        if (cddlVoUnderlyingSymbol.Text.Contains(';'))
                        {
                            underlyingSymbol = cddlVoUnderlyingSymbol.Text.Replace(";", "");
                        }


                        _voFilter.UnderlyingSymbols.Set(underlyingSymbol.Trim());
                    }
                    else
                    {
                        string[] individualItemsText = cddlVoUnderlyingSymbol.Text.Split(FILTER_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var underlyingSymbolText in individualItemsText)
                        {
                            _voFilter.UnderlyingSymbols.Set(underlyingSymbolText.Trim());
                        }
                    }
                }
                else
                {
                    // Empty text calls `SetAll` instead of naming individual symbols.
                    _voFilter.UnderlyingSymbols.SetAll();
                }
            }
            RefreshVoList();
            UpdateFilterCaption();
        }

        private void tmHideRequestHistory_Tick(object sender, EventArgs e)
        {
            // Hides the request-history panel and re-enables it, then stops the timer so this runs
            // once per start.
            flpRequestHistory.Visible = false;
            flpRequestHistory.Enabled = true;
            tmHideRequestHistory.Stop();
        }

        private void dtpFilterStart_CloseUp(object sender, EventArgs e)
        {
            // While a calendar is open, `ValueChanged` skips
            // `CheckHistoryCombinedWithTodayOrders`; the check runs once here when the calendar
            // closes, so browsing dates does not raise tab dialogs along the way.
            _filterStartDroppedDown = false;

            CheckHistoryCombinedWithTodayOrders();
        }

        private void dtpFilterStart_DropDown(object sender, EventArgs e)
        {
            _filterStartDroppedDown = true;
        }

        private void dtpFilterEnd_CloseUp(object sender, EventArgs e)
        {
            // Same pattern as the start picker: the deferred history check runs once the end
            // calendar closes.
            _filterEndDroppedDown = false;

            CheckHistoryCombinedWithTodayOrders();
        }

        private void dtpFilterEnd_DropDown(object sender, EventArgs e)
        {
            _filterEndDroppedDown = true;
        }

        private void tsiRequestSupport_Click(object sender, EventArgs e)
        {
            // Builds a comma-separated list of the selected orders' `FullVirtualOrderId` values
            // for the support link. An id is skipped when it already occurs as a substring of the
            // list built so far.
            string vosIds = "";
            var vos = GetSelectedVoItems(false);
            for (var i = 0; i < vos.Count; i++)
            {
                if (vosIds.IndexOf(vos[i].FullVirtualOrderId) == -1)
                {
                    if (i > 0)
                        vosIds += ", ";
                    vosIds += vos[i].FullVirtualOrderId;
                }
            }
            // `Process.Start` opens the generated support link with the system's default handler.
            Process.Start(FrmMain.Instance.GenerateSupportLink(vosIds));
        }

        /// <summary>
        /// Atualizar tamanho do combobox de autocomplete, com os tamanhos fixos que o combobox tem.
        /// </summary>
        private void UpdateAutoCompleteChkDropList(RadCheckedDropDownList list)
        {
            (list.CheckedDropDownListElement.AutoCompleteEditableAreaElement.AutoCompleteTextBox).DropDownMinSize = new Size(list.Size.Width, 70);
            // The autocomplete drop-down is at least as wide as the control and 70 pixels high,
            // and its items size themselves to their text.
            list.CheckedDropDownListElement.AutoCompleteEditableAreaElement.AutoCompleteTextBox.CheckedAutoCompleteBoxListElement.AutoSizeItems = true;
        }

        /// <summary>
        /// Atualizar tamanho do combobox.
        /// </summary>
        private void UpdateDropDownMinSize(RadCheckedDropDownList list)
        {
            // The drop-down is at least as wide as the control and 75 pixels high.
            list.CheckedDropDownListElement.DropDownMinSize = new Size(list.Size.Width, 75);
        }

        /// <summary>
        /// Returns true when the combo's text and check states agree: empty text with nothing
        /// checked, or every separated text entry matching the text of some checked item. A null
        /// control gives false, and so does text with no checked items. Example: text "A" plus
        /// separator plus "B", with only A checked, gives false.
        /// </summary>
        private bool ItemCheckedInRadCheckList(RadCheckedDropDownList control)
        {
            if (control == null)
            {
                return false;
            }

            var text = control.Text;

            /// caso não tenha nada no texto, ele tem que pegar se tem algum item checkado, caso tenha ele retorna false para recarregar a grid com o filtro marcado
            if (string.IsNullOrEmpty(text))
            {
                return control.CheckedItems.Count == 0;
            }


            /// caso tenha texto no controle sem item marcado retorna false; senão verifica se todos os itens do texto estão marcados
            if (control.CheckedItems.Count == 0)
            {
                return false;
            }

            string[] individualItemsText = text.Split(FILTER_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);

            return individualItemsText.All(filter => control.CheckedItems.Any(item => item.Text == filter));
        }

        private void dtpFilterStart_ValueChanged(object sender, EventArgs e)
        {
            // Read before `CreateLock`, because inside the lock `Locked` is always true; this
            // records whether the change came from code.
            var selfChange = _selfUpdate.Locked;

            using (_selfUpdate.CreateLock())
            {
                using (Safe.Lock(_voFilter.SyncRoot))
                {
                    if (chkFilterRange.Checked)
                    {
                        _voFilter.MinDate = dtpFilterStart.Value;
                        _voFilter.MaxDate = dtpFilterEnd.Value;
                    }
                    else
                    {
                        // Single-day mode: the end picker mirrors the start, and both filter
                        // bounds take the start value. With range mode off, the end picker's own
                        // handler returns at once.
                        dtpFilterEnd.Value = dtpFilterStart.Value;

                        _voFilter.MinDate = dtpFilterStart.Value;
                        _voFilter.MaxDate = dtpFilterStart.Value;
                    }
                }

                // Only user changes run the history check and the list refresh; code-driven
                // changes just update the caption.
                if (!selfChange)
                {
                    if (!_filterStartDroppedDown)
                    {
                        CheckHistoryCombinedWithTodayOrders();
                    }

                    RefreshVoList();
                }

                UpdateFilterCaption();
            }

            // This runs after the `_selfUpdate` lock is released. In range mode, moving the end up
            // to the start therefore fires the end handler as a user change, which stores
            // `MaxDate` and refreshes.
            if (dtpFilterEnd.Value < dtpFilterStart.Value)
            {
                dtpFilterEnd.Value = dtpFilterStart.Value;
            }

            // History days are requested automatically only for user changes.
            OnStartEndDateChanged(!selfChange);

            // Stamps the time of the latest date change in UTC.
            _filterDateChangeDateTime = DateTime.UtcNow;
        }

        private void dtpFilterEnd_ValueChanged(object sender, EventArgs e)
        {
            // In single-day mode the start handler drives both dates, so end changes are ignored
            // here.
            if (!chkFilterRange.Checked) return;

            var selfChange = _selfUpdate.Locked;
            using (_selfUpdate.CreateLock())
            {
                if (!selfChange)
                {
                    if (!_filterEndDroppedDown)
                    {
                        CheckHistoryCombinedWithTodayOrders();
                    }
                }

                using (Safe.Lock(_voFilter.SyncRoot))
                {
                    _voFilter.MaxDate = dtpFilterEnd.Value;
                }

                if (!selfChange)
                {
                    RefreshVoList();
                }

                UpdateFilterCaption();
            }

            // Keeps start no later than end. Example: start 15th, end set to the 12th, so start
            // becomes the 12th. That fires the start handler, which in range mode stores
            // 12th–12th.
            if (dtpFilterStart.Value > dtpFilterEnd.Value)
            {
                dtpFilterStart.Value = dtpFilterEnd.Value;
            }

            OnStartEndDateChanged(!selfChange);

            _filterDateChangeDateTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Asks `HistoryManager` about every day in the shown range. Days still to request are
        /// shown in the request panel with their count. The progress label then shows, in order of
        /// priority: requests started, a message, the count loaded from file, or
        /// loaded-versus-server days.
        /// </summary>
        private void OnStartEndDateChanged(bool autoRequest)
        {
            Log.Trace("FrmVirtualOrderList.OnStartEndDateChanged[{0}]( autoRequest={0} ) - Start={1} End={2}", autoRequest, dtpFilterStart.Value, dtpFilterEnd.Value, Title);

            DateTime end;
            // In single-day mode the range is only the start day.
            if (chkFilterRange.Checked)
                end = dtpFilterEnd.Value;
            else
                end = dtpFilterStart.Value;

            var listToRequest = HistoryManager.CheckRequestDateRange(dtpFilterStart.Value, end, Log.Level.Trace, autoRequest, out var requested, out var loadedFromFile, out var msg);
            UpdateFilterCaption();

            if (listToRequest.Count > 0)
            {
                // Uses `Resources.Day` for exactly one date and `Resources.Days` otherwise, giving
                // a label like "(3 days)".
                string days = listToRequest.Count == 1 ? Resources.Day.ToLower() : Resources.Days.ToLower();
                // Kept so a later request can use the same list of dates.
                _datesToRequest = listToRequest;
                lblRequestHistory.Text = string.Format("({0} {1})", listToRequest.Count, days);
                flpRequestHistory.Visible = true;
            }
            else
            {
                flpRequestHistory.Visible = false;
            }

            if (requested != null && requested.Count > 0)
            {
                lblHistoryRequestProgress.Text = Resources.RequestingData + "...";
                if (requested.Count > 1)
                    lblHistoryRequestProgress.Text += " " + string.Format(Resources.XDays, requested.Count);
                lblHistoryRequestProgress.Visible = true;
                // Starting requests binds the progress helper so `HistoryManager` can update the
                // label as data arrives.
                CheckCreateHistoryLoaderProgress();
            }
            else if (!string.IsNullOrEmpty(msg))
            {
                lblHistoryRequestProgress.Text = msg;
                lblHistoryRequestProgress.Visible = true;
            }
            else if (loadedFromFile.Count != 0)
            {
                lblHistoryRequestProgress.Text = string.Format(Resources.XLoadedFromLocalFile, loadedFromFile.Count);
                lblHistoryRequestProgress.Visible = true;
            }
            else
            {
                int numLoaded, numServer;
                HistoryManager.GetNumberOfLoadedAndServerDays(dtpFilterStart.Value, end, out numLoaded, out numServer);

                // When no day is loaded, the label is left unchanged. Example: 3 loaded of 5 on
                // the server gives the `LoadedX0OfX1` text with 3 and 5, while 5 of 5 gives
                // `Loaded` plus " (5)".
                if (numLoaded != 0)
                {
                    if (numLoaded <= 1)
                    {
                        lblHistoryRequestProgress.Text = Resources.Loaded;
                    }
                    else
                    {
                        if (numLoaded >= numServer)
                        {
                            lblHistoryRequestProgress.Text = Resources.Loaded + " (" + numLoaded + ")";
                        }
                        else
                        {
                            lblHistoryRequestProgress.Text = string.Format(Resources.LoadedX0OfX1, numLoaded, numServer);
                        }
                    }
                    lblHistoryRequestProgress.Visible = true;
                }
            }
        }

        /// <summary>
        /// Applies the rule that today's orders and history are not shown in one tab. The current
        /// date comes from the context's `ITimeSource`. On a history tab, an end of today or later
        /// is moved back one day. On a normal tab, a start before today sends the range to a
        /// history tab and resets this tab to today. A start of today or later turns a history tab
        /// back into a normal tab.
        /// </summary>
        private void CheckHistoryCombinedWithTodayOrders()
        {
            var now = _context.Get<ITimeSource>().GetCurrentDateTime();

            var today = now.Date;
            if (dtpFilterStart.Value < today)
            {
                if (dtpFilterEnd.Value >= today && IsHistoryTab)
                {
                    // Example: on a history tab, an end of today becomes yesterday. That
                    // assignment fires the end handler again, which re-runs this check.
                    dtpFilterEnd.Value = dtpFilterEnd.Value.AddDays(-1);
                    return;
                }
                if (!IsHistoryTab)
                {
                    CheckCreateOrActiveHistoryTab(dtpFilterStart.Value, dtpFilterEnd.Value);
                    // The range is passed on before the pickers are reset; resetting them fires
                    // their handlers with a start that is no longer before today.
                    dtpFilterStart.Value = today;
                    dtpFilterEnd.Value = today;
                    return;
                }
            }
            else if (IsHistoryTab)
            {
                IsHistoryTab = false;
            }
        }

        private void CheckCreateOrActiveHistoryTab(DateTime startDate, DateTime endDate)
        {
            var now = _context.Get<ITimeSource>().GetCurrentDateTime();
            var today = now.Date;

            FrmVirtualOrderList frmVoHist = null;
            if (endDate.Date >= today)
                endDate = today.AddDays(-1);

            // Picks the first other `FrmVirtualOrderList` flagged as a history tab, if any.
            foreach (var frm in WindowManager.Windows)
            {
                if (frm == this) continue;
                var frmVoHistCandidate = frm as FrmVirtualOrderList;
                if (frmVoHistCandidate!=null && frmVoHistCandidate.IsHistoryTab)
                {
                    frmVoHist = frmVoHistCandidate;
                    break;
                }
            }

            var msg = Resources.FilterCantShowTodaysOrdersWithHistory + Environment.NewLine + Environment.NewLine;
            if (frmVoHist != null)
            {
                string strDate;
                if (frmVoHist.DtpFilterStart.Value != frmVoHist.DtpFilterEnd.Value)
                    strDate = frmVoHist.DtpFilterStart.Value.ToShortDateString() + " " + Resources.ToAbrev2.ToLower() + " " + frmVoHist.DtpFilterEnd.Value.ToShortDateString();
                else
                    strDate = frmVoHist.DtpFilterStart.Value.ToShortDateString();

                msg += String.Format(Resources.RobotHistoryTheIsATabFilteringX, strDate);
                var res = MessageBox.Show(FrmMain.Instance, msg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                Log.Info(Resources.UserAnsweredX0ToQuestionX1, res, msg);
                // Yes reuses the existing history tab by copying range mode and dates, then
                // activating it. No falls through and creates a new tab. When no history tab
                // exists, an OK message is shown first.
                if (res == DialogResult.Yes)
                {
                    frmVoHist.IsHistoryTab = true;
                    frmVoHist.chkFilterRange.Checked = chkFilterRange.Checked;
                    frmVoHist.DtpFilterStart.Value = dtpFilterStart.Value;
                    frmVoHist.DtpFilterEnd.Value = dtpFilterEnd.Value;
                    WindowManager.ActivateWindow(frmVoHist);
                    return;
                }
            }
            else
            {
                msg += Resources.RobotHostoryANewTabWillBeCreated;
                MessageBox.Show(FrmMain.Instance, msg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                Log.Info(msg);
            }

            frmVoHist = new FrmVirtualOrderList(_context);
            frmVoHist.IsHistoryTab = true;
            frmVoHist.FilterVisible = true;
            frmVoHist.chkFilterRange.Checked = chkFilterRange.Checked;
            var start = dtpFilterStart.Value;
            // `MinDate` is lowered before `Value` is set because a `DateTimePicker` throws
            // `ArgumentOutOfRangeException` for a value below its `MinDate`.
            if (frmVoHist.DtpFilterStart.MinDate > start)
                frmVoHist.DtpFilterStart.MinDate = start;
            var end = dtpFilterEnd.Value;
            if (frmVoHist.DtpFilterEnd.MinDate> end)
                frmVoHist.DtpFilterEnd.MinDate = end;
            frmVoHist.DtpFilterStart.Value = start;
            frmVoHist.DtpFilterEnd.Value = end;

            // The new form is shown as a tab through the window manager.
            WindowManager.AddNewTabbedWindow(frmVoHist);
        }

        /// <summary>
        /// Creates the progress helper once per form and binds it to `lblHistoryRequestProgress`.
        /// It clears any forced text, then registers the helper as `HistoryManager`'s progress
        /// target, replacing the previous one.
        /// </summary>
        private void CheckCreateHistoryLoaderProgress()
        {
            if (_historyLoaderLabelProgress == null)
            {
                _historyLoaderLabelProgress = new HistoryLoaderLabelProgress();
                _historyLoaderLabelProgress.Label = lblHistoryRequestProgress;
            }
            _historyLoaderLabelProgress.ForceText = null;
            HistoryManager.HistoryLoaderLabelProgress = _historyLoaderLabelProgress;
        }

        /// <summary>
        /// Pushes `_voFilter`, and `_roFilter`'s status set, back into the controls. This runs
        /// under the `_selfUpdate` lock, so handlers fired by these assignments treat them as code
        /// changes. Bvsp accounts take precedence, and Bmf accounts are used only when there are
        /// none. Status and strategy items are checked only when their combo has nothing checked
        /// yet.
        /// </summary>
        private void UpdateUiFromData()
        {
            using (_selfUpdate.CreateLock())
            {
                if (_voFilter.AcceptedBvspAccounts.Count > 0)
                {
                    foreach (var account in _voFilter.AcceptedBvspAccounts)
                    {
                        CheckFilterItems(account, cddlVoAccount, _ddlVoAccount, _filteredVoAccount);
                    }
                }
                else if (_voFilter.AcceptedBmfAccounts.Count > 0)
                {
                    foreach (var account in _voFilter.AcceptedBmfAccounts)
                    {
                        CheckFilterItems(account, cddlVoAccount, _ddlVoAccount, _filteredVoAccount);
                    }
                }
                if (_voFilter.UnderlyingSymbols.Count > 0)
                {
                    List<string> underlyingSymbols = new List<string>();
                    underlyingSymbols.AddRange(_voFilter.UnderlyingSymbols.Values);

                    foreach (var item in underlyingSymbols)
                    {
                        CheckFilterItems(item, cddlVoUnderlyingSymbol, _ddlVoUnderlyingSymbol, _filteredUnderlyingSymbolItems);
                    }
                }
                if (_voFilter.AcceptedTraderIds.Count > 0)
                {
                    foreach (var item in _voFilter.AcceptedTraderIds)
                    {
                        CheckFilterItems(item, cddlTraderId, _ddlTraderIds, _filteredItems);
                    }
                }
                if (_voFilter.AcceptedUserTexts.Count > 0)
                {
                    // Any user-text filter is cleared, not shown in a control.
                    _voFilter.ClearValidUserText();
                }
                if (_voFilter.AcceptedSymbols.Count > 0)
                {
                    foreach (var item in _voFilter.AcceptedSymbols)
                    {
                        CheckFilterItems(item, cddlVoSymbol, _ddlVoSymbol, _filteredSymbolItems);
                    }
                }
                if (_voFilter.AcceptedSides != null)
                {
                    chkBuyList.Checked = _voFilter.AcceptedSides.Contains(OrderSide.Buy);
                    chkSellList.Checked = _voFilter.AcceptedSides.Contains(OrderSide.Sell);
                }
                if (_voFilter.AcceptedStatus != null && _voFilter.AcceptedStatus.Count > 0 && cddlVoStatus.CheckedItems.Count == 0)
                {
                    foreach (var item in _voFilter.AcceptedStatus)
                    {
                        CheckFilterItems(Utils.GetVoStatusName(item), cddlVoStatus, null, null);
                    }

                }
                if (_voFilter.AcceptedStrategies != null && _voFilter.AcceptedStrategies.Count > 0 && cddlStrategies.CheckedItems.Count == 0)
                {
                    foreach (var item in _voFilter.AcceptedStrategies)
                    {
                        CheckFilterItems(Utils.GetStrategyName(item), cddlStrategies, _ddlVoStrategies, _filteredStratItems);
                    }
                }
                chkFilterPushOrders.Checked = _voFilter.ShowPush;
                chkFilterNonPushOrders.Checked = _voFilter.ShowNonPush;

                if (_roFilter.ValidStatus != null)
                {
                    _roStatusFilterGroup.CheckedItems = _roFilter.ValidStatus;
                }

                chkVoMissLegYes.Checked = _voFilter.ShowShortLeg;
                chkVoMissLegNo.Checked = _voFilter.ShowNonShortLeg;

                try
                {
                    // `DateTime.MinValue` here means no lower bound, so the picker keeps its
                    // value. A failing `ForceDate` is logged and the remaining fields are still
                    // applied.
                    if (_voFilter.MinDate != DateTime.MinValue)
                    {
                        Utils.ForceDate(dtpFilterStart, _voFilter.MinDate);
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception( "Error assigning RobotOrder MinDate to '{0}'", ex, _voFilter.MinDate);
                }

                try
                {
                    // `DateTime.MaxValue` means no upper bound; as with the start date, a failure
                    // is logged and loading continues.
                    if (_voFilter.MaxDate != DateTime.MaxValue)
                    {
                        Utils.ForceDate(dtpFilterEnd, _voFilter.MaxDate);
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception("Error assigning RobotOrder MaxDate to '{0}'", ex, _voFilter.MaxDate);
                }

                var text = _voFilter.AutoFilter;
                txtAutoFilter.Text = text;
                ucAutoFilter.Cmb.Text = text;
                if (!string.IsNullOrEmpty(text))
                {
                    ucAutoFilter.Visible = true;
                }
                else
                {
                    // With no stored text, the visibility handler is called directly with null
                    // event arguments.
                    ucAutoFilter_VisibleChanged(ucAutoFilter, null);
                }
                // The history status is refreshed for the loaded dates without requesting any data
                // automatically.
                OnStartEndDateChanged(false);
            }
            UpdateFilterCaption();
        }

        /// <summary>
        /// Ignored while `_selfUpdate` is locked. An empty text is stored as null. The list refresh
        /// goes through `_refreshVoListSignal` instead of calling `RefreshVoList` directly.
        /// </summary>
        private void OnAutoFilterTextChanged(object sender, string txt)
        {
            if (_selfUpdate.Locked)
                return;

            txtAutoFilter.Text = txt;
            if (!string.IsNullOrEmpty(txt))
            {
                _voFilter.AutoFilter = txt;
            }
            else
            {
                _voFilter.AutoFilter = null;
            }
            _refreshVoListSignal.Signal();
            UpdateFilterCaption();
        }

        private void txtAutoFilter_TextChanged(object sender, EventArgs e)
        {
            // The trimmed textbox text is handed to `ucAutoFilter` marked as user input.
            ucAutoFilter.SetTextAsUser(txtAutoFilter.Text.Trim());
        }
    }
}
