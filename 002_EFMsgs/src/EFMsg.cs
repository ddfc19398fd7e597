using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using IxnoZa.Exceptions;

namespace EFMsgs
{    
    /// <summary>
    /// Base tag=value message: header fields 8, 35 and 115 are held apart, every other field sits
    /// in bodyContents as alternating tag and value entries.
    /// </summary>
    public class EFMsg
    {
        protected internal string msgType;
        protected internal const String beginString = "FIX.EF1";

        public const char interFieldSeparator = (char)1;        //type of field separator between properties for EFMsg 
        public const char intraFieldSeparator = '=';            //type of separator between tag and value for EF properties
        protected const String beginStringFieldCode = "8";
        protected const String msgTypeFieldCode = "35";
        protected const String onBehalfOfFieldCode = "115";    // account name, as specified by client   

        //object state
        private String onBehalfOf = null;
        /// <summary>
        /// Always an even count when built by the parsers here, tag at even index and value at the
        /// next odd index; subclasses walk it in pairs.
        /// </summary>
        protected internal List<string> bodyContents;           // all of the fields that are NOT in the header (as name pairs - ie: {name, value, name, value, name, value}

        public static readonly Encoding MessageEncoding = Encoding.UTF8;
        public const string MessageNewline = "\n"; // '\n' characters are used to split the data stream into distinct messages in the EFMsg protocol.
        public static Func<EFMsg, int, bool> UnknownField;

        //empty constructor
        protected EFMsg()
        {
            this.bodyContents = new List<string>();
        }

        //construct a new EFMsg object by parsing a message String
        public EFMsg(ref string message)
        {
            string[] messageFields = message.Split(EFMsg.interFieldSeparator).SelectMany(f => f.Split(new char[] { EFMsg.intraFieldSeparator }, 2)).ToArray();
            // Six split pieces are the three header tag/value pairs, so the rest is the body;
            // Math.Max keeps the capacity at 0 for short input.
            this.bodyContents = new List<string>(Math.Max(0, messageFields.Length - 6));
            try
            {
                for (int fieldIndex = 0; fieldIndex < messageFields.Length; fieldIndex++)
                {
                    // Splitting on the field separator and then on the first '=' of each field
                    // gives a flat tag,value,tag,value array, so a value may contain '='.
                    switch (messageFields[fieldIndex])
                    {
                        case beginStringFieldCode://8 --  verify we know this message type - should be first 
                            // The ++fieldIndex reads the value and skips it; a trailing tag with
                            // no value runs past the array end and surfaces as the
                            // IndexOutOfRangeException caught below.
                            if (beginString != messageFields[++fieldIndex])
                            {
                                throw new InvalidEFMsgException();
                            }
                            else
                            {
                                break;
                            }
                        case msgTypeFieldCode://35 - specifies the type of the message 
                            this.msgType = messageFields[++fieldIndex];
                            break;
                        case onBehalfOfFieldCode://115 - specifies the Account Name
                            this.onBehalfOf = messageFields[++fieldIndex];
                            break;
                        // Header tags can appear anywhere here, unlike Parse, which only treats
                        // them as header before the first body field.
                        default:
                            this.bodyContents.Add(messageFields[fieldIndex]);
                            this.bodyContents.Add(messageFields[++fieldIndex]);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException("This message is not a valid EFMsg because one or more of its fields values are missing.", message);
            }
            catch (Exception e)
            {
                throw new InvalidEFMsgException("This message is not a valid EFMsg.", message, e);
            }
        }

        //construct a new EFMsg object by parsing a message String
        public EFMsg(string message) : this(ref  message) { }

        //construct a new EFMng object from a provided list of bodyContents
        protected EFMsg(List<String> bodyContents)
        {
            this.bodyContents = bodyContents;
        }

        //takes a message and tags it with a message type
        public EFMsg(EFMsg msg, String msgType)
        {
            this.msgType = msgType;
            this.OnBehalfOf = msg.OnBehalfOf;
            // The body list is shared, not copied, so changes through either message show in both.
            this.bodyContents = msg.bodyContents;
        }

        //accessors
        public String MsgType
        {
            get { return this.msgType; }
        }
        public String OnBehalfOf
        {
            get { return this.onBehalfOf; }
            set { this.onBehalfOf = value; }
        }

        //retrieve an enumerator through the body contents
        public List<String> BodyContents
        {
            get { return this.bodyContents; }
            // Parse assigns this after construction because it counts fields before allocating the
            // list.
            protected set { this.bodyContents = value; }
        }
       


        //a static factory method for constructing EFMsg objects by parsing message and returning a pointer to the message.
        //this is really supposed to do the same thing as the constructor, but it potentially performs a little bit faster for large default word bodies        
        //as it will not have to allocate an temp array with all of the split strings
        public static EFMsg Parse(ref string message)
        {
            try
            {
                int index = 0; //location pointer
                int countCollectedFields = 1; //count of message fields
                while (true)
                {
                    index = message.IndexOf(interFieldSeparator, index);    // first location of split char
                    if (index == -1)
                    {
                        break;  // didn't find the next field separator
                    }
                    ++index;
                    ++countCollectedFields;
                }
                // The null body is replaced before return on every path that reaches it.
                EFMsg msg = new EFMsg((List<String>)null); // create EFMsg
                index = 0;
                // Find the start of the first field 
                while (!char.IsLetterOrDigit(message[index]))
                {
                    if (++index >= message.Length)
                    {
                        throw new InvalidEFMsgException("EFFix message had only non letter/digit chars"); // reached the end of the message without finding the start of the first field
                    }
                }
                string key;        //first message tag and value                                                           
                string value;
                bool headerDone = false;
                // Special case loop to extract 3 required EFFix headers
                while (ExtractField(ref message, ref index, out key, out value))
                {
                    switch (key)
                    {
                        case "8":  // key = "BeginString"                            
                            if (EFMsg.beginString != value)
                            {
                                throw new InvalidEFMsgException(string.Format("Expected BeginString='{0}', but received '{1}'", EFMsg.beginString, value));
                            }
                            // Each header field is subtracted so that what remains is the number
                            // of body fields.
                            -- countCollectedFields;
                            break;
                        case EFMsg.msgTypeFieldCode:  // key = "MsgType"
                            --countCollectedFields;
                            msg.msgType = value;
                            break;
                        case EFMsg.onBehalfOfFieldCode:  // key = "OnBehalfOf"
                            --countCollectedFields;
                            msg.onBehalfOf = value;
                            break;
                        default:
                            headerDone = true; // not part of header
                            break;
                    }
                    // index == -1 means ExtractField consumed the last field, so no further call
                    // is made.
                    if (headerDone || index == -1)
                    {
                        break;  //reached the end of the header or of the message
                    }
                }
                // normal extract loop to copy field names and values

                if (countCollectedFields == 0 || !headerDone)
                {                  
                    msg.BodyContents = new List<String>();
                    return msg;
                }
                // Two list entries per remaining field, one tag and one value.
                msg.BodyContents = new List<String>(countCollectedFields * 2);
                // The pair that ended the header loop is the first body field and must be added
                // before reading on.
                msg.BodyContents.Add(key);
                msg.BodyContents.Add(value);
                while (index != -1)
                {
                    // copy each field to result buffer    
                    if (!ExtractField(ref message, ref index, out key, out value))
                    {                       
                        break;
                    }
                    switch (key)  // check for unexpected field
                    {
                        case EFMsg.msgTypeFieldCode: // "MsgType"
                        case EFMsg.onBehalfOfFieldCode:  // key = "OnBehalfOf"
                        case EFMsg.beginStringFieldCode:// key = "BeginString"
                            new InvalidEFMsgException(string.Format("Invalid EFFix message, tag/value {0}/{1} should only appear in header.", key, value));
                            // Header tags found after the body has started are dropped and not
                            // stored in the body.
                            continue;
                        default:
                            msg.BodyContents.Add(key);
                            msg.BodyContents.Add(value);
                            break;
                    }
                }
                return msg;
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException("This message is not a valid EFMsg because one or more of its fields values are missing.", message);
            }
            catch (Exception e)
            {
                throw new InvalidEFMsgException("This message is not a valid EFMsg.", message, e);
            }
        }

        //a toString() method for outputing the message back into a String.  Can be overriden by subclasses if it has a different way of composing the message.
        public override string ToString()
        {
            StringBuilder msg = new StringBuilder();
            AppendHeader(msg, this.msgType ?? "", this.onBehalfOf);
            for (int j = 0; j < this.bodyContents.Count; j ++)
            {                
                // A trailing tag with no paired value is skipped; the ++j consumes the value so
                // the loop advances by two.
                if (j + 1 < this.bodyContents.Count) AppendBodyField(msg, this.bodyContents[j], this.bodyContents[++j]);
            }
            return msg.ToString();
        }

        //builds the message string in human readable form
        public virtual String BuildHumanReadableString()
        {
            String message = "msgType=" + GetType().Name + " ";
            if (OnBehalfOf != null) message += "onBehalfOf=" + OnBehalfOf + " ";
            return message;
        }


        //split a composite message (using '\n' as separator) into individual messages
        public static List<EFMsg> SplitMsgs(string compositeMessage)
        {
            string[] strMessages = compositeMessage.Split(new string[] { EFMsg.MessageNewline }, StringSplitOptions.RemoveEmptyEntries);
            List<EFMsg> msgs = new List<EFMsg>();
            foreach (string item in strMessages) msgs.Add(new EFMsg(item));
            return msgs;
        }

        //combine multiple messages into a single composite message (using '\n' as separator)
        public static string CombineMsgs(List<EFMsg> messages)
        {            
            // Messages are joined with '\n' only between items, so the result has no trailing
            // newline and SplitMsgs with RemoveEmptyEntries reads it back.
            string result = "";
            for (int i = 0; i < messages.Count; ++i)
            {
                result += messages[i].ToString();
                if (i < (messages.Count - 1)) result += MessageNewline;
            }
            return result;
        }    
        
        //a method for cloning a message
        public virtual Object Clone()
        {
            EFMsg msg = new EFMsg();
            msg.CopyMsgFieldsFrom(this);
            return msg;
        }

        /// <summary>
        /// Only the exact strings "Y" and "N" are accepted; case and whitespace variants throw.
        /// </summary>
        public static bool FromYN(string YN)
        {
            if (YN == "Y") return true;
            else if (YN == "N") return false;
            else throw new ArgumentException("Invalid bool value '" + YN + "'");
        }

        public static string ToYN(bool YN)
        {
            if (YN == true) return "Y";
            else return "N";
        }

        protected static void AppendHeader(StringBuilder msg, string msgType)
        {
            // With no message type nothing is written, so body fields appended after start with a
            // separator and no header.
            if (msg == null || string.IsNullOrEmpty(msgType)) return;
            msg.Append(beginStringFieldCode);
            msg.Append(intraFieldSeparator);
            msg.Append(EFMsg.beginString);
            msg.Append(interFieldSeparator);
            msg.Append(EFMsg.msgTypeFieldCode);
            msg.Append(intraFieldSeparator);
            msg.Append(msgType);
        }

        protected void AppendHeader(StringBuilder msg)
        {
            AppendHeader(msg, this.msgType, this.onBehalfOf);
        }

        protected static void AppendHeader(StringBuilder msg, string msgType, string onBehalfOf)
        {
            AppendHeader(msg, msgType);
            if (onBehalfOf != null)
            {
                msg.Append(interFieldSeparator);
                msg.Append(onBehalfOfFieldCode);
                msg.Append(intraFieldSeparator);
                msg.Append(onBehalfOf);
            }
        }
        protected static void AppendBodyField(StringBuilder msg, string fieldCode, string field)
        {
            // Empty or null values are omitted entirely, so a field set to "" does not round-trip.
            if (msg == null || string.IsNullOrEmpty(fieldCode) || string.IsNullOrEmpty(field)) return;
            msg.Append(interFieldSeparator);
            msg.Append(fieldCode);
            msg.Append(intraFieldSeparator);
            msg.Append(field);
        }
        protected static void AppendBodyField(StringBuilder msg, string fieldCode, double field)
        {
            // Invariant culture keeps '.' as the decimal point, since ',' in some cultures would
            // change the text sent on the wire.
            AppendBodyField(msg, fieldCode, field.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        protected static void AppendBodyFields(StringBuilder msg, string fieldCode, IEnumerable<double> fields)
        {
            if (msg == null || string.IsNullOrEmpty(fieldCode) || fields == null) return;
            fields.ToList().ForEach(field => AppendBodyField(msg, fieldCode, field));
        }

        /// <summary>
        /// Called with fieldIndex on an unknown tag; it advances by one and the caller's loop
        /// increment skips the value, so the pair is passed over as a whole.
        /// </summary>
        protected void OnUnknownField(ref int fieldIndex, bool flexibleFormat)
        {
            if (!flexibleFormat) throw new InvalidEFMsgException("bodyContents: " + bodyContents[fieldIndex], "");
            var fn = UnknownField;
            // The callback can veto an unknown field by returning false; with no callback set,
            // unknown fields are accepted whenever flexibleFormat is true.
            if (fn != null && !fn(this, fieldIndex)) throw new InvalidEFMsgException("Rejected by callback, bodyContents: " + bodyContents[fieldIndex], "");
            fieldIndex++;
        }

        protected void OnUnknownField(ref int fieldIndex) { this.OnUnknownField(ref fieldIndex, Version.FlexibleFormat); }

        protected static void OnUnknownField(ref int fieldIndex, List<String> bodyContents)
        {
            if (!Version.FlexibleFormat) throw new InvalidEFMsgException("bodyContents: " + bodyContents[fieldIndex], "");
            fieldIndex++;
        }

        //wrapper that lets us extract a key/value pair out of a delimited string
        protected static bool ExtractField(ref string message, ref int pos, out string key, out string value)
        {
            int fieldStart = message.IndexOf(EFMsg.intraFieldSeparator, pos); // location of "="
            if (fieldStart == -1)
            {
                key = message.Substring(pos);       // last fragment of the message is invalid
                value = "<missing>";
                return false;                       // end of message
            }
            ++fieldStart;                           // value starts after the "="
            // The key runs from pos up to the '=', excluding it.
            key = message.Substring(pos, fieldStart - pos - 1);
            int fieldEnd = message.IndexOf(EFMsg.interFieldSeparator, fieldStart); // find end of value (next '\x01' char, or end of message)
            if (fieldEnd != -1)
            {
                value = message.Substring(fieldStart, fieldEnd - fieldStart);
                pos = fieldEnd + 1; // advance message position to start of next field
            }
            else
            {
                value = message.Substring(fieldStart);
                pos = -1;  // end of message
            }
            return true;            
        }

        //method for copping the contents of one message into another
        protected void CopyMsgFieldsFrom(EFMsg fromMsg)
        {
            this.msgType = fromMsg.msgType;
            this.onBehalfOf = fromMsg.onBehalfOf;
            // Copies the list so a clone's body can change without touching the source, although
            // the strings themselves are shared.
            this.bodyContents = new List<string>(fromMsg.bodyContents);
        }

        protected char GetShort(bool value)
        {
            if (value)
                return 'Y';
            else
                return 'N';
        }
    }
}
