/*
 * Carries a FIX message inside an EF message as a flat body list of alternating tag and value
 * strings, and turns that list back into FIX objects. The nested BodyContentsDecoder walks the
 * list two entries at a time and serves it to the FIX decoding code through IFixDecoder and
 * IFieldSource, so Message, Process and BuildHumanReadableString all read the body without any raw
 * bytes. The original FIX message type travels under OrigMsgType_FieldCode instead of MsgType: the
 * IFieldMapper constructor moves it there, and the decoder reads it back into its MsgType. Every
 * decoder built here wraps the message's own bodyContents list, so what it rewrites or clears
 * changes the message itself.
 */
namespace LorraLin.ClientServer.EFFix
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using LorraLin.Common.Utils;
    using LorraLin.Logging;
    using LorraLin.Fix;
    using EFMsgs;

    /// <summary>
    /// FIX encapsulation of message
    /// </summary>
    public class FixEFMsg : EFMsg
    {
        /// <summary>
        /// Tag under which the original message type is stored, so the body does not carry a plain
        /// MsgType field.
        /// </summary>
        const LorraLin.Fix.FieldTag OrigMsgType_FieldCode = (FieldTag)372;
        /// <summary>
        /// Text values are stored with NEWLINE replaced by NEWLINE_REPLACEMENT; the decoder
        /// constructor swaps them back.
        /// </summary>
        const char NEWLINE = (char)0x0A;
        const char NEWLINE_REPLACEMENT = (char)0x0D;
        public const string msgTypeCode = "FixEFMsg";
        private IFieldSet _fieldSet;
        private FixFactory_44 _factory;

        /// <summary>
        /// Each instance gets its own initialized factory, which is what Message decodes with.
        /// </summary>
        public FixEFMsg()
        {
            msgType = msgTypeCode;
            _factory = new FixFactory_44();
            _factory.Init();
        }

        /// <summary>
        /// Initializes a new instance from an existing EFMsg and clones the bodyContents.<br/>
        /// The OrignMsgType must be set by the caller.
        /// </summary>
        /// <param name="msg"></param>
        public FixEFMsg(EFMsg msg)
            :base(msg, msgTypeCode)
        {
            // The body list is copied, so the decoder's newline rewrite leaves the source message's
            // list as it was.
            bodyContents = new List<string>(msg.BodyContents);
            _factory = new FixFactory_44();
            _factory.Init();
        }

        public FixEFMsg(IFieldSet fieldSet) : this()
        {
            _fieldSet = fieldSet;
        }

        /// <summary>
        /// Accepts an IFieldMapper object
        /// </summary>
        /// <param name="message"></param>
        public FixEFMsg(IFieldMapper message) : this()
        {
            // Only acts when the original type has not already been moved, so wrapping the same
            // field set twice does not lose MsgType.
            if(!message.FieldSet.GetCodedInt(OrigMsgType_FieldCode).HasValue)
            {
                // This changes the caller's field set in place: MsgType is removed and its value
                // is written under OrigMsgType_FieldCode, so the field set must be writeable.
                int? origType = message.FieldSet.GetCodedInt(FieldTag.MsgType);
                if(origType.HasValue)
                {
                    ((IWriteableFieldSet)message.FieldSet).Remove(FieldTag.MsgType);
                    ((IWriteableFieldSet)message.FieldSet).SetCodedInt(OrigMsgType_FieldCode, origType.Value);
                }
                else
                {
                    Log.Warning("FixEFMsg is incomplete: Supplied IFieldMapper has no MsgType");
                }
            }
            _fieldSet = message.FieldSet;
        }

        /// <summary>
        /// Decodes the body again on every read, using a new decoder over the current body list.
        /// </summary>
        public IMessage Message
        {
            get
            {
                return FixReceiver.Decode(new BodyContentsDecoder(this, bodyContents), _factory);
            }
        }

        /// <summary>
        /// Sends the body through the receiver's normal decode-and-relay path; the empty
        /// DataReceivedArgs reflects that there are no raw bytes behind it.
        /// </summary>
        public void Process(object sender, FixReceiver receiver)
        {
            DataReceivedArgs dataArgs = new DataReceivedArgs(null, 0);
            receiver.DecodeAndRelayMessages(null, new BodyContentsDecoder(this, bodyContents), dataArgs);
        }

        public override string BuildHumanReadableString()
        {
            FieldSetStringBuilder fieldBuilder = new FieldSetStringBuilder();
            BodyContentsDecoder decoder = new BodyContentsDecoder(this, bodyContents);
            // For each field a typed rendering is tried first, and when DecodeType reports it
            // could not handle the tag the raw string value is appended instead.
            while(decoder.ReadNextField())
            {
                if(FieldSetReader.DecodeType(decoder, fieldBuilder) == false)
                {
                    fieldBuilder.Append(decoder.FieldTag, decoder.FieldAsString);
                }
            }
            return "FixEFMsg: " + fieldBuilder;
        }

        private class BodyContentsDecoder : IFixDecoder, IFieldSource
        {
            private BodyContentsDecoder()
            {

            }

            /// <summary>
            /// Precondition: the list holds tag and value pairs, so it has an even count; the scan
            /// reads _list[i + 1] for every tag. The Text rewrite writes into the given list, and
            /// running it again changes nothing because no replacement characters are left after
            /// the first pass.
            /// </summary>
            public BodyContentsDecoder(FixEFMsg msg, List<string> list)
            {
                _msg = msg;
                _list = list;

                string origMsgTypeString = ((int)OrigMsgType_FieldCode).ToString();
                string textfieldString = ((int)FieldTag.Text).ToString();
                for(int i = 0; i < _list.Count; i += 2)
                {
                    string field = _list[i];
                    if(field == origMsgTypeString)
                    {
                        _msgType = (MsgType)CodedIntData.FromCoded(_list[i + 1]);
                    }
                    else if(field == textfieldString)
                    {
                        _list[i + 1] = _list[i + 1].Replace(NEWLINE_REPLACEMENT, NEWLINE);
                    }
                }
            }

            /// <summary>
            /// Starting from -2, each call moves to the next tag. Example with four entries: -2 to
            /// 0 true, 0 to 2 true, then 2 + 2 is not below 4, so _index becomes 4 and false is
            /// returned; ContainsMessage and ReadNextMessage then report false.
            /// </summary>
            public bool ReadNextField()
            {
                if(_index + 2 < _list.Count)
                {
                    _index += 2;
                    return true;
                }
                if(_index < _list.Count)
                    _index += 2;
                return false;
            }

            /// <summary>
            /// The copy gets its own list and restarts at _index -2 through the field initializer,
            /// so it reads from the first field independently of this decoder.
            /// </summary>
            public object Clone()
            {
                return new BodyContentsDecoder
                {
                    _msg = _msg,
                    _list = new List<string>(_list),
                    _msgType = _msgType,
                    _bodyLength = _bodyLength
                };
            }

            public FieldTag FieldTag
            {
                get { return (FieldTag)int.Parse(_list[_index]); }
            }

            /// <summary>
            /// Any value other than "N" counts as true, including an empty string.
            /// </summary>
            public bool FieldAsBool
            {
                get { return _list[_index + 1] != "N"; }
            }

            public int FieldAsInt
            {
                get { return int.Parse(_list[_index + 1], CultureInfo.InvariantCulture); }
            }

            public uint FieldAsUInt
            {
                get { return uint.Parse(_list[_index + 1], CultureInfo.InvariantCulture); }
            }

            public int FieldAsCodedInt
            {
                get { return CodedIntData.FromCoded(_list[_index + 1]); }
            }

            public IList<int> FieldAsCodedIntArray
            {
                get
                {
                    List<int> ints = new List<int>();
                    string value = _list[_index + 1];
                    for(int i = 0; i < value.Length; i += 2)
                        ints.Add(CodedIntData.FromCoded(value[i]));
                    return ints;
                }
            }

            public double FieldAsDouble
            {
                get { return double.Parse(_list[_index + 1], CultureInfo.InvariantCulture); }
            }

            public string FieldAsString
            {
                get { return _list[_index + 1]; }
            }

            public AsciiString FieldAsAsciiString
            {
                get { return AsciiString.Parse(_list[_index + 1]); }
            }

            public string FieldAsInternedString
            {
                get { return String.Intern(_list[_index + 1]); }
            }

            public DateTime FieldAsUtcDateTime
            {
                get { return DateTime.Parse(_list[_index + 1], CultureInfo.InvariantCulture); }
            }

            public DateTime FieldAsUtcDate
            {
                get { return DateTime.Parse(_list[_index + 1], CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal); }
            }

            public DateTime FieldAsLocalDate
            {
                get { return DateTime.Parse(_list[_index + 1], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal); }
            }

            /// <summary>
            /// Only a time of day is stored; for example "12:30:00" becomes 0001-01-01 12:30:00
            /// UTC.
            /// </summary>
            public DateTime FieldAsUtcTime
            {
                get { return new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc).Add(TimeSpan.Parse(_list[_index + 1])); }
            }

            public byte[] FieldAsByteArray
            {
                get { return null; }
            }

            public int FieldLength
            {
                get { return _list[_index + 1].Length; }
            }

            public int CalculatedCheckSum
            {
                get { return -1; }
            }

            public int CurrentPendingLength
            {
                get { return 0; }
            }

            public string CurrentMessage
            {
                get { return _msg.ToString(); }
            }

            public void Decode(string line)
            {
            }

            public void Decode(byte[] data, int start, int size)
            {
            }

            public void DecodeEnded()
            {
            }

            public void GetCurMsgBytes(out byte[] bytes, out int start, out int length)
            {
                bytes = new byte[0];
                start = 0;
                length = 0;
            }

            public bool ContainsMessage()
            {
                return _index < _list.Count;
            }

            public bool ReadNextMessage()
            {
                return _index < _list.Count;
            }

            /// <summary>
            /// Because the list is the message's own bodyContents, clearing it empties that
            /// message's body as well.
            /// </summary>
            public void Reset()
            {
                _list.Clear();
            }

            /// <summary>
            /// The value of the first pair in the list.
            /// </summary>
            public string BeginString
            {
                get { return _list[1]; }
            }

            public int MessageStart { get { return 0; } }
            /// <summary>
            /// Sum of tag and value lengths without any separators; for example ["35", "D"] gives
            /// 3.
            /// </summary>
            public int MessageLength
            {
                get
                {
                    int length = 0;
                    foreach(string item in _list)
                        length += item.Length;
                    return length;
                }
            }

            public int BodyLength { get { return _bodyLength; } }

            public MsgType MsgType { get { return _msgType; } }


            private FixEFMsg _msg;
            private List<string> _list;
            /// <summary>
            /// -2 puts the cursor before the first pair, so the first ReadNextField lands on index
            /// 0.
            /// </summary>
            private int _index = -2;
            private MsgType _msgType = MsgType.Unknown;
            private int _bodyLength;
        }
    }
}
