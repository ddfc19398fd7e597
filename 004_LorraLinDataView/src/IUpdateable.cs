using LorraLin.Common.Utils;

namespace LorraLin.DataView
{
    /// <summary>
    /// Raises Updated with the changed node as sender.
    /// </summary>
    public interface IUpdateable
    {
        /// <summary>
        /// This event can be invoked from another thread (not the UI thread)
        /// </summary>
        event Deleg<object> Updated;
    }
}
