/*
 * Parses and builds the EF06 trade message, which pairs a Trade with a TradeRegistryType exec
 * type. The EFMsg-taking constructor reads the split body tokens as code/value pairs into a fresh
 * Trade and the exec type, and turns any parse failure into InvalidEFMsgException. The
 * Trade-taking constructor wraps an existing Trade instead. The static Convert overloads all lead
 * to the three-argument form, which writes the fields in a fixed order. ToString calls it with the
 * stored exec type, and BuildHumanReadableString gives a log line for the same trade.
 */
using System;
using System.Text;
using System.Globalization;

using IxnoZa.Exceptions;
using IxnoZa.Structures;



namespace EFMsgs
{
    public class EFTradeMsg : EFMsg
    {
        public const string msgTypeCode = "EF06";


        private const string execTypeFieldCode = "150";
        private const string symbolFieldCode = "55";
        private const string priceFieldCode = "270";
        private const string volumeFieldCode = "14";
        private const string transectTimeFieldCode = "60";
        private const string msgDateTimeFieldCode = "69";
		private const string buyingPartyFieldCode = "288";
		private const string sellingPartyFieldCode = "289";
		private const string tradeOriginFieldCode = "5021";
		/// <summary>
		/// Day volume and the max and min prices reuse the codes 14 and 270 with an x prefix, which
		/// keeps each distinct from the plain codes in the switch.
		/// </summary>
		private const string volumeDayFieldCode = "x-14";
		private const string maxPriceFieldCode = "x1-270";
		private const string minPriceFieldCode = "x2-270";
        private const string marketSegmentFieldCode = "x-Men";
        private const string tradenumberFieldCode = "6mole";

        /// <summary>
        /// Set from field 150 or by the constructor; Convert writes it as the first body field.
        /// </summary>
        private TradeRegistryType execType;
        private Trade trade;



        /// <summary>
        /// Gives the parsing constructor a new Trade to fill, so fields missing from the message
        /// keep whatever that Trade starts with.
        /// </summary>
        private EFTradeMsg()
        {
            msgType = msgTypeCode;
            trade = new Trade();
        }
        public EFTradeMsg(EFMsg message)
            : this()
        {
            if (msgType != message.msgType)
            {
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg because its type does not match the expected.",
                                                message.ToString());
            }

            // Reads the shared token list as alternating code and value. Each case moves i onto
            // the value with ++i, and the loop's increment then lands on the next code.
            this.bodyContents = message.bodyContents;

            try
            {
                for (int i = 0; i < this.bodyContents.Count; i++)
                {
                    switch (this.bodyContents[i])
                    {
                        case execTypeFieldCode:
                            // Parsed as a 16-bit number before the enum cast, so a value such as
                            // 40000 overflows Int16 and ends in the catch-all below.
                            execType = (TradeRegistryType) (int) Int16.Parse(bodyContents[++i]);
                            break;

                        case symbolFieldCode:
                            trade.Symbol = this.bodyContents[++i];
                            break;

                        case priceFieldCode:
                            // Prices use the invariant culture, so "12.5" reads as twelve and a
                            // half on any machine locale, matching how Convert writes them.
                            trade.Price = Single.Parse(this.bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case maxPriceFieldCode:
                            trade.MaxPrice = Single.Parse(this.bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

						case minPriceFieldCode:
							trade.MinPrice = Single.Parse(this.bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case volumeFieldCode:
                            trade.Volume = Int64.Parse(this.bodyContents[++i]);
                            break;

                        case volumeDayFieldCode:
                            trade.VolumeDay = Int64.Parse(this.bodyContents[++i]);
                            break;

                        case transectTimeFieldCode:
                            // Both times are read back from the invariant MM/dd/yyyy HH:mm:ss.fff
                            // form that Convert writes.
                            trade.TransectTime = DateTime.Parse(this.bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

                        case msgDateTimeFieldCode:
                            trade.MsgDateTime = DateTime.Parse(this.bodyContents[++i], CultureInfo.InvariantCulture);
                            break;

						case buyingPartyFieldCode:
							// Party names are trimmed on read, so spaces around them are dropped.
							trade.BuyingParty = this.bodyContents[++i].Trim();
                            break;

						case sellingPartyFieldCode:
							trade.SellingParty = this.bodyContents[++i].Trim();
                            break;

						case tradeOriginFieldCode:
							// Origin and market segment numbers are cast to their enums without a
							// range check.
							trade.Origin = (TradeOrigin) Int32.Parse(this.bodyContents[++i]);
                            break;

                        case marketSegmentFieldCode:
                            trade.MarketSegment = (MarketSegmentEF)Int32.Parse(this.bodyContents[++i]);
                            break;

                        case tradenumberFieldCode:
                            trade.TradeNumber = Int32.Parse(this.bodyContents[++i]);
                            break;

						default:
							OnUnknownField(ref i);
                            break;
                    }
                }
            }
			catch (ArgumentOutOfRangeException e)
			{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg because one or more of its fields values are missing.",
												message.ToString());
			}
			catch (FormatException e)
			{
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg because it has one or more invalid fields.",
												message.ToString());
			}
			catch (InvalidEFMsgException e)
			{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg because it has one or more invalid fields.",
												message.ToString());
			}
			catch
			{
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg.",
												message.ToString());
			}
        }

        /// <summary>
        /// Wraps the given Trade as it is instead of building a new one. This constructor sets
        /// msgType itself rather than chaining to the private one.
        /// </summary>
        public EFTradeMsg(Trade trade, TradeRegistryType execType)
        {
            msgType = msgTypeCode;
            this.trade = trade;
            this.execType = execType;
        }

        /// <summary>
        /// Has no setter, so the exec type is fixed once the message is built.
        /// </summary>
        public TradeRegistryType ExecType
        {
            get { return execType; }
        }
        public Trade Trade
        {
            get { return trade; }
        }

		/// <summary>
		/// Writes the trade as a message string. A builder passed in is cleared and reused, and
		/// null makes a new one. Every field except the two parties is always written.
		/// </summary>
		public static string Convert(Trade trade, TradeRegistryType registryType, StringBuilder msg)
        {
            if (msg == null)
            {
                msg = new StringBuilder();
            }
            else
            {
                msg.Length = 0;
            }

            AppendHeader(msg, msgTypeCode);

            // Enums are written as their number through a short cast, the same form the parser
            // reads back.
            AppendBodyField(msg, execTypeFieldCode, ((short)registryType).ToString());
            AppendBodyField(msg, symbolFieldCode, trade.Symbol);
            AppendBodyField(msg, priceFieldCode, trade.Price.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(msg, maxPriceFieldCode, trade.MaxPrice.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(msg, minPriceFieldCode, trade.MinPrice.ToString(CultureInfo.InvariantCulture));
            AppendBodyField(msg, volumeFieldCode, trade.Volume.ToString());
            AppendBodyField(msg, volumeDayFieldCode, trade.VolumeDay.ToString());
            AppendBodyField(msg, transectTimeFieldCode, trade.TransectTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
            AppendBodyField(msg, msgDateTimeFieldCode, trade.MsgDateTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
            // A null party is left out instead of written, so parsing this string leaves that
            // party as the fresh Trade had it.
            if (trade.BuyingParty != null)
                AppendBodyField(msg, buyingPartyFieldCode, trade.BuyingParty);
            if (trade.SellingParty != null)
                AppendBodyField(msg, sellingPartyFieldCode, trade.SellingParty);
            AppendBodyField(msg, tradeOriginFieldCode, ((short)trade.Origin).ToString());
            AppendBodyField(msg, marketSegmentFieldCode, ((short)trade.MarketSegment).ToString());
            AppendBodyField(msg, tradenumberFieldCode, trade.TradeNumber.ToString());

            return msg.ToString();
        }
        /// <summary>
        /// Overloads that take no exec type use TradeRegistryType.INTLAST.
        /// </summary>
        public static string Convert(Trade trade)
        {
            return Convert(trade, TradeRegistryType.INTLAST, null);
        }
        public static string Convert(Trade trade, TradeRegistryType registryType)
        {
            return Convert(trade, registryType, null);
        }
        public static string Convert(Trade trade, StringBuilder msg)
        {
            return Convert(trade, TradeRegistryType.INTLAST, msg);
        }

        /// <summary>
        /// Uses the stored exec type instead of the INTLAST default, so a parsed message converts
        /// back with its own type.
        /// </summary>
        public override string ToString()
        {
            return Convert(trade, execType);
        }
        /// <summary>
        /// Log-style text in the current culture; the exec type is not included.
        /// </summary>
        public override string BuildHumanReadableString()
        {
            StringBuilder msg = new StringBuilder();
            msg.Append(base.BuildHumanReadableString());

            msg.Append(" Details: ");
            msg.Append(" msgType=EFTradeMsg");
            msg.Append(" Symbol=" + trade.Symbol);
            msg.Append(" Volume=" + trade.Volume.ToString());
            msg.Append(" VolumeDay=" + trade.VolumeDay.ToString());
            msg.Append(" Price=" + trade.Price.ToString());
            msg.Append(" TransectTime=" + trade.TransectTime.ToString());
            msg.Append(" MsgDateTime=" + trade.MsgDateTime.ToString());
			msg.Append(" BuyingParty=" + trade.BuyingParty);
			msg.Append(" SellingParty=" + trade.SellingParty);
			msg.Append(" Origin=" + trade.Origin.ToString());
			msg.Append(" TradeNumber=" + trade.TradeNumber.ToString());
			msg.Append(" MaxPrice=" + trade.MaxPrice.ToString());
			msg.Append(" MinPrice=" + trade.MinPrice.ToString());
			msg.Append(" MarketSegment=" + trade.MarketSegment.ToString());

            return msg.ToString();
        }
    }
}
