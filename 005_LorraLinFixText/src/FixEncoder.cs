/*
 * Serializes a message into FIX wire bytes. ToBytes writes BeginString, taken from the message or
 * from the configured BeginString, and then an empty "9=" field. It encodes the remaining fields
 * through the enumerator overload, which returns their checksum contribution, then inserts the
 * body length digits into the gap and appends "10=" with the one-byte checksum. PreencodeFields
 * uses the same encoding to replace a message's non-header fields with one pre-encoded block. All
 * numbers are formatted with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using LorraLin.Common.Utils;

namespace LorraLin.Fix.Text {
    public partial class FixEncoder : IFixEncoder {
        private IFormatProvider _fp;
        private bool _appendNewLine;
        private bool _appendBodyLengthToMsgObject;
        private bool _appendCheckSumToMsgObject;
        private byte[] _beginString = null;
        /// <summary>
        /// A custom format with a leading 0 and many optional digits writes doubles in fixed point
        /// without exponent or trailing zeros: 1E-05 becomes "0.00001" and 2.0 becomes "2".
        /// </summary>
        private const string _doubleFormat = "0.#####################################################################################################################################################################################################################################################################################################################################";

        /// <summary>
        /// Padding written when the checksum is below 10 and three digits are forced.
        /// </summary>
        private static readonly byte[] DOUBLE_ZEROS = new byte[] { (byte)'0', (byte)'0' };

        public FixEncoder() {
            // Use default number format
            var fi = CultureInfo.InvariantCulture;
            _fp = fi;
        }
        public bool UseMilisecondsInTime {
            get { return _useMilisecondsInTime; }
            set { _useMilisecondsInTime = value; }
        }
        public bool UseMilisecondsInDateTime {
            get { return _useMilisecondsInDateTime; }
            set { _useMilisecondsInDateTime = value; }
        }
        public bool AppendBodyLengthToMsgObject {
            get { return _appendBodyLengthToMsgObject; }
            set { _appendBodyLengthToMsgObject = value; }
        }
        public bool AppendCheckSumToMsgObject {
            get { return _appendCheckSumToMsgObject; }
            set { _appendCheckSumToMsgObject = value; }
        }
        public bool AppendNewLine { 
            // Adds a LF character after each message
            get { return _appendNewLine; }
            set { _appendNewLine = value; }
        }
        private bool _useMilisecondsInTime = true;
        private bool _useMilisecondsInDateTime = true;

        public bool ForceCheckSumTo3Digits {
            get { return _forceCheckSumTo3Digits; }
            set { _forceCheckSumTo3Digits = value; }
        }
        private bool _forceCheckSumTo3Digits = true;

        public byte[] BeginString {
            get { return _beginString; }
            set { _beginString = value; }
        }

        /// <summary>
        /// Copies every setting; the BeginString array is shared by reference with the clone.
        /// </summary>
        public object Clone() {
            var encoder = new FixEncoder();
            encoder._fp = _fp;
            encoder._appendNewLine = _appendNewLine;
            encoder._appendBodyLengthToMsgObject = _appendBodyLengthToMsgObject;
            encoder._appendCheckSumToMsgObject = _appendCheckSumToMsgObject;
            encoder._useMilisecondsInTime = _useMilisecondsInTime;
            encoder._useMilisecondsInDateTime = _useMilisecondsInDateTime;
            encoder._forceCheckSumTo3Digits = _forceCheckSumTo3Digits;
            encoder._beginString = _beginString;
            return encoder;
        }

        /// <summary>
        /// The header fields are read out and removed first, so they stay individually settable
        /// after the rest has been encoded once into a PreencodedBytesData.
        /// </summary>
        public void PreencodeFields(IMessage msg) {
            int expectedCount = 0;
            if (msg.FieldSet != null) {
                expectedCount = msg.FieldSet.NumBaseFields;
            }
            // Capacity guess of 6 bytes per field; the builder grows as needed.
            var bytes = new ArrayBuilder<byte>(expectedCount*6);
            // We cant keep these fields into their data source as the
            // user might change them (ex: set an explicit sequence number)
            string beginString = msg.BeginString;
            string msgType = msg.MsgTypeString;
            string senderCompID = msg.SenderCompID;
            string targetCompID = msg.TargetCompID;
            DateTime sendingTime = msg.SendingTime;
            msg.FieldSet.Remove(FieldTag.MsgType);
            msg.FieldSet.Remove(FieldTag.BeginString);
            msg.FieldSet.Remove(FieldTag.SendingTime);
            msg.FieldSet.Remove(FieldTag.SenderCompID);
            msg.FieldSet.Remove(FieldTag.TargetCompID);

            var enumerator = msg.AllFields;
            ToBytes(bytes, enumerator);

            // Replace the content of the field set with the precalculated data
            var precoded = new PreencodedBytesData(bytes.ExtractArrayWithExactLength());
            // The set is cleared, and only header values that are non-null (and a SendingTime
            // other than MinValue) are restored, so missing header fields stay absent.
            msg.FieldSet.Clear();

            // restore the fields
            if (beginString != null) {
                msg.BeginString = beginString;
            }
            if (msgType != null) {
                msg.MsgTypeString = msgType;
            }
            if (senderCompID != null) {
                msg.SenderCompID = senderCompID;
            }
            if(targetCompID != null) {
                msg.TargetCompID = targetCompID;
            }
            if(sendingTime != DateTime.MinValue) {
                msg.SendingTime = sendingTime;
            }
            // add the precoded fields
            int maxTagNumber = msg.FieldSet.FieldIndexMapper.MaxTagNumber;
            // create a precoded buffer for this message
            msg.FieldSet.SetData((FieldTag)maxTagNumber, precoded);
        }

        public string ToString(IMessage msg) {
            var encoding = Util.Encoding;
            byte[] bytes = ToBytes(msg);
            return encoding.GetString(bytes);
        }

        /// <summary>
        /// Appends one complete message to bytes. If the first field is not BeginString, the
        /// configured _beginString is written instead and that first field is encoded with the
        /// rest; with neither, it throws.
        /// </summary>
        public void ToBytes(IMessage msg, ArrayBuilder<byte> bytes) {
            var e = msg.AllFields;
            if (!e.MoveNext()) {
                throw new ApplicationException("Could not access BeginString field: " + msg.ToString());
            }

            // We don't wan to modify the original message.
            // For that we will ignore the front BeginString, MsgType, SenderCompId and TargetCompId
            // and do them last
            var firstFieldEncodedParts = false;

            FieldTag fieldTag = e.Current.Key;
            byte checksum = 0;
            if (fieldTag != FieldTag.BeginString) {
                // The first field is not BeginStrig. Maybe it was ben officially set
                if (_beginString != null) {
                    Append(bytes, 8);
                    Append(bytes, '=');
                    Append(bytes, _beginString);
                    Append(bytes, Util.SOH);
                    firstFieldEncodedParts = true;
                }
                else {
                    throw new ApplicationException("Could not find BeginString (8) field. " + fieldTag + " found: " + msg.ToString());
                }
            }
            else {
                // Write the begin string
                var beginString = (StringData)e.Current.Value;
                Append(bytes, 8);
                Append(bytes, '=');
                Append(bytes, beginString.Value);
                Append(bytes, Util.SOH);
            }
            // BodyLength (value will be set later)
            Append(bytes, 9);
            Append(bytes, '=');
            Append(bytes, Util.SOH);
            int bodyLengthPosition = bytes.Length;

            // When BeginString came from the message, the enumerator moves past it; otherwise the
            // current field has not been written yet.
            if (!firstFieldEncodedParts) {
                e.MoveNext();
            }
            checksum += ToBytes(bytes, e);
            // Body length counts every byte after the "9=...<SOH>" field up to the checksum.
            // Example: "8=FIX.4.2|9=|35=0|" has the 5-byte body "35=0|", and inserting "5" before
            // the SOH gives "9=5|".
            int bodyLength = (bytes.Length - bodyLengthPosition);
            Insert(bytes, bodyLengthPosition - 1, bodyLength);
            // The digits were inserted after the body was summed, so each digit byte is added to
            // the one-byte checksum. Byte arithmetic wraps, giving the sum modulo 256. The first
            // digit sits at bodyLengthPosition-1 and any further digits follow it.
            checksum += bytes.Array[bodyLengthPosition - 1];
            if (bodyLength < 100) {
                if (bodyLength >= 10) {
                    checksum += bytes.Array[bodyLengthPosition];
                }
            }
            else if (bodyLength < 1000) {
                checksum += bytes.Array[bodyLengthPosition];
                checksum += bytes.Array[bodyLengthPosition + 1];
            }
            else {
                // For four or more digits, one more digit byte is added per division by 10 until
                // the quotient drops below 10: 1234 adds the bytes at bodyLengthPosition, +1 and
                // +2, which are the three digits after the first.
                for (int i = bodyLengthPosition, length = bodyLength; ; i++) {
                    checksum += bytes.Array[i];
                    length /= 10;
                    if (length < 10) {
                        break;
                    }
                }
            }
            // Check sum
            Append(bytes, 10);
            Append(bytes, '=');
            // With three digits forced, 7 is written as "007" and 42 as "042".
            if(_forceCheckSumTo3Digits && checksum < 100) {
                if(checksum < 10) {
                    Append(bytes, DOUBLE_ZEROS);
                }
                else {
                    Append(bytes, '0');
                }
             }
            // The byte checksum converts to int and is written in decimal.
            Append(bytes, checksum);
            Append(bytes, Util.SOH);
            
            if (_appendNewLine) {
                bytes.Append((byte)'\n');
            }

            // Append back some of the sent data to the message (so we can log it)
            if (_appendBodyLengthToMsgObject) {
                msg.BodyLength = bodyLength;
            }
            if (_appendCheckSumToMsgObject) {
                msg.CheckSum = checksum;
            }
        }

        /// <summary>
        /// Encodes into a fresh builder and returns an array of exactly the encoded length, copying
        /// only when the builder's array is larger.
        /// </summary>
        public byte[] ToBytes(IMessage msg) {
            CalculateFields();
            // find the count of bytes
            int size = 0;
            if(msg.FieldSet != null) {
                size = msg.FieldSet.NumBaseFields;
            }

            var bytes = new ArrayBuilder<byte>(size*6);
            ToBytes(msg, bytes);
            if (bytes.Length != bytes.Array.Length) {
                var final = new byte[bytes.Length];
                Array.Copy(bytes.Array, final, bytes.Length);
                return final;
            }

            return bytes.Array;
        }

        #region Impl
        private void CalculateFields() {
        }

        /// <summary>
        /// Each Append overload formats with the invariant provider, reserves space, encodes the
        /// characters straight into the builder's array and then advances Length.
        /// </summary>
        private void Append(ArrayBuilder<byte> bytes, int value) {
            string str = value.ToString(_fp);
            int length = str.Length;
            bytes.EnsureCapacity(bytes.Length + length);
            Util.Encoding.GetBytes(str, 0, str.Length, bytes.Array, bytes.Length);
            bytes.Length += length;
        }

        private void Append(ArrayBuilder<byte> bytes, long value) {
            string str = value.ToString(_fp);
            int length = str.Length;
            bytes.EnsureCapacity(bytes.Length + length);
            Util.Encoding.GetBytes(str, 0, str.Length, bytes.Array, bytes.Length);
            bytes.Length += length;
        }

        private void Append(ArrayBuilder<byte> bytes, double value) {
            string str = value.ToString(_doubleFormat, _fp);
            int length = str.Length;
            bytes.EnsureCapacity(bytes.Length + length);
            Util.Encoding.GetBytes(str, 0, str.Length, bytes.Array, bytes.Length);
            bytes.Length += length;
        }

        private void Append(ArrayBuilder<byte> bytes, string value) {
            string str = value.ToString(_fp);
            int length = str.Length;
            bytes.EnsureCapacity(bytes.Length + length);
            Util.Encoding.GetBytes(str, 0, str.Length, bytes.Array, bytes.Length);
            bytes.Length += length;
        }
        private void Append(ArrayBuilder<byte> bytes, char value) {
            bytes.Append((byte)value);
        }

        private void Append(ArrayBuilder<byte> bytes, byte[] value) {
            bytes.Append(value);
        }

        /// <summary>
        /// Shifts everything from position right by the digit count, then writes the digits into
        /// the gap; ToBytes uses this to fill the BodyLength value in front of its SOH.
        /// </summary>
        private void Insert(ArrayBuilder<byte> bytes, int position, int value) {
            string str = value.ToString(_fp);
            int length = str.Length;
            bytes.EnsureCapacity(bytes.Length + length);
            // move the end of the array to make room
            Array.Copy(bytes.Array, position, bytes.Array, position + length, bytes.Length - position);
            Util.Encoding.GetBytes(str, 0, str.Length, bytes.Array, position);
            bytes.Length += length;
        }

        #endregion
    }
}
