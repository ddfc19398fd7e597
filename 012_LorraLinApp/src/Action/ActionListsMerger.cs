/*
 * Merges action lists gathered from several targets into one list, where actions that share an Id
 * become a single entry. Merge keys each incoming action by its Id, or by the action object when
 * Id is null. On first sight of a key it creates an ActionData and appends it to an ordered list,
 * so entries keep first-seen order across calls. Each entry stores the visible, enabled actions
 * paired with the target they came from, and running the entry runs each of them with its own
 * target.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using LorraLin.Common;
using LorraLin.Common.Interfaces;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.App.Action
{
    public class ActionListsMerger
    {
        /// <summary>
        /// Entries in the order their key was first seen; each one is the same object stored in
        /// _actionsById.
        /// </summary>
        private List<ActionData> _actionsInOrder = new List<ActionData>();
        /// <summary>
        /// Keyed by the action's Id, or by the action instance itself when its Id is null.
        /// </summary>
        private Dictionary<object, ActionData> _actionsById = new Dictionary<object, ActionData>();

        /// <summary>
        /// One merged entry; its Id, text, icon and HasProp come from the first stored action, and
        /// give null or false while nothing is stored.
        /// </summary>
        private class ActionData : IAction, ICompositeAction
        {
            private IAction _groupAction = null;
            /// <summary>
            /// Pairs of a child action and the target that was passed to Merge alongside it.
            /// </summary>
            private List<tuple<IAction, object>> _actions = new List<tuple<IAction, object>>();
            private bool _visible = true;
            private bool _enabled = true;

            public object Id
            {
                get
                {
                    if (_actions.Count == 0) return null;
                    return _actions.First().First.Id;
                }
                
                set { throw new InvalidOperationException("ActionData.Id can't be set."); }
            }

            public IAction GroupAction
            {
                get { return _groupAction; }
                set { _groupAction = value; }
            }

            public List<tuple<IAction, object>> Actions
            {
                get { return _actions; }
                set { _actions = value; }
            }

            public bool Visible
            {
                get { return _visible; }
                set { _visible = value; }
            }

            public bool Enabled
            {
                get { return _enabled; }
                set { _enabled = value; }
            }

            public object Tag
            {
                get { return null; }
                set { throw new InvalidOperationException("ActionData.Tag can't be set."); }
            }

            public int NumChildActions
            {
                get { return _actions.Count; }
            }

            public bool HasProp(IActionProp prop)
            {
                if (_actions.Count == 0) return false;
                return _actions.First().First.HasProp(prop);
            }

            public void Run(object userData)
            {
                // The group action receives the sequence of all stored targets, then each child
                // action runs with its own target.
                if (_groupAction != null) _groupAction.Run(_actions.Select(a => a.Second));

                foreach (var group in _actions)
                    group.First.Run(group.Second);
            }

            public string GetText(object context)
            {
                if (_actions.Count == 0) return null;
                return _actions.First().First.GetText(context);
            }

            public Image GetIcon(object context, int preferedWidth, int preferedHeight)
            {
                if (_actions.Count == 0) return null;
                return _actions.First().First.GetIcon(context, preferedWidth, preferedHeight);
            }

            public override string ToString()
            {
                var sb = new StringBuilder();
                if (_groupAction != null)
                {
                    sb.AppendFormat("GroupAction=[{0}] ", _groupAction);
                }
                else
                {
                    sb.Append("Actions=[");

                    foreach (var action in _actions)
                    {
                        sb.Append(action.First);
                        sb.Append(" ");
                    }

                    sb.Append("]");
                }

                if(!Visible) sb.AppendFormat("Visible={0} ", Visible);
                if(!Enabled) sb.AppendFormat("Enabled={0} ", Enabled);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Builds a new list on every read in first-seen order, so changing the returned list does
        /// not change the merger.
        /// </summary>
        public IList<IAction> Actions
        {
            get
            {
                var actions = new List<IAction>();

                foreach (var actionData in _actionsInOrder)
                {
                    IAction itmp = actionData;
                    actions.Add(itmp);
                }

                return actions;
            }
        }

        public void Merge(object target, IList<IAction> list)
        {
            foreach (var action in list)
            {
                ActionData actionData;
                
                // An action with no Id is keyed by itself, so it only merges with that same
                // instance.
                var actionId = action.Id != null ? action.Id : action;

                actionData = _actionsById.Get(actionId);
                
                if (actionData == null)
                {
                    actionData = new ActionData();
                    _actionsById.Add(actionId, actionData);
                    _actionsInOrder.Add(actionData);

                    // A non-null Id that is itself an IAction becomes the group action, which runs
                    // once before the children.
                    if (actionId != action)
                    {
                        IAction groupAction = actionId as IAction;
                        if (groupAction != null) actionData.GroupAction = groupAction;
                    }
                }

                // A hidden action only hides an entry that has no stored action yet, while any
                // visible action makes the entry visible. For example, hidden A and then visible B
                // with the same Id: the entry is created hidden, then B sets Visible to true and
                // is stored.
                if (!action.Visible)
                {
                    if (actionData.Actions.Count == 0) actionData.Visible = false;
                }
                else
                {
                    actionData.Visible = true;
                }
                
                // Enabled follows the same rule as Visible: a disabled action only disables an
                // entry that has no stored action yet.
                if (!action.Enabled)
                {
                    if (actionData.Actions.Count == 0) actionData.Enabled = false;
                }
                else
                {
                    actionData.Enabled = true;
                }

                // Only actions that are both visible and enabled are stored, so hidden or disabled
                // actions never run.
                if(action.Visible && action.Enabled)
                    actionData.Actions.Add(tuple.Make(action, target));
            }
        }
    }
}
