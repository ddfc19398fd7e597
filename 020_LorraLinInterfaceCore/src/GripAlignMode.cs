/*
 * Names four corner positions, with values 0 to 3 in declaration order.
 */
namespace LorraLin.Interface.Core
{
    public enum GripAlignMode
    {
        TopLeft, TopRight, BottomLeft, BottomRight
    }
}
