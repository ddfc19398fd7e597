/*
 * Rewrites log entries that contain a FIX message into readable text. It locates the message by
 * its "8=FIX.4." start and converts '|' or space separators to SOH when they outnumber SOH. It
 * then reads every field with a FieldSource and formats them through FieldSetStringBuilder, with
 * names from the factory, the FieldTag enum or the TranslateUnknownTag event. Text before the
 * message and after its checksum field is kept, and the entry time is replaced by SendingTime or,
 * failing that, TransactTime.
 */
using System;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using System.Text.RegularExpressions;

namespace LorraLin.Fix.Text {
    public class LogMessageFilter : IMessageFilter {
        private Regex _startRegex;
        private Regex _endRegex;
        private Regex _spaceSeparatorRegex;
        private IFixFactory _factory;

        /// <summary>
        /// Called with the numeric tag only when decoding fails and neither the factory nor the
        /// enum gives a field name.
        /// </summary>
        public event RetDeleg<string, int> TranslateUnknownTag;

        public LogMessageFilter() {
            _startRegex = new Regex(@"8=FIX.4.", RegexOptions.Compiled | RegexOptions.Singleline);
            _endRegex = new Regex(@"(?<=\x01)10=[0-9]+", RegexOptions.Compiled | RegexOptions.Singleline);
            // Only a space followed by digits and '=' becomes a separator, so "35=D 49=X" becomes
            // "35=D<SOH>49=X". A space not followed by a tag stays inside the value.
            _spaceSeparatorRegex = new Regex(@" (?<tag>[0-9]+=)", RegexOptions.Compiled | RegexOptions.Singleline);
        }

        #region IMessageFilter Members

        void IMessageFilter.Filter(ILogEntry logEntry) {
            // pre-processing
            string msg = logEntry.Message;
            // look for a message that have fields separated by |
            // messages might be inside other garbage, so look for the start
            Match m = _startRegex.Match(msg);
            if (m.Success) {
                // message detected!
                // determine how many | and SOH's we have in the string
                // and use which is more common
                var sohCount = CountChars(msg, m.Index, Util.SOH);
                if (CountChars(msg, m.Index, '|') > sohCount) {
                    msg = msg.Replace('|', (char)Util.SOH);
                }
                if (CountChars(msg, m.Index, ' ') > sohCount) {
                    // this will have to do, even if it might be incorrect
                    msg = _spaceSeparatorRegex.Replace(msg, (char)Util.SOH + "${tag}");
                }
                // check that it ends with SOH
                if (msg.Length > 0 && msg[msg.Length - 1] != Util.SOH) {
                    msg += (char)Util.SOH;
                }
                FieldSource reader = new FieldSource();
                reader.Decode(msg.Substring(m.Index));
                FieldSetStringBuilder builder = new FieldSetStringBuilder();
                if(_factory != null) {
                    builder.Factory = _factory;
                }
                builder.InterFieldSeparator = "   ";
                DateTime time = DateTime.MinValue;
                // The override makes every field up to CheckSum readable even when BodyLength is
                // wrong, since a log line is not validated like a live message.
                while (reader.ReadNextField(overrideMessageLengthCheck: true)) {
                    switch(reader.FieldTag) {
                        case FieldTag.SendingTime:
                            time = reader.FieldAsUtcDateTime;
                            break;
                        case FieldTag.TransactTime:
                            // SendingTime wins; TransactTime is used only while no SendingTime has
                            // been seen.
                            if(time == DateTime.MinValue) {
                                time = reader.FieldAsUtcDateTime;
                            }
                            break;
                        case FieldTag.CheckSum:
                            // validate checksum
                            int checksum = reader.FieldAsInt;
                            break;
                    }
                    // decode
                    string fieldName = null;
                    if (!FieldSetReader.DecodeType(reader, builder)) {
                        // use the field tag
                        if(_factory != null) {
                            fieldName = this._factory.GetFieldTagName(reader.FieldTag);
                        }
                        else {
                            fieldName = Enum.GetName(typeof(FieldTag), reader.FieldTag);
                        }
                        if(fieldName == null && TranslateUnknownTag != null) {
                            fieldName = TranslateUnknownTag(Convert.ToInt32(reader.FieldTag));
                        }
                        builder.Append(fieldName, reader.FieldAsString);
                    }
                }
                int lengthChecker = msg.Length;
                Match endMatcher = _endRegex.Match(msg);
                if (endMatcher.Success) {
                    // The +1 includes the SOH after the checksum value; any text beyond it is
                    // appended unchanged.
                    lengthChecker = endMatcher.Index+endMatcher.Length+1;
                }

                string value = msg.Substring(0, m.Index) + builder;
                if (lengthChecker != msg.Length) {
                    // there is more stuff we didn't decode
                    value += msg.Substring(lengthChecker);
                }
                logEntry.Message = value;
                if (time != DateTime.MinValue) {
                    // set the time
                    logEntry.Time = time;
                }
            }
        }
        #endregion

        /// <summary>
        /// Counts every occurrence of c in the whole string.
        /// </summary>
        private int CountChars(string str, int start, char c) {
            int count = 0;
            for (int i = 0, end = str.Length; i < end; i++) {
                if (str[i] == c) {
                    count++;
                }
            }
            return count;
        }

        #region Properties
        public IFixFactory Factory {
            get { return _factory; }
            set { _factory = value; }
        }
        #endregion
    }
}
