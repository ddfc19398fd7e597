/*
 * Announces changes through an Updated event with an untyped sender.
 */
using System;

namespace LorraLin.Interface.Core.Feeding.Condition
{
    public interface IUpdateable
    {
        event Action<object> Updated;
    }
}
