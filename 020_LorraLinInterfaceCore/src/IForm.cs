/*
 * Declares what a window gives the application: a title with a change event, two integer ids, a
 * WindowCreated notification, and saving and loading of its state into a given XML element.
 */
using LorraLin.Common.Utils;
using System.Xml;

namespace LorraLin.Interface.Core
{
    public interface IForm
    {
        string Title { get; }
        int UniqueId { get; }
        int OptionalUniqueId { get; }

        event Deleg<object, string> TitleUpdated;

        void WindowCreated();
        void SaveState(XmlDocument doc, XmlElement elem);
        void LoadState(XmlDocument doc, XmlElement elem);
    }

}
