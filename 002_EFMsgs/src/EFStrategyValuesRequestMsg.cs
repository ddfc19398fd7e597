/*
 * Encodes and decodes the EF08 message, which carries a symbol, a start time and a request type.
 * The message-based constructor checks the type and parses the alternating code/value body into
 * private fields, and the properties expose those fields. ToString writes them back in the same
 * code/value form with all three always present, using invariant text for the date.
 */
using System;
using System.Globalization;
using System.Text;
using IxnoZa.Exceptions;
using IxnoZa.Structures;

namespace EFMsgs
{
    public class EFStrategyValuesRequestMsg : EFMsg
    {
        /// <summary>
        /// Apart from 55, these codes differ from EF09; the request type uses 5005 here rather than
        /// EF09's text code.
        /// </summary>
        public new const string msgTypeCode = "EF08";
        private const string symbolFieldCode = "55";
        private const string startTimeFieldCode = "168";
        private const string requestTypeFieldCode = "5005";

        /// <summary>
        /// Fields the body does not set keep the language defaults: a null symbol,
        /// DateTime.MinValue and the enum value 0.
        /// </summary>
        private string symbol;
        private DateTime startTime;
        private RequestTypes requestType;

        public EFStrategyValuesRequestMsg()
        {
            msgType = msgTypeCode;
        }

        /// <summary>
        /// Chaining to this() sets msgType to EF08 before the comparison below, which depends on
        /// it.
        /// </summary>
        public EFStrategyValuesRequestMsg(EFMsg message) : this()
        {
            if (msgType != message.msgType)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFSymbolInfoMsg because its type does not match the expected.",
                    message.ToString());
            }

            bodyContents = message.bodyContents;

            try
            {
                // Each matched code reads its value at ++i, and unknown codes go to OnUnknownField
                // with i passed by reference.
                for (int i = 0; i < bodyContents.Count; i++)
                {
                    switch (bodyContents[i])
                    {
                        case symbolFieldCode:
                            symbol = message.bodyContents[++i];
                            break;
                        case startTimeFieldCode:
                            startTime = DateTime.Parse(message.bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case requestTypeFieldCode:
                            // The enum's number is parsed as Int16; an out-of-range number throws
                            // OverflowException and is caught by the last catch.
                            requestType = (RequestTypes)Int16.Parse(message.bodyContents[++i]);
                            break;
                        default:
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Every failure becomes InvalidEFMsgException. The caught exception is not
                // attached, so the message text is the only detail given.
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFSymbolInfoMsg because one or more of its fields values are missing.",
                    message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFSymbolInfoMsg because it has one or more invalid fields.",
                    message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFSymbolInfoMsg because it has one or more invalid fields.",
                    message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFSymbolInfoMsg.",
                    message.ToString());
            }
        }

        public String Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public RequestTypes RequestType
        {
            get { return requestType; }
            set { requestType = value; }
        }

        /// <summary>
        /// All three fields are always written. The invariant date text has whole seconds, which
        /// DateTime.Parse in the constructor reads back.
        /// </summary>
        public override String ToString()
        {
            StringBuilder retVal = new StringBuilder();

            AppendHeader(retVal);

            AppendBodyField(retVal, symbolFieldCode, symbol);
            AppendBodyField(retVal, startTimeFieldCode, startTime.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(retVal, requestTypeFieldCode, ((short)requestType).ToString());

            return retVal.ToString();
        }
        /// <summary>
        /// Log form, with current-culture date text and the enum name for RequestType.
        /// </summary>
        public override String BuildHumanReadableString()
        {
            StringBuilder retVal = new StringBuilder();

            retVal.Append(base.BuildHumanReadableString());

            retVal.Append(" Symbol=" + Symbol);
            retVal.Append(" StartTime=" + StartTime.ToString());
            retVal.Append(" RequestType=" + RequestType.ToString());

            return retVal.ToString();
        }
    }
}
