/*
 * Shows a single execution as an order row, using the fill's LastQty and LastPx as its quantity
 * and price and deriving its type and status text from the FIX ExecType. Trade executions are
 * reclassified by the prefix of their Text, and two of the resulting types are local ExcExecType
 * codes cast into the FIX ExecType enum. GetName turns any of these types into a resource label. A
 * canceled flag, set from outside, adds a Cancelled marker to both ExecType and Status.
 */
using EFMsgs;
using LorraLin.Broker;
using LorraLin.Fix;
using System;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core.Orders;
using System.Text;
using LorraLin.Interface.Core.Properties;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core.Orders
{
    public class UiExec : UiOrder
    {
        /// <summary>
        /// Extra execution kinds, cast into LorraLin.Fix.ExecType so that they pass through
        /// ExecTypeValue and GetName like the FIX values.
        /// </summary>
        public enum ExcExecType
        {
            PostFill = 100,
            DropcopyFill = 101,
        }

        bool _isCanceled = false;

        public UiExec(LorraLin.InterfaceServer.Core.IOrder order)
            : base(order)
        {
        }

        public bool IsBiExec
        {
            get
            {
                // Looks up the parent by this execution's OrderID on every read, and only a
                // UiBiOrder parent makes this a BI execution.
                var parentOrder = DirOrdDataManager.GetParentOrder(OrderID);
                return parentOrder is UiBiOrder;
            }
        }

        public bool IsCanceled
        {
            get { return _isCanceled; }
            set { _isCanceled = value; }
        }

        public override string ExecType
        {
            get
            {
                if (_isCanceled)
                    return string.Format("{0} ({1})", base.ExecType, Properties.Resources.Cancelled);
                return base.ExecType;
            }
        }

        public override LorraLin.Fix.ExecType ExecTypeValue
        {
            get
            {
                // Only Trade executions are reclassified, based on the prefix of Text. The first
                // matching prefix wins, and any other text, or none, leaves the type as Trade.
                var type = base.ExecTypeValue;
                if (type == LorraLin.Fix.ExecType.Trade)
                {
                    string textValue = Text ?? "";

                    if (textValue.StartsWith("Post fill: "))
                        return (LorraLin.Fix.ExecType)ExcExecType.PostFill;

                    if (textValue.StartsWith("Trade from Drop Copy"))
                        return (LorraLin.Fix.ExecType)ExcExecType.DropcopyFill;

                    if (textValue.StartsWith("Manual trade"))
                        return LorraLin.Fix.ExecType.ManualBiTradeCreate;

                    if (textValue.StartsWith("Trade bust"))
                        return LorraLin.Fix.ExecType.ManualTradeBust;

                    return type;
                }
                return type;
            }
        }

        public bool IsTradeBustable
        {
            get
            {
                // Only BI executions can be busted. In C#, a null CumQty also compares unequal to
                // 0, so it too counts as bustable.
                if (IsBiExec)
                    return CumQty != 0;
                return false;
            }
        }

        override public double? OrderQty
        {
            get
            {
                return LastQty;
            }
        }

        override public double? Price
        {
            get
            {
                return LastPx;
            }
        }

        override public string Status
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(GetName(ExecTypeValue));
                if (_isCanceled)
                {
                    sb.AppendFormat(" ({0})", Properties.Resources.Cancelled);
                }
                return sb.ToString();
            }
        }

        public static long GetExecKey(IUiOrder order)
        {
            // Converts the ExecID to its long key while holding the execution data lock.
            using (Safe.Lock(DirOrdDataManager.ExecutionDataSync.SyncRoot))
            {
                return DirOrdDataManager.GetLongExecId(order.ExecID);
            }
        }

        public static string GetName(LorraLin.Fix.ExecType type)
        {
            // Trade bust, manual BI trade, drop-copy fill and post-fill all share the BiTrade
            // label, and Forward has its own label. Every other type falls back to
            // OrderUtils.Convert.
            switch (type)
            {
                case LorraLin.Fix.ExecType.Forward:
                    return LorraLin.Interface.Core.Properties.Resources.AssignedRefOrder;

                case LorraLin.Fix.ExecType.ManualTradeBust:
                    return LorraLin.Interface.Core.Properties.Resources.BiTrade;

                case LorraLin.Fix.ExecType.ManualBiTradeCreate:
                    return LorraLin.Interface.Core.Properties.Resources.BiTrade;

                case (LorraLin.Fix.ExecType)ExcExecType.DropcopyFill:
                    return LorraLin.Interface.Core.Properties.Resources.BiTrade;

                case (LorraLin.Fix.ExecType)ExcExecType.PostFill:
                    return LorraLin.Interface.Core.Properties.Resources.BiTrade;
            }

            return OrderUtils.Convert(type);
        }
    }
}
