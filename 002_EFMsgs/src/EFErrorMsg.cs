/*
 * Carries an error report made of an ErrorCodes value, optional text and the OnlySuper and
 * HasToPopUp flags. All static Convert overloads end in the five-argument one, which writes the
 * header and body fields. ToString calls it with the instance fields and OnBehalfOf as the target
 * user. The EFMsg constructor reads the same field codes back, so a field added to Convert needs a
 * matching case in that loop to survive a round trip. Text set through the Text property or the
 * text-taking constructors passes through SetSafeText, while text parsed from a message is kept as
 * received.
 */
using System;
using System.Text;

using IxnoZa.Structures;
using IxnoZa.Exceptions;

namespace EFMsgs
{
    public class EFErrorMsg : EFMsg
    {
        /// <summary>
        /// Written into the header by Convert and compared with an incoming message's msgType, so
        /// sender and receiver must agree on it.
        /// </summary>
        public const string msgTypeCode = "EF03";

        private const string errorCodeFieldCode = "5001";
        private const string textFieldCode = "58";
        private const string onlySuperFieldCode = "OSup";
        private const string hasToPopUpFieldCode = "PopUp";

        private ErrorCodes errorCode;
        private string text = null;
        private bool onlySuper = false;
        private bool hasToPopUp = false;

        public EFErrorMsg()
        {
            msgType = msgTypeCode;
        }

        public EFErrorMsg(EFMsg message) : base(message, msgTypeCode)
        {
            text = null;
            onlySuper = false;
            hasToPopUp = false;

            // - - - - - - -
            // Check whether or not the message is the proper type
            if (msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFErrorMsg because its type does not match the expected.", message.ToString());
            }
            // - - - - - - -

            try
            {
                // Body items alternate field code and value, and each case uses ++i to consume its
                // value, so the loop's own ++i lands on the next code. For example, 5001, 12, 58,
                // hello sets errorCode 12 and text hello. Unknown codes go to OnUnknownField by
                // ref, so that call can move i itself.
                for (int i = 0; i < bodyContents.Count; ++i)
                {
                    switch (bodyContents[i])
                    {
                        case errorCodeFieldCode:
                            // The cast accepts any short, even one naming no ErrorCodes member; a
                            // number outside the short range throws OverflowException, which only
                            // the bare catch below handles.
                            errorCode = (ErrorCodes)short.Parse(bodyContents[++i]);
                            break;

                        case onlySuperFieldCode:
                            // bool.Parse takes True or False in any letter case, which matches the
                            // True that Convert writes through bool.ToString.
                            onlySuper = bool.Parse(bodyContents[++i]);
                            break;

                        case hasToPopUpFieldCode:
                            hasToPopUp = bool.Parse(bodyContents[++i]);
                            break;

                        case textFieldCode:
                            // Stored as received, without the SetSafeText substitutions.
                            text = bodyContents[++i];
                            break;

                        default:
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }

            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFErrorMsg because it has one or more invalid fields.", message.ToString());
            }

            catch (InvalidEFMsgException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFErrorMsg because it has one or more invalid fields.", message.ToString());
            }

            catch
            {
                // Any exception other than FormatException or InvalidEFMsgException, such as
                // OverflowException from short.Parse, is rethrown with this more general message.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFErrorMsg.", message.ToString());
            }
        }

        /// <summary>
        /// Leaves text null and both flags false, so Convert emits only the header and the error
        /// code.
        /// </summary>
        public EFErrorMsg(ErrorCodes code)
        {
            msgType = msgTypeCode;
            errorCode = code;
        }

        public EFErrorMsg(ErrorCodes code, bool _onlySuper) : this(code)
        {
            onlySuper = _onlySuper;
        }

        public EFErrorMsg(ErrorCodes code, string text) : this(code)
        {
            // Goes through the Text setter so SetSafeText normalizes the text.
            Text = text;
        }

        public EFErrorMsg(ErrorCodes code, string text, bool _onlySuper) : this(code, _onlySuper)
        {
            Text = text;
        }

        public ErrorCodes ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        public bool OnlySuper
        {
            get { return onlySuper; }
            set { onlySuper = value; }
        }

        public bool HasToPopUp
        {
            get { return hasToPopUp; }
            set { hasToPopUp = value; }
        }

        public string Text
        {
            get { return text; }
            set { SetSafeText(value); }
        }

        /// <summary>
        /// Text is copied through its setter, so SetSafeText runs again, and a parsed text holding
        /// a newline, = or 0x01 comes out altered in the clone.
        /// </summary>
        public override object Clone()
        {
            EFErrorMsg msg = new EFErrorMsg();

            msg.CopyMsgFieldsFrom(this);

            msg.ErrorCode = ErrorCode;
            msg.Text = Text;
            msg.OnlySuper = OnlySuper;
            msg.HasToPopUp = HasToPopUp;

            return msg;
        }

        public override string ToString()
        {
            // OnBehalfOf becomes the target user; when it is null or empty the header is written
            // without one.
            return Convert(errorCode, text, OnBehalfOf, onlySuper, hasToPopUp);
        }

        /// <summary>
        /// Null clears the text. Otherwise CRLF and lone LF both become CR, 0x01 becomes '|' and
        /// '=' becomes ':', so a=1 CRLF b becomes a:1 CR b. CRLF is replaced first so it yields one
        /// CR, not two.
        /// </summary>
        public void SetSafeText(string text)
        {
            if (text == null)
            {
                this.text = null;
                return;
            }

            // Fix EOL
            this.text = text
                .Replace("\r\n", "\r")
                .Replace('\n', '\r')
                .Replace((char)0x01, '|')
                .Replace('=', ':')
                ;
        }

        /// <summary>
        /// The shorter overloads pass null text, no target user or false flags for whatever they
        /// omit.
        /// </summary>
        public static string Convert(ErrorCodes msgErrorCode)
        {
            return Convert(msgErrorCode, false);
        }

        public static string Convert(ErrorCodes msgErrorCode, bool _onlySuper)
        {
            return Convert(msgErrorCode, null, null, _onlySuper, false);
        }

        public static string Convert(ErrorCodes msgErrorCode, string targetUsername)
        {
            return Convert(msgErrorCode, null, targetUsername);
        }

        public static string Convert(ErrorCodes msgErrorCode, string text, string targetUsername)
        {
            return Convert(msgErrorCode, text, targetUsername, false, false);
        }

        /// <summary>
        /// The header and error code are always written. Text is added only when non-empty and each
        /// flag only when true, so a false flag is absent and the parser keeps its default false.
        /// For example, code 7 with onlySuper true gives field 5001 with 7 and OSup with True.
        /// </summary>
        public static string Convert(ErrorCodes msgErrorCode, string text, string targetUsername, bool _onlySuper, bool popUp)
        {
            StringBuilder sb = new StringBuilder();

            if (targetUsername != null && targetUsername.Length > 0)
                AppendHeader(sb, msgTypeCode, targetUsername);
            else
                AppendHeader(sb, msgTypeCode);
            // The code travels as its short number, which the parser reads back with short.Parse.
            AppendBodyField(sb, errorCodeFieldCode, ((short)msgErrorCode).ToString());

            if (text != null && text.Length > 0)
                AppendBodyField(sb, textFieldCode, text);

            if (_onlySuper)
                AppendBodyField(sb, onlySuperFieldCode, _onlySuper.ToString());

            if (popUp)
                AppendBodyField(sb, hasToPopUpFieldCode, popUp.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Appends to the base description and shows text only when it is non-empty.
        /// </summary>
        public override string BuildHumanReadableString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.BuildHumanReadableString());
            sb.Append(" ErrorCode=" + ErrorCode.ToString());
            sb.Append(" onlySuper=" + onlySuper.ToString());
            sb.Append(" hasToPopUp=" + hasToPopUp.ToString());
            
            if (text != null && text.Length > 0)
                sb.Append(" text=" + text);
            
            return sb.ToString();
        }
    }
}
