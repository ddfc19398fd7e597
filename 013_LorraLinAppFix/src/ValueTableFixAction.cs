/*
 * Rewrites one FIX field by looking up its current value in a table of replacements. The table is
 * edited as a text parameter of the form "A>B; C>D", or loaded from and saved to XML Item
 * elements. The pseudo-value #blank# stands for an absent field on both sides: as a key it matches
 * a missing field, and as a replacement it removes the field. Run reports each rewrite through the
 * description in the run args.
 */
using System.Collections.Generic;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;

namespace LorraLin.App.Fix
{
    class ValueTableFixAction : FieldFixAction, IFixAction
    {
        private Dictionary<string, IData> _table;

        public ValueTableFixAction()
        {
            _table = new Dictionary<string, IData>();
        }

        /// <summary>
        /// The dictionary is copied so the tables can be edited separately, but the IData values in
        /// it are shared with the source.
        /// </summary>
        public ValueTableFixAction(ValueTableFixAction other) 
        {
            this.Tag = other.Tag;
            this._table = new Dictionary<string, IData>(other.Table);
        }

        public Dictionary<string, IData> Table { get => _table; set => _table = value; }
        public override int NumParameters => 1;

        /// <summary>
        /// The index is not checked; the whole table is always returned as "key&gt;value" pairs
        /// joined by "; ".
        /// </summary>
        public override object GetParameter(int index)
        {
            var sb = new SeparatorStringBuilder("; ");
            foreach (var keyval in _table)
            {
                sb.AppendFormat("{0}>{1}", keyval.Key, keyval.Value.ValueObject.ToString());
            }
            return sb.ToString();
        }

        public override string GetParameterDescription(int index)
        {
            if (index == 0)
                return "Value table. Values in format A>B; C>D. Use #blank# to repesent an absent value. Whitespace will be ignored.";
            return base.GetParameterDescription(index);
        }

        /// <summary>
        /// Any text without '&gt;' is ignored, the text is split at the first '&gt;' only, and
        /// later duplicate keys overwrite earlier ones. For example "1&gt;2; 3&gt;#blank#;
        /// x&gt;y&gt;z; junk" gives 1→2, 3→#blank# and x→"y&gt;z". A null value empties the table.
        /// </summary>
        public override void SetParameter(int index, object value)
        {
            if (index != 0)
            {
                Log.Warning($"Can't SetParameter for index #{index} on a Value table");
                return;
            }
            var pairs = (value != null ? value.ToString() : "").Split(';');
            _table.Clear();
            foreach (var pair in pairs)
            {
                var separator =  pair.IndexOf('>');
                if (separator != -1)
                {
                    var key = pair.Substring(0, separator).Trim();
                    var val = new StringData(pair.Substring(separator+1).Trim());
                    _table[key] = val;
                }
            }
        }

        /// <summary>
        /// Returns false without changing anything when the field value has no entry. An absent
        /// field is looked up as "#blank#", so an entry "#blank#&gt;5" adds the field with value 5.
        /// A replacement of "#blank#" removes the field instead of setting it.
        /// </summary>
        public override bool Run(IFixClient client, IFieldSet fs, FixActionRunArgs e)
        {
            var tagVal = fs.GetString(_tag);
            if (tagVal == null)
                tagVal = "#blank#";
            IData replacement;
            if (!_table.TryGetValue(tagVal, out replacement))
                return false;
            var replacementVal = replacement.OriginalValueString;
            e.Description = $"Table on {_tag.PrintDescAndValue()}: '{tagVal}' > '{replacementVal}'";
            if (replacementVal != "#blank#")
                ((IWriteableFieldSet)fs).SetData(_tag, replacement);
            else
                ((IWriteableFieldSet)fs).Remove(_tag);
            return true;
        }

        /// <summary>
        /// Entries are added on top of whatever the table already holds. Any element child of Table
        /// is read, whatever its name.
        /// </summary>
        public override void Load(FixClient client, System.Xml.XmlElement elem)
        {
            base.Load(client, elem);
            var tableElem = Xml.GetElement(elem, "Table");
            if (tableElem == null)
                return;
            foreach (System.Xml.XmlNode xn in tableElem.ChildNodes)
            {
                if (xn.NodeType != System.Xml.XmlNodeType.Element)
                    continue;
                var key = Xml.GetAttributeText(xn, "key");
                var val = Xml.GetAttributeText(xn, "value");
                if (key == null)
                {
                    Log.Error("Inconsistent ValueTable. Key not found.");
                    continue;
                }
                if (val == null)
                {
                    Log.Error("Inconsistent ValueTable. Value not found.");
                    continue;
                }
                // Keys and values are trimmed, as SetParameter also does, so that Run's exact
                // lookup is not broken by stray spaces.
                if (key.StartsWith(" ") || key.EndsWith(" "))
                {
                    Log.Warning("FIX - Trimming FIX Action table key '{0}' on client {1}.", key, client.Name);
                    key = key.Trim();
                }
                if (val.StartsWith(" ") || val.EndsWith(" "))
                {
                    Log.Warning("FIX - Trimming FIX Action table value '{0}' on client {1}.", val, client.Name);
                    val = val.Trim();
                }
                _table[key] = new StringData(val);
            }
        }

        public override void Save(System.Xml.XmlElement elem)
        {                     
            base.Save(elem);
            var tableElem = Xml.GetOrCreateElement(elem, "Table");
            // Old items are cleared first so entries deleted from the table do not survive in the
            // XML.
            tableElem.RemoveAll();
            foreach (var keyval in _table)
            {
                var item = Xml.CreateElement(tableElem, "Item");
                Xml.SetAttributeText(item, "key", keyval.Key);
                Xml.SetAttributeText(item, "value", keyval.Value.OriginalValueString);
            }
        }

        public override string ToString() 
        {
            return $"Value table for tag {_tag}: {GetParameter(0)}";
        }

        public override object Clone()
        {
            return new ValueTableFixAction(this);
        }
    }
}
