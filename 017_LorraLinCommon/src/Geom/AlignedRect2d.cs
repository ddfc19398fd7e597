/*
 * A class with only a parameterless constructor and no state.
 */
namespace LorraLin.Common.Geom
{
    public class AlignedRect2d
    {
        public AlignedRect2d()
        {
        }
    }
}
