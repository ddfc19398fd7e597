/*
 * Lets a popup's host be told to show or hide its drop-down.
 */
namespace LorraLin.Interface.Core
{
    public interface IPopupControlHost
    {
        void ShowDropDown();
        void HideDropDown();
    }
}
