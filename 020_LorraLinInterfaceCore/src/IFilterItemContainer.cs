/*
 * Lets a filter item tell its holder, through one callback, that a filter was updated.
 */
namespace LorraLin.Interface.Core
{
    internal interface IFilterItemContainer
    {
        void NotifyFilterUpdated();
    }
}
