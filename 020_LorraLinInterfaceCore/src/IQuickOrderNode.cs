/*
 * Describes a node in a tree of quick-order entries. Each node has a parent, ancestor and
 * recursive-descendant views, and children shown through a read-only collection. Children change
 * only through the add, insert, remove and swap methods. Id lists record which nodes sit before
 * and after a node. The update methods refresh those lists for a given number of nodes above and
 * below.
 */
using IxnoZa.Structures;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorraLin.Interface.Core
{
    public interface IQuickOrderNode
    {
        int Id { get; set; }
        string Name { get; }
        bool Visible { get; set; }
        bool FromFactory { get; set; }
        UiStrategy UiStrategy { get; set; }

        IQuickOrderNode Parent { get; set; }
        List<int> PositionAfterIds { get; set; }
        List<int> PositionBeforeIds { get; set; }

        IEnumerable<IQuickOrderNode> Ancestors { get; }
        IList<IQuickOrderNode> ChildrenRecursive { get; }
        ReadOnlyCollection<IQuickOrderNode> Children { get; }

        /// <summary>
        /// Clone returns object, so callers cast the copy back to IQuickOrderNode.
        /// </summary>
        object Clone();
        void SwapChildren(int i, int j);
        void AddChild(IQuickOrderNode child);
        bool RemoveChild(IQuickOrderNode child);
        void InsertChild(int index, IQuickOrderNode child);

        /// <summary>
        /// Searches by UiStrategy and returns a node, or whatever the implementation gives when
        /// nothing matches.
        /// </summary>
        IQuickOrderNode FindCategoryDefault(UiStrategy strat);
        void UpdatePositionIds(int nodesAboveToUpdate, int nodesBelowToUpdate);
        void UpdateChildPositionIds(IQuickOrderNode child, int nodesAboveToUpdate, int nodesBelowToUpdate);
    }
}
