/*
 * Paints into a rectangle on a Graphics, with an overload taking a double alpha.
 */
using System.Drawing;

namespace LorraLin.Interface.Core
{
    internal interface IRectDrawer
    {
        void Paint(Graphics g, Rectangle rect);
        void Paint(Graphics g, Rectangle rect, double alpha);
    }

}
