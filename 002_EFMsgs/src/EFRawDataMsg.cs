/*
 * Holds an EFraw raw data message whose body carries a byte length under code 95 and a raw data
 * string under code 96. The EFMsg-taking constructor hands the message to the base constructor,
 * checks the type, then scans the body tokens for those two codes. ToString writes both fields
 * back after the header, and BuildHumanReadableString shows them after the base text.
 */
using System;
using System.Text;
using IxnoZa.Exceptions;
using System.Globalization;


namespace EFMsgs
{
    /// <summary>
    /// Declaration of class which contains all neccesary fields for a raw data Message
    /// </summary>
    public class EFRawDataMsg : EFMsg
    {
        /// <summary>
        /// Constant representing the header string for this type of message.
        /// </summary>
        public const string msgTypeCode = "EFraw";

        /// <summary>
        /// Field Codes are codes which represent a field within a message body
        /// </summary>
        private const string rawDataLengthFieldCode = "95";
        private const string rawDataFieldCode = "96";

        // Raw Data Length is always in bytes
        private string rawData;
        /// <summary>
        /// Stays -1 when no length field is parsed or set, and ToString then writes -1.
        /// </summary>
        private int rawDataLength = -1;

        public EFRawDataMsg()
        {
            msgType = msgTypeCode;
        }
        public EFRawDataMsg(string rawData) : this()
        {
            this.rawData = rawData;
        }

        /// <summary>
        /// The base constructor receives the message together with this type's code, and the check
        /// below still throws when the incoming type is not EFraw.
        /// </summary>
        public EFRawDataMsg(EFMsg message) : base(message, msgTypeCode)
        {
            if (msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFErrorMsg because its type does not match the expected.",
                                              message.ToString());
            }

            try
            {
                for (int i = 0; i < bodyContents.Count; i++)
                {
                    switch (bodyContents[i])
                    {
                        case rawDataLengthFieldCode:
                            // The value is taken from the token right after the code. A non-number
                            // raises FormatException and a too-large number OverflowException, and
                            // both end up as InvalidEFMsgException.
                            rawDataLength = int.Parse(bodyContents[i + 1], CultureInfo.InvariantCulture);
                            break;

                        case rawDataFieldCode:
                            // The token after the code is taken as it is, with no check against
                            // rawDataLength.
                            rawData = bodyContents[i + 1];
                            break;

                        default:
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }
            catch (FormatException)
            {
                // Each catch rethrows with only the original message text, so the caught exception
                // itself is not passed on.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFErrorMsg because it has one or more invalid fields.",
                                              message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFErrorMsg because it has one or more invalid fields.",
                                              message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFErrorMsg.",
                                              message.ToString());
            }

        }

        #region Access methods
        /// <summary>
        /// Field access methods
        /// </summary>
        public string RawData
        {
            get { return rawData; }
            set { rawData = value; }
        }

        public int RawDataLength
        {
            get { return rawDataLength; }
            set { rawDataLength = value; }
        }

        #endregion

        #region EFRawDataMsg instance methods

        #region Access methods

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            AppendHeader(text);

            // Both fields are always written, length first, even when rawData is null or the
            // length is still -1.
            AppendBodyField(text, rawDataLengthFieldCode, rawDataLength.ToString());

            AppendBodyField(text, rawDataFieldCode, rawData);

          return text.ToString();
        }

        public override string BuildHumanReadableString()
        {
            StringBuilder message = new StringBuilder();

            message.Append(base.BuildHumanReadableString());
            message.Append(" RawData=" + RawData);
            message.Append(" RawDataLength=" + rawDataLength.ToString());

            return message.ToString();
        }

        #endregion
        #endregion

    }
}
