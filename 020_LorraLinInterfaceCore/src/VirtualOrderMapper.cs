/*
 * Turns virtual orders (VOs) and virtual execution reports (VEs) from the robot connection into
 * per-leg VirtualOrderItem rows, keyed by (virtual order id, symbol index), and keeps the shared
 * IDataSync collections Data and BaseData up to date. Incoming IDs are first remapped per robot,
 * so the same numeric ID from two robots ends up with two local IDs. A VE that arrives before its
 * VO is parked and replayed when the VO shows up. Each message edits a copy of the stored item,
 * records status history and raises alerts, then publishes the copy through Update, which also
 * keeps the grouped (composite) and route-combined parent rows in step. Data and BaseData must be
 * assigned before any handler runs, because nearly every path locks Data.SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.ClientServer.EFFix;
using System.Windows.Forms;
using LorraLin.Logging;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix.Binary.Messages;
using LorraLin.Common.Containers;
using System.Threading;
using LorraLin.Broker;
using System.Collections.Concurrent;
using LorraLin.Interface.Core.Orders;
using LorraLin.App;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.InterfaceServer.Core;
using LorraLin.Interface.Core.Feeding;
using Newtonsoft.Json;

namespace LorraLin.Interface.Core
{
    /// <summary>
    /// Locking is spread over several objects: the remap and item work runs under _data.SyncRoot,
    /// while _fullVoIdToIdMap, _symbolStatus, _pendingVes, _strategies, _hiddenResultLines and the
    /// static _combinedVoItems each take their own lock when touched. A handler that adds a new
    /// shared map should follow the same pattern and pick one of these as its guard.
    /// </summary>
    internal class VirtualOrderMapper
    {
        private static readonly char[] NUMBER_CHARS = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', };

        /// <summary>
        /// Display collection. It holds three kinds of rows: plain VirtualOrderItem legs,
        /// CompositeVirtualOrderItem group rows stored at index
        /// CompositeVirtualOrderItem.CompSymbolIndex, and CombineVirtualOrderItem route rows. A leg
        /// that belongs to a composite is removed from here and is reachable only through its
        /// composite's Orders.
        /// </summary>
        private IDataSync<tuple<long, int>, IVirtualOrderItem> _data = null;
        /// <summary>
        /// Holds every leaf VirtualOrderItem whatever its grouping. Update writes each published
        /// leaf here, and the route-combine scan in OnVirtualOrder iterates it to find the legs of
        /// merged orders.
        /// </summary>
        private IDataSync<tuple<long, int>, VirtualOrderItem> _baseData = null;
        /// <summary>
        /// Maps the leg-0 item's RobotIdAndVirtualOrderId string to its local numeric ID.
        /// OnVirtualOrder writes it when an entry is missing or stale, GetRemappedVoId(string)
        /// reads it first, and Reset clears it.
        /// </summary>
        private Dictionary<string, long> _fullVoIdToIdMap = new Dictionary<string, long>();

        /// <summary>Mantém status dos pacotes de ordens, pois o Robot não passa este status.</summary>
        private Dictionary<long, VirtualOrderStatus> _perOrderStatus = new Dictionary<long, VirtualOrderStatus>();
        /// <summary>
        /// Last known security status per upper-cased symbol. OnVirtualOrder reads a missing symbol
        /// as Open. OnVirtualExecReport seeds an entry from the first VE it sees for that symbol
        /// and overwrites it only when it announces a change.
        /// </summary>
        private Dictionary<string, SISecurityStatus> _symbolStatus = new Dictionary<string, SISecurityStatus>();
        /// <summary>
        /// Virtual order IDs whose result line the user hid. SetShowResultLine maintains the set,
        /// and OnVirtualOrder applies it to items created later for the same ID.
        /// </summary>
        private HashSet<long> _hiddenResultLines = new HashSet<long>();
        /// <summary>
        /// Remap table. The outer key is an ID as received (or a temporary negative ID), the inner
        /// key is the robot ID with null stored as "", and the value is the local ID. The first
        /// robot that uses an ID keeps it unchanged; later robots get IDs from
        /// DataManager.GenerateLocalVoId.
        /// </summary>
        private Dictionary<long, Dictionary<string, long>> _voIdPerRobotRemap = new Dictionary<long, Dictionary<string, long>>();
        /// <summary>VoIDs with active groupping. Key: VirtualOrderID. Value: ShowNumLegs</summary>
        private Dictionary<long, int> _activeGrouppings = new Dictionary<long, int>();
        /// <summary>
        /// IDs the user ungrouped by hand. While an ID is in this set, OnVirtualOrder does not
        /// auto-group it, even for the cash-and-carry strategies.
        /// </summary>
        private HashSet<long> _explicitUngoruppings = new HashSet<long>();
        /// <summary>
        /// Full virtual order IDs listed here silence the max-replacement alert in
        /// OnVirtualExecReport; an empty list lets every such alert through.
        /// </summary>
        private List<string> _previousFullVirtualOrderId = new List<string>();

        /// <summary>
        /// Supervisor comparison counters: each VO or VE is counted as equal or different to the
        /// one already stored on its item. They are only incremented when the robot client is a
        /// supervisor, and ResetEqualCount zeroes them.
        /// </summary>
        private int _numEqualVos = 0;
        private int _numDifferentVos = 0;
        private int _numEqualVes = 0;
        private int _numDifferentVes = 0;

        /// <summary>
        /// Number of VEs parked in _pendingVes so far. It throttles the "VE before VO" error log
        /// and is never decremented.
        /// </summary>
        private int _vesReceivedBeforeVos = 0;
        /// <summary>
        /// Default date stamped on each item built by OnVirtualOrder. Pending push orders use their
        /// own StartTime date instead; DateTime.MinValue leaves the item's date untouched.
        /// </summary>
        private DateTime _date = DateTime.MinValue;

        /// <summary>
        /// Running sum of NrReplaced increases across all VEs, used for the sent-orders panel title
        /// and cleared by Reset.
        /// </summary>
        private long _totalNumReplaced = 0;
        /// <summary>
        /// Dates already examined by CheckVoDate, so each date triggers at most one check and at
        /// most one error log.
        /// </summary>
        private DictionarySet<DateTime> _voDatesChecked = new DictionarySet<DateTime>();

        /// <summary>
        /// Registry that supplies the time source and the feedback channel, and is passed to new
        /// VirtualOrderItem instances. OnVirtualExecReport calls Get on it directly when writing
        /// symbol-status messages.
        /// </summary>
        private IRegistry _context = null;

        /// <summary>
        /// Raised while _strategies is locked, the first time a UiStrategy appears on a leg-0 item.
        /// Handlers therefore run inside that lock.
        /// </summary>
        public event Action<UiStrategy> StrategyAdded;
        private HashSet<UiStrategy> _strategies = new HashSet<UiStrategy>();
        /// <summary>
        /// Error codes whose change alone does not force a past-status entry and does not count as
        /// a status change. The constructor starts the set with NotEnoughSecurityMarketData;
        /// SetMinorErrorCodes replaces the whole set.
        /// </summary>
        private HashSet<ErrorCodes> _minorErrorCodes = new HashSet<ErrorCodes>();

        /// <summary>
        /// Together with _createTimeByVoId, a two-way map that CheckCreateDateTime uses to give
        /// every virtual order ID a distinct create time. Orders sorted by create time then never
        /// tie.
        /// </summary>
        private Dictionary<DateTime, long> _voIdByCreateTime = new Dictionary<DateTime, long>();
        /// <summary>
        /// Once an ID has an entry here, its create time is fixed; a later CreateTime on the item
        /// is ignored.
        /// </summary>
        private Dictionary<long, DateTime> _createTimeByVoId = new Dictionary<long, DateTime>();
        /// <summary>
        /// VOs with a negative ID, keyed by ClOrdID. When the next VO with the same ClOrdID
        /// arrives, the temporary rows are removed and their status history is copied onto the new
        /// rows.
        /// </summary>
        private Dictionary<string, VirtualOrder> _temporaryVos = new Dictionary<string, VirtualOrder>();
        /// <summary>
        /// Virtual order IDs whose latest VE reported ShortLeg. OnVirtualExecReport uses membership
        /// to tell a new short-leg event from a repeated one.
        /// </summary>
        private HashSet<long> _shortLegVos = new HashSet<long>();
        /// <summary>
        /// Parked VEs, keyed by the remapped ID. Each stored copy carries the original received ID,
        /// so the replay in OnVirtualOrder runs the remap again and lands on the same key.
        /// </summary>
        private Dictionary<long, List<VirtualExecReport>> _pendingVes = new Dictionary<long, List<VirtualExecReport>>();

        //Collections for combining virtual orders based on routes
        private static Dictionary<string, string[]> _combinedVoItems = new Dictionary<string, string[]>();
        /// <summary>
        /// Reverse of _combinedVoItems: each merged child full ID maps to its parent full ID. It is
        /// guarded by the lock on _combinedVoItems.
        /// </summary>
        private static Dictionary<string, string> _combinedChildVoItems = new Dictionary<string, string>();

        /// <summary>
        /// The default minor code is added here so a fresh mapper already ignores that code before
        /// SetMinorErrorCodes is called.
        /// </summary>
        public VirtualOrderMapper()
        {
            _minorErrorCodes.Add(ErrorCodes.NotEnoughSecurityMarketData);
        }

        public IDataSync<tuple<long, int>, IVirtualOrderItem> Data
        {
            get => _data;
            // The setter re-checks the lock order because DebugLock needs both collections to be
            // set before it can record their relative order.
            set
            {
                _data = value;
                CheckSetDataLockOrder();
            }
        }
        public IDataSync<tuple<long, int>, VirtualOrderItem> BaseData
        {
            get => _baseData;
            // Same as Data: whichever of the two collections is assigned second triggers the
            // lock-order registration.
            set
            {
                _baseData = value;
                CheckSetDataLockOrder();
            }
        }

        public IRegistry Context { get => _context; set => _context = value; }
        public DateTime Date { get => _date; set => _date = value; }
        /// <summary>
        /// These counters are exposed read/write so supervisor screens can show and reset the
        /// equal/different tallies.
        /// </summary>
        public int NumEqualVos { get => _numEqualVos; set => _numEqualVos = value; }
        public int NumDifferentVos { get => _numDifferentVos; set => _numDifferentVos = value; }
        public int NumEqualVes { get => _numEqualVes; set => _numEqualVes = value; }
        public int NumDifferentVes { get => _numDifferentVes; set => _numDifferentVes = value; }
        public long TotalNumReplaced { get => _totalNumReplaced; set => _totalNumReplaced = value; }
        public HashSet<UiStrategy> Strategies => _strategies;

        /// <summary>
        /// Collapses the legs of one virtual order into a single composite row. Every
        /// VirtualOrderItem with this ID gets the new ShowNumLegs; the ones that then report not
        /// visible are moved under a new CompositeVirtualOrderItem, which replaces them in _data.
        /// The grouping is recorded so OnVirtualOrder can reapply it, and the caches and composite
        /// rows are refreshed at the end.
        /// </summary>
        public void GroupOrder(long voId, int showNumLegs)
        {
            Log.Trace("VirtualOrderMapper.GroupOrder( VoID={0}, showNumLegs={1} )", voId, showNumLegs);

            // The composite row itself is hidden only for a two-leg grouping of the four
            // cash-and-carry style strategies; any other leg count or strategy shows it.
            bool visible = true;
            VirtualOrder vo = DataManager.GetVirtualOrder(voId);
            if (vo != null && showNumLegs == 2)
            {
                switch (vo.TargetStrategy)
                {
                    case StrategyAlgorithm.ImpliedSpread:
                    case StrategyAlgorithm.Fra:
                    case StrategyAlgorithm.FriFloatSpread:
                    case StrategyAlgorithm.FriPrefixed:
                        visible = false;
                        break;
                }
            }

            // The whole regroup runs under the collection lock, so readers never see the legs
            // removed without the composite present.
            using (Safe.Lock(_data.SyncRoot))
            {
                var al = new List<VirtualOrderItem>();

                //Find items of VoID on virtual packet table
                foreach (var vi in _data.Data)
                {
                    // VirtualOrderIdValue is nullable; an item with no ID never matches and is
                    // left out.
                    if (vi.VirtualOrderIdValue == voId)
                    {
                        var item = vi as VirtualOrderItem;
                        if (item != null)
                        {
                            item.ShowNumLegs = showNumLegs;
                            // Visible is read only after ShowNumLegs has been assigned; only items
                            // reporting not visible at that point join the composite.
                            if (!item.Visible)
                                al.Add(item);
                        }
                    }
                }

                //Make composite from the item(s)
                var co = new CompositeVirtualOrderItem();
                // The composite row is published before the legs are removed, so the list never
                // has a moment without a row for this order.
                co.Visible = visible;
                foreach (var item in al)
                {
                    co.Add(item);
                    item.Parent = co;
                    item.ShowNumLegs = showNumLegs;
                }

                // add composite while item(s) are removed to avoid blink and keep the line under the cursor so manual sort is not interrupted.
                _data.AddOrUpdate(co);

                // With no hidden legs the new, empty composite is already in _data, but the method
                // returns here: no leg is removed and the grouping is not recorded.
                if (al.Count == 0)
                    return;

                foreach (var i in al)
                {
                    _data.Remove(i.Key);
                }

                // Recording the leg count lets OnVirtualOrder call GroupOrder again on a later
                // first sighting of the same ID.
                _activeGrouppings[voId] = showNumLegs;

                // After the legs move, the cached items and composite rows for this ID are pushed
                // through Update again so their positions reflect the new layout.
                DataManager.RefreshVirtualOrderItemCache(voId);
                UpdateVirtualOrdersLegsPosition(voId);
            }
        }

        /// <summary>
        /// Reverses GroupOrder. Each leg of the composite gets ShowNumLegs set to int.MaxValue and
        /// its parent cleared, and is put back into _data; the base legs get the same leg count.
        /// The composite is then removed, and the ID is marked as explicitly ungrouped so
        /// auto-grouping skips it. Open order lists are then told to reorder.
        /// </summary>
        public void UngroupOrder(long voId)
        {
            Log.Trace("VirtualOrderMapper.UngroupOrder( VoID={0} )", voId);

            using (Safe.Lock(_data.SyncRoot))
            {
                // The composite lives at the reserved index CompSymbolIndex. Without it the order
                // is not grouped and nothing changes.
                var mainItem = (CompositeVirtualOrderItem)_data.Get(tuple.Make(voId, CompositeVirtualOrderItem.CompSymbolIndex));
                if (mainItem == null)
                    return;

                foreach (IVirtualOrderItem vi in mainItem.Orders)
                {
                    var item = vi as VirtualOrderItem;
                    if (item != null)
                    {
                        item.ShowNumLegs = int.MaxValue;
                        item.Parent = null;
                    }

                    item.ShowNumLegs = int.MaxValue;

                    _data.AddOrUpdate(vi);
                }

                // Base legs are reset too, because a leg in _baseData can be a different object
                // from the one held in the composite.
                var leaves = DataManager.GetBaseVirtualOrderItemsFor(voId);

                foreach (VirtualOrderItem leaf in leaves)
                {
                    leaf.ShowNumLegs = int.MaxValue;
                }

                // The composite is removed only after its legs are back in _data, so the order
                // stays visible throughout.
                _data.Remove(mainItem.Key);

                _activeGrouppings.Remove(voId);
                // Marks the ID as ungrouped by the user so the auto-grouping in OnVirtualOrder
                // does not regroup it.
                _explicitUngoruppings.Add(voId);
            }

            // Runs after the lock is released, so scheduling the form reorders does not hold
            // _data.SyncRoot.
            foreach (Form form in WindowManager.Windows)
            {
                var vol = form as FrmVirtualOrderList;
                if (vol != null)
                    vol.SchedulePackVoOrdering();
            }

            DataManager.RefreshVirtualOrderItemCache(voId);
            UpdateVirtualOrdersLegsPosition(voId);
        }

        internal void SetShowShortLegs(long voId, bool value)
        {
            var vo = DataManager.GetFirstBaseVirtualOrderItemFor(voId);
        }

        /// <summary>
        /// Registers a route combination: parentFullId maps to the merged child full IDs, and each
        /// child maps back to the parent. Full IDs are built as "robot-origId", or just "origId"
        /// when there is no robot. An existing registration for the same parent or child is
        /// overwritten. OnVirtualOrder reads this state when the parent VO is first seen.
        /// </summary>
        internal void AddCombinedVoItem(string voId, string[] mergedVoIds)
        {
            lock(_combinedVoItems)
            {
                _combinedVoItems[voId] = mergedVoIds;
                foreach (string s in mergedVoIds)
                {
                    _combinedChildVoItems[s] = voId;
                }
            }

        }

        /// <summary>
        /// Drops a route combination and the reverse entries of its children. An unknown parent ID
        /// leaves both maps unchanged.
        /// </summary>
        internal void RemoveCombinedVoItem(string voId)
        {
            lock (_combinedVoItems)
            {
                string[] items;
                if(_combinedVoItems.TryGetValue(voId, out items))
                {
                    foreach (string s in items)
                        _combinedChildVoItems.Remove(s);
                }

                _combinedVoItems.Remove(voId);
            }
        }

        /// <summary>
        /// Applies the show/hide choice to every base leg of the order. Only legs that are result
        /// lines are re-published to _data, since no other row changes on screen. The choice is
        /// also stored in _hiddenResultLines so legs created later for this ID start out hidden.
        /// </summary>
        internal void SetShowResultLine(long voId, bool showResultLine)
        {
            bool needUpdate = false;
            var items = DataManager.GetBaseVirtualOrderItemsFor(voId);
            foreach (VirtualOrderItem item in items)
            {
                item.ShowResultLine = showResultLine;
                if (item.IsResultLine)
                {
                    needUpdate = true;
                    _data.AddOrUpdate(item);
                }
            }

            if (showResultLine)
                _hiddenResultLines.Remove(voId);
            else
                _hiddenResultLines.Add(voId);
        }

        /// <summary>
        /// Collects the full IDs of the leg-0 items that currently hide their result line, in a
        /// form SetHiddenResultLinesFullVoIds can take back.
        /// </summary>
        internal List<string> GetHiddenResultLinesFullVoIds()
        {
            var ret = new List<string>();
            var items = DataManager.GetAllFirstBaseVirtualOrderItems();
            foreach (VirtualOrderItem item in items)
            {
                if (!item.ShowResultLine)
                    ret.Add(item.FullVirtualOrderId);
            }

            return ret;
        }

        /// <summary>
        /// Each full ID is resolved to a local ID through GetRemappedVoId(string) before the result
        /// line is hidden, so a saved list can be restored after the IDs have been remapped.
        /// </summary>
        internal void SetHiddenResultLinesFullVoIds(ICollection<string> fullVoIds)
        {
            foreach (string fullVoId in fullVoIds)
            {
                long voId = GetRemappedVoId(fullVoId);
                SetShowResultLine(voId, false);
            }
        }

        /// <summary>
        /// The VO is mapped, with replaceExisting true, before DataManager receives the raw
        /// message.
        /// </summary>
        public void OnVirtualOrder(EFFixClient sender, EFVirtualOrderMsg message)
        {
            VirtualOrder vo = message.VirtualOrder;
            OnVirtualOrder(vo, true);
            DataManager.OnVo(sender, message);
        }

        /// <summary>
        /// Entry point for FIX VE messages; the VE goes through the keep-pending path, so it is
        /// parked if its VO is unknown.
        /// </summary>
        public void OnVirtualExecReport(EFFixClient sender, EFVirtualExecReportMsg message)
        {
            OnVirtualExecReport(message.VirtualExecReport);
        }

        /// <summary>
        /// A binary RobotOrder carries all legs in one message; it is split into one VE per leg,
        /// and each VE is mapped on its own.
        /// </summary>
        public void OnRobotOrder(object sender, RobotOrder msg)
        {
            IList<VirtualExecReport> veList = ConvertFromBinary(msg);
            foreach (var ve in veList)
            {
                OnVirtualExecReport(ve);
            }
        }

        /// <summary>
        /// News messages are only passed on to the feed manager.
        /// </summary>
        public void OnNewsMessage(object sender, EFMsg msg)
        {
            FeedDataMngr.OnNews(sender, msg);
        }

        /// <summary>
        /// Maps one VO. Under the data lock it settles the local ID (remap transfer, pending push
        /// adoption, temporary VO replacement), builds or refreshes one item per leg, publishes
        /// them, applies grouping, and keeps order IDs, route combines and the ClOrdID registry
        /// current. After the lock it raises the approval alert, checks the date and replays parked
        /// VEs. With replaceExisting false the method returns at once, without publishing anything,
        /// if any leg already has a VO.
        /// </summary>
        public void OnVirtualOrder(VirtualOrder vo, bool replaceExisting)
        {
            var ret = new List<VirtualOrderItem>();

            // Interning happens before any lookup, so symbol strings stored on items share
            // instances.
            InternStrings(vo);

            VirtualOrder oldVo;

            using (Safe.Lock(_data.SyncRoot))
            {
                // A null robot ID is normalized to "", the same key GetRemappedVoId uses, so both
                // paths hit the same inner entry.
                var robotId = vo.RobotID;
                if (robotId == null)
                    robotId = "";

                // Do the remapping
                if (vo.OrigVirtualOrderID < 0 && vo.VirtualOrderID != 0)
                {
                    // A negative OrigVirtualOrderID with a nonzero ID means a temporary ID is
                    // being confirmed. The first robot entry under the temporary ID is moved to
                    // the confirmed ID under this VO's robot. For example, with remap[-5] = {"R1":
                    // 900} and a VO with Orig -5, ID 42 and robot "R2", remap[-5] loses "R1" and
                    // remap[42]["R2"] becomes 900.
                    var idCollection = Collections.Get(_voIdPerRobotRemap, vo.OrigVirtualOrderID);

                    if (idCollection != null && idCollection.Count != 0)
                    {
                        var removedPair = idCollection.First();
                        idCollection.Remove(removedPair.Key);

                        var newIdCollection = Collections.GetOrCreate(_voIdPerRobotRemap, vo.VirtualOrderID);
                        newIdCollection[robotId] = removedPair.Value;
                    }

                    // Orig is reset to 0 so the next step records the confirmed ID as the
                    // original.
                    vo.OrigVirtualOrderID = 0;
                }

                // Remember original VO ID before remapping
                if (vo.OrigVirtualOrderID == 0)
                    vo.OrigVirtualOrderID = vo.VirtualOrderID;

                // Attempt to do correct remapping
                DateTime date = _date;
                // Becomes false only when a pending local VO supplies the local ID directly.
                bool doRemap = true;
                // Check if this is a delayed VO and remap it
                bool isPendingPushOrder = vo.VirtualOrderID < 0 && vo.VirtualOrderID > -1000000000;
                if (isPendingPushOrder)
                {
                    // Delayed pushes will have original ID between: [-100000000; -1], being m.VirtualOrderID the TempID.
                    // They will never have possible duplicates.

                    if (!string.IsNullOrEmpty(vo.ClOrdID))
                    {
                        // A local VO waiting on this ClOrdID already has a local ID. The incoming
                        // VO adopts that ID, the temporary ID is mapped to it for this robot, and
                        // the pending entry is dropped.
                        var localVo = DataManager.GetPendingLocalVo(vo.ClOrdID);
                        if (localVo != null)
                        {
                            vo.OrigVirtualOrderID = vo.VirtualOrderID;
                            vo.VirtualOrderID = localVo.VirtualOrderID;
                            doRemap = false;
                            var newIdCollection = Collections.GetOrCreate(_voIdPerRobotRemap, vo.OrigVirtualOrderID);
                            // Replaces any mapping this robot already has for the temporary id.
                            newIdCollection[robotId] = vo.VirtualOrderID;
                            DataManager.RemovePendingLocalVo(vo.ClOrdID);
                        }
                    }

                    // Pending push orders are dated by their own start date rather than by _date.
                    date = vo.StartTime.Date;
                }

                // The first leg of a replaced temporary VO, kept so its status history and VO can
                // be carried over.
                VirtualOrderItem temporaryItem = null;
                if (!string.IsNullOrEmpty(vo.ClOrdID))
                {
                    if (_temporaryVos.TryGetValue(vo.ClOrdID, out VirtualOrder tempVo))
                    {
                        // Removes every leg row of the earlier temporary VO, trying indexes 0, 1,
                        // 2 and so on until GetData returns null. GetData also looks inside
                        // composites, so grouped legs are found as well.
                        int i = 0;
                        _temporaryVos.Remove(vo.ClOrdID);
                        temporaryItem = GetData(tempVo.VirtualOrderID, 0);
                        VirtualOrderItem toRemove = temporaryItem;
                        while (toRemove != null)
                        {
                            _data.Remove(toRemove);
                            toRemove = GetData(tempVo.VirtualOrderID, ++i);
                        }
                    }

                    // A VO that still has a negative ID is remembered under its ClOrdID, so the
                    // next VO with that ClOrdID replaces its rows.
                    if (vo.VirtualOrderID < 0)
                    {
                        _temporaryVos[vo.ClOrdID] = vo;
                    }
                }

                #region Remap VO ID
                // Normal path: the received ID is turned into the local ID for this robot. The
                // first robot keeps the ID; others get generated IDs.
                if (doRemap)
                {
                    // Remap IDs if necessary
                    vo.VirtualOrderID = GetRemappedVoId(vo.VirtualOrderID, vo.RobotID);

                    // For pending pushes the mapping is written again explicitly under the
                    // normalized robot ID.
                    if (isPendingPushOrder)
                    {
                        // Register the remapping
                        ForceRemappedVoId(robotId, vo.OrigVirtualOrderID, vo.VirtualOrderID);
                    }
                }
                #endregion

                // Stays true only if no leg already carried a VO, meaning this is the first full
                // sighting of the order. It gates grouping, the manual assigned-quantity update
                // and route combining.
                var createfullVirtualOrderItem = true;

                // The previous VO feeds the Suspended-confirmation alert, the approval alert and
                // the order-ID comparison; a replaced temporary VO stands in when nothing is
                // stored under the local ID yet.
                oldVo = DataManager.GetVirtualOrder(vo.VirtualOrderID);
                if (oldVo == null && temporaryItem != null)
                {
                    oldVo = temporaryItem.VirtualOrder;
                }
                // A possible-resend VO updates no item rows; it still reaches
                // UpdateVirtualOrderHistory below.
                if (vo.PossResend == false)
                {
                    for (int i = 0; i < vo.Symbols.Count; i++)
                    {
                        // Fra and WinSpread orders get a row only for leg 0, whatever their symbol
                        // count.
                        if ((i >= 1) && ((vo.TargetStrategy == StrategyAlgorithm.Fra) || (vo.TargetStrategy == StrategyAlgorithm.WinSpread)))
                            break;

                        string symbol = vo.Symbols[i];

                        tuple<long, int> pair = new tuple<long, int>(vo.VirtualOrderID, i);
                        SISecurityStatus secStatus;
                        bool hasCachedValue;
                        using (Safe.LockInternal(_symbolStatus))
                            hasCachedValue = _symbolStatus.TryGetValue(symbol, out secStatus);
                        if (hasCachedValue == false)
                            secStatus = SISecurityStatus.Open;

                        // GetOrCreateData returns either a new item or a copy of the stored one,
                        // never the stored object. Edits made to curItem stay invisible until
                        // Update publishes it.
                        VirtualOrderItem curItem = GetOrCreateData(pair);
                        if (curItem.VirtualOrder != null)
                        {
                            createfullVirtualOrderItem = false;
                        }
                        // A placeholder mapping (replaceExisting false) stops as soon as a real VO
                        // is found on a leg, leaving every stored item untouched.
                        if (!replaceExisting && curItem.VirtualOrder != null)
                        {
                            return;
                        }
                        bool curItemIsNew = (curItem.VirtualOrder == null);

                        // The adapter gets the new VO before curItem.VirtualOrder is replaced, so
                        // the supervisor comparison below still compares against the previous VO.
                        curItem.RobotOrderAdapter.VirtualOrder = vo;

                        // In supervisor mode each VO is counted as equal or different to the one
                        // already on the item; a new item always counts as different.
                        if (ClientManager.RobotClient.IsSupervisor)
                        {
                            if (curItem.VirtualOrder != null && curItem.VirtualOrder.Equals(vo))
                            {
                                _numEqualVos++;
                                DataManager.CheckEqualMsgs();
                            }
                            else
                            {
                                _numDifferentVos++;
                            }
                        }

                        bool wasNew = false;
                        // When a temporary VO is being replaced, its past statuses and its final
                        // status are copied onto the new leg, and wasNew makes StatusTime take the
                        // new VO's change time.
                        if (temporaryItem != null && temporaryItem.VirtualOrder != null) // tratamento para os temporarios
                        {
                            wasNew = true;
                            for (int j = 0; j < temporaryItem.PastStatuses.Count; j++)
                            {
                                var entry = temporaryItem.PastStatuses[j];
                                curItem.AddPastStatus(entry.Status, entry.Description, entry.Time, 0, 0);
                            }
                            curItem.AddPastStatus(temporaryItem.VirtualOrder.Status, temporaryItem.StatusDescription, temporaryItem.StatusTime, 0, 0);
                        }
                        
                        // When another trader changed the order, and it is past PendingNew, the
                        // history text names that trader. For example, with ModifyingTraderID
                        // "T2", TraderID "T1" and ErrorDescription "price", the text is the ByX
                        // resource formatted with "T2" followed by " - price".
                        string chatDescription = vo.ErrorDescription;
                        if(vo.ModifyingTraderID != null && vo.ModifyingTraderID != vo.TraderID)
                        {
                            if(vo.Status != VirtualOrderStatus.PendingNew)
                            {
                                if (!string.IsNullOrEmpty(chatDescription))
                                    chatDescription = " - " + chatDescription;
                               
                                chatDescription = string.Format(Properties.Resources.ByX, vo.ModifyingTraderID) + chatDescription;
                            }
                        }
                        // A saved history entry also moves the stored VE's status forward to the
                        // VO's status, so the two sources agree on the row.
                        bool saved = CheckSavePastStatus(curItem, vo.Status, chatDescription, vo.AuthText, ErrorCodes.Unknown, 0, 0);
                        if (saved && curItem.VirtualExecReport != null)
                            curItem.VirtualExecReport.Status = vo.Status;
                        wasNew |= saved;
                        // StatusTime follows the VO's change time only when something new was
                        // recorded or the item never had a time.
                        if (wasNew || curItem.StatusTime == DateTime.MinValue)
                            curItem.StatusTime = vo.ChangeDateTime;
                        curItem.SymbolIndex = i;
                        curItem.VirtualOrder = vo;
                        if (date != DateTime.MinValue)
                            curItem.DateValue = date;

                        var newDate = vo.StartTime.Date;

                        // Placeholder start dates (the DateTimePicker minimum or
                        // DateTime.MinValue) are not reported to the history manager.
                        if ((newDate != DateTimePicker.MinimumDateTime.Date) && (newDate != DateTime.MinValue.Date))
                        {
                            HistoryManager.DataItemReceivedOnDate(newDate);
                        }

                        // Symbol info is refreshed, and a remembered hidden result line applied,
                        // only once, when the item is first created.
                        if (curItemIsNew)
                        {
                            DataManager.CheckRefreshSymbolInfo(curItem);

                            using (Safe.LockInternal(_hiddenResultLines))
                            {
                                if (_hiddenResultLines.Contains(vo.VirtualOrderID))
                                {
                                    curItem.ShowResultLine = false;
                                }
                            }
                        }

                        if (curItem.FullVirtualOrderId != null)
                        {
                            HighlightInfo highlightInfo = DataManager.GetVoHighlightInfo(curItem.FullVirtualOrderId);
                            curItem.HighlightInfo = highlightInfo;
                        }

                        // Strategies are registered from leg 0 only, so a multi-leg order counts
                        // once.
                        if (i == 0)
                        {
                            UiStrategy toAdd = curItem.UiStrategy;
                            using (Safe.LockInternal(_strategies))
                            {
                                if (_strategies.Add(toAdd))
                                {
                                    StrategyAdded?.Invoke(toAdd);
                                }
                            }
                        }

                        ret.Add(curItem);

                        // The full-ID map is keyed by leg 0 and rewritten only when the stored
                        // value is missing or different.
                        if (i == 0)
                        {
                            // Update full VO ID dictionary
                            if (curItem.VirtualOrderIdValue.HasValue)
                            {
                                long orderId = curItem.VirtualOrderIdValue.Value;
                                string key = curItem.RobotIdAndVirtualOrderId;
                                lock (_fullVoIdToIdMap)
                                {
                                    if (_fullVoIdToIdMap.TryGetValue(key, out long curId) == false ||
                                        curId != orderId)
                                    {
                                        _fullVoIdToIdMap[key] = orderId;
                                    }
                                }
                            }
                        }
                    } // for: PossResend
                }

                // Fires only while live (UpToDate) and not for resends: when an order that was
                // Suspended becomes anything else, and it is not a pending push, a
                // push-order-confirmed event is raised unless sounds are muted.
                if ( DataManager.UpToDate && vo.PossResend == false && oldVo != null )
                {
                    switch (oldVo.Status)
                    {
                        case VirtualOrderStatus.Suspended:
                            if (isPendingPushOrder == false && vo.Status != VirtualOrderStatus.Suspended && DataManager.UpToDate && !Config.Application.MuteAllSounds)
                            {
                                var args = new EventManager.Args(Properties.Resources.PushOrderXConfirmed, Utils.GetDesc(vo, true));
                                EventManager.OnPushOrderPendingConfirmed(args);
                            }
                            break;
                    }
                }

                DataManager.UpdateVirtualOrderHistory(vo);

                if (vo.PossResend == false)
                {
                    // Publishes all legs, refreshes the item cache for this ID, then re-publishes
                    // the legs to settle their positions.
                    Update(ret);
                    if (ret.Count > 0)
                        DataManager.RefreshVirtualOrderItemCache(ret[0].VirtualOrderIdValue.Value);
                    UpdateLegsPosition(ret);

                    // Grouping is decided only on first sighting. A remembered grouping is
                    // reapplied with its leg count. Otherwise, unless the user ungrouped this ID,
                    // the four cash-and-carry style strategies are grouped with two legs when the
                    // user setting AutoGroupCashAndCarry is on.
                    if (createfullVirtualOrderItem)
                    {
                        int showNumLegs = 0;
                        if (_activeGrouppings.TryGetValue(vo.VirtualOrderID, out showNumLegs))
                        {
                            GroupOrder(vo.VirtualOrderID, showNumLegs);
                        }
                        else if (!_explicitUngoruppings.Contains(vo.VirtualOrderID))
                        {
                            switch (vo.TargetStrategy)
                            {
                                case StrategyAlgorithm.ImpliedSpread:
                                case StrategyAlgorithm.Fra:
                                case StrategyAlgorithm.FriPrefixed:
                                case StrategyAlgorithm.FriFloatSpread:
                                {
                                    if (Config.User.AutoGroupCashAndCarry)
                                        GroupOrder(vo.VirtualOrderID, 2);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Per leg, the new order ID is compared with the old VO's order ID at the same
                // symbol index; an old VO with fewer order IDs counts as having none.
                foreach (VirtualOrderItem curItem in ret)
                {
                    if (!string.IsNullOrEmpty(curItem.OrderID))
                    {
                        string oldOrderId = (oldVo != null && oldVo.OrderIDs.Count > curItem.SymbolIndex) ?
                            oldVo.OrderIDs[curItem.SymbolIndex] : null;
                        // True only when an old VO exists but had no order ID at this index,
                        // meaning the order has just been placed on the market.
                        bool wasEmpty = oldVo != null && string.IsNullOrEmpty(oldOrderId);
                        // For manual orders, the directed-order quantity is refreshed when the VO
                        // is new or when the leg just received its first order ID.
                        if (vo.OrigHandlInst == HandlInst.Manual && (createfullVirtualOrderItem || wasEmpty))
                        {
                            DirOrdDataManager.ScheduleUpdateAssignedQty(curItem.OrderID);
                        }

                        // A new VO that already has an order ID, or any change of the leg's order
                        // ID (null and empty treated as equal), re-links the robot order to the
                        // new ID.
                        var replaced = (oldVo == null && !StringUtils.IsNullOrWhiteSpace(vo.OrderID))
                            || !StringUtils.AreEqualMatchingNullAndEmpty(curItem.OrderID, oldOrderId);
                        if (replaced)
                        {
                            DataManager.UpdateRobotOrderByOrderid(curItem.RobotOrderAdapter, curItem.OrderID, oldOrderId);
                        }
                    }
                }

                // Route combining runs only on first sighting, when any combination is registered,
                // and not for IDs at or below -1000000000. The key is the full ID built from the
                // original ID, for example "R1-42", or "42" when there is no robot.
                if (vo.VirtualOrderID > -1000000000 && _combinedVoItems.Count > 0 && createfullVirtualOrderItem)
                {
                    //We Can try to combine virtualorder Items from a route.
                    lock(_combinedVoItems)
                    {
                        long origVoId = vo.OrigVirtualOrderID;
                        string fullVoId = origVoId.ToString();
                        if (!string.IsNullOrEmpty(robotId))
                            fullVoId = robotId + "-" + fullVoId;
                        
                        string [] legsIds;
                        if (_combinedVoItems.TryGetValue(fullVoId, out legsIds))
                        {
                            // One CombineVirtualOrderItem per leg, all sharing one
                            // CombineRobotOrder, whose FirstItem is the leg-0 combine. Each leg is
                            // parented to its combine.
                            var legsItem = new CombineVirtualOrderItem[ret.Count];
                            var crb = new CombineRobotOrder();
                            for (int id = 0; id < ret.Count; id++)
                            {
                                var curLeg = new CombineVirtualOrderItem();
                                curLeg.CombRobotOrder = crb;
                                legsItem[id] = curLeg;
                                ret[id].Parent = curLeg;
                                curLeg.Add(ret[id]);

                                if (id == 0)
                                    crb.FirstItem = curLeg;
                            }

                            // Base legs of the merged child orders are added to the combine with
                            // the same symbol index. The combine is put into each such leg's
                            // LinkedUpdates, so a later Update of that leg refreshes the combine
                            // row too.
                            foreach(var w in _baseData.Data) // So poderia ser combinado se pertencesse a Rota
                            {
                                string cur_vo = Utils.GetFullVoId(w);
                                if (!legsIds.Contains(cur_vo)) continue;                                
                                for(int i = 0; i < ret.Count; i++)
                                {
                                    if(ret[i].SymbolIndex == w.SymbolIndex) 
                                    {
                                        legsItem[i].Add(w);
                                        using (Safe.LockInternal(w.SyncRoot))
                                        {
                                            w.LinkedUpdates.Add(legsItem[i]);
                                            break;
                                        }
                                    }
                                }
                            }
                            // Each combine row is published under its own key.
                            if(legsItem.Length > 0)
                            {
                                foreach(var item in legsItem)
                                    _data.AddOrUpdate(item);
                            }
                        }
                        else
                        {
                            string _tmp_w;
                            _combinedChildVoItems.TryGetValue(fullVoId, out _tmp_w);
                        }
                    }
                }
                
                // The registered ClOrdID keeps only the text after the last ".i" match, starting
                // at its "i". For example, "ab.i12" has the match at index 2, so "i12" is
                // registered.
                if (!string.IsNullOrEmpty(vo.ClOrdID))
                {
                    var strippedClOrdId = vo.ClOrdID;
                    var split = strippedClOrdId.LastIndexOf(".i");
                    if (split != -1)
                        strippedClOrdId = strippedClOrdId.Substring(split + 1);

                    if (!vo.PossResend)
                        DataManager.SetReceivedClOrdId(strippedClOrdId);
                }
            }

            // Oversized descriptions are only logged; the VO is still processed in full.
            if (vo.ErrorDescription != null && vo.ErrorDescription.Length > 5120)
            {
                Log.Error("VE.ErrorDescription is too large: {0:N0} characters received.", vo.ErrorDescription.Length);
            }

            // The approval alert fires only on the transition into requiring approval, compared
            // with the previous VO, and not when sounds are muted.
            if (Utils.ReqApproval(vo) && !Utils.ReqApproval(oldVo) && !Config.Application.MuteAllSounds)
            {
                string orderDesc = "";
                if (ret.Count > 0)
                {
                    orderDesc = ret[0].OrderDesc;
                }

                EventManager.OnVoRequiresApproval(new EventManager.Args(string.Format("Ordem precisa de aprovação ({0})", orderDesc)));
            }

            // Leg 0's date is checked against the date ranges of the open order lists.
            if (ret.Count != 0)
            {
                CheckVoDate(ret[0]);
            }

            //check if have some vir exec report pending
            lock (_pendingVes)
            {
                // VEs parked under this VO's local ID are removed and replayed with keepPending
                // false, so they cannot be parked a second time. This runs after the data lock is
                // released but while _pendingVes is held.
                var veList = _pendingVes.Get(vo.VirtualOrderID);
                if (veList != null)
                {
                    _pendingVes.Remove(vo.VirtualOrderID);
                    foreach (var ve in veList)
                    {
                        OnVirtualExecReport(ve, keepPending: false);
                    }
                }
            }
        }

        /// <summary>
        /// Maps one VE onto its leg. It remaps the ID, infers a missing symbol index, and parks the
        /// VE if the VO is unknown. It then skips old-mode and fake VEs, updates the item copy and
        /// its history, raises status, short-leg, overrun and replacement alerts, and finally
        /// carries the history lists forward and tracks the VE that last changed the status.
        /// </summary>
        public void OnVirtualExecReport(VirtualExecReport ve, bool keepPending)
        {
            // A null VE is rejected at once, before any state is touched.
            if (ve == null)
                throw new NullReferenceException("VirtualOrderMapper.MapVirtualExecReport() has a null VE");

            InternStrings(ve);

            // The received ID is kept because a parked copy must hold it, not the remapped ID.
            long origVoId = ve.VirtualOrderID;
            // keep the original veVO value because the ve can be a pending waiting later
            ve.VirtualOrderID = GetRemappedVoId(ve.VirtualOrderID, ve.RobotID);
            VirtualOrder vo = DataManager.GetVirtualOrder(ve.VirtualOrderID);

            // on a manual VO Orders VEs SymbolIndex number is not informed
            if (vo != null && ve.SymbolIndex == -1 && vo.Symbols != null)
            {
                // Manual orders send no symbol index, so it is inferred: first by matching symbol
                // and side within the shorter of the two lists, then by symbol alone. If neither
                // matches, Symbols.Count + 1 is used, an index past every leg; for example,
                // Symbols [A, B] with a VE for C gives 3.
                if (vo.OrderSides != null)
                {
                    int min = Math.Min(vo.Symbols.Count, vo.OrderSides.Count);
                    for (int i = 0; i < min; i++)
                    {
                        if (vo.Symbols[i] == ve.Symbol && vo.OrderSides[i] == ve.OrderSide)
                        {
                            ve.SymbolIndex = i;
                            break;
                        }
                    }
                }

                // second try, ignoring OrderSide
                if (ve.SymbolIndex == -1)
                {
                    for (int i = 0; i < vo.Symbols.Count; i++)
                    {
                        if (vo.Symbols[i] == ve.Symbol)
                        {
                            ve.SymbolIndex = i;
                            break;
                        }
                    }
                }

                // export does not know about the other legs of multileg VO, the sender will send a value that we
                // don't know about. Distinguish these from other errors using different number.
                if (ve.SymbolIndex == -1)
                {
                    ve.SymbolIndex = vo.Symbols.Count + 1;
                }
            }

            // The VO is unknown: a copy carrying the original ID is parked under the remapped ID
            // for replay by OnVirtualOrder. Outside log-analysis mode the method returns here. In
            // log-analysis mode a placeholder VO is built from the VE and processing continues.
            if (vo == null && keepPending)
            {
                // store ve in _pending Ves
                lock (_pendingVes)
                {
                    // The copy is parked, not the VE itself, so later changes to the VE's ID do
                    // not alter what is replayed.
                    var veToPending = new VirtualExecReport(ve);
                    veToPending.VirtualOrderID = origVoId;

                    var veList = _pendingVes.GetOrCreate(ve.VirtualOrderID);
                    veList.Add(veToPending);
                    veToPending = null;

                    _vesReceivedBeforeVos++;
                    if (!Config.Application.LogAnalysisMode)
                    {
                        if (Log.HasError)
                        {
                            // The counter is incremented first, so occurrences 1 to 11 are logged,
                            // then every 128th (0x80).
                            if (_vesReceivedBeforeVos < 12 || _vesReceivedBeforeVos % 0x80 == 0)
                            {
                                Log.Error("Missing information from Robot: VE for VO #{0} (RobotID={3}) received " +
                                 "before corresponding VirtualOrder. Number of pending VOs: {1}. Number of pending VEs: {2}.",
                                        origVoId, _pendingVes.Count, veList.Count, ve.RobotID);
                            }
                        }
                        return;
                    }

                    // handle false return of GetVirtualOrder
                    vo = new VirtualOrder();
                    
                    vo.VirtualOrderID = origVoId;
                    vo.RobotID = ve.RobotID;

                    // A negative index, such as an uninferred -1, becomes 0 so SetElem gets a
                    // valid position.
                    int symbolIndex = ve.SymbolIndex;
                    if (symbolIndex < 0)
                        symbolIndex = 0;
                    vo.Symbols.SetElem(symbolIndex, ve.Symbol, "");
                    vo.OrderSides.SetElem(symbolIndex, ve.OrderSide ?? OrderSide.NoSide, OrderSide.NoSide);

                    // OnVirtualOrder remaps the placeholder's ID itself and, with replaceExisting
                    // false, leaves any real VO already stored in place.
                    OnVirtualOrder(vo, false);
                }
            }

            // Without a symbol the leg cannot be located.
            if (string.IsNullOrEmpty(ve.Symbol))
            {
                Log.Warning("Received a VirtualExecReport with an empty symbol");
                return;
            }

            var symbol = ve.Symbol.ToUpper();

            // Null comes back when the VO is known but its symbols do not contain this symbol.
            var curItem = GetOrCreateData(ve.VirtualOrderID, ve.SymbolIndex, symbol);
            if (curItem == null)
            {
                if (!Config.Application.LogAnalysisMode)
                    Log.Error("VirtualOrderMapper.MapVirtualExecReport() curItem was not found and could not be created");
                return;
            }

            // 108 is the first protocol version where the preliminary VirtualOrders will be sent by the Robot.
            //   Having a protocol version too small is never a problem because the compatibility is based on the OLD modes.
            //   Having a protocol too large will produce problems. At the time of insertion of this code, we have to release 
            //   a new Robot version with the feature of sending preliminary VirtualOrders at the proper time. So the new
            //   protocol version in the Robot Configuration will be 108, prepared for this 
            //   (which not the case  for preview version of the Robot). 
            if (ClientManager.RobotClient.ProtocolVersion < 108)
            {
                // This is the backward compatibility with OLD mode robots, that fill the LegSymbols at the VirtualOrder with the same info
                //   of the the VirtualExecReport.
                bool isOldModeRobot = vo != null && vo.Symbols.Count != 0 && vo.LegSymbols.Count != 0;
                // Old-mode case one: the VE's symbol is only a leg symbol, not one of the VO's
                // symbols.
                bool isMultiLegOldModeRobot = isOldModeRobot && !vo.Symbols.Contains(symbol) && vo.LegSymbols.Contains(symbol);
                // Old-mode case two: the symbol is in both lists, and the leg data at the VE's
                // index matches both the symbol and the side.
                bool isMultiLegOldModeRobotValidVe = isOldModeRobot && vo.Symbols.Contains(symbol) 
                    && vo.LegSymbols.Contains(symbol) && ve.SymbolIndex < vo.LegSymbols.Count
                    && vo.LegSymbols[ve.SymbolIndex] == symbol && vo.LegSides[ve.SymbolIndex] == ve.OrderSide;
                if (isMultiLegOldModeRobot || isMultiLegOldModeRobotValidVe)
                {
                    // In spreads of OLD mode robots, VEs are produced by legs too soon, before the VOs, causing 
                    // a VE exists before the VO having been described. Skip this VE.
                    return;
                }
            }
            else
            {
                // Fake VirtualExecReport must not be used by VirtualOrderMapper.
                if (ve.IsFake)
                    return;
            }

            // Without a VO (replay path, or keepPending false with the VO unknown) the item's VO
            // is set to null here.
            curItem.VirtualOrder = vo;
            if (curItem.SymbolIndex == -1)
                curItem.SymbolIndex = ve.SymbolIndex;
            if (curItem.SymbolIndex == -1)
            {
                Log.Warning("VE SymbolIndex not received and could not be inferred from parameters (Symbol={0} Side={1}.", symbol, ve.OrderSide);
            }

            // The VE last stored on this leg; every change check below compares against it. It
            // stays null on the first VE.
            var previousVe = curItem.VirtualExecReport;
            if (ClientManager.RobotClient.IsSupervisor)
            {
                if (previousVe != null && ve.Equals(previousVe))
                {
                    _numEqualVes++;
                    DataManager.CheckEqualMsgs();
                }
                else
                {
                    _numDifferentVes++;
                }
            }

            VoRobotOrderAdapter order = null;
            // Only leg 0 owns the robot order adapter, creating it if missing. Other legs use leg
            // 0's adapter, taken from the first base item.
            if (curItem.SymbolIndex == 0)
            {
                order = curItem.RobotOrderAdapter;

                if (order == null)
                {
                    order = DataManager.GetOrCreateRobotOrder(curItem.VirtualOrderIdValue.Value);
                    curItem.RobotOrderAdapter = order;
                }

                if (order != null)
                    order.VirtualExecReport = ve;
            }
            else
            {
                if (curItem.VirtualOrderIdValue.HasValue)
                {
                    var orderItem = DataManager.GetFirstBaseVirtualOrderItemFor(curItem.VirtualOrderIdValue.Value);
                    if (orderItem != null)
                    {
                        order = orderItem.RobotOrderAdapter;
                    }
                }
            }

            if (order != null)
            {
                // Average progress is marked stale on the first VE and whenever the confirmed
                // quantity changes.
                if (previousVe == null || previousVe.ConfAccumQty != ve.ConfAccumQty)
                {
                    order.DirtyAvgProgress();
                }
            }

            // Runs before the new VE is stored on the item, so CheckSavePastStatus compares
            // against the previous VE.
            CheckSavePastStatus(curItem, ve.Status, ve.ErrorDescription, null, ve.ErrorCode, ve.StockStatus, ve.GroupStatus);

            curItem.VirtualExecReport = ve;
            // The latency of its hops, for the order's row and the diagnostics menu.
            curItem.LastHops = SendingTimeManager.AddHops(ve.Hops, DateTime.Now);
            curItem.StatusTime = ve.ErrorDescriptionTime;

            // Walks the longest of the three past lists; a missing entry becomes None, null or
            // MinValue. Each past time is moved onto ErrorDescriptionTime's date; for example,
            // 09:15 with a description time of 10:00 on day D becomes D 09:15. The walk stops once
            // the item holds MaxPastStatusCount entries.
            int max = MathUtils.Max(ve.PastErrorDescriptions.Count, ve.PastStatus.Count, ve.PastStatusTimes.Count);

            for (int i = 0; i < max; i++)
            {
                var pastStatus = VirtualOrderStatus.None;
                string pastDescription = null;
                DateTime pastTime = DateTime.MinValue;

                if (ve.PastStatus.Count > i)
                    pastStatus = ve.PastStatus[i];
                if (ve.PastErrorDescriptions.Count > i)
                    pastDescription = ve.PastErrorDescriptions[i];
                if (ve.PastStatusTimes.Count > i)
                    pastTime = ve.PastStatusTimes[i];

                if (ve.ErrorDescriptionTime != DateTime.MinValue)
                    pastTime = ve.ErrorDescriptionTime.Date.Add(pastTime.TimeOfDay);

                // Prevent infinite history without making list read-only if someone want to handle it in the future
                if (curItem.PastStatuses.Count >= Config.User.MaxPastStatusCount)
                    break;

                curItem.AddPastStatus(pastStatus, pastDescription, pastTime, curItem);
            }

            #region Messages
            // statusChanged later triggers the refresh of the next leg. It is set by a different
            // status, by no previous VE, or by a changed description.
            var statusChanged = false;
            VirtualOrderStatus? newStatus = null;
            if (ve.Status != curItem.StatusValue)
            {
                newStatus = ve.Status;
                statusChanged = true;
            }
            else if ((ve.ErrorDescription == null && ve.ErrorDescription != null) ||
                    (previousVe == null || ve.ErrorDescription != previousVe.ErrorDescription))
            {
                statusChanged = true;
            }

            VirtualOrderStatus? perOrderStatus = null; // until today the order status was recovered from virtualOrdersItem[0]
            VirtualOrderStatus lastOrderStatus = VirtualOrderStatus.None;
            // The per-order status is tracked only for leg 0 or an unknown index (≤ 0). On the
            // first VE for an order, lastOrderStatus is None.
            if (curItem.SymbolIndex <= 0)
            {
                if (_perOrderStatus.TryGetValue(ve.VirtualOrderID, out lastOrderStatus))
                {
                    if (ve.Status != lastOrderStatus)
                    {
                        _perOrderStatus[ve.VirtualOrderID] = ve.Status;
                    }
                }
                else
                {
                    lastOrderStatus = VirtualOrderStatus.None;
                    _perOrderStatus[ve.VirtualOrderID] = ve.Status;
                }

                perOrderStatus = ve.Status;
            }

            bool ownDeskTrader = (curItem.TraderId == Config.User.TraderId);
            if (perOrderStatus.HasValue)
            {
                #region Finished and completed messages
                // Done and Completed alerts need a real transition from a known status, so the
                // first VE for an order never alerts.
                switch (perOrderStatus.Value)
                {
                    case VirtualOrderStatus.Done:
                        if (perOrderStatus.Value != lastOrderStatus) // there is no repetition on lastOrderStatus
                            if (lastOrderStatus != VirtualOrderStatus.None) // have any instant of Robot changing lastOrderStatus, ignore it
                            {
                                var args = new EventManager.Args(StringUtils.Format("Ordem finalizada ({0})", curItem.OrderDesc));
                                if (!Config.Application.MuteAllSounds)
                                {
                                    if (ownDeskTrader)
                                        EventManager.OnVirtualOrderFinished(args);
                                    else
                                        EventManager.OnVirtualOrderFinishedOtherUser(args);
                                }
                            }
                        break;
                    case VirtualOrderStatus.Completed:
                        if (perOrderStatus.Value != lastOrderStatus)// there is no repetition on lastOrderStatus
                            if (lastOrderStatus != VirtualOrderStatus.None) // have any instant of Robot changing lastOrderStatus, ignore it
                            {
                                var args = new EventManager.Args(StringUtils.Format("Ordem completada ({0})", curItem.OrderDesc));

                                if (!Config.Application.MuteAllSounds)
                                {
                                    if (ownDeskTrader)
                                        EventManager.OnVirtualOrderCompleted(args);
                                    else
                                        EventManager.OnVirtualOrderCompletedOtherUser(args);
                                }
                            }
                        break;
                    case VirtualOrderStatus.Stopped: //Rejected
                        // Rejection (Stopped) alerts need the item's date to be today and a change
                        // from a status other than Stopped. On the first VE (last status None) the
                        // alert is still built but without sound, and it is raised only when
                        // UpToDate and sounds are not muted.
                        if (lastOrderStatus != VirtualOrderStatus.Stopped) // Don't repeat if we sent a reject manual
                            if (curItem.DateValue == DateTime.Today) // sound and push only for same date
                                if (perOrderStatus.Value != lastOrderStatus) // only changes happen, not repetitions
                                {
                                    string orderdesc = StringUtils.Format(Properties.Resources.ErrorOnRobotOrderReviewAndActivate, curItem.OrigVirtualOrderIdValue, ve.ErrorDescription);
                                    var args = new EventManager.Args(orderdesc, ShowVirtualOrderDetails, curItem);

                                    if (lastOrderStatus == VirtualOrderStatus.None) //ignores sound if don't have a change
                                        args.SuppressSound = true;

                                    if (DataManager.UpToDate)
                                    {
                                        args.PrintInfoLog = false;

                                        if (!Config.Application.MuteAllSounds)
                                        {
                                            if (ownDeskTrader)
                                                EventManager.OnVirtualOrderError(args);
                                            else
                                                EventManager.OnVirtualOrderErrorOtherUser(args);
                                        }
                                    }
                                }
                        break;
                }
                #endregion
            }
            #endregion

            // Today comes from the registry's time source when a registry is set, otherwise from
            // the system clock.
            DateTime today;
            if (_context != null)
                today = _context.Get<ITimeSource>().GetCurrentDateTime().Date;
            else
                today = DateTime.Today;

            SISecurityStatus curStatus;
            bool hasCachedValue;
            // The first VE for a symbol seeds the cache with its own status, so it never produces
            // a change message.
            using (Safe.Lock(_symbolStatus))
            {
                hasCachedValue = _symbolStatus.TryGetValue(symbol, out curStatus);
                if (hasCachedValue == false)
                {
                    curStatus = ve.StockStatus;
                    _symbolStatus[symbol] = ve.StockStatus;
                }
            }

            var log = _context.Get<IFeedbackChannel>();

            // A message is written when the status differs from the cache and from this leg's
            // previous VE, and only for items dated today. The cache is updated only inside this
            // branch, so a change seen on an item from another date leaves the cache as it was.
            if (ve.StockStatus != curStatus)
            {
                if (previousVe == null || ve.StockStatus != previousVe.StockStatus)
                {
                    if (curItem.DateValue.Date == today.Date)
                    {
                        if (Config.User != null && Config.User.ShowSymbolStatusChanges)
                        {
                            // Unknown falls back to the trading phase and NotFound to the
                            // quotation group status. Messages are written only when the user
                            // setting ShowSymbolStatusChanges is on.
                            switch (ve.StockStatus)
                            {
                                case SISecurityStatus.Suspended:
                                    {
                                        log.ForceLogMessage(Log.Level.Info, StringUtils.Format("{0} está suspenso.", ve.Symbol));
                                    }
                                    break;
                                case SISecurityStatus.Open:
                                    {
                                        log.ForceLogMessage(Log.Level.Info, StringUtils.Format("{0} está aberto.", ve.Symbol));
                                    }
                                    break;
                                case SISecurityStatus.Reserved:
                                    {
                                        log.ForceLogMessage(Log.Level.Info, StringUtils.Format("{0} está reservado.", ve.Symbol));
                                    }
                                    break;
                                case SISecurityStatus.Frozen:
                                    {
                                        log.ForceLogMessage(Log.Level.Info, StringUtils.Format("{0} está congelado.", ve.Symbol));
                                    }
                                    break;
                                case SISecurityStatus.Unavailable:
                                    {
                                        log.ForceLogMessage(Log.Level.Info, StringUtils.Format("{0} está proibido.", ve.Symbol));
                                    }
                                    break;
                                case SISecurityStatus.RequestOpen:
                                case SISecurityStatus.PreOpening:
                                    {
                                        log.ForceLogMessage(Log.Level.Info, StringUtils.Format("{0} está em abertura.", ve.Symbol));
                                    }
                                    break;
                                case SISecurityStatus.Unknown:
                                    {
                                        switch (ve.Stockphase)
                                        {
                                            case TradingPhase.Consultation:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Fase de {0} está fim de Consulta.", ve.Symbol));
                                                break;
                                            case TradingPhase.PreOpening:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Fase de {0} está em pré-abertura.", ve.Symbol));
                                                break;
                                            case TradingPhase.Close:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Fase de {0} está em fechamento.", ve.Symbol));
                                                break;
                                            case TradingPhase.InBatch:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Fase de {0} está em Batch.", ve.Symbol));
                                                break;
                                            case TradingPhase.RequestOpen:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Fase de {0} está em início de dia.", ve.Symbol));
                                                break;
                                            case TradingPhase.Intervention:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Fase de {0} está em intervenção.", ve.Symbol));
                                                break;
                                            case TradingPhase.Undefined:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Fase de {0} está indefinida.", ve.Symbol));
                                                break;
                                        }
                                    }
                                    break;
                                case SISecurityStatus.NotFound:
                                    {
                                        switch (ve.GroupStatus)
                                        {
                                            case QuotationGroupStatusTypes.EndOfDay:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Grupo de {0} está fim do dia.", ve.Symbol));
                                                break;
                                            case QuotationGroupStatusTypes.Impeded:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Grupo de {0} está impedido.", ve.Symbol));
                                                break;
                                            case QuotationGroupStatusTypes.Suspended:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Grupo de {0} está interrompido.", ve.Symbol));
                                                break;
                                            case QuotationGroupStatusTypes.Intervention:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Grupo de {0} está em intervenção.", ve.Symbol));
                                                break;
                                            case QuotationGroupStatusTypes.NightProcessing:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Grupo de {0} está em processamento noturno.", ve.Symbol));
                                                break;
                                            case QuotationGroupStatusTypes.RequestOpen:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Grupo de {0} está em abertura.", ve.Symbol));
                                                break;
                                            case QuotationGroupStatusTypes.PreOpening:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Grupo de {0} está em pre-Abertura.", ve.Symbol));
                                                break;
                                            case QuotationGroupStatusTypes.Preparing:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Grupo de {0} está preparando.", ve.Symbol));
                                                break;
                                            case QuotationGroupStatusTypes.Unknown:
                                                log.ForceLogMessage(Log.Level.Info, StringUtils.Format("Grupo de {0} está em intervenção.", ve.Symbol));
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                        using (Safe.Lock(_symbolStatus))
                        {
                            _symbolStatus[symbol] = ve.StockStatus;
                        }
                    }
                }
            }

            // shortLegChanged starts true on any change of the ShortLeg flag. It is kept when the
            // order newly entered the short-leg set or was removed from it. Otherwise it is
            // cleared, unless the LegNotClosed sound setting has ShortLegAlertToAllLegs set to
            // true.
            bool prevShortLeg = previousVe != null ? previousVe.ShortLeg : false;
            bool shortLegChanged = ve.ShortLeg != prevShortLeg;
            if (shortLegChanged)
            {
                bool nowFailed = false;
                if (ve.ShortLeg)
                {
                    // note presence of failed order
                    nowFailed = !_shortLegVos.Contains(ve.VirtualOrderID);
                    _shortLegVos.Add(ve.VirtualOrderID);
                }
                else
                    // clear from "fail" list
                    nowFailed = _shortLegVos.Remove(ve.VirtualOrderID);

                // unless thesound was configured to notify anyway, suppress it if nothing new failed
                if (!nowFailed)
                {
                    var soundSetting = Config.User.GetSoundSettingsFor("Order/Spread/LegNotClosed");
                    bool ignoreDiscovery;
                    if (soundSetting == null || soundSetting.CustomBools == null ||
                        !soundSetting.CustomBools.TryGetValue("ShortLegAlertToAllLegs", out ignoreDiscovery) || !ignoreDiscovery)
                    {
                        shortLegChanged = false;
                    }
                }
            }
            curItem.ShortLeg = ve.ShortLeg;

            // An overrun alert is raised when NrOverrun grew, or on a first VE that already has a
            // nonzero count.
            bool replaceIncreased = previousVe != null && ve.NrOverrun > previousVe.NrOverrun;
            bool overRunAlert = replaceIncreased || previousVe == null && ve.NrOverrun != 0;

            // Both flags need a previous VE, so the first VE never raises the max-replacement or
            // out-of-limit alerts.
            bool overReplaceChanged = previousVe != null && ve.OverReplaced && !previousVe.OverReplaced;
            bool outValuesChanged = previousVe != null && (ve.OutOfLimPrice != previousVe.OutOfLimPrice);

            var curItemStrategy = curItem.UiStrategy;
            // For the _RESULT row of a multi-leg spread that is Active or PendingNew, the status
            // is copied onto every other leg, and statusChanged is cleared so the single next-leg
            // refresh below is skipped.
            if (curItemStrategy == UiStrategy.SpreadMultiLeg && curItem.Symbol == "_RESULT")
            {
                // Replicate valid status to other legs of virtual order
                if (curItem.StatusValue == VirtualOrderStatus.Active || curItem.StatusValue == VirtualOrderStatus.PendingNew)
                {
                    if (curItem.VirtualOrderIdValue != null)
                    {
                        statusChanged = false;
                        for (int i = 0; i < vo.Symbols.Count; i++)
                        {
                            var legItem = GetData(curItem.VirtualOrderIdValue.Value, i);
                            if (legItem != null && curItem.SymbolIndex != legItem.SymbolIndex)
                            {
                                legItem.StatusValue = curItem.StatusValue;
                                Update(legItem);
                            }
                        }
                    }
                }
            }


            // this further update ensures that the Sort on pending VOs is already up to date
            Update(curItem);
            // The BI order it was sent for counts it by its state (an ended one by what it executed).
            if (previousVe == null || previousVe.Status != ve.Status)
                DirOrdDataManager.ScheduleUpdateAssignedQty(curItem.OrderID);

            // Update second leg: the robot does not send updates to any leg other than 0 in a multi-leg.
            if (statusChanged)
            {
                // The robot updates only one leg of a multi-leg, so the leg at SymbolIndex + 1 is
                // re-published to refresh its derived display.
                var voId = curItem.VirtualOrderIdValue;

                var secondLegItem = GetData(voId.Value, curItem.SymbolIndex + 1);
                if (secondLegItem != null)
                {
                    Update(secondLegItem);
                }
            }

            #region Messages
            // The short-leg notification goes out for every surviving change. The missing-leg
            // alert is raised only when the leg is now short, the VO is not a history VO, and
            // sounds are not muted.
            if (shortLegChanged)
            {
                curItem.ShortLeg = ve.ShortLeg;
                DataManager.NotifyShortLegUpdated(curItem);

                if (ve.ShortLeg && !HistoryManager.IsHistoryVo(vo))
                {
                    var str = StringUtils.Format(Properties.Resources.OrderHasMissingLeg, curItem.FullVirtualOrderId, (curItem.SymbolIndex + 1), ve.Symbol);
                    var args = new EventManager.Args(str);

                    if (!Config.Application.MuteAllSounds)
                    {
                        if (ownDeskTrader)
                            EventManager.OnOrderSpreadLegNotClosed(args);
                        else
                            EventManager.OnOrderSpreadLegNotClosedOtherUser(args);
                    }

                    if (ve.ShortLeg || (previousVe != null && ve.ShortLeg != previousVe.ShortLeg))
                    {
                        string description;
                        if (ve.ShortLeg)
                            description = Properties.Resources.MissingLeg;
                        else
                            description = Properties.Resources.MissingLeg + " " + Properties.Resources.ResolvedMale;
                    }
                }
            }

            // Raised each time the overrun count grows, on live orders only.
            if (replaceIncreased && !HistoryManager.IsHistoryVo(vo) && !Config.Application.MuteAllSounds)
            {
                EventManager.OnSentOrderOverrun(new EventManager.Args(
                    StringUtils.Format(Properties.Resources.UnansweredReplaceCancelAlert, curItem.FullVirtualOrderId, ve.NrOverrun)));
            }

            // Raised on the transition into OverReplaced, unless the full ID is listed in
            // _previousFullVirtualOrderId.
            if (overReplaceChanged && !HistoryManager.IsHistoryVo(vo))
            {
                if (_previousFullVirtualOrderId.Count == 0 || !_previousFullVirtualOrderId.Contains(curItem.FullVirtualOrderId))
                {
                    if (!Config.Application.MuteAllSounds)
                    {
                        if (ownDeskTrader)
                            EventManager.OnMaxReplacementAchieved(new EventManager.Args(
                                StringUtils.Format(Properties.Resources.OrderX0WithX1ReplacementsReached, curItem.FullVirtualOrderId, ve.NrReplaced)));
                        else
                            EventManager.OnMaxReplacementAchievedOtherUsers(new EventManager.Args(
                                StringUtils.Format(Properties.Resources.OrderX0WithX1ReplacementsReached, curItem.FullVirtualOrderId, ve.NrReplaced)));
                    }
                }
            }

            // The flag is set here and left for the item to clear.
            if (overRunAlert)
            {
                curItem.RecentOverrun = true;
            }

            // Raised only on the transition of OutOfLimPrice to true, compared with the previous
            // VE.
            if (outValuesChanged && ve.OutOfLimPrice == true && !Config.Application.MuteAllSounds)
            {
                var args = new EventManager.Args(StringUtils.Format("Ordem #{0} fora do limite de preço", curItem.VirtualOrderIdValue));
                args.LogLevel = Log.Level.Warning;
                EventManager.OnVirtualOrderOutOfLimPrice(args);
            }

            // On the first transition to OverReplaced a warning is written to the feedback
            // channel. When the user setting ReplaceAlertOnBmf is off, symbols on the BMF exchange
            // are left out.
            if (ve.OverReplaced && !curItem.OverReplaced)
            {
                curItem.OverReplaced = ve.OverReplaced;

                bool alert = true;
                if (!Config.User.ReplaceAlertOnBmf)
                {
                    var info = DataManager.GetInfo(ve.Symbol);
                    if (info != null && info.Exchange == Exchange.BMF)
                    {
                        alert = false;
                    }
                }

                if (alert)
                {
                    log.ForceLogMessage(Log.Level.Warning, StringUtils.Format(Properties.Resources.OrderX0HasExceededConfiguredReplaceLimit, curItem.FullVirtualOrderId, ve.NrReplaced));
                }
            }
            else
            {
                curItem.OverReplaced = ve.OverReplaced;
            }
            #endregion

            // The quantity notification fires when ConfAccumQty differs from the previous VE's, or
            // from 0 when there is none.
            if (ve.ConfAccumQty != (previousVe?.ConfAccumQty ?? 0))
            {
                DataManager.NotifyExecQtyUpdated(curItem, ve, previousVe);
            }

            // A drop in executed quantity is only logged; the VE is still applied.
            if (ve.ConfAccumQty < curItem.ConfAccumQtyValue)
            {
                Log.Warning("A quantidade executada na ordem de algoritmos #{0} retrocedeu de {1} para {2} (total da ordem: {3})",
                    ve.VirtualOrderID, curItem.ConfAccumQtyValue, ve.ConfAccumQty, vo?.OrderQty);
            }

            vo = null; // enable the GC clear the memory

            // Adds only the change in NrReplaced: a previous 3 and a new 5 add 2, and a first VE
            // adds its full count.
            long numReplaced = 0;
            if (previousVe != null)
            {
                numReplaced = previousVe.NrReplaced;
            }
            if (ve.NrReplaced != numReplaced)
            {
                _totalNumReplaced += ve.NrReplaced - numReplaced;
                DataManager.UpdateSentOrdersCollapsePanelTitle();
            }

            // A missing time is filled with the current time. StatusTime above has already taken
            // the unfilled value.
            if (ve.ErrorDescriptionTime == DateTime.MinValue)
            {
                ve.ErrorDescriptionTime = _context.Get<ITimeSource>().GetCurrentDateTime();
            }

            if (ve.ErrorDescription != null && ve.ErrorDescription.Length > 5120)
            {
                Log.Error("VE.ErrorDescription is too large: {0:N0} characters received.", ve.ErrorDescription.Length);
            }

            // When the previous VE had history, the new VE's lists are extended with it, new
            // entries first, as long as the two status lists together hold fewer than 2000
            // entries.
            if (previousVe != null)
            {
                if (previousVe.PastStatus.Count != 0 || previousVe.PastStatusTimes.Count != 0
                    || previousVe.PastErrorDescriptions.Count != 0)
                {
                    if (ve.PastStatus != null &&  (ve.PastStatus.Count + previousVe.PastStatus.Count) < 2000)
                    {
                        ve.PastStatus = ve.PastStatus.ConcatenateToList(previousVe.PastStatus);
                        ve.PastStatusTimes = ve.PastStatusTimes.ConcatenateToList(previousVe.PastStatusTimes);
                        ve.PastErrorDescriptions = ve.PastErrorDescriptions.ConcatenateToList(previousVe.PastErrorDescriptions);
                    }
                }
                  
                // A status change is a different status, or a different description with a
                // non-minor code. It moves StatusChangedVe to this VE; otherwise the earlier
                // description time is kept so quick repeats do not shift it.
                bool statusChange = ve.Status != previousVe.Status
                    || (ve.ErrorDescription != previousVe.ErrorDescription
                        && !IsMinorCode(ve.ErrorCode));
                
                if (statusChange)
                {
                    VirtualExecReport previous = previousVe;

                    if (curItem.StatusChangedVe != null)
                        previous = curItem.StatusChangedVe;

                    curItem.StatusChangedVe = ve;
                }
                else
                {
                    // do not mask too fast changes from status reports keeping the correct ve.ErrorDescriptionTime.
                    if (previousVe.ErrorDescriptionTime != DateTime.MinValue)
                        ve.ErrorDescriptionTime = previousVe.ErrorDescriptionTime;
                }
            }
            else
            {
                // The first VE for a leg always becomes its status-changing VE.
                curItem.StatusChangedVe = ve;
            }
        }

        /// <summary>
        /// Default path: an unknown VO causes the VE to be parked.
        /// </summary>
        public void OnVirtualExecReport(VirtualExecReport ve)
        {
            OnVirtualExecReport(ve, keepPending: true);
        }

        /// <summary>
        /// Takes pipe-separated ErrorCodes names, for example "A|B". Enum.Parse throws on an
        /// unknown or empty name before the set is replaced, so a bad string leaves the current set
        /// in place.
        /// </summary>
        internal void SetMinorErrorCodes(string codes)
        {
            string[] splited = codes.Split(new char[] { '|' }); 
            HashSet<ErrorCodes> errorCodes = new HashSet<ErrorCodes>();
            foreach (string s in splited)
            {
                ErrorCodes value = (ErrorCodes)Enum.Parse(typeof(ErrorCodes), s);
                errorCodes.Add(value);
            }
            _minorErrorCodes = errorCodes;
        }

        /// <summary>
        /// Returns the local ID for a robot's received ID. The first robot seen for an ID keeps it
        /// as is; any other robot gets a new generated ID, which is remembered. For example, 42
        /// from "R1" stays 42, while 42 from "R2" becomes a generated ID. A null robot ID counts as
        /// "". The outer entry is created even when nothing is remapped.
        /// </summary>
        public long GetRemappedVoId(long voId, string robotId)
        {
            var idCollection = _voIdPerRobotRemap.GetOrCreate(voId);
            if (robotId == null)
                robotId = "";

            if (idCollection.Count == 0)
            {
                idCollection.Add(robotId, voId);
                return voId;
            }

            // long.MinValue marks a robot that has no entry yet for this ID.
            long remappedId = idCollection.Get(robotId, long.MinValue);
            if (remappedId == long.MinValue)
            {
                remappedId = DataManager.GenerateLocalVoId();
                idCollection.Add(robotId, remappedId);
                Log.Trace("New remapped VoID: {0}-{1} -> {2}", voId, robotId, remappedId);
            }

            return remappedId;
        }

        /// <summary>
        /// Resolves a display full ID back to a local ID. It tries, in order: the full-ID map;
        /// "robot-id" split at the first dash; a plain number; then a sole remap entry, which is
        /// logged. long.MinValue is returned when nothing matches. For example, "R1-42" becomes
        /// GetRemappedVoId(42, "R1"), and "-5" takes the dash branch with robot "" and ID 5.
        /// </summary>
        public long GetRemappedVoId(string fullVoId)
        {
            lock (_fullVoIdToIdMap)
            {
                long voId;

                if (_fullVoIdToIdMap.TryGetValue(fullVoId, out voId))
                {
                    var id = voId;
                    return id;
                }

                var dash = fullVoId.IndexOf('-');
                if (dash != -1)
                {
                    var robotId = fullVoId.Substring(0, dash);
                    if (long.TryParse(fullVoId.Substring(dash + 1), out voId))
                    {
                        var id = GetRemappedVoId(voId, robotId);
                        return id;
                    }
                }

                if (long.TryParse(fullVoId, out voId))
                {
                    return voId;
                }

                Dictionary<string, long> remapRecord;
                if (_voIdPerRobotRemap.TryGetValue(voId, out remapRecord) && remapRecord.Count == 1)
                {
                    var remappedPair = remapRecord.First();
                    Log.Error("Full VoID '{0}' assumed to be '{1}-{2}'", fullVoId, remappedPair.Key, remappedPair.Value);
                    return remappedPair.Value;
                }
                else
                {
                    return long.MinValue;
                }
            }
        }

        /// <summary>Used in MultiLeg where we know where each leg/robotId maps</summary>
        public void ForceRemappedVoId(string robotId, long originalId, long newId)
        {
            // Overwrites any mapping this robot already had for originalId.
            var idCollection = _voIdPerRobotRemap.GetOrCreate(originalId);
            idCollection[robotId] = newId;
        }

        /// <summary>
        /// Clears the full-ID map, the strategy set, the remap table and the replace total. Pending
        /// VEs, temporary VOs, create times and groupings are kept.
        /// </summary>
        public void Reset()
        {
            using (Safe.LockInternal(_fullVoIdToIdMap))
                _fullVoIdToIdMap.Clear();

            using (Safe.LockInternal(_data.SyncRoot))
            {
                _strategies.Clear();
                _voIdPerRobotRemap.Clear();
            }
            _totalNumReplaced = 0;
        }

        /// <summary>For Robot Supervisor only</summary>
        internal void ResetEqualCount()
        {
            _numEqualVos = 0;
            _numEqualVes = 0;
            _numDifferentVos = 0;
            _numDifferentVes = 0;
        }

        /// <summary>
        /// Builds one VE per leg from a binary RobotOrder, each a separate object. The first VE
        /// gets the base fields, then leg 0. Every other leg starts from a copy holding only the
        /// base fields, because the copy is taken before leg 0 is applied. With 3 legs: leg 1 fills
        /// the first copy, then the last leg fills the further copy itself. With no legs a single
        /// VE holding only base fields is returned.
        /// </summary>
        private IList<VirtualExecReport> ConvertFromBinary(RobotOrder msg)
        {
            var list = new List<VirtualExecReport>(msg.Legs.Count);
            var vo = new VirtualExecReport();

            ConvertFromBinaryBaseParams(msg, vo);

            list.Add(vo);

            if (msg.Legs.Count == 0)
                return list;

            VirtualExecReport prev = null;
            VirtualExecReport next = null;
            if (msg.Legs.Count > 1)
                prev = new VirtualExecReport(vo);

            // send base VO with the first leg information
            ConvertFromBinaryLegParams(msg, msg.Legs[0], vo);

            for (int i = 1; i < msg.Legs.Count; i++)
            {
                if (msg.Legs.Count > 2)
                {
                    if (i == 1)
                    {
                        next = new VirtualExecReport(prev);
                    }
                    else if (i < msg.Legs.Count - 1)
                    {
                        // Middle legs take a copy of next, which still holds only base fields
                        // because no leg is ever written into next before the last leg.
                        prev = new VirtualExecReport(next); // simple copy is enough because only the last is stored
                    }
                    else
                    {
                        prev = next;
                    }
                } // else already using prev

                ConvertFromBinaryLegParams(msg, msg.Legs[i], prev);

                list.Add(prev);
            }
            return list;
        }

        /// <summary>
        /// Order-level fields shared by every leg VE; the leg fields are applied afterwards.
        /// </summary>
        private void ConvertFromBinaryBaseParams(RobotOrder order, VirtualExecReport ve)
        {
            ve.VirtualOrderID = order.VirtualOrderId;
            ve.RobotID = order.RobotId;
            ve.OrderID = order.OrderId;
            ve.ClOrdID = order.ClOrdId;
            ve.OrigClOrdID = order.OrigClOrdId;
            ve.Priority = order.Priority;
            ve.SubPriority = order.SubPriority;
            ve.VirtualOrderSpeed = (int) order.OrderSpeed;
            ve.Status = order.Status;
            ve.Status2 = order.Status2;
        }

        /// <summary>
        /// Converts Robot Order to Virtual Execution Report
        /// </summary>
        /// <param name="order">RobotOrder</param>
        /// <param name="ve">VirtualExecReport</param>
        private void ConvertFromBinaryLegParams(RobotOrder order, RobotOrderLeg leg, VirtualExecReport ve)
        {
            //VirtualExecReport
            ve.SymbolIndex = (int) leg.LegIndex;
            ve.Symbol = leg.Symbol;
            ve.OrderSide = Utils.ToEfFix(leg.Side);
            ve.SendingTime = leg.SendingTime;
            ve.ErrorDescriptionTime = leg.StatusTime;
            ve.ErrorDescription = leg.StatusDescription;
            ve.NrExecuted = leg.NumExecutedSentOrders;
            ve.NrCanceled = leg.NumCanceledSentOrders;
            ve.NrOverrun = leg.NumOverrunSentOrders;
            ve.NrRejected = leg.NumRejectedSentOrders;
            ve.NrReplaced = leg.NumReplacedSentOrders;
            ve.Stockphase = ConvertFromBinaryTradingPhase(leg.TradingPhase);
            ve.StockStatus = ConvertFromBinaryStatus(leg.SecurityStatus);
            ve.GroupStatus = ConvertFromBinaryGroupStatus(leg.SecurityGroupStatus);
            ve.ConfAccumQty = (int) leg.ConfCumQty;
            ve.SentAccumQty = (int) leg.SentCumQty;
            ve.MarketAccumQty = (int) leg.MarketQty;
            ve.LMarketAccumQty = (int) leg.ResetMarketQty;
            ve.MarketIgnoredQty = (int) leg.IgnoredMarketQty;
            ve.BestOffer = (float)leg.BestCounterOfferValue;
            ve.LastPrice = (double)leg.LastPx;
            ve.InputPrice = (float)leg.InputPx;
            ve.ConfAveragePrice = (double)leg.AvgPx;
            ve.FinancialLim = (float)leg.CashQtyLim;
            ve.OrderQty = leg.Qty;
            ve.ShortPrice = (float)leg.ShortPx;
            ve.ShortVol = (float)leg.ShortVol;
            ve.ShortLeg = leg.IsShort;
            ve.OutOfLimPrice = leg.IsOutOfPx;
            ve.OutOfLimPriceLTMPV = leg.IsOutOfTakePx;

            // The spread method comes from the already-mapped leg-0 item of the remapped order. It
            // decides which VE fields get the three coefficients. An order not mapped yet gives
            // Invalid, which falls into the default branch.
            long remappedVoId = GetRemappedVoId(ve.VirtualOrderID, ve.RobotID);
            VirtualOrderItem voItem = GetData(remappedVoId, 0);
            // In every coefficient field, -1 means "not sent". The Exec2/Exec3 values are assigned
            // only when present; otherwise the VE keeps what it had.
            if (leg.ExecCoefOnTake != -1)
                ve.ExecDif2 = (double)leg.ExecCoefOnTake;
            if (leg.ExecCoefOnInc != -1)
                ve.ExecDif3 = (double)leg.ExecCoefOnInc;

            SpreadMethod method = SpreadMethod.Invalid;
            if (voItem?.VirtualOrder != null)
            {
                method = voItem.VirtualOrder.SpreadMethod;
            }
            // ability to receive multiple types places the converted values on the correct fields
            switch (method) {
                // Difference-based methods: the coefficients go to the Dif fields, and -1 becomes
                // null.
                case SpreadMethod.GenericShortSpreadCalcA:
                case SpreadMethod.GenericShortSpreadCalcB:
                case SpreadMethod.GenericShortSpreadCalcC:
                case SpreadMethod.GenericShortSpreadCalcD:
                case SpreadMethod.GenericShortSpreadCalcE:
                case SpreadMethod.LegW:
                case SpreadMethod.LegY:

                    float? used_dif = null;
                    double? exec_dif = null;
                    double? market_dif = null;

                    if (leg.UsedCoef != -1)
                        used_dif = (float)leg.UsedCoef;
                    if (leg.ExecCoef != -1)
                        exec_dif = (double)leg.ExecCoef;
                    if (leg.MarketCoef != -1)
                        market_dif = (double)leg.MarketCoef;

                    ve.UsedDif = used_dif;
                    ve.ExecDif = exec_dif;
                    ve.MarketDif = market_dif;
                    
                    break;
                // Ratio-based methods: the coefficients go to the Ratio fields.
                case SpreadMethod.LegX:
                case SpreadMethod.LegZ:
                    float? used_ratio = null;
                    float? exec_ratio = null;
                    float? market_ratio = null;

                    if (leg.UsedCoef != -1)
                        used_ratio = (float)leg.UsedCoef;
                    if (leg.ExecCoef != -1)
                        exec_ratio = (float)leg.ExecCoef;
                    if (leg.MarketCoef != -1)
                        market_ratio = (float)leg.MarketCoef;

                    ve.UsedRatio = used_ratio;
                    ve.ExecRatio = exec_ratio;
                    ve.MarketRatio = market_ratio;
                    break;
                // The sigma method: the coefficients go to the Sigma fields.
                case SpreadMethod.SigmaDiffXY:

                    float? used_sigma = null;
                    float? exec_sigma = null;
                    float? market_sigma = null;

                    if (leg.UsedCoef != -1)
                        used_sigma = (float)leg.UsedCoef;
                    if (leg.ExecCoef != -1)
                        exec_sigma = (float)leg.ExecCoef;
                    if (leg.MarketCoef != -1)
                        market_sigma = (float)leg.MarketCoef;

                    ve.UsedSigma = used_sigma;
                    ve.ExecSigma = exec_sigma;
                    ve.MarketSigma = market_sigma;
                    break;
                // Unknown method: each coefficient is written into all three families, so
                // whichever the display reads is filled.
                default:

                    float? used_rs = null;
                    float? exec_rs = null;
                    float? market_rs = null;

                    if (leg.UsedCoef != -1)
                        used_rs = (float)leg.UsedCoef;
                    if (leg.ExecCoef != -1)
                        exec_rs = (float)leg.ExecCoef;
                    if (leg.MarketCoef != -1)
                        market_rs = (float)leg.MarketCoef;

                    double? exec_dif2 = null;
                    double? market_dif2 = null;

                    if (leg.ExecCoef != -1)
                        exec_dif2 = (double)leg.ExecCoef;
                    if (leg.MarketCoef != -1)
                        market_dif2 = (double)leg.MarketCoef;

                    ve.UsedRatio = used_rs;
                    ve.UsedDif = used_rs;
                    ve.UsedSigma = used_rs;
                    ve.ExecRatio = exec_rs;
                    ve.ExecSigma = exec_rs;
                    ve.ExecDif = exec_dif2;
                    ve.MarketRatio = market_rs;
                    ve.MarketSigma = market_rs;
                    ve.MarketDif = market_dif2;
                    break;
            }
            // Vega is cleared to null when absent, unlike the Exec2/Exec3 values.
            if (leg.ExecVega != -1)
                ve.ExecVega = (float)leg.ExecVega;
            else
                ve.ExecVega = null;
            if (leg.MarketVega != -1)
                ve.MarketVega = (float)leg.MarketVega;
            else 
                ve.MarketVega = null;
            ve.VwapVariable = (float) leg.VwapVariable;
            ve.VWAPPeriod = (float)leg.VwapPeriod;
            ve.VWAPDay = (float)leg.VwapDay;

            // Past lists are replaced only when the leg sends a non-empty list; otherwise the VE
            // keeps its existing lists.
            if (leg.PastStatusDescriptions != null && leg.PastStatusDescriptions.Count > 0)
                ve.PastErrorDescriptions = new List<string>(leg.PastStatusDescriptions);
            if (leg.PastOrderStatus != null && leg.PastOrderStatus.Count > 0)
                ve.PastStatus = new List<VirtualOrderStatus>(leg.PastOrderStatus);
            if (leg.PastStatusTimes != null && leg.PastStatusTimes.Count > 0)
                ve.PastStatusTimes = new List<DateTime>(leg.PastStatusTimes);
        }

        /// <summary>
        /// Three byte values map to named members; any other byte is cast directly to the enum.
        /// </summary>
        private SISecurityStatus ConvertFromBinaryStatus(byte status)
        {
            switch (status)
            {
                case 125: return SISecurityStatus.NotFound;
                case 126: return SISecurityStatus.Undefined;
                case 127: return SISecurityStatus.Unknown;
                default:  return (SISecurityStatus) status;
            }
        }

        /// <summary>
        /// Only 127 is translated; any other byte is cast directly.
        /// </summary>
        private QuotationGroupStatusTypes ConvertFromBinaryGroupStatus(byte status)
        {
            if (status == 127)
                return QuotationGroupStatusTypes.Unknown;
            else
                return (QuotationGroupStatusTypes) status;
        }

        private TradingPhase ConvertFromBinaryTradingPhase(byte phase)
        {
            return (TradingPhase) phase;
        }

        /// <summary>
        /// Orders pairs by order ID, then by symbol using string.CompareTo.
        /// </summary>
        private struct OrderIdSymbolPair : IComparable<OrderIdSymbolPair>
        {
            private long orderId;
            private string symbol;

            public int CompareTo(OrderIdSymbolPair other)
            {
                if (orderId < other.orderId)
                    return -1;
                else if (orderId > other.orderId)
                    return 1;

                return symbol.CompareTo(other.symbol);
            }

            public OrderIdSymbolPair(long orderId, string symbol)
            {
                this.orderId = orderId;
                this.symbol = symbol;
            }
        }

        /// <summary>
        /// Attaches a VE to the leg given by the VE's own ID, symbol index and upper-cased symbol,
        /// then publishes the leg.
        /// </summary>
        private void Update(long virtualOrderId, string symbol, VirtualExecReport ve)
        {
            var symbolId = ve.Symbol.ToUpper();

            using (Safe.Lock(_data.SyncRoot))
            {
                var curItem = GetOrCreateData(ve.VirtualOrderID, ve.SymbolIndex, symbolId);

                curItem.VirtualExecReport = ve;
                Update(curItem);
            }
        }

        /// <summary>
        /// Decides whether a status/description pair is new enough to record, and records it with
        /// the item's current StatusTime. Everything empty returns false. A non-minor error code
        /// change, or a change of stock or group status from a nonzero stored value, forces saving.
        /// Otherwise, a repeat of status and text returns false, and so does an item with no VE at
        /// all. Last, it returns false when the newest entry already matches the current status and
        /// this description.
        /// </summary>
        private bool CheckSavePastStatus(VirtualOrderItem item, VirtualOrderStatus status, string errorDesc, string authText,
            ErrorCodes errorCode, SISecurityStatus securityStatus, QuotationGroupStatusTypes groupStatus)
        {
            if (status == 0 && string.IsNullOrEmpty(errorDesc) && string.IsNullOrEmpty(authText))
                return false;

            // unset or pending states are compared against the stored description even when the status matches
            bool waitingForFake = false;

            // A None status, or a cached status of None, PendingReplace or PendingCancel, is
            // treated like an unchanged status, so the description and auth text decide.
            if (status == VirtualOrderStatus.None)
                waitingForFake = true;

            VirtualOrderStatus oldCachedStatus = item.StatusValue;
            if (oldCachedStatus == VirtualOrderStatus.None || oldCachedStatus == VirtualOrderStatus.PendingReplace
                || oldCachedStatus == VirtualOrderStatus.PendingCancel)
            {
                waitingForFake = true;
            }

            // whenever a relevant change occurs we break AddPastStatus from any duplicity check
            bool forceSave = false;

            // The forcing checks need a stored VE; the first VE goes through the normal duplicate
            // checks.
            if (item.VirtualExecReport != null)
            {
                var oldCachedVe = item.VirtualExecReport;
                if (errorCode != oldCachedVe.ErrorCode && !IsMinorCode(errorCode))
                {
                    forceSave = true;
                }
                else if (oldCachedVe.StockStatus != 0 && 
                    oldCachedVe.StockStatus != securityStatus)
                {
                    forceSave = true;
                }
                else if (oldCachedVe.GroupStatus != 0 && 
                    oldCachedVe.GroupStatus != groupStatus)
                {
                    forceSave = true;
                }
            }

            if (forceSave == false)
            {
                if (item.StatusValue == status || waitingForFake)
                {
                    if (item.VirtualOrder == null)
                    {
                        if (item.VirtualExecReport == null)
                        {
                            return false;
                        }
                    }
                    else if (StringUtils.AreEqualMatchingNullAndEmpty(@errorDesc, item.VirtualExecReport?.ErrorDescription)
                        && StringUtils.AreEqualMatchingNullAndEmpty(authText, item.VirtualOrder.AuthText))
                    {
                        return false;
                    }
                }
                else // StatusValue != status
                {
                    if (item.VirtualExecReport == null)
                    {
                        return false;
                    }
                    // else pass
                }

                // Als make sure we don't save the same message twice, even if the status has changed (check PastStatuses)
                if (item.PastStatuses.Count != 0)
                {
                    // Compares against the item's status before this update, not the incoming one.
                    if (item.PastStatuses[0].Status == item.StatusValue &&
                            StringUtils.AreEqualMatchingNullAndEmpty(item.PastStatuses[0].Description, errorDesc))
                    {
                        return false;
                    }
                }
            }

            // Recorded with the item's existing StatusTime, because callers change StatusTime only
            // after this call.
            item.AddPastStatus(status, errorDesc, item.StatusTime, item);

            return true;
        }

        /// <summary>
        /// An index of -1 is resolved from the VO's symbol list; a symbol that is not in the list
        /// throws InvalidOperationException.
        /// </summary>
        private VirtualOrderItem GetData(long virtualOrderId, int symbolIndex, string symbol)
        {
            if (symbolIndex == -1)
            {
                VirtualOrder vo = DataManager.GetVirtualOrder(virtualOrderId);
                symbolIndex = vo.Symbols.IndexOf(symbol);

                if (symbolIndex == -1)
                {
                    throw new InvalidOperationException(String.Format("Não foi possível encontrar ativo '{0}' na Ordem de Alg. #{1} com ativos {2} e symbolIndex não foi informado.",
                        symbol, symbolIndex, LorraLin.Common.Print.PrintEnumerable(vo.Symbols, ", ")));
                }
            }

            var pair = new tuple<long, int>(virtualOrderId, symbolIndex);

            return GetData(pair);
        }

        private VirtualOrderItem GetData(long virtualOrderId, int symbolIndex)
        {
            var pair = tuple.Make(virtualOrderId, symbolIndex);
            return GetData(pair);
        }

        /// <summary>
        /// Looks in the composite first, because a grouped leg is removed from _data and lives only
        /// inside its composite's Orders. Then it tries the direct key; for a combine row it
        /// returns the first order. Any other row gives null.
        /// </summary>
        private VirtualOrderItem GetData(tuple<long, int> pair)
        {
            var cvi = _data.Get(new tuple<long, int>(pair.First, CompositeVirtualOrderItem.CompSymbolIndex))
                as CompositeVirtualOrderItem;
            if (cvi != null)
            {
                foreach (IVirtualOrderItem item in cvi.Orders)
                {
                    if (item.SymbolIndex == pair.Second)
                        return (VirtualOrderItem) item;
                }
            }

            var ivi = _data.Get(pair);
            var voItem = ivi as VirtualOrderItem;
            if (voItem != null)
                return voItem;
            var crb = ivi as CombineVirtualOrderItem;
            if (crb != null)
                return crb.Orders[0] as VirtualOrderItem;

            return null;
        }

        /// <summary>
        /// Returns an unpublished item: a new one with its robot order adapter, or a copy of the
        /// stored one taken under its lock. The caller must pass it to Update before anyone sees
        /// the changes.
        /// </summary>
        private VirtualOrderItem GetOrCreateData(tuple<long, int> pair)
        {
            var item = GetData(pair);

            if (item == null)
            {
                item = new VirtualOrderItem(_context);
                item.RobotOrderAdapter = DataManager.GetOrCreateRobotOrder(pair.First);
            }
            else
            {
                using (Safe.LockInternal(item.SyncRoot))
                {
                    item = new VirtualOrderItem(item);
                }
            }

            return item;
        }

        /// <summary>
        /// A known VO that lacks the symbol gives null. An unknown VO keeps index -1, so a new item
        /// is created at that key.
        /// </summary>
        private VirtualOrderItem GetOrCreateData(long virtualOrderId, int symbolIndex, string symbol)
        {
            if (symbolIndex == -1)
            {
                VirtualOrder vo = DataManager.GetVirtualOrder(virtualOrderId);
                if (vo != null)
                {
                    symbolIndex = vo.Symbols.IndexOf(symbol);
                    if (symbolIndex == -1)
                        return null;
                }
            }

            var pair = new tuple<long, int>(virtualOrderId, symbolIndex);

            return GetOrCreateData(pair);
        }

        /// <summary>
        /// Publishes item copies. For each item it fixes the create time, moves the item into or
        /// out of its composite to match its visibility, refreshes linked combine rows, then writes
        /// the parent row (or the item itself) to _data and the leaf to _baseData. Orders whose
        /// handling instruction is Nav are also checked for directed-order grouping.
        /// </summary>
        private void Update(IEnumerable<VirtualOrderItem> voItems)
        {
            IVirtualOrderItem updated = null;

            using (Safe.LockMulti(
                DataManager.VirtualOrders.SyncRoot,
                _data.SyncRoot,
                _baseData.SyncRoot,
                DataManager.VisibleVirtualOrders.SyncRoot,
                DirOrdDataManager.OrderSyncRoot))
            {
                /* must do in advance because correction of CreateTime may (and possibly will) require reindexing VirtualOrders.
                   DataManager.VirtualOrders.SyncRoot is locked, but reindexing must enter ChildDataSyncBase::Key::reset(), 
                   which may try to aquire the SyncRoot of the filter view (for VisibleVirtualOrders) and cause a 
                   deadlock. */

                foreach (var item in voItems)
                {
                    IVirtualOrderItem ivi2 = null;

                    try
                    {
                        // A failure here is logged and does not stop the item from being
                        // published.
                        CheckCreateDateTime(item);
                    }
                    catch (Exception e)
                    {
                        Log.Exception("Unexpected error checking VO CreateTime", e);
                    }

                    // Four cases. Visible with a parent: the item leaves its composite. Hidden
                    // without a parent: it joins its order's composite, created if missing, and is
                    // removed from _data. Hidden with a parent: it is removed from _data again,
                    // with a log if it was still there. Visible without a parent: nothing to move.
                    if ((item.Visible && item.Parent != null) || (!item.Visible && item.Parent == null))
                    {
                        if (item.Visible && item.Parent != null)
                        {
                            /* item must become visible */
                            /* update parent and broker in object only */
                            var parent = item.Parent as CompositeVirtualOrderItem;
                            if (parent != null)
                            {
                                parent.Remove(item);
                                item.Parent = null;

                                /* add parent to _data when item was hidden */
                                _data.AddOrUpdate(parent);
                            }
                        }
                        else
                        {
                            /* replace item in composite */
                            var co = _data.Get(tuple.Make(item.VirtualOrderIdValue.Value, CompositeVirtualOrderItem.CompSymbolIndex))
                                as CompositeVirtualOrderItem;
                            if (co == null)
                            {
                                co = new CompositeVirtualOrderItem();
                            }
                            co.AddOrUpdateOrder(item);
                            item.Parent = co;
                            _data.AddOrUpdate(co);

                            /* remove broker from _data when item is hidden */
                            _data.Remove(item.Key);
                        }
                    }
                    else if (!item.Visible)
                    {
                        if (_data.Get(item.Key) != null)
                        {
                            Log.Error("Robot order item had to be removed a second time: {0} #{1}", item.OrderDesc, item.SymbolIndex);
                        }

                        _data.Remove(item.Key);
                    }

                    // Combine rows linked to this leg are refreshed. The stored row is used when
                    // _data holds a different object than the one linked.
                    IList<IVirtualOrderItem> updates = item.LinkedUpdates;
                    using (Safe.LockInternal(item.SyncRoot))
                    {
                        foreach (IVirtualOrderItem ci_combItem in updates)
                        {
                            CombineVirtualOrderItem comb1_col;
                            comb1_col = ci_combItem as CombineVirtualOrderItem;
                            if (comb1_col != null)
                            {
                                long? lid = comb1_col.VirtualOrderIdValue;
                                tuple<long, int> cid_key = new tuple<long, int>(lid.Value, comb1_col.SymbolIndex);
                                IVirtualOrderItem _item = _data.Get(cid_key);
                                if (_item != comb1_col) // is a copy ?
                                {
                                    comb1_col = ((CombineVirtualOrderItem)_item);
                                }
                                comb1_col.UpdateOrder(item);
                                _data.AddOrUpdate(comb1_col);
                            }
                        }
                    }

                    // A leg with no parent is published itself. Otherwise the stored parent is
                    // rebuilt around the new item and published instead.
                    if (item.Parent == null)
                    {
                        ivi2 = item;
                    }
                    else
                    {
                        ivi2 = item.Parent;

                        var lId = ivi2.VirtualOrderIdValue;
                        //Only executed with compositions
                        //pair is a key to get the index of the object that came from data.

                        var pair = new tuple<long, int>(lId.Value, ivi2.SymbolIndex);
                        var origivi = _data.Get(pair);

                        ivi2 = origivi;

                        var cvi2 = ivi2 as CompositeVirtualOrderItem;
                        if (cvi2 != null)
                        {
                            // A fresh composite is built from the stored one and this item rather
                            // than changing the stored object in place.
                            cvi2 = new CompositeVirtualOrderItem(cvi2, item, true);
                            ivi2 = cvi2;
                        }
                        else
                        {
                            var cri2 = ivi2 as CombineVirtualOrderItem;
                            if(cri2 != null)
                            {
                                // A combine copy is updated with this item. Legs after the first
                                // are also written to _data under their own keys.
                                cri2 = new CombineVirtualOrderItem(cri2);
                                cri2.UpdateOrder(item);
                                ivi2 = cri2;
                                int i = cri2.IndexOf(item);
                                // merge the child information of the parent item
                                if( i > 0)
                                {
                                    _data.AddOrUpdate(item);
                                }
                            }
                        }
                    }

                    _data.AddOrUpdate(ivi2);

                    // _baseData always gets the leaf itself, never the parent.
                    if (_baseData != null)
                    {
                        _baseData.AddOrUpdate(item);
                    }

                    if (ivi2.VirtualOrder != null && ivi2.VirtualOrder.OrigHandlInst == HandlInst.Nav)
                    {
                        DirOrdDataManager.CheckGroup(item);
                    }

                    updated = ivi2;
                }
            } // using SyncRoot
        }

        /// <summary>
        /// Gives each order a create time no other order uses. When the slot is taken, the time
        /// moves by 1 ms toward where the order belongs by original ID: for positive IDs a larger
        /// original ID moves later. Each change of direction halves the step, and the search stops
        /// once a halving would go below one tick.
        /// </summary>
        private void CheckCreateDateTime(VirtualOrderItem item)
        {
            if (item == null)
            {
                throw new NullReferenceException("Null item parameter in VirtualOrderMapper.CheckCreateDateTime()");
            }

            int previous = 0;   // records if on previous searches the time went up (1) or down (-1).
            TimeSpan kTimeSlice = TimeSpan.FromMilliseconds(1); // trying to find a free time slot
            var kIncrement = kTimeSlice.Ticks;

            long voId = item.VirtualOrderIdValue.Value;

            VirtualOrder newCreateDateOrder = item.VirtualOrder;

            if (!_createTimeByVoId.TryGetValue(voId, out DateTime createTime))
            {
                createTime = item.CreateTime;
                // A create time of MaxValue is moved to today plus 1100 years, so the search
                // arithmetic cannot overflow.
                if (createTime == DateTime.MaxValue)
                    createTime = DateTime.Today.AddYears(1100);
                
                while (_voIdByCreateTime.TryGetValue(createTime, out long prevVoId))
                {
                    // find if the time must go up or down to reach the closest VO before. If not must go down.
                    bool createUp = true;
                    VirtualOrder prevOrder = DataManager.GetVirtualOrder(prevVoId);
                    if (newCreateDateOrder != null && prevOrder != null)
                    {
                        if (newCreateDateOrder.OrigVirtualOrderID > 0)
                        {
                            if (newCreateDateOrder.OrigVirtualOrderID < prevOrder.OrigVirtualOrderID)
                                createUp = false;
                        }
                        else
                        {
                            if (newCreateDateOrder.OrigVirtualOrderID > prevOrder.OrigVirtualOrderID)
                                createUp = false;
                        }
                    }
                    
                    // Example: B collides with A at time T and belongs later, so B moves to T + 1
                    // ms. If C holds that slot and B belongs before C, the step halves and B ends
                    // at T + 0.5 ms.
                    if (createUp)
                    {
                        // if the time goes down change to divide by two
                        if (previous == -1)
                        {
                            if (kIncrement <= 1)
                                break;
                            kIncrement /= 2;
                        }
                        previous = 1;
                        createTime = createTime.AddTicks(kIncrement);
                    }
                    else
                    {
                        // if the time goes up change to divide by two
                        if (previous == 1)
                        {
                            if (kIncrement <= 1)
                                break;
                            kIncrement /= 2;
                        }
                        previous = -1;
                        createTime = createTime.AddTicks(-kIncrement);
                    }                   
                }
                // Both maps are written together, so the reverse lookup stays in step.
                _voIdByCreateTime[createTime] = voId;
                _createTimeByVoId[voId] = createTime;
            }

            // The stored time is written back into the VO on every call, including when the time
            // was settled earlier.
            if (item.VirtualOrder != null)
                item.VirtualOrder.CreateDateTime = createTime;
        }

        /// <summary>
        /// Publishes one item, refreshes the item cache for its order, then re-publishes that
        /// order's composite and cached rows.
        /// </summary>
        private void Update(VirtualOrderItem item)
        {
            Update(new SingleEnumerable<VirtualOrderItem>(item));
            DataManager.RefreshVirtualOrderItemCache(item.VirtualOrderIdValue.Value);
            UpdateVirtualOrdersLegsPosition(item);
        }

        private void UpdateVirtualOrdersLegsPosition(VirtualOrderItem item)
        {
            UpdateVirtualOrdersLegsPosition(item.VirtualOrderIdValue.Value);
        }

        /// <summary>
        /// Re-publishes every composite row and cached leg of the order, so rows that sort by their
        /// legs move with them.
        /// </summary>
        private void UpdateVirtualOrdersLegsPosition(long voId)
        {
            var compositeItems = DataManager.GetAllCompositeVoItemCache(voId);
            if (compositeItems.Count > 0)
                Update(compositeItems);

            var cacheList = DataManager.GetVirtualOrderListCache(voId);
            if (cacheList.Count != 0)
                Update(cacheList);
        }

        /// <summary>
        /// Re-publishes the given legs; used by UpdateLegsPosition after the first Update in
        /// OnVirtualOrder.
        /// </summary>
        private void UpdateVirtualOrdersLegsPosition(List<VirtualOrderItem> list)
        {
            Update(list);
        }

        private void UpdateLegsPosition(List<VirtualOrderItem> items)
        {
            UpdateVirtualOrdersLegsPosition(items);
        }

        /// <summary>
        /// Click handler passed with rejection alerts: it opens the order form for the item's VO,
        /// centred on screen.
        /// </summary>
        private void ShowVirtualOrderDetails(object obj)
        {
            VirtualOrderItem ovi = (VirtualOrderItem)obj;
            var frmOrder = OrderFormBuilder.BuildFrmOrder(ovi.VirtualOrder, _context);
            frmOrder.LoadVirtualOrder(ovi.VirtualOrder, Utils.GetUiStrategy(ovi.VirtualOrder));
            frmOrder.Show();
            var topForm = frmOrder.GetTopLevelForm();
            topForm.StartPosition = FormStartPosition.CenterScreen;
            topForm.Show();
        }

        /// <summary>
        /// Warns when an order's date falls outside every open order list's date range. Each date
        /// is checked once, and is marked before the forms are looked at. Resends are ignored. The
        /// log lists each form's range.
        /// </summary>
        private void CheckVoDate(VirtualOrderItem voItem)
        {
            if (voItem.VirtualOrder != null && voItem.VirtualOrder.PossResend)
                return;

            var voDate = voItem.DateValue;

            if (_voDatesChecked.Contains(voDate))
                return;

            _voDatesChecked.Set(voItem.DateValue);

            var sb = new SeparatorStringBuilder("; ");
            foreach (FrmVirtualOrderList form in WindowManager.GetWindowsByType<FrmVirtualOrderList>())
            {
                if (voDate >= form.MinDate && voDate <= form.MaxDate)
                    return;

                sb.Append(form.Text + ": " + form.MinDate + " " + Properties.Resources.ToAbrev2.ToLower() + " " + form.MaxDate);
            }

            Log.Error(string.Format(Properties.Resources.ThereAreOrdersForDayXButNoScreensAreConfiguredForThisDate, voDate.ToShortDateString()) + " Forms: " + sb);
        }

        /// <summary>
        /// Registers the _data then _baseData lock order with DebugLock once both collections are
        /// set.
        /// </summary>
        private void CheckSetDataLockOrder()
        {
            object data = _data;
            object baseData = _baseData;
            if (data != null && baseData != null)
            {
                DebugLock.SetLockOrder(data, baseData);
            }
        }

        /// <summary>
        /// For a grouped row, Symbol and Side are read from the sorted leg lists; any other field
        /// gives null.
        /// </summary>
        private object GetGroupedOrderingField(VirtualOrderItem item, VirtualOrderItem.Fields field)
        {
            switch (field)
            {
                case VirtualOrderItem.Fields.Symbol:
                    return item.SortedSymbols;
                case VirtualOrderItem.Fields.Side:
                    return item.SortedSides;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Membership in the current minor set, which SetMinorErrorCodes may have replaced.
        /// </summary>
        private bool IsMinorCode(ErrorCodes errorCodes)
        {
            return _minorErrorCodes.Contains(errorCodes);
        }

        /// <summary>
        /// Compares the lists returned by GetGroupedOrderingField. Sides are compared by numeric
        /// enum difference, and any other field throws ArgumentException.
        /// </summary>
        private int CompareGroupedOrderingField(object a, object b, VirtualOrderItem.Fields field)
        {
            switch (field)
            {
                case VirtualOrderItem.Fields.Symbol:
                    return ((List<string>)a).Compare((List<string>)b);
                case VirtualOrderItem.Fields.Side:
                    return ((List<OrderSide>)a).Compare((List<OrderSide>)b, (x, y) => x - y);
                default:
                    throw new ArgumentException(String.Format("Field type supported: CompareGroupedOrderingField( {0}, {1}, field:{2} )", a, b, field));
            }
        }

        /// <summary>
        /// Sorts index symbols by weight, highest first, with ties broken by a case-insensitive
        /// name comparison. A symbol that was never added makes the dictionary indexer throw.
        /// </summary>
        private class IndexSymbolComparer : IComparer<string>
        {
            private Dictionary<string, double> _stocks = new Dictionary<string, double>();

            public IndexSymbolComparer(ArrayList al)
            {
                foreach (IndexStock s in al)
                {
                    _stocks.Add(s.Symbol, s.Weight);
                }
            }

            public void AddSymbolFirst(string symbol)
            {
                // First-added symbols get 1e12 plus the current count, above any normal weight.
                // One added when the count is 10 gets 1e12 + 10; the next gets 1e12 + 11 and sorts
                // ahead of it. AddSymbolLast mirrors this below -1e12.
                _stocks.Add(symbol, 1000000000000 + _stocks.Count);
            }

            public void AddSymbolLast(string symbol)
            {
                _stocks.Add(symbol, -1000000000000 - _stocks.Count);
            }

            public int Compare(string a, string b)
            {
                double s1 = _stocks[a];
                double s2 = _stocks[b];
                // Negating the comparison puts larger weights first.
                var ret = -s1.CompareTo(s2);
                if (ret == 0 && a != b)
                {
                    return String.Compare(a, b, true);
                }
                return ret;
            }
        }

        /// <summary>
        /// Small optimization by avoiding new objects already in the cache.
        /// </summary>
        private void InternStrings(VirtualOrder vo)
        {
            // Interned in place, so equal symbol and account strings from many VOs share one
            // instance.
            vo.Symbols.Intern();
            vo.FakeSymbols.Intern();
            vo.BVSPAccounts.Intern();
            vo.BMFAccounts.Intern();
            vo.DeskIDBVSP = StringUtils.Intern(vo.DeskIDBVSP);
            vo.DeskIDBVSP2 = StringUtils.Intern(vo.DeskIDBVSP2);
            vo.DeskIDBMF = StringUtils.Intern(vo.DeskIDBMF);
            vo.DeskIDBMF2 = StringUtils.Intern(vo.DeskIDBMF2);
        }

        /// <summary>
        /// Small optimization by avoiding new objects already in the cache.
        /// </summary>
        private void InternStrings(VirtualExecReport ve)
        {
            // Only the symbol is interned for a VE; a null symbol is left as is.
            if (ve.Symbol != null)
                ve.Symbol = String.Intern(ve.Symbol);
        }
    }
}
