using System;
using System.Collections.Generic;
using LorraLin.Common.Utils;

namespace LorraLin.Fix.Text {
    /// <summary>
    /// Field encoding: each field as "tag=value" and SOH, values in FIX text form.
    /// </summary>
    public partial class FixEncoder {
        /// <summary>
        /// Encodes the fields from e's current one (from its first when e has not started) to the
        /// end, and returns the sum of all bytes in the builder, modulo 256 (the CheckSum of what
        /// is there so far). BodyLength and CheckSum held by the message are left out, as the
        /// encoder writes its own; preencoded data goes out as it is.
        /// </summary>
        private byte ToBytes(ArrayBuilder<byte> bytes, IEnumerator<KeyValuePair<FieldTag, IData>> e) {
            if (e.Current.Value == null && !e.MoveNext()) {
                return 0;
            }
            do {
                IData data = e.Current.Value;
                if (e.Current.Key == FieldTag.BodyLength || e.Current.Key == FieldTag.CheckSum) {
                    continue;
                }
                if (data is PreencodedBytesData preencoded) {
                    Append(bytes, preencoded.Data);
                    continue;
                }
                Append(bytes, (int)e.Current.Key);
                Append(bytes, '=');
                switch (data.DataType) {
                    case DataType.Bool:
                        Append(bytes, (bool)data.ValueObject ? 'Y' : 'N');
                        break;
                    case DataType.Float:
                        Append(bytes, (double)data.ValueObject);
                        break;
                    case DataType.Time:
                        Append(bytes, ((DateTime)data.ValueObject).ToString(_useMilisecondsInTime ? "HH:mm:ss.fff" : "HH:mm:ss", _fp));
                        break;
                    case DataType.DateTime:
                        Append(bytes, ((DateTime)data.ValueObject).ToString(_useMilisecondsInDateTime ? "yyyyMMdd-HH:mm:ss.fff" : "yyyyMMdd-HH:mm:ss", _fp));
                        break;
                    case DataType.Date:
                        Append(bytes, ((DateTime)data.ValueObject).ToString("yyyyMMdd", _fp));
                        break;
                    case DataType.RawData:
                        Append(bytes, (byte[])data.ValueObject);
                        break;
                    default:
                        Append(bytes, data.OriginalValueString);
                        break;
                }
                Append(bytes, Util.SOH);
            } while (e.MoveNext());
            return Utils.CalcChecksum(bytes.Array, 0, bytes.Length);
        }
    }
}
