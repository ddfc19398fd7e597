/*
 * Models a client's logon request to the feed system and converts it both ways between an EFMsg
 * body and a typed object. The downcasting constructor walks the flat list of alternating field
 * codes and values and fills the private fields. When a request time is present and the protocol
 * version is at least 74, it then checks the received access code against one recomputed from that
 * time. ToString works the other way: it writes the header and then only the fields that differ
 * from their defaults and are allowed by the running EFMsgs.Version.Number. The static helpers
 * build the time-based access code and the SHA-1 challenge response used by both directions.
 */
#region Using directives

using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using IxnoZa.Structures;
using IxnoZa.Exceptions;
using IxnoZa.Util;

#endregion

namespace EFMsgs {
    /// <summary>
    /// Defines a request from a client to log onto the
    /// feed system.
    /// </summary>
    public class EFSystemLogonRequestMsg : EFMsg
    {
        private string senderPassword;
        private string language;
        /// <summary>
        /// The EFMsg type code for system logon request messages.
        /// </summary>
        public const string msgTypeCode = "EF01";

        /// <summary>
        /// The body field code that contains the generic client-generated RequestID
        /// </summary>
        private const string requestIDFieldCode = "5010-x";

        private const string senderPasswordFieldCode = "554";
        private const string numMsgSubscriptionsFieldCode = "384";
        private const string subscribedMsgFieldCode = "372";
        private const string numSymbolSubscriptionsFieldCode = "5000";
        private const string subscribedSymbolFieldCode = "55";
        private const string traderLoginFieldCode = "50";
        private const string simulateLoginAsFieldCode = "simLogin";
        private const string traderPasswordMd5FieldCode = "5029";
        private const string traderPasswordSha1FieldCode = "5030";
        private const string challengePasswordSha1FieldCode = "chPass";
        private const string supervisorModeFieldCode = "5028";
        private const string senderIDFieldCode = "5010";
        private const string versionFieldCode = "ver";
        private const string protocolVersionFieldCode = "pver";
        private const string moduleFieldCode = "5023";
        private const string sendStockInfoFieldCode = "sSI";
        private const string useFractionFieldCode = "uFFc";
        private const string macAddressFieldCode = "mac";
        private const string ipAddressFieldCode = "ip";
        private const string LastSymbolPositionFieldCode = "pos";
        private const string SessionHashFieldCode = "SessHash";
        private string enteringFirm = null;
        private string enteringFirmName = null;
        private const string LastClosePricePositionFieldCode = "cps";
        private const string LastOpenPricePositionFieldCode = "ops";
        private const string LastRoPositionFieldCode = "roPos";
        private const string LastRePositionFieldCode = "rePos";
        private const string EnteringFirmFieldCode = "EFC";
        private const string EnteringFirmNameFieldCode = "EFN";
        private const string requestTimeFieldCode = "RTF";
        private const string accessCodeFieldCode = "AC";
        private const string LanguageFieldCode = "Lan";
        private const string hasSSOFieldCode = "hasSSO";
        /// <summary>
        /// Written only when non-empty and the running version is at least 71. Parsed from the
        /// "5010-x" code, which is a different code from senderID's "5010".
        /// </summary>
        private string requestID = null;
        /// <summary>
        /// Defaults to true, so ToString writes the "sSI" field only when this has been turned off.
        /// </summary>
        private bool sendStockInfo = true;
        private bool useFraction = false;
        /// <summary>
        /// Holds the access code read from an incoming message. ToString also overwrites it with
        /// the code it generates, so after serializing it holds the locally computed value.
        /// </summary>
        private string accessCode = null;
        /// <summary>
        /// Set only by the downcasting constructor: the access code it expects for the parsed
        /// request time, kept so callers can compare it with AccessCode.
        /// </summary>
        private string eAccessCode = null;
        /// <summary>
        /// DateTime.MinValue means no request time. In that case both the access-code check and the
        /// "RTF"/"AC" output are skipped.
        /// </summary>
        private DateTime requestTime = DateTime.MinValue;
        /// <summary>
        /// The five position counters default to 0, and ToString treats 0 as not set.
        /// </summary>
        private long lastSymbolPosition = 0;
        private long lastClosePricePosition = 0;
        private long lastOpenPricePosition = 0;
        private long lastRoPosition = 0;
        private long lastRePosition = 0;
        /// <summary>
        /// Each entry becomes its own field on output, preceded by a count field. Parsing rebuilds
        /// these lists from the repeated entries alone.
        /// </summary>
        private List<string> subscribedMsgs = new List<string>();
        private List<string> subscribedSymbols = new List<string>();
        private string traderLogin = null;
        private string simulateLoginAs = null;
        private string traderPasswordMd5 = null;
        private string traderPasswordSha1 = null;
        private string chalengePasswordSha1 = null;
        private bool supervisorMode = false;
        private string senderID = null;
        private string version = null;
        private string macAddress = null;
        private string ipAddress = null;
        /// <summary>
        /// -1 means not set: ToString omits the field, and the constructor's access-code check,
        /// which needs at least 74, cannot pass.
        /// </summary>
        private int protocolVersion = -1;
        /// <summary>
        /// Trading is the default and is never written on the wire. A parsed message with no "5023"
        /// field therefore comes back as Trading.
        /// </summary>
        private SystemModule module = SystemModule.Trading;
        private string sessionHash = null;
        #region Constructors

        /// <summary>
        /// Initializes a new EFSystemLogonRequestMsg.  Its MsgType is initialized to "EF01".
        /// </summary>
        public EFSystemLogonRequestMsg()
        {
            // Every instance starts with the "EF01" type code. The downcasting constructor relies
            // on this to compare against the incoming message's type.
            this.msgType = EFSystemLogonRequestMsg.msgTypeCode;
        }

        /// <summary>
        /// Initializes a new EFSystemLogonRequestMsg by downcasting an existing EFMsg containing the same
        /// information into an EFSystemLogoRequestMsg object.
        /// </summary>
        /// <param name="message">An EFMsg to be downcast into this EFMsg-derived class.</param>
        public EFSystemLogonRequestMsg(EFMsg message) : this()
        {
            // Two incoming types are accepted: this class's own "EF01" and "EF24", which is parsed
            // with the same field layout.
            if ((this.msgType != message.msgType) && (message.msgType != "EF24")) throw new
                InvalidEFMsgException("This EFMsg cannot be downcast to an EFSystemLogonRequestMsg because its type does not match the expected.", message.ToString());

            // The body list is shared, not rebuilt. Parsing reads it in place, and the index below
            // steps through it as code, value, code, value.
            this.bodyContents = message.bodyContents;
            try
            {
                // Every recognised case advances i once more with ++i to consume the value after
                // the code. A code at the very end with no value throws
                // ArgumentOutOfRangeException, which is reported below as a missing value.
                for (int i = 0; i < this.bodyContents.Count; ++i)
                {
                    switch (this.bodyContents[i])
                    {
                        case requestTimeFieldCode:
                            // Parsed with the invariant culture, matching the invariant-culture
                            // format ToString writes, so the round trip does not depend on machine
                            // locale.
                            requestTime = DateTime.Parse(this.bodyContents[++i],CultureInfo.InvariantCulture);
                            break;

                        case EnteringFirmFieldCode:
                            EnteringFirm = this.bodyContents[++i];
                            break;

                        case EnteringFirmNameFieldCode:
                            EnteringFirmName = this.bodyContents[++i];
                            break;

                        case requestIDFieldCode:
                            requestID = this.bodyContents[++i];
                            break;

                        case senderPasswordFieldCode:
                            this.senderPassword = this.bodyContents[++i];
                            break;

                        // The count is skipped along with its value. The list length comes from
                        // the repeated "372" entries, so a count that disagrees with them has no
                        // effect.
                        case numMsgSubscriptionsFieldCode:
                            // Don't need to do anything with this field since we can just count them as
                            // we build the message.
                            //
                            i++;
                            break;
                        case moduleFieldCode:
                            // The value is the module's numeric byte form, as ToString writes it.
                            // Text that is not a number from 0 to 255 throws FormatException or
                            // OverflowException; both are turned into InvalidEFMsgException below.
                            this.module = (SystemModule)Byte.Parse(this.bodyContents[++i]);
                            break;
                        // A repeated code: each occurrence adds one more entry, so field order
                        // within the body is kept in the list.
                        case subscribedMsgFieldCode:
                            this.subscribedMsgs.Add(this.bodyContents[++i]);
                            break;

                        // Like the message count, this value is discarded, and the symbol list is
                        // built from the "55" entries.
                        case numSymbolSubscriptionsFieldCode:
                            // Don't need to do anything with this field since we can just count them as
                            // we build the message.
                            //
                            i++;
                            break;

                        case subscribedSymbolFieldCode:
                            this.subscribedSymbols.Add(this.bodyContents[++i]);
                            break;

                        case EFSystemLogonRequestMsg.traderLoginFieldCode:
                            this.traderLogin = this.bodyContents[++i];
                            break;

                        case EFSystemLogonRequestMsg.simulateLoginAsFieldCode:
                            this.simulateLoginAs = this.bodyContents[++i];
                            break;

                        case EFSystemLogonRequestMsg.traderPasswordMd5FieldCode:
                            this.traderPasswordMd5 = this.bodyContents[++i];
                            break;

                        case EFSystemLogonRequestMsg.traderPasswordSha1FieldCode:
                            this.traderPasswordSha1 = this.bodyContents[++i];
                            break;

                        case EFSystemLogonRequestMsg.challengePasswordSha1FieldCode:
                            this.chalengePasswordSha1 = this.bodyContents[++i];
                            break;

                        case EFSystemLogonRequestMsg.accessCodeFieldCode:
                            accessCode = this.bodyContents[++i];
                            break;

                        case EFSystemLogonRequestMsg.supervisorModeFieldCode:
                            // Boolean.Parse accepts only "True" or "False" (case-insensitive, with
                            // surrounding whitespace allowed), which matches bool.ToString output.
                            // Anything else becomes a FormatException.
                            this.supervisorMode = Boolean.Parse(this.bodyContents[++i]);
                            break;

                        case EFSystemLogonRequestMsg.sendStockInfoFieldCode:
                            sendStockInfo = Boolean.Parse(this.bodyContents[++i]);
                            break;

                        case EFSystemLogonRequestMsg.useFractionFieldCode:
                            useFraction = Boolean.Parse(this.bodyContents[++i]);
                            break;

                        case EFSystemLogonRequestMsg.senderIDFieldCode:
                            this.SenderID = this.bodyContents[++i];
                            break;

                        case EFSystemLogonRequestMsg.versionFieldCode:
                            this.Version = this.bodyContents[++i];
                            break;

                        case EFSystemLogonRequestMsg.protocolVersionFieldCode:
                            // Needed by the access-code check after the loop. Because that check
                            // runs only after every field has been read, "pver" and "RTF" may
                            // appear in any order.
                            this.protocolVersion = Int32.Parse(this.bodyContents[++i]);
                            break;
                        case macAddressFieldCode:
                            this.macAddress = this.bodyContents[++i];
                            break;

                        case ipAddressFieldCode:
                            this.ipAddress = this.bodyContents[++i];
                            break;
                        case LastSymbolPositionFieldCode:
                             LastSymbolPosition = Int64.Parse(this.bodyContents[++i]);
                             break;

                        // Same text as SessionHashFieldCode. The value goes straight to the field,
                        // so the property setter's character replacement is not applied to parsed
                        // values.
                        case "SessHash":
                            this.sessionHash = this.bodyContents[++i];
                            break;


                        case LastClosePricePositionFieldCode:
                            LastClosePricePosition = Int64.Parse(this.bodyContents[++i]);
                            break;

                        case LastOpenPricePositionFieldCode:
                            LastOpenPricePosition = Int64.Parse(this.bodyContents[++i]);
                            break;

                        case LastRoPositionFieldCode:
                            LastRoPosition = Int64.Parse(this.bodyContents[++i]);
                            break;

                        case LastRePositionFieldCode:
                            LastRePosition = Int64.Parse(this.bodyContents[++i]);
                            break;

                        case LanguageFieldCode:
                            language = this.bodyContents[++i];
                            break;

                        default:
                            // Codes not matched above are handed to the base class. The loop index
                            // is passed by reference, so any advance it makes carries back into
                            // this loop.
                            this.OnUnknownField(ref i);
                            break;
                    }
                }

                // Runs only after the whole body is read. It recomputes the access code from the
                // received request time, the same way ToString produced it on the sending side.
                if (requestTime != DateTime.MinValue && (this.ProtocolVersion >= 74))
                {
                    String password = passwordgen(requestTime);
                    this.eAccessCode = MD5.Convert(password, password);

                    // A missing or different access code does not throw. Instead, both trader
                    // password fields are replaced with fixed marker values, so whatever later
                    // checks those passwords sees the markers rather than the sent passwords.
                    if (accessCode != this.eAccessCode)
                    {
                        this.traderPasswordSha1 = "e9620b52b97982f6";
                        this.traderPasswordMd5 = "ERRORaccessCode";
                    }
                }
            }

            catch (ArgumentOutOfRangeException)
            {
                // Raised when a field code is the last entry and ++i runs past the end of the
                // body.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSystemLogonRequestMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch (System.FormatException)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSystemLogonRequestMsg because it has one or more invalid fields.", message.ToString());
            }
            catch (InvalidEFMsgException)
            {
                // Any InvalidEFMsgException raised during parsing is replaced by a new one with
                // this message. The original exception is not kept as the inner exception.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSystemLogonRequestMsg because one or more of its fields values are missing.", message.ToString());
            }
            catch
            {
                // Catches every remaining exception type, for example OverflowException from the
                // numeric parses, and reports it as a general downcast failure.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSystemLogonRequesteMsg.", message.ToString());
            }
        }
        #endregion

        #region Properties
        public string EnteringFirmName
        {
            get { return enteringFirmName; }
            set
            {
                if (value != null && value.Trim().Length > 0)
                    enteringFirmName = value
                    .Replace(Environment.NewLine, " ")
                    .Replace("=", " ")
                    .Replace('\u0001', ' ')
                    .Trim();
                else enteringFirmName = null;
            }
        }

        public string EnteringFirm
        {
            get { return enteringFirm; }
            set
            {
                if (value != null && value.Trim().Length > 0)
                    enteringFirm = value
                    .Replace(Environment.NewLine, " ")
                    .Replace("=", " ")
                    .Replace('\u0001', ' ')
                    .Trim();
                else enteringFirm = null;
            }
        }

        public string RequestID
        {
            get { return requestID; }
            set { this.requestID = value; }
        }

        public bool SendStockInfo
        {
            get { return sendStockInfo; }
            set { this.sendStockInfo = value; }
        }

        public bool UseFraction
        {
            get { return useFraction; }
            set { this.useFraction = value; }
        }

        public SystemModule Module
        {
            get { return module; }
            set { module = value; }
        }
        public long LastSymbolPosition
        {
            get { return this.lastSymbolPosition; }
            set { this.lastSymbolPosition = value; }
        }

        public long LastRePosition
        {
            get { return this.lastRePosition; }
            set { this.lastRePosition = value; }
        }

        public long LastRoPosition
        {
            get { return this.lastRoPosition; }
            set { this.lastRoPosition = value; }
        }

        public long LastClosePricePosition
        {
            get { return this.lastClosePricePosition; }
            set { this.lastClosePricePosition = value; }
        }

        public long LastOpenPricePosition
        {
            get { return this.lastOpenPricePosition; }
            set { this.lastOpenPricePosition = value; }
        }

        public string SenderPassword
        {
            get { return this.senderPassword; }
            set { this.senderPassword = value; }
        }

        public DateTime RequestTime
        {
            get { return requestTime; }
            set { requestTime = value; }
        }

        /// <summary>
        /// Read-only: filled by the downcasting constructor from the "AC" field, or by ToString
        /// when it generates one.
        /// </summary>
        public string AccessCode
        {
            get { return accessCode; }
        }

        /// <summary>
        /// Null unless the downcasting constructor ran its access-code check, that is, a request
        /// time was present and ProtocolVersion was at least 74.
        /// </summary>
        public string EAccessCode
        {
            get { return eAccessCode; }
        }

        /// <summary>
        /// The setter replaces the list object itself, so later changes to the caller's list are
        /// seen by ToString.
        /// </summary>
        public List<string> SubscribedMsgs
        {
            get { return subscribedMsgs; }
            set { this.subscribedMsgs = value; }
        }

        public List<string> SubscribedStocks
        {
            get { return subscribedSymbols; }
            set { this.subscribedSymbols = value; }            
        }

        public string TraderLogin
        {
            get { return traderLogin; }
            set { traderLogin = value; }
        }

        /// <summary>
        /// The remote trader ID to impersonate (us instead of the sender ID).
        /// </summary>
        public string SimulateLoginAs
        {
            // Values are trimmed, and null is stored as null. ToString writes the field only when
            // it is non-null and the running version is at least 66.
            get { return simulateLoginAs; }
            set
            {
                if (value != null)
                    simulateLoginAs = value.Trim();
                else
                    simulateLoginAs = value;
            }
        }

        public string TraderPasswordMd5
        {
            get { return this.traderPasswordMd5; }
            set { traderPasswordMd5 = value; }
        }

        public string TraderPasswordSha1
        {
            get { return this.traderPasswordSha1; }
            set { this.traderPasswordSha1 = value; }
        }

        public string ChalengePasswordSha1
        {
            get { return this.chalengePasswordSha1; }
            set { this.chalengePasswordSha1 = value; }
        }

        public bool SupervisorMode
        {
            get { return this.supervisorMode; }
            set { this.supervisorMode = value; }
        }

        public string SenderID
        {
            get { return this.senderID; }
            set { this.senderID = value; }
        }

        public string MacAddress
        {
            get { return this.macAddress; }
            set
            {
                if (value != null && value.Trim().Length > 0)
                    macAddress = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_');
            }
        }

        public string IpAddress
        {
            get { return this.ipAddress; }
            set { this.ipAddress = value; }
        }

        public string Version
        {
            get { return version; }
            set { this.version = value; }
        }

        public int ProtocolVersion
        {
            get { return protocolVersion; }
            set { this.protocolVersion = value; }
        }

        /// <summary>
        /// Same rules as MacAddress: blank input leaves the old value, and the same three
        /// replacements are made.
        /// </summary>
        public string SessionHash
        {
            get { return this.sessionHash; }
            set
            {
                if (value != null && value.Trim().Length > 0)
                    this.sessionHash = value
                        .Replace(Environment.NewLine, " - ")
                        .Replace("=", "::")
                        .Replace('\u0001', '_');
            }
        }
        public string Language
        {
            get { return language; }
            set { this.language = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Hashes the stored password bytes together with the challenge text and keeps the result
        /// as text. It is sent as "chPass" only when the running version is at least 80.
        /// </summary>
        public void SetChallengePassword(byte[] hashedPassword, string challengeString)
        {
            // generate randomized hashed password for challenge response
            byte[] returnValue = CalcChallengePassword(hashedPassword, challengeString);
            this.chalengePasswordSha1 = Conversion.ToString(returnValue);
        }
        

        /// <summary>
        /// Converts this EFSystemLogonRequestMsg into a single string containing an EF message conforming with
        /// the API specification.
        /// </summary>
        /// <returns>A string containing an EF message conforming with the API specification.</returns>
        public override string ToString()
        {
            // The header is written first, then body fields in a fixed order. Most optional fields
            // also need a minimum EFMsgs.Version.Number, so one object can produce different text
            // depending on the version it runs under, e.g. at 70 "mac" is written but "EFC" is
            // not.
            StringBuilder output = new StringBuilder(32);
            this.AppendHeader(output);

            // The sender password is the one body field written unconditionally, even when null.
            AppendBodyField(output, EFSystemLogonRequestMsg.senderPasswordFieldCode, this.SenderPassword);
            if (module != SystemModule.Trading) AppendBodyField(output, EFSystemLogonRequestMsg.moduleFieldCode, ((byte)module).ToString());

            // The count comes before the entries, e.g. two subscribed messages produce "384" with
            // "2" followed by two "372" fields. Empty lists write nothing at all.
            if (subscribedMsgs.Count > 0)
            {
                AppendBodyField(output, EFSystemLogonRequestMsg.numMsgSubscriptionsFieldCode, subscribedMsgs.Count.ToString());

                foreach (string subscribedMsg in this.subscribedMsgs)
                {
                    AppendBodyField(output, EFSystemLogonRequestMsg.subscribedMsgFieldCode, subscribedMsg);
                }
            }

            if (subscribedSymbols.Count > 0)
            {
                AppendBodyField(output, EFSystemLogonRequestMsg.numSymbolSubscriptionsFieldCode, subscribedSymbols.Count.ToString());

                foreach (string subscribedSymbol in subscribedSymbols)
                {
                    AppendBodyField(output, EFSystemLogonRequestMsg.subscribedSymbolFieldCode, subscribedSymbol);
                }
            }
            if (traderLogin != null)
                AppendBodyField(output, EFSystemLogonRequestMsg.traderLoginFieldCode, this.traderLogin);

            if (simulateLoginAs != null && EFMsgs.Version.Number >= 66)
                AppendBodyField(output, EFSystemLogonRequestMsg.simulateLoginAsFieldCode, simulateLoginAs);

            if (traderPasswordMd5 != null)
                AppendBodyField(output, EFSystemLogonRequestMsg.traderPasswordMd5FieldCode, traderPasswordMd5);

            if (this.traderPasswordSha1 != null)
                AppendBodyField(output, EFSystemLogonRequestMsg.traderPasswordSha1FieldCode, this.traderPasswordSha1);

            if (this.chalengePasswordSha1 != null && EFMsgs.Version.Number >= 80)
                AppendBodyField(output, EFSystemLogonRequestMsg.challengePasswordSha1FieldCode, this.chalengePasswordSha1);

            if (supervisorMode)
                AppendBodyField(output, EFSystemLogonRequestMsg.supervisorModeFieldCode, supervisorMode.ToString());

            // Only the non-default value false is written. A parser that finds no "sSI" field
            // keeps the default of true.
            if (!sendStockInfo)
                AppendBodyField(output, EFSystemLogonRequestMsg.sendStockInfoFieldCode, sendStockInfo.ToString());

            if (useFraction && EFMsgs.Version.Number >= 80)
                AppendBodyField(output, EFSystemLogonRequestMsg.useFractionFieldCode, useFraction.ToString());

            if (senderID != null && senderID.Length > 0)
                AppendBodyField(output, EFSystemLogonRequestMsg.senderIDFieldCode, senderID);

            if (!string.IsNullOrEmpty(version))
                AppendBodyField(output, EFSystemLogonRequestMsg.versionFieldCode, version);

            // The -1 sentinel keeps this out of the output, so a receiver also sees -1 and skips
            // its access-code check.
            if (protocolVersion != -1)
                AppendBodyField(output, EFSystemLogonRequestMsg.protocolVersionFieldCode, protocolVersion.ToString());

            if (macAddress != null && EFMsgs.Version.Number >= 68)
                AppendBodyField(output, EFSystemLogonRequestMsg.macAddressFieldCode, macAddress);

            if (ipAddress != null)
                AppendBodyField(output, EFSystemLogonRequestMsg.ipAddressFieldCode, ipAddress);

            // Symbol, close-price and open-price positions are written only when positive. A
            // negative value is treated like 0 and left out.
            if (this.LastSymbolPosition > 0 && EFMsgs.Version.Number >= 68)    //let's not create confusion
            {
                AppendBodyField(output, EFSystemLogonRequestMsg.LastSymbolPositionFieldCode, this.LastSymbolPosition.ToString());
            }

            if (this.LastClosePricePosition > 0 && EFMsgs.Version.Number >= 68)    //let's not create confusion
            {
                AppendBodyField(output, EFSystemLogonRequestMsg.LastClosePricePositionFieldCode, this.LastClosePricePosition.ToString());
            }

            if (this.LastOpenPricePosition > 0 && EFMsgs.Version.Number >= 68)    //let's not create confusion
            {
                AppendBodyField(output, EFSystemLogonRequestMsg.LastOpenPricePositionFieldCode, this.LastOpenPricePosition.ToString());
            }

            // Unlike the three positions above, these two are written for any non-zero value,
            // negatives included, and need version 80.
            if (this.LastRoPosition != 0 && EFMsgs.Version.Number >= 80)
                AppendBodyField(output, EFSystemLogonRequestMsg.LastRoPositionFieldCode, this.LastRoPosition.ToString());
            
            if (this.LastRePosition != 0 && EFMsgs.Version.Number >= 80)
                AppendBodyField(output, EFSystemLogonRequestMsg.LastRePositionFieldCode, this.LastRePosition.ToString());

            // Writes the request time, then generates the access code from that same time and
            // writes it as "AC". The parsing constructor recomputes the code from the received
            // "RTF" value and must get the same result.
            if (requestTime != DateTime.MinValue && EFMsgs.Version.Number >= 74)
            {
                AppendBodyField(output, EFSystemLogonRequestMsg.requestTimeFieldCode, requestTime.ToString(CultureInfo.InvariantCulture));
                String password = passwordgen(requestTime);
                // Side effect: calling ToString changes the AccessCode property.
                this.accessCode = MD5.Convert(password, password);
                AppendBodyField(output, accessCodeFieldCode, accessCode);
            }

            if (sessionHash != null && EFMsgs.Version.Number >= 68)
            {
                AppendBodyField(output, EFSystemLogonRequestMsg.SessionHashFieldCode, this.sessionHash);
            }
            // Fields needing version 71 or later: the request ID here, and the entering firm
            // fields further down.
            if (EFMsgs.Version.Number >= 71)
            {
                if (this.requestID != null && this.requestID.Length > 0)
                    AppendBodyField(output, EFSystemLogonRequestMsg.requestIDFieldCode, this.requestID);
            }
            if (!string.IsNullOrEmpty(language) && EFMsgs.Version.Number >= 95)
            {
                AppendBodyField(output, EFSystemLogonRequestMsg.LanguageFieldCode, language);
            }

            if (EFMsgs.Version.Number >= 71 && this.EnteringFirm != null)
                AppendBodyField(output, EFSystemLogonRequestMsg.EnteringFirmFieldCode, this.EnteringFirm);
            if (EFMsgs.Version.Number >= 71 && this.EnteringFirmName != null)
                AppendBodyField(output, EFSystemLogonRequestMsg.EnteringFirmNameFieldCode, this.EnteringFirmName);


            return output.ToString();
        }

        /// <summary>
        /// Returns a multi-line string containing all the header and body elements of this
        /// EFMsg-derived object along with their corresponding values.
        /// </summary>
        /// <returns>A multi-line string containing data values corresponding to all of this object's fields.</returns>
        public override string BuildHumanReadableString()
        {
            // Lists header data from the base class and then this message's fields, one after
            // another. Password fields show "****" when set and nothing when null, so the text
            // never contains the secrets themselves.
            StringBuilder output = new StringBuilder(64);

            output.Append(base.BuildHumanReadableString());

            output.Append("   SenderPassword=" + (this.SenderPassword != null ? "****" : ""));

            output.Append("   SubscribedMsgs=[");
            foreach (string message in this.subscribedMsgs) output.Append(message + " ");
            output.Append("]");

            output.Append("   SubscribedMsgs=[");
            foreach (string message in this.subscribedMsgs) output.Append(message + " ");
            output.Append("]");

            output.Append("   SubscribedStocks=[");
            foreach (string stock in this.SubscribedStocks) output.Append(stock + " ");
            output.Append("]");

            // As on the wire, the default Trading module is not shown.
            if (module != SystemModule.Trading)
            {
                output.Append("   SystemModule=");
                output.Append(module);
            }

            output.Append("   RequestTime=" + requestTime.ToString());

            output.Append("   TraderLogin=" + this.TraderLogin);
            output.Append("   SimulateLoginAs=" + this.SimulateLoginAs);
            output.Append("   TraderPasswordMd5=" + (this.TraderPasswordMd5 != null ? "****" : ""));
            output.Append("   TraderPasswordSha1=" + (this.TraderPasswordSha1 != null ? "****" : ""));
            output.Append("   SupervisorMode=" + SupervisorMode.ToString());
            output.Append("   SenderID=" + this.SenderID);
            output.Append("   Version=" + this.Version);
            output.Append("   ProtocolVersion=" + ProtocolVersion.ToString());

            output.Append("   sendStockInfo=" + sendStockInfo.ToString());
            output.Append("   useFraction=" + useFraction.ToString());
            output.Append("   macAddress=" + macAddress);
            output.Append("   ipAddress=" + ipAddress);

            output.Append("   LastSymbolPosition=" + this.LastSymbolPosition.ToString());
            output.Append("   LastClosePricePosition=" + this.LastClosePricePosition.ToString());
            output.Append("   LastOpenPricePosition=" + this.LastOpenPricePosition.ToString());
            output.Append("   LastRoPosition=" + this.LastRoPosition.ToString());
            output.Append("   LastRePosition=" + this.LastRePosition.ToString());

            output.Append("   RequestID=" + this.RequestID);
            output.Append("   SessionHash=" + this.SessionHash);

            output.Append("   EnteringFirm=" + this.EnteringFirm);
            output.Append("   EnteringFirmName=" + this.EnteringFirmName);

            return output.ToString();
        }
        #endregion


        /// <summary>
        /// Lookup table for passwordgen. The largest index it can use is the minute (at most 59),
        /// so the table must hold at least 60 characters.
        /// </summary>
        static string letters = "A1Ua2DdEe4Oo3VvHJ8hY5yIiu6jMmKkL7lZzNnFfPpQqRrSs9TtBbWwXxGgCc0";

        /// <summary>
        /// Builds "AC_" followed by seven characters chosen from the table by the minute, hour,
        /// month and day of the given time, some with fixed offsets. Two times that agree to the
        /// minute give the same code, and seconds are ignored. The result is fed to MD5.Convert by
        /// both ToString and the parsing constructor.
        /// </summary>
        public static string passwordgen(DateTime _now)
        {
            
            string accesscode =
            "AC_" + letters[_now.Minute] + letters[_now.Hour + 5]
                + letters[_now.Month + 2] + letters[_now.Day + 4]
                + letters[_now.Month] + letters[_now.Day] + letters[_now.Hour];

            return accesscode;
        }
 

        /// <summary>
        /// Concatenates the hashed password bytes with the ASCII bytes of the challenge text and
        /// returns the SHA-1 hash of the whole, which is always 20 bytes.
        /// </summary>
        public static byte[] CalcChallengePassword(byte[] hashedPassword, string challengeString)
        {
            byte[] challengeBytes = System.Text.Encoding.ASCII.GetBytes(challengeString);
            // Sized with the challenge's character count. With ASCII encoding that equals the byte
            // count, because each character maps to one byte.
            byte[] both = new Byte[hashedPassword.Length + challengeString.Length];

            Array.Copy(hashedPassword, both, hashedPassword.Length);
            Array.Copy(challengeBytes, 0, both, hashedPassword.Length, challengeBytes.Length);

            // generate hash
            System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            // The hash is computed over the password bytes first and the challenge bytes second.
            // Changing that order changes the result, and the other side must produce the same
            // bytes.
            byte[] returnValue = sha1.ComputeHash(both);

            return returnValue;

        }

    }
}
