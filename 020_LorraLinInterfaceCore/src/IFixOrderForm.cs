/*
 * Lets a form produce an IOrder through a single build call.
 */
using LorraLin.Broker;

namespace LorraLin.Interface.Core
{
    internal interface IFixOrderForm
    {
        IOrder BuildFixOrder();
    }
}
