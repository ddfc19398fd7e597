/*
 * Carries the reply to a two-factor authentication step as a logon response of type "EF22", read
 * from and written to the key/value body of an EFMsg. The converting constructor checks the type,
 * then walks the body pairs to fill the broker, details text, token flag, response code and
 * confirmation code. It turns any parse failure into InvalidEFMsgException. ToString appends these
 * fields after the base text, so a message built by the parameterless constructor and filled
 * through the properties can be read back by the converting constructor.
 */
using IxnoZa.Exceptions;
using System;
using System.Text;

namespace EFMsgs
{
    public class EFTwoFactorAuthResponseMsg : EFSystemLogonResponseMsg
    {
        /// <summary>
        /// Sent as a byte written in decimal; for example CodeExpired goes out as "3".
        /// </summary>
        public enum Response2FACode : byte
        {
            Accepted = 0,
            InvalidCode = 1,
            AccessDeniedTooManyTries = 2,
            CodeExpired = 3,
            ErrorOnTwoFactorAuthentication = 4,
            SucessfullyRegistered = 5,
            NotRegistered = 6,
            // Names the client reads the same codes by.
            OK = Accepted,
            Success = Accepted,
            Sucess_New_Token = SucessfullyRegistered,
            /// <summary>
            /// These names share values with the codes above, so a parsed response compares equal
            /// to both, for example Success == Accepted.
            /// </summary>
            NotOK = InvalidCode
        }

        /// <summary>
        /// The parse loop matches body entries against these exact key strings, and ToString writes
        /// the same keys.
        /// </summary>
        private const string brokerFieldCode = "brCode";

        public const string twoFAmsgTypeCode = "EF22";

        private const string detailsTextFieldCode = "dtlsTextCode";

        private const string tkAcceptedFieldCode = "tkAccepCode";

        private const string responseCode = "twoFaRespCode";

        private const string confirmationFieldCode = "confCode";

        String _broker;

        Response2FACode _response;

        String _confirmationCode;

        String _detailsText = null;

        /// <summary>
        /// Stays false unless the body carries the token key, which ToString writes only when the
        /// flag is true.
        /// </summary>
        Boolean _tokenAccepted = false;

        public EFTwoFactorAuthResponseMsg()
        {
            this.msgType = twoFAmsgTypeCode;
        }

        /// <summary>
        /// Expects the body to hold key-then-value pairs, and throws InvalidEFMsgException when the
        /// type is not EF22 or a value is missing or malformed.
        /// </summary>
        public EFTwoFactorAuthResponseMsg(EFMsg message) :
            base(message)
        {
            this.msgType = twoFAmsgTypeCode;
            // msgType is set first, so this compares the incoming message's type against EF22.
            if (this.msgType != message.msgType)
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FAMsgbecause its type does not match the expected.", message.ToString());
            this.bodyContents = message.bodyContents;

            try
            {
                // Each matched key pre-increments field to read its value, and the loop's own
                // increment then lands on the next key. A key at the end with no value sends the
                // index past the end.
                for (int field = 0; field < this.bodyContents.Count; field++)
                {
                    switch(this.bodyContents[field])
                    {
                        case brokerFieldCode:
                            this._broker = this.bodyContents[++field];
                            break;
                        case detailsTextFieldCode:
                            this._detailsText = this.bodyContents[++field];
                            break;
                        case tkAcceptedFieldCode:
                            this._tokenAccepted = Boolean.Parse(this.bodyContents[++field]);
                            break;
                        case responseCode:
                            // Parsed as Int32 and cast to byte. A number outside the named codes
                            // is still stored, because the casts do not check the enum's range.
                            this._response = (Response2FACode)(Byte)Int32.Parse(this.bodyContents[++field]);
                            break;
                        case confirmationFieldCode:
                            this._confirmationCode = this.bodyContents[++field];
                            break;
                        default:
                            // field is passed by reference, so the handler can move the index over
                            // entries it consumes.
                            OnUnknownField(ref field);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg because it has one or more invalid fields.", message.ToString());
            }
            catch(InvalidEFMsgException)
            {
                // An InvalidEFMsgException raised inside the loop, such as from the unknown-field
                // handler, is rethrown with the missing-values text.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch
            {
                // Every other failure is wrapped as well, so only InvalidEFMsgException leaves
                // this constructor from the parse.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg.", message.ToString());
            }
        }

        public String Broker
        {
            get
            {
                return this._broker;
            }
            set
            {
                this._broker = value;
            }
        }



        public Boolean TokenAccepted
        {
            get
            {
                return this._tokenAccepted;
            }
            set
            {
                this._tokenAccepted = value;
            }
        }

        public String DetailsText2FA
        {
            get
            {
                return this._detailsText;
            }
            set
            {
                this._detailsText = value;
            }
        }

        public Response2FACode Response2FA
        {
            get
            {
                return this._response;
            }
            set
            {
                this._response = value;
            }
        }

        public String ConfirmationCode
        {
            get
            {
                return this._confirmationCode;
            }
            set
            {
                this._confirmationCode = value;
            }
        }

        public override String ToString()
        {
            // base.ToString() already starts with the header, so only the 2FA fields follow.
            StringBuilder parameterBuilder = new StringBuilder(base.ToString());
            if (this._broker != null)
                EFMsg.AppendBodyField(parameterBuilder, brokerFieldCode, this._broker);
            if (this._detailsText != null)
                EFMsg.AppendBodyField(parameterBuilder, detailsTextFieldCode, this._detailsText);
            if (this._tokenAccepted)
                EFMsg.AppendBodyField(parameterBuilder, tkAcceptedFieldCode, this._tokenAccepted.ToString());
            if (this._confirmationCode != null)
                EFMsg.AppendBodyField(parameterBuilder, confirmationFieldCode, this._confirmationCode);
            // The response code is always written. If it was never set, it goes out as 0, which is
            // Accepted.
            EFMsg.AppendBodyField(parameterBuilder, responseCode, ((Byte)this._response).ToString());
            return parameterBuilder.ToString();
        }
    }
}
