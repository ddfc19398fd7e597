/*
 * A form that can be asked whether it may close, and closed.
 */
using System;

namespace LorraLin.Interface.Core.Orders
{
    public interface ILinkedForm
    {
        bool CanClose(Object sender);
        void Close(Object sender);
    }
}
