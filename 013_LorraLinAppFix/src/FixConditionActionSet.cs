/*
 * Keeps an ordered list of condition/action pairs and, for each FIX message sent or received, runs
 * the action sets whose conditions match. MatchAndRun checks each pair's direction flags first and
 * its conditions second, then runs its actions against the message as a field mapper. The
 * descriptions the actions leave in the shared run args are gathered into one string. Load, Save
 * and Clone keep the list's XML form and copies in step with the condition and action sets.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LorraLin.ClientServer;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
    public class FixConditionActionSet
    {
        private List<FixConditionActions> _conditions = new List<FixConditionActions>();

        internal List<FixConditionActions> Conditions
        {
            get { return _conditions; }
            set { _conditions = value; }
        }

        /// <summary>
        /// Every pair is tried in list order, so more than one action set can run on one message,
        /// each seeing the fields written by the ones before it. An exception in one pair is logged
        /// and the loop moves on to the next pair. An invalid cast of msg to IFieldMapper is caught
        /// the same way.
        /// </summary>
        internal void MatchAndRun(IFixClient client, IMessage msg, bool received, FixActionRunArgs e)
        {
            var sb = new SeparatorStringBuilder("; ");
            foreach (var fc in _conditions)
            {
                try
                {
                    var cond = fc.Condition;
                    // A pair with neither MatchOnReceived nor MatchOnSent set is never run.
                    if (received)
                    {
                        if (!cond.MatchOnReceived)
                            continue;
                    }
                    else
                    {
                        if (!cond.MatchOnSent)
                            continue;
                    }
                    if (!cond.Match(client, msg))
                        continue;
                    fc.Actions.Run(client, (IFieldMapper)msg, e);
                    if (!string.IsNullOrEmpty(e.Description))
                    {
                        sb.Append(cond + " ? [ " + e.Description + " ]");
                        // Cleared so the next matching pair starts with an empty description and
                        // its text is not appended twice.
                        e.Description = null;
                    }
                    if (client.DebugPrints)
                        Log.Trace("FixActions - FixCondition matched, {0} actions will be run. : Condition: [{1}] Actions: [{2}]. Result: [{3}]", fc.Actions.Actions.Count, fc.Condition, fc.Actions.Actions.PrintEnumerable( ";  "), e.Description);
                }
                catch (Exception ex)
                {
                    Log.Exception("Error running FixAction for FixConditions", ex);
                }
            }
            // If nothing matched or no action wrote a description, e.Description is left as the
            // last pair set it, which is null after any appended result.
            if (sb.Length != 0)
                e.Description = sb.ToString();
        }

       public override string ToString() 
        {
            return _conditions.PrintEnumerableFormat("[{0}]", " ");
       }

       /// <summary>
       /// Deep copy: each pair gets cloned condition and action sets, so changing the copy leaves
       /// this set unchanged.
       /// </summary>
       internal object Clone()
       {
           var ret = new FixConditionActionSet();
           foreach (var fca in Conditions)
           {
                var fcas = new FixConditionActions((FixConditionSet)fca.Condition.Clone(), (FixActionSet)fca.Actions.Clone());
                fcas.Name = fca.Name;
                ret.Conditions.Add(fcas);
           }
           return ret;
       }

        internal void Load(FixClient client, XmlElement elem)
        {
            // Each child element, whatever its name, becomes one pair; text and comment nodes are
            // skipped. Pairs are appended to any already in the list.
            foreach (XmlNode node in elem.ChildNodes)
            {
                var condElem = node as XmlElement;
                if (condElem == null)
                    continue;
                var fca = new FixConditionSet();
                fca.Load(condElem);
                var actionsElem = condElem.GetElement("Actions");
				var fas = new FixActionSet();
				fas.Load(client, actionsElem);
				var fcond = new FixConditionActions(fca, fas);
                fcond.Name = condElem.GetAttributeText("Name");
                _conditions.Add(fcond);
            }
        }

        internal void Save(XmlElement elem)
        {
            // XmlElement.RemoveAll drops all existing children and attributes, so the element
            // holds only the current list afterwards.
            elem.RemoveAll();
            foreach (var fcond in _conditions)
            {
                var condElem = elem.CreateNewElement("Condition");
                condElem.SetAttributeText("Name", fcond.Name);
                fcond.Condition.Save(condElem);
                fcond.Actions.Save(condElem);
            }
        }

        /// <summary>
        /// Walks every pair's actions in list order and returns those that are of type T, for
        /// example every ValueTableFixAction across all pairs.
        /// </summary>
        public ICollection<T> FindActionsOfType<T>() where T : class, IFixAction
        {
            var ret = new List<T>();
            foreach (var cond in Conditions)
            {
                foreach (var action in cond.Actions.Actions)
                {
                    var specificAction = action as T;
                    if (specificAction != null)
                        ret.Add(specificAction);
                }
            }
            return ret;
        }
    }
}
