/*
 * Adds three IData kinds: a byte-array value, a coded int that packs a number into one or more
 * characters, and lists of enum values shown through a coded int array base. CodedIntData keeps a
 * plain int and derives every text form from it through ToCoded, while FromCoded parses text back
 * into the int. CodedIntEnumData adds a typed enum view over the same int, and
 * CodedIntEnumArrayData keeps a list of enums that it converts to ints on demand.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LorraLin.Common.Utils;

namespace LorraLin.Fix
{
    public class ByteArrayData : NumericData<byte[]>
    {
        public ByteArrayData(byte[] value) : base(value) {}
        public override DataType DataType { get { return DataType.RawData; } }

        /// <summary>
        /// Decodes the bytes as ASCII for display; a null array prints "(null)".
        /// </summary>
        public override string ToString()
        {
            if (Value != null)
                return Encoding.ASCII.GetString(_value);
            return "(null)"; 
        }

        /// <summary>
        /// Copies the bytes into a new array so the clone does not share its buffer with this
        /// instance.
        /// </summary>
        public override object Clone()
        {
            byte[] clone = new byte[_value.Length];
            Array.Copy(_value, clone, clone.Length);
            return new ByteArrayData(clone);
        }
    }
     /// <summary> 
     /// Coded Int is used for fields that can only have up to 2 characters.
     /// Values 0..61 are coded as a single char: 0-9 => 0..9, A-Z => 10..35, a-z => 36..61.
     /// Values from 62 on are coded with upper case letters only (Base 26), offset by 62 and padded to 2 chars:
     /// e.g.    62=>'AA', 63=>'AB', ... 87=>'AZ', 88=>'BA'
     /// </summary>
    public class CodedIntData : IData
    {
        /// <summary>
        /// Digit alphabet for one-character codes, where a character's index is its value: '0' is
        /// 0, 'A' is 10 and 'a' is 36, up to 'z' at 61.
        /// </summary>
        public const string CODED_INT = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        /// <summary>
        /// Alphabet for values of 62 and up, which use only upper-case letters as base-26 digits.
        /// </summary>
        public const string CODED_INT2 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// Each Char_ constant is the value whose one-character code is the named character,
        /// matching its index in CODED_INT.
        /// </summary>
        public const byte Char_0 = 0;
        public const byte Char_1 = 1;
        public const byte Char_2 = 2;
        public const byte Char_3 = 3;
        public const byte Char_4 = 4;
        public const byte Char_5 = 5;
        public const byte Char_6 = 6;
        public const byte Char_7 = 7;
        public const byte Char_8 = 8;
        public const byte Char_9 = 9;
        public const byte Char_A = 10;
        public const byte Char_B = 11;
        public const byte Char_C = 12;
        public const byte Char_D = 13;
        public const byte Char_E = 14;
        public const byte Char_F = 15;
        public const byte Char_G = 16;
        public const byte Char_H = 17;
        public const byte Char_I = 18;
        public const byte Char_J = 19;
        public const byte Char_K = 20;
        public const byte Char_L = 21;
        public const byte Char_M = 22;
        public const byte Char_N = 23;
        public const byte Char_O = 24;
        public const byte Char_P = 25;
        public const byte Char_Q = 26;
        public const byte Char_R = 27;
        public const byte Char_S = 28;
        public const byte Char_T = 29;
        public const byte Char_U = 30;
        public const byte Char_V = 31;
        public const byte Char_W = 32;
        public const byte Char_X = 33;
        public const byte Char_Y = 34;
        public const byte Char_Z = 35;
        public const byte Char_a = 36;
        public const byte Char_b = 37;
        public const byte Char_c = 38;
        public const byte Char_d = 39;
        public const byte Char_e = 40;
        public const byte Char_f = 41;
        public const byte Char_g = 42;
        public const byte Char_h = 43;
        public const byte Char_i = 44;
        public const byte Char_j = 45;
        public const byte Char_k = 46;
        public const byte Char_l = 47;
        public const byte Char_m = 48;
        public const byte Char_n = 49;
        public const byte Char_o = 50;
        public const byte Char_p = 51;
        public const byte Char_q = 52;
        public const byte Char_r = 53;
        public const byte Char_s = 54;
        public const byte Char_t = 55;
        public const byte Char_u = 56;
        public const byte Char_v = 57;
        public const byte Char_w = 58;
        public const byte Char_x = 59;
        public const byte Char_y = 60;
        public const byte Char_z = 61;
        /// <summary>
        /// The number itself; every string form is computed from it on request.
        /// </summary>
        protected int _value;

        public CodedIntData(int value) { _value = value; }

        public int IntValue { get { return _value; } set { _value = value; } }
        public object ValueObject { get { return _value; } }
        public String OriginalValueString { get { return ToCoded(_value); } }

        #region Static Utilities
        /// <summary>
        /// Below 62 the value is a single CODED_INT character. Otherwise 62 is subtracted, the rest
        /// is written in base 26 with CODED_INT2, and the result is left-padded with 'A' to two
        /// characters. So 35 gives "Z", 63 becomes 1, which is "B" padded to "AB", and 88 becomes
        /// 26, giving quotient 1 and remainder 0, which is "BA". A negative value returns "-".
        /// </summary>
        public static string ToCoded(int value)
        {
            string res = null;
            int lenghForCount = 0;
            string charsUnit;
            if (value < CODED_INT.Length) {
                charsUnit = CODED_INT;
            } else {
                // Coding needs to start adding second char. 
                lenghForCount = 2;
                value -= CODED_INT.Length;
                charsUnit = CODED_INT2;
            }
            if ( value < 0 )
                return "-";
            while (value >= charsUnit.Length) {
                value = Math.DivRem(value, charsUnit.Length, out var rest);
                res = charsUnit[rest] + res;
            }
            res = charsUnit[value] + res;
            // Only the letters-only form is padded, since lenghForCount stays 0 below 62; from 738
            // up the code comes out as three or more letters.
            while (res.Length < lenghForCount) {
                res = charsUnit[0] + res;
            }
            return res;
        }

        /// <summary>
        /// Succeeds only when the code is one character; every value from 62 up has at least two,
        /// and ApplicationException is thrown.
        /// </summary>
        public static char ToCodedChar(int value)
        {
            var res = ToCoded(value);
            if (res.Length != 1) {
                throw new ApplicationException(string.Format("Conversion to char failed: Value '{0}' is not a single char", value));
            }
            return res[0];
        }

        public static int FromCoded(char value)
        {
            return FromCoded(value.ToString());
        }

        public static int FromCoded(string value)
        {
            return FromCoded(value, true);
        }

        /// <summary>
        /// A one-character string is read as a CODED_INT digit, and a longer one as base-26
        /// upper-case letters with 62 added back. For example, "BA" reads 'B' as 1, multiplies by
        /// 26 to get 26, adds 'A' as 0, and returns 26 + 62 = 88. An invalid character throws
        /// FormatException (ArgumentException for a lower-case letter), or returns int.MinValue
        /// when throwException is false.
        /// </summary>
        public static int FromCoded(string value, bool throwException)
        {
            int result = 0;
            int initialDigitValue, inc;
            string chars;
            if (value.Length == 1) {
                chars = CODED_INT;
                inc = 10; // add for Letters
                initialDigitValue = 0;
            }
            else {
                chars = CODED_INT2;
                inc = 0; // No Letters pre-decode
                initialDigitValue = CODED_INT.Length; // add back the values taken out by the two-char coding
            }
            
            for (int i = 0; i < value.Length; ++i) {
                // Shifts the running total one digit left in the chosen base before the next digit
                // is added.
                if (i > 0) 
                    result *= chars.Length;
                Char c = value[i];
                int digit;
                switch (c) {
                    case '0': case '1': case '2': case '3': 
                    case '4': case '5': case '6': case '7': 
                    case '8': case '9':
                        // Digits exist only in the one-character alphabet, so they are rejected in
                        // multi-character codes.
                        if (chars == CODED_INT2) {
                            if (throwException) {
                                throw new FormatException(string.Format("Invalid character '{0}' in Coded Int '{1}'", c, value));
                            } else {
                                return int.MinValue;
                            }
                        }
                        digit = value[i] - '0';
                        break;

                    case 'A': case 'B': case 'C': case 'D': case 'E': 
                    case 'F': case 'G': case 'H': case 'I': case 'J':
                    case 'K': case 'L': case 'M': case 'N': case 'O': 
                    case 'P': case 'Q': case 'R': case 'S': case 'T':
                    case 'U': case 'V': case 'W': case 'X': case 'Y': 
                    case 'Z':
                        // inc maps 'A' to 10 in the one-character alphabet and to 0 in the
                        // letters-only one.
                        digit = value[i] - 'A' + inc;
                        break;

                    case 'a': case 'b': case 'c': case 'd': case 'e':
                    case 'f': case 'g': case 'h': case 'i': case 'j':
                    case 'k': case 'l': case 'm': case 'n': case 'o':
                    case 'p': case 'q': case 'r': case 's': case 't':
                    case 'u': case 'v': case 'w': case 'x': case 'y': 
                    case 'z':
                        if (chars == CODED_INT2) {
                            if (throwException) {
                                throw new ArgumentException("Invalid character in Coded Int: " + c);
                            } else {
                                return int.MinValue;
                            }
                        }
                        // Lower-case letters follow the ten digits and the 26 upper-case letters,
                        // so 'a' is 36.
                        digit = value[i] - 'a' + 10 + 26;
                        break;
                    default:
                        // Any other character throws, or returns int.MinValue when throwException
                        // is false.
                        if (throwException) {
                            throw new FormatException(string.Format("Invalid character '{0}' in Coded Int '{1}'", c, value));
                        }
                        return int.MinValue;
                }
                result += digit;
            }
            return result + initialDigitValue;
        }
        #endregion Static Utilities
        /// <summary>
        /// Setting parses with FromCoded and throws on invalid text; reading re-encodes the stored
        /// int.
        /// </summary>
        public String CodedValue
        {
            get {
                return ToCoded(_value);
            }
            set {
                _value = FromCoded(value);
            }
        }
        public virtual DataType DataType { get { return DataType.CodedInt; } }
        public override string ToString()
        {
            return ToCoded(_value);
        }
        /// <summary>
        /// Accepts coded ints, numeric values compared by text, enums compared by integer, and any
        /// other object compared by its ToString. A null argument returns false.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other == null)
                return false;
            if ( other is CodedIntData o) {
                if (OriginalValueString == o.OriginalValueString)
                    return true;
                if (_value.Equals(o._value))
                    return true;
            }
            // Compares the other value's OriginalValueString with the code, so coded 10, whose
            // code is "A", matches only a value whose original text is "A".
            if ( other is NumericData nd ) {
                return OriginalValueString == nd.OriginalValueString;
            }
                
            // Enums compare by integer, not by code, so an enum member with value 10 equals coded
            // 10.
            if (other.GetType().IsEnum) {
                int otherIVal = Convert.ToInt32(other);

                return _value == otherIVal;
            }

            // The other object's ToString must equal the code, so the string "A" equals coded 10,
            // while a boxed int 10, whose text is "10", does not.
            return OriginalValueString == other.ToString();
        }

        /// <summary>
        /// Hashes the coded text, so values that are equal hash the same. This
        /// matters in hashed collections.
        /// </summary>
        public override int GetHashCode() { return OriginalValueString.GetHashCode(); }

        public virtual Object Clone()
        {
            return new CodedIntData( _value );
        }
    }
    /// <summary>
    /// Offers EnumValue as a typed view of the inherited int. ToString prints the enum name, while
    /// OriginalValueString and CodedValue still give the code.
    /// </summary>
    public class CodedIntEnumData<T> : CodedIntData
    {
        public CodedIntEnumData(int value) : base(value) { }
        public CodedIntEnumData(T value) : base(Convert.ToInt32(value)) { }
        public override DataType DataType { get { return DataType.CodedIntEnum; } }
        public T EnumValue
        {
            // Reading needs T to be an enum type, since Enum.ToObject is given typeof(T).
            get { return (T)Enum.ToObject(typeof(T), _value); }
            set { _value = Convert.ToInt32(value); }
        }
        public override string ToString()
        {
            return Enum.ToObject(typeof(T), _value).ToString();
        }
        public override object Clone()
        {
            return new CodedIntEnumData<T>( _value );
        }
    }

    /// <summary>
    /// Base for lists of coded ints. ToString lists the int values separated by spaces, as in "[1 2
    /// 10]", and shows "[&lt;empty&gt;]" for an empty list.
    /// </summary>
    public abstract class CodedIntArrayData : IData
    {
        public abstract DataType DataType { get; }
        public abstract IList<int> IntValue { get; }
        public abstract object ValueObject { get; }
        public abstract string OriginalValueString { get; }
        public abstract object Clone();

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            IList<int> contents = IntValue;
            if (contents.Count != 0) {
                for (int i = 0; i < contents.Count; ++i) {
                    if (i != 0) 
                        sb.Append(" ");
                    sb.Append(contents[i]);
                }
            } else {
                sb.Append("<empty>");
            }
            sb.Append("]");
            return sb.ToString();
        }
    }
    /// <summary>
    /// Stores the caller's list itself, so later changes to that list show here; IntValue builds a
    /// new List&lt;int&gt; on each call.
    /// </summary>
    public class CodedIntEnumArrayData<T> : CodedIntArrayData where T:struct
    {
        IList<T> _value;
        public CodedIntEnumArrayData(IList<T> value) { _value = value; }

        public override DataType DataType { get { return DataType.CodedIntEnumArray; } }
        public override object ValueObject { get { return _value; } }
        public override IList<int> IntValue
        {
            get {
                List<int> list = new List<int>(_value.Count);
                for (int i=0; i<_value.Count; ++i) {
                    list.Add(Convert.ToInt32(_value[i]));
                }
                return list;
            }
        }

        public IList<T> EnumValue
        {
            get { return _value; }
            set { _value = value; }
        }
        /// <summary>
        /// Replaces the base text with enum member names and no empty marker, so an empty list
        /// prints "[]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            IList<T> contents = EnumValue;
            for(int i = 0; i < contents.Count; ++i) {
                if (i != 0)
                    sb.Append(" ");
                sb.Append(contents[i]);
            }
            sb.Append("]");
            return sb.ToString();
        }

        public override string OriginalValueString { get { return Common.Print.PrintEnumerable(_value, " "); } }
        public override object Clone()
        {
            // Copies the list into a new List<T> so the clone can be changed without touching this
            // instance's list.
            return new CodedIntEnumArrayData<T>( new List<T>(_value) );
        }
    }
}
