/*
 * Adapts one virtual order and its execution report to IRobotOrder, so robot order views can read
 * ids, quantities, status and leg data from a single object. Each property reads from the
 * execution report, the order or both, in a fixed preference, and returns a sentinel when neither
 * holds the value. Changing the order through the VirtualOrder setter rebuilds the sorted symbol
 * and side lists. UpdateVe then patches one side per execution report. The progress figure is
 * computed once from the order's items in DataManager and cached until DirtyAvgProgress clears it.
 */
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LorraLin.Interface.Core.Robot.Orders
{
    internal class VoRobotOrderAdapter : IRobotOrder
    {
        VirtualOrder _vo;
        VirtualExecReport _ve;
        /// <summary>
        /// double.MinValue marks the cached progress as not yet computed.
        /// </summary>
        double _nearestToAvgProgress = double.MinValue;
        HashSet<string> _sortedSymbols = new HashSet<string>();
        List<OrderSide> _sortedSides = new List<OrderSide>();
        DateTime _createDateTime = DateTime.MinValue;

        /// <summary>
        /// Neither argument is checked, and the sorted symbol and side lists stay empty until the
        /// VirtualOrder setter runs.
        /// </summary>
        public VoRobotOrderAdapter(VirtualOrder vo, VirtualExecReport ve)
        {
            _vo = vo;
            _ve = ve;
        }

        public UiStrategy UiStrategy
        {
            get
            {
                return Utils.GetUiStrategy(_vo);
            }
        }

        public string ShortDesc
        {
            get
            {
                var vo = _vo;
                if (vo == null)
                {
                    throw new ArgumentNullException("VoRobotOrderAdapter.VirtualOrder is null in ShortDesc.get");
                }
                // The first base item's full id wins; the order's own ids are only a fallback when
                // DataManager has no item for it.
                VirtualOrderItem voItem = DataManager.GetFirstBaseVirtualOrderItemFor(vo.VirtualOrderID);
                if (voItem == null)
                {
                    // Without an item, the robot prefix is added only when several robot ids are
                    // in use, e.g. RobotID "R1" and original id 42 give "R1-42", otherwise "42".
                    if (DataManager.HasMultipleRobotIds && !string.IsNullOrEmpty(vo.RobotID))
                    {
                        return string.Format("{0}-{1}", vo.RobotID, vo.OrigVirtualOrderID);
                    }
                    else
                    {
                        return vo.OrigVirtualOrderID.ToString();
                    }
                }
                return voItem.FullVirtualOrderId;
            }
        }


        public string FullId
        {
            get
            {
                var vo = _vo;
                if (vo == null)
                {
                    throw new ArgumentNullException("VoRobotOrderAdapter.VirtualOrder is null in ShortDesc.get");
                }
                // Unlike ShortDesc, the robot prefix here depends only on RobotID being non-empty,
                // and the number is formatted with the invariant culture.
                if (!string.IsNullOrEmpty(vo.RobotID))
                {
                    return vo.RobotID + "-" + vo.OrigVirtualOrderID.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return vo.OrigVirtualOrderID.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public string OrderDesc
        {
            get
            {
                var item = DataManager.GetFirstBaseVirtualOrderItemFor(_vo.VirtualOrderID);
                return item != null ? item.OrderDesc : null;
            }
        }

        public long VirtualOrderId
        {
            get
            {
                // The order is read before the report here, the reverse of OrderQty and Status;
                // long.MinValue means neither is set.
                if (_vo != null)
                {
                    return _vo.VirtualOrderID;
                }
                else if (_ve != null)
                {
                    return _ve.VirtualOrderID;
                }
                return long.MinValue;
            }
        }

        public string DisplayId
        {
            get
            {

                long orgVirtualOrderId = _vo.OrigVirtualOrderID;
                string voIdDisplay = orgVirtualOrderId.ToString();
                // RobotId falls back to the execution report's robot id when the order has none.
                if (!DataManager.HasMultipleRobotIds || string.IsNullOrEmpty(RobotId))
                {
                    return voIdDisplay;
                }
                return string.Format("{0}-{1}", RobotId, voIdDisplay);
            }
        }

        public string RobotId
        {
            get
            {
                if (_vo != null)
                {
                    return _vo.RobotID;
                }
                else if (_ve != null)
                {
                    return _ve.RobotID;
                }
                return null;
            }
        }

        public int CumQty
        {
            get
            {
                if (_ve != null)
                {
                    return _ve.ConfAccumQty;
                }
                return 0;
            }
        }

        public long OrderQty
        {
            get
            {
                // The report's quantity comes first; long.MinValue is returned when neither object
                // is set.
                if (_ve != null)
                {
                    return _ve.OrderQty;
                }
                else if (_vo != null)
                {
                    return _vo.OrderQty;
                }
                else
                {
                    return long.MinValue;
                }
            }
        }

        public int LegIndex
        {
            get
            {
                // A SymbolIndex of -1 makes it look the report's symbol up in the order's unsorted
                // symbols; the result stays -1 if the symbol is not there, and 0 is returned when
                // there is no report.
                if (_ve != null)
                {
                    int leg = _ve.SymbolIndex;
                    if (leg == -1 && _vo != null)
                    {
                        leg = _vo.Symbols.IndexOf(_ve.Symbol);
                    }

                    return leg;
                }

                return 0;
            }
        }


        public bool IsTemporary
        {
            get
            {
                var vo = _vo;
                // An original id of zero or below marks an order that has not yet been given a
                // real id.
                return vo != null && vo.OrigVirtualOrderID <= 0L;
            }
        }

        public bool IsInFinalState
        {
            get
            {
                return IsFinalState(this.Status);
            }
        }

        /// <summary>
        /// Gets or sets the creation date time.
        /// </summary>
        /// <value>
        /// The create date time.
        /// </value>
        public DateTime CreateDateTime
        {
            get { return _createDateTime; }
            set
            {
                _createDateTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the nearest to average progress.
        /// </summary>
        /// <value>
        /// The nearest to average progress.
        /// </value>
        public double NearestToAvgProgress
        {
            get
            {
                // Progress is rebuilt only when the sentinel is present, so a caller must call
                // DirtyAvgProgress after fills change.
                if (_nearestToAvgProgress == double.MinValue)
                {
                    var items = DataManager.GetBaseVirtualOrderItemsFor(this.VirtualOrderId);
                    int countAvailable = 0;
                    double total = 0;
                    foreach (VirtualOrderItem item in items)
                    {
                        // Result lines and legs with zero quantity are skipped, and a missing
                        // confirmed quantity counts as 0.
                        if (!item.IsResultLine)
                        {
                            long qty = item.OrderQtyValue;
                            if (qty != 0L)
                            {
                                countAvailable++;
                                int? CumQtyNull = item.ConfAccumQtyValue;
                                double progress = (((double)CumQtyNull.GetValueOrDefault(0)) / qty);
                                total += progress;
                            }
                        }
                    }
                    // With no leg to count, the progress is 0, as a row with no quantity shows.
                    double leastBehindItem = 0;
                    double leastProgress = double.MaxValue;
                    // Legs 50/100, 200/200 and 0/10 give progresses 0.5, 1.0 and 0, so the average
                    // is 0.5.
                    double avgProgress = total / countAvailable;
                    foreach (VirtualOrderItem item in items)
                    {
                        if (!item.IsResultLine)
                        {
                            long qty = item.OrderQtyValue;
                            if (qty != 0L)
                            {
                                int? CumQtyNull = item.ConfAccumQtyValue;
                                double progress = (((double)CumQtyNull.GetValueOrDefault()) / qty);
                                var diff = Math.Abs(progress - avgProgress);
                                // The strict comparison keeps the first leg on a tie; in the
                                // example the diffs are 0, 0.5 and 0.5, so 0.5 is picked.
                                if (diff < leastProgress)
                                {
                                    leastBehindItem = progress;
                                    leastProgress = diff;
                                }
                            }
                        }
                    }
                    _nearestToAvgProgress = leastBehindItem;
                }
                return _nearestToAvgProgress;
            }
            set
            {
                // Writing double.MinValue forces the next read to recompute.
                _nearestToAvgProgress = value;
            }
        }

        public VirtualOrderStatus Status
        {
            get
            {
                // The execution report's status takes precedence over the order's.
                if (_ve != null)
                {
                    return _ve.Status;
                }
                else if (_vo != null)
                {
                    return _vo.Status;
                }
                return default(VirtualOrderStatus);
            }
        }

      

        public VirtualOrder VirtualOrder
        {
            get
            {
                return _vo;
            }
            set
            {
                _vo = value;
                // A null order leaves the previous sorted symbols and sides in place.
                if(value!=null)
                {
                    UpdateSortedSymbols();
                }
            }
        }

        public VirtualExecReport VirtualExecReport
        {
            get
            {
                return _ve;
            }
            set
            {
                _ve= value;
            }
        }

        public HashSet<string> SortedSymbols
        {
            get
            {
                return _sortedSymbols;
            }
            set
            {
                _sortedSymbols = value;
            }
        }

        public List<OrderSide> SortedSides
        {
            get
            {
                return _sortedSides;
            }
            set
            {
                _sortedSides = value;
            }
        }

        public List<Side> SortedLorralinSides
        {
            get
            {
                // A new list is built on each read, with each side converted through
                // Utils.ToLorralinFix.
                List<Side> r = new List<Side>(_sortedSides.Count);
                foreach(var old in _sortedSides)
                {
                    r.Add(Utils.ToLorralinFix(old));

                }
                return r;
            }
        }

        /// <summary>
        /// Dirties the average progress.
        /// </summary>
        public void DirtyAvgProgress()
        {
            _nearestToAvgProgress = double.MinValue;
        }

        public void UpdateVe(int legIndex, VirtualExecReport ve, OrderSide side)
        {
            // The leg position is the symbol's place in the enumeration of _sortedSymbols;
            // legIndex is used only when the symbol is not found.
            List<string> sortedSymbols = new List<string>(this._sortedSymbols);
            var pos = sortedSymbols.IndexOf(ve.Symbol);
            if(pos==-1)
            {
                pos = legIndex;
            }
            // The "_RESULT" line carries no side of its own, so it never changes the side list.
            if (ve.Symbol != "_RESULT")
            {
                // The list is replaced only when pos is past its end or holds a different side, so
                // an unchanged side causes no update.
                if (_sortedSides.Count<= pos ||
                             _sortedSides[pos] != side)
                {
                    //we use assignment because we have datagrid view updater defined in databound list for 
                    //_sortedSides, if we use _sortedSides.add, the data grid view will not be updated by creating a new
                    //copy of the list and assigning it to _sortedSides, we notify the databindinglist to reupdate the
                    // grid
                    var newsorted = new List<OrderSide>(this._sortedSides);
                    // SetElem receives the copy, pos, side and default(OrderSide).
                    ArrayUtils.SetElem(newsorted, pos, side, default(OrderSide));
                    this._sortedSides = newsorted;
                }
            }
            sortedSymbols = null;
        }


        /// <summary>
        /// Only Reject, IconfFilled and OconfCancelled count as final; every other status is still
        /// live.
        /// </summary>
        public static bool IsFinalState(VirtualOrderStatus status)
        {
            switch (status)
            {
                case VirtualOrderStatus.Reject:
                case VirtualOrderStatus.IconfFilled:
                case VirtualOrderStatus.OconfCancelled:
                    return true;
                default:
                    return false;
            }
        }

        void UpdateSortedSymbols()
        {
            var vo = _vo;
            List<string> symbols = new List<string>(vo.Symbols);
            // Only the first "_RESULT" entry is removed before sorting.
            int n = symbols.IndexOf("_RESULT");
            if (n != -1)
            {
                symbols.RemoveAt(n);
            }
            symbols.Sort();
            _sortedSymbols = new HashSet<string>(symbols);
            List<IxnoZa.Structures.OrderSide> sortedSides =
                new List<IxnoZa.Structures.OrderSide>(symbols.Count);
            if (vo.OrderSides != null)
            {
                // Sides are matched to the sorted symbols, and the loop stops at the end of
                // OrderSides if that list is shorter.
                for (int i = 0; i < symbols.Count; i++)
                {
                    if (vo.OrderSides.Count <= i)
                    {
                        break;
                    }
                    var newSide = vo.OrderSides[i];
                    // When sorting moved a symbol, its side is taken from the symbol's original
                    // index, e.g. symbols [B, A] with sides [Buy, Sell] sort to [A, B] and give
                    // sides [Sell, Buy].
                    if (symbols[i] != vo.Symbols[i])
                    {
                        //look by index
                        //sorting messed up the original symbol index
                        int indexOfElem = vo.Symbols.IndexOf(symbols[i]);
                        if (indexOfElem >= 0 && indexOfElem < vo.OrderSides.Count)
                        {
                            newSide = vo.OrderSides[indexOfElem];
                        }
                    }
                    sortedSides.Add(newSide);
                }
            }
            // With no per-symbol sides, the order's single side is used, but only if it is not the
            // default and the current list holds at most one side.
            if (sortedSides.Count == 0)
            {
                if (vo.OrderSide != default(OrderSide))
                {
                    if (_sortedSides == null || _sortedSides.Count <= 1)
                    {
                        sortedSides.Add(vo.OrderSide);
                    }
                }
            }
            _sortedSides = sortedSides;
        }
    }
}
