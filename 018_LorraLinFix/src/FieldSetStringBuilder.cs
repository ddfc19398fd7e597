/*
 * Renders field values as readable text by implementing IWriteableFieldSet on top of a
 * StringBuilder, so code that writes a field set, such as DecodeType, can produce a dump instead.
 * Every setter formats its value to a string and calls Append, which writes name=value followed by
 * InterFieldSeparator. Field names come from the Factory's GetFieldTagName when one is set, and
 * otherwise from the FieldTag enum name. ToString returns everything appended so far.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LorraLin.Logging;

namespace LorraLin.Fix
{
    public class FieldSetStringBuilder : IWriteableFieldSet
    {
        #region Constructor and properties

        private StringBuilder _sb = new StringBuilder();
		/// <summary>
		/// The separator is appended after every field, including the last, so a dump made with the
		/// default separator ends with a space.
		/// </summary>
		private string _interFieldSeparator = " ";
		private IFixFactory _factory;

		public string InterFieldSeparator
		{
			get { return _interFieldSeparator; }
			set { _interFieldSeparator = value; }
		}

		/// <summary>
		/// When null, field names fall back to FieldTag.ToString().
		/// </summary>
		public IFixFactory Factory
		{
			get { return _factory; }
			set { _factory = value; }
		}

		#endregion Constructor and properties



		#region IFieldSet members

        void IWriteableFieldSet.SetData(FieldTag fieldTag, IData data)
        {
            Append(fieldTag, data.ToString());
        }

        void IWriteableFieldSet.SetInt(FieldTag fieldTag, int value)
        {
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetInt(FieldTag fieldTag, Int32? value)
        {
            // A nullable int without a value formats as an empty string, giving "name=" with
            // nothing after it.
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetLong(FieldTag fieldTag, long value)
        {
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetByteArray(FieldTag fieldTag, byte[] value)
        {
            // Bytes are decoded as ASCII, so values above 127 become '?'.
            Append(fieldTag, System.Text.Encoding.ASCII.GetString(value));
        }

        void IWriteableFieldSet.SetIntEnum<T>(FieldTag fieldTag, T value, T unknownValue)
        {
            // Enum values are written by member name, or as a number when the value is not a named
            // member.
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetCodedInt(FieldTag fieldTag, int value)
        {
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetCodedIntEnum<T>(FieldTag fieldTag, T value, T unknownValue)
        {
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetCodedIntEnumArray<T>(FieldTag fieldTag, IList<T> value)
        {
            // Items are joined with single spaces, so two items A and B give "A B". An empty list
            // writes the name with an empty value.
            var builder = new StringBuilder();
            var count = value.Count;
            if (count > 0)
            {
                builder.Append(value[0].ToString());
                for (int i = 1; i < count; ++i)
                {
                    builder.Append(' ');
                    builder.Append(value[i].ToString());
                }
            }

            Append(fieldTag, builder.ToString());
        }

        void IWriteableFieldSet.SetFloat(FieldTag fieldTag, float value)
        {
            // Numbers are formatted with the current culture, so the decimal separator can vary
            // between machines.
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetDouble(FieldTag fieldTag, double value)
        {
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetDouble(FieldTag fieldTag, double? value)
        {
            if (value != null)
                Append(fieldTag, ((double)value).ToString());
            else
                Append(fieldTag, "");
        }

        void IWriteableFieldSet.SetString(FieldTag fieldTag, string value)
        {
            Append(fieldTag, value);
        }

        void IWriteableFieldSet.SetChar(FieldTag fieldTag, char value)
        {
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetBool(FieldTag fieldTag, bool value)
        {
            Append(fieldTag, value.ToString());
        }

        void IWriteableFieldSet.SetBool(FieldTag fieldTag, bool? value)
        {
            if (value != null)
                Append(fieldTag, ((bool)value).ToString());
            else
                Append(fieldTag, "");
        }

        void IWriteableFieldSet.SetTime(FieldTag fieldTag, DateTime value)
        {
            // Only the time of day is written, in TimeSpan's default form such as 13:45:10, with a
            // fraction when it is nonzero.
            Append(fieldTag, value.TimeOfDay.ToString());
        }

        void IWriteableFieldSet.SetDateTime(FieldTag fieldTag, DateTime value)
        {
            // Writes the date and time to milliseconds, whereas SetDate below writes only
            // yyyyMMdd.
            Append(fieldTag, value.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }

        void IWriteableFieldSet.SetDate(FieldTag fieldTag, DateTime value)
        {
            Append(fieldTag, value.ToString("yyyyMMdd"));
        }

        bool IWriteableFieldSet.Remove(FieldTag fieldTag)
        {
            // Text already appended cannot be taken back, so removal always reports false.
            return false;
        }

        #endregion

        #region Methods
        public void Append(FieldTag fieldTag, string value)
        {
            Append(GetFieldName(fieldTag), value);
        }

        public void Append(string fieldTagName, string value)
        {
            // Example: with no factory and a space separator, SetInt on MsgSeqNum with 5 appends
            // "MsgSeqNum=5 ".
            _sb.Append(fieldTagName + "=" + value + _interFieldSeparator);
        }

        public override string ToString()
        {
            return _sb.ToString();
        }

        private string GetFieldName(FieldTag tag)
        {
            var factory = _factory;
            if (factory != null)
            {
                return factory.GetFieldTagName(tag);
            }

            return tag.ToString();
        }

        #endregion Methods
    }
}
