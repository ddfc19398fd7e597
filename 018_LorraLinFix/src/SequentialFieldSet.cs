/*
 * Combines two stores into one field set: an externally assigned IFieldSet for tags it explicitly
 * contains, and a list of tag/value pairs kept in insertion order in which a tag may appear more
 * than once. Reads ask the sorted set first and only then scan the list, taking the first matching
 * pair. Writes go to the sorted set when it explicitly contains the tag, and otherwise are
 * appended to the list. The sorted set must be assigned, through a constructor or SortedFields,
 * before almost any member is used, because reads, writes, cloning and enumeration all call it
 * without a null check. Typed getters parse the stored value's original string with the invariant
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using LorraLin.Common.Utils;
using LorraLin.Common.Containers;

namespace LorraLin.Fix
{
    public class SequentialFieldSet : IFieldSet, IWriteableFieldSet
    {
        /// <summary>
        /// Stays null after the parameterless constructor, so until it is assigned, every member
        /// that calls into it throws NullReferenceException.
        /// </summary>
        private IFieldSet _sortedFields = null;//It is upto the message factory to set this. We need to set it after the message has been constructed
        /// <summary>
        /// Holds fields the sorted set does not explicitly contain, in the order they were written;
        /// SetData appends without looking for an existing entry, so duplicates of a tag are kept.
        /// </summary>
        private List<KeyValuePair<FieldTag, IData>> _seqFields = new List<KeyValuePair<FieldTag, IData>>();

        public SequentialFieldSet(){}

        /// <summary>
        /// Reuses the other instance's sorted set by reference rather than cloning it, so writes
        /// routed to the sorted set through either instance are seen by both.
        /// </summary>
        public SequentialFieldSet(SequentialFieldSet other) : this(other, other._sortedFields) { }
        
        public SequentialFieldSet(SequentialFieldSet other, IFieldSet sortedFields)
        {
            this._sortedFields = sortedFields;
            // A new list is built so that later adds and removes on one instance do not change the
            // other; the pairs are copied, but the IData objects they point to are the same
            // instances.
            var newSeqFields = new List<KeyValuePair<FieldTag, IData>>(other._seqFields.Count);
            newSeqFields.AddRange(other._seqFields);
            this._seqFields = newSeqFields;
        }

        public IFieldSet SortedFields
        {
            get { return _sortedFields; }
            set
            {
                _sortedFields = value;
            }
        }

        /// <summary>
        /// True only when the sorted set reports empty and the list has no entries.
        /// </summary>
        public bool IsEmpty { get { return SortedFields.IsEmpty && _seqFields.Count == 0;} }
        /// <summary>
        /// Duplicates in the list each count, so a sorted set with 3 base fields plus a list of
        /// tags A, B, A gives 6.
        /// </summary>
        public int NumBaseFields { get { return SortedFields.NumBaseFields + _seqFields.Count; } }

        /// <summary>
        /// The sorted set is checked first, so the linear list scan only runs for tags it does not
        /// report as set.
        /// </summary>
        public bool IsSet(FieldTag fieldTag)
        {
            if (SortedFields.IsSet(fieldTag))
                return true;

            foreach (var field in _seqFields)
                if (field.Key == fieldTag)
                    return true;

            return false;
        }

        public bool ExplicitlyContainsField(FieldTag fieldTag)
        {
            //strictly speaking we should check how it is in _seqFields first
            //but if the message factory is correctly setting the sorted fields
            //then it doesn't matter
            return _sortedFields.ExplicitlyContainsField(fieldTag) && IsSet(fieldTag);
        }

        /// <summary>
        /// A tag present in both stores yields the sorted set's value; within the list the earliest
        /// entry wins; null means neither store holds the tag.
        /// </summary>
        public IData GetData(FieldTag fieldTag)
        {
            IData ret = _sortedFields.GetData(fieldTag);
            if (ret != null)
                return ret;
            foreach (var fkv in _seqFields)
                if (fkv.Key == fieldTag)
                    return fkv.Value;

            return null;
        }

        public int? GetInt(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            // Null is returned only when the field is absent; text that is not an integer makes
            // int.Parse throw FormatException, and a value out of range throws OverflowException.
            return data == null ? (int?)null : int.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public int GetInt(FieldTag fieldTag, int defaultValue)
        {
            IData data = GetData(fieldTag);
            return data == null ? defaultValue : int.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public int GetIntOrMinValue(FieldTag fieldTag)
        {
            // int.MinValue marks absence, so a stored value that is itself int.MinValue cannot be
            // told apart from a missing field.
            return GetInt(fieldTag, int.MinValue);
        }

        public long GetLongOrMinValue(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            // Same pattern as the int version, with long.MinValue marking absence and long.Parse
            // throwing on text that is not a valid long.
            return data == null ? long.MinValue : long.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public T GetIntEnum<T>(FieldTag fieldTag, T unknownValue) where T : struct
        {
            throw new NotImplementedException();
        }

        public int? GetCodedInt(FieldTag fieldTag)
        {
            // Goes through GetString, so absence gives null, and a present value is decoded by
            // CodedIntData.FromCoded.
            string str = GetString(fieldTag);
            return str == null ? (int?)null : CodedIntData.FromCoded(str);
        }

        public T GetCodedIntEnum<T>(FieldTag fieldTag, T unknownValue) where T : struct
        {
            // unknownValue is returned only when the field is absent; present data is converted
            // according to its DataType, and types not listed in the switch throw
            // FixFieldFormatException.
            IData data = GetData(fieldTag);
            if (data == null) return unknownValue;//field is not present

            DataType dataType = data.DataType;
            switch (dataType)
            {
                case DataType.Char:
                    {
                        char c = ((CharData)data).Value;
                        int i = CodedIntData.FromCoded(c);
                        // Enum.ToObject does not check that the decoded number is a defined member
                        // of T, so any decoded number becomes a T value.
                        return (T)Enum.ToObject(typeof(T), i);
                    }
                case DataType.CodedIntEnum:
                    // The cast succeeds only if the data was stored as CodedIntEnumData of the
                    // same T, for example by SetCodedIntEnum; otherwise it throws
                    // InvalidCastException.
                    return ((CodedIntEnumData<T>)data).EnumValue;
                case DataType.String:
                    {
                        string s = ((StringData)data).Value;
                        int i = CodedIntData.FromCoded(s);
                        return (T)Enum.ToObject(typeof(T), i);
                    }
                default:
                    throw new FixFieldFormatException("Can't convert");
            }

        }

        public IList<T> GetCodedIntEnumArray<T>(FieldTag fieldTag) where T : struct
        {
            return null;
        }

        public float? GetFloat(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            // float.Parse reads the text with the invariant culture, so "1.5" is read with '.' as
            // the decimal separator whatever the current culture is.
            return data == null ? (float?)null : float.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public double? GetDouble(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            return data == null ? (double?)null : double.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public double GetDouble(FieldTag fieldTag, double defaultValue)
        {
            IData data = GetData(fieldTag);
            return data == null ? defaultValue : double.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public double GetDoubleOrMinValue(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            // double.MinValue marks absence here, in the same way as the int and long variants.
            return data == null ? double.MinValue : double.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public string GetString(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            return data == null ? null : data.OriginalValueString;
        }

        public string GetString(int fieldTag)
        {
            return GetString((FieldTag)fieldTag);
        }

        public char? GetChar(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            // Returns the first character of the original text; an empty string makes the indexer
            // throw IndexOutOfRangeException.
            return data == null || data.OriginalValueString == null ? (char?)null : data.OriginalValueString[0];
        }

        public char GetChar(FieldTag fieldTag, char defaultValue)
        {
            IData data = GetData(fieldTag);
            // Unlike the nullable overload, this one does not check the original string for null
            // before indexing it.
            return data == null ? defaultValue : data.OriginalValueString[0];
        }

        public bool? GetBool(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            if (data == null || data.OriginalValueString == null) return null;
            // Matching is exact and case-sensitive, so "Y" gives true, "N" gives false, and
            // anything else, including "y", gives null.
            switch (data.OriginalValueString)
            {
                case "Y":
                    return true;
                case "N":
                    return false;
                default:
                    return null;
            }
        }

        public bool GetBool(FieldTag fieldTag, bool defaultValue)
        {
            IData data = GetData(fieldTag);
            // Same mapping as the nullable overload, but the caller's default replaces null for an
            // absent field and for unrecognised text.
            if (data == null || data.OriginalValueString == null) return defaultValue;
            switch (data.OriginalValueString)
            {
                case "Y":
                    return true;
                case "N":
                    return false;
                default:
                    return defaultValue;
            }
        }

        public DateTime GetTime(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            // DateTime.MinValue marks absence; present text goes straight to DateTime.Parse, which
            // throws FormatException if the text cannot be parsed.
            return data == null ? DateTime.MinValue : DateTime.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public DateTime GetDateTime(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            DateTime value;
            // The two exact formats differ only in whether milliseconds are present; with
            // AssumeUniversal and AdjustToUniversal the text is read as UTC and the result has
            // Kind Utc.
            if (data != null && DateTime.TryParseExact(data.OriginalValueString, new[] { "yyyyMMdd-HH:mm:ss", "yyyyMMdd-HH:mm:ss.fff" }, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out value))
                return value;
            // Text that matches neither exact format falls back to DateTime.Parse under the
            // invariant culture, which has no UTC flags and throws if the text cannot be parsed.
            return data == null ? DateTime.MinValue : DateTime.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public DateTime GetDate(FieldTag fieldTag)
        {
            IData data = GetData(fieldTag);
            DateTime value;
            // Only the eight-digit year-month-day layout is tried exactly, read as UTC midnight;
            // anything else takes the same DateTime.Parse fallback as GetDateTime.
            if (data != null && DateTime.TryParseExact(data.OriginalValueString, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out value))
                return value;
            return data == null ? DateTime.MinValue : DateTime.Parse(data.OriginalValueString, CultureInfo.InvariantCulture);
        }

        public int GetNumGroupItems(FieldTag groupTag) { /*Not applicable or supported */ return 0; }

        public byte[] GetByteArray(FieldTag fieldTag) { /*Not applicable or supported */ return null; }
        
        public IFieldSet GetGroupItem(FieldTag groupTag, int itemIndex) { /*Not applicable or supported */ return null; }
        
        public bool RemoveGroupItem(FieldTag groupTag, int itemIndex) { /*Not applicable or supported */ return false; }
        
        public void AddGroupItem(FieldTag groupTag, IFieldMapper mapper) { /*Not applicable or supported */ }
        
        public void AddGroup(IGroup group) { /*Not applicable or supported */ }
        
        public bool RemoveGroup(IGroup group) { /*Not applicable or supported */ return false; }
        
        public IGroup GetGroup(FieldTag groupTag) { /*Not applicable or supported */ return null; }
        
        public IFieldSet GetComplement(IFieldSet other) { /*Not applicable or supported */ return null; }

        FieldTag IFieldSet.HasAnyOtherFields(params FieldTag[] tags)
        {
            return FieldTag.BeginString;
        }

        FieldTag IFieldSet.HasAnyOtherFields(ICollection<FieldTag> tags)
        {
            return FieldTag.BeginString;
        }

        public void Clear() { /*Not applicable or supported */ }

        /// <summary>
        /// The parameterless Clone asks for field data to be cloned as well.
        /// </summary>
        public object Clone() { return this.Clone(cloneFieldData: true); }
        
        public object Clone(bool cloneFieldData)
        {
            // The sorted set is cloned through its own Clone(bool) and handed to the copy
            // constructor, so the clone does not share the sorted store; list entries are copied
            // as pairs, and their IData objects are not cloned whatever the flag says.
            IFieldSet fieldSetClone = (IFieldSet)_sortedFields.Clone(cloneFieldData);
            return new SequentialFieldSet(this, fieldSetClone);
        }

        public override string ToString()
        {
            var ssb = new SeparatorStringBuilder(", ", _seqFields.Count * 4);

            // Sorted fields are written first and list fields after them, which is the same order
            // GetEnumerator yields.
            foreach (var field in _sortedFields)
                ssb.AppendFormat("{0} = {1}", Util.PrintDescAndValue(field.Key), field.Value);
            
            foreach (var field in _seqFields)
                ssb.AppendFormat("{0} = {1}", Util.PrintDescAndValue(field.Key), field.Value);

            return ssb.ToString();
        }

        public string ToStringSuppressingFields(params FieldTag[] tags)
        {
            // The tags go into a HashSet so that each membership check in the loop is a hash
            // lookup rather than a scan of the array; only list entries are printed.
            var suppressList = new HashSet<FieldTag>(tags);
            var ssb = new SeparatorStringBuilder(", ");

            foreach (var field in _seqFields)
                if (suppressList.Contains(field.Key) == false)
                    ssb.AppendFormat("{0} = {1}", Util.PrintDescAndValue(field.Key), field.Value);

            return ssb.ToString();
        }

        public bool IsGroupTag(FieldTag tag) { return false; }
        
        public IFieldIndexMapper FieldIndexMapper { get { return null; } }
       
        public IFieldSet ParentFieldSet { get { return null; } }
        
        /// <summary>
        /// Returns the list itself, so only list fields appear here; enumerating the instance is
        /// what yields the sorted fields too.
        /// </summary>
        public IEnumerable<KeyValuePair<FieldTag, IData>> AllFields { get { return _seqFields; } }
        
        public IEnumerable<KeyValuePair<FieldTag, IData>> BaseFields { get { return _seqFields; } }
     
        public IEnumerable<KeyValuePair<FieldTag, IGroup>> Groups { get { return null; } }

        /// <summary>
        /// Removes only the first list entry with the tag and never touches the sorted set; a tag
        /// that was appended twice needs two calls to disappear.
        /// </summary>
        public bool Remove(FieldTag fieldTag)
        {
            for (int i = 0; i < _seqFields.Count; i++)
            {
                if (_seqFields[i].Key == fieldTag)
                {
                    _seqFields.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Because list writes append, a second SetData for a tag the sorted set does not
        /// explicitly contain adds another pair, and GetData still returns the earlier one.
        /// </summary>
        public void SetData(FieldTag fieldTag, IData data)
        {
            if (_sortedFields.ExplicitlyContainsField(fieldTag))
                _sortedFields.SetData(fieldTag, data);
            else
                _seqFields.Add(new KeyValuePair<FieldTag, IData>(fieldTag, data));
        }

        public void SetInt(FieldTag fieldTag, int value)
        {
            SetData(fieldTag, new IntData(value));
        }

        /// <summary>
        /// A null value removes the field from whichever store owns the tag, using the same
        /// explicit-containment test that SetData uses to route writes.
        /// </summary>
        public void SetInt(FieldTag fieldTag, int? value)
        {
            if (value.HasValue)
                SetData(fieldTag, new IntData(value.Value));
            else if (_sortedFields.ExplicitlyContainsField(fieldTag))
                _sortedFields.Remove(fieldTag);
            else
                Remove(fieldTag);
        }

        public void SetLong(FieldTag fieldTag, long value)
        {
            SetData(fieldTag, new LongData(value));
        }

        public void SetIntEnum<T>(FieldTag fieldTag, T value, T unknownValue) where T : struct
        {
            throw new NotImplementedException("");
        }

        public void SetCodedInt(FieldTag fieldTag, int value)
        {
            throw new NotImplementedException("");
        }

        public void SetCodedIntEnum<T>(FieldTag fieldTag, T value, T unknownValue) where T : struct
        {
            // Routes the write like SetData does, storing CodedIntEnumData of T so that
            // GetCodedIntEnum with the same T can read the enum back by casting.
            CodedIntEnumData<T> cwed = new CodedIntEnumData<T>(value);
            if (_sortedFields.ExplicitlyContainsField(fieldTag))
                _sortedFields.SetData(fieldTag, cwed);
            else
                _seqFields.Add(new KeyValuePair<FieldTag, IData>(fieldTag, cwed));
        }

        public void SetCodedIntEnumArray<T>(FieldTag fieldTag, IList<T> value) where T : struct
        {
            throw new NotImplementedException("");
        }

        public void SetFloat(FieldTag fieldTag, float value)
        {
            throw new NotImplementedException("");
        }

        public void SetDouble(FieldTag fieldTag, double value)
        {
            throw new NotImplementedException("");
        }

        public void SetDouble(FieldTag fieldTag, double? value)
        {
            throw new NotImplementedException("");
        }

        public void SetString(FieldTag fieldTag, string value)
        {
			SetData(fieldTag, new StringData(value));
        }

        public void SetChar(FieldTag fieldTag, char value)
        {
            throw new NotImplementedException("");
        }

        public void SetBool(FieldTag field, bool value)
        {
            throw new NotImplementedException("");
        }

        public void SetBool(FieldTag field, bool? value)
        {
            throw new NotImplementedException("");
        }

        public void SetByteArray(FieldTag field, byte[] value)
        {
            throw new NotImplementedException("");
        }

        public void SetTime(FieldTag fieldTag, DateTime value)
        {
            throw new NotImplementedException("");
        }
        
        public void SetDateTime(FieldTag fieldTag, DateTime value)
        {
			SetData(fieldTag, new DateTimeData(value));
        }
        
        public void SetDate(FieldTag fieldTag, DateTime value)
        {
            throw new NotImplementedException("");
        }

        public IEnumerator<KeyValuePair<FieldTag, IData>> GetEnumerator()
        {
            // Combines the sorted set's enumerator with the list's enumerator, so enumeration
            // covers both stores, unlike AllFields and BaseFields.
            return new CompositeEnumerator<KeyValuePair<FieldTag, IData>>(this._sortedFields.GetEnumerator(), this._seqFields.GetEnumerator());
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Walks the list from the start: an entry with the same tag is replaced in place;
        /// otherwise the pair goes before the first entry whose tag is not in afterTags, or at the
        /// end. For example, inserting 35 after tags 8, 9 and 35 into the list 8, 9, 49, 56 skips 8
        /// and 9 and inserts at index 2, giving 8, 9, 35, 49, 56.
        /// </summary>
        private void InsertFieldAfter(FieldTag tag, IData data, params FieldTag[] afterTags)
        {
            var list = _seqFields;
            int listCount = list.Count;
            if (listCount > 0)
            {
                for (int i = 0; i < listCount; i++)
                {
                    FieldTag tagI = list[i].Key;
                    if (tagI == tag)
                    {
                        list[i] = new KeyValuePair<FieldTag, IData>(tag, data);
                        return;
                    }

                    // The LINQ Contains scans the afterTags array linearly for each list entry
                    // that is checked.
                    if (afterTags.Contains(tagI) == false)
                    {
                        list.Insert(i, new KeyValuePair<FieldTag, IData>(tag, data));
                        return;
                    }
                }
            }
            // Reached when the list is empty or when every entry's tag is in afterTags, so the
            // pair goes at the end.
            list.Add(new KeyValuePair<FieldTag, IData>(tag, data));
        }
    }
}
