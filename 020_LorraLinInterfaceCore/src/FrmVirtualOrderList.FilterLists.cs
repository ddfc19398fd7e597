/*
 * Drives the filter drop-downs of the virtual order list: symbol, underlying symbol, strategy,
 * order status, user text, trader id and account. Click handlers fill a backing item list, sort it
 * and push it into the control only when RadCheckedDropDownListsDifferent reports a change.
 * TextChanged handlers close the popup while the user types. ItemCheckedChanged handlers rebuild
 * the matching part of _voFilter while holding its SyncRoot lock, then call RefreshVoList and
 * UpdateFilterCaption after the lock is released. Leave handlers clear leftover text when nothing
 * is checked. The account box also shares the _clientIsUpdating and _callBackTriggered flags
 * across its key, check and leave events.
 */
namespace LorraLin.Interface.Core
{
    using System;
    using System.Linq;
    using LorraLin.Common.Utils;
    using LorraLin.Logging;
    using Telerik.WinControls.UI;
    using IxnoZa.Structures;
    using static LorraLin.Common.Utils.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        #region "Filtro - Ativos"

        /// <summary>
        /// Closes the symbol popup as the user types, so the typed text is not hidden by the list.
        /// It returns early while _selfUpdate is locked, which marks a change made by code, or when
        /// ItemCheckedInRadCheckList reports a checked item.
        /// </summary>
        private void cddlVoSymbol_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_selfUpdate.Locked == true || (this.ItemCheckedInRadCheckList(cddlVoSymbol) == true)) return;
                cddlVoSymbol.CheckedDropDownListElement.ClosePopup();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Rebuilds the accepted-symbol set in _voFilter from the control's text. The text must be
        /// non-blank, and either SelectedIndex is not 0 or some item is checked. Otherwise any
        /// accepted symbols are cleared, so the filter falls back to no symbol restriction.
        /// </summary>
        private void rcddlVoSymbol_ItemCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Changes made by code under _selfUpdate must not rebuild the filter or trigger a
                // refresh in the middle of that update.
                if (_selfUpdate.Locked == true)
                    return;
                // The filter is changed only under its SyncRoot. The refresh and the caption
                // update run after the lock is released.
                using (Safe.Lock(_voFilter.SyncRoot))
                {
                    if ((cddlVoSymbol.Text.Trim().Length > 0 && cddlVoSymbol.SelectedIndex != 0)
                            || (cddlVoSymbol.Text.Trim().Length > 0 && cddlVoSymbol.CheckedItems.Count != 0))
                    {
                        // Clearing first makes the new set replace the old one rather than merge
                        // with it.
                        _voFilter.ClearValidStockSymbol();

                        // With nothing checked, the whole typed text is one symbol with every ';'
                        // removed, so typing "PETR4;" yields the single symbol "PETR4".
                        if (cddlVoSymbol.CheckedItems.Count == 0)
                        {
                            string text = cddlVoSymbol.Text;
                            if (cddlVoSymbol.Text.Contains(';'))
                                text = cddlVoSymbol.Text.Replace(";", "");
                            _voFilter.AddAcceptedSymbol(text.Trim());
                        }
                        else
                        {
                            // With checked items, the text holds the checked entries joined by
                            // separators. It is split on FILTER_SEPARATORS and empty pieces are
                            // dropped, so each checked symbol becomes one accepted symbol.
                            string[] symbols = cddlVoSymbol.Text.Split(
                                FILTER_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string symbol in symbols)
                                _voFilter.AddAcceptedSymbol(symbol);
                        }
                    }
                    else if (_voFilter.AcceptedSymbols.Count != 0)
                        _voFilter.ClearValidStockSymbol();
                }
                // Runs on every event that is not locked, even when the accepted set ends up
                // unchanged.
                RefreshVoList();
                UpdateFilterCaption();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Fills the underlying-symbol backing lists from the symbols currently offered in the
        /// symbol filter. For each distinct symbol, DataManager.GetInfo supplies a StockInfo, and
        /// both UnderlyingSymbol and UnderlyingSymbolBMF are added when non-empty. Symbols with no
        /// info are skipped.
        /// </summary>
        private void LoadUnderlyingSymbolList()
        {
            try
            {
                // Copying into a HashSet removes duplicates and lets the loop run over a snapshot
                // while items are added to other lists.
                HashSet<string> symbols = new HashSet<string>(_filteredSymbolItems);
                foreach (string symbol in symbols)
                {
                    IxnoZa.Structures.StockInfo info = DataManager.GetInfo(symbol);
                    if (info != null)
                    {
                        if (string.IsNullOrEmpty(info.UnderlyingSymbol) == false)
                        {
                            AddToRadCheckedDropDownList(_filteredUnderlyingSymbolItems, _ddlVoUnderlyingSymbol, info.UnderlyingSymbol);
                        }

                        if (string.IsNullOrEmpty(info.UnderlyingSymbolBMF) == false)
                        {
                            AddToRadCheckedDropDownList(_filteredUnderlyingSymbolItems, _ddlVoUnderlyingSymbol, info.UnderlyingSymbolBMF);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Pushes _ddlVoUnderlyingSymbol into cddlVoUnderlyingSymbol. It sorts a copy by text with
        /// culture-aware string.Compare and reloads the control only when the contents differ, so
        /// an unchanged list keeps its items and checks. The guardian times the block.
        /// </summary>
        protected virtual void UpdateUnderlyingSymbolListItems()
        {
            try
            {
                using (var guardian = Utils.Stopwatch.StartGuardian("rcddlSymbol.UpdateUnderlyingListItems()"))
                {
                    List<RadCheckedListDataItem> symbolItems = new List<RadCheckedListDataItem>();
                    symbolItems.AddRange(_ddlVoUnderlyingSymbol);
                    symbolItems.Sort((item1, item2) => string.Compare(item1.Text, item2.Text));
                    cddlVoUnderlyingSymbol.Focus();
                    if (RadCheckedDropDownListsDifferent(cddlVoUnderlyingSymbol.Items.ToList(), symbolItems) == true)
                        LoadDropDownItemsList(cddlVoUnderlyingSymbol, symbolItems);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The order matters: LoadUnderlyingSymbolList must fill _ddlVoUnderlyingSymbol before
        /// UpdateUnderlyingSymbolListItems copies it into the control.
        /// </summary>
        private void cddlVoUnderlyingSymbol_Click(object sender, EventArgs e)
        {
            LoadUnderlyingSymbolList();
            UpdateUnderlyingSymbolListItems();
            cddlVoUnderlyingSymbol.Focus();
        }

        /// <summary>
        /// Uses the same popup rule as the symbol box: close it while typing unless the change
        /// comes from code or an item is checked.
        /// </summary>
        private void cddlVoUnderlyingSymbol_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_selfUpdate.Locked == true || (this.ItemCheckedInRadCheckList(cddlVoUnderlyingSymbol) == true)) return;
                cddlVoUnderlyingSymbol.CheckedDropDownListElement.ClosePopup();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        #endregion // "Filtro - Ativos"

        #region "Filtro - Estratégias"

        /// <summary>
        /// Adds strategy names to the strategy backing lists. It uses the mapper's strategies
        /// except Cash and MarketOnClose, plus the name of any strategy still accepted by _voFilter
        /// that the mapper list lacks, so an active selection stays selectable. Names already shown
        /// in cddlStrategies are not added again.
        /// </summary>
        private void LoadAddStrategyFilter()
        {
            try
            {
                List<string> strategies = DataManager.VirtualOrderMapper.Strategies.Where
                    (strat => strat != UiStrategy.Cash && strat != UiStrategy.MarketOnClose).Select
                    (strat => Utils.GetStrategyName(strat, false)).ToList();
                var acceptedStrategies = _voFilter.AcceptedStrategies;
                if (acceptedStrategies != null)
                {
                    // For example, if the filter accepts strategy X and the mapper no longer lists
                    // it, Except yields X's name and it is appended.
                    var diff = acceptedStrategies.Select(strat => Utils.GetStrategyName(strat, false)).Except(strategies);
                    strategies.AddRange(diff);
                }
                foreach (string strategy in strategies)
                {
                    if (cddlStrategies.Items.Cast<RadCheckedListDataItem>().Any(i => i.Text == strategy) == false)
                        AddToRadCheckedDropDownList(_filteredStratItems, _ddlVoStrategies, strategy);
                }
                // The push and non-push checkboxes are only ever shown here, never hidden, once
                // DataManager reports push orders.
                if (chkFilterPushOrders.Visible == false && DataManager.HasPushOrders == true)
                {
                    chkFilterPushOrders.Visible = true;
                    chkFilterNonPushOrders.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sorts a copy of _ddlVoStrategies by text and reloads the control only when it differs
        /// from the current items.
        /// </summary>
        private void cddlStrategies_Click(object sender, EventArgs e)
        {
            try
            {
                List<RadCheckedListDataItem> stratItems = new List<RadCheckedListDataItem>();
                stratItems.AddRange(_ddlVoStrategies);
                stratItems.Sort((item1, item2) => string.Compare(item1.Text, item2.Text));
                if (RadCheckedDropDownListsDifferent(cddlStrategies.Items.ToList(), stratItems) == true)
                    LoadDropDownItemsList(cddlStrategies, stratItems);
                cddlStrategies.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Every check change goes through UpdateStrategyFilter, which does the locking, refresh
        /// and caption work.
        /// </summary>
        private void cddlStrategies_ItemCheckedChanged(object sender, RadCheckedListDataItemEventArgs e)
        {
            UpdateStrategyFilter();
        }

        /// <summary>
        /// Uses the same popup rule as the other boxes, keyed on cddlStrategies.
        /// </summary>
        private void cddlStrategies_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_selfUpdate.Locked == true || ItemCheckedInRadCheckList(cddlStrategies) == true) return;
                cddlStrategies.CheckedDropDownListElement.ClosePopup();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Resets the strategy filter to accept everything, then, when the box has text, builds the
        /// list of UiStrategy values from the checked items' text. When nothing is typed, the
        /// filter stays at accept-all and the list is refreshed.
        /// </summary>
        private void UpdateStrategyFilter()
        {
            try
            {
                using (Safe.Lock(_voFilter.SyncRoot))
                {
                    List<UiStrategy> listStrategies = new List<UiStrategy>();
                    _voFilter.AcceptAllStrategies();
                    if (cddlStrategies.Text.Length > 0)
                    {
                        var previous = _voFilter.AcceptedStrategies;

                        DropDownCheckedItemsCollection itemsCollection = cddlStrategies.CheckedItems;
                        foreach (RadCheckedListDataItem item in itemsCollection)
                        {
                            string itemString = item.Text;
                            UiStrategy uiStrategy = Utils.GetUiStrategyFromName(itemString);
                            listStrategies.Add(uiStrategy);
                        }
                        // Counts checked items in order until one is not in previous. If the count
                        // equals previous.Count, the method returns without calling
                        // SetValidStrategies, refreshing or updating the caption. For example,
                        // with previous {A,B} and checked A then C, the loop stops at C with count
                        // 1, and since 1 ≠ 2 the new list is applied.
                        if (previous != null)
                        {
                            int count = 0;
                            foreach (RadCheckedListDataItem item in itemsCollection)
                            {
                                string itemString = item.DataBoundItem.ToString();
                                UiStrategy uiStrategy = Utils.GetUiStrategyFromName(itemString);
                                if (previous.Contains(uiStrategy) == false) break;
                                else count++;
                            }
                            if (count == previous.Count) return;
                        }
                        _voFilter.SetValidStrategies(listStrategies);
                    }
                }
                RefreshVoList();
                UpdateFilterCaption();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        #endregion // "Filtro - Estratégias"

        #region "Filtro - Status VO"

        /// <summary>
        /// Adds any missing status names before the popup is used, then gives focus back to the
        /// box.
        /// </summary>
        private void cddlVoStatus_Click(object sender, EventArgs e)
        {
            UpdateVoStatusFilterItems();
            cddlVoStatus.Focus();
        }
        /// <summary>
        /// RefreshVoList is called here because UpdateVoStatusFilter updates the caption but does
        /// not refresh the list.
        /// </summary>
        private void cddlVoStatus_ItemCheckedChanged(object sender, RadCheckedListDataItemEventArgs e)
        {
            UpdateVoStatusFilter();
            RefreshVoList();
        }

        /// <summary>
        /// Uses the same popup rule as the other boxes, keyed on cddlVoStatus.
        /// </summary>
        private void cddlVoStatus_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_selfUpdate.Locked == true || ItemCheckedInRadCheckList(cddlVoStatus) == true) return;
                cddlVoStatus.CheckedDropDownListElement.ClosePopup();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Resets the status filter to accept all, then, when anything is checked or typed, maps
        /// each checked item to a VirtualOrderStatus and passes the list to SetValidStatus. Text
        /// typed with nothing checked therefore sends an empty list.
        /// </summary>
        private void UpdateVoStatusFilter()
        {
            try
            {
                using (Safe.Lock(_voFilter.SyncRoot))
                {
                    DropDownCheckedItemsCollection itemsCollection = cddlVoStatus.CheckedItems;
                    List<VirtualOrderStatus> listStatus = new List<VirtualOrderStatus>();
                    _voFilter.AcceptAllStatus();
                    if (itemsCollection.Count != 0 || cddlVoStatus.Text.Length > 0)
                    {
                        foreach (RadCheckedListDataItem item in itemsCollection)
                        {
                            string itemString = string.Empty;
                            // The item's DataBoundItem is preferred as the name source. Its Text
                            // is used only when no data item is bound.
                            if (item.DataBoundItem != null)
                                itemString = item.DataBoundItem.ToString();
                            else itemString = item.Text;
                            VirtualOrderStatus status = Utils.GetVoStatusFromName(itemString);
                            listStatus.Add(status);
                        }
                        _voFilter.SetValidStatus(listStatus);
                    }
                }
                UpdateFilterCaption();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the status names in a fixed order and appends only the ones the control lacks.
        /// Existing items keep their position and check state, and items are never removed here.
        /// PushPending, AuthPending and OrderRejected are offered only when DataManager or the
        /// permissions call for them.
        /// </summary>
        private void UpdateVoStatusFilterItems()
        {
            try
            {
                using (var guardian = Utils.Stopwatch.StartGuardian("rcddlSymbol.UpdateUnderlyingListItems()"))
                {
                    List<string> itemsToAdd = new List<string>();
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.OrderPlaced));
                    if (DataManager.HasPushOrders)
                        itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.PushPending));
                    if (DataManager.HasAuthOrders)
                        itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.AuthPending));
                    // When no PermissionSet is in _context, OrderRejected is skipped, even for a
                    // supervisor, because the supervisor test sits inside this null check.
                    var p = _context.Get<PermissionSet>();
                    if (p != null)
                    {
                        if (p.HasAny("Robot.Push.PushMandatory", "Robot.Push.EditPushOrder") || ClientManager.RobotClient.IsSupervisor)
                            itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.OrderRejected));
                    }
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.OrderSent));
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.MarkedNotSent));
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.ChildSent));
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.Sent));
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.PartialFill));
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.Filled));
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.Canceled));
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.Rejected));
                    itemsToAdd.Add(Utils.GetVoStatusName(VirtualOrderStatus.Expired));
                    var currentVoStatus = cddlVoStatus.Items.Cast<RadCheckedListDataItem>().Select(i => i.Text).ToList();
                    // Except compares by exact text and also drops duplicates, so repeated clicks
                    // add nothing once every name is present.
                    var diff = itemsToAdd.Except(currentVoStatus);
                    foreach (string s in diff)
                        cddlVoStatus.Items.Add(s);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        #endregion // "Filtro - Status VO"

        #region "Filtro - Texto Usuário"

        #region cddlUserText

        /// <summary>
        /// Rebuilds the accepted user texts from the box, following the symbol handler, with two
        /// differences. It returns early when the only accepted text already equals the box text.
        /// It treats the text as a single entry only when exactly one item is checked.
        /// </summary>
        private void cddlUserText_ItemCheckedChanged(object sender, RadCheckedListDataItemEventArgs e)
        {
            try
            {
                if (_selfUpdate.Locked == true)
                    return;
                Log.Trace("cmbUserText_SelectedIndexChanged {0} )", cddlUserText.Text);
                using (Safe.Lock(_voFilter.SyncRoot))
                {
                    if ((cddlUserText.Text.Trim().Length > 0 && cddlUserText.SelectedIndex != 0)
                            || (cddlUserText.Text.Trim().Length > 0 && cddlUserText.CheckedItems.Count != 0))
                    {
                        // For example, if the accepted set is {"Group 3"} and the box shows "Group
                        // 3", the method returns before any clear, refresh or caption update.
                        if (_voFilter.AcceptedUserTexts.Count == 1 &&
                            _voFilter.AcceptedUserTexts.First() == cddlUserText.Text)
                        {
                            return;
                        }
                        _voFilter.ClearValidUserText();
                        // A single checked entry is kept whole, with ';' removed, rather than
                        // split on FILTER_SEPARATORS. User texts can contain characters that a
                        // split would break apart.
                        if (cddlUserText.CheckedItems.Count == 1)
                        {
                            string text = cddlUserText.Text;
                            if (cddlUserText.Text.Contains(';'))
                                text = cddlUserText.Text.Replace(";", "");
                            _voFilter.AddAcceptedUserTexts(text.Trim());
                        }
                        else
                        {
                            string[] userTexts = cddlUserText.Text.Split(
                                FILTER_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string userText in userTexts)
                                _voFilter.AddAcceptedUserTexts(userText);
                        }
                    }
                    else
                    {
                        _voFilter.ClearValidUserText();
                    }
                }
                RefreshVoList();
                UpdateFilterCaption();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// User texts are sorted with StringUtils.CompareOrdinal, unlike the string.Compare used by
        /// the other lists, before the same compare-and-reload step.
        /// </summary>
        private void cddlUserText_Click(object sender, EventArgs e)
        {
            try
            {
                List<RadCheckedListDataItem> userItems = new List<RadCheckedListDataItem>();
                userItems.AddRange(_ddlUserText);
                userItems.Sort((item1, item2) => StringUtils.CompareOrdinal(item1.Text, item2.Text, true));
                if (RadCheckedDropDownListsDifferent(cddlUserText.Items.ToList(), userItems) == true)
                    LoadDropDownItemsList(cddlUserText, userItems);
                cddlUserText.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        #endregion cddlTexts

        /// <summary>
        /// Adds a user-text entry for one order to the user-text backing lists. Orders dated
        /// outside dtpFilterStart to dtpFilterEnd and orders whose ClOrdID has no group (-1) add
        /// nothing. A composite order takes its first child's UserText, and one with no children
        /// adds nothing.
        /// </summary>
        private async System.Threading.Tasks.Task LoadUserTexts(IVirtualOrderItem item)
        {
            try
            {
                // True when the range filter is checked and covers at least a full day. A 24-hour
                // span gives exactly TicksPerDay and counts, while a 12-hour span does not.
                var calendarIsReduced = chkFilterRange.Checked && (dtpFilterEnd.Value.Subtract(dtpFilterStart.Value)).Ticks >= TimeSpan.TicksPerDay;
                int groupId = -1;
                string userText = "";
                if (item.DateValue < dtpFilterStart.Value || item.DateValue > dtpFilterEnd.Value)
                    return;

                if (item != null)
                {
                    groupId = DataManager.GetClOrdIdGroupId(item.ClOrdID);
                }

                if (item is CompositeVirtualOrderItem)
                {
                    var citem = item as CompositeVirtualOrderItem;
                    if (citem.Orders == null || citem.Orders.Count == 0)
                    {
                        return;
                    }
                    var iitem = citem.Orders[0] as VirtualOrderItem;
                    userText = iitem.UserText;
                }
                else
                {
                    userText = item.UserText;
                }

                if (groupId != -1)
                {
                    // An order with no user text gets a group label from resources instead. When
                    // calendarIsReduced is true, the dd/MM/yyyy date is included, so the same
                    // group id on different days yields separate entries.
                    if (!string.IsNullOrEmpty(userText))
                        await AddToRadCheckedDropDownList(_filteredUserText, _ddlUserText, userText);
                    else if (calendarIsReduced == false)
                    {
                        string str = string.Format(Properties.Resources.GroupX, groupId);
                        await AddToRadCheckedDropDownList(_filteredUserText, _ddlUserText, str);
                    }
                    else
                    {
                        string str = string.Format(Properties.Resources.GroupXWithDate, groupId, item.DateValue.ToString("dd/MM/yyyy"));
                        await AddToRadCheckedDropDownList(_filteredUserText, _ddlUserText, str);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        #endregion

        #region "Filtro - Trader ID"

        /// <summary>
        /// Clears typed text that no checked item backs when focus leaves, so the box shows only
        /// real selections.
        /// </summary>
        private void cddlTraderId_Leave(object sender, EventArgs e)
        {
            if (cddlTraderId.CheckedItems.Count == 0)
                cddlTraderId.Text = string.Empty;
        }

        #endregion // "Filtro - Trader ID"

        #region "Filtro - Ativos"

        /// <summary>
        /// Applies the same cleanup to the symbol box. The symbol check handler reads Text, so
        /// leftover typing would otherwise feed its next rebuild.
        /// </summary>
        private void cddlVoSymbol_Leave(object sender, EventArgs e)
        {
            if (cddlVoSymbol.CheckedItems.Count == 0)
                cddlVoSymbol.Text = string.Empty;
        }
        #endregion // "Filtro - Ativos"

        #region "Filtro - Ativos Subjacents"

        /// <summary>
        /// Applies the same cleanup to the underlying-symbol box.
        /// </summary>
        private void cddlVoUnderlyingSymbol_Leave(object sender, EventArgs e)
        {
            if (cddlVoUnderlyingSymbol.CheckedItems.Count == 0)
                cddlVoUnderlyingSymbol.Text = string.Empty;
        }
        #endregion // "Filtro - Ativos Subjacents"

        #region "Filtro - Texto Usuário"
        /// <summary>
        /// Applies the same cleanup to the user-text box, whose check handler also reads Text.
        /// </summary>
        private void cddlUserText_Leave(object sender, EventArgs e)
        {
            if (cddlUserText.CheckedItems.Count == 0)
                cddlUserText.Text = string.Empty;
        }
        #endregion

        #region "Filtro - Estratégias"
        /// <summary>
        /// UpdateStrategyFilter tests Text.Length, so clearing it here keeps a later rebuild at
        /// accept-all.
        /// </summary>
        private void cddlStrategies_Leave(object sender, EventArgs e)
        {
            if (cddlStrategies.CheckedItems.Count == 0)
            {
                cddlStrategies.Text = string.Empty;
            }
        }

        #endregion // "Filtro - Estratégias"

        #region "Filtro - Status VO"

        /// <summary>
        /// Applies the same cleanup to the status box, whose filter update also tests Text.Length.
        /// </summary>
        private void cddlVoStatus_Leave(object sender, EventArgs e)
        {
            if (cddlVoStatus.CheckedItems.Count == 0)
                cddlVoStatus.Text = string.Empty;
        }
        #endregion // "Filtro - Status VO"

        #region "Filtro - Conta"

        /// <summary>
        /// Enter applies the account filter and refreshes. _clientIsUpdating stops re-entry from
        /// events raised during the update. _callBackTriggered tells the following Leave that the
        /// filter was already applied.
        /// </summary>
        private void cddlVoAccount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !_clientIsUpdating)
            {
                _clientIsUpdating = true;
                UpdateVoAccount();
                RefreshVoList();
                _callBackTriggered = true;
                _clientIsUpdating = false;
            }
        }

        /// <summary>
        /// Applies the same sequence as Enter, on a check change, guarded by the same flag against
        /// events raised by UpdateVoAccount itself.
        /// </summary>
        private void cddlVoAccount_ItemCheckedChanged(object sender, EventArgs e)
        {
            if (!_clientIsUpdating)
            {
                _clientIsUpdating = true;
                UpdateVoAccount();
                _callBackTriggered = true;
                RefreshVoList();
                _clientIsUpdating = false;
            }
        }

        /// <summary>
        /// If Enter or a check already applied the filter, Leave only consumes the flag. Otherwise
        /// it applies the typed text through UpdateVoAccount without refreshing the list.
        /// </summary>
        private void cddlVoAccount_Leave(object sender, EventArgs e)
        {
            if (_callBackTriggered)
            {
                _callBackTriggered = false;
            }
            else
            {
                UpdateVoAccount();
            }

            if (cddlVoAccount.CheckedItems.Count == 0)
                cddlVoAccount.Text = string.Empty;
        }

        /// <summary>
        /// Unlike the other boxes, _ddlVoAccount is sorted in place rather than through a copy,
        /// after InsertVoAccount has refreshed its contents.
        /// </summary>
        private void cddlVoAccount_Click(object sender, EventArgs e)
        {
            InsertVoAccount();
            _ddlVoAccount.Sort((item1, item2) => string.Compare(item1.Text, item2.Text));
            if (RadCheckedDropDownListsDifferent(cddlVoAccount.Items.ToList(), _ddlVoAccount) == true)
                LoadDropDownItemsList(cddlVoAccount, _ddlVoAccount);
            cddlVoAccount.Focus();
        }

        /// <summary>
        /// Uses the same popup rule as the other boxes, keyed on cddlVoAccount.
        /// </summary>
        private void cddlVoAccount_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_selfUpdate.Locked == true || this.ItemCheckedInRadCheckList(cddlVoAccount) == true) return;
                cddlVoAccount.CheckedDropDownListElement.ClosePopup();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// A group item shows only the group's name.
        /// </summary>
        private LorraLin.Common.Utils.DataItem<ITradingClient> CreateItem(TradingGroup g)
        {
            var item = new LorraLin.Common.Utils.DataItem<ITradingClient>(g, g.Name);
            return item;
        }

        /// <summary>
        /// Dispatches on the runtime type, testing TradingClient before TradingGroup. Any other
        /// ITradingClient returns null, which callers must handle.
        /// </summary>
        private LorraLin.Common.Utils.DataItem<ITradingClient> CreateItem(ITradingClient c, UserConfigSet.AccountDisplayModes mode)
        {
            var tc = c as TradingClient;
            if (tc != null)
                return CreateItem(tc, mode);
            var tg = c as TradingGroup;
            if (tg != null)
                return CreateItem(tg);
            return null;
        }

        /// <summary>
        /// Chooses the account text from the exchanges _utils reports. When both or neither are
        /// present, it shows "Bvsp / Bmf". When only one is present, it shows that exchange's
        /// account alone. With BvspAccount "123", BmfAccount "456" and only BMF present, the text
        /// is "456".
        /// </summary>
        private LorraLin.Common.Utils.DataItem<ITradingClient> CreateItem(TradingClient c, UserConfigSet.AccountDisplayModes mode)
        {
            bool containsBvsp, containsBmf;
            _utils.GetSymbolTypesExchanges(out containsBvsp, out containsBmf);

            string accounts;

            if (containsBvsp && containsBmf)
            {
                accounts = c.BvspAccount + " / " + c.BmfAccount;
            }
            else if (containsBvsp)
            {
                accounts = c.BvspAccount;
            }
            else if (containsBmf)
            {
                accounts = c.BmfAccount;
            }
            else
            {
                accounts = c.BvspAccount + " / " + c.BmfAccount;
            }

            var item = new LorraLin.Common.Utils.DataItem<ITradingClient>(c,
                OrderFormUtils.FormatAccountDesc(mode, c.Name, accounts));
            return item;
        }

        /// <summary>
        /// Rebuilds the account backing lists from DataManager.Clients. It does nothing in the
        /// designer or when the display mode is NoListing. Under the clients lock, it returns early
        /// if the control already has items matching _ddlVoAccount. Otherwise it clears the control
        /// and collects visible clients that have at least one account.
        /// </summary>
        private void InsertVoAccount()
        {
            try
            {
                if (DesignMode == true) return;
                var itemsToAdd = new List<LorraLin.Common.Utils.DataItem<ITradingClient>>();
                var mode = Config.User.AccountDisplayMode;
                if (mode == UserConfigSet.AccountDisplayModes.NoListing)
                {
                    return;
                }
                using (Safe.Lock(DataManager.Clients))
                {
                    var itemsCount = cddlVoAccount.Items.Count();
                    // After Clear, the control is empty, and the Click handler's compare then
                    // reloads it from _ddlVoAccount.
                    if (itemsCount != 0 && RadCheckedDropDownListsDifferent(cddlVoAccount.Items.ToList(), _ddlVoAccount) == false) return;
                    cddlVoAccount.Items.Clear();

                    foreach (TradingClient c in DataManager.Clients)
                    {
                        if (!string.IsNullOrEmpty(c.BvspAccount) || !string.IsNullOrEmpty(c.BmfAccount))
                        {

                            var citem = CreateItem(c, mode);
                            // Clients that are not Visible are still formatted but are left out of
                            // the list.
                            if (c.Visible)
                                itemsToAdd.Add(citem);
                        }
                    }
                }
                // Layout is suspended while entries are added outside the clients lock, and each
                // entry's display text goes to the backing lists.
                this.SuspendLayout();
                foreach (var cddlItem in itemsToAdd)
                {
                    RadCheckedListDataItem rcddlItem = new RadCheckedListDataItem();
                    rcddlItem.Text = cddlItem.ToString();
                    rcddlItem.Tag = cddlItem;
                    AddToRadCheckedDropDownList(_filteredVoAccount, _ddlVoAccount, rcddlItem.Text);
                }
                this.ResumeLayout();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        #endregion // "Filtro - Conta"
    }
}
