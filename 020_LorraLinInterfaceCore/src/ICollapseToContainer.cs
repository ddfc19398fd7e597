#region

using System.Drawing;

#endregion

namespace LorraLin.Interface.Core
{
    /// <summary>
    ///     This contract must be implemented by components and it is
    ///     the panel/form technicality to offer a collapse mechanism
    ///     where non-active panels are collapsed
    /// </summary>
    internal interface ICollapseToContainer
    {
        /// <summary>
        /// Registers a panel in the collapsed set held by the container.
        /// </summary>
        void AddCollapsedPanel(MultiPanel panel);
        /// <summary>
        /// Returns whether the panel was in the collapsed set and has been removed.
        /// </summary>
        bool RemoveCollapsedPanel(MultiPanel panel);
        /// <summary>
        /// Marks a leaf panel with the given color.
        /// </summary>
        void Highlight(LeafMultiPanel panel, Color color);
    }
}
