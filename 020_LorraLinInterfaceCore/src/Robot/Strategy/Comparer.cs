/*
 * Three-way order; Less and More carry the signs -1 and +1.
 */
namespace LorraLin.Interface.Core.Robot.Strategy
{
    internal enum Comparer
    {
        Less = -1,
        Unknown = 0,
        More = +1
    }
}
