/*
 * Tick direction; None is 0, the default.
 */
namespace LorraLin.Interface.Core
{
    internal enum TickDirection { None, Up, Down }
}
