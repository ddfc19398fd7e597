/*
 * Node contract that also raises events after a child is inserted at, or removed from, an index.
 */
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;

namespace LorraLin.DataView
{
    public interface IBindingNode : INode, INameProvider
    {
        event Deleg<object, INode, int> AfterChildAdded;
        event Deleg<object, int> AfterChildRemoved;
    }
}
