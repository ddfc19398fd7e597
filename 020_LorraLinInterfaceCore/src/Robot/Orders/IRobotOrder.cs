/*
 * A read-only view of a robot's virtual order: identifiers, leg index, status, quantities and
 * sorted sides. CumQty is an int while OrderQty is a long, so comparing them widens CumQty.
 */
using System.Collections.Generic;
using IxnoZa.Structures;
using LorraLin.Fix;

namespace LorraLin.Interface.Core.Robot.Orders
{
    internal interface IRobotOrder
    {
        string ShortDesc { get; }
        string FullId { get; }
        string OrderDesc { get; }
        long VirtualOrderId { get; }
        string RobotId { get; }
        int CumQty { get; }
        long OrderQty { get; }
        int LegIndex { get; }
        VirtualOrderStatus Status { get; }
        List<Side> SortedLorralinSides { get; }
    }
}
