/*
 * Represents an EFRT marker message that carries a timestamp and a begin-or-end retransmission
 * indicator, and converts between that object and the flat code/value body held by the base EFMsg.
 * One constructor builds it from values. The other takes a generic EFMsg, checks its type code and
 * walks its body to fill the two fields. ToString reverses this by writing the header and then
 * both fields. Every public constructor chains to the private one, so msgType holds EFRT before
 * anything else runs.
 */
using System;
using System.Text;
using System.Globalization;

using IxnoZa.Exceptions;
using IxnoZa.Structures;


namespace EFMsgs
{
	public class EFOfferBookRetransmissionMsg : EFMsg
	{
        // -Indicates the beginning or ending of the offer book retransmission
        public const string msgTypeCode = "EFRT";
        private const string updateDateTimeFieldCode = "5015";
        private const string indicatorFieldCode = "ind";

        private DateTime msgDateTime;
        SIBeginningOrEndOfRetransmission retransmissionIndicator;
        public SIBeginningOrEndOfRetransmission RetransmissionIndicator
        {
            get
            {
                return retransmissionIndicator;
            }
        }

        public DateTime MsgDateTime
        {
            get
            {
                return msgDateTime;
            }
        }

        /// <summary>
        /// Sets msgType first, because the type check in the EFMsg-based constructor compares
        /// against this value.
        /// </summary>
        private EFOfferBookRetransmissionMsg() : base()
        {
            msgType = msgTypeCode;
        }

        public EFOfferBookRetransmissionMsg(DateTime MsgDateTime, SIBeginningOrEndOfRetransmission RetransmissionIndicator) : this()
        {
            msgDateTime = MsgDateTime;
            retransmissionIndicator = RetransmissionIndicator;
        }

        public EFOfferBookRetransmissionMsg(EFMsg message) : this()
        {
            if (msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFOfferBookRetransmissionMsg because its type does not match the expected.", message.ToString());
            }

            // transfer the body content to this object
            bodyContents = message.bodyContents;
            try
            {
                // The body is read as alternating code and value entries, and each recognised code
                // takes the next entry as its value through ++i. So field order does not matter,
                // and a repeated code overwrites the earlier value.
                for (int i = 0; i < bodyContents.Count; i++)
                {
                    switch (bodyContents[i])
                    {
                        case indicatorFieldCode:
                            // The cast does not check that the number is a defined
                            // SIBeginningOrEndOfRetransmission member, so any value in short range
                            // is accepted.
                            retransmissionIndicator = (SIBeginningOrEndOfRetransmission) short.Parse(bodyContents[++i]);
                            break;
                        case updateDateTimeFieldCode:
                            msgDateTime = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        default:	// do not recognize the body message
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Reached when a code is the last body entry, so ++i reads past the end of the
                // body.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFOfferBookRetransmissionMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFOfferBookRetransmissionMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFOfferBookRetransmissionMsg because it has one or more invalid fields.", message.ToString());
            }
            catch
            {
                // Catches any other failure, such as the OverflowException that short.Parse throws
                // for "40000"; that exception is not a FormatException.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFOfferBookRetransmissionMsg.", message.ToString());
            }
        }

        public override string  ToString()
        {
            // Invariant-culture DateTime.ToString uses the pattern MM/dd/yyyy HH:mm:ss, so
            // milliseconds are not written and a parsed copy keeps only whole seconds. The parser
            // reads the same culture back.
            StringBuilder builder = new StringBuilder();

	        // create the header
            AppendHeader(builder);

	        // add the fields to the body
            AppendBodyField(builder, updateDateTimeFieldCode, msgDateTime.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(builder, indicatorFieldCode, ((short) retransmissionIndicator).ToString());
		
		    return builder.ToString();
        }
	}
}
