/*
 * Enumerates kinds of action; Apply is the only value.
 */
namespace LorraLin.DataView
{
    public enum ActionType
    {
        Apply
    }
}
