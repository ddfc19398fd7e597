/*
 * Encodes and decodes the EF09 message, which carries one StrategyValue snapshot: a symbol, trade
 * price and volume, a timestamp, an id and a set of computed statistics. On the wire the body is a
 * flat list of strings in which each field code is followed by its value. ToValue walks that list
 * and fills a new StrategyValue, while Convert writes the header and then code/value pairs into a
 * string. The message-based constructor runs ToValue, the value-based one just stores the value,
 * and ToString and BuildHumanReadableString both read the stored strategyValue. Numbers and dates
 * on the wire use the invariant culture, so the decimal separator and date layout do not depend on
 * the machine.
 */
using IxnoZa.Exceptions;
using IxnoZa.Structures;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace EFMsgs
{
    /// <summary>
    /// Message type EF09. It relies on the AppendHeader, AppendBodyField, OnUnknownField and
    /// BuildHumanReadableString members of EFMsg, and adds one public strategyValue holding the
    /// decoded or outgoing content.
    /// </summary>
    public class EFStrategyValuesMsg : EFMsg
    {
        /// <summary>
        /// Hides the base msgTypeCode. ToValue compares the incoming MsgType with it and both
        /// constructors stamp it into msgType, so sender and receiver must agree on this value.
        /// </summary>
        public new const string msgTypeCode = "EF09";

        /// <summary>
        /// Keys of the body pairs. Each must be distinct because ToValue dispatches on them in one
        /// switch, and the compiler rejects duplicate constant case labels, so a clash fails the
        /// build. This one is a short text tag rather than a number like most others.
        /// </summary>
        private const string openingFieldCode = "oFc";
        /// <summary>
        /// The request type is keyed by a text code here, while the EF08 request message uses the
        /// numeric code 5005 for its request type, so the two bodies are not interchangeable.
        /// </summary>
        private const string requestTypeFieldCode = "type";
        /// <summary>
        /// Code 55 for the symbol is also used by the EF08 request message.
        /// </summary>
        private const string stockSymbolFieldCode = "55";
        private const string priceFieldCode = "44";
        private const string volumeFieldCode = "38";
        /// <summary>
        /// Timestamp field. Decoding it also derives currTime, so currTime has no wire code of its
        /// own.
        /// </summary>
        private const string tradeDateTimeFieldCode = "993";
        /// <summary>
        /// Convert always writes the id, even when it is zero.
        /// </summary>
        private const string idFieldCode = "1000";

        /// <summary>
        /// From here up to 1038, each code maps one to one onto a float field of StrategyValue. It
        /// is parsed with the invariant culture, and on encoding it is skipped when the value is
        /// zero.
        /// </summary>
        private const string vWapDayFieldCode = "1001";
        private const string vWapShortFieldCode = "1002";
        private const string vWapMidFieldCode = "1003";
        private const string vWapLongFieldCode = "1004";

        private const string tWapDayFieldCode = "1005";
        private const string tWapShortFieldCode = "1006";
        private const string tWapMidFieldCode = "1007";
        private const string tWapLongFieldCode = "1008";

        private const string volShortFieldCode = "1009";
        private const string volMidFieldCode = "1010";
        private const string volLongFieldCode = "1011";
        private const string volDayFieldCode = "1012";

        private const string bestBidPriceFieldCode = "1013";
        private const string bestAskPriceFieldCode = "1014";

        /// <summary>
        /// Price codes for 1, 3 and 5 minutes, followed by the Exp variants and the desv sets, each
        /// in the same 1/3/5 order.
        /// </summary>
        private const string price1MinFieldCode = "1015";
        private const string price3MinFieldCode = "1016";
        private const string price5MinFieldCode = "1017";

        private const string price1MinExpFieldCode = "1018";
        private const string price3MinExpFieldCode = "1019";
        private const string price5MinExpFieldCode = "1020";

        private const string desv1MinFieldCode = "1021";
        private const string desv3MinFieldCode = "1022";
        private const string desv5MinFieldCode = "1023";

        private const string desv1MinExpFieldCode = "1024";
        private const string desv3MinExpFieldCode = "1025";
        private const string desv5MinExpFieldCode = "1026";

        /// <summary>
        /// Max and min codes come in short/mid/long triples, in that order.
        /// </summary>
        private const string maxShortFieldCode = "1027";
        private const string maxMidFieldCode = "1028";
        private const string maxLongFieldCode = "1029";

        private const string minShortFieldCode = "1030";
        private const string minMidFieldCode = "1031";
        private const string minLongFieldCode = "1032";

        private const string med_FieldCode = "1033";

        /// <summary>
        /// The volatility codes drop the FieldCode suffix used by the other constants but are
        /// handled the same way.
        /// </summary>
        private const string volatilityShortCode = "1034";
        private const string volatilityMidCode = "1035";
        private const string volatilityLongCode = "1036";
        private const string volatilityDayCode = "1037";
        private const string volatilityRetornoCode = "1038";

        /// <summary>
        /// Seconds per minute and per hour, used only by ToSeconds.
        /// </summary>
        private const int _1min = (60);
        private const int _60min = (3600);

        /// <summary>
        /// Public and mutable. ToString re-encodes it on every call, so changes made after
        /// construction show up in the next encoding.
        /// </summary>
        public StrategyValue strategyValue;
        /// <summary>
        /// Stores the value for sending without checking it; nothing is encoded until ToString or
        /// Convert runs.
        /// </summary>
        public EFStrategyValuesMsg(StrategyValue strategyValue)
        {
            msgType = msgTypeCode;
            this.strategyValue = strategyValue;
        }

        /// <summary>
        /// Decodes a received generic message. ToValue throws InvalidEFMsgException on a wrong type
        /// or a bad body, so construction fails instead of yielding a partly filled instance.
        /// </summary>
        public EFStrategyValuesMsg(EFMsg message)
        {
            msgType = msgTypeCode;
            strategyValue = ToValue(message);
        }

        /// <summary>
        /// Builds a StrategyValue from a message whose type must be EF09; the new modifier hides a
        /// ToValue member of EFMsg. Fields may arrive in any order. A code that appears twice ends
        /// with its later value, and a field that is absent is never assigned, so it keeps whatever
        /// new StrategyValue() gave it.
        /// </summary>
        new public static StrategyValue ToValue(EFMsg message)
        {
            StrategyValue val = new StrategyValue();

            // The type is checked before any parsing, so a body of another message type is never
            // read with these codes, some of which (such as 55) other messages also use.
            if (msgTypeCode != message.MsgType)
            {
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFStrategyCoefficientsMsg because its type does not match the expected.",
                    message.ToString());
            }

            List<String> bodyContents = message.BodyContents;

            try
            {
                // Each matched case advances i once more to read its value, and the loop's i++
                // then moves to the next code. Trace for [55, ABC, 44, 10.5]: at i=0 the symbol
                // case reads ABC at 1; at i=2 the price case reads 10.5 at 3; the loop stops at 4.
                for (int i = 0; i < bodyContents.Count; i++)
                {
                    switch (bodyContents[i])
                    {
                        case requestTypeFieldCode:
                            // Parsed as Int16 and cast, so the wire holds the enum's number. A
                            // number outside the Int16 range throws OverflowException, which
                            // reaches the generic catch. An in-range number that has no named
                            // member is accepted unchanged.
                            val.requestType = (RequestTypes)Int16.Parse(message.bodyContents[++i]);
                            break;
                        case stockSymbolFieldCode:
                            // The symbol is taken as is, with no trimming or checking.
                            val.securitySymbol = bodyContents[++i];
                            break;
                        case priceFieldCode:
                            // With the invariant culture, float.Parse takes . as the decimal point
                            // and , as a group separator, matching the invariant text that Convert
                            // writes.
                            val.tradePrice = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case volumeFieldCode:
                            val.currVol = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case tradeDateTimeFieldCode:
                            // Invariant DateTime.Parse reads the invariant text that Convert
                            // writes, so the timestamp comes back at whole-second precision.
                            val.dateTime = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            // currTime is seconds since midnight, and the date part is ignored:
                            // 14:30:15 gives 14*3600 + 30*60 + 15 = 52215.
                            val.currTime = (float)ToSeconds(val.dateTime.Hour, val.dateTime.Minute, val.dateTime.Second);
                            break;

                        case idFieldCode:
                            val.id = Int32.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case vWapDayFieldCode:
                            // Convert never sends a statistic equal to zero, so from the wire
                            // alone a zero value cannot be told apart from one that was never set.
                            val.vWapDay = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case vWapShortFieldCode:
                            val.vWapShort = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case vWapMidFieldCode:
                            val.vWapMid = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case vWapLongFieldCode:
                            val.vWapLong = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case tWapDayFieldCode:
                            val.tWapDay = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case tWapShortFieldCode:
                            val.tWapShort = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case tWapMidFieldCode:
                            val.tWapMid = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case tWapLongFieldCode:
                            val.tWapLong = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case volShortFieldCode:
                            val.volShort = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case volMidFieldCode:
                            val.volMid = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case volLongFieldCode:
                            val.volLong = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case volDayFieldCode:
                            val.volDay = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case bestBidPriceFieldCode:
                            val.bidPrice = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case bestAskPriceFieldCode:
                            val.askPrice = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case price1MinFieldCode:
                            val.price1Min = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case price3MinFieldCode:
                            val.price3Min = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case price5MinFieldCode:
                            val.price5Min = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case price1MinExpFieldCode:
                            val.price1MinExp = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case price3MinExpFieldCode:
                            val.price3MinExp = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case price5MinExpFieldCode:
                            val.price5MinExp = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case desv1MinFieldCode:
                            val.desv1Min = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case desv3MinFieldCode:
                            val.desv3Min = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case desv5MinFieldCode:
                            val.desv5Min = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case desv1MinExpFieldCode:
                            val.desv1MinExp = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case desv3MinExpFieldCode:
                            val.desv3MinExp = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case desv5MinExpFieldCode:
                            val.desv5MinExp = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case maxShortFieldCode:
                            val.maxShort = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case maxMidFieldCode:
                            val.maxMid = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case maxLongFieldCode:
                            val.maxLong = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case minShortFieldCode:
                            val.minShort = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case minMidFieldCode:
                            val.minMid = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case minLongFieldCode:
                            val.minLong = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        // Single code with no short/mid/long variants.
                        case med_FieldCode:
                            val.med_ = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case openingFieldCode:
                            // Boolean.Parse accepts True or False in any letter case, with
                            // surrounding white space, which matches the bool text written by
                            // Convert. Anything else throws FormatException.
                            val.opening = Boolean.Parse(bodyContents[++i]);
                            break;

                        case volatilityShortCode:
                            val.volatilityShort = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case volatilityMidCode:
                            val.volatilityMid = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case volatilityLongCode:
                            val.volatilityLong = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;
                        case volatilityDayCode:
                            val.volatilityDay = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case volatilityRetornoCode:
                            val.volatilityReturn = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        default:
                            // Codes not listed go to the base handler, which receives i by
                            // reference, so any advance it makes over an unknown value is kept by
                            // this loop.
                            OnUnknownField(ref i, bodyContents);
                            break;
                    }
                }
            }
            catch (ArgumentOutOfRangeException err)
            {
                // Reached when ++i goes past the end, as with a code that is the last element,
                // because the List indexer throws ArgumentOutOfRangeException. The caught
                // exception is attached as the inner exception.
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFStrategyCoefficientsMsg because one or more of its fields values are missing.",
                    message.ToString(), err);
            }
            catch (FormatException err)
            {
                // A value text rejected by a Parse call, such as abc for a price, ends here.
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFStrategyCoefficientsMsg because it has one or more invalid fields.",
                    message.ToString(), err);
            }
            catch (InvalidEFMsgException err)
            {
                // An InvalidEFMsgException, for example from OnUnknownField, is wrapped again, so
                // callers get this message text with the cause attached.
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFStrategyCoefficientsMsg because it has one or more invalid fields.",
                    message.ToString(), err);
            }
            catch (Exception err)
            {
                // Everything else ends here, including OverflowException from Int16 or Int32
                // parsing. Callers therefore only ever see InvalidEFMsgException from ToValue.
                throw new InvalidEFMsgException(
                    "This EFMsg cannot be downcast to an EFStrategyCoefficientsMsg.",
                    message.ToString(), err);
            }

            return val;
        }

        /// <summary>
        /// Encodes using the request type stored in the value itself.
        /// </summary>
        public static string Convert(StrategyValue val)
        {
            return Convert(val, val.requestType);
        }

        /// <summary>
        /// Writes the EF09 header and then body pairs. The symbol, dateTime and id are always
        /// written; price, volume and statistics only when nonzero; opening only when it is true
        /// and Version.Number is above 90. The requestType argument replaces val.requestType, so a
        /// value can be sent under another request type without being changed.
        /// </summary>
        public static string Convert(StrategyValue val, RequestTypes requestType)
        {
            StringBuilder retVal = new StringBuilder();

            // Body fields follow in the order of the calls below; ToValue does not depend on that
            // order.
            AppendHeader(retVal, msgTypeCode);

            // Request is left out, and the parser then keeps the default, so Request only round-trips if
            // it is the enum default.
            if (requestType != RequestTypes.Request)
                AppendBodyField(retVal, requestTypeFieldCode, ((short)requestType).ToString());

            // Always written, so every EF09 body this method produces contains the symbol.
            AppendBodyField(retVal, stockSymbolFieldCode, val.securitySymbol);

            // Zero means not set for every float here, so a real zero price or volume is not sent.
            // NaN is not equal to 0, so it is sent as NaN, which invariant float.Parse reads back.
            if (val.tradePrice != 0)
                AppendBodyField(retVal, priceFieldCode, val.tradePrice.ToString(CultureInfo.InvariantCulture));
            if (val.currVol != 0)
                AppendBodyField(retVal, volumeFieldCode, val.currVol.ToString(CultureInfo.InvariantCulture));

            // Invariant DateTime text carries whole seconds only, so milliseconds and
            // DateTime.Kind are not sent.
            AppendBodyField(retVal, tradeDateTimeFieldCode, val.dateTime.ToString(CultureInfo.InvariantCulture));

            AppendBodyField(retVal, idFieldCode, val.id.ToString());

            // These blocks mirror the ToValue cases one for one. A field added to StrategyValue
            // needs a code constant, a case in ToValue and an if here, or it is lost in one
            // direction.
            if (val.vWapDay != 0)
                AppendBodyField(retVal, vWapDayFieldCode, val.vWapDay.ToString(CultureInfo.InvariantCulture));
            if (val.vWapShort != 0)
                AppendBodyField(retVal, vWapShortFieldCode, val.vWapShort.ToString(CultureInfo.InvariantCulture));
            if (val.vWapMid != 0)
                AppendBodyField(retVal, vWapMidFieldCode, val.vWapMid.ToString(CultureInfo.InvariantCulture));
            if (val.vWapLong != 0)
                AppendBodyField(retVal, vWapLongFieldCode, val.vWapLong.ToString(CultureInfo.InvariantCulture));

            if (val.tWapDay != 0)
                AppendBodyField(retVal, tWapDayFieldCode, val.tWapDay.ToString(CultureInfo.InvariantCulture));
            if (val.tWapShort != 0)
                AppendBodyField(retVal, tWapShortFieldCode, val.tWapShort.ToString(CultureInfo.InvariantCulture));
            if (val.tWapMid != 0)
                AppendBodyField(retVal, tWapMidFieldCode, val.tWapMid.ToString(CultureInfo.InvariantCulture));
            if (val.tWapLong != 0)
                AppendBodyField(retVal, tWapLongFieldCode, val.tWapLong.ToString(CultureInfo.InvariantCulture));

            if (val.volShort != 0)
                AppendBodyField(retVal, volShortFieldCode, val.volShort.ToString(CultureInfo.InvariantCulture));
            if (val.volMid != 0)
                AppendBodyField(retVal, volMidFieldCode, val.volMid.ToString(CultureInfo.InvariantCulture));
            if (val.volLong != 0)
                AppendBodyField(retVal, volLongFieldCode, val.volLong.ToString(CultureInfo.InvariantCulture));
            if (val.volDay != 0)
                AppendBodyField(retVal, volDayFieldCode, val.volDay.ToString(CultureInfo.InvariantCulture));

            if (val.bidPrice != 0)
                AppendBodyField(retVal, bestBidPriceFieldCode, val.bidPrice.ToString(CultureInfo.InvariantCulture));
            if (val.askPrice != 0)
                AppendBodyField(retVal, bestAskPriceFieldCode, val.askPrice.ToString(CultureInfo.InvariantCulture));

            if (val.price1Min != 0)
                AppendBodyField(retVal, price1MinFieldCode, val.price1Min.ToString(CultureInfo.InvariantCulture));
            if (val.price3Min != 0)
                AppendBodyField(retVal, price3MinFieldCode, val.price3Min.ToString(CultureInfo.InvariantCulture));
            if (val.price5Min != 0)
                AppendBodyField(retVal, price5MinFieldCode, val.price5Min.ToString(CultureInfo.InvariantCulture));

            if (val.price1MinExp != 0)
                AppendBodyField(retVal, price1MinExpFieldCode, val.price1MinExp.ToString(CultureInfo.InvariantCulture));
            if (val.price3MinExp != 0)
                AppendBodyField(retVal, price3MinExpFieldCode, val.price3MinExp.ToString(CultureInfo.InvariantCulture));
            if (val.price5MinExp != 0)
                AppendBodyField(retVal, price5MinExpFieldCode, val.price5MinExp.ToString(CultureInfo.InvariantCulture));

            if (val.desv1Min != 0)
                AppendBodyField(retVal, desv1MinFieldCode, val.desv1Min.ToString(CultureInfo.InvariantCulture));
            if (val.desv3Min != 0)
                AppendBodyField(retVal, desv3MinFieldCode, val.desv3Min.ToString(CultureInfo.InvariantCulture));
            if (val.desv5Min != 0)
                AppendBodyField(retVal, desv5MinFieldCode, val.desv5Min.ToString(CultureInfo.InvariantCulture));

            if (val.desv1MinExp != 0)
                AppendBodyField(retVal, desv1MinExpFieldCode, val.desv1MinExp.ToString(CultureInfo.InvariantCulture));
            if (val.desv3MinExp != 0)
                AppendBodyField(retVal, desv3MinExpFieldCode, val.desv3MinExp.ToString(CultureInfo.InvariantCulture));
            if (val.desv5MinExp != 0)
                AppendBodyField(retVal, desv5MinExpFieldCode, val.desv5MinExp.ToString(CultureInfo.InvariantCulture));

            if (val.maxShort != 0)
                AppendBodyField(retVal, maxShortFieldCode, val.maxShort.ToString(CultureInfo.InvariantCulture));
            if (val.maxMid != 0)
                AppendBodyField(retVal, maxMidFieldCode, val.maxMid.ToString(CultureInfo.InvariantCulture));
            if (val.maxLong != 0)
                AppendBodyField(retVal, maxLongFieldCode, val.maxLong.ToString(CultureInfo.InvariantCulture));

            if (val.minShort != 0)
                AppendBodyField(retVal, minShortFieldCode, val.minShort.ToString(CultureInfo.InvariantCulture));
            if (val.minMid != 0)
                AppendBodyField(retVal, minMidFieldCode, val.minMid.ToString(CultureInfo.InvariantCulture));
            if (val.minLong != 0)
                AppendBodyField(retVal, minLongFieldCode, val.minLong.ToString(CultureInfo.InvariantCulture));

            if (val.med_ != 0)
                AppendBodyField(retVal, med_FieldCode, val.med_.ToString(CultureInfo.InvariantCulture));

            // Volatility values use the same zero-skip rule and are read back by the volatility
            // cases in ToValue.
            if (val.volatilityShort != 0)
                AppendBodyField(retVal, volatilityShortCode, val.volatilityShort.ToString(CultureInfo.InvariantCulture));
            if (val.volatilityMid != 0)
                AppendBodyField(retVal, volatilityMidCode, val.volatilityMid.ToString(CultureInfo.InvariantCulture));
            if (val.volatilityLong != 0)
                AppendBodyField(retVal, volatilityLongCode, val.volatilityLong.ToString(CultureInfo.InvariantCulture));
            if (val.volatilityDay != 0)
                AppendBodyField(retVal, volatilityDayCode, val.volatilityDay.ToString(CultureInfo.InvariantCulture));

            if (val.volatilityReturn != 0)
                AppendBodyField(retVal, volatilityRetornoCode, val.volatilityReturn.ToString(CultureInfo.InvariantCulture));


            // opening is the only boolean and is sent only when true, so false travels as absence.
            // When Version.Number is 90 or lower it is never sent, and the receiver keeps what new
            // StrategyValue() set.
            if (val.opening && Version.Number > 90)
                AppendBodyField(retVal, openingFieldCode, val.opening.ToString());

            return retVal.ToString();
        }

        /// <summary>
        /// Log text, not the wire format. It starts with the base description, labels each field by
        /// name, formats numbers and dates with the current culture and skips zero values as
        /// Convert does. It also prints Hz_short, Hz_mid and Hz_long, which Convert and ToValue do
        /// not carry, so on a decoded message these show only what new StrategyValue() set.
        /// </summary>
        public override string BuildHumanReadableString()
        {
            StringBuilder retVal = new StringBuilder();

            retVal.Append(base.BuildHumanReadableString());
            retVal.Append(" msgType=EFStrategyValuesMsg");

            retVal.Append(" securitySymbol=" + strategyValue.securitySymbol);
            // currTime is the seconds-since-midnight value derived in ToValue, or whatever the
            // caller set when the value was built locally.
            retVal.Append(" dateTime=" + strategyValue.dateTime.ToString());
            retVal.Append(" currTime=" + strategyValue.currTime.ToString());
            // Enum ToString gives the member name, or the plain number when no member matches.
            retVal.Append(" requestType=" + strategyValue.requestType.ToString());

            if (strategyValue.tradePrice != 0)
                retVal.Append(" tradePrice=" + strategyValue.tradePrice.ToString());
            if (strategyValue.bidPrice != 0)
                retVal.Append(" bidPrice=" + strategyValue.bidPrice.ToString());
            if (strategyValue.askPrice != 0)
                retVal.Append(" askPrice=" + strategyValue.askPrice.ToString());

            // The order here differs from the wire order in Convert and groups related fields for
            // reading.
            if (strategyValue.vWapShort != 0)
                retVal.Append(" vWapShort=" + strategyValue.vWapShort.ToString());
            if (strategyValue.vWapMid != 0)
                retVal.Append(" vWapMid=" + strategyValue.vWapMid.ToString());
            if (strategyValue.vWapLong != 0)
                retVal.Append(" vWapLong=" + strategyValue.vWapLong.ToString());
            if (strategyValue.vWapDay != 0)
                retVal.Append(" vWapDay=" + strategyValue.vWapDay.ToString());

            if (strategyValue.tWapShort != 0)
                retVal.Append(" tWapShort=" + strategyValue.tWapShort.ToString());
            if (strategyValue.tWapMid != 0)
                retVal.Append(" tWapMid=" + strategyValue.tWapMid.ToString());
            if (strategyValue.tWapLong != 0)
                retVal.Append(" tWapLong=" + strategyValue.tWapLong.ToString());
            if (strategyValue.tWapDay != 0)
                retVal.Append(" tWapDay=" + strategyValue.tWapDay.ToString());

            if (strategyValue.volShort != 0)
                retVal.Append(" volShort=" + strategyValue.volShort.ToString());
            if (strategyValue.volMid != 0)
                retVal.Append(" volMid=" + strategyValue.volMid.ToString());
            if (strategyValue.volLong != 0)
                retVal.Append(" volLong=" + strategyValue.volLong.ToString());
            if (strategyValue.volDay != 0)
                retVal.Append(" volDay=" + strategyValue.volDay.ToString());
            if (strategyValue.currVol != 0)
                retVal.Append(" currVol=" + strategyValue.currVol.ToString());

            if (strategyValue.med_ != 0)
                retVal.Append(" med_=" + strategyValue.med_.ToString());

            if (strategyValue.desv1Min != 0)
                retVal.Append(" desv1Min=" + strategyValue.desv1Min.ToString());
            if (strategyValue.desv3Min != 0)
                retVal.Append(" desv3Min=" + strategyValue.desv3Min.ToString());
            if (strategyValue.desv5Min != 0)
                retVal.Append(" desv5Min=" + strategyValue.desv5Min.ToString());

            if (strategyValue.price1Min != 0)
                retVal.Append(" price1Min=" + strategyValue.price1Min.ToString());
            if (strategyValue.price3Min != 0)
                retVal.Append(" price3Min=" + strategyValue.price3Min.ToString());
            if (strategyValue.price5Min != 0)
                retVal.Append(" price5Min=" + strategyValue.price5Min.ToString());

            if (strategyValue.maxShort != 0)
                retVal.Append(" maxShort=" + strategyValue.maxShort.ToString());
            if (strategyValue.minShort != 0)
                retVal.Append(" minShort=" + strategyValue.minShort.ToString());
            if (strategyValue.maxMid != 0)
                retVal.Append(" maxMid=" + strategyValue.maxMid.ToString());
            if (strategyValue.minMid != 0)
                retVal.Append(" minMid=" + strategyValue.minMid.ToString());
            if (strategyValue.maxLong != 0)
                retVal.Append(" maxLong=" + strategyValue.maxLong.ToString());
            if (strategyValue.minLong != 0)
                retVal.Append(" minLong=" + strategyValue.minLong.ToString());

            if (strategyValue.desv1MinExp != 0)
                retVal.Append(" desv1MinExp=" + strategyValue.desv1MinExp.ToString());
            if (strategyValue.desv3MinExp != 0)
                retVal.Append(" desv3MinExp=" + strategyValue.desv3MinExp.ToString());
            if (strategyValue.desv5MinExp != 0)
                retVal.Append(" desv5MinExp=" + strategyValue.desv5MinExp.ToString());

            if (strategyValue.price1MinExp != 0)
                retVal.Append(" price1MinExp=" + strategyValue.price1MinExp.ToString());
            if (strategyValue.price3MinExp != 0)
                retVal.Append(" price3MinExp=" + strategyValue.price3MinExp.ToString());
            if (strategyValue.price5MinExp != 0)
                retVal.Append(" price5MinExp=" + strategyValue.price5MinExp.ToString());

            if (strategyValue.volatilityShort != 0)
                retVal.Append(" volatilityShort=" + strategyValue.volatilityShort.ToString());
            if (strategyValue.volatilityMid != 0)
                retVal.Append(" volatilityMid=" + strategyValue.volatilityMid.ToString());
            if (strategyValue.volatilityLong != 0)
                retVal.Append(" volatilityLong=" + strategyValue.volatilityLong.ToString());
            if (strategyValue.volatilityDay != 0)
                retVal.Append(" volatilityDay=" + strategyValue.volatilityDay.ToString());
            if (strategyValue.volatilityReturn != 0)
                retVal.Append(" volatilityReturn=" + strategyValue.volatilityReturn.ToString());
          

            // Printed even when zero, as in Convert.
            retVal.Append(" id=" + strategyValue.id.ToString());
            if (strategyValue.Hz_short != 0)
                retVal.Append(" Hz_short=" + strategyValue.Hz_short.ToString());
            if (strategyValue.Hz_mid != 0)
                retVal.Append(" Hz_mid=" + strategyValue.Hz_mid.ToString());
            if (strategyValue.Hz_long != 0)
                retVal.Append(" Hz_long=" + strategyValue.Hz_long.ToString());

            return retVal.ToString();
        }

        /// <summary>
        /// Returns the wire encoding rather than the readable form, using strategyValue's own
        /// requestType.
        /// </summary>
        public override string ToString()
        {
            return Convert(strategyValue);
        }

        /// <summary>
        /// Computed in int and widened to double: 9:05:30 gives 9*3600 + 5*60 + 30 = 32730. There
        /// is no range check, so 25:00:00 yields 90000.
        /// </summary>
        public static double ToSeconds(int hora, int min, int sec)
        {
            return hora * _60min + min * _1min + sec;
        }
        
    }
}
