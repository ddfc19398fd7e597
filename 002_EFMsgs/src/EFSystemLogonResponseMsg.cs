using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using IxnoZa.Structures;
using IxnoZa.Exceptions;

namespace EFMsgs {
    /// <summary>
    /// This class represents the system logon response message.
    /// </summary>
    ///
    public class EFSystemLogonResponseMsg : EFMsg {

        // ATTRIBUTES ----------

        /// <summary>
        /// The message type identifier for the EFSysLogonResponseMsg message.
        /// </summary>
        ///
        public const string msgTypeCode = "EF02";

        ////////////////////////////////////////////////////////////////////////////
        // FIELD CODES ----------
        ////////////////////////////////////////////////////////////////////////////

        // Header fields ----------
        // They are inherited from EFMsg.

        // Body fields ----------

        // Identificator for this message's request.
        private const string requestIDFieldCode = "5010-x";

        // Identificator for this message's response.
        private const string responseIDFieldCode = "5010";

        // The password that was sent on the Logon Request.
        private const string senderPasswordFieldCode = "554";

        // The number of subscribed message types.
        private const string numMsgSubscriptionsFieldCode = "384";

        // A message type subscription.
        private const string subscribedMsgFieldCode = "372";

        // The number of subscriptions for symbol messages.
        private const string numSymbolSubscriptionsFieldCode = "5000";

        // The symbol whose symbol-based messages will be sent by the system.
        private const string subscribedSymbolFieldCode = "55";

        // Boolean that determines if the Logon Request was accepted or denied.
        private const string acceptedFieldCode = "5011";

        // The code representing the reason why the logon was denied.
        private const string sessionRejectReasonFieldCode = "373";

        // Boolean that determines if the system is in simulation mode.
        private const string simulationFieldCode = "5030";

        // Boolean that determines if this session must work with ClientOrderIDs (true) or OrderIDs (false).
        private const string externalClientFieldCode = "5031";

        // Boolean that determines if the account is restricted or not (there are accounts that can send messages referring other accounts).
        private const string accountRestrictionFieldCode = "5032";

        // The number of BVSP accounts this login is allowed to access.
        private const string numAllowedBvspAccountsFieldCode = "5033";

        // An account number this login is allowed to access.
        private const string allowedBvspAccountFieldCode = "5034";

        // An account name this login is allowed to access.
        private const string allowedBvspAccountNameFieldCode = "5035";

        // An account id this login is allowed to access.
        private const string allowedBvspAccountIdFieldCode = "bvspAcId";

        // The number of BMF accounts this login is allowed to access.
        private const string numAllowedBmfAccountsFieldCode = "bmfAc#";

        // An account number this login is allowed to access.
        private const string allowedBmfAccountFieldCode = "bmfAcF";

        // An account name this login is allowed to access.
        private const string allowedBmfAccountNameFieldCode = "bmfAcN";

        // An account id this login is allowed to access.
        private const string allowedBmfAccountIdFieldCode = "bmfAcId";

        // The defined moment of start of the trading period of the day, after which the system starts being liberated (BV/Bovespa only).
        private const string startOfTradingDayFieldCode = "5036";

        // The defined moment of start of the trading period of the day, after which the system starts being liberated (BMF only).
        private const string startOfTradingDayBMFFieldCode = "5036BMF";

        // The defined moment of end of the trading period of the day, after which the system stops being liberated (BV/Bovespa only).
        private const string endOfTradingDayFieldCode = "5037";

        // The defined moment of end of the trading period of the day, after which the system stops receiving orders (BV/Bovespa only).
        private const string effectiveEndOfTradingDayFieldCode = "5038";

        // The defined moment of end of the trading period of the day, after which the system stops receiving orders (BMF only).
        private const string effectiveEndOfTradingDayBMFFieldCode = "x5038";

        // Boolean that specified if the user needs to change password or not.
        private const string mustChangePasswordFieldCode = "5039";

        // the number of permissions the user has.
        private const string numPermissionsCode = "5041";

        // A user's permission.
        private const string permissionsCode = "5042";

        // The server's version number.
        private const string versionNumberFieldCode = "5040";

        // The database that this server connected to.
        private const string moduleConnectedToFieldCode = "5023";

        // BI (business intelligence) user and groups which data can be accessed.
        private const string biUsersAndGroupsFieldCode = "5024";

        // Trader Robot users.
        private const string traderRobotUsersFieldCode = "TRUSERS";

        // The event's date on the server.
        private const string eventDateFieldCode = "866";

        // A day on which the system contains history data.
        private const string historyDayFieldCode = "hday";

        // The name of the server.
        private const string serverNameFieldCode = "srvName";

        // Any text that should be sent to the client.
        private const string detailsTextFieldCode = "tx";

        // The user's full name.
        private const string fullNameFieldCode = "fn";

        // The user's e-mail.
        private const string emailFieldCode = "em";

		// 2FA verification
		private const string twoFAVerificationCode = "twoFaVerif";

		// Has 2FA enabled
		private const string hasTwoFactorCode = "hasTwoFactor";

		// 2FA terminated
		private const string twoFactorAuthTerminatedCode = "twoFaTerm";

		// 2FA mandatory
		private const string twoFactorMandatoryCode = "twoFaMand";

		// The schedule of a symbol.
		private const string symbolScheduleFieldCode = "s55";

        // Start of trading day of a symbol.
        private const string symbolStartOfTradingDayFieldCode = "s5036";

        // Effective ent of trading day of a symbol.
        private const string symbolEndOfTradingDayFieldCode = "s5037";

        // Effective effective ent of trading day of a symbol.
        private const string symbolEffectiveEndOfTradingDayFieldCode = "s5038";

        // Tells which user a super user will simulate login as.
        private const string simulateLoginAsFieldCode = "simLogin";

        // Servers's hash code.
        private const string SessionHashFieldCode = "SessHash";

        // The user's login.
        private const string loginFieldCode = "loginCode";

        // The rules that must be followed when defining a new user password.
        private const string PasswordCreationRulesFieldCode = "PassRul";

        // The system/session flag that determines if fractions are supported.
        private const string useFractionFieldCode = "uFFc";

        private const string IsSimulationFieldCode = "Simul"; // Informs if system in simulation mode

        private const string PasswordResetAvailableFieldCode = "PResAv";
        // Tells whther record for sending password via e_mail has been setup
        private const string EMailRequiredOnPasswordResetFieldCode = "PResEReq";

        // Tells whther system should force to have authentication based on code (TaxPayerId) or Email account on Reset
        private const string TaxPayerIdRequiredOnPasswordResetFieldCode = "PResIdReq";

        // The response code
        private const string responseCode = "respCode";

        // Broker's 2fa code
        private const string brokerTwoFaCode = "brkTwoFaCode";

        // ---------- BODY FIELDS

        // The password that was sent on the Logon Request.
        private string senderPassword;

        // The user's login.
        private string _login;

        // The user's permission.
        private List<string> permissions;

        // BI (business intelligence) user and groups which data can be accessed.
        private List<string> biUsersAndGroups;

        // Trader Robot users.
        private List<string> traderRobotUsers = new List<string>();

        // The user's full name.
        private string fullName;

        // The user's e-mail.
        private string email;

        // The response code
        private Response2FAuth response;

        // The system/session flag that determines if fractions are supported.
        private bool useFraction = false;

        private Dictionary<string, SymbolDailySchedule> symbolDailySchedules = new Dictionary<string, SymbolDailySchedule>();
        private SystemModule moduleConnectedTo = SystemModule.BMF;

        // The list of message types subscribed by the system on Logon.
        private List<string> subscribedMsgs = new List<string>();

        // The list of symbols whose symbol-based messages will be sent by the system.
        private List<string> subscribedSymbols = new List<string>();

        // Result of the operation.
        private bool accepted = true;

        // The reason why the operation was denied.
        private SessionRejectReason sessionRejectReason = SessionRejectReason.Undefined;

        // Tells which user a super user will simulate login as.
        private string simulateLoginAs = null;

        // Text that should be sent to the client.
        private string detailsText = null;

        // The rules that must be followed when defining a new user password.
        private string passwordCreationRules = null;

        /// <summary>
        /// "Y" if the system is working in simulation mode, "N" otherwise.
        /// </summary>
        ///
        private bool simulation = false;

        /// <summary>
        /// Boolean that determines if the account is restricted or not (there are accounts that can send order messages referring other accounts).
        /// </summary>
        ///
        private bool isUnrestricted = false;

        /// <summary>
        /// Boolean that specified if the user needs to change password or not.
        /// </summary>
        ///
        private bool mustChangePassword = false;

        private bool _passwordResetAvailable = false;

        private bool _eMailRequiredOnPasswordReset = false;
        // Tells whther receiveing records for sending password via e_mail has been setup
        private bool _taxPayerIdRequiredOnPasswordReset = false;
        // Tells whther receiveing 2fa records for sending password via e_mail has been verified.
        private bool _twoFaVerification = false;
        // Tells whther receiveing has two factor enabled.
        private bool _hasTwoFactor = false;
        // Tells whther receiveing has two factor working.
        private bool _twoFaTerminated = false;
        // Tells whether two factor authentication is mandatory.
        private bool twoFactorMandatory = false;

        // The list of BVSP account numbers included in the account restriction.
        private List<KeyValuePair<string, string>> bvspAccounts = new List<KeyValuePair<string, string>>();

        // The list of BMF account numbers included in the account restriction.
        private List<KeyValuePair<string, string>> bmfAccounts = new List<KeyValuePair<string, string>>();

        // The list of BVSP account ids included in the account restriction.
        private List<int> bvspAccountIds = new List<int>();

        // The list of BMF account ids included in the account restriction.
        private List<int> bmfAccountIds = new List<int>();

        // The defined moment of start of the trading period of the day, after which the system starts being liberated (BV/Bovespa only).
        private DateTime startOfTradingDay = new DateTime();
        // The defined moment of start of the trading period of the day, after which the system starts being liberated (BMF only).
        private DateTime startOfTradingDayBMF = new DateTime();

        // The defined moment of end of the trading period of the day, after which the system stops being liberated (BV/Bovespa only).
        private DateTime endOfTradingDay = new DateTime();

        // The defined moment of end of the trading period of the day, after which the system stops receiving orders (BV/Bovespa only).
        private DateTime effectiveEndOfTradingDay = new DateTime();
        // The defined moment of end of the trading period of the day, after which the system stops receiving orders (BMF only).
        private DateTime effectiveEndOfTradingDayBMF = new DateTime();

        // The event's date on the server.
        private DateTime serverDateTime = DateTime.MinValue;

        // The server's version number.
        private int versionNumber = -1;

        // A list of all history days available.
        private List<DateTime> historyDays = new List<DateTime>();

        // The name of the server.
        private string serverName = null;

        // The client's name.
        private string clientName = null;

        // The client's authenticator.
        private string clientAuthentication = null;

        // Identificator for this message's response.
        private string responseID = null;

        // Identificator for this message's request.
        private string requestID = null;

        // Hash Code for the main server.
        private string sessionHash = null;

        private bool _isSimulation = false;

        private string brokerCode = null;

        public enum Response2FAuth : byte
        {
            TwoFAVerificationSent = 0,
            ErrorSending2FAValidationCode = 1,
            ErrorOnTwoFactorAuthentication = 2,
        }

        // CONSTRUCTORS ----------

        public EFSystemLogonResponseMsg() {
            msgType = msgTypeCode;
        }

        // FUNCTIONS constructor ----------
        /// <summary>
        /// This constructor is used to create a suitably typed EFSystemLogonResponseMsg from a generic EFMsg.
        /// The message type of the EFMsg object must correspond to the type of messages this class represents.
        /// </summary>
        /// <param name="message">A generic EF message.</param>
        ///
        public EFSystemLogonResponseMsg(EFMsg message) : this() {

            // Besides its own type, a message of type "EF22" is also accepted and parsed with this
            // same field layout.
            if (msgType != message.msgType)
                if (message.msgType != "EF22")
                    throw new InvalidEFMsgException("This EFMsg cannot be downcast to an "
                                                    + "EFSystemLogonResponseMsg because its type does not match the expected.",
                                                    message.ToString());

            // The body list is shared with the source message rather than copied, so later changes
            // to either list show up in both.
            bodyContents = message.bodyContents;

            try {

                int i;
                // The body is a flat list of alternating codes and values. Each case consumes its
                // value with ++i, and the loop's i++ then moves on to the next code.
                for (i = 0; i < bodyContents.Count; i++) {

                    switch (bodyContents[i]) {

                        case useFractionFieldCode:
                            useFraction = Boolean.Parse(bodyContents[++i]);
                            break;

                        case responseIDFieldCode:
                            responseID = bodyContents[++i];
                            break;

                        case requestIDFieldCode:
                            requestID = bodyContents[++i];
                            break;

                        case senderPasswordFieldCode:
                            senderPassword = bodyContents[++i];
                            break;

                        // The count is skipped because the list is rebuilt from the repeated
                        // entries that follow, so a count that disagrees with them has no effect.
                        case numMsgSubscriptionsFieldCode:
                            i += 1;
                            break;

                        case subscribedMsgFieldCode:
                            subscribedMsgs.Add(bodyContents[++i]);
                            break;

                        case numSymbolSubscriptionsFieldCode:
                            i += 1;
                            break;

                        case subscribedSymbolFieldCode:
                            subscribedSymbols.Add(bodyContents[++i]);
                            break;

                        case acceptedFieldCode:
                            accepted = Boolean.Parse(bodyContents[++i]);
                            break;

                        case PasswordResetAvailableFieldCode:
                            
                            _passwordResetAvailable = Boolean.Parse(bodyContents[++i]);
                            break;

                        case EMailRequiredOnPasswordResetFieldCode:

                            _eMailRequiredOnPasswordReset = Boolean.Parse(bodyContents[++i]);
                            break;
                        
                        case TaxPayerIdRequiredOnPasswordResetFieldCode:

                            _taxPayerIdRequiredOnPasswordReset = Boolean.Parse(bodyContents[++i]);
                            break;

                        case sessionRejectReasonFieldCode:
                            // The value is parsed as a 16-bit integer and cast without range
                            // checking. An undefined number becomes an unnamed enum value rather
                            // than an error.
                            sessionRejectReason = (SessionRejectReason)Int16.Parse(bodyContents[++i]);
                            break;

                        case simulationFieldCode:
                            simulation = Boolean.Parse(bodyContents[++i]);
                            break;

						case hasTwoFactorCode:
							_hasTwoFactor = Boolean.Parse(bodyContents[++i]);
							break;

						case twoFactorAuthTerminatedCode:
							_twoFaTerminated = Boolean.Parse(bodyContents[++i]);
							break;

						case twoFactorMandatoryCode:
						       twoFactorMandatory = Boolean.Parse(bodyContents[++i]);
							break;

						case twoFAVerificationCode:
							 _twoFaVerification = Boolean.Parse(bodyContents[++i]);
							break;

						case mustChangePasswordFieldCode:
                            mustChangePassword = Boolean.Parse(bodyContents[++i]);
                            break;

                        case accountRestrictionFieldCode:
                            IsUnrestricted = Boolean.Parse(bodyContents[++i]);
                            break;
                       
                        // Both account counts are skipped. Each account list is built only from
                        // the name-led groups that follow.
                        case numAllowedBvspAccountsFieldCode:
                        case numAllowedBmfAccountsFieldCode:
                            i += 1;
                            break;

                        // An account arrives as three entries: name code, name, number code,
                        // number. The number's code is skipped without being checked, so the order
                        // name before number is required. For example, "5035","Acme","5034","123"
                        // gives the pair ("Acme","123").
                        case allowedBvspAccountNameFieldCode:
                            string key_BVSP = bodyContents[++i];
                            i += 1; // skips allowedBvspAccountFieldCode
                            string value_BVSP = bodyContents[++i];
                            bvspAccounts.Add(new KeyValuePair<string, string>(key_BVSP, value_BVSP));
                            break;
                        
                        // Same three-entry layout as the BVSP accounts. The number must directly
                        // follow its name with one code between them.
                        case allowedBmfAccountNameFieldCode:
                            string key_BMF = bodyContents[++i];
                            i += 1; // skips allowedBmfAccountFieldCode
                            string value_BMF = bodyContents[++i];
                            bmfAccounts.Add(new KeyValuePair<string, string>(key_BMF, value_BMF));
                            break;

                        case startOfTradingDayFieldCode:
                            // Times are parsed with the invariant culture to match ToString, which
                            // writes them with the invariant culture. A culture-specific format
                            // would break the round trip.
                            startOfTradingDay = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case startOfTradingDayBMFFieldCode:
                            startOfTradingDayBMF = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case endOfTradingDayFieldCode:
                            endOfTradingDay = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case effectiveEndOfTradingDayFieldCode:
                            effectiveEndOfTradingDay = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case effectiveEndOfTradingDayBMFFieldCode:
                            effectiveEndOfTradingDayBMF = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case numPermissionsCode:
                            i += 1; // ignore this
                            break;

                        case permissionsCode:
                            // The permission list stays null until the first permission arrives,
                            // so a message without permissions yields a null Permissions list, not
                            // an empty one.
                            if (permissions == null) permissions = new List<string>();

                            permissions.Add(bodyContents[++i]);
                            break;

                        case versionNumberFieldCode:
                            versionNumber = Int32.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case moduleConnectedToFieldCode:
                            // The module is parsed as a byte. Values above 255 throw
                            // FormatException's sibling OverflowException, which ends up in the
                            // catch-all below.
                            moduleConnectedTo = (SystemModule)byte.Parse(bodyContents[++i]);
                            break;

                        case traderRobotUsersFieldCode:
                            if (traderRobotUsers == null) traderRobotUsers = new List<string>();

                            traderRobotUsers.Add(bodyContents[++i]);
                            break;

                        case biUsersAndGroupsFieldCode:
                            if (biUsersAndGroups == null) biUsersAndGroups = new List<string>();
                            
                            biUsersAndGroups.Add(bodyContents[++i]);
                            break;

                        case allowedBvspAccountIdFieldCode:
                            bvspAccountIds.Add(Int32.Parse(bodyContents[++i], CultureInfo.InvariantCulture));
                            break;

                        case allowedBmfAccountIdFieldCode:
                            bmfAccountIds.Add(Int32.Parse(bodyContents[++i], CultureInfo.InvariantCulture));
                            break;

                        case eventDateFieldCode:
                            // Server time is taken as UTC when the text carries no zone. Parse
                            // then converts it to local time, since AdjustToUniversal is not
                            // given.
                            serverDateTime = DateTime.Parse(bodyContents[++i], 
                                                            CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                            break;
                        
                        case serverNameFieldCode:
                            serverName = bodyContents[++i];
                            break;

                        case fullNameFieldCode:
                            this.fullName = bodyContents[++i];
                            break;

                        case emailFieldCode:
                            this.email = bodyContents[++i];
                            break;
                        
                        case historyDayFieldCode:
                            historyDays.Add(DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture));
                            break;

                        case detailsTextFieldCode:
                            detailsText = bodyContents[++i];
                            break;

                        // A schedule is a fixed group of seven entries: symbol, then three
                        // code/time pairs in the order start, effective end, end. The codes are
                        // skipped unchecked, which is why ToString writes them in exactly that
                        // order.
                        case symbolScheduleFieldCode:
                            string symbol = bodyContents[++i];
                            i += 1; // symbolStartOfTradingDayFieldCode
                            DateTime symStartOfTradingDay = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            i += 1; // symbolEffectiveEndOfTradingDayFieldCode
                            DateTime symEffEndOfTradingDay = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            i += 1; // symbolEndOfTradingDayFieldCode
                            DateTime symEndOfTradingDay = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            if (symbolDailySchedules == null) symbolDailySchedules = new Dictionary<string, SymbolDailySchedule>();
                            // Only the first schedule for a symbol is kept. Later duplicates are
                            // parsed, so bad times still fail, but they are then dropped.
                            if (!symbolDailySchedules.ContainsKey(symbol))
                                symbolDailySchedules.Add(symbol, new SymbolDailySchedule(symbol, symStartOfTradingDay,
                                                                                         symEffEndOfTradingDay, symEndOfTradingDay));
                            break;

                        case simulateLoginAsFieldCode:
                            simulateLoginAs = bodyContents[++i];
                            break;

                        case SessionHashFieldCode:
                            sessionHash = bodyContents[++i];
                            break;

                        case PasswordCreationRulesFieldCode:
                            passwordCreationRules = bodyContents[++i];
                            break;

                        case IsSimulationFieldCode:
                            _isSimulation = bool.Parse(bodyContents[++i]);
                            break;

                        case loginFieldCode:
                            _login = bodyContents[++i];
                            break;

                        case responseCode:
                            // The value is parsed as a 32-bit integer but then truncated to a
                            // byte. For example, 257 becomes 1 (ErrorSending2FAValidationCode).
                            response = (Response2FAuth)(byte)Int32.Parse(bodyContents[++i]);
                            break;

                        case brokerTwoFaCode:
                            brokerCode = bodyContents[++i];
                            break;

                        default:
                            // Unknown codes are handed to the base class, which is given i by
                            // reference so it can step over whatever value the field has.
                            OnUnknownField(ref i); //ignore it so we can go on with the parsing.
                            break;
                    }
                }
            } catch (ArgumentOutOfRangeException) {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an "
                                                + "EFSystemLogonResponseMsg because one or more of its fields "
                                                + "values are missing.",
                                                message.ToString());
            } catch (FormatException) {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an "
                                                + "EFSystemLogonResponseMsg because it has one or more invalid fields.",
                                                message.ToString());
            } catch (InvalidEFMsgException) {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an "
                                                + "EFSystemLogonResponseMsg because one or more of its fields "
                                                + "values are missing.",
                                                message.ToString());
            } catch {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an "
                                                + "EFSystemLogonResponseMsg.",
                                                message.ToString());
            }
        }

        // FUNCTIONS constructor ----------
        /// <summary>
        /// This is the copy constructor.
        /// It copies the parameter data into a new object.
        /// </summary>
        /// <param name="other">The object to be cloned in this constructor.</param>
        public EFSystemLogonResponseMsg(EFSystemLogonResponseMsg other) : base(other, msgTypeCode) {
            // The schedule dictionary is copied, but the SymbolDailySchedule objects inside it are
            // shared with the source.
            symbolDailySchedules = new Dictionary<string, SymbolDailySchedule>(other.SymbolDailySchedules);
            this.moduleConnectedTo = other.moduleConnectedTo;
            this.senderPassword = other.senderPassword;
            this.accepted = other.accepted;
            this.sessionRejectReason = other.sessionRejectReason;
            this.simulateLoginAs = other.simulateLoginAs;
            this.detailsText = other.detailsText; // this is a string and string is "immutable"
            this.simulation = other.simulation;
            this.isUnrestricted = other.isUnrestricted;

            this.mustChangePassword = other.mustChangePassword;

            this.startOfTradingDay = other.startOfTradingDay;
            this.startOfTradingDayBMF = other.startOfTradingDayBMF;
            this.endOfTradingDay = other.endOfTradingDay;
            this.effectiveEndOfTradingDay = other.effectiveEndOfTradingDay;
            this.effectiveEndOfTradingDayBMF = other.effectiveEndOfTradingDayBMF;
            this.serverDateTime = other.serverDateTime;
            this.versionNumber = other.versionNumber;
            this.serverName = other.serverName;
            this.clientName = other.clientName;
            this.clientAuthentication = other.clientAuthentication;
            this.responseID = other.responseID;
            this.requestID = other.requestID;
            this.sessionHash = other.sessionHash;
            this.passwordCreationRules = other.passwordCreationRules;
            useFraction = other.useFraction;

            // The two-factor flags, fullName, email, _login, response, brokerCode and _isSimulation
            // are carried over to the copy as well.
            _twoFaVerification = other._twoFaVerification;
            _hasTwoFactor = other._hasTwoFactor;
            _twoFaTerminated = other._twoFaTerminated;
            twoFactorMandatory = other.twoFactorMandatory;
            response = other.response;
            fullName = other.fullName;
            email = other.email;
            _login = other._login;
            brokerCode = other.brokerCode;
            _isSimulation = other._isSimulation;
            _passwordResetAvailable = other._passwordResetAvailable;
            _eMailRequiredOnPasswordReset = other._eMailRequiredOnPasswordReset;
            _taxPayerIdRequiredOnPasswordReset = other._taxPayerIdRequiredOnPasswordReset;

            // Null lists stay null in the copy so that the null-versus-empty distinction that
            // ToString and the log line rely on is kept.
            if (other.permissions != null) permissions = new List<string>(other.permissions);
            if (other.biUsersAndGroups != null) biUsersAndGroups = new List<string>(other.biUsersAndGroups);

            subscribedMsgs.AddRange(other.subscribedMsgs);
            subscribedSymbols.AddRange(other.subscribedSymbols);
            // KeyValuePair is a struct, so the account pairs are copied by value. Their strings
            // are immutable.
            bvspAccounts.AddRange(other.bvspAccounts);
            bvspAccountIds.AddRange(other.bvspAccountIds);
            bmfAccounts.AddRange(other.bmfAccounts);
            bmfAccountIds.AddRange(other.bmfAccountIds);

            traderRobotUsers.AddRange(other.traderRobotUsers);

            historyDays.AddRange(other.historyDays);
        }

        public Dictionary<string, SymbolDailySchedule> SymbolDailySchedules {
            get {
                return symbolDailySchedules;
            }

            set {
                this.symbolDailySchedules = value;
            }
        }

        public bool UseFraction {
            get {
                return useFraction;
            }
            set {
                useFraction = value;
            }
        }

        public SystemModule ModuleConnectedTo {
            get {
                return moduleConnectedTo;
            }

            set {
                this.moduleConnectedTo = value;
            }
        }

        public DateTime StartOfTradingDay {
            get {
                return startOfTradingDay;
            }

            set {
                this.startOfTradingDay = value;
            }
        }

        public DateTime StartOfTradingDayBMF {
            get {
                return startOfTradingDayBMF;
            }

            set {
                this.startOfTradingDayBMF = value;
            }
        }

        public string ResponseID {
            get {
                return responseID;
            }

            set {
                this.responseID = value;
            }
        }

        public string Login {
            get {
                return _login;
            }
            set {
                this._login = value;
            }
        }

        public Response2FAuth Response {
            get {
                return response;
            }
            set {
                response = value;
            }
        }

        public string RequestID {
            get {
                return requestID;
            }

            set {
                this.requestID = value;
            }
        }

        public DateTime EndOfTradingDay{
            get {
                return endOfTradingDay;
            }
            set {
                this.endOfTradingDay = value;
            }
        }

        public DateTime EffectiveEndOfTradingDay{
            get {
                return effectiveEndOfTradingDay;
            }
            set {
                this.effectiveEndOfTradingDay = value;
            }
        }

        public DateTime EffectiveEndOfTradingDayBMF{
            get {
                return effectiveEndOfTradingDayBMF;
            }
            set {
                this.effectiveEndOfTradingDayBMF = value;
            }
        }

        public DateTime ServerDateTime {
            get {
                return serverDateTime;
            }

            set {
                this.serverDateTime = value;
            }
        }

        public string ServerName {
            get {
                return serverName;
            }

            set {
                this.serverName = value;
            }
        }

        public string BrokerCode {
            get {
                return brokerCode;
            }

            set {
                this.brokerCode = value;
            }
        }

        public List<KeyValuePair<string, string>> BvspAccounts {
            get {
                return bvspAccounts;
            }
            set {
                bvspAccounts = value;
            }
        }

        public List<KeyValuePair<string, string>> BmfAccounts {
            get {
                return bmfAccounts;
            }
            set {
                bmfAccounts = value;
            }
        }

        public List<int> BvspAccountIds {
            get {
                return bvspAccountIds;
            }

            set {
                this.bvspAccountIds = value;
            }
        }

        public List<int> BmfAccountIds {
            get {
                return bmfAccountIds;
            }

            set {
                this.bmfAccountIds = value;
            }
        }

        public string SenderPassword {
            get {
                return senderPassword;
            }

            set {
                this.senderPassword = value;
            }
        }

        public List<string> SubscribedMsgs {
            get {
                return subscribedMsgs;
            }

            set {
                this.subscribedMsgs = value;
            }
        }

        public List<string> SubscribedStocks {
            get {
                return subscribedSymbols;
            }

            set {
                this.subscribedSymbols = value;
            }
        }

        public bool Accepted {
            get {
                return accepted;
            }

            set {
                this.accepted = value;
            }
        }

        public SessionRejectReason SessionRejectReason {
            get {
                return sessionRejectReason;
            }

            set {
                this.sessionRejectReason = value;
            }
        }

        public string DetailsText {
            get {
                return detailsText;
            }

            set {
                this.detailsText = value;
            }
        }

        public bool Simulation {
            get {
                return simulation;
            }

            set {
                this.simulation = value;
            }
        }

        public bool TwoFAVerification {
            get {
                return _twoFaVerification;
            }

            set {
                _twoFaVerification = value;
            }
        }

        public bool HasTwoFactorAuthentication {
            get {
                return _hasTwoFactor;
            }

            set {
                _hasTwoFactor = value;
            }
        }

        public bool TwoFactorTerminated {
            get {
                return _twoFaTerminated;
            }

            set {
                _twoFaTerminated = value;
            }
        }

        public bool TwoFactorMandatory {
            get {
                return twoFactorMandatory;
            }
            set {
                twoFactorMandatory = value;
            }
        }

        public bool MustChangePassword {
            get {
                return mustChangePassword;
            }

            set {
                this.mustChangePassword = value;
            }
        }

        public bool IsUnrestricted {
            get {
                return isUnrestricted;
            }
            set {
                this.isUnrestricted = value;
            }
        }

        public bool PasswordResetAvailable {

            get {
                return _passwordResetAvailable;
            }

            set {
                _passwordResetAvailable = value;
            }
        }

        public bool EMailRequiredOnPasswordReset {
            
            get {
                return _eMailRequiredOnPasswordReset;
            }

            set {
                _eMailRequiredOnPasswordReset = value;
            }
        }

        public bool TaxPayerIdRequiredOnPasswordReset {
            
            get {
                return _taxPayerIdRequiredOnPasswordReset;
            }

            set {
                _taxPayerIdRequiredOnPasswordReset = value;
            }
        }

        public List<string> Permissions {
            get {
                return permissions;
            }

            set {
                permissions = value;
            }
        }

        public int VersionNumber {
            get {
                return versionNumber;
            }

            set {
                this.versionNumber = value;
            }
        }

        public List<string> BiUsersAndGroups {
            get {
                return biUsersAndGroups;
            }

            set {
                this.biUsersAndGroups = value;
            }
        }

        public List<string> TraderRobotUsers {
            get {
                return traderRobotUsers;
            }

            set {
                this.traderRobotUsers = value;
            }
        }

        public List<DateTime> HistoryDays {
            get {
                return historyDays;
            }
        }

        public string FullName {
            get {
                return fullName;
            }

            set {
                this.fullName = value;
            }
        }

        public string Email {
            get {
                return email;
            }

            set {
                this.email = value;
            }
        }

        public string ClientName {
            get {
                return clientName;
            }

            set {
                this.clientName = value;
            }
        }

        public string ClientAuthentication {
            get {
                return clientAuthentication;
            }

            set {
                this.clientAuthentication = value;
            }
        }

        public string SimulateLoginAs {
            get {
                return simulateLoginAs;
            }

            set {
                this.simulateLoginAs = value;
            }
        }

        public string PasswordCreationRules {
            get {
                return passwordCreationRules;
            }

            set {
                this.passwordCreationRules = value;
            }
        }

        public bool IsSimulation {

            get {
                return _isSimulation;
            }
            set {
                this._isSimulation = value;
            }
        }

        public string SessionHash {
            get {
                return sessionHash;
            }
            set {
                if (value != null && value.Trim().Length > 0)
                    sessionHash = value.Replace(Environment.NewLine, " - ")
                                       .Replace("=", "::")
                                       .Replace('\u0001', '_');
            }
        }

        // FUNCTIONS ----------
        /// <summary>
        /// Used to make a copy of this object.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone() {
            EFSystemLogonResponseMsg msg = new EFSystemLogonResponseMsg(this);

            return msg;
        }

        /// <summary>
        /// Used to convert this object into a string representation in the
        /// management protocol format.
        /// </summary>
        /// <returns>The management protocol string that represents this object.</returns>
        public override string ToString() {

            // The starting capacity is only an estimate. The StringBuilder grows as needed, so a
            // low value costs only reallocations.
            int estimatedCapacity = 40;
            if (permissions != null)
                estimatedCapacity +=  8 * permissions.Count;

            StringBuilder buffer = new StringBuilder(estimatedCapacity);
            AppendHeader(buffer);

            if (senderPassword != null
                && senderPassword.Length > 0) {
                AppendBodyField(buffer, senderPasswordFieldCode, senderPassword);
            }

            if (subscribedMsgs != null
                && subscribedMsgs.Count > 0) {

                // Each count is written just before its entries so the format matches the one the
                // parser skips over. The parser itself never reads the count.
                AppendBodyField(buffer, numMsgSubscriptionsFieldCode, subscribedMsgs.Count.ToString());

                foreach (String msgType in subscribedMsgs) {
                    AppendBodyField(buffer, subscribedMsgFieldCode, msgType);
                }
            }

            if (subscribedSymbols != null
                && subscribedSymbols.Count > 0) {

                AppendBodyField(buffer, numSymbolSubscriptionsFieldCode, subscribedSymbols.Count.ToString());

                foreach (String symbol in subscribedSymbols) {
                    AppendBodyField(buffer, subscribedSymbolFieldCode, symbol);
                }
            }

            if (permissions != null
                && permissions.Count > 0) {

                AppendBodyField(buffer, numPermissionsCode, permissions.Count.ToString());

                foreach (string perm in permissions)
                    AppendBodyField(buffer, permissionsCode, perm);
            }

            // BMF is the default on both sides, so it is omitted. A missing field parses back as
            // BMF.
            if (moduleConnectedTo != SystemModule.BMF) {
                AppendBodyField(buffer, moduleConnectedToFieldCode, ((byte)moduleConnectedTo).ToString());
            }

            // Accepted is written only when false, since the parser defaults it to true.
            if (!accepted)
                AppendBodyField(buffer, acceptedFieldCode, accepted.ToString());

            if (_passwordResetAvailable)
                AppendBodyField(buffer, PasswordResetAvailableFieldCode, _passwordResetAvailable.ToString());

            if (_eMailRequiredOnPasswordReset)
                AppendBodyField(buffer, EMailRequiredOnPasswordResetFieldCode, _eMailRequiredOnPasswordReset.ToString());

            if (_taxPayerIdRequiredOnPasswordReset)
                AppendBodyField(buffer, TaxPayerIdRequiredOnPasswordResetFieldCode, _taxPayerIdRequiredOnPasswordReset.ToString());
            
            // Undefined is the parser's default, so it is left out. Other values go out as their
            // 16-bit numbers, the width the parser reads.
            if (sessionRejectReason != SessionRejectReason.Undefined)
                AppendBodyField(buffer, sessionRejectReasonFieldCode, ((short)sessionRejectReason).ToString());

            if (detailsText != null)
                AppendBodyField(buffer, detailsTextFieldCode, detailsText);

            // These flags and the five trading-day times are always written, even at their
            // defaults. An unset time goes out as DateTime.MinValue in invariant format.
            AppendBodyField(buffer, simulationFieldCode, simulation.ToString());
            AppendBodyField(buffer, accountRestrictionFieldCode, IsUnrestricted.ToString());
            AppendBodyField(buffer, mustChangePasswordFieldCode, mustChangePassword.ToString());
            AppendBodyField(buffer, startOfTradingDayFieldCode,
                            startOfTradingDay.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(buffer, startOfTradingDayBMFFieldCode,
                            startOfTradingDayBMF.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(buffer, endOfTradingDayFieldCode,
                            endOfTradingDay.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(buffer, effectiveEndOfTradingDayFieldCode,
                            effectiveEndOfTradingDay.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(buffer, effectiveEndOfTradingDayBMFFieldCode,
                            effectiveEndOfTradingDayBMF.ToString(CultureInfo.InvariantCulture));

            if (PasswordCreationRules != null) {
                AppendBodyField(buffer, PasswordCreationRulesFieldCode, PasswordCreationRules);
            }

            if (_isSimulation) {
                AppendBodyField(buffer, IsSimulationFieldCode, _isSimulation.ToString());
            }

            if (responseID != null
                && responseID.Length > 0)
                AppendBodyField(buffer, responseIDFieldCode, responseID);

            // Fractions are advertised only when Version.Number is at least 80. For a lower
            // Version.Number, UseFraction is dropped and the peer parses false.
            if (useFraction && Version.Number >= 80)
                AppendBodyField(buffer, useFractionFieldCode, useFraction.ToString());

            if (requestID != null
                && requestID.Length > 0)
                AppendBodyField(buffer, requestIDFieldCode, requestID);

            if (serverDateTime != DateTime.MinValue)
                AppendBodyField(buffer, eventDateFieldCode, serverDateTime.ToString(CultureInfo.InvariantCulture));

            if (serverName != null)
                AppendBodyField(buffer, serverNameFieldCode, serverName);

            if (fullName != null)
                AppendBodyField(buffer, fullNameFieldCode, fullName);

            if (email != null)
                AppendBodyField(buffer, emailFieldCode, email);

            // The version number is always sent. -1 means it was never set.
            AppendBodyField(buffer, versionNumberFieldCode, versionNumber.ToString(CultureInfo.InvariantCulture));

            // Each account is written as its name field followed by its number field. The parser
            // depends on that order and reads the number two entries after the name.
            if (bvspAccounts.Count > 0) {
                AppendBodyField(buffer, numAllowedBvspAccountsFieldCode, bvspAccounts.Count.ToString());

                foreach(KeyValuePair<string, string> accountInfo in bvspAccounts) {
                    EFMsg.AppendBodyField(buffer, allowedBvspAccountNameFieldCode, accountInfo.Key);
                    EFMsg.AppendBodyField(buffer, allowedBvspAccountFieldCode, accountInfo.Value);
                }
            }

            if (bmfAccounts.Count > 0) {
                AppendBodyField(buffer, numAllowedBmfAccountsFieldCode, bmfAccounts.Count.ToString());

                foreach(KeyValuePair<string, string> accountInfo in bmfAccounts) {
                    EFMsg.AppendBodyField(buffer, allowedBmfAccountNameFieldCode, accountInfo.Key);
                    EFMsg.AppendBodyField(buffer, allowedBmfAccountFieldCode, accountInfo.Value);
                }
            }

            if (biUsersAndGroups != null && biUsersAndGroups.Count != 0) {
                foreach (string biUsersGrp in biUsersAndGroups)
                    AppendBodyField(buffer, biUsersAndGroupsFieldCode, biUsersGrp);
            }

            if (traderRobotUsers != null && traderRobotUsers.Count > 0) {
                foreach (string trUsers in traderRobotUsers)
                    AppendBodyField(buffer, traderRobotUsersFieldCode, trUsers.Trim());
            }

            if (bvspAccountIds != null) {
                foreach (int bvspAccId in bvspAccountIds)
                    AppendBodyField(buffer, allowedBvspAccountIdFieldCode, bvspAccId.ToString(CultureInfo.InvariantCulture));
            }

            if (bmfAccountIds != null) {
                foreach (int bmfAccId in bmfAccountIds)
                    AppendBodyField(buffer, allowedBmfAccountIdFieldCode, bmfAccId.ToString(CultureInfo.InvariantCulture));
            }

            if (historyDays != null) {
                foreach (DateTime day in historyDays)
                    AppendBodyField(buffer, historyDayFieldCode, day.ToString(CultureInfo.InvariantCulture));
            }

            // Each schedule's four fields are written in the order the parser reads them: symbol,
            // start, effective end, end. The end field uses a different code from the effective
            // end, but the parser skips both codes.
            if (SymbolDailySchedules != null) {
                for (int k = 0; k < SymbolDailySchedules.Count; k++) {
                    SymbolDailySchedule schedule = SymbolDailySchedules.ElementAt(k).Value;
                    AppendBodyField(buffer, symbolScheduleFieldCode, schedule.Symbol);
                    AppendBodyField(buffer, symbolStartOfTradingDayFieldCode,
                                    schedule.StartOfTradingDay.ToString(CultureInfo.InvariantCulture));
                    AppendBodyField(buffer, symbolEffectiveEndOfTradingDayFieldCode,
                                    schedule.EffectiveEndOfTradingDay.ToString(CultureInfo.InvariantCulture));
                    AppendBodyField(buffer, symbolEndOfTradingDayFieldCode,
                                    schedule.EndOfTradingDay.ToString(CultureInfo.InvariantCulture));
                }
            }

			// The two-factor flags and the response code are always written. The response code
			// goes out as a byte, which the parser reads back through Int32.
			AppendBodyField(buffer, twoFAVerificationCode, _twoFaVerification.ToString());
			AppendBodyField(buffer, hasTwoFactorCode, _hasTwoFactor.ToString());
			AppendBodyField(buffer, twoFactorMandatoryCode, TwoFactorMandatory.ToString());
			AppendBodyField(buffer, twoFactorAuthTerminatedCode, _twoFaTerminated.ToString());
			AppendBodyField(buffer, responseCode, ((byte)response).ToString());

			if (_login != null) {
                AppendBodyField(buffer, loginFieldCode, _login);
            }

            if (brokerCode != null) {
                AppendBodyField(buffer, brokerTwoFaCode, brokerCode);
            }

            if (simulateLoginAs != null) {
                AppendBodyField(buffer, simulateLoginAsFieldCode, simulateLoginAs);
            }

            if (sessionHash != null) {
                AppendBodyField(buffer, SessionHashFieldCode, sessionHash);
            }

            return buffer.ToString();
        }

        public override string BuildHumanReadableString() {
            StringBuilder s = new StringBuilder(128);
            s.Append(base.BuildHumanReadableString());
            s.Append(" msgType=EFSystemLogonResponseMsg");
            s.Append(" StartOfTradingDay=" + StartOfTradingDay.ToString());
            s.Append(" StartOfTradingDayBMF=" + StartOfTradingDayBMF.ToString());
            s.Append(" EndOfTradingDay=" + EndOfTradingDay.ToString());
            s.Append(" EffectiveEndOfTradingDay=" + EffectiveEndOfTradingDay.ToString());
            s.Append(" EffectiveEndOfTradingDayBMF=" + EffectiveEndOfTradingDayBMF.ToString());
            if (serverDateTime != DateTime.MinValue)
                s.Append(" ServerDateTime=" + serverDateTime.ToString());
            if (serverName != null) {
                s.Append(" ServerName=");
                s.Append(serverName);
            }
            s.Append(" BvspAccounts=");
            foreach (KeyValuePair<string, string> accountInfo in BvspAccounts)
                s.Append("[" + accountInfo.Key + "," + accountInfo.Value + "] ");
            s.Append(" BmfAccounts=");
            foreach (KeyValuePair<string, string> accountInfo in BmfAccounts)
                s.Append("[" + accountInfo.Key + "," + accountInfo.Value + "] ");
            // The password is masked whenever it is non-empty. A null or empty password is printed
            // as is, so the log never contains real password text.
            s.Append(" SenderPassword=" + (string.IsNullOrEmpty(SenderPassword) ? SenderPassword : "****"));
            s.Append(" SubscribedMsgs=");
            foreach (string msgT in SubscribedMsgs)
                s.Append(msgT + ", ");
            s.Append(" SubscribedStocks=");
            foreach (string symb in SubscribedStocks)
                s.Append(symb + ", ");
            s.Append(" Accepted=" + Accepted.ToString());
            s.Append(" SessionRejectReason=" + SessionRejectReason.ToString());
            if (detailsText != null)
                s.Append(" DetailsText=" + detailsText);
            s.Append(" Simulation=" + Simulation.ToString());
            s.Append(" IsUnrestricted=" + IsUnrestricted.ToString());
            s.Append(" MustChangePassword=" + MustChangePassword.ToString());
            s.Append(" ModuleConnectedTo=" + ModuleConnectedTo.ToString());
            s.Append(" ResponseID=" + ResponseID);
            s.Append(" RequestID=" + RequestID);
            s.Append(" Permissions=");
            if (Permissions != null) {
                foreach (string p in Permissions)
                    s.Append(p + ", ");
            }
            s.Append(" VersionNumber=" + VersionNumber.ToString());
            if (BiUsersAndGroups != null) {
                s.Append(" BiUsersAndGroups=");
                for (int i = 0; i < BiUsersAndGroups.Count; i++) {
                    if (i != 0) s.Append(',');
                    s.Append(BiUsersAndGroups[i]);
                }
            }
            if (traderRobotUsers != null) {
                s.Append(" TraderRobotUsers=");
                for (int i = 0; i < traderRobotUsers.Count; i++) {
                    if (i != 0) s.Append(',');
                    s.Append(traderRobotUsers[i]);
                }
            }
            if (bvspAccountIds.Count != 0) {
                s.Append(" BvspAccountIds=");
                for (int i = 0; i < bvspAccountIds.Count; i++) {
                    if (i != 0) s.Append(',');
                    s.Append(bvspAccountIds[i]);
                }
            }
            if (bmfAccountIds.Count != 0) {
                s.Append(" BmfAccountIds=");
                for (int i = 0; i < bmfAccountIds.Count; i++) {
                    if (i != 0) s.Append(',');
                    s.Append(bmfAccountIds[i]);
                }
            }
            s.Append(" ClientName=" + clientName);
            s.Append(" ClientAuthentication=" + clientAuthentication);
            s.Append(" SimulateLoginAs=" + SimulateLoginAs);
            s.Append("   SessionHash=" + SessionHash);
            s.Append("   useFraction=" + useFraction.ToString());

            // Only the reset-available and e-mail-required flags are logged, and only when a reset
            // is available.
            if (PasswordResetAvailable) {

                s.Append(" PasswordResetAvailable=Y");
                s.Append(" EMailRequiredOnPasswordReset=" + GetShort(EMailRequiredOnPasswordReset).ToString());
                
            }

            // The null check sits in the loop condition because the property's setter can assign
            // null. ElementAt walks the dictionary from the start for each k, so logging is
            // quadratic in the number of symbols.
            for (int k = 0; SymbolDailySchedules != null && k < SymbolDailySchedules.Count; k++) {
                SymbolDailySchedule schedule = SymbolDailySchedules.ElementAt(k).Value;
                s.Append(" Symbol=" + schedule.Symbol + ", StartOfTradingDay=" + schedule.StartOfTradingDay.ToString()
                        + ", EffectiveEndOfTradingDay=" + schedule.EffectiveEndOfTradingDay.ToString()
                        + ", EndOfTradingDay=" + schedule.EndOfTradingDay.ToString());
            }

            return (s.ToString());
        }
    }
}
