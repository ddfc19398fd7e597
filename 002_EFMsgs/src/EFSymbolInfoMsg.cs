using System;
using System.Text;
using System.Collections.Generic;

using System.Globalization;
using System.Collections;

using IxnoZa.Structures;
using IxnoZa.Exceptions;

namespace EFMsgs {
	/// <summary>
	/// EFSymbolInfoMsg is a corresponding class for the EFMsgSymbolInfo message as
	/// defined in the EF to OMS API reference document.
	/// </summary>
	public class EFSymbolInfoMsg : EFMsg {

		#region Constant Declarations
		public const string msgTypeCode = "EF14";

		/// <summary>
		/// The letter code for the symbol field in the message body.
		/// </summary>
		private const string symbolFieldCode = "55";

		/// <summary>
		/// The letter code for the security ID field in the message body.
		/// </summary>
		private const string SecurityIDFieldCode = "48";

		/// <summary>
		/// The letter code for the security ID source field in the message body.
		/// </summary>
		private const string SecurityIDSourceFieldCode = "22";

		/// <summary>
		/// The letter code for the ISIN field in the message body.
		/// </summary>
		private const string ISINFieldCode = "isin";

		/// <summary>
		/// The letter code for the exchange field in the message body.
		/// </summary>
		private const string ExchangeFieldCode = "StMary";

		/// <summary>
		/// The letter code for the market segment field in the message body.
		/// </summary>
		private const string marketSegmentFieldCode = "5019";

		/// <summary>
		/// The letter code for the exercise style field in the message body.
		/// </summary>
		private const string ExerciseStyleFieldCode = "X19";

		/// <summary>
		/// The letter code for the theorical qty field in the message body.
		/// </summary>
		private const string theoricalQtyFieldCode = "TQ";

		/// <summary>
		/// The letter code for the quotation group field in the message body.
		/// </summary>
		private const string quotationGroupFieldCode = "1151";

		/// <summary>
		/// The letter code for the round lot field in the message body.
		/// </summary>
		private const string roundLotFieldCode = "561";

		/// <summary>
		/// The letter code for the minimum quantity field in the message body.
		/// </summary>
		private const string MinQuantityFieldCode = "X61";

		/// <summary>
		/// The letter code for the minimum cross quantity field in the message body.
		/// </summary>
		private const string MinCrossQuantityFieldCode = "Z61";

		/// <summary>
		/// The letter code for the maximum order quantity field in the message body.
		/// </summary>
		private const string MaxOrderQtyFieldCode = "XXX";

		/// <summary>
		/// The letter code for the quotation form field in the message body.
		/// </summary>
		private const string quotationFormFieldCode = "1192";

		/// <summary>
		/// The letter code for the contract multiplier field in the message body.
		/// </summary>
		private const string contractMultiplierFieldCode = "231";

		/// <summary>
		/// The letter code for the price percent limit field in the message body.
		/// </summary>
		private const string pricePercentLimitFieldCode = "5016";

		/// <summary>
		/// The letter code for the average shares percent limit field in the message body.
		/// </summary>
		private const string averageSharesPercentLimitFieldCode = "5017";

		/// <summary>
		/// The letter code for the total shares percent limit field in the message body.
		/// </summary>
		private const string totalSharesPercentLimitFieldCode = "5018";

		/// <summary>
		/// The letter code for the underlying symbol field in the message body.
		/// </summary>
		private const string underlyingSymbolFieldCode = "311";

		/// <summary>
		/// The letter code for the BMF underlying symbol field in the message body.
		/// </summary>
		private const string underlyingSymbolBMFFieldCode = "311BMF";

		/// <summary>
		/// The letter code for the forced underlying symbol field in the message body.
		/// </summary>
		private const string forcedUnderlyingSymbolFieldCode = "F311";

		/// <summary>
		/// The letter code for the underlying index symbol field in the message body.
		/// </summary>
		private const string underlyingIndexFieldCode = "Dick";

		/// <summary>
		/// The letter code for the strike price field in the message body.
		/// </summary>
		private const string strikePriceFieldCode = "202";

		/// <summary>
		/// The letter code for the maturity date field in the message body.
		/// </summary>
		private const string maturityDateFieldCode = "541";

		/// <summary>
		/// The letter code for the putOrCall field in the message body.
		/// </summary>
		private const string putOrCallFieldCode = "201";

		/// <summary>
		/// The letter code for the SecuritySubtype field in the message body.
		/// </summary>
		private const string SecuritySubTypeFieldCode = "StJohn";

		/// <summary>
		/// The letter code for the SecurityProduct field in the message body.
		/// </summary>
		private const string SecurityProductFieldCode = "StPeter";

		/// <summary>
		/// The letter code for the Commodity field in the message body.
		/// </summary>
		private const string CommodityFieldCode = "StPaul";

		/// <summary>
		/// The letter code for the MinPriceIncrement field in the message body.
		/// </summary>
		private const string MinPriceIncrementFieldCode = "MinPI";

		/// <summary>
		/// The letter code for the TickSizeDenominator field in the message body.
		/// </summary>
		private const string TickSizeDenominatorFieldCode = "TickSD";

		/// <summary>
		/// The letter code for the Rollover field in the message body.
		/// </summary>
		private const string RolloverFieldCode = "AuAu";

		/// <summary>
		/// The letter code for the FutureShort field in the message body.
		/// </summary>
		private const string FutureShortFieldCode = "FShrt";

		/// <summary>
		/// The letter code for the FutureLong field in the message body.
		/// </summary>
		private const string FutureLongFieldCode = "FLng";

		/// <summary>
		/// The letter code for the RateDI field in the message body.
		/// </summary>
		private const string RateDIFieldCode = "RateDI";

		/// <summary>
		/// The letter code for the Asset field in the message body.
		/// </summary>
		private const string AssetFieldCode = "Asset";

		/// <summary>
		/// The letter code for the UMDFchannel field in the message body.
		/// </summary>
		private const string UMDFchFieldCode = "Bia";

		/// <summary>
		/// The letter code for the symbol's start of trading day field in the message body.
		/// </summary>
		private const string symbolStartOfTradingDayFieldCode = "s5036";

		/// <summary>
		/// The letter code for the symbol's end of trading day field in the message body.
		/// </summary>
		private const string symbolEndOfTradingDayFieldCode = "s5037";

		/// <summary>
		/// The letter code for the symbol's effective end of trading day field in the message body.
		/// </summary>
		private const string symbolEffectiveEndOfTradingDayFieldCode = "s5038";

		/// <summary>
		/// The letter code for the position field in the message body.
		/// </summary>
		private const string positionFieldCode = "pos";

		/// <summary>
		/// The letter code for the NoNegativePrice field in the message body.
		/// </summary>
		private const string NoNegativePriceVarFieldCode = "NNP";

		/// <summary>
		/// The letter code for the NoMarketData field in the message body.
		/// </summary>
		private const string NoMarketDataFieldCode = "noMd";


		/// <summary>
		/// The letter code for the CurrencyVar field in the message body.
		/// </summary>
		private const string CurrencyVarFieldCode = "CuVF";

		/// <summary>
		/// The letter code for the Total Count field in the message body.
		/// </summary>
		private const string TotalCountFieldCode = "tot";

		/// <summary>
		/// The letter code for the Market Segment ID field in the message body.
		/// </summary>
		private const string MarketSegmentIDFieldCode = "MSID";

		/// <summary>
		/// The letter code for the Leg's Symbols field in the message body.
		/// </summary>
		private const string LegSymbolsFieldCode = "LSFC";

		/// <summary>
		/// The letter code for the Leg's Sides field in the message body.
		/// </summary>
		private const string LegSidesFieldCode = "LSiFiC";

		/// <summary>
		/// The letter code for the Leg's Ratio Qty field in the message body.
		/// </summary>
		private const string LegRatioQtysFieldCode = "LRFiC";

		#endregion Constant Declarations

		/// <summary>
		/// The structure used to pass data about the symbol.  The structure is also
		/// used to build the <c>EFMsgSymbolInfo</c> message.
		/// </summary>
		private	StockInfo stockInfo = new StockInfo();

		/// <summary>
		/// Creates an empty and invalid EFSymbolInfoMsg.
		/// </summary>
		public EFSymbolInfoMsg() {
			msgType = EFSymbolInfoMsg.msgTypeCode;
		}

		/// <summary>
		/// Creates an EFSymbolInfoMsg from the data within the provided EFMsg.  This is
		/// used to downcast an EFMsg to an EFSymbolInfoMsg.
		/// </summary>
		/// <param name="message">The EFMsg from which this EFSymbolInfoMsg will be created.</param>
		/// <exception cref="EFUtil.Exceptions.InvalidEFMsgException"></exception>		
		public EFSymbolInfoMsg(EFMsg message) : this() {
			// msgType has already been set to "EF14" by the chained parameterless constructor. Any
			// other message type is rejected before a field is read.
			if(msgType != message.msgType) {
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolInfoMsg because its type does not match the expected.", message.ToString());
			}

			// The loop below reads this body list. Fields are alternating pairs: a field code,
			// then its value.
			bodyContents = message.bodyContents;

			try {
				//Cycle through the list to assign the proper field's value.
				for(int intCount = 0; intCount < bodyContents.Count; intCount++) {
					switch(bodyContents[intCount]) {
						case EFSymbolInfoMsg.RolloverFieldCode:
							// Boolean fields here use Boolean.Parse, so "True" and "False" in any
							// case are accepted. Y/N text is not.
							stockInfo.Rollover = Boolean.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.FutureShortFieldCode:
							stockInfo.FutureShort = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.AssetFieldCode:
							stockInfo.Asset = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.RateDIFieldCode:
							stockInfo.RateDI = Boolean.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.FutureLongFieldCode:
							stockInfo.FutureLong = bodyContents[++intCount];
							break;

						case EFSymbolInfoMsg.symbolFieldCode:
							stockInfo.Symbol = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.SecurityIDFieldCode:
							stockInfo.SecurityID = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.SecurityIDSourceFieldCode:
							stockInfo.SecurityIDSource = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.ISINFieldCode:
							stockInfo.ISIN = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.ExchangeFieldCode:
							// Enumeration fields travel as Int16 numbers and are cast without a
							// range check. An unknown number becomes an undefined enum value
							// rather than an error.
							stockInfo.Exchange = (Exchange)short.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.SecuritySubTypeFieldCode:
							stockInfo.SecuritySubType = (EFSecuritySubType)short.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.SecurityProductFieldCode:
							stockInfo.Product = (SecurityProduct)short.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.CommodityFieldCode:
							stockInfo.Commodity = (Commodity)short.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.marketSegmentFieldCode:
							stockInfo.MarketSegment = (MarketSegmentEF)short.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.ExerciseStyleFieldCode:
							stockInfo.ExerciseStyle = (ExerciseStyle)short.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.theoricalQtyFieldCode:
							// The value is parsed as a float and then widened. TheoricalQty
							// therefore carries only float precision even though it is stored as a
							// double.
							stockInfo.TheoricalQty = (double)float.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.quotationGroupFieldCode:
							stockInfo.QuotationGroup = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.roundLotFieldCode:
							stockInfo.RoundLot = Int32.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.MinCrossQuantityFieldCode:
							stockInfo.MinCrossQuantity = Int32.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.MinQuantityFieldCode:
							stockInfo.MinQuantity = Int32.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.MaxOrderQtyFieldCode:
							stockInfo.MaxOrderQty = Int32.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.quotationFormFieldCode:
							stockInfo.QuotationForm = Int32.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.contractMultiplierFieldCode:
							// Decimal fields are parsed with the invariant culture to match the
							// invariant-culture ToString used when writing, so "." is always the
							// decimal separator.
							stockInfo.ContractMultiplier = (double)double.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.pricePercentLimitFieldCode:
							stockInfo.PricePercentLimit = float.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.MinPriceIncrementFieldCode:
							stockInfo.MinPriceIncrement = float.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.TickSizeDenominatorFieldCode:
							stockInfo.TickSizeDenominator = Int32.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.averageSharesPercentLimitFieldCode:
							stockInfo.AverageSharesPercentLimit = float.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.totalSharesPercentLimitFieldCode:
							stockInfo.TotalSharesPercentLimit = float.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.CurrencyVarFieldCode:
							stockInfo.Currency = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.underlyingSymbolFieldCode:
							stockInfo.UnderlyingSymbol = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.LegSymbolsFieldCode:
							// Leg lists are created on the first leg field and extended by every
							// repeat of the code. They stay null when the message has no legs.
							if(stockInfo.LegSymbols == null) stockInfo.LegSymbols = new List<string>();
							stockInfo.LegSymbols.Add(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.LegRatioQtysFieldCode:
							if (stockInfo.LegRatioQtys == null) stockInfo.LegRatioQtys = new List<float>();
							stockInfo.LegRatioQtys.Add(float.Parse(bodyContents[++intCount], System.Globalization.CultureInfo.InvariantCulture));
							break;
						case EFSymbolInfoMsg.LegSidesFieldCode:
							if(stockInfo.LegSides == null) stockInfo.LegSides = new List<OrderSide>();
							stockInfo.LegSides.Add((OrderSide)short.Parse(bodyContents[++intCount]));
							break;
						case EFSymbolInfoMsg.forcedUnderlyingSymbolFieldCode:
							// ForcedUnderlyings has no null guard here, so StockInfo must supply
							// the list already created.
							stockInfo.ForcedUnderlyings.Add(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.underlyingSymbolBMFFieldCode:
							stockInfo.UnderlyingSymbolBMF = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.underlyingIndexFieldCode:
							stockInfo.UnderlyingIndex = bodyContents[++intCount];
							break;
						case EFSymbolInfoMsg.strikePriceFieldCode:
							stockInfo.StrikePrice = float.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.maturityDateFieldCode:
							// Dates are parsed with the invariant culture to mirror the writer. A
							// locale-specific format would fail here and surface as
							// InvalidEFMsgException.
							stockInfo.MaturityDate = DateTime.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.symbolStartOfTradingDayFieldCode:
							stockInfo.StartOfTradingDay = DateTime.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.symbolEndOfTradingDayFieldCode:
							stockInfo.EndOfTradingDay = DateTime.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.symbolEffectiveEndOfTradingDayFieldCode:
							stockInfo.EffectiveEndOfTradingDay = DateTime.Parse(bodyContents[++intCount],System.Globalization.CultureInfo.InvariantCulture);
							break;
						case EFSymbolInfoMsg.putOrCallFieldCode:
							stockInfo.OptionType = (PutOrCall)short.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.UMDFchFieldCode:
							// The channel is trimmed because the writer sends it untrimmed.
							stockInfo.UMDFchannel = bodyContents[++intCount].Trim();
							break;
						case EFSymbolInfoMsg.positionFieldCode:
							stockInfo.Position = long.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.NoNegativePriceVarFieldCode:
							stockInfo.NoNegativePrice = Boolean.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.NoMarketDataFieldCode:
							stockInfo.NoMarketData = EFMsg.FromYN(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.TotalCountFieldCode:
							stockInfo.TotalCount = long.Parse(bodyContents[++intCount]);
							break;
						case EFSymbolInfoMsg.MarketSegmentIDFieldCode:
							// byte.Parse rejects values above 255, which ends the whole downcast
							// with an exception.
							stockInfo.MarketSegmentID = byte.Parse(bodyContents[++intCount]);
							break;
						default:
							//unknown field.  Skip it.
							OnUnknownField(ref intCount);
							break;
					}
				}

			}
			catch(InvalidEFMsgException err) {
				// A nested InvalidEFMsgException is rewrapped with its own text and the full
				// source message added for diagnosis.
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolInfoMsg because it has one or more invalid fields:" + err.ToString() + err.invalidMessage + message.ToString(), err.ToString() + err.invalidMessage + message.ToString());
			}
			catch(Exception err) {
				// Any other parse failure (format, overflow, missing value) is turned into
				// InvalidEFMsgException. The exception's details and the source message go into
				// both the text and the invalid-message payload.
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFSymbolInfoMsg." + 
					err.ToString() + Environment.NewLine + " Message: " + err.Message + Environment.NewLine + 
					" Location: " + err.Source + Environment.NewLine + " Stack: " + err.StackTrace + Environment.NewLine + " InnerException: " + err.InnerException + 
					Environment.NewLine + " Method: " + err.TargetSite + Environment.NewLine,
					message.ToString() + err.ToString() + Environment.NewLine + " Message: " + err.Message + Environment.NewLine + 
					" Location: " + err.Source + Environment.NewLine + " Stack: " + err.StackTrace + Environment.NewLine + " InnerException: " + err.InnerException + 
					Environment.NewLine + " Method: " + err.TargetSite + Environment.NewLine);
			}

		}

		/// <summary>
		/// The <c>EFMsgSymbolInfo</c> constructor using a <c>StockInfo</c> structure.
		/// </summary>
		/// <param name="info">The <c>StockInfo</c> structure from which an <c>EFMsg</c> can be built.</param>
		public EFSymbolInfoMsg(StockInfo info) : this() {
			// The supplied StockInfo is kept as given, so the object is not copied and later
			// changes to it show up in ToString.
			stockInfo = info;
		}

		/// <summary>
		/// A <c>StockInfo</c> structure used to set and retrieve data about the
		/// stock or option specified by this EFMsgSymbolInfo.
		/// </summary>
		public StockInfo StockInfo {
			get {
				return stockInfo;
			}
		}

		/// <summary>
		/// Builds a human readable description of this message, followed by its stock information.
		/// </summary>
		/// <returns>The human readable string.</returns>
		public override string BuildHumanReadableString() {
			return base.BuildHumanReadableString() + stockInfo.ToString();
		}

		/// <summary>
		/// Builds a String in CSV format for an <c>EFMsgSymbolInfo</c> message.
		/// </summary>
		/// <returns>A string containing the EF CSV-formatted message for the current EFMsgSymbolInfo.</returns>
		public override string ToString() {
			StringBuilder msg = new StringBuilder();

			base.AppendHeader(msg);

			// The instance header comes from the base class, and the body is built by the same
			// private Convert that the static overload uses.
			EFSymbolInfoMsg.Convert(msg, stockInfo);

			return msg.ToString();
		}

		/// <summary>
		/// Method used to convert a StockInfo structure to its string representation
		/// as an EFSymbolInfoMsg message.
		/// </summary>
		/// <param name="stockInfo">The StockInfo structure to convert to an EFMsgSymbolInfo message.</param>
		/// <returns>A string representing the message.</returns>
		public static string Convert(StockInfo stockInfo) {
			// This static form writes its own header from msgTypeCode, so it needs no instance.
			StringBuilder msg = new StringBuilder(128);
			EFMsg.AppendHeader(msg, EFSymbolInfoMsg.msgTypeCode);

			// A null StockInfo yields a message with a header and no body fields.
			if(stockInfo != null)
				EFSymbolInfoMsg.Convert(msg, stockInfo);

			return msg.ToString();
		}

		/// <summary>
		/// Method used to convert a StockInfo to its string representation
		/// as an EFMsgSymbolInfo message.
		/// </summary>
		/// <param name="msg">The StringBuilder to which all body fields will be appended.</param>
		/// <param name="stockInfo">The StockInfo structure that contains the data to be converted.</param>
		private static void Convert(StringBuilder msg, StockInfo stockInfo) {

			// Symbol is the only field that is always written. Every later field is written only
			// when it differs from its skip value, so a field's absence on the wire means that
			// default.
			AppendBodyField(msg, symbolFieldCode, stockInfo.Symbol);

			// Identifier fields are left out when they hold the literal "Unknown", which this code
			// treats as "not set". A reader that never sees the field keeps its own value.
			if(stockInfo.SecurityID != "Unknown") AppendBodyField(msg, SecurityIDFieldCode, stockInfo.SecurityID);
			if(stockInfo.SecurityIDSource != "Unknown") AppendBodyField(msg, SecurityIDSourceFieldCode, stockInfo.SecurityIDSource);
			if(stockInfo.ISIN != "Unknown") AppendBodyField(msg, ISINFieldCode, stockInfo.ISIN);
			if(stockInfo.Exchange != Exchange.Bovespa) AppendBodyField(msg, ExchangeFieldCode, ((Int16)stockInfo.Exchange).ToString());
			if(!(stockInfo.SecuritySubType == EFSecuritySubType.Unknown)) AppendBodyField(msg, SecuritySubTypeFieldCode, ((Int16)stockInfo.SecuritySubType).ToString());
			if(!(stockInfo.Product == SecurityProduct.Unknown)) AppendBodyField(msg, SecurityProductFieldCode, ((Int16)stockInfo.Product).ToString());
			if(!(stockInfo.Commodity == Commodity.UNKNOWN)) AppendBodyField(msg, CommodityFieldCode, ((Int16)stockInfo.Commodity).ToString());			
			if(stockInfo.MarketSegment != MarketSegmentEF.Cash) AppendBodyField(msg, marketSegmentFieldCode, ((Int16)stockInfo.MarketSegment).ToString());
			// ExerciseStyle is sent only from protocol version 105. Older peers never receive this
			// field code, even when a style is set.
			if(stockInfo.ExerciseStyle != ExerciseStyle.None && Version.Number >= 105) AppendBodyField(msg, ExerciseStyleFieldCode, ((Int16)stockInfo.ExerciseStyle).ToString());
			if(stockInfo.TheoricalQty > 0) AppendBodyField(msg, theoricalQtyFieldCode, stockInfo.TheoricalQty.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if(stockInfo.QuotationGroup != null) AppendBodyField(msg, quotationGroupFieldCode, stockInfo.QuotationGroup);
			if(!(stockInfo.RoundLot == 100)) AppendBodyField(msg, roundLotFieldCode, stockInfo.RoundLot.ToString());
			// MinQuantity also needs version 105. MinCrossQuantity on the next line needs 106, so
			// a 105 peer gets one but not the other.
			if(stockInfo.MinQuantity > 0 && Version.Number >= 105) AppendBodyField(msg, MinQuantityFieldCode, stockInfo.MinQuantity.ToString());
			if(stockInfo.MinCrossQuantity > 0 && Version.Number >= 106) AppendBodyField(msg, MinCrossQuantityFieldCode, stockInfo.MinCrossQuantity.ToString());
			// MaxOrderQty is written only when it is at least RoundLot. For example, with RoundLot
			// 100, a MaxOrderQty of 50 is dropped and 100 or 500 is sent.
			if(!(stockInfo.MaxOrderQty < stockInfo.RoundLot)) AppendBodyField(msg, MaxOrderQtyFieldCode, stockInfo.MaxOrderQty.ToString());
			if(!(stockInfo.QuotationForm == 1)) AppendBodyField(msg, quotationFormFieldCode, stockInfo.QuotationForm.ToString());
			if(!(stockInfo.ContractMultiplier == 1)) AppendBodyField(msg, contractMultiplierFieldCode, stockInfo.ContractMultiplier.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if(!(stockInfo.PricePercentLimit == 1)) AppendBodyField(msg, pricePercentLimitFieldCode, stockInfo.PricePercentLimit.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if(!(stockInfo.AverageSharesPercentLimit == 0)) AppendBodyField(msg, averageSharesPercentLimitFieldCode, stockInfo.AverageSharesPercentLimit.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if(!(stockInfo.TotalSharesPercentLimit == 0)) AppendBodyField(msg, totalSharesPercentLimitFieldCode, stockInfo.TotalSharesPercentLimit.ToString(System.Globalization.CultureInfo.InvariantCulture));
			// The literal is cast to float so it matches a float field holding 0.01. Without the
			// cast, the float and double values differ and the field would always be written.
			if(!(stockInfo.MinPriceIncrement == (float) 0.01)) AppendBodyField(msg, MinPriceIncrementFieldCode, stockInfo.MinPriceIncrement.ToString(System.Globalization.CultureInfo.InvariantCulture));
			// The skip values here are RoundLot 100, QuotationForm 1, ContractMultiplier 1,
			// PricePercentLimit 1 and TickSizeDenominator 2. The percent limits skip at 0.
			// Changing any of them changes what an omitted field means to the reader.
			if(!(stockInfo.TickSizeDenominator == 2)) AppendBodyField(msg, TickSizeDenominatorFieldCode, stockInfo.TickSizeDenominator.ToString());
			if(stockInfo.UnderlyingSymbol != null) AppendBodyField(msg, underlyingSymbolFieldCode, stockInfo.UnderlyingSymbol);
            // Forced underlyings go out one field per entry, in list order, and only from version
            // 109. The list is enumerated without a null check.
            if(Version.Number >= 109) {
                foreach (string forcedUnderlying in stockInfo.ForcedUnderlyings)
                    AppendBodyField(msg, forcedUnderlyingSymbolFieldCode, forcedUnderlying);
            }
            // Leg data needs a version above 108 and at least one leg symbol. Sides and ratios are
            // written only inside this block, so they are never sent without symbols.
            if(stockInfo.LegSymbols != null && stockInfo.LegSymbols.Count > 0 && Version.Number > 108) {
				foreach(string legSymbol in stockInfo.LegSymbols)
					AppendBodyField(msg, LegSymbolsFieldCode, legSymbol);
				// Sides and ratios each go as repeated codes, grouped after all symbols. The
				// reader rebuilds each list in arrival order, so the three lists line up only by
				// position.
				if(stockInfo.LegSides != null) {
					for(int i = 0; i < stockInfo.LegSides.Count; i++) {
						AppendBodyField(msg, LegSidesFieldCode, ((Int16)stockInfo.LegSides[i]).ToString());
					}
				}
				if(stockInfo.LegRatioQtys != null) {
					for(int i = 0; i < stockInfo.LegRatioQtys.Count; i++) {
						AppendBodyField(msg, LegRatioQtysFieldCode, stockInfo.LegRatioQtys[i].ToString(System.Globalization.CultureInfo.InvariantCulture));
					}
				}
			}
			if(stockInfo.UnderlyingSymbolBMF != null) AppendBodyField(msg, underlyingSymbolBMFFieldCode, stockInfo.UnderlyingSymbolBMF);
			if(stockInfo.UnderlyingIndex != null) AppendBodyField(msg, underlyingIndexFieldCode, stockInfo.UnderlyingIndex);
			if(stockInfo.StrikePrice != 0) AppendBodyField(msg, strikePriceFieldCode, stockInfo.StrikePrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
			// Dates use invariant-culture formatting so that the invariant-culture DateTime.Parse
			// in the constructor reads them back the same way. DateTime.MinValue means "no date".
			if(stockInfo.MaturityDate != DateTime.MinValue) AppendBodyField(msg, maturityDateFieldCode, stockInfo.MaturityDate.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if(stockInfo.OptionType != PutOrCall.Call) AppendBodyField(msg, putOrCallFieldCode, ((Int16)stockInfo.OptionType).ToString());
			// RateDI and Rollover are written only when true, so false is the value the reader
			// assumes when the field is absent.
			if(stockInfo.RateDI) AppendBodyField(msg, EFSymbolInfoMsg.RateDIFieldCode, stockInfo.RateDI.ToString());
			if(stockInfo.Asset != null) AppendBodyField(msg, EFSymbolInfoMsg.AssetFieldCode, stockInfo.Asset);
			// NoNegativePrice works the other way round: it is written only when false. A reader
			// that sees no field keeps whatever default its StockInfo has.
			if(!stockInfo.NoNegativePrice) AppendBodyField(msg, EFSymbolInfoMsg.NoNegativePriceVarFieldCode, stockInfo.NoNegativePrice.ToString());
			// NoMarketData uses the Y/N form from ToYN. The parser reads it back with FromYN, not
			// Boolean.Parse.
			if(stockInfo.NoMarketData) AppendBodyField(msg, EFSymbolInfoMsg.NoMarketDataFieldCode, EFMsg.ToYN(stockInfo.NoMarketData));
			if(!string.IsNullOrEmpty(stockInfo.Currency)) AppendBodyField(msg, EFSymbolInfoMsg.CurrencyVarFieldCode, stockInfo.Currency.ToString());

			if(stockInfo.Rollover) AppendBodyField(msg, EFSymbolInfoMsg.RolloverFieldCode, stockInfo.Rollover.ToString());
			if(stockInfo.FutureShort != null) AppendBodyField(msg, EFSymbolInfoMsg.FutureShortFieldCode, stockInfo.FutureShort.ToString());
			if(stockInfo.FutureLong != null) AppendBodyField(msg, EFSymbolInfoMsg.FutureLongFieldCode, stockInfo.FutureLong.ToString());

			// A channel made only of whitespace counts as absent. Otherwise the value is sent
			// untrimmed, and the parser trims it on the way back in.
			if(stockInfo.UMDFchannel != null && stockInfo.UMDFchannel.Trim().Length > 0) {
				AppendBodyField(msg, EFSymbolInfoMsg.UMDFchFieldCode, stockInfo.UMDFchannel);
			}

			// MarketSegmentID is sent only when non-zero and only for versions above 107.
			if(stockInfo.MarketSegmentID != 0 && Version.Number > 107) AppendBodyField(msg, EFSymbolInfoMsg.MarketSegmentIDFieldCode, stockInfo.MarketSegmentID.ToString());
			// Int64.MinValue marks TotalCount as unset. The value goes through the double overload
			// of AppendBodyField, and the parser reads it back with long.Parse.
			if(stockInfo.TotalCount != Int64.MinValue) AppendBodyField(msg, EFSymbolInfoMsg.TotalCountFieldCode, (double)stockInfo.TotalCount);

			if(stockInfo.StartOfTradingDay != DateTime.MinValue) AppendBodyField(msg, symbolStartOfTradingDayFieldCode, stockInfo.StartOfTradingDay.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if(stockInfo.EffectiveEndOfTradingDay != DateTime.MinValue) AppendBodyField(msg, symbolEffectiveEndOfTradingDayFieldCode, stockInfo.EffectiveEndOfTradingDay.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if(stockInfo.EndOfTradingDay != DateTime.MinValue) AppendBodyField(msg, symbolEndOfTradingDayFieldCode, stockInfo.EndOfTradingDay.ToString(System.Globalization.CultureInfo.InvariantCulture));

			// Position is written only when greater than zero, so zero and negative positions
			// never reach the wire.
			if(stockInfo.Position > 0) {
				AppendBodyField(msg, EFSymbolInfoMsg.positionFieldCode, stockInfo.Position.ToString());
			}

		}
	}
}
