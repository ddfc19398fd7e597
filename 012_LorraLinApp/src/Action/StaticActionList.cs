using System.Collections.Generic;
using LorraLin.Common.Interfaces;

namespace LorraLin.App.Action
{
    /// <summary>
    /// A fixed list of actions offered through a list-actions callback (e.g. a log entry's
    /// ListActionsCallback).
    /// </summary>
    public class StaticActionList
    {
        private List<IAction> _actions = new List<IAction>();

        public List<IAction> Actions
        {
            get { return _actions; }
        }

        public IList<IAction> ListActionsCallback(object context)
        {
            return _actions;
        }
    }
}
