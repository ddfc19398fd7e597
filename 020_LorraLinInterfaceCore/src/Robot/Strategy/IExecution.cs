/*
 * A single execution with symbol, side, average price and decimal quantities. Volume is read-only;
 * GetVolumeAndQuantity returns volume and quantity together through out parameters. Clone copies
 * it.
 */
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core.Robot.Strategy
{
    /// <summary>
    /// Represents an execution
    /// </summary>
    internal interface IExecution
    {
        string Symbol { get; set; }
        Side Side { get; set; }
        decimal AvgPx { get; set; }
        decimal Volume { get; }
        decimal Quantity { get; set; }
        void GetVolumeAndQuantity(out decimal volume, out decimal quantity);
        object Clone();
    }
}
