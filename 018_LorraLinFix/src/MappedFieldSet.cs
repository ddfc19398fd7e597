using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Fix
{
    /// <summary>
    /// Represents a set of message fields.
    /// </summary>
    public class MappedFieldSet<FIELD_DICT, GROUP_DICT> : IFieldSet, IWriteableFieldSet, IEnumerable<KeyValuePair<FieldTag, IData>>
        where FIELD_DICT : IDictionary<int, IData>, new()
        where GROUP_DICT : IDictionary<FieldTag, IGroup>, new()
    {
        /// <summary>
        /// Field values are keyed by the index that _fieldIndexMapper gives for a tag, not by the
        /// tag itself. Every read and write must go through the same mapper, or a value written
        /// under one index will not be found under another.
        /// </summary>
        protected FIELD_DICT _fields;
        /// <summary>
        /// Groups are keyed by their group count tag. That same tag also holds an ordinary int
        /// field with the item count, and RemoveGroupItem keeps the two in step.
        /// </summary>
        protected GROUP_DICT _groups;
        protected IFieldIndexMapper _fieldIndexMapper;

        #region IFieldSet related (omitting AddGroupItem())

        /// <summary>
        /// Clone copies this reference as it is, so a clone points to the same parent as the
        /// original. Groups added or cloned into this set get this set as their parent.
        /// </summary>
        protected IFieldSet _parentFieldSet;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fieldMapper">An object implementing the IFieldIndexMapper interface.</param>
        public MappedFieldSet(IFieldIndexMapper fieldMapper)
        {
            // _fields and _groups stay null here. A derived class or the Fields/GroupsDict setters
            // must assign them before any getter or setter is used.
            _fieldIndexMapper = fieldMapper;
        }

        public FIELD_DICT Fields { get { return _fields; } set { _fields = value; } }
        public GROUP_DICT GroupsDict { get { return _groups; } set { _groups = value; } }
        public IFieldIndexMapper FieldIndexMapper { get { return _fieldIndexMapper; } }

        /// <summary>
        /// A vessel for the IFieldSet instance to which this instance belongs (to form a hierarchy/tree)
        /// </summary>
        public IFieldSet ParentFieldSet { get { return _parentFieldSet; } set { _parentFieldSet = value; } }

        /// <summary>
        /// Returns true if the FieldSet contains no fields
        /// </summary>
        public bool IsEmpty { get { return !this.AllFields.GetEnumerator().MoveNext(); } }
        #endregion

        #region for client app use

        /// <summary>
        /// Returns the field number of fields in the simple field dictionary
        /// </summary>
        public int NumBaseFields { get { return _fields.Count; } }

        /// <summary>
        /// DateTime field getter.
        /// This method will work on any IData field that has a DateTime, Date or Time value without
        /// losing precision/resolution of the underlying value. Other fields are parsed from their original string value.
        /// </summary>
        /// <param name="fieldTag">The DateTime field to get.</param>
        /// <returns>The field value, or DateTime.MinValue if the field isn't set or can't be parsed.</returns>
        public DateTime GetDateTime(FieldTag fieldTag)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return DateTime.MinValue;

            DateTimeData dtd = dataValue as DateTimeData;
            if (dtd != null) return dtd.Value;

            DateData dd = dataValue as DateData;
            if (dd != null) return dd.Value;

            TimeData td = dataValue as TimeData;
            if (td != null) return td.Value;

            DateTime result;
            // The length decides whether milliseconds are expected. A 17-character value such as
            // 20040502-10:15:33 uses the seconds-only format, and anything 21 characters or longer
            // needs the ".fff" part. A string of 18 to 20 characters, or one longer than 21,
            // matches neither format and yields MinValue.
            string format = (dataValue.OriginalValueString.Length < 21) ? "yyyyMMdd-HH:mm:ss" : "yyyyMMdd-HH:mm:ss.fff";
            // The text is read as UTC and kept in UTC, so the result's Kind is Utc and its clock
            // time is not shifted into local time.
            if (DateTime.TryParseExact(dataValue.OriginalValueString, format, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out result))
                return result;

            return DateTime.MinValue;
            
        }

        /// <summary>
        /// Sets the value of the field as a DateTime data.
        /// For other fields, use just SetData
        /// </summary>
        public void SetDateTime(FieldTag fieldTag, DateTime value)
        {
            _fields[this.MapToFieldIndex(fieldTag)] = new DateTimeData(value);
        }

        /// <summary>
        /// Returns the value of the underlying field as a DateTime field.
        /// Date fields are always in UTC timezone.
        /// This method will work on any IData field that has a Date value, or a DateTime value
        /// without a time part.
        /// </summary>
        /// <param name="fieldTag">The Date field to get.</param>
        /// <returns>The field value, or DateTime.MinValue if the field isn't set.</returns>
        /// <exception cref="System.ApplicationException">Thrown if the underlying field value is of 
        /// the wrong data type.</exception>
        public DateTime GetDate(FieldTag fieldTag)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return DateTime.MinValue;

            DateData dd = dataValue as DateData;
            if (dd != null) return dd.Value;

            DateTimeData dtd = dataValue as DateTimeData;
            // A DateTime is accepted as a Date only when its time of day is exactly midnight, down
            // to the tick. Any other time throws instead of being cut off without notice.
            if (dtd != null) 
                if (dtd.Value.TimeOfDay.Ticks == 0L) 
                    return dtd.Value;
                else throw new ApplicationException("Can't convert DateTime field to Date as it contains a time part: " + dtd.OriginalValueString);

            // Unlike GetDateTime, this never falls back to parsing the string. Any other data type
            // throws, including a string field.
            throw new ApplicationException(String.Format("Can't convert a '{0}' field to Date automatically. Value: '{1}'", dataValue.GetType().FullName, dataValue.OriginalValueString));
        }

        /// <summary>
        /// Sets the value of the field as a Date data.
        /// Date fields are always in UTC timezone.
        /// </summary>
        /// <param name="fieldTag">The Date field to set.</param>
        /// <param name="value">The value to set.</param>
        public void SetDate(FieldTag fieldTag, DateTime value)
        {
            _fields[this.MapToFieldIndex(fieldTag)] = new DateData(value);
        }

        /// <summary>
        /// Returns the value of the underlying field as a Time (time of day) field.
        /// Time fields are always in UTC timezone.
        /// This method will work on any IData field that has a Time or DateTime value.
        /// </summary>
        /// <param name="fieldTag">The Time field to get.</param>
        /// <returns>The field value, or DateTime.MinValue if the field isn't set.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown if the underlying field value is of 
        /// the wrong data type.</exception>
        public DateTime GetTime(FieldTag fieldTag)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return DateTime.MinValue;

            TimeData td = dataValue as TimeData;
            if (td != null) return td.Value;

            DateTimeData dtd = dataValue as DateTimeData;
            // A full DateTime is returned as it is, date part included. Callers that want only the
            // time of day must take TimeOfDay themselves.
            if (dtd != null) return dtd.Value;

            throw new InvalidOperationException(String.Format("Unable to cast field '{0}' to a Time value. Existing value is '{1}' with type {2}",
                fieldTag, dataValue.ToString(), dataValue.GetType().Name));
        }

        /// <summary>
        /// Sets the value of the field as a Time of day data. Time fields are always in UTC timezone.
        /// </summary>
        /// <param name="fieldTag">The Time field to set.</param>
        /// <param name="value">The value to set.</param>
        public void SetTime(FieldTag fieldTag, DateTime value)
        {
            _fields[this.MapToFieldIndex(fieldTag)] = new TimeData(value);
        }

        /// <summary>
        /// Returns a repeating group item count.
        /// </summary>
        /// <param name="groupIndex"></param>
        /// <returns>Number of group items the group contains.</returns>
        public int GetNumGroupItems(FieldTag groupIndex)
        {
            // A group count field that is not set reads as zero items.
            int? res = this.GetInt(groupIndex);
            if (res == null)
                return 0;
            else
                return (int)res;
        }

        /// <summary>
        /// Return the field set for the specified repeating group item.
        /// </summary>
        /// <param name="groupTag">Group index like NoPartyIDs</param>
        /// <param name="itemIndex">Zero based item index</param>
        /// <returns>The field set for the specified repeating group item.</returns>
        public IFieldSet GetGroupItem(FieldTag groupTag, int itemIndex)
        {
            IGroup gi = null;
            if (!_groups.TryGetValue(groupTag, out gi))
                return null;

            // itemIndex is not range-checked here. What happens when it is out of range depends on
            // IGroup.GetGroupItem.
            return gi.GetGroupItem(itemIndex).FieldSet;
        }

        /// <summary>
        /// Remove the specified repeating group item.
        /// </summary>
        /// <param name="groupTag">Group index like NoPartyIDs</param>
        /// <param name="itemIndex">Zero based item index</param>
        /// <returns>true if the repeated group was found and removed</returns>
        public bool RemoveGroupItem(FieldTag groupTag, int itemIndex)
        {
            IGroup gi = null;
            if (!_groups.TryGetValue(groupTag, out gi))
                return false;

            // The count field is rewritten from the number of loaded items even when the removal
            // failed. This keeps the group's count tag equal to the items actually held.
            bool res = gi.RemoveGroupItem(itemIndex);
            SetInt(groupTag, gi.NumLoadedGroupItems);

            return res;
        }

        /// <summary>
        /// Add repeating group.
        /// Repeated groups only need to be added once, the number of items is automatically being handled
        /// </summary>
        public void AddGroup(IGroup group)
        {
            FieldTag fti = group.GroupCountTag;
            // A second group with the same count tag replaces the first. The first group's
            // ParentFieldSet is left unchanged.
            _groups[fti] = group;
            group.ParentFieldSet = this;
        }

        public bool RemoveGroup(IGroup group)
        {
            IGroup x;
            if (_groups.TryGetValue(group.GroupCountTag, out x))
            {
                // The entry is removed by tag, so a different group stored under the same tag is
                // removed as well. In that case only a warning is logged.
                if (x != group)
                    Log.Warning("Removing a different group in RepeatingGroup " + Util.PrintDescAndValue(group.GroupCountTag));

                return _groups.Remove(group.GroupCountTag);
            }

            return false;

        }

        /// <summary>
        /// Returns the field item list for the specified repeating group.
        /// </summary>
        /// <param name="groupTag">Field tag for NumGroupItems field</param>
        public IGroup GetGroup(FieldTag groupTag)
        {
            IGroup gi = null;
            if (_groups.TryGetValue(groupTag, out gi))
                return gi;
            return null;
        }

        /// <summary>
        /// Add a new repeated group item to the specified repeated group.
        /// </summary>
        /// <param name="groupIndex">Field tag for NumGroupItems field</param>
        /// <param name="mapper">The repeated group item.</param>
        public void AddGroupItem(FieldTag groupIndex, IFieldMapper mapper)
        {
            IGroup gi;
            // The group must already be registered through AddGroup. Adding an item never creates
            // the group.
            if (!_groups.TryGetValue(groupIndex, out gi))
                throw new InvalidOperationException("The IGroup for (" + groupIndex.ToString() + ") was not found.");

            gi.Add(mapper);
        }

        /// <summary>
        /// Returns a value indicating whether the FieldSet contains a non-default value for the specified field.
        /// </summary>
        /// <param name="fieldTag">Tag of the field to test for.</param>
        /// <returns>true if the specified field is non-default.</returns>
        public bool IsSet(FieldTag fieldTag)
        {
            // TryFromField returns -1 for tags the mapper does not know, so unknown tags read as
            // not set instead of throwing. The typed getters call FromField, which may not be as
            // lenient.
            int index = _fieldIndexMapper.TryFromField(fieldTag);
            if (index == -1)
                return false;
            return _fields.ContainsKey(index);
        }

        /// <summary>
        /// Gets a value indicating if the fieldTag was explicitly given a value.
        /// It return true event if you explicitly set the value to null.
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        public bool ExplicitlyContainsField(FieldTag fieldTag)
        {
            // This asks only the mapper, not _fields. It depends on the tag being mapped, not on a
            // value being stored.
            return _fieldIndexMapper.ExplicitlyContainsField(fieldTag);
        }

        /// <summary>
        /// Gets a single FIX field from the MF. Use if it is e.g. desired to copy the original value of a field instead of re-converting from string
        /// </summary>
        public IData GetData(FieldTag fieldTag)
        {
            IData result;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out result))
                return null;

            return result;
        }

        /// <summary>
        /// Add a single FIX field to the MF. Use for copying fields or if you have constructed a field directly type IData
        /// </summary>
        public void SetData(FieldTag fieldTag, IData data)
        {
            _fields[this.MapToFieldIndex(fieldTag)] = data;
        }

        /// <summary>
        /// Get the integer value of a simple field, e.g. OrdQty. 
        /// Converted from string if necessary.
        /// </summary>
        /// <param name="fieldTag">Tag of the field to get.</param>
        /// <returns>The integer value of the specified field, or null if the field isn't set.</returns>
        public int? GetInt(FieldTag fieldTag)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return null;

            return DataConversion.ToInt(fieldTag, dataValue);
        }

        public int GetInt(FieldTag fieldTag, int defaultValue)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return defaultValue;

            // The fast path skips conversion when the stored value is already an int. Anything
            // that does not convert gives defaultValue instead of throwing.
            if (dataValue.DataType == DataType.Int)
                return ((IntData)dataValue).Value;
            else
            {
                int? v = DataConversion.ToInt(fieldTag, dataValue);
                if (v.HasValue)
                    return v.Value;

                return defaultValue;
            }
        }

        public int GetIntOrMinValue(FieldTag fieldTag)
        {
            IData data;
            // A missing field returns Int32.MinValue. That value cannot be told apart from a field
            // that really holds Int32.MinValue.
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out data))
                return Int32.MinValue;

            switch (data.DataType)
            {
                case DataType.Int:
                    return ((IntData)data).Value;
                case DataType.Long:
                    // This cast truncates without a check. For example, a long of 4294967297 (2^32
                    // + 1) becomes 1.
                    return (int)((LongData)data).Value;
                case DataType.String:
                    int i;
                    if (int.TryParse(((IStringData)data).Value, out i))
                        return i;
                    else 
                        break;
                case DataType.Float:
                    // The float is truncated toward zero, so 2.9 gives 2 and -2.9 gives -2.
                    return (int)((FloatData)data).Value;
            }
            // An unparsable string falls through to this exception, as does any data type not
            // listed in the switch.
            throw new FixFieldFormatException(string.Format("Can't convert FixField ({0} - {1}) to Int32. Field data: '{2}'",
                Util.PrintDescAndValue(fieldTag), data.DataType, data));
        }

        public long GetLongOrMinValue(FieldTag fieldTag)
        {
            IData data;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out data))
                return Int32.MinValue;

            switch (data.DataType)
            {
                case DataType.Int:
                    return ((IntData)data).Value;
                case DataType.Long:
                    return ((LongData)data).Value;
                case DataType.String:
                    long l;
                    if (long.TryParse(((StringData)data).Value, out l))
                        return l;
                    else
                        break;
                case DataType.Float:
                    return (long)((FloatData)data).Value;
            }
            throw new FixFieldFormatException(string.Format("Can't convert FixField ({0} - {1}) to Long. Field data: '{2}'",
                Util.PrintDescAndValue(fieldTag), data.DataType, data));
        }

        /// <summary>
        /// Set the value of a simple field. 
        /// </summary>
        /// <param name="fieldTag">Tag of the field to set.</param>
        /// <param name="value">The integer value to set the field to.</param>
        public void SetInt(FieldTag fieldTag, int value)
        {            
            _fields[this.MapToFieldIndex(fieldTag)] = new IntData(value);
        }

        public void SetInt(FieldTag fieldTag, int? value)
        {
            if (value.HasValue)
                _fields[this.MapToFieldIndex(fieldTag)] = new IntData(value.Value);
            else                
                _fields.Remove(this.MapToFieldIndex(fieldTag));
        }

        public void SetLong(FieldTag fieldTag, long value)
        {
            _fields[this.MapToFieldIndex(fieldTag)] = new LongData(value);
        }

        /// <summary>
        /// Gets an enumeration typed Int field value.
        /// The value is returned as an EnumType.
        /// </summary>
        /// <param name="fieldTag">The field to get</param>
        /// <param name="unknownValue">Value to use if field doesn't exist</param>
        /// <returns>The field value</returns>
        public T GetIntEnum<T>(FieldTag fieldTag, T unknownValue) where T : struct
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return unknownValue;            
             
            IntEnumData<T> intEnumData = dataValue as IntEnumData<T>;
            if (intEnumData != null)
                return intEnumData.EnumValue;
                      
            IntData intData = dataValue as IntData;
            if (intData != null)
                return (T)Enum.ToObject(typeof(T), intData.Value);
           
            //If we, for some reason, get the value as a string, convert it ourselves:
            int intVal;
            // Any other data type is parsed from its original text. If that fails, default(T) is
            // returned, not unknownValue.
            if (int.TryParse(dataValue.OriginalValueString, out intVal))
                return (T)Enum.ToObject(typeof(T), intVal);

            return default(T);
        }        

        /// <summary>
        /// Sets an enumeration typed Int field value, or removes the field if the value equals unknownValue.
        /// </summary>
        public void SetIntEnum<T>(FieldTag fieldTag, T value, T unknownValue) where T : struct
        {
            // Storing unknownValue removes the field, so a later get returns unknownValue because
            // the field is absent.
            if (!value.Equals(unknownValue))            
                _fields[this.MapToFieldIndex(fieldTag)] = new IntEnumData<T>(value);
            else
                _fields.Remove(this.MapToFieldIndex(fieldTag));
        }

        /// <summary>
        /// Gets a field typed as a FIX coded int enum
        /// </summary>        
        public T GetCodedIntEnum<T>(FieldTag fieldTag, T unknownValue) where T : struct
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return unknownValue;

            switch (dataValue.DataType)
            {
                case DataType.Char: //To workaround for badly typed Enum fields
                    // Char and string values are decoded with CodedIntData.FromCoded before the
                    // enum cast.
                    return (T)Enum.ToObject(typeof(T), CodedIntData.FromCoded(((CharData)dataValue).Value));
                case DataType.CodedIntEnum:
                    // This cast assumes the stored CodedIntEnum data was made for the same T. Data
                    // for another enum type throws InvalidCastException.
                    return ((CodedIntEnumData<T>)dataValue).EnumValue;
                case DataType.String: //To workaround for badly typed Enum fields
                    int i = CodedIntData.FromCoded(((StringData)dataValue).Value);
                    return (T)Enum.ToObject(typeof(T), i);
                default:
                    throw NewFixFieldFormatException(fieldTag, dataValue, "FIX Coded Int Enum");
            }
        }

        /// <summary>
        /// Sets a field typed as a FIX coded int enum, or removes the field if the value equals unknownValue.
        /// </summary>
        /// <param name="fieldTag">The field to set.</param>
        /// <param name="value">The value to set.</param>
        public void SetCodedIntEnum<T>(FieldTag fieldTag, T value, T unknownValue) where T : struct
        {
            if (!value.Equals(unknownValue))            
                _fields[this.MapToFieldIndex(fieldTag)] = new CodedIntEnumData<T>(value);
            else
                _fields.Remove(this.MapToFieldIndex(fieldTag));           
        }

        /// <summary>
        /// Gets a field typed as a FIX CodedIntEnum Array (whole array)
        /// </summary>        
        public IList<T> GetCodedIntEnumArray<T>(FieldTag fieldTag) where T : struct
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return null;
            // The value is cast with no type check. A field stored through another setter throws
            // InvalidCastException.
            return ((CodedIntEnumArrayData<T>)dataValue).EnumValue;         
        }

        /// <summary>
        /// Sets a field typed as a FIX CodedIntEnum Array (by whole array)
        /// </summary>        
        public void SetCodedIntEnumArray<T>(FieldTag fieldTag, IList<T> value) where T : struct
        {
            if (value != null)
                _fields[this.MapToFieldIndex(fieldTag)] = new CodedIntEnumArrayData<T>(value);
            else
                _fields.Remove(this.MapToFieldIndex(fieldTag)); 
        }

        /// <summary>
        /// Gets a field typed as a FIX float. This has hard-coded knowlege of the underlying
        /// data type and is meant as a faster replacement for GetDouble() for locked fields instances
        /// that represent float values.
        /// </summary>        
        public float? GetFloat(FieldTag fieldTag)
        {
            // This only works when the field holds NumericData<float>. Other stored types throw
            // InvalidCastException instead of being converted.
            return GetNullableValue<float>(fieldTag);
        }

        /// <summary>
        /// Sets a field typed as a FIX float. This has hard-coded knowlege of the underlying
        /// data type and is meant as a faster replacement for SetDouble() for locked fields instances
        /// that represent float values.
        /// </summary>        
        public void SetFloat(FieldTag fieldTag, float value)
        {
            _fields[this.MapToFieldIndex(fieldTag)] = new FloatData(value);
        }

        /// <summary>
        /// Gets a Double (Float64) value from the specified MappedFieldSet. 
        /// Converted from string if necessary.
        /// </summary>
        /// <param name="fieldTag">The fieldTag to retrieve</param>
        public double? GetDouble(FieldTag fieldTag)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return null;

            switch (dataValue.DataType)
            {
                case DataType.Int:
                    // Long data is not handled here and ends in the format exception below.
                    return (double)((IntData)dataValue).Value;
                case DataType.Float:
                    return ((FloatData)dataValue).Value;
                case DataType.String:
                    double d;
                    // InvariantCulture makes the decimal separator always '.', whatever the thread
                    // culture is.
                    if (double.TryParse(((StringData)dataValue).Value, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out d))
                        return d;
                    else
                        break;
            }
            throw new FixFieldFormatException(string.Format("Can't convert FixField ({0} - {1}) to Float64. " +
                "Field data: '{2}'", fieldTag, dataValue.DataType, dataValue));
        }

        /// <summary>
        /// Gets a Double (Float64) value from the specified MappedFieldSet. 
        /// Converted from string if necessary.
        /// </summary>
        /// <param name="fieldTag">The fieldTag to retrieve</param>
        /// <param name="defaultValue">Value to use if the field hasn't been set</param>
        public double GetDouble(FieldTag fieldTag, double defaultValue)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return defaultValue;

            switch (dataValue.DataType)
            {
                case DataType.Int:
                    return ((IntData)dataValue).Value;
                case DataType.Float:
                    return ((FloatData)dataValue).Value;
                case DataType.String:
                    double d;
                    if (double.TryParse(((StringData)dataValue).Value, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out d))
                        return d;
                    else
                        break;
            }
            throw new FixFieldFormatException(string.Format("Can't convert FixField ({0} - {1}) to Float64. " +
                "Field data: '{2}'", fieldTag, dataValue.DataType, dataValue));
        }

        public double GetDoubleOrMinValue(FieldTag fieldTag)
        {
            IData dataValue;
            // A missing field returns Double.MinValue, the most negative double, not zero.
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return Double.MinValue;

            switch (dataValue.DataType)
            {
                case DataType.Float:
                    return ((FloatData)dataValue).Value;
                case DataType.Int:
                    return ((IntData)dataValue).Value;
                case DataType.String:
                    double d;
                    if (double.TryParse(((StringData)dataValue).Value, NumberStyles.Float,
                        CultureInfo.InvariantCulture, out d))
                        return d;
                    else
                        break;
            }
            throw new FixFieldFormatException(string.Format("Can't convert FixField ({0} - {1}) to Float64. " +
                "Field data: '{2}'", fieldTag, dataValue.DataType, dataValue));
        }

        /// <summary>
        /// Sets a Double (Float64) value to the specified MappedFieldSet. 
        /// </summary>
        /// <param name="fieldTag">The fieldTag index to set</param>
        /// <param name="value">The value to set.</param>
        public void SetDouble(FieldTag fieldTag, double value)
        {
            // FloatData is used for both float and double values. The float-typed GetFloat reads
            // through NumericData<float>, so a value written here may not be readable through
            // GetFloat.
            _fields[this.MapToFieldIndex(fieldTag)] = new FloatData(value);
        }

        /// <summary>
        /// Sets a Double (Float64) value to the specified MappedFieldSet if the value is not null 
        /// or removes the field if the value is null.
        /// </summary>
        /// <param name="fieldTag">The fieldTag index to set</param>
        /// <param name="value">The value to set.</param>
        public void SetDouble(FieldTag fieldTag, double? value)
        {
            if (value == null)
            {
                Remove(fieldTag);
                return;
            }
            int index = this.MapToFieldIndex(fieldTag);
            _fields[index] = new FloatData(value.Value);
        }

        /// <summary>
        /// Gets a string value from the specified MappedFieldSet. 
        /// </summary>
        /// <param name="fieldTag">The fieldTag to retrieve</param>
        public string GetString(FieldTag fieldTag)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return null;

            if (dataValue.DataType == DataType.String)
                return ((IStringData)dataValue).Value;

            // Non-string data is returned as its original wire text, not reformatted.
            return dataValue.OriginalValueString;
        }

        public string GetString(int fieldTag)
        {
            return GetString((FieldTag)fieldTag);
        }

        /// <summary>
        /// Sets a string value to the specified MappedFieldSet. 
        /// </summary>
        public void SetString(FieldTag fieldTag, string value)
        {
            if (value == null)
            {
                _fields.Remove(this.MapToFieldIndex(fieldTag));
                return;
            }
            _fields[this.MapToFieldIndex(fieldTag)] = new StringData(value);
        }

        /// <summary>
        /// Gets a char value from the specified MappedFieldSet. 
        /// </summary>
        /// <param name="fieldTag">The fieldTag to retrieve</param>
        public char? GetChar(FieldTag fieldTag)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return null;

            switch (dataValue.DataType)
            {
                case DataType.Char:
                    // A string of exactly one character is also accepted as a char. Longer or
                    // empty strings throw.
                    return ((NumericData<Char>)dataValue).Value;
                case DataType.String:
                    StringData sd = (StringData)dataValue;
                    if (sd.Value.Length == 1)
                        return sd.Value[0];
                    break;
                default:
                    string val = dataValue.OriginalValueString;
                    if (val.Length == 1)
                        return val[0];
                    break;
            }
            throw new FixFieldFormatException(string.Format("Can't convert FixField ({0} - {1}) to char. " +
                "Field data: '{2}'", fieldTag, dataValue.DataType, dataValue));
        }

        /// <summary>
        /// Gets a char value from the specified MappedFieldSet. 
        /// </summary>
        /// <param name="fieldTag">The fieldTag to retrieve</param>
        /// <param name="defaultValue">Value to use if the field hasn't been set</param>
        public char GetChar(FieldTag fieldTag, Char defaultValue)
        {
            char? v = GetChar(fieldTag);
            if (v.HasValue)
                return v.Value;

            return defaultValue;
        }
       
        /// <summary>
        /// Sets a char value to the specified MappedFieldSet. 
        /// </summary>
        /// <param name="fieldTag">The fieldTag index to set</param>
        /// <param name="value">The value to set.</param>
        public void SetChar(FieldTag fieldTag, char value)
        {
            int index = this.MapToFieldIndex(fieldTag);
            // A mapper result of int.MinValue is treated as "no slot" here. In that case the write
            // is skipped without notice, and no other setter does this check.
            if (index != int.MinValue)
                _fields[index] = new CharData(value);
        }

        /// <summary>
        /// Gets a bool value from the specified MappedFieldSet. 
        /// Converted from char or string if necessary.
        /// </summary>
        /// <param name="fieldTag">The fieldTag to retrieve</param>
        public bool? GetBool(FieldTag fieldTag)
        {
            IData dataValue = GetData(fieldTag);
            if (dataValue != null)
                switch (dataValue.DataType)
                {
                    case DataType.Bool:
                        return ((BoolData)dataValue).Value;
                    case DataType.Char:
                        {
                            char c = ((CharData)dataValue).Value;
                            // In this overload, a char or string that does not convert throws. The
                            // overload with a default value is more lenient.
                            bool? b = Util.CharToBoolConverter(c);
                            if (b == null)
                                throw new InvalidCastException(string.Format("Can't convert char '{0}' to bool in field {1}", c, Util.PrintDescAndValue(fieldTag)));
                            return b;
                        }
                    case DataType.String: //To workaround for old versions of Art (Indirect interception) badly typed strings
                        {
                            string s = ((StringData)dataValue).Value;
                            bool? b = Util.StringToBoolConverter(s);
                            if (b == null)
                                throw new InvalidCastException(string.Format("Can't convert string '{0}' to bool in field {1}", s, Util.PrintDescAndValue(fieldTag)));
                            return b;
                        }

                }
            // Only reached for data types other than Bool, Char and String. They fall back to
            // one-character text, which throws if the text is longer.
            char? v = GetChar(fieldTag);
            if (v == null)
                return null;
            // all chars are interpreted as True except n|N (this means that invalid chars are also interpreted as True)
            return !((Char)v == 'N' || (Char)v == 'n');
        }

        /// <summary>
        /// Gets a bool value from the specified MappedFieldSet. 
        /// Converted from char or string if necessary.
        /// </summary>
        /// <param name="fieldTag">The fieldTag to retrieve</param>
        /// <param name="defaultValue">Value to return if the field hasn't been set</param>
        public bool GetBool(FieldTag fieldTag, bool defaultValue)
        {
            IData dataValue = GetData(fieldTag);
            if (dataValue != null)
                switch (dataValue.DataType)
                {
                    case DataType.Bool:
                        return ((BoolData)dataValue).Value;
                    case DataType.Char:
                        {
                            char c = ((CharData)dataValue).Value;
                            // Every char except 'N' or 'n' reads as true, with no validation. An
                            // empty string reads as true as well.
                            return !(c == 'N' || c == 'n');
                        }
                    case DataType.String: //To workaround for old versions of Art (Indirect interception) badly typed strings
                        {
                            string s = ((StringData)dataValue).Value;
                            return !(s == "N" || s == "n");
                        }
                }
            char? v = GetChar(fieldTag);
            if (v == null)
                return defaultValue;
            // all chars are interpreted as True except n|N (this means that invalid chars are also interpreted as True)
            return !((Char)v == 'N' || (Char)v == 'n');
        }

        public void SetBool(FieldTag fieldTag, bool value)
        {
            // Bools are stored as 'Y'/'N' chars, the FIX boolean wire form, not as BoolData.
            SetChar(fieldTag, value ? 'Y' : 'N');
        }

        public void SetBool(FieldTag fieldTag, bool? value)
        {
            if (value != null)
            {
                SetBool(fieldTag, (bool)value);
            }
            else
                this.Remove(fieldTag);            
        }

        /// <summary>
        /// Gets a field typed as a FIX coded int. This has hard-coded knowlege of the underlying
        /// data type and is meant as a faster replacement for GetInt() for locked fields instances
        /// that represent coded int values such as LocalMsgSeqNum.
        /// </summary>        
        public int? GetCodedInt(FieldTag fieldTag)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return null;

            CodedIntData cid = dataValue as CodedIntData;
            // Other data types are decoded from their original wire text.
            if (cid != null) return cid.IntValue;
            else return CodedIntData.FromCoded(dataValue.OriginalValueString);
        }

        /// <summary>
        /// Sets a field typed as a FIX coded int. This has hard-coded knowlege of the underlying
        /// data type and is meant as a faster replacement for SetInt() for locked fields instances
        /// that represent coded int values such as LocalMsgSeqNum.
        /// </summary>        
        public void SetCodedInt(FieldTag fieldTag, int value)
        {
            _fields[this.MapToFieldIndex(fieldTag)] = new CodedIntData(value);
        }

        /// <summary>
        /// Gets a field containing a FIX data field as a byte array. This has hard-coded knowlege 
        /// of the underlying data type and is meant as a faster replacement for GetData() for locked fields 
        /// instances that represent FIX data fields.
        /// </summary>        
        public byte[] GetByteArray(FieldTag fieldTag)
        {
            IData dataValue;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out dataValue))
                return null;

            // The value is cast with no type check. A field not stored as ByteArrayData throws
            // InvalidCastException.
            return ((ByteArrayData)dataValue).Value;
        }

        /// <summary>
        /// Sets a field containing a FIX data field as a byte array, or removes the field if the value is null.
        /// </summary>        
        public void SetByteArray(FieldTag fieldTag, byte[] value)
        {
            if (value != null)
                _fields[this.MapToFieldIndex(fieldTag)] = new ByteArrayData(value);
            else
                _fields.Remove(this.MapToFieldIndex(fieldTag));
        }

        /// <summary>
        /// Removes a field.
        /// </summary>
        /// <param name="fieldTag">Tag of the field to remove.</param>
        /// <returns>True if the field was removed, false if the FieldSet didn't contain
        /// a value for the specified field.</returns>
        public bool Remove(FieldTag fieldTag)
        {
            return _fields.Remove(this.MapToFieldIndex(fieldTag));
        }
       

        #endregion

        #region Enumeration of fields
        /// <summary>
        /// Returns an enumerator for iterating the fields and any repeating groups of this FieldSet
        /// </summary>
        public IEnumerator<KeyValuePair<FieldTag, IData>> GetEnumerator()
        {
            return new FieldSetEnumerator<FIELD_DICT, GROUP_DICT>(this);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        #region ToString()
        /// <summary>
        /// Returns a string representation of the field set, listing the FIX fields like in the FIX protocol spec.
        /// Ex: 8=FIX.4.2 9=92 35=D 1=TST1 34=10 49=SENDER 52=20040502-10:15:33 56=TARGET 11=114941546787 21=3 38=10000
        /// 40=1 54=1 55=IBM 59=3 10=159 
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            IEnumerator<KeyValuePair<FieldTag, IData>> en = this.GetEnumerator();
            while (en.MoveNext())
            {
                FieldTag tag = en.Current.Key;
                IData val = en.Current.Value;
                string text;
                // The Text field is quoted because free text can contain spaces or '=' that would
                // make the output ambiguous.
                if (tag == FieldTag.Text)
                    text = string.Format("\"{0}\"", val);
                else
                    text = val.ToString();

                sb.Append(tag.ToString() + "=" + text + "  ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns a string representation of the field set, listing the FIX fields like in the FIX protocol spec.
        /// Fields present in the list are suppressed in the representation.
        /// Ex: 8=FIX.4.2 9=92 35=D 1=TST1 34=10 49=SENDER 52=20040502-10:15:33 56=TARGET 11=114941546787 21=3 38=10000
        /// 40=1 54=1 55=IBM 59=3 10=159 
        /// </summary>
        public string ToStringSuppressingFields(params FieldTag[] tags)
        {
            StringBuilder sb = new StringBuilder();
            IEnumerator<KeyValuePair<FieldTag, IData>> en = this.GetEnumerator();

            // The caller's array is sorted in place, since the binary search below needs sorted
            // input.
            Array.Sort(tags);

            while (en.MoveNext())
            {
                FieldTag tag = en.Current.Key;
                if (BinarySearch.FindFirstEqual(tags, (int)tag, 0, tags.Length, ConvTagToInt) == -1)
                {
                    IData val = en.Current.Value;
                    string text;
                    if (tag == FieldTag.Text)
                        text = string.Format("\"{0}\"", val);
                    else
                        text = val.ToString();

                    sb.Append(tag.ToString() + "=" + text + "  ");
                }
            }
            return sb.ToString();
        }

      
        #endregion

        #region Cloning

        /// <summary>
        ///  Creates a deep copy of a field set.
        /// </summary>
        /// <param name="cloneFieldData">Specifies if field data objects should be cloned</param>
        /// <returns>A FieldList containing whose value is a copy of this instance.</returns>
        public virtual object Clone(bool cloneFieldData)
        {
            MappedFieldSet<FIELD_DICT,GROUP_DICT> result = new MappedFieldSet<FIELD_DICT,GROUP_DICT>(this._fieldIndexMapper);
            result._parentFieldSet = this._parentFieldSet;
            result._fields = new FIELD_DICT();
            result._groups = new GROUP_DICT();

            // The new set gets fresh dictionaries of the same types before anything is copied.
            using (IEnumerator<KeyValuePair<int, IData>> en = this._fields.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<int, IData> kv = en.Current;
                    IData fd = kv.Value;
                    if (cloneFieldData)
                        fd = (IData)fd.Clone();
                    result._fields.Add(kv.Key, fd);
                }
            }

            using (IEnumerator<KeyValuePair<FieldTag, IGroup>> en = this._groups.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    KeyValuePair<FieldTag, IGroup> kv = en.Current;
                    // With cloneFieldData false, groups are cloned with Tags only. The field data
                    // objects are then shared with the original.
                    IGroup mfg = (IGroup)kv.Value.Clone(cloneFieldData ? GroupCloneOptions.Data : GroupCloneOptions.Tags);
                    result._groups.Add(kv.Key, mfg);
                    // Each cloned group is re-parented to the clone, so changes through the group
                    // never reach the original set.
                    mfg.ParentFieldSet = result;
                }
            }
            return result;
        }

        /// <summary>
        ///  Creates a deep copy of a field set.
        /// </summary>
        /// <returns>A FieldList containing whose value is a copy of this instance.</returns>
        public virtual object Clone()
        {
            return Clone(true);
        }

        #endregion




        /// <summary>
        /// Indicates wether a group contains a specific GroupCountTag
        /// </summary>
        /// <remarks>
        /// The intended use of this method is primarily for MessageContainers
        /// where it's useful to be able to see whether a correct group was
        /// present in the transaction.
        /// </remarks>
        /// <param name="tag">The GroupCountTag</param>
        /// <returns></returns>
        public bool IsGroupTag(FieldTag tag)
        {
            return _groups.ContainsKey(tag);
        }

        /// <summary>
        /// Returns the data present in this but not in b. All fields in b must match those in this ;
        /// if they don't, then the item isn't part of the complement. This can be used on FieldSets of different struct types
        /// Note that if there is more info in a, it is simply ignored. If the info
        /// in b is modified, and b is a subfieldset of a, the field appears to be missing
        /// in the complement
        /// </summary>
        public IFieldSet GetComplement(IFieldSet b)
        {
            MappedFieldSet<FIELD_DICT, GROUP_DICT> nlc = new MappedFieldSet<FIELD_DICT, GROUP_DICT>(_fieldIndexMapper);
            nlc.Fields = new FIELD_DICT();
            nlc._groups = new GROUP_DICT();

            foreach (var pair in this.BaseFields)
            {
                IData o = b.GetData(pair.Key);
                // A field is kept when b lacks it or holds a different value. This relies on
                // IData.Equals comparing by value.
                if (o == null || !pair.Value.Equals(o))
                {
                    nlc.SetData(pair.Key, pair.Value);
                }
            }
            foreach (var pair in this.Groups)
            {
                bool orgNogsSet = false;
                IGroup thisGrp = pair.Value;
                IGroup bGrp = b.GetGroup(pair.Key);
                int thisGrpNumItems = thisGrp.NumLoadedGroupItems;

                // Items are matched by position. Any item beyond b's item count is copied whole.
                for (int i = 0; i < thisGrpNumItems; i++)
                {
                    IFieldMapper thisGrpItem = thisGrp.GetGroupItem(i);
                    IFieldMapper compl = null;
                    if (bGrp != null && i < bGrp.NumLoadedGroupItems)
                    {
                        IFieldMapper bGrpItem = bGrp.GetGroupItem(i);
                        compl = thisGrpItem.GetComplement(bGrpItem);
                    }
                    else
                    {
                        compl = (IFieldMapper)thisGrpItem.Clone();
                    }
                    if (compl != null && !compl.FieldSet.IsEmpty)
                    {
                        if (!orgNogsSet)
                        {
                            // The group is cloned with no items and added only when the first
                            // non-empty complement item appears. Groups with nothing differing
                            // never show up in the result.
                            IGroup newGrp = (IGroup)thisGrp.Clone(GroupCloneOptions.None);
                            nlc.AddGroup(newGrp);
                            orgNogsSet = true;
                        }
                        nlc.AddGroupItem(pair.Key, compl);
                    }
                }
            }

            return nlc;
        }

        public FieldTag HasAnyOtherFields(HashSet<FieldTag> tags)
        {
            // This checks groups too and returns the first tag not in the set. FieldTag.Unknown
            // means every field was listed.
            foreach (var pair in this.AllFields)
            {
                if (!tags.Contains(pair.Key))
                    return pair.Key;
            }

            return FieldTag.Unknown;

        }

        FieldTag IFieldSet.HasAnyOtherFields(params FieldTag[] tags)
        {
            HashSet<FieldTag> hs = new HashSet<FieldTag>(tags);
            return HasAnyOtherFields(hs);
        }

        FieldTag IFieldSet.HasAnyOtherFields(ICollection<FieldTag> tags)
        {
            // A HashSet is reused as it is, to avoid copying it. Its own comparer then applies.
            if (tags is HashSet<FieldTag>)
                return HasAnyOtherFields((HashSet<FieldTag>)tags);

            HashSet<FieldTag> hs = new HashSet<FieldTag>(tags);
            return HasAnyOtherFields(hs);
        }




        /// <summary>
        /// Clears the content from the MessageStruct. (for testcases)
        /// </summary>
        public void Clear()
        {
            _fields.Clear();
            _groups.Clear();
        }

        /// <summary>
        /// All fields, base and composite (eg. groups), enumeration interface
        /// </summary>
        public IEnumerable<KeyValuePair<FieldTag, IData>> AllFields
        {
            // The set enumerates itself, so base fields and group contents come out through
            // FieldSetEnumerator.
            get { return this; }
        }

        /// <summary>
        /// Base field enumeration interface
        /// </summary>
        public IEnumerable<KeyValuePair<FieldTag, IData>> BaseFields
        {
            get { return new BaseFieldSetEnumerator<FIELD_DICT, GROUP_DICT>(this); }
        }

        /// <summary>
        /// Group enumeration interface
        /// </summary>
        public IEnumerable<KeyValuePair<FieldTag, IGroup>> Groups
        {
            get { return _groups; }
        }

        #region Implementation details

        /// <summary>
        /// Map a logical field tag to a index in the internal field container dictionary
        /// </summary>
        private int MapToFieldIndex(FieldTag fieldTag)
        {
            return _fieldIndexMapper.FromField(fieldTag);
        }

        private IData GetValue(FieldTag fieldTag)
        {
            IData result;
            if (!_fields.TryGetValue(this.MapToFieldIndex(fieldTag), out result))
                return null;

            return result;

        }

        private T GetObjectValue<T>(FieldTag fieldTag) where T: class 
        {
            IData result;
            if (!_fields.TryGetValue(this.MapToFieldIndex(fieldTag), out result))
                return null;

            return ((NumericData<T>)result).Value;

        }

        private T? GetNullableValue<T>(FieldTag fieldTag) where T : struct
        {
            IData result;
            if (!_fields.TryGetValue(_fieldIndexMapper.FromField(fieldTag), out result))
                return null;

            return ((NumericData<T>)result).Value;
        }               

        private Exception NewFixFieldFormatException(FieldTag fieldTag, IData result, string targetTypeName)
        {
            return new FixFieldFormatException(string.Format("Can't convert FixField ({0} of type {1}) to {3}. Field data: '{2}'",
                    fieldTag, result.DataType, result, targetTypeName));
        }


        private int ConvTagToInt(FieldTag tag)
        {
            return (int)tag;
        }

        #endregion
    }

}
