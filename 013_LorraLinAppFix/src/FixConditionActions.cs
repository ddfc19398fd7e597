/*
 * Holds one named FixConditionSet together with the FixActionSet that FixConditionActionSet runs
 * when that condition set matches a message.
 */
namespace LorraLin.App.Fix
{
    class FixConditionActions
    {
        string _name;
        FixConditionSet _condition;
        FixActionSet _actions;

        public FixConditionActions() { }

        /// <summary>
        /// Both sets are stored by reference; FixConditionActionSet.Clone builds copies before it
        /// calls this constructor.
        /// </summary>
        public FixConditionActions(FixConditionSet condition, FixActionSet actions)
        {
            this._condition = condition;
            this._actions = actions;
        }

        public string Name { get => _name; set => _name = value; }
        internal FixConditionSet Condition { get => _condition; set => _condition = value; }
        internal FixActionSet Actions { get => _actions; set => _actions = value; }

        public override string ToString()
        {
            return $"[Name={Name} Condition={Condition} Actions=[{Actions}]]";
        }
    }
}
