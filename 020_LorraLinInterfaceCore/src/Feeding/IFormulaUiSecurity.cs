using LorraLin.Fix;
using LorraLin.InterfaceServer.Core;

namespace LorraLin.Interface.Core.Feeding
{
    /// <summary>
    /// A security computed from other securities (see FormulaUiSecurity). Subscribing to it
    /// subscribes its components.
    /// </summary>
    internal interface IFormulaUiSecurity : IUiSecurity
    {
        ISubscription Subscribe(SubscriptionSource source, params MDEntryType[] types);
    }
}
