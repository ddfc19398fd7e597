/*
 * Converts an order record (RealOrder) to and from the flat text of message type EF11, a header
 * followed by alternating field codes and values. Convert, and ToString through it, write the held
 * RealOrder with AppendHeader and AppendBodyField. Many fields are left out when they hold a
 * default-like value or when Version.Number is below a threshold. The constructor that takes an
 * EFMsg checks the type, then walks bodyContents pair by pair and parses each value into the
 * RealOrder this object starts with. Any parse failure becomes an InvalidEFMsgException. A field
 * left out on write keeps the reader's initial RealOrder value, so both sides must agree on those
 * defaults.
 */
using System;
using System.Text;
using System.Globalization;
using IxnoZa.Exceptions;
using IxnoZa.Structures;

namespace EFMsgs {
    /// <summary>
    /// Message for sending RealOrder
    /// </summary>
    public class EFRealOrderMsg : EFMsg {
        #region Private Fields

        /// <summary>
        /// Starts as a new RealOrder so the EFMsg constructor has an object to fill; any code
        /// missing from the body leaves that property at RealOrder's initial value. The RealOrder
        /// constructor replaces this instance with the one it is given.
        /// </summary>
        private IxnoZa.Structures.RealOrder realOrder = new IxnoZa.Structures.RealOrder();
        #endregion Private Fields

        #region Public Fields
        /// <summary>Message Type Code</summary>
        public const string msgTypeCode = "EF11";

        /// <summary>
        /// Tag 5001
        /// </summary>
        private const string RobotIDFieldCode = "rID";

        /// <summary>
        /// Tag 5012
        /// </summary>
        private const string virtualOrderIDFieldCode = "5012";

        /// <summary>
        /// Tag 5014
        /// </summary>
        private const string realOrderIDFieldCode = "5014";

        /// <summary>
        /// Tag 5014
        /// </summary>
        private const string ReplaceROIDFieldCode = "RP14";

        /// <summary>Tag 50</summary>
        private const string traderIDFieldCode = "50";

        /// <summary>
        /// Tag 11
        /// </summary>
        private const string OrderIDFieldCode = "ID";

        /// <summary>
        /// Tag "BIDSAID"
        /// </summary>
        private const string BIDSAOrderIDFieldCode = "BIDSAID";

        /// <summary>
        /// Tag 76
        /// </summary>
        private const string DeskIDFieldCode = "76";

        /// <summary>Tag 5013</summary>
        private const string InvestorIdFieldCode = "IID5";

        /// <summary>
        /// Field IsUnknown
        /// </summary>
        private const string IsUnknownFieldCode = "IUKWN";

        /// <summary>
        /// Carries AuthID, which Convert writes only when it is non-empty and the reader copies as
        /// a plain string.
        /// </summary>
        private const string AuthIDFieldCode = "XX7";

        /// <summary>Tag 5113</summary>
        private const string modifyingTraderIDFieldCode = "mTrId";

        /// <summary>Tag 116</summary>
        private const string onBehalfOfTraderIDFieldCode = "50_2";

        /// <summary>Tag 116</summary>
        private const string ExecutingTraderIDFieldCode = "50_3";

        /// <summary>Tag 116</summary>
        private const string EnteringTraderIDFieldCode = "50_4";

        /// <summary>Tag 5034</summary>
        private const string MegaBolsaPortNumberFieldCode = "50H";

        /// <summary>is broker field. false = price maker</summary>
        private const string IsBrokerFieldCode = "IsBr";

        /// <summary>was changed out of robot</summary>
        private const string ChangedOutOfRobotFieldCode = "COOR";

        /// <summary>
        /// Tag 11
        /// </summary>
        private const string OutSideClOrdIDFieldCode = "OSCL";

        /// <summary>
        /// Carries BmfCode, which Convert writes only when it has at least one non-whitespace
        /// character, so a value of "   " is dropped on write.
        /// </summary>
        private const string BmfCodeFieldCode = "BmfC";

        /// <summary>Tag 1</summary>
        private const string clientAccountFieldCode = "1";

        /// <summary>Tag 55</summary>
        private const string symbolFieldCode = "55";

        /// <summary>Tag 54</summary>
        private const string orderSideFieldCode = "54";

        /// <summary>Tag 38</summary>
        private const string orderQtyFieldCode = "38";

        /// <summary>Tag 38-2</summary>
        private const string lastOrderQtyFieldCode = "38-2";

        /// <summary>Tag 210</summary>
        private const string maxShowFieldCode = "210";

        /// <summary>Tag 44</summary>
        private const string priceLimitFieldCode = "44";

        /// <summary>Tag L44</summary>
        private const string lastPriceLimitFieldCode = "L44";

        /// <summary>Tag 59</summary>
        private const string timeInForceFieldCode = "59";

        /// <summary>Tag 39</summary>
        private const string orderStatusFieldCode = "39";

        /// <summary>Tag 60</summary>
        private const string transactionTimeFieldCode = "60";

        /// <summary>Tag 5016</summary>
        private const string manualFieldCode = "Alice";

        /// <summary>Tag 5026</summary>
        private const string IsFakeFieldCode = "IsF";

        /// <summary>Tag 4</summary>
        private const string ExchangeFieldCode = "Rocky";

        /// <summary>Tag 48</summary>
        private const string SecurityIDFieldCode = "Adriaaan";

        /// <summary>Tag 22</summary>
        private const string SecurityIDSourceFieldCode = "SecSrc";

        /// <summary>Tag 11</summary>
        private const string OrigClOrdIDFieldCode = "OClID";

        /// <summary>
        /// Carries NextClOrdID, written whenever it is not null (an empty string is still sent) and
        /// read back as a plain string.
        /// </summary>
        private const string NextClOrdIDFieldCode = "NClID";

        /// <summary>Tag 40</summary>
        private const string OrdTypeFieldCode = "OrdType";

        /// <summary>Tag 5031</summary>
        private const string ReasonFieldCode = "Reason";

        /// <summary>Tag 5097. Has the form 0(off), 1(on), 2(manual).</summary>
        private const string AutoPriceLimitFieldCode = "AutoP";

        /// <summary>
        /// Index of the symbol as set in the in-system symbol table of ProfitChartPro
        /// </summary>
        private const string SymbolIndexFieldCode = "SmblIndx";

        /// <summary>MMI current position indicator</summary>
        private const string MMIIposIFieldCode = "MMIIPI";

        /// <summary>Tag 548</summary>
        private const string CrossIDFieldCode = "CrID";

        /// <summary>
        /// Tag 549.
        /// </summary>
        private const string ReplacedCrossIDFieldCode = "RPCrID";

        /// <summary>Tag 5035</summary>
        private const string msgversionFieldCode = "msgvr";

        /// <summary>Tag 56</summary>
        private const string targetCompIDFieldCode = "tCompID";

        /// <summary>Tag 49</summary>
        private const string senderCompIDFieldCode = "sCompID";

        /// <summary>Tag 5043</summary>
        private const string EntrypointFieldCode = "EP";

        /// <summary>Tag 5033</summary>
        private const string EnteringFirmFieldCode = "EFC";

        /// <summary>Tag 1001</summary>
        private const string EnteringFirmNameFieldCode = "EFN";

        /// <summary>Tag 5045</summary>
        private const string ResetVolumeFieldCode = "RV";

        /// <summary>Tag 97</summary>
        private const string PossResendFieldCode = "PossR";

        /// <summary>Tag 5130</summary>
        private const string PositionFieldCode = "pos";

        /// <summary>Tag 5036. Time when order will be substituted by end of day order.</summary>
        private const string EndDayTimeFieldCode = "EndT";

        /// <summary>
        /// AccessorCode contains the USER CODE + MEGA CODE + every single operation,
        /// it could be useful to Saga or risk management type of regulatory effort.
        /// It is retrieved from BMF -> Through our order gateway if
        /// “automated access”, meaning through us and their systems.
        /// For Brokers.
        /// </summary>
        private const string AccessorCodeFieldCode = "ACC";

        /// <summary>Tag 5048</summary>
        private const string ByPassXPFieldCode = "BPXP";

        /// <summary>Tag 88</summary>
        private const string Cedro10264FieldCode = "10264";

        /// <summary>
        /// Carries MarketSegment as its short value; Convert writes it only when it isn't
        /// MarketSegmentEF.Cash and Version.Number is at least 107.
        /// </summary>
        private const string MarketSegmentEFFieldCode = "MkSgt";

        /// <summary>
        /// Carries MarketSegmentID, read with byte.Parse so only 0 to 255 are accepted; Convert
        /// writes it only when non-zero and Version.Number is strictly above 107, so at exactly 107
        /// it is not sent.
        /// </summary>
        private const string MarketSegmentIDFieldCode = "MSID";

        /// <summary>Tag 5018</summary>
        private const string otherOrdersQtyFieldCode = "Xsimulation1";


        /// <summary>Tag 117</summary>
        private const string QuoteIDFieldCode = "117";

        /// <summary>Only show the side if quote is traded.</summary>
        private const string ShowPrivateSideFieldCode = "35542";

        /// <summary>Only show the price if quote is traded.</summary>
        private const string ShowPrivatePriceFieldCode = "35543";

        /// <summary>Only show the quantity if quote is traded.</summary>
        private const string ShowPrivateQuantityFieldCode = "35544";

        /// <summary>The quote's expiration time. Cancel if not executed, after this time.</summary>
        private const string QuoteDurationFieldCode = "35549";

        #endregion Public Fields

        #region Constructors

        /// <summary>empty constructor for cloning</summary>
        private EFRealOrderMsg() {
            // Every public constructor chains here first, so msgType already holds msgTypeCode
            // before the EFMsg constructor runs its type comparison.
            msgType = msgTypeCode;
        }

        /// <summary>Constructor</summary>
        /// <param name="realOrder">RealOrder data</param>
        public EFRealOrderMsg(IxnoZa.Structures.RealOrder realOrder) : this() {
            // Stores the given RealOrder; RealOrder returns this same instance and ToString
            // serializes it on each call, so later changes to it show up in the output.
            this.realOrder = realOrder;
        }

        /// <summary>
        /// Turns a general EFMsg into an EFRealOrderMsg.
        /// The sender (i.e. a robot or the VirtualServer) becomes the OnBehalfOf.
        /// This is used when another robot receives a RealOrder Message from a broker robot.
        /// </summary>
        public EFRealOrderMsg(EFMsg message) : this() {
            // msgType was set by this() just above, so this compares the incoming type against
            // msgTypeCode and rejects any other message before any field is read.
            if (msgType != message.msgType) {
                throw new InvalidEFMsgException
                    ("This EFMsg cannot be downcast to an EFRealOrderMsg because its type does not match the expected."
                    , message.ToString());
            }

            // The sender's OnBehalfOf is carried over unchanged; only the body is reinterpreted
            // here.
            OnBehalfOf = message.OnBehalfOf;
            // The raw code/value list is kept as received, while ToString rebuilds text from
            // realOrder, so serialized output can differ from these raw strings, for instance
            // after the Trim calls below.
            bodyContents = message.bodyContents;
            try {
                // Each case reads its value with ++i, and the loop's own i++ then moves to the
                // next code. For example, with ["55","ABC","38","100"], i=0 sets Symbol to "ABC"
                // and leaves i=1, then i=2 sets OrderQty to 100 and leaves i=3, and the loop ends
                // at 4.
                for (int i = 0; i < bodyContents.Count; i++) {
                    switch (bodyContents[i]) {
                        default:
                            // Unrecognised codes go to OnUnknownField with i passed by reference,
                            // so that method can move the index past whatever it consumes; a
                            // failure it raises is caught by the handlers below.
                            OnUnknownField(ref i); break;
                        case AccessorCodeFieldCode: realOrder.AccessorCode = bodyContents[++i]; break;
                        case InvestorIdFieldCode: realOrder.InvestorId = bodyContents[++i]; break;
                        case DeskIDFieldCode: realOrder.DeskID = bodyContents[++i]; break;
                        // bool.Parse ignores case and accepts "True"/"False", which is what
                        // bool.ToString writes in Convert; a value such as "1" throws
                        // FormatException.
                        case ByPassXPFieldCode: realOrder.ByPassXP = bool.Parse(bodyContents[++i]); break;
                        case ResetVolumeFieldCode: realOrder.ResetVolume = bool.Parse(bodyContents[++i]); break;
                        case EnteringFirmFieldCode: realOrder.EnteringFirm = bodyContents[++i]; break;
                        case EnteringFirmNameFieldCode: realOrder.EnteringFirmName = bodyContents[++i]; break;
                        case RobotIDFieldCode:
                            realOrder.RobotID = bodyContents[++i];
                            break;
                        case OrderIDFieldCode: realOrder.OrderID = bodyContents[++i]; break;
                        case Cedro10264FieldCode: realOrder.Rentemex10264 = bodyContents[++i]; break;
                        case BIDSAOrderIDFieldCode: realOrder.BIDSAorderID = bodyContents[++i]; break;
                        case virtualOrderIDFieldCode:
                            // long.Parse on a value such as "12a" throws FormatException, and one
                            // past the long range throws OverflowException, which only the final
                            // catch-all handles.
                            realOrder.VirtualOrderID = long.Parse(bodyContents[++i]);
                            break;
                        case AuthIDFieldCode: realOrder.AuthID = bodyContents[++i]; break;
                        case realOrderIDFieldCode:
                            realOrder.RealOrderID = long.Parse(bodyContents[++i]);
                            break;
                        case ReplaceROIDFieldCode:
                            realOrder.ReplaceROID = long.Parse(bodyContents[++i]);
                            break;
                        case modifyingTraderIDFieldCode: realOrder.ModifyingTraderID = bodyContents[++i]; break;
                        case onBehalfOfTraderIDFieldCode: realOrder.OnBehalfOfTraderID = bodyContents[++i]; break;
                        case ExecutingTraderIDFieldCode: realOrder.ExecutingTrader = bodyContents[++i]; break;
                        case EnteringTraderIDFieldCode: realOrder.EnteringTrader = bodyContents[++i]; break;
                        case QuoteIDFieldCode: realOrder.QuoteID = bodyContents[++i]; break;
                        case ShowPrivateSideFieldCode: realOrder.ShowPrivateSide = bool.Parse(bodyContents[++i]); break;
                        case ShowPrivatePriceFieldCode: realOrder.ShowPrivatePrice = bool.Parse(bodyContents[++i]); break;
                        case ShowPrivateQuantityFieldCode: realOrder.ShowPrivateQuantity = bool.Parse(bodyContents[++i]); break;
                        case QuoteDurationFieldCode: realOrder.QuoteDuration = int.Parse(bodyContents[++i]); break;
                        // Parsed with the invariant culture, which reads the "MM/dd/yyyy HH:mm:ss"
                        // text that Convert writes for this field regardless of the thread's
                        // culture.
                        case EndDayTimeFieldCode: realOrder.EndDayTime = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture); break;
                        case BmfCodeFieldCode: realOrder.BmfCode = bodyContents[++i]; break;
                        case OutSideClOrdIDFieldCode: realOrder.OutSideClOrdID = bodyContents[++i]; break;
                        case MegaBolsaPortNumberFieldCode: realOrder.MegaBolsaPortNumber = int.Parse(bodyContents[++i]); break;
                        case traderIDFieldCode: realOrder.TraderID = bodyContents[++i]; break;

                        case clientAccountFieldCode: realOrder.ClientAccount = bodyContents[++i]; break;
                        case symbolFieldCode: realOrder.Symbol = bodyContents[++i]; break;
                        case SecurityIDFieldCode: realOrder.SecurityID = bodyContents[++i]; break;
                        case SecurityIDSourceFieldCode: realOrder.SecurityIDSource = bodyContents[++i]; break;
                        case OrigClOrdIDFieldCode: realOrder.OrigClOrdID = bodyContents[++i]; break;
                        case NextClOrdIDFieldCode: realOrder.NextClOrdID = bodyContents[++i]; break;
                        // The short is cast to the enum without a range check, so a number with no
                        // named member, such as 99, is stored silently as an undefined enum value;
                        // the other enum fields below behave the same way.
                        case ReasonFieldCode: realOrder.OrderReason = (OrderReason)short.Parse(bodyContents[++i]); break;
                        case SymbolIndexFieldCode: realOrder.SymbolIndex = int.Parse(bodyContents[++i]); break;
                        case MMIIposIFieldCode: realOrder.MMIIposI = int.Parse(bodyContents[++i]); break;
                        // Only these four identifiers are trimmed on read, so " X " arrives as
                        // "X", while Convert writes them untrimmed.
                        case targetCompIDFieldCode: realOrder.TargetCompID = bodyContents[++i].Trim(); break;
                        case senderCompIDFieldCode: realOrder.SenderCompID = bodyContents[++i].Trim(); break;
                        case CrossIDFieldCode: realOrder.CrossID = bodyContents[++i].Trim(); break;
                        case ReplacedCrossIDFieldCode: realOrder.ReplacedCrossID = bodyContents[++i].Trim(); break;
                        case AutoPriceLimitFieldCode: realOrder.AutoPriceLimit = (AutoPriceLimit)short.Parse(bodyContents[++i]); break;
                        case msgversionFieldCode: realOrder.Msgversion = (FIXversion)short.Parse(bodyContents[++i]); break;
                        case orderSideFieldCode: realOrder.OrderSide = (OrderSide)short.Parse(bodyContents[++i]); break;
                        case MarketSegmentEFFieldCode: realOrder.MarketSegment = (MarketSegmentEF)short.Parse(bodyContents[++i]); break;
                        // byte.Parse("300") throws OverflowException rather than FormatException,
                        // so it reaches the last catch and yields the generic message.
                        case MarketSegmentIDFieldCode: realOrder.MarketSegmentID = byte.Parse(bodyContents[++i]); break;
                        case OrdTypeFieldCode: realOrder.OrdType = (OrderType)short.Parse(bodyContents[++i]); break;
                        case timeInForceFieldCode: realOrder.TimeinForce = (TimeinForce)short.Parse(bodyContents[++i]); break;
                        case orderQtyFieldCode: realOrder.OrderQty = long.Parse(bodyContents[++i]); break;
                        case lastOrderQtyFieldCode: realOrder.LastOrderQty = long.Parse(bodyContents[++i]); break;
                        case maxShowFieldCode: realOrder.MaxShow = long.Parse(bodyContents[++i]); break;
                        // The invariant culture fixes '.' as the decimal separator, matching
                        // Convert's invariant output, so "12.5" parses the same under any thread
                        // culture.
                        case priceLimitFieldCode: realOrder.PriceLimit = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture); break;
                        case lastPriceLimitFieldCode: realOrder.LastPriceLimit = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture); break;
                        case orderStatusFieldCode: realOrder.OrderStatus = (RealOrderStatus)short.Parse(bodyContents[++i]); break;
                        case ExchangeFieldCode: realOrder.Exchange = (Exchange)short.Parse(bodyContents[++i]); break;
                        // AssumeLocal treats a time without zone information, as written by
                        // Convert's invariant ToString, as local time, so the result has Kind
                        // Local.
                        case transactionTimeFieldCode: realOrder.TransactionTime = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal); break;
                        case otherOrdersQtyFieldCode: realOrder.OtherOrdersQty = long.Parse(bodyContents[++i]); break;
                        case manualFieldCode: realOrder.Manual = bool.Parse(bodyContents[++i]); break;
                        case IsUnknownFieldCode: realOrder.IsUnknown = bool.Parse(bodyContents[++i]); break;
                        case IsFakeFieldCode: realOrder.IsFake = bool.Parse(bodyContents[++i]); break;
                        case EntrypointFieldCode: realOrder.Entrypoint = bool.Parse(bodyContents[++i]); break;
                        case IsBrokerFieldCode: realOrder.IsBroker = bool.Parse(bodyContents[++i]); break;
                        case ChangedOutOfRobotFieldCode: realOrder.ChangedOutOfRobot = bool.Parse(bodyContents[++i]); break;
                        case PossResendFieldCode: realOrder.PossResend = bool.Parse(bodyContents[++i]); break;
                        // Read with long.Parse, while Convert writes this field through
                        // AppendBodyField with a double argument.
                        case PositionFieldCode: realOrder.Position = long.Parse(bodyContents[++i]); break;
                    }
                }
            } catch (ArgumentOutOfRangeException ) {
                // Reached when the indexer reports an out-of-range index, which happens when a
                // code is the last element and its value is missing.
                throw new InvalidEFMsgException
                    ("This EFMsg cannot be downcast to an EFRealOrderMsg because one or more of its fields values are missing."
                    , message.ToString());
            } catch (FormatException) {
                // Reached on malformed numbers, booleans or dates from the Parse calls above.
                throw new InvalidEFMsgException
                    ("This EFMsg cannot be downcast to an EFRealOrderMsg because it has one or more invalid fields."
                    , message.ToString());
            } catch (InvalidEFMsgException) {
                // A failure from OnUnknownField is replaced with this type-specific text plus the
                // original message dump.
                throw new InvalidEFMsgException
                    ("This EFMsg cannot be downcast to an EFRealOrderMsg because it has one or more invalid fields."
                    , message.ToString());
            } catch {
                // Catches everything else, such as OverflowException from numeric parsing or a
                // null value passed to Parse, and reports it as an InvalidEFMsgException.
                throw new InvalidEFMsgException
                    ("This EFMsg cannot be downcast to an EFRealOrderMsg."
                    , message.ToString());
            }
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>Returns the RealOrder that was used to create this message.</summary>
        public IxnoZa.Structures.RealOrder RealOrder { get { return realOrder; } }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Hard work that places this EFRealOrderMsg message object in its implementation language.
        /// </summary>
        public static string Convert(IxnoZa.Structures.RealOrder realOrder) {
            // Fields are appended in a fixed order after the header; the reader dispatches on
            // codes, so this order only affects the text, not parsing.
            StringBuilder sb = new StringBuilder();
            AppendHeader(sb, msgTypeCode);

            // all fields
            AppendBodyField(sb, virtualOrderIDFieldCode, realOrder.VirtualOrderID.ToString());
            // VirtualOrderID and RealOrderID are written on every call, while ReplaceROID is only
            // written when positive, so a reader sees RealOrder's initial value for it whenever it
            // is 0 or negative.
            AppendBodyField(sb, realOrderIDFieldCode, realOrder.RealOrderID.ToString());
            if (realOrder.ReplaceROID > 0) AppendBodyField(sb, ReplaceROIDFieldCode, realOrder.ReplaceROID.ToString());
            // TraderID is appended without a null check, unlike the optional trader identifiers
            // that follow.
            AppendBodyField(sb, traderIDFieldCode, realOrder.TraderID);
            if (realOrder.ModifyingTraderID != null) AppendBodyField(sb, modifyingTraderIDFieldCode, realOrder.ModifyingTraderID);
            if (realOrder.OnBehalfOfTraderID != null) AppendBodyField(sb, onBehalfOfTraderIDFieldCode, realOrder.OnBehalfOfTraderID);
            // Version-gated fields follow this pattern. With Version.Number 106, ExecutingTrader
            // is written, but EnteringTrader (109) and the 107 quote and segment fields are not.
            if (!String.IsNullOrEmpty(realOrder.ExecutingTrader) && Version.Number >= 106) AppendBodyField(sb, ExecutingTraderIDFieldCode, realOrder.ExecutingTrader); 
            if (!String.IsNullOrEmpty(realOrder.EnteringTrader) && Version.Number >= 109) AppendBodyField(sb, EnteringTraderIDFieldCode, realOrder.EnteringTrader); 
            if (realOrder.BmfCode != null && realOrder.BmfCode.Trim().Length > 0) AppendBodyField(sb, BmfCodeFieldCode, realOrder.BmfCode);
            if (!String.IsNullOrEmpty(realOrder.OutSideClOrdID)) AppendBodyField(sb, OutSideClOrdIDFieldCode, realOrder.OutSideClOrdID);
            // EndDayTime is only sent when set, meaning not DateTime.MinValue, and only from
            // Version.Number 96; the format string here must stay readable by the invariant
            // DateTime.Parse on the reading side.
            if (Version.Number >= 96 && realOrder.EndDayTime != DateTime.MinValue) {
                // outside if - not all robots will understand this field 
                AppendBodyField(sb, EndDayTimeFieldCode, realOrder.EndDayTime.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            }
            // MegaBolsaPortNumber is written only when positive, and ClientAccount only when
            // non-empty.
            if (realOrder.MegaBolsaPortNumber > 0) AppendBodyField(sb, MegaBolsaPortNumberFieldCode, realOrder.MegaBolsaPortNumber.ToString());
            if (!String.IsNullOrEmpty(realOrder.ClientAccount)) AppendBodyField(sb, clientAccountFieldCode, realOrder.ClientAccount);
            // Symbol is written on every call; SecurityID, SecurityIDSource and OrigClOrdID are
            // sent whenever not null, even when empty.
            AppendBodyField(sb, symbolFieldCode, realOrder.Symbol);
            if (realOrder.SecurityID != null) AppendBodyField(sb, SecurityIDFieldCode, realOrder.SecurityID);
            if (realOrder.SecurityIDSource != null) AppendBodyField(sb, SecurityIDSourceFieldCode, realOrder.SecurityIDSource);
            if (realOrder.OrigClOrdID != null) AppendBodyField(sb, OrigClOrdIDFieldCode, realOrder.OrigClOrdID);
            // OrderType.LIMIT is not sent, so on receipt the order type stays at RealOrder's
            // initial value. The fields that follow skip their own marker values (FIX44, None,
            // None, Cash) in the same way.
            if (realOrder.OrdType != OrderType.LIMIT) AppendBodyField(sb, OrdTypeFieldCode, ((short)realOrder.OrdType).ToString());
            if (realOrder.NextClOrdID != null) AppendBodyField(sb, NextClOrdIDFieldCode, realOrder.NextClOrdID);
            if (!String.IsNullOrEmpty(realOrder.CrossID)) AppendBodyField(sb, CrossIDFieldCode, realOrder.CrossID);
            if (!String.IsNullOrEmpty(realOrder.ReplacedCrossID)) AppendBodyField(sb, ReplacedCrossIDFieldCode, realOrder.ReplacedCrossID);
            // OrderSide is written on every call as its short number, which the reader casts back
            // to the enum.
            AppendBodyField(sb, orderSideFieldCode, ((short)realOrder.OrderSide).ToString());
            // FIX44 is skipped as the assumed default, so a reader receiving no version field
            // keeps RealOrder's initial Msgversion.
            if (realOrder.Msgversion != FIXversion.FIX44) AppendBodyField(sb, msgversionFieldCode, ((short)realOrder.Msgversion).ToString());
            if (realOrder.TargetCompID != null) AppendBodyField(sb, targetCompIDFieldCode, realOrder.TargetCompID);
            if (realOrder.SenderCompID != null) AppendBodyField(sb, senderCompIDFieldCode, realOrder.SenderCompID);
            if (realOrder.OrderReason != OrderReason.None) AppendBodyField(sb, ReasonFieldCode, ((short)realOrder.OrderReason).ToString());
            if (realOrder.AutoPriceLimit != AutoPriceLimit.None) AppendBodyField(sb, AutoPriceLimitFieldCode, ((short)realOrder.AutoPriceLimit).ToString());
            // The test is >= 0, so index 0 is sent and only negative values are left out; MMIIposI
            // below uses the same rule plus a 105 version gate.
            if (realOrder.SymbolIndex >= 0) AppendBodyField(sb, SymbolIndexFieldCode, realOrder.SymbolIndex.ToString());
            if (realOrder.MMIIposI >= 0 && Version.Number >= 105) AppendBodyField(sb, MMIIposIFieldCode, realOrder.MMIIposI.ToString());
            // Quantities and LastPriceLimit are written on every call; prices use the invariant
            // culture so the decimal point always reads back with the invariant float.Parse.
            AppendBodyField(sb, orderQtyFieldCode, realOrder.OrderQty.ToString());
            AppendBodyField(sb, lastOrderQtyFieldCode, realOrder.LastOrderQty.ToString());
            AppendBodyField(sb, lastPriceLimitFieldCode, realOrder.LastPriceLimit.ToString(CultureInfo.InvariantCulture));
            if (!String.IsNullOrEmpty(realOrder.Rentemex10264) && Version.Number >= 106) AppendBodyField(sb, Cedro10264FieldCode, realOrder.Rentemex10264);
            // Cash is the skipped value here, so only other segments travel, and only from
            // Version.Number 107.
            if (realOrder.MarketSegment != MarketSegmentEF.Cash && Version.Number >= 107) AppendBodyField(sb, MarketSegmentEFFieldCode, ((short)realOrder.MarketSegment).ToString());
            if (!String.IsNullOrEmpty(realOrder.QuoteID) && Version.Number >= 107) AppendBodyField(sb, QuoteIDFieldCode, realOrder.QuoteID);
            // The three ShowPrivate flags and QuoteDuration are written only when true or positive
            // and Version.Number is at least 107; a receiver keeps its initial values otherwise.
            if (realOrder.ShowPrivateSide && Version.Number >= 107) AppendBodyField(sb, ShowPrivateSideFieldCode, realOrder.ShowPrivateSide.ToString());
            if (realOrder.ShowPrivatePrice && Version.Number >= 107) AppendBodyField(sb, ShowPrivatePriceFieldCode, realOrder.ShowPrivatePrice.ToString());
            if (realOrder.ShowPrivateQuantity && Version.Number >= 107) AppendBodyField(sb, ShowPrivateQuantityFieldCode, realOrder.ShowPrivateQuantity.ToString());
            if (realOrder.QuoteDuration > 0 && Version.Number >= 107) AppendBodyField(sb, QuoteDurationFieldCode, realOrder.QuoteDuration.ToString());
            // MaxShow and OtherOrdersQty are sent only when positive.
            if (realOrder.MaxShow > 0) AppendBodyField(sb, maxShowFieldCode, realOrder.MaxShow.ToString());
            if ( realOrder.OtherOrdersQty > 0) AppendBodyField(sb, otherOrdersQtyFieldCode, realOrder.OtherOrdersQty.ToString());
            // PriceLimit, TimeinForce, OrderStatus and Exchange are written on every call, the
            // enums as short numbers.
            AppendBodyField(sb, priceLimitFieldCode, realOrder.PriceLimit.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(sb, timeInForceFieldCode, ((short)realOrder.TimeinForce).ToString());
            AppendBodyField(sb, orderStatusFieldCode, ((short)realOrder.OrderStatus).ToString());
            AppendBodyField(sb, ExchangeFieldCode, ((short)realOrder.Exchange).ToString());
            // Booleans from here on are only written when true, as "True"; a false value is never
            // sent, so the reader keeps RealOrder's initial value.
            if (realOrder.Manual) AppendBodyField(sb, manualFieldCode, realOrder.Manual.ToString());
            if (realOrder.IsUnknown) AppendBodyField(sb, IsUnknownFieldCode, realOrder.IsUnknown.ToString());
            if (realOrder.IsFake) AppendBodyField(sb, IsFakeFieldCode, realOrder.IsFake.ToString());
            if (realOrder.Entrypoint) AppendBodyField(sb, EntrypointFieldCode, realOrder.Entrypoint.ToString());
            if (realOrder.IsBroker) AppendBodyField(sb, IsBrokerFieldCode, realOrder.IsBroker.ToString());
            if (realOrder.ChangedOutOfRobot) AppendBodyField(sb, ChangedOutOfRobotFieldCode, realOrder.ChangedOutOfRobot.ToString());
            if (!String.IsNullOrEmpty(realOrder.AuthID)) AppendBodyField(sb, AuthIDFieldCode, realOrder.AuthID);
            if (realOrder.PossResend) AppendBodyField(sb, PossResendFieldCode, realOrder.PossResend.ToString());
            // Written with the invariant culture's default date-time format, which the reader
            // parses with the invariant culture and AssumeLocal.
            AppendBodyField(sb, transactionTimeFieldCode, realOrder.TransactionTime.ToString(CultureInfo.InvariantCulture));

            // Optionals
            if (realOrder.RobotID != null && realOrder.RobotID.Trim().Length > 0) AppendBodyField(sb, RobotIDFieldCode, realOrder.RobotID);
            // A MarketSegmentID of 0 is treated as unset and not sent.
            if (realOrder.MarketSegmentID != 0 && Version.Number > 107 ) AppendBodyField(sb, MarketSegmentIDFieldCode, realOrder.MarketSegmentID.ToString());
            // OrderID and BIDSAorderID are sent whenever not null, including empty strings.
            if (realOrder.OrderID != null) AppendBodyField(sb, OrderIDFieldCode, realOrder.OrderID.ToString());
            if (realOrder.BIDSAorderID != null) AppendBodyField(sb, BIDSAOrderIDFieldCode, realOrder.BIDSAorderID.ToString());
            if (realOrder.EnteringFirm != null) AppendBodyField(sb, EnteringFirmFieldCode, realOrder.EnteringFirm);
            if (realOrder.EnteringFirmName != null) AppendBodyField(sb, EnteringFirmNameFieldCode, realOrder.EnteringFirmName);
            // InvestorId is skipped when empty, unlike DeskID, which is sent whenever not null.
            if (!String.IsNullOrEmpty(realOrder.InvestorId)) AppendBodyField(sb, InvestorIdFieldCode, realOrder.InvestorId);
            if (realOrder.DeskID != null) AppendBodyField(sb, DeskIDFieldCode, realOrder.DeskID);
            if (realOrder.ResetVolume) AppendBodyField(sb, ResetVolumeFieldCode, realOrder.ResetVolume.ToString());
            if (realOrder.ByPassXP) AppendBodyField(sb, ByPassXPFieldCode, realOrder.ByPassXP.ToString());
            if (realOrder.AccessorCode != null) AppendBodyField(sb, AccessorCodeFieldCode, realOrder.AccessorCode);
            // Position is sent only when non-zero and passed as a double, while the reader parses
            // it with long.Parse.
            if (realOrder.Position != 0) AppendBodyField(sb, PositionFieldCode, (double)realOrder.Position);
            // The result is the header plus the appended fields, with no further validation.
            return sb.ToString();
        }

        /// <summary>
        /// Checks if the specified field code is a valid one for this message type.
        /// </summary>
        public static bool IsValidField(string field) {
            // Returns true only for the codes listed in this switch; a null field reaches default
            // and returns false.
            switch (field) {
                case InvestorIdFieldCode:
                case MegaBolsaPortNumberFieldCode:
                case RobotIDFieldCode:
                case virtualOrderIDFieldCode:
                case realOrderIDFieldCode:
                case ReplaceROIDFieldCode:
                case traderIDFieldCode:
                case OrderIDFieldCode:
                case BIDSAOrderIDFieldCode:
                case DeskIDFieldCode:
                case IsUnknownFieldCode:
                case AuthIDFieldCode:
                case modifyingTraderIDFieldCode:
                case onBehalfOfTraderIDFieldCode:
                case ExecutingTraderIDFieldCode:
                case EnteringTraderIDFieldCode:
                case IsBrokerFieldCode:
                case ChangedOutOfRobotFieldCode:
                case OutSideClOrdIDFieldCode:
                case BmfCodeFieldCode:
                case clientAccountFieldCode:
                case symbolFieldCode:
                case orderSideFieldCode:
                case orderQtyFieldCode:
                case lastOrderQtyFieldCode:
                case maxShowFieldCode:
                case priceLimitFieldCode:
                case lastPriceLimitFieldCode:
                case timeInForceFieldCode:
                case orderStatusFieldCode:
                case transactionTimeFieldCode:
                case manualFieldCode:
                case IsFakeFieldCode:
                case ExchangeFieldCode:
                case SecurityIDFieldCode:
                case SecurityIDSourceFieldCode:
                case OrigClOrdIDFieldCode:
                case NextClOrdIDFieldCode:
                case OrdTypeFieldCode:
                case ReasonFieldCode:
                case AutoPriceLimitFieldCode:
                case SymbolIndexFieldCode:
                case MMIIposIFieldCode:
                case CrossIDFieldCode:
                case ReplacedCrossIDFieldCode:
                case msgversionFieldCode:
                case targetCompIDFieldCode:
                case senderCompIDFieldCode:
                case EntrypointFieldCode:
                case EnteringFirmFieldCode:
                case EnteringFirmNameFieldCode:
                case ResetVolumeFieldCode:
                case PossResendFieldCode:
                case PositionFieldCode:
                case EndDayTimeFieldCode:
                case AccessorCodeFieldCode:
                case ByPassXPFieldCode:
                case otherOrdersQtyFieldCode:
                case Cedro10264FieldCode:
                case QuoteIDFieldCode:
                case ShowPrivateSideFieldCode:
                case ShowPrivatePriceFieldCode:
                case ShowPrivateQuantityFieldCode:
                case QuoteDurationFieldCode:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Generates a human-readable description of the order
        /// </summary>
        public override string BuildHumanReadableString() {
            // Appends the RealOrder's own text after the base class's description, with no
            // separator added here.
            return base.BuildHumanReadableString() + RealOrder.ToString();
        }

        /// <summary>
        /// Hard work that places this message object in its implementation language.
        /// </summary>
        public override string ToString() {
            // Serializes from realOrder on each call, so the text reflects its current state
            // rather than any bodyContents received.
            return Convert(realOrder);
        }

        #endregion Public Methods

        #region Helpers

        /// <summary>Used by unit tests</summary>
        public static EFRealOrderMsg CreateMock() {
            // Builds the test order through RealOrder.CreateMock and wraps it with the public
            // constructor.
            IxnoZa.Structures.RealOrder realOrder = IxnoZa.Structures.RealOrder.CreateMock();
            EFRealOrderMsg msg = new EFRealOrderMsg(realOrder);
            return msg;
        }
        #endregion

        #region ICloneable, IEquatable

        /// <summary>
        /// Create an exact deep copy of this object
        /// </summary>
        public override object Clone() {
            // The private constructor sets msgType, then CopyMsgFieldsFrom receives this message,
            // and realOrder is replaced by a RealOrder built with the copy constructor, so the
            // clone doesn't share the RealOrder object.
            EFRealOrderMsg clone = new EFRealOrderMsg();
            clone.CopyMsgFieldsFrom(this);
            clone.realOrder = new IxnoZa.Structures.RealOrder(realOrder);
            return clone;
        }

        /// <summary>
        /// Expose strongly-typed version of equals.
        /// </summary>
        public bool Equals(EFRealOrderMsg other) {
            // Compares only the held RealOrder objects, so two messages with equal orders but
            // different header state count as equal; two null orders are equal.
            if (realOrder == null) return other.realOrder == null;
            return realOrder.Equals(other.realOrder);
        }

        /// <summary>
        /// Any other type, or null, goes to base.Equals instead of the typed comparison.
        /// </summary>
        public override bool Equals(object other) {
            EFRealOrderMsg myObj = other as EFRealOrderMsg;
            return (myObj != null) ? Equals(myObj) : base.Equals(other);
        }

        /// <summary>
        /// The hash comes from the base implementation and does not include realOrder.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        #endregion
    }
}
