using System;
using System.Text;
using LorraLin.Common.Utils;

namespace LorraLin.Fix
{
    /// <summary>
    /// FIX helpers shared by the library: the field separator and text encoding, conversions
    /// between coded FIX strings and enums, and the scheduler used for session timers.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Field separator of the FIX tag=value format.
        /// </summary>
        public const char SOH = '\x01';

        /// <summary>
        /// One byte per character (ISO-8859-1), so byte and character counts agree in BodyLength.
        /// </summary>
        public static readonly Encoding Encoding = Encoding.GetEncoding(28591);

        /// <summary>
        /// Runs reconnect and logon-timeout timers of the FIX clients.
        /// </summary>
        public static readonly Scheduler Scheduler = new Scheduler();

        /// <summary>
        /// Name and number, e.g. "Side(54)".
        /// </summary>
        public static string PrintDescAndValue<T>(this T value) where T : struct, IConvertible
        {
            return value + "(" + value.ToInt64(null) + ")";
        }

        public static string PrintDateTimeWithMiliseconds(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>
        /// "FIX.4.4" gives Fix44, "FIXT.1.1" FixT11; anything else Undefined.
        /// </summary>
        public static FixVersion FixVersionConverter(string beginString)
        {
            switch (beginString)
            {
                case "FIX.4.0": return FixVersion.Fix40;
                case "FIX.4.1": return FixVersion.Fix41;
                case "FIX.4.2": return FixVersion.Fix42;
                case "FIX.4.3": return FixVersion.Fix43;
                case "FIX.4.4": return FixVersion.Fix44;
                case "FIX.5.0": return FixVersion.Fix50;
                case "FIXT.1.1": return FixVersion.FixT11;
                default: return FixVersion.Undefined;
            }
        }

        public static T ToEnum<T>(int? value, T unknownValue) where T : struct
        {
            return value.HasValue ? (T)Enum.ToObject(typeof(T), value.Value) : unknownValue;
        }

        /// <summary>
        /// 'Y' is true, 'N' false, anything else null.
        /// </summary>
        public static bool? CharToBoolConverter(char c)
        {
            return c == 'Y' ? true : c == 'N' ? (bool?)false : null;
        }

        public static bool? StringToBoolConverter(string s)
        {
            return s != null && s.Length == 1 ? CharToBoolConverter(s[0]) : null;
        }

        /// <summary>
        /// SecurityType (167) text by enum name, ignoring case ("CS" is Cs); "?" is Wildcard and
        /// anything unknown Unknown.
        /// </summary>
        public static SecurityType ToSecurityType(string value)
        {
            if (value == "?") return SecurityType.Wildcard;
            SecurityType type;
            return Enum.TryParse(value, true, out type) ? type : SecurityType.Unknown;
        }

        public static string ToSecurityTypeString(SecurityType value)
        {
            switch (value)
            {
                case SecurityType.Unknown: return null;
                case SecurityType.Wildcard: return "?";
                default: return value.ToString().ToUpperInvariant();
            }
        }

        /// <summary>
        /// SecurityExchange (207) or ExDestination (100) text by any Exchange name, ignoring case
        /// ("XBSP" is Bovespa); null or unknown text is Unknown.
        /// </summary>
        public static Exchange ToSecurirtyExchange(string value)
        {
            Exchange exchange;
            return value != null && Enum.TryParse(value, true, out exchange) ? exchange : Exchange.Unknown;
        }

        /// <summary>
        /// Bovespa is "XBSP" and BM&amp;F "XBMF"; Unknown gives null, so the field is left out.
        /// </summary>
        public static string ToSecurityExchangeString(this Exchange value)
        {
            switch (value)
            {
                case Exchange.Unknown: return null;
                case Exchange.Bovespa: return "XBSP";
                case Exchange.Bmf: return "XBMF";
                case Exchange.B3: return "B3";
                default: return value.ToString();
            }
        }
    }
}
