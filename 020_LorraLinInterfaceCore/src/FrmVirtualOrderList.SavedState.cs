/*
 * Saves and restores the order-list window's view settings in an XML element, and connects the
 * virtual order list to the server. The saved settings are the virtual and real order filters,
 * grouping, panel and column layouts, quick order shortcuts and the list sort. SaveState writes
 * most filter parts only when they hold something, so LoadState can treat a missing element as
 * "keep the default". LoadState reads the children in document order while holding the data and
 * filter locks, then applies fallbacks for what was absent and refreshes the UI.
 * UpdateServerConnection builds the virtual order sync that feeds _voList through _voFilter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Utils;
using System.ComponentModel;
using welterix.Common.UI.Controls;
using LorraLin.Logging;
using LorraLin.Common;
using System.Globalization;
using LorraLin.ClientServer;
using IxnoZa.Structures;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core
{
    public partial class FrmVirtualOrderList : FrmBase, IForm
    {
        #region Save State

        /// <summary>
        /// Writes every setting under elem and then calls the base class last. The element names
        /// used here must match the switch cases in LoadState.
        /// </summary>
        public override void SaveState(XmlDocument doc, XmlElement elem)
        {
            // Before saving, shows the group panel and gives bottom-button column 3 its stored
            // width _tlpBottomSelectGroupWidth.
            pnlGroup.Visible = true;
            var cs = tlpBottonButtons.ColumnStyles[3];
            cs.Width = _tlpBottomSelectGroupWidth;

            var voFilterElement = Xml.GetOrCreateElement(doc, elem, "VirtualOrderFilter");

            // The account, broker and symbol lists are written only when non-empty. An empty list
            // writes nothing, and on load nothing is added for it.
            if (_voFilter.AcceptedBvspAccounts.Count > 0)
                Xml.ToXml(doc, Xml.GetOrCreateElement(doc, voFilterElement, "AcceptedBvspAccounts"), "AccountBvsp", _voFilter.AcceptedBvspAccounts);
            if (_voFilter.AcceptedBmfAccounts.Count > 0)
                Xml.ToXml(doc, Xml.GetOrCreateElement(doc, voFilterElement, "AcceptedBmfAccounts"), "AccountBmf", _voFilter.AcceptedBmfAccounts);
            if (_voFilter.AcceptedTraderIds.Count > 0)
                Xml.ToXml(doc, Xml.GetOrCreateElement(doc, voFilterElement, "AcceptedBrokers"), "Broker", _voFilter.AcceptedTraderIds);
            if (_voFilter.AcceptedSymbols.Count > 0)
                Xml.ToXml(doc, Xml.GetOrCreateElement(doc, voFilterElement, "AcceptedSymbols"), "Symbol", _voFilter.AcceptedSymbols);
            // Underlying symbols are written only when not everything is selected. On load, each
            // saved value goes back through UnderlyingSymbols.Set.
            if (!_voFilter.UnderlyingSymbols.IsSetAll)
                Xml.ToXml(doc, Xml.GetOrCreateElement(doc, voFilterElement, "AcceptedUnderlyingSymbols"), "Symbol", _voFilter.UnderlyingSymbols.Values);
            // Sides, status and strategies are checked for null rather than for count, so an empty
            // but non-null collection is still written.
            if (_voFilter.AcceptedSides != null)
                Xml.ToXml(doc, Xml.GetOrCreateElement(doc, voFilterElement, "AcceptedSides"), "Side", _voFilter.AcceptedSides);
            if (_voFilter.AcceptedStatus != null)
                Xml.ToXml(doc, Xml.GetOrCreateElement(doc, voFilterElement, "AcceptedStatus"), "Status", _voFilter.AcceptedStatus);
            if (_voFilter.AcceptedStrategies != null)
                Xml.ToXml(doc, Xml.GetOrCreateElement(doc, voFilterElement, "AcceptedStrategies"), "Strategy", _voFilter.AcceptedStrategies);
            // Hidden ids are turned into full ids and joined with ';', so two hidden orders become
            // one string like "id1;id2".
            if (_voFilter.HiddenIds != null && _voFilter.HiddenIds.Count > 0)
                Xml.GetOrCreateElement(doc, voFilterElement, "InvisibleIds").InnerText = LorraLin.Common.Print.PrintEnumerable(DataManager.VoIdToFullIdList(_voFilter.HiddenIds), ';');
            // A date is saved only when it differs from the default filter date. The invariant
            // culture makes it readable by LoadState's invariant DateTime.Parse whatever the
            // user's locale.
            if (_voFilter.MinDate != _filterDateChangeDateTime.Date)
                Xml.GetOrCreateElement(voFilterElement, "StartDate").InnerText = _voFilter.MinDate.ToString(CultureInfo.InvariantCulture);
            if (_voFilter.MaxDate != _filterDateChangeDateTime.Date)
                Xml.GetOrCreateElement(voFilterElement, "EndDate").InnerText = _voFilter.MaxDate.ToString(CultureInfo.InvariantCulture);
            if (_voFilter.AutoFilter != null)
                Xml.SetAttributeText(voFilterElement, "AutoFilter", _voFilter.AutoFilter);

            // Only the accepted statuses are stored for the real order filter. When LoadState
            // finds this element at all, the open-orders preset is not applied.
            var roFilterElement = Xml.GetOrCreateElement(doc, elem, "RealOrderFilter");
            if (_roFilter.ValidStatus != null)
                Xml.ToXml(doc, Xml.GetOrCreateElement(doc, roFilterElement, "AcceptedStatus"), "Status", _roFilter.ValidStatus);

            // These values are always written, so on load they always override the in-memory
            // defaults.
            Xml.GetOrCreateElement(elem, "GroupBy").InnerText = _groupBy.ToString();
            Xml.GetOrCreateElement(voFilterElement, "ShowShortLeg").InnerText = _voFilter.ShowShortLeg.ToString();
            Xml.GetOrCreateElement(voFilterElement, "ShowNonShortLeg").InnerText = _voFilter.ShowNonShortLeg.ToString();
            Xml.SetAttributeBool(voFilterElement, "ShowPush", _voFilter.ShowPush);
            Xml.SetAttributeBool(voFilterElement, "ShowNonPush", _voFilter.ShowNonPush);

            // The attribute is removed when this is not the history tab, so an old "true" left in
            // a reused element cannot switch the tab on at the next load.
            if (IsHistoryTab)
                Xml.SetAttributeBool(elem, "HistoryTab", true);
            else
                Xml.RemoveAttribute(elem, "HistoryTab");

            Xml.GetOrCreateElement(elem, "OnlyExecutedRealOrderItems").InnerText
                 = tsiOnlyExecutedItems.Checked.ToString();

            Xml.GetOrCreateElement(elem, "ShowRealOrdersMode").InnerText = _showRealOrdersMode.ToString();

            // The collapse panel and both column managers each serialize themselves into their own
            // child element.
            collapsePanel.SaveState(Xml.GetOrCreateElement(elem, "CollapsePanel"));
            _dtgVirtualOrderColumnManager.SaveState(Xml.GetOrCreateElement(elem, "VirtualOrderColumns"));
            _dtgRealOrderColumnManager.SaveState(Xml.GetOrCreateElement(elem, "RealOrderColumns"));

            // Custom shortcuts are saved only when they differ from the defaults. Otherwise the
            // element is removed, and LoadState then falls back to LoadDefault.
            if (!ucQuickOrderShortcut.IsDefaultQuickOrderIds)
            {
                var qosElem = Xml.GetOrCreateElement(elem, "QuickOrderShortcuts");
                Xml.ToXml(qosElem, "Id", ucQuickOrderShortcut.QuickOrderIds);
            }
            else
                Xml.RemoveElement(elem, "QuickOrderShortcuts");

            // The sort is stored at path "Vos/List/Sort", the same path LoadState passes to
            // Xml.GetElement.
            _voList.SaveState(doc, elem, "Vos/List/Sort");
            base.SaveState(doc, elem);
        }

        #endregion

        #region Load State

        /// <summary>
        /// Rebuilds filters and layout from elem, then applies defaults for the open-orders preset
        /// and the quick order shortcuts when their elements are missing. It finishes by refreshing
        /// the UI and restoring the sort.
        /// </summary>
        public override void LoadState(XmlDocument doc, XmlElement elem)
        {
            // The _selfUpdate lock is held for the whole load, so all the filter and control
            // changes below happen inside it.
            using (_selfUpdate.CreateLock())
            {
                bool quickOrdersLoaded = false;
                _stateLoaded = true;
                // Keeps the configuration element for later use, for example by LoadHiddenVoIds.
                _configElement = elem;
                // Hidden ids are read from the configuration only when the data manager reports
                // that it is up to date.
                if (DataManager.UpToDate)
                    this.LoadHiddenVoIds();
                bool hasFilter = false;
                // The virtual order collection's sync root and the filter's sync root are taken
                // together, so the filter is not changed while the order data is locked by someone
                // else. Child names with no matching case are ignored.
                using (Safe.LockMulti(((ChildDataSyncBase<IVirtualOrderItem>)DataManager.VirtualOrders).SyncRoot, _voFilter.SyncRoot))
                    foreach (XmlNode node in elem.ChildNodes)
                    {
                        switch (node.Name)
                        {
                            case "VirtualOrderFilter":
                                // A missing ShowPush or ShowNonPush attribute reads as true, so
                                // both kinds are shown by default.
                                _voFilter.AutoFilter = Xml.GetAttributeText(node, "AutoFilter");
                                _voFilter.ShowPush = Xml.GetAttributeBool(node, "ShowPush", true);
                                _voFilter.ShowNonPush = Xml.GetAttributeBool(node, "ShowNonPush", true);
                                // Each sub-element has its own try block. A bad value logs an
                                // error and skips the rest of that sub-element only; items already
                                // added from it stay in the filter, and the other sub-elements
                                // still load.
                                foreach (XmlNode subNode in node.ChildNodes)
                                    try
                                    {
                                        switch (subNode.Name)
                                        {
                                            case "AcceptedBvspAccounts":
                                                foreach (XmlNode item in subNode.ChildNodes)
                                                {
                                                    _voFilter.AddAcceptedBvspAccount(item.InnerText);
                                                }
                                                break;
                                            case "AcceptedBmfAccounts":
                                                foreach (XmlNode item in subNode.ChildNodes)
                                                {
                                                    _voFilter.AddAcceptedBmfAccount(item.InnerText);
                                                }
                                                break;
                                            case "AcceptedBrokers":
                                                foreach (XmlNode item in subNode.ChildNodes)
                                                {
                                                    _voFilter.AddAcceptedBroker(item.InnerText);
                                                }
                                                break;
                                            case "AcceptedSymbols":
                                                foreach (XmlNode item in subNode.ChildNodes)
                                                {
                                                    _voFilter.AddAcceptedSymbol(item.InnerText);
                                                }
                                                break;
                                            case "AcceptedUnderlyingSymbols":
                                                foreach (XmlNode item in subNode.ChildNodes)
                                                {
                                                    _voFilter.UnderlyingSymbols.Set(item.InnerText);
                                                }
                                                break;
                                            case "AcceptedSides":
                                                foreach (XmlNode item in subNode.ChildNodes)
                                                {
                                                    // Enum.Parse matches the saved names written by
                                                    // SaveState. An unknown name throws, and the catch
                                                    // below logs it.
                                                    _voFilter.AddAcceptedSide((OrderSide)Enum.Parse(typeof(OrderSide), item.InnerText));
                                                }
                                                break;
                                            case "AcceptedStatus":
                                                foreach (XmlNode item in subNode.ChildNodes)
                                                {
                                                    _voFilter.AddAcceptedStatus((VirtualOrderStatus)Enum.Parse(typeof(VirtualOrderStatus), item.InnerText));
                                                }
                                                break;
                                            case "AcceptedStrategies":
                                                foreach (XmlNode item in subNode.ChildNodes)
                                                {
                                                    _voFilter.AddAcceptedStrategy((UiStrategy)Enum.Parse(typeof(UiStrategy), item.InnerText));
                                                }
                                                break;
                                            // DateTimePicker throws when Value is set below
                                            // MinDate. When the saved start date is earlier than
                                            // allowed, both pickers' MinDate is lowered first so
                                            // the assignment succeeds.
                                            case "StartDate":
                                                DateTime minDate = DateTime.Parse(subNode.InnerText, CultureInfo.InvariantCulture);
                                                if (dtpFilterStart.MinDate > minDate)
                                                {
                                                    dtpFilterStart.MinDate = minDate;
                                                    dtpFilterEnd.MinDate = minDate;
                                                }
                                                _voFilter.MinDate = minDate;
                                                dtpFilterStart.Value = minDate;
                                                break;
                                            case "EndDate":
                                                var maxDate = DateTime.Parse(subNode.InnerText, CultureInfo.InvariantCulture);
                                                _voFilter.MaxDate = maxDate;
                                                dtpFilterEnd.Value = maxDate;
                                                // An end date earlier than today's date from
                                                // ITimeSource marks this as the history tab. For
                                                // example, a filter that ended yesterday reopens as
                                                // history.
                                                if (maxDate < _context.Get<ITimeSource>().GetCurrentDateTime().Date)
                                                    IsHistoryTab = true;
                                                break;
                                            case "ShowShortLeg":
                                                _voFilter.ShowShortLeg = Boolean.Parse(subNode.InnerText);
                                                break;
                                            case "ShowNonShortLeg":
                                                _voFilter.ShowNonShortLeg = Boolean.Parse(subNode.InnerText);
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Exception(Log.Level.Error, "Error loading filter settings", ex);
                                    }
                                break;
                            case "RealOrderFilter":
                                // Set as soon as the element exists, even if it holds no statuses,
                                // which blocks the open-orders preset further down.
                                hasFilter = true;

                                foreach (XmlNode subNode in node.ChildNodes)
                                    try
                                    {
                                        switch (subNode.Name)
                                        {
                                            case "AcceptedStatus":
                                                // The status set is cleared first, so the saved list
                                                // replaces the defaults instead of being added to
                                                // them.
                                                _roFilter.ClearValidStatus();
                                                foreach (XmlNode item in subNode.ChildNodes)
                                                {
                                                    _roFilter.AddValidStatus((RealOrderStatus)Enum.Parse(typeof(RealOrderStatus), item.InnerText));
                                                }
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Exception(Log.Level.Error, "Error loading filter settings", ex);
                                    }
                                break;
                            case "CollapsePanel":
                                collapsePanel.LoadState((XmlElement)node);
                                // Runs after the panel state is applied, so it sees the restored
                                // collapse state.
                                CheckReleaseFilterCollapseChangingLock();
                                break;
                            case "VirtualOrderColumns":
                                _dtgVirtualOrderColumnManager.LoadState((XmlElement)node);
                                break;
                            case "RealOrderColumns":
                                _dtgRealOrderColumnManager.LoadState((XmlElement)node);
                                break;
                            // The top-level enum and bool parses are outside any try block. An
                            // unreadable value here throws out of LoadState.
                            case "GroupBy":
                                _groupBy = (RealOrderGroupBy)Enum.Parse(typeof(RealOrderGroupBy), node.InnerText);
                                break;
                            case "ShowRealOrdersMode":
                                // Goes through the ShowRoMode property instead of the field, so
                                // whatever that setter does runs during the load.
                                ShowRoMode = (ShowRoModes)Enum.Parse(typeof(ShowRoModes), node.InnerText);
                                break;
                            case "OnlyExecutedRealOrderItems":
                                this.tsiOnlyExecutedItems.Checked = Boolean.Parse(node.InnerText);
                                break;
                            case "QuickOrderShortcuts":
                                quickOrdersLoaded = true;
                                // Existing shortcuts are cleared and replaced by the saved ids in
                                // order, and the controls are redrawn once at the end.
                                ucQuickOrderShortcut.ClearQuickOrders();
                                {
                                    IQuickOrderNode node1 = Config.User.QuickOrderPrefs;
                                    foreach (XmlNode nodeQos in node.ChildNodes)
                                    {
                                        var id = Int32.Parse(nodeQos.InnerText);
                                        ucQuickOrderShortcut.AddQuickOrder(id);
                                    }
                                }
                                ucQuickOrderShortcut.UpdateControls();
                                break;
                        }
                    }

                // The base state loads only after this form's own children have been applied.
                base.LoadState(doc, elem);

                if (Xml.GetAttributeBool(elem, "HistoryTab", false))
                    IsHistoryTab = true; // aba historica

                // With no saved real order filter, the open-orders preset is applied. A saved
                // filter always takes precedence over it.
                if (!hasFilter)
                    // Caso nao haja estado lembrado, exibindo apenas ordens em aberto (Estado salvo pelo usuario deve se sobrepor a este)
                    tsiSentOrderPresetOpenOrders_Click(null, null);

                // Refreshes the UI once, after all settings have been applied.
                UpdateUiFromData();
                UpdateFilterCaption();

                if (!quickOrdersLoaded)
                    ucQuickOrderShortcut.LoadDefault();

                // The sort is restored last, against dtgVo. It is read from the same path that
                // SaveState wrote.
                _voList.LoadState(
                    doc,
                    Xml.GetElement(doc, elem, "Vos/List/Sort"),
                    dtgVo);
            }
        }

        #endregion

        /// <summary>
        /// Connects the virtual order list to the current server. When there is no server, or the
        /// form is hidden, only the sort handler is attached.
        /// </summary>
        public void UpdateServerConnection()
        {
            IServer server = _context.Get<IServer>();

            // Removing the handler before adding it keeps exactly one subscription, however many
            // times this method is called.
            _voList.BeforeItemsOrderChanged -= new DelegRef12<object, PropertyDescriptor, ListSortDirection>(VoList_BeforeItemsOrderChanged);
            _voList.BeforeItemsOrderChanged += new DelegRef12<object, PropertyDescriptor, ListSortDirection>(VoList_BeforeItemsOrderChanged);

            if (server != null)
            {

                // A hidden form does not build its sync, and it returns before the real order list
                // setup as well.
                if (!this.Visible)
                    return;

                // Items are keyed by VirtualOrderItem.GetKey, a (long, int) tuple. The sync feeds
                // _voList and applies _voFilter to each item.
                _voSync 
                    = BuildListDataSync(
                        new KeyRetriever<tuple<long, int>,IVirtualOrderItem>(VirtualOrderItem.GetKey)
                        , _voList
                        , "VoSync");
                _voSync.Filter = _voFilter;
                _voSync.AfterItemsAdded += this.OnAfterVoItemsAdded;
                _voSync.AfterItemUpdate += this.OnAfterVoItemUpdate;

                LorraLin.Common.Utils.DebugLock.SetLockName(_voSync, "FrmVirtualOrderList._voSync");

                // Only a ListDataSync2 takes these callbacks. They let the sync find an item's
                // sorted position and compare items with _voList's own ordering.
                ListDataSync2<tuple<long, int>, IVirtualOrderItem> listDataSync = _voSync as ListDataSync2<tuple<long, int>, IVirtualOrderItem>;
                if (listDataSync != null)
                {
                    listDataSync.FindPositionCallback = new RetDeleg<int, Object, IList<IVirtualOrderItem>, IVirtualOrderItem>(_voList.FindPosition);
                    listDataSync.CheckSortCompareCallback = _voList.Compare;
                    listDataSync.GetCompareValueCallback = _voList.GetCompareValue;
                    listDataSync.Logger = CommonLogger.Logger;
                    // When more than 1000 updates come in, the sync calls DisconnectVoList.
                    listDataSync.SetDisconnectListOnMoreThanNumUpdates(1000, this.DisconnectVoList);
                }

                dtgRo.AutoGenerateColumns = false;

                // The second argument is true when the real order panel is expanded.
                DisconnectRoList(null, !this.collapsePanel.GetItem((int)ufCollapsablePanelContent.RealOrderList).Collapsed);
                _roList.AddingNew += new AddingNewEventHandler(this.OnRoListAddingNew);
            }
        }

        /// <summary>
        /// Only raises the flag. The packing itself is left to whatever code reads
        /// _scheduledPackVoOrdering.
        /// </summary>
        public void SchedulePackVoOrdering()
        {
            _scheduledPackVoOrdering = true;
        }
    }
}
