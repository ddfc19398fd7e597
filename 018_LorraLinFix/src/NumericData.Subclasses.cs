/*
 * Defines concrete field value types that wrap a single int, long, double, string, ASCII string,
 * char, bool or DateTime. Each reports its DataType and builds a new instance of its own class on
 * Clone. Several come as a sealed class over an open NonSealed class, and the open classes are the
 * ones further types build on: IntEnumData over IntDataNonSealed, and TimeData, DateTimeData and
 * DateData over DateTimeDataNonSealed. Storage in _value and the Value property come from the
 * generic NumericData<T> base; the overrides here change how values compare and print.
 */
using System;
using LorraLin.Common.Utils;

namespace LorraLin.Fix
{
    /// <summary>
    /// Declares the IData members as abstract, leaving every one of them to a subclass.
    /// </summary>
    public abstract class NumericData : IData
    {
        public abstract object ValueObject { get; }
        public abstract string OriginalValueString { get; }
        public abstract Object Clone();
        public abstract DataType DataType { get; }
    }

    /// <summary>
    /// Sealed form of IntDataNonSealed whose Clone override keeps the copy typed as IntData rather
    /// than the open base type.
    /// </summary>
    public sealed class IntData : IntDataNonSealed 
    {
        public IntData(int value) : base(value) {}

        public override Object Clone()
        {
            return new IntData(_value);
        }
    }

    public class IntDataNonSealed : NumericData<int>
    {
        public IntDataNonSealed(int value) : base(value) {}
        public override DataType DataType {get { return DataType.Int; } }
        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override Object Clone()
        {
            return new IntDataNonSealed( _value );
        }
    }

    public sealed class LongData : NumericData<long>
    {
        public LongData(long value) : base(value) {}
        public override DataType DataType { get { return DataType.Long; } }
        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override Object Clone()
        {
            return new LongData( _value );
        }
    }

    /// <summary>
    /// Keeps the value as an int in _value. EnumValue converts to T with Enum.ToObject on read and
    /// with Convert.ToInt32 on write, so reading it needs T to be an enum type.
    /// </summary>
    public sealed class IntEnumData<T> : IntDataNonSealed where T:struct
    {
        public IntEnumData(int value) : base(value) {}
        public IntEnumData(T value) : base(Convert.ToInt32(value)) {}
        public override DataType DataType { get {return DataType.IntEnum; }}
        public T EnumValue {
            get { return (T)Enum.ToObject(typeof(T), _value); }
            set { _value = Convert.ToInt32(value); }
        }

        /// <summary>
        /// Prints the name of the enum member for the stored int; an int with no matching member
        /// prints as the number.
        /// </summary>
        public override string ToString()
        {
            return EnumValue.ToString();
        }

        public override Object Clone()
        {
            return new IntEnumData<T>( _value );
        }
    }

    public sealed class FloatData : NumericData<double>
    {
        public FloatData(double value) : base(value) {}
        public override DataType DataType { get { return DataType.Float; } }
        public override bool Equals(object other)
        {
            // Matches within an absolute tolerance of 1e-10 against another FloatData, a boxed
            // double or a boxed int. For example, 0.1+0.2 equals 0.3 here even though the two
            // doubles differ in their last bit. Any other type, including a boxed long or float,
            // is unequal.
            if (other is FloatData objFloat) {
                if (Math.Abs(_value - objFloat._value) < 1e-10)
                    return true;
                return false;
            } else if (other is double o) {
                return Math.Abs(_value - o) < 1e-10;
            } else if (other is int o2) {
                return Math.Abs(_value - o2) < 1e-10;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override Object Clone()
        {
            return new FloatData( _value);
        }
    }

    /// <summary> 
    /// String field value. The string is kept as it is set; no character conversion is made.
    /// It is advised to use non-ascii characters only in Text FIX fields, and not other ASCII based fields.
    /// </summary>
    public sealed class StringData : StringDataNonSealed
    {
        public StringData(string value) : base(value) {}

        public override Object Clone()
        {
            return new StringData( _value );
        }
    }

    public class StringDataNonSealed : NumericData<string>, IStringData
    {
        public StringDataNonSealed(string value) : base(value) {}
        public override DataType DataType { get { return DataType.String; } }
        public override Object Clone()
        {
            return new StringDataNonSealed( _value );
        }
    }

    public sealed class StringEnumData : StringDataNonSealed
    {
        /// <summary>
        /// Optional display text per raw value. ToString shows the description when the stored
        /// string is a key and the raw string otherwise, so with {"1": "One"} a value "1" prints
        /// "One".
        /// </summary>
        private System.Collections.Generic.Dictionary<string,string> _valueDescriptions = new System.Collections.Generic.Dictionary<string, string>();
        public StringEnumData(string value) : base(value) {}
        public override DataType DataType { get { return DataType.String; } }
        public System.Collections.Generic.Dictionary<string,string> ValueDescriptions
        {
            get { return _valueDescriptions; }
            set { _valueDescriptions = value; }
        }
        public override Object Clone()
        {
            // The clone gets the same dictionary instance, not a copy, so descriptions added later
            // show up in both.
            return new StringEnumData( _value ) { ValueDescriptions = ValueDescriptions };
        }
        public override string ToString()
        {
            return _valueDescriptions.TryGetValue(_value, out var value) ? value : _value;
        }
    }

    /// <summary> Non-8BitClean variant of String, containing only 7 bit US-Ascii characters. Uses a compact native ASCII representation instead of C# default 16-bit Glyphs 
    /// This type guarantees no character conversion is needed. May need to be converted when UTF8 or UTF16 data is set.
    /// </summary>
    public sealed class AsciiStringData : AsciiStringDataNonSealed
    {
        public AsciiStringData(string value) : base(value) {}
        public AsciiStringData(AsciiString value) : base(value) {}
        public override DataType DataType { get { return DataType.String; } }

        public override Object Clone()
        {
            return new AsciiStringData( _value );
        }
    }

    public class AsciiStringDataNonSealed : NumericData<AsciiString>, IStringData
    {
        /// <summary>
        /// A plain string is converted with AsciiString.Parse before it is stored.
        /// </summary>
        public AsciiStringDataNonSealed(string value) : base(AsciiString.Parse(value)) {}
        public AsciiStringDataNonSealed(AsciiString value) : base(value) {}
        public override DataType DataType { get { return DataType.String; } }
        /// <summary>
        /// Explicit IStringData view that exposes the ASCII value as a .NET string, converting with
        /// ToString on read and with AsciiString.Parse on write.
        /// </summary>
        string IStringData.Value { 
            get { return Value.ToString(); } 
            set { Value = AsciiString.Parse(value); } 
        }
        public override Object Clone()
        {
            return new AsciiStringDataNonSealed( _value );
        }
    }

    public sealed class CharData : NumericData<char>
    {
        public CharData(char value) : base(value) {}
        public override DataType DataType { get { return DataType.Char; } }
        public override Object Clone()
        {
            return new CharData( _value );
        }
    }

    public sealed class BoolData : NumericData<bool>
    {
        public BoolData(bool value) : base(value) {}
        public override DataType DataType { get { return DataType.Bool; } }
        public override Object Clone()
        {
            return new BoolData( _value );
        }
    }

    public sealed class TimeData : DateTimeDataNonSealed
    {
        public TimeData() : base() {}
        public TimeData(DateTime value) : base(value) {}
        public override DataType DataType { get { return DataType.Time; } }
        /// <summary>
        /// Prints the time of day only, adding milliseconds just when they are non-zero, then the
        /// kind suffix. So 9:05:07.250 in UTC gives "9:05:07.250U", and 14:00:00 with unspecified
        /// kind gives "14:00:00".
        /// </summary>
        public override string ToString()
        {
            return Value.Millisecond != 0 
                    ? Value.ToString("H:mm:ss.fff")+GetDateTimeKindStr()
                    : Value.ToString("H:mm:ss")+GetDateTimeKindStr();
        }
        /// <summary>
        /// Compares hour, minute, second and millisecond only, so the date, the DateTimeKind and
        /// sub-millisecond ticks are ignored; the other object must be a TimeData.
        /// </summary>
        public override bool Equals(object other)
        {
            TimeData otherObj = other as TimeData;
            if (otherObj == null) return false; // it can be null if the type is different.
            var thisValueTime = _value;
            var otherValueTime = otherObj._value;
            return thisValueTime.Hour == otherValueTime.Hour
                    && thisValueTime.Minute == otherValueTime.Minute
                    && thisValueTime.Second == otherValueTime.Second
                    && thisValueTime.Millisecond == otherValueTime.Millisecond;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override Object Clone()
        {
            return new TimeData( _value );
        }
    }

    public sealed class DateTimeData : DateTimeDataNonSealed
    {
        /// <summary>
        /// Inherits DataType.DateTime, the formatting and the comparison from
        /// DateTimeDataNonSealed.
        /// </summary>
        public DateTimeData() {}
        public DateTimeData(DateTime value) : base(value) {}
        public override Object Clone()
        {
            return new DateTimeData( _value );
        }
    }

    public class DateTimeDataNonSealed : NumericData<DateTime>
    {
        public DateTimeDataNonSealed() {}
        public DateTimeDataNonSealed(DateTime value) : base(value) {}
        public override DataType DataType { get { return DataType.DateTime; } }
        /// <summary>
        /// Uses the "H:mm:ss d-MMM-yyyy" pattern, inserting ".fff" after the seconds only for
        /// non-zero milliseconds, and appends the kind suffix. The month abbreviation follows the
        /// current culture.
        /// </summary>
        public override string ToString()
        {
            return Value.Millisecond != 0 
                    ? Value.ToString("H:mm:ss.fff d-MMM-yyyy")+GetDateTimeKindStr()
                    : Value.ToString("H:mm:ss d-MMM-yyyy")+GetDateTimeKindStr();
        }

        public override bool Equals(object other)
        {
            // Only a DateTimeData counts as the other side, so a DateTimeDataNonSealed, TimeData
            // or DateData argument returns false.
            DateTimeData otherObj = other as DateTimeData;
            if (otherObj == null) return false; // it can be null if the type is different.
            var thisValueTime = _value;
            var otherValueTime = otherObj._value;
            // When the kinds differ, each non-UTC side is converted with ToUniversalTime, which
            // treats Unspecified as local, so a Local and a Utc value naming the same instant
            // compare equal. With matching kinds, the fields are compared as they stand.
            if (thisValueTime.Kind != otherValueTime.Kind) {
                if (thisValueTime.Kind != DateTimeKind.Utc)
                    thisValueTime = thisValueTime.ToUniversalTime();
                if (otherValueTime.Kind != DateTimeKind.Utc)
                    otherValueTime = otherValueTime.ToUniversalTime();
            }
            // Compares down to the millisecond, so values that differ only in sub-millisecond
            // ticks are equal.
            return thisValueTime.Year == otherValueTime.Year
                    && thisValueTime.Month == otherValueTime.Month
                    && thisValueTime.Day == otherValueTime.Day
                    && thisValueTime.Hour == otherValueTime.Hour
                    && thisValueTime.Minute == otherValueTime.Minute
                    && thisValueTime.Second == otherValueTime.Second
                    && thisValueTime.Millisecond == otherValueTime.Millisecond;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Suffix used by ToString: "L" for Local, "U" for Utc and nothing for Unspecified.
        /// </summary>
        protected string GetDateTimeKindStr()
        {
            switch (_value.Kind) {
                case System.DateTimeKind.Local:
                    return "L";
                case System.DateTimeKind.Utc:
                    return "U";
                case System.DateTimeKind.Unspecified:
                default:
                    return "";
            }
        }
        public override Object Clone()
        {
            return new DateTimeDataNonSealed( _value );
        }
    }

    public sealed class DateData : DateTimeDataNonSealed
    {
        /// <summary>
        /// Goes through the Value setter, so the midnight check also runs on construction.
        /// </summary>
        public DateData(DateTime value) { Value = value; }
        public override DataType DataType { get { return DataType.Date; } }
        public override DateTime Value { 
            get {  return _value; }
            set {
                // Rejects any value with a non-zero hour, minute or second by throwing
                // ArgumentException before anything is stored.
                if ( !(value.Hour == 0 && value.Minute == 0 && value.Second == 0) )
                    throw new ArgumentException("LocalMktDate does not accept local time. Ensure Hour, Minute and Second are 0.");
                _value = value; 
            }
        }
        public override string ToString()
        {
            // Prints only the date as yyyyMMdd digits, followed by the kind suffix.
            return Value.ToString("yyyyMMdd")+GetDateTimeKindStr();
        }
        public override bool Equals(object other)
        {
            // Accepts any DateTimeDataNonSealed, including another DateData.
            DateTimeDataNonSealed otherObj = other as DateTimeDataNonSealed;
            if (otherObj == null) return false; // it can be null if the type is different.
            // Compares year, month and day only; time of day and kind are ignored.
            return _value.Year == otherObj.Value.Year
                    && _value.Month == otherObj.Value.Month
                    && _value.Day == otherObj.Value.Day;
        }
        public override Object Clone()
        {
            return new DateData( _value );
        }
    }
}
