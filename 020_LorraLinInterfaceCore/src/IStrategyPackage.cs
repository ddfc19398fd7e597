/*
 * Describes a licence package's limits as allowed counts. These cover active and
 * active-or-suspended items, the same two counts for legs, and orders placed per month and per
 * day. The package also has a settable parent.
 */
namespace LorraLin.Interface.Core
{
    internal interface IStrategyPackage
    {
        string Name { get; }

        StrategyPackage ParentPackage { get; set; }

        int AllowedActive { get; }
        int AllowedActiveOrSuspended { get; }

        int AllowedActiveLegs { get; }
        int AllowedActiveOrSuspendedLegs { get; }

        int AllowedOrdersPlacedPerMonth { get; }
        int AllowedOrdersPlacedPerDay { get; }
    }

}
