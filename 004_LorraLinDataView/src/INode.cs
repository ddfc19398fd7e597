/*
 * Tree node contract: a lock object, attached user data, and child queries that take a
 * caller-supplied context.
 */
using LorraLin.Common.Interfaces;
using System.Collections.Generic;

namespace LorraLin.DataView
{
    public interface INode : INameProvider
    {
        object SyncRoot { get; }
        object UserData { get; set; }

        bool GetHasChildren(object context);
        IList<INode> GetChildren(object context);
    }
}
