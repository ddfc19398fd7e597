/*
 * Holds a channel status and a channel name as an EFMsg of type "LORRALIN01". It can be built from
 * values, copied, or downcast from a generic EFMsg by scanning its bodyContents as field code and
 * value pairs: "5022" holds the status as a byte and "Zoe" holds the name. ToString writes those
 * codes back after the header. Equals and GetHashCode use only the status and the name.
 */
using System;
using System.Linq;
using System.Text;
using IxnoZa.Exceptions;
using IxnoZa.Structures;


namespace EFMsgs
{
    public class PNTUMDFchannelState : EFMsg
    {
        public const string msgTypeCode = "LORRALIN01";

        /// <summary>
        /// The downcast constructor matches these same codes as string literals, so both places
        /// must change together to keep the round trip working.
        /// </summary>
        private string UMDFchFieldCode = "Zoe";
        private string UMDFchstatusFieldCode = "5022";

        //  Members
        private UMDFchannelState uMDFchstatus = 0;
        private string uMDFchannel = null;

        /// <summary>
        /// Empty constructor
        /// </summary>
        public PNTUMDFchannelState() :
            base()
        {
            // The field-values constructor gets this type code by chaining to this(). The downcast
            // and copy constructors instead take msgType from their source.
            this.msgType = PNTUMDFchannelState.msgTypeCode;
        }

        /// <summary>
        /// Field values Constructor
        /// </summary>
        /// <param name="status"></param>
        /// <param name="channelName"></param>
        public PNTUMDFchannelState(UMDFchannelState status, string channelName) :
            this()
        {
            uMDFchstatus = status;
            uMDFchannel = channelName;
        }

        /// <summary>
        /// Downcast Constructor
        /// </summary>
        /// <param name="message"></param>
        public PNTUMDFchannelState(EFMsg message)
        {
            uMDFchstatus = 0;
            uMDFchannel = null;
            msgType = message.msgType;
            OnBehalfOf = message.OnBehalfOf;
            bodyContents = message.bodyContents;

            try
            {
                // Known codes consume their value with ++i, and the loop's own ++i moves on to the
                // next code. For example, ["Zoe", " ch1 ", "5022", "2"] gives the channel "ch1"
                // and the status (UMDFchannelState)2.
                for (int i = 0; i < bodyContents.Count; ++i)
                {
                    switch (bodyContents[i])
                    {
                        case "5022":
                            // byte.Parse raises FormatException for text that is not a number. It
                            // raises OverflowException for values above 255, and that exception is
                            // handled by the final catch-all.
                            this.uMDFchstatus = (UMDFchannelState)byte.Parse(bodyContents[++i]);
                            break;
                        case "Zoe":
                            this.uMDFchannel = bodyContents[++i].Trim();
                            break;
                        default:
                            // i is passed by reference so the handler can move the cursor past the
                            // unknown field.
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Each failure is rethrown as InvalidEFMsgException carrying the source message's
                // text. A code in the last position with no value after it is reported through
                // this handler.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an PNTUMDFchannelState because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an PNTUMDFchannelState because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an PNTUMDFchannelState because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an PNTUMDFchannelState.", message.ToString());
            }
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="msg"></param>
        public PNTUMDFchannelState(PNTUMDFchannelState msg)
        {
            this.msgType = msg.msgType;
            this.OnBehalfOf = msg.OnBehalfOf;
            this.uMDFchstatus = msg.uMDFchstatus;
            this.uMDFchannel = msg.uMDFchannel;
        }

        /// <summary>
        /// uMDFchannel
        /// </summary>
        public string UMDFchannel
        {
            get { return uMDFchannel; }
            set { uMDFchannel = value; }
        }

        /// <summary>
        /// uMDFchstatus
        /// </summary>
        public UMDFchannelState UMDFchstatus
        {
            get { return uMDFchstatus; }
            set { uMDFchstatus = value; }
        }

        /// <summary>
        /// Converts this instance into the string form of an EF-Prot message.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            AppendHeader(stringBuilder);

            // The name is trimmed and the status is written as its numeric byte value. A status of
            // 0 is never written, and the downcast constructor reads it back as its default of 0.
            if (this.UMDFchannel != null)
                AppendBodyField(stringBuilder, UMDFchFieldCode, this.UMDFchannel.Trim());
            if (this.UMDFchstatus != 0)
                AppendBodyField(stringBuilder, UMDFchstatusFieldCode, ((byte)this.UMDFchstatus).ToString());

            return stringBuilder.ToString();
        }

        /// <summary>
        /// BuildHumanReadableString
        /// </summary>
        public override string BuildHumanReadableString()
        {
            StringBuilder res = new StringBuilder();
            res.Append(base.BuildHumanReadableString());

            // A null channel prints as nothing after "UMDFchannel=".
            res.Append(" UMDFchannel=" + UMDFchannel);
            res.Append(" Status=" + UMDFchstatus.ToString());

            return res.ToString();
        }

        /// <summary>
        /// Verifies if the message provided is equal to this instance.
        /// </summary>
        /// <param name="obj"></param>
        public override bool Equals(object obj)
        {
            // msgType and OnBehalfOf are ignored, and the names are compared by string value.
            PNTUMDFchannelState i = obj as PNTUMDFchannelState;

            if (i == null)
                return false;

            return
                (this.UMDFchstatus == i.UMDFchstatus && UMDFchannel == i.UMDFchannel) ;
        }

        /// <summary>
        /// Hashes the same fields Equals compares, so two equal messages hash alike in hashed
        /// collections.
        /// </summary>
        public override int GetHashCode()
        {
            // A null name hashes to 0, which matches Equals treating two null names as equal.
            return uMDFchstatus.GetHashCode() ^ (uMDFchannel == null ? 0 : uMDFchannel.GetHashCode());
        }
    }
}
