/*
 * Holds one tag and one enum-like value as a field set that always reports exactly one field. The
 * int, long, float, double and enum getters convert the stored value through Convert or
 * Enum.ToObject, whatever tag is passed in; only IsSet and ExplicitlyContainsField actually
 * compare the tag. Enumeration and the AllFields and BaseFields views each yield a single
 * tag/IntData pair, built fresh on every call. The writer interface is met by setters that discard
 * their input, so the contents stay as they were set in the constructor. The char, bool, date,
 * byte-array, group-editing, clone and clear members throw NotImplementedException, while
 * GetNumGroupItems and GetGroupItem report no groups.
 */
using LorraLin.Common.Containers;
using System;
using System.Collections.Generic;

namespace LorraLin.Fix
{
    /// <summary>
    /// T is unconstrained, but every conversion below goes through IConvertible or Enum.ToObject. A
    /// T that is not an integral or enum type makes those getters throw at call time rather than at
    /// construction.
    /// </summary>
    internal class IntEnumSingleItemFieldSet<T> : IFieldSet, IWriteableFieldSet, IEnumerable<KeyValuePair<FieldTag, IData>>, System.Collections.IEnumerable
    {
        /// <summary>
        /// Nothing is validated here. A null value passes silently and only fails later, when a
        /// getter, ToString or enumeration touches it.
        /// </summary>
        public IntEnumSingleItemFieldSet(FieldTag tag, T value)
        {
            _fieldTag = tag;
            _value = value;
        }
        /// <summary>
        /// Never empty, because the single field always counts as present, even when T holds a
        /// default value.
        /// </summary>
        public bool IsEmpty { get { return false; } }
        int IFieldSet.NumBaseFields { get { return 1; } }
        /// <summary>
        /// The only tag-sensitive query. For example, a set built for tag 35 answers true for 35
        /// and false for 49.
        /// </summary>
        public bool IsSet(FieldTag fieldTag) { return _fieldTag == fieldTag; }
        public bool ExplicitlyContainsField(FieldTag fieldTag) { return _fieldTag == fieldTag; }
        /// <summary>
        /// The tag is not checked, so GetData(49) on a set built for tag 35 still returns that
        /// set's value. Each call wraps the value in a new IntData.
        /// </summary>
        public IData GetData(FieldTag fieldTag) { return new IntData(Convert.ToInt32(_value)); }
        public int? GetInt(FieldTag fieldTag) { return Convert.ToInt32(_value); }
        /// <summary>
        /// defaultValue is never returned, because the stored value always counts as present. An
        /// enum member whose underlying value is above Int32.MaxValue makes Convert throw
        /// OverflowException.
        /// </summary>
        public int GetInt(FieldTag fieldTag, int defaultValue) { return Convert.ToInt32(_value); }
        public int GetIntOrMinValue(FieldTag fieldTag) { return Convert.ToInt32(_value); }
        public long GetLongOrMinValue(FieldTag fieldTag) { return Convert.ToInt64(_value); }
        /// <summary>
        /// The stored value's number is reinterpreted as a member of T2. For example, a T member
        /// with value 2 becomes whichever T2 member has value 2, or an unnamed T2 value 2 if T2 has
        /// none. unknownValue is not consulted.
        /// </summary>
        public T2 GetIntEnum<T2>(FieldTag fieldTag, T2 unknownValue) where T2 : struct { return (T2)Enum.ToObject(typeof(T2), _value); }
        public int? GetCodedInt(FieldTag fieldTag) { return Convert.ToInt32(_value); }
        public T2 GetCodedIntEnum<T2>(FieldTag fieldTag, T2 unknownValue) where T2 : struct { return (T2)Enum.ToObject(typeof(T2), _value); }
        public IList<T2> GetCodedIntEnumArray<T2>(FieldTag fieldTag) where T2 : struct { throw new NotImplementedException("IntEnumSingleItemFieldSet.GetCodedIntEnumArray is not implemented."); }
        /// <summary>
        /// The value is converted to double first and then narrowed to float, so integers above
        /// 2^24 may round.
        /// </summary>
        public float? GetFloat(FieldTag fieldTag) { return (float)Convert.ToDouble(_value); }
        public double? GetDouble(FieldTag fieldTag) { return Convert.ToDouble(_value); }
        public double GetDouble(FieldTag fieldTag, double defaultValue) { return Convert.ToDouble(_value); }
        public double GetDoubleOrMinValue(FieldTag fieldTag) { return Convert.ToDouble(_value); }
        /// <summary>
        /// For an enum this gives the member name, for example "Buy" rather than "1".
        /// GetString(int) below casts its argument and forwards here.
        /// </summary>
        public string GetString(FieldTag fieldTag) { return _value.ToString(); }
        public string GetString(int fieldTag) { return GetString((FieldTag)fieldTag); }
        public char? GetChar(FieldTag fieldTag) { throw new NotImplementedException("IntEnumSingleItemFieldSet.GetChar is not implemented."); }
        public char GetChar(FieldTag fieldTag, char defaultValue) { throw new NotImplementedException("IntEnumSingleItemFieldSet.GetChar is not implemented."); }
        public bool? GetBool(FieldTag fieldTag) { throw new NotImplementedException("IntEnumSingleItemFieldSet.GetBool is not implemented."); }
        public bool GetBool(FieldTag fieldTag, bool defaultValue) { throw new NotImplementedException("IntEnumSingleItemFieldSet.GetBool is not implemented."); }
        public DateTime GetTime(FieldTag fieldTag) { throw new NotImplementedException("IntEnumSingleItemFieldSet.GetTime is not implemented."); }
        public DateTime GetDateTime(FieldTag fieldTag) { throw new NotImplementedException("IntEnumSingleItemFieldSet.GetDateTime is not implemented."); }
        public DateTime GetDate(FieldTag fieldTag) { throw new NotImplementedException("IntEnumSingleItemFieldSet.GetDate is not implemented."); }
        /// <summary>
        /// Reports no repeating groups for any tag, which matches IsGroupTag returning false and
        /// Groups being empty.
        /// </summary>
        public int GetNumGroupItems(FieldTag groupTag) { return 0; }
        public byte[] GetByteArray(FieldTag fieldTag) { throw new NotImplementedException("ByteSingleItemFieldSet.GetByteArray is not implemented."); }
        public IFieldSet GetGroupItem(FieldTag groupTag, int itemIndex) { return null; }
        public bool RemoveGroupItem(FieldTag groupTag, int itemIndex) { throw new NotImplementedException("IntEnumSingleItemFieldSet.RemoveGroupItem is not implemented."); }
        public void AddGroupItem(FieldTag groupTag, IFieldMapper mapper) { throw new NotImplementedException("IntEnumSingleItemFieldSet.AddGroupItem is not implemented."); }
        public void AddGroup(IGroup group ) { throw new NotImplementedException("IntEnumSingleItemFieldSet.AddGroup is not implemented."); }
        public bool RemoveGroup(IGroup group ) { throw new NotImplementedException("IntEnumSingleItemFieldSet.RemoveGroup is not implemented."); }
        public IGroup GetGroup(FieldTag groupTag) { throw new NotImplementedException("IntEnumSingleItemFieldSet.GetGroup is not implemented."); }
        public IFieldSet GetComplement(IFieldSet other) { throw new NotImplementedException(GetType().Name + "IntEnumSingleItemFieldSet.GetComplement() is not implemented."); }
        FieldTag IFieldSet.HasAnyOtherFields(params FieldTag[] tags) { throw new NotImplementedException(GetType().Name + "IntEnumSingleItemFieldSet.HasAnyOtherFields() is not implemented."); }
        FieldTag IFieldSet.HasAnyOtherFields(ICollection<FieldTag> tags) { throw new NotImplementedException(GetType().Name + "IntEnumSingleItemFieldSet.HasAnyOtherFields() is not implemented."); }
        public void Clear() { throw new NotImplementedException(GetType().Name + ".Clear() is not implemented."); }
        public object Clone() { throw new NotImplementedException(GetType().Name + ".Clone() is not implemented."); }
        public object Clone(bool cloneFieldData) { throw new NotImplementedException(GetType().Name + ".Clone() is not implemented."); }
        public override string ToString() { return _value.ToString(); }
        public bool IsGroupTag(FieldTag tag) { return false; }
        /// <summary>
        /// A new mapper is built on every access from the one tag, so callers do not share an
        /// instance.
        /// </summary>
        public IFieldIndexMapper FieldIndexMapper { get { return new FieldIndexMapper(false, (int)_fieldTag, null, new[] { new[] { (int)_fieldTag }}); } }
        public IFieldSet ParentFieldSet { get { return null; } }
        
        /// <summary>
        /// AllFields and BaseFields hold the same single pair, in line with NumBaseFields being 1.
        /// </summary>
        public IEnumerable<KeyValuePair<FieldTag, IData>> AllFields { get { return SingleEnumerable.Create(new KeyValuePair<FieldTag, IData>(_fieldTag, new IntData(Convert.ToInt32(_value)))); } }
        public IEnumerable<KeyValuePair<FieldTag, IData>> BaseFields { get { return SingleEnumerable.Create(new KeyValuePair<FieldTag, IData>(_fieldTag, new IntData(Convert.ToInt32(_value)))); } }
        public IEnumerable<KeyValuePair<FieldTag, IGroup>> Groups { get { return new EmptyEnumerable<KeyValuePair<FieldTag, IGroup>>(); } }
        public string ToStringSuppressingFields(params FieldTag[] tags) { return ToString(); }

        /// <summary>
        /// The setters from here to SetDate accept and drop their arguments. Calling one does not
        /// change what the getters return.
        /// </summary>
        public void SetData(FieldTag fieldTag, IData data) { }
        public void SetInt(FieldTag fieldTag, int value) { }
        public void SetInt(FieldTag fieldTag, int? value) { }
        public void SetLong(FieldTag fieldTag, long value) { }
        public void SetIntEnum<T2>(FieldTag fieldTag, T2 value, T2 unknownValue) where T2 : struct { }
        public void SetCodedInt(FieldTag fieldTag, int value) { }
        public void SetCodedIntEnum<T2>(FieldTag fieldTag, T2 value, T2 unknownValue) where T2 : struct { }
        public void SetCodedIntEnumArray<T2>(FieldTag fieldTag, IList<T2> value) where T2 : struct { }
        public void SetFloat(FieldTag fieldTag, float value) { }
        public void SetDouble(FieldTag fieldTag, double value) { }
        public void SetDouble(FieldTag fieldTag, double? value) { }
        public void SetString(FieldTag fieldTag, string value) { }
        public void SetChar(FieldTag fieldTag, char value) { }
        public void SetBool(FieldTag field, bool value) { }
        public void SetBool(FieldTag field, bool? value) { }
        public void SetByteArray(FieldTag field, byte[] value) { }
        public void SetTime(FieldTag fieldTag, DateTime value) { }
        public void SetDateTime(FieldTag fieldTag, DateTime value) { }
        public void SetDate(FieldTag fieldTag, DateTime value) { }
        /// <summary>
        /// Reports that nothing was removed, and the field stays in place.
        /// </summary>
        public bool Remove(FieldTag fieldTag) { return false; }
        /// <summary>
        /// Both enumerator overloads yield the same single pair with a newly created IntData.
        /// Iterating twice therefore gives equal values in distinct instances.
        /// </summary>
        public IEnumerator<KeyValuePair<FieldTag, IData>> GetEnumerator() { return new SingleEnumerator<KeyValuePair<FieldTag, IData>>(new KeyValuePair<FieldTag, IData>(_fieldTag, new IntData(Convert.ToInt32(_value)))); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return new SingleEnumerator<KeyValuePair<FieldTag, IData>>(new KeyValuePair<FieldTag, IData>(_fieldTag, new IntData(Convert.ToInt32(_value)))); }

        /// <summary>
        /// Both fields are assigned only in the constructor. The setters never touch them.
        /// </summary>
        private FieldTag _fieldTag;
        private T _value;
    }
}
