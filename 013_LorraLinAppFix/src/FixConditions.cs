/*
 * Defines the tests that decide whether a FIX message's fields satisfy a rule, and
 * FixConditionSet, which groups them. ValueFixCondition compares one tag against a list of allowed
 * values. NeverHadValueFixCondition does the same but matches only the first time for each
 * OrderID, keeping per-order memory across calls. FixConditionSet requires all of its conditions
 * to match, holds the sent/received flags that FixConditionActionSet checks, and reads and writes
 * both condition kinds to a Tags XML element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
    class ValueFixCondition : IFixCondition
	{
        HashSet<string> _values = new HashSet<string>();

        public FieldTag Tag { get; set; }
        public string Value 
        { 
            get => _values.PrintEnumerable("; ");
            // A value containing ';' is split into trimmed items, so "1; 2;3" allows "1", "2" and
            // "3"; a value without ';' is stored as is, untrimmed. A null value leaves no allowed
            // values, so Match never succeeds.
            set 
            { 
                _values.Clear(); 
                if (value == null) 
                    return;
                var split = value.ToString();
                if (!split.Contains(';'))
                    _values.Add(split);
                else
                    foreach (var item in split.Split(';'))
                        _values.Add(item.Trim());
            }
                  
        }
        public int NumParameters { get => 1; }

        /// <summary>
        /// Matches when the field's string value equals one of the allowed values exactly, case
        /// included.
        /// </summary>
        public bool Match(IFixClient client, IFieldSet fs)
        {
            var v = fs.GetString(Tag);
            return _values.Contains(v);
        }
        public bool Match(IFixClient client, IFieldMapper msg) => Match(client, msg.FieldSet);

        public object GetParameter(int index)
        {
            if (index != 0)
                return null;
            return _values.PrintEnumerable("; ");
        }

        public void SetParameter(int index, object value)
        {
            if (index != 0)
            {
                Log.Warning($"Can't SetParameter for index #{index} on a Value condition");
                return;
            }
            if (value != null)
                Value = value.ToString();
            else
                Value = null;
        }

        public override string ToString() => $"Value {Tag.PrintDescAndValue()} = {Value}";

        /// <summary>
        /// The copy is rebuilt through the Value setter, so it ends up with the same set of allowed
        /// values.
        /// </summary>
        public object Clone() => new ValueFixCondition { Tag = this.Tag, Value = this.Value };
    }

    class NeverHadValueFixCondition : IFixCondition
    {
        /// <summary>
        /// Order IDs for which this condition has already matched; kept for the life of the
        /// instance and never cleared.
        /// </summary>
        HashSet<string> _valuesByOrderId = new HashSet<string>();

        public FieldTag Tag { get; set; }
        public string Value { get; set; }
        public int NumParameters { get => 1; }

        /// <summary>
        /// Fails for an order already recorded. Otherwise a Value without ';' needs an exact match,
        /// so a null Value matches a null field, while a Value with ';' needs one trimmed item to
        /// equal the field. Only a successful match records the order, so a message for order A
        /// with the value matches once and a second such message for A does not.
        /// </summary>
        public bool Match(IFixClient client, IFieldSet fs)
        {
            var orderId = fs.GetString(FieldTag.OrderID);
            if (_valuesByOrderId.Contains(orderId))
                return false;
            var v = fs.GetString(Tag);
            if (Value == null || !Value.Contains(';'))
            {
                if (v != Value)
                    return false;
            }
            else
            {
                var ok = false;
                foreach (var item in Value.Split(';'))
                    if (item.Trim() == v)
                    {
                        ok = true;
                        break;
                    }
                if (!ok)
                    return false;
            }
            _valuesByOrderId.Add(orderId);
            return true;
        }
        public bool Match(IFixClient client, IFieldMapper msg) => Match(client, msg.FieldSet);

        public object GetParameter(int index)
        {
            if (index != 0)
                return null;
            return Value;
        }

        public void SetParameter(int index, object value)
        {
            if (index != 0)
            {
                Log.Warning($"Can't SetParameter for index #{index} on a 'Never was' condition");
                return;
            }
            if (value != null)
                Value = value.ToString();
            else
                Value = null;
        }

        public override string ToString() => $"Never had {Tag.PrintDescAndValue()} = {Value}";

        /// <summary>
        /// The clone starts with an empty order memory, so it can match again orders that this
        /// instance already matched.
        /// </summary>
        public object Clone() => new NeverHadValueFixCondition { Tag = this.Tag, Value = this.Value };
    }

	class FixConditionSet
	{
        List<IFixCondition> _conditions = new List<IFixCondition>();

        public bool MatchOnReceived { get; set; } = false;
        public bool MatchOnSent { get; set; } = false;
        public List<IFixCondition> Conditions { get => _conditions; set => _conditions = value; }

        /// <summary>
        /// Every condition must match; checking stops at the first one that fails. An empty list
        /// matches every message.
        /// </summary>
        public bool Match(IFixClient client, IFieldMapper msg)
        {
            var count = _conditions.Count;
            for (int i = 0; i < count; i++)
                if (!_conditions[i].Match(client, msg))
                    return false;
            return true;
        }

       internal void Load(XmlElement elem)
        {
            // Without a Tags child the method returns before the flags are read, so both stay
            // false and FixConditionActionSet never runs this set.
            var tagsElem = elem.GetElement("Tags");
            if (tagsElem == null)
                return;
            MatchOnReceived = elem.GetAttributeBool("MatchOnReceived", false);
            MatchOnSent = elem.GetAttributeBool("MatchOnSent", false);
            var xnl = tagsElem.ChildNodes;
            var count = xnl.Count;
            for (int i = 0; i < count; i++)
            {
                var tag = xnl[i];
                switch (tag.Name)
                {
                    // "Tag" and "ValueEquals" load as the same condition kind; Save always writes
                    // "ValueEquals". Element names that fall through the switch are ignored. A
                    // missing Code attribute gives tag 0.
                    case "Tag":
                    case "ValueEquals":
                        var tagCode = (FieldTag)tag.GetAttributeInt("Code", 0);
                        var tagValue = tag.InnerText;
                        var vfc = new ValueFixCondition { Tag = tagCode, Value = tagValue };
                        _conditions.Add(vfc);
                        break;
                    case "NeverHadValue":
                        var tagCode2 = (FieldTag)tag.GetAttributeInt("Code", 0);
                        var tagValue2 = tag.InnerText;
                        var vfcn = new NeverHadValueFixCondition { Tag = tagCode2, Value = tagValue2 };
                        _conditions.Add(vfcn);
                        break;
                }
            }
        }

        public void Save(XmlElement elem)
        {
            var tagsElem = elem.GetOrCreateElement("Tags");
            elem.SetAttributeBool("MatchOnReceived", MatchOnReceived);
            elem.SetAttributeBool("MatchOnSent", MatchOnSent);
            // Only ValueFixCondition and NeverHadValueFixCondition are written; a condition of any
            // other type produces no element.
            foreach (var cond in _conditions)
            {
                var vfc = cond as ValueFixCondition;
                if (vfc != null)
                {
                    var tag = tagsElem.CreateNewElement("ValueEquals");
                    tag.SetAttributeText("Code", ((int)vfc.Tag).ToString());
                    tag.InnerText = vfc.Value;
                    continue;
                }
                var nhvfc = cond as NeverHadValueFixCondition;
                if (nhvfc != null)
                {
                    var tag = tagsElem.CreateNewElement("NeverHadValue");
                    tag.SetAttributeText("Code", ((int)nhvfc.Tag).ToString());
                    tag.InnerText = nhvfc.Value;
                    continue;
                }

            }
        }

        public override string ToString() => _conditions.PrintEnumerable("; ");

        /// <summary>
        /// Each condition is copied through its own Clone, so a NeverHadValueFixCondition in the
        /// copy has no order history.
        /// </summary>
        internal object Clone()
        {
            var ret = new FixConditionSet();
            foreach (var el in Conditions)
                ret.Conditions.Add((IFixCondition)el.Clone());
            ret.MatchOnSent = MatchOnSent;
            ret.MatchOnReceived = MatchOnReceived;
            return ret;
        }
	}
}
