/*
 * Carries the EF21 two-factor authentication exchange: login, broker, the typed confirmation code,
 * a response code and two flags. The EFMsg-taking constructor reads the split body as code/value
 * pairs into private fields and turns any parse error into InvalidEFMsgException. The public
 * parameterless constructor lets a sender fill the properties instead. ToString writes those
 * fields back out and leaves login and broker out when they are null.
 */
using System;
using System.Text;
using IxnoZa.Exceptions;

namespace EFMsgs
{
    public class EFTwoFactorAuthRequestMsg : EFMsg
    {

        /// <summary>
        /// Sent and parsed as the member's byte value.
        /// </summary>
        public enum Response2FAuthServer : byte
        {
            Sent2FACodeToServer = 0,
            ErrorSending2FAConfirmationCodeToServer = 1,
            ErrorSending2FAValidationCode =2,
            ErrorOnTwoFactorAuthentication = 3,
            // Names the client sends the same codes by: the typed code goes to the server, or sending it failed.
            BrokerVerification = Sent2FACodeToServer,
            Error = ErrorSending2FAConfirmationCodeToServer
        }




        public  const string msgTypeCode = "EF21";
        private const string brokerFieldCode = "brCode";
        private const string logonAcceptedFieldCode = "logAccepted";
        private const string responseCode = "respCode";
        private const string confirmationFieldCode = "confCode";
        private const string loginFieldCode = "loginCode";
        private const string twoFactorActivatedInIntCode = "twoFacAuthActivatedInIntCode";

        private string _login;
        private string _broker;
        private string _confirmationCode;
        private Response2FAuthServer _response;
        /// <summary>
        /// This starts false and _logonAccepted starts true, so a message without these fields
        /// reads as accepted with two-factor turned off.
        /// </summary>
        private bool _twoFactorActivatedInInt = false;
        private bool _logonAccepted = true;


        public EFTwoFactorAuthRequestMsg()
        {
            msgType = msgTypeCode;
        }

        public EFTwoFactorAuthRequestMsg(EFMsg message)
            : this()
        {
            if (msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FAMsgbecause its type does not match the expected.",
                                                message.ToString());
            }
            this.bodyContents = message.bodyContents;
            try
            {
                // Each known code takes its value through ++i. A code at the very end of the list
                // puts the index out of range, and the first catch reports it as a missing value.
                for (int i = 0; i < this.bodyContents.Count; i++)
                {
                    switch (this.bodyContents[i])
                    {
                        case loginFieldCode:
                            _login = this.bodyContents[++i];
                            break;

                        case brokerFieldCode:
                            _broker = this.bodyContents[++i];
                            break;
                        case logonAcceptedFieldCode:
                            // bool.Parse accepts True or False in any letter case and throws
                            // FormatException on anything else, which the catch reports as an
                            // invalid field. ToString writes True or False, so the value
                            // round-trips.
                            _logonAccepted = bool.Parse(bodyContents[++i]);
                            break;

                        case responseCode:
                            // Parsed as an int and narrowed to byte before the enum cast; in an
                            // unchecked context 258 becomes 2.
                            _response = (Response2FAuthServer)(byte)int.Parse(bodyContents[++i]);
                            break;

                        case confirmationFieldCode:
                            _confirmationCode = bodyContents[++i];
                            break;

                        case twoFactorActivatedInIntCode:
                            _twoFactorActivatedInInt = bool.Parse(bodyContents[++i]);
                            break;

                        default:
                            OnUnknownField(ref i);
                            break;
                    }
                }

            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg because one or more of its fields values are missing.",
                                                message.ToString());
            }
            catch (FormatException e)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg because it has one or more invalid fields.",
                                                message.ToString());
            }
            catch (InvalidEFMsgException e)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg because one or more of its fields values are missing.",
                                                message.ToString());
            }
            catch
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg.",
                                                message.ToString());
            }
        }

        public string Login { get { return _login; } set { _login = value; } }

        public string Broker { get { return _broker; } set { _broker = value; } }

        public Response2FAuthServer Response { get { return _response; } set { _response = value; } }

        public bool TwoFactorActivatedInInt
        {
            get { return _twoFactorActivatedInInt; }
            set { _twoFactorActivatedInInt = value; }
        }
        public bool LogonAccepted
        {
            get { return _logonAccepted; }
            set { _logonAccepted = value; }
        }

        public string ConfirmationCode { get { return _confirmationCode; }set { _confirmationCode = value; } }
        
        /// <summary>
        /// The logon flag, response, confirmation code and activation flag are always written. The
        /// response goes out as its byte number, which the parser reads back with int.Parse.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            AppendHeader(result);
            if (_login != null)
                AppendBodyField(result, loginFieldCode, _login);
            if (_broker != null)
                AppendBodyField(result, brokerFieldCode, _broker);
            AppendBodyField(result, logonAcceptedFieldCode, _logonAccepted.ToString());
            AppendBodyField(result, responseCode, ((byte) _response).ToString());
            AppendBodyField(result, confirmationFieldCode, _confirmationCode);
            AppendBodyField(result, twoFactorActivatedInIntCode, _twoFactorActivatedInInt.ToString());
            
            return result.ToString();
        }
    }
}
