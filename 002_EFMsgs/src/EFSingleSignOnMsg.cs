/*
 * Models a single sign-on logon request that adds a token, a network login and an email to the
 * system logon request it extends. An instance is either created empty with its type code set, or
 * converted from a generic EFMsg whose type must match. Conversion walks the flat body list as
 * code/value pairs, filling the three fields and passing any other code to OnUnknownField.
 * ToString extends the base serialization by appending only the SSO fields that have values.
 */
using System;
using System.Text;

namespace EFMsgs
{
    /// <summary>
    /// Encapsulates a single sign-on log on request message and provides serialization and
    /// deserialization utilities
    /// </summary>
    public class EFSingleSignOnMsg : EFSystemLogonRequestMsg
    {
        /// <summary>
        /// Type code set by both constructors; the converting constructor rejects a message
        /// carrying any other type.
        /// </summary>
        public const string SSOmsgTypeCode = "EF24";

        /// <summary>
        /// Each field code sits in the body list directly before its value.
        /// </summary>
        public const string ssoTokenFieldCode = "SSOTok";
        public const string networkLoginFieldCode = "SSOnetLogin";
        public const string emailFieldCode = "SSOemail"; 

        private string _ssoToken;
        private string _networkLogin;
        private string _email;

    
        public EFSingleSignOnMsg()
        {
            msgType = SSOmsgTypeCode;
        }
        
        /// <summary>
        /// The base constructor runs first, then msgType is set to the SSO code, so the check
        /// compares the incoming type against this expected code.
        /// </summary>
        public EFSingleSignOnMsg(EFMsg message) : base(message)
        {
            msgType = SSOmsgTypeCode;
            if (msgType != message.msgType)
            {
                throw new IxnoZa.Exceptions.InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FAMsgbecause its type does not match the expected.", message.ToString());
            }

            // Example: a body of ["SSOTok","abc","SSOemail","x@y"] sets the token to "abc" and the
            // email to "x@y", leaving the network login null.
            bodyContents = message.bodyContents;
            try
            {
                
                for (int i = 0; i < bodyContents.Count; i++)
                {
                    switch (bodyContents[i])
                    {
                        case ssoTokenFieldCode:
                            // The pre-increment consumes the value element, so the loop's own
                            // increment lands on the next code; a code at the very end with no
                            // value throws ArgumentOutOfRangeException.
                            _ssoToken = bodyContents[++i];
                            break;

                        case networkLoginFieldCode:
                            _networkLogin = bodyContents[++i];
                            break;

                        case emailFieldCode:
                            _email = bodyContents[++i];
                            break;

                        default:
                            // Passed by reference so the handler can move the index past whatever
                            // elements it consumes.
                            OnUnknownField(ref i);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // A trailing code with no value element ends up here.
                throw new IxnoZa.Exceptions.InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (FormatException)
            {
                throw new IxnoZa.Exceptions.InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (IxnoZa.Exceptions.InvalidEFMsgException)
            {
                // An invalid-message exception raised while reading fields is replaced by one
                // carrying this message.
                throw new IxnoZa.Exceptions.InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch
            {
                throw new IxnoZa.Exceptions.InvalidEFMsgException("This EFMsg cannot be downcast to an EF2FactorAuthenticationMsg.", message.ToString());
            }
        }
  
        public string SSOToken
        {
            get
            {
                return _ssoToken;
            }
            set
            {
                _ssoToken = value;
            }
        }

        public string NetworkLogin
        {
            get
            {
                return _networkLogin;
            }
            set
            {
                _networkLogin = value;
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }

        public override string ToString()
        {
            // base.ToString() already starts with the header, so only the SSO fields follow.
            StringBuilder builder = new StringBuilder(base.ToString());

            // Null or empty fields are left out, so converting the output back leaves those fields
            // null.
            if (!string.IsNullOrEmpty(_ssoToken)) EFMsg.AppendBodyField(builder, ssoTokenFieldCode, _ssoToken);
            if (!string.IsNullOrEmpty(_networkLogin)) EFMsg.AppendBodyField(builder, networkLoginFieldCode, _networkLogin);
            if (!string.IsNullOrEmpty(_email)) EFMsg.AppendBodyField(builder, emailFieldCode, _email);

            return builder.ToString();
        }
    }
}
