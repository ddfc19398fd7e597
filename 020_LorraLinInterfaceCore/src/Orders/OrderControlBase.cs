/*
 * Shared base for the order action controllers. It keeps the registry used to look up the broker
 * and the server, and builds and sends execution reports for UI orders. BuildExecReport makes a
 * bare report that carries the order's identity; SendExecReportTo stamps the report type, exec
 * type and optional text onto it before sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorraLin.Common.Utils;
using LorraLin.Broker;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Orders
{
    internal class OrderControlBase
    {
        protected IRegistry _context;

        public OrderControlBase( IRegistry context )
        {
            _context = context;
        }

        /// <summary>
        /// Sends one report per order, in list order; an empty list sends nothing. The text is set
        /// only when it is not null or empty.
        /// </summary>
        protected void SendExecReportTo(
            IEnumerable<IUiOrder> orders,
            ExtendedExecType execType,
            ReportType reportType,
            string text
            )
        {
            foreach (IUiOrder order in orders)
            {
                IFixOrder nos = BuildExecReport( order );
                LorraLin.InterfaceServer.Core.IOrder sOrder = (LorraLin.InterfaceServer.Core.IOrder)nos;
                sOrder.ReportType = reportType;
                sOrder.ExtExecType = execType;
                if (!String.IsNullOrEmpty( text ))
                {
                    sOrder.Text = text;
                }
                IServer server = _context.Get<IServer>();
                server.Send( nos );
            }
        }

        /// <summary>
        /// The broker's new order must be both an IFixOrder and a server Order; otherwise the casts
        /// throw. The order ID gets a "BI_" prefix, so order 42 becomes "BI_42".
        /// </summary>
        protected IFixOrder BuildExecReport( IUiOrder inOrder )
        {
            IBroker broker = _context.Get<IBroker>();

            LorraLin.Broker.IOrder order = broker.NewOrder();
            IFixOrder nos = (IFixOrder)order;
            LorraLin.InterfaceServer.Core.Order nosBase = (LorraLin.InterfaceServer.Core.Order)order;
            LorraLin.InterfaceServer.Core.Order inOrderBase = inOrder.BrokerOrder as LorraLin.InterfaceServer.Core.Order;
            nos.MsgType = Fix.MsgType.ExecutionReport;
            nos.ClOrdID = inOrder.BrokerOrder.ClOrdID;
            nos.OrderID = "BI_" + inOrder.OrderID;
            // Execution IDs starting with "s " are left out here; AssignExecution sets a stripped
            // form itself.
            if (inOrder.ExecID != null &&
                !inOrder.ExecID.StartsWith( "s " ))
            {
                nos.ExecID = inOrder.ExecID;
            }
            if (inOrderBase != null &&
                inOrderBase.SystemExecID != null)
            {
                nosBase.SystemExecID = inOrderBase.SystemExecID;
            }

            return nos;
        }
    }
}
