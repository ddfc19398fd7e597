/*
 * Converts a virtual order in both directions, between its VirtualOrder object and the flat EF10
 * message body. Parsing happens in the constructor that takes an EFMsg. It walks bodyContents as
 * alternating code and value tokens and assigns each value to the matching VirtualOrder member,
 * gathering symbols and strategy parameters into local lists that replace the order's lists at the
 * end. Convert goes the other way: it writes a header and then only the fields that differ from
 * their empty or sentinel values, many of them further gated by Version.Number. ToString, Clone,
 * Equals and BuildHumanReadableString all work through the single wrapped order held in vo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using IxnoZa.Structures;
using IxnoZa.Exceptions;

namespace EFMsgs
{
	/// <summary>
	/// EFMsg encapsulation of a virtual order entry request from an API to the SOR.
	/// </summary>
	public class EFVirtualOrderMsg : EFMsg
	{
		/// <summary>
		/// Type code that Convert puts in the header and that the parsing constructor compares with
		/// the incoming msgType. Most private constants below are field codes, each written just
		/// before its value in bodyContents. The parser, Convert and IsValidField all switch on
		/// these same strings.
		/// </summary>
		public const string msgTypeCode = "EF10";

		//constants for virtual order fields
		private const string DeskIDBVSPFieldCode = "76SP";
		private const string DeskIDBMFFieldCode = "76MF";
		private const string DeskID2BVSPFieldCode = "76SP2";
		private const string DeskID2BMFFieldCode = "76MF2";
		private const string InvestorIdFieldCode = "IID5";
		private const string AuthIDFieldCode = "XX7";
		private const string orderIDFieldCode = "37";
		private const string clOrdIDFieldCode = "11";
		private const string origClOrdIDFieldCode = "41";
		private const string RobotIDFieldCode = "rID";
		private const string virtualOrderIDFieldCode = "5012";
		private const string MaxOrderFrequencyFieldCode = "MOF";
		private const string TickSizeDenominatorFieldCode = "TSD";
		private const string origVirtualOrderIDFieldCode = "oVoId";
		private const string traderIDFieldCode = "50";
		private const string traderRoleFieldCode = "trR";
		private const string onBehalfOfTraderIDFieldCode = "50_2";
		private const string ExecutingTraderIDFieldCode = "50_3";
		private const string EnteringTraderIDFieldCode = "50_4";
		private const string modifyingTraderIDFieldCode = "mTrId";
		private const string BmfCodeFieldCode = "BmfC";
		private const string MegaBolsaPortNumberFieldCode = "50H";
		private const string IsBrokerFieldCode = "IsBr";
		private const string CanEditPushOrdersFieldCode = "CEPO";
		private const string IsPushMandatoryFieldCode = "IPM";
		private const string clientAccountFieldCode = "1";
		private const string BVSPAccFieldCode = "Acc1";
		private const string BMFAccFieldCode = "Acc2";
		private const string numSymbolsInOrderFieldCode = "5008";
		private const string symbolFieldCode = "55";
		private const string UnderLyingIndicesFieldCode = "u55";
		private const string excludedSymbolFieldCode = "e55";
		private const string LegSymbolsFieldCode = "L55";
		private const string FakeSymbolFieldCode = "f55";
		private const string HedgeSymbolFieldCode = "h55";
		private const string MiniSymbolFieldCode = "M55";
		private const string workDaysFieldCode = "WDay";
		private const string orderSideFieldCode = "54";
		private const string orderQtyFieldCode = "38";
		private const string targetStrategyFieldCode = "847";
		private const string CrossMethodFieldCode = "CMFC";
		private const string numStrategyParametersFieldCode = "957";
		private const string strategyParameterFieldCode = "958";
		private const string strategyParameterValueFieldCode = "960";
		private const string handlingInstFieldCode = "21";
		private const string virtualOrderStatusFieldCode = "5013";
		private const string virtualOrderOStatusFieldCode = "O5013";
		private const string errorDescriptionFieldCode = "58";
		/// <summary>
		/// Number of code/value pairs that make up one strategy parameter: the type pair, then the
		/// value pair. The parser multiplies it by 2 to cut the four tokens "958", type, "960",
		/// value out as one slice for ParseParameter.
		/// </summary>
		private const Int16 numberOfFieldsInParameter = 2;
		private const string UseorderQtysFieldCode = "UseX38";
		private const string orderQtysFieldCode = "x38";
		private const string maxShowsFieldCode = "x210";
		private const string orderSidesFieldCode = "x54";
		private const string LegSidesFieldCode = "Lx54";
		private const string addersFieldCode = "add";
		private const string bMultFieldCode = "bm";
		private const string aMultFieldCode = "am";
		private const string LdivisionTolsFieldCode = "LDT";
		private const string lotPrimesFieldCode = "lPrm";
		private const string useLotPrimesFieldCode = "ulPrm";
		private const string bookDepthsFieldCode = "CFDP";
		private const string JumpQtysFieldCode = "Ze";
		private const string FinancialLimFieldCode = "FLim";
		private const string parentOrderIDFieldCode = "POrdID";
		private const string origHandlInstFieldCode = "oHandI";
		private const string executionOptionFieldCode = "eOption";
		private const string maxVolumeParticipationsFieldCode = "MaxVolPart";
		private const string MinVolumeParticipationsFieldCode = "MVPart";
		private const string priceLimitsFieldCode = "PLim";
		private const string priceAvgLimitsFieldCode = "PALim";
		private const string missLegQtysFieldCode = "missQ";
		private const string interfaceMultiplierFieldCode = "IntMult";
		private const string changeTimeFieldCode = "chT";
		private const string createTimeFieldCode = "crT";
		private const string SuspendTimeFieldCode = "susT";
		private const string EndDayTimeFieldCode = "EndT";
		private const string SigmaTol2FieldCode = "Sig2";
		private const string UseTQtysFieldCode = "UseTQtys";
		private const string TQtysFieldCode = "TQty";
		private const string WeightsFieldCode = "Wght";
		private const string DistributeWeightFieldCode = "DWeight";
		private const string ProclaimExtraOrderFieldCode = "P_E_Order";
		private const string KeepExtraOrderFieldCode = "K_E_Order";
		private const string KeepProclaimFieldCode = "K_P_FC";
		private const string KeepAveragePriceFieldCode = "K_A_RP";
		private const string FollowProclaimFieldCode = "FPFC";
		private const string JumpLimPricesFieldCode = "JLPFC";
		private const string JumpLimQtyTradesFieldCode = "JLQT";
		private const string LJumpLimQtyTradesFieldCode = "LJLQT";
		private const string AddSameBuySellPsFieldCode = "ASBSP";
		private const string NotCancelProclaimOfferFieldCode = "NCPO";
		private const string InterfaceQtyMultiplierFieldCode = "QtyMu";
		private const string InterfaceInvisibleControlsFieldCode = "InvCtrls";
		private const string RatesFieldCode = "Rat";
		private const string BidPQtyFieldCode = "BidPQty";
		private const string AskPQtyFieldCode = "AskPQty";
		private const string PossResendFieldCode = "97";
		private const string UserTextFieldCode = "uTxt";
		private const string RequiresAuthorizedUserApprovalFieldCode = "reqAtte";
		private const string RequiresApprovalFieldCode = "reqAppr";
		private const string AuthTextFieldCode = "aTxt";
		private const string ErrorDescriptionTimeFieldCode = "descTime";
		private const string AgressiveproclaimFieldCode = "AgP";
		private const string MaintainPriceFieldCode = "MP";
		private const string ProclaimOnlyBestOfferFieldCode = "POBO";
		private const string MaxExposureFieldCode = "IMEOI";
		private const string VwapIntervalFieldCode = "VCI";
		private const string IntervalAdderFieldCode = "IAFC";
		private const string SpreadCloseIntervalFieldCode = "SCI";
		private const string SpreadStopIntervalFieldCode = "SSI";
		private const string LastPriceMaxPercentVarFieldCode = "LPMP";
		private const string LastPriceMaxIncVarFieldCode = "LPMI";
		private const string AskBidMaxPercentVarFieldCode = "ABMP";
		private const string EnteringFirmFieldCode = "EFC";
		private const string EnteringFirmNameFieldCode = "EFN";
		private const string ParticipateOwnVolumeFieldCode = "POV";
		private const string AccessorCodeFieldCode = "ACC";
		private const string protocolVersionFieldCode = "pver";
		private const string IgnoreCumQuantityFieldCode = "PKDG";
		private const string UsegainZeroFFieldCode = "SUFDP";
		private const string UsePriorityFieldCode = "IMB";
		private const string MaxLostPointsFieldCode = "MLPF";
		private const string PriceStartSniperFieldCode = "PSSN";
		private const string PartQtdStartBOfferFieldCode = "PQSSN";
		private const string QtdStartSniperFieldCode = "QSSN";
		private const string OnlyTopOfferFieldCode = "OTO";
		private const string SpreadTwapEffectFieldCode = "STwE";
		private const string OnlyGoodForAuctionFieldCode = "OGFA";
		private const string OnlyGoodForCloseAuctionFieldCode = "OGCFA";
		private const string OnlyLastTradeForAuctionPriceFieldCode = "OLTFAP";
		private const string KeepFirstlim_priceFieldCode = "KFlp";
		private const string IgnoreTunnelFieldCode = "ITSM";
		private const string SuspendSpreadCloseFieldCode = "SSC";
		private const string FirstTradeAsLimPriceFieldCode = "FTALP";
		private const string partialQtysFieldCode = "PQTs";
		private const string minQtysFieldCode = "MQTs";
		private const string missLegPartialsFieldCode = "mLPs";
		private const string UseFractionFieldCode = "UFF";
		private const string MaxJumpPercent2FieldCode = "mjp2";
		private const string LastPricePercentLimitFieldCode = "LPPL";
		private const string MaxLeftPercentFieldCode = "iMLPi";
		private const string PriceStartReductionFieldCode = "PSRe";
		private const string PriceSendOrderReductionFieldCode = "PSORe";
		private const string UserMemoFieldCode = "UMem";
		private const string IPClientFieldCode = "IPClnt";
		private const string PushIDFieldCode = "PuID";
		private const string PushExpireDateTimeFieldCode = "PuExT";
		private const string IsSimulationFieldCode = "Simul";        
		private const string DifferenceTol2FieldCode = "DT2f";
		private const string RevertDifferenceTolFieldCode = "RDfT";
		private const string RevertDivisionTolFieldCode = "RDvT";
		private const string RevertDivisionTolOnLossFieldCode = "RDvOL";
		private const string RevertDifferenceTolOnLossFieldCode = "RDfOL";
		private const string RevertDivisionTolOnStopFieldCode = "RDvOS";
		private const string RevertDifferenceTolOnStopFieldCode = "RDfOS";
		private const string GainDifferenceTolFieldCode = "GDTl";
		private const string GainDivisionTolFieldCode = "GDvTl";
		private const string FinGainFieldCode = "FinG";
		private const string FinIncGainFieldCode = "FinIG";
		private const string FinPercentAdderFieldCode = "FnPcAdd";
		private const string ResetQtdStartSniperFieldCode = "RQSS";
		private const string RandomPercentFieldCode = "RPFC";
		private const string SpreadCloseIncrementFieldCode = "SCIn";
		private const string ByPassXPFieldCode = "ByPXP";
		private const string AutoSetPriceLimitFieldCode = "ASPl";
		private const string ForceByPassXPFieldCode = "FoByPXP";
		private const string OnPriceBreakFieldCode = "OPB";
		private const string AllowEmptyAccountsFieldCode = "AEAx";
		private const string MaxTimeSpanFieldCode = "MTST";
		private const string Cedro10264FieldCode = "10264";
		/// <summary>
		/// Unlike the other field codes this one is public, so code outside the class can use it.
		/// Convert writes it only when Language is non-null and Version.Number is at least 97.
		/// </summary>
		public const string LanguageFieldCode = "lng";

		//SEL
		private const string QuoteIDFieldCode = "117";
		/// <summary>
		/// These four codes, together with the quote identifier above them, form a group that
		/// Convert writes only when Version.Number is at least 107. The three Show flags are sent
		/// only when true, and the duration only when positive.
		/// </summary>
		private const string ShowPrivateSideFieldCode = "35542";
		private const string ShowPrivatePriceFieldCode = "35543";
		private const string ShowPrivateQuantityFieldCode = "35544";
		private const string QuoteDurationFieldCode = "35549";

		/// <summary>Data structure encapsulated by this object.</summary>
		private VirtualOrder vo = new VirtualOrder();

		/// <summary>Hides default constructor.</summary>
		private EFVirtualOrderMsg()
        {
			// Every public constructor chains here, so msgType is already EF10 when the parsing
			// constructor compares it with the incoming message.
			msgType = msgTypeCode;
		}

		/// <summary>
		/// Creates an order.
		/// </summary>
		public EFVirtualOrderMsg(VirtualOrder virtualOrder) : this()
        {
			// Replaces the default order created by the field initializer with the caller's order.
			// Convert, ToString and the VirtualOrder property then use that order.
			vo = virtualOrder;
		}

		/// <summary>
		/// Wraps the EFMsg passed as a parameter into an EFVirtualOrderMsg
		/// </summary>
		/// <param name="message">EFMsg to downcast to a virtual order message.</param>
		/// <exception cref="EFUtil.Exceptions.InvalidEFMsgException">msgType of message
		/// does not match the expected msgType for this class or the message contains
		/// invalid fields</exception>
		public EFVirtualOrderMsg(EFMsg message, bool flexibleFormat) : this()
		{
			// A message of any other type is rejected here, before any body token is read or any
			// list on vo is touched.
			if (this.msgType != message.msgType)
			{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFVirtualOrderMsg because its type does not match the expected.", message.ToString());
			}
			// The sender identity and the raw token list are taken from the source message. The
			// loop below reads this instance's bodyContents, so this assignment has to come first.
			OnBehalfOf = message.OnBehalfOf;
			bodyContents = message.bodyContents;

			try
			{
				// Symbols and strategy parameters are gathered into locals and assigned to vo only
				// after the whole body has been read, so they replace whatever lists vo held
				// instead of extending them.
				List<string> o_symbols = new List<string>();
				List<StrategyParameter> o_parameters = new List<StrategyParameter>();
				// These four lists are emptied so that they end up holding only values from this
				// message. The other list members are appended to as tokens arrive, without being
				// cleared first.
				vo.Rates.Clear();
				vo.BVSPAccounts.Clear();
				vo.BMFAccounts.Clear();
				vo.OrderIDs.Clear();
				// for all the fields in the message, assign field values to the 
				// corresponding fields in the VirtualOrder represented by this message.
				for (int fieldIndex = 0; fieldIndex < bodyContents.Count; fieldIndex++)
				{
					// The token at fieldIndex is always a field code. Cases that take a value read
					// it with ++fieldIndex, so the loop's own increment then lands on the next
					// code. For the tokens ["55","abc","38","100"], index 0 adds "ABC" and leaves
					// fieldIndex at 1. The loop then moves to 2, and "100" becomes OrderQty.
					try
					{
						// The match is exact and case-sensitive. Any code not listed among the
						// cases goes to OnUnknownField through the default branch.
						switch (bodyContents[fieldIndex])
						{
							case UsePriorityFieldCode:
								// Boolean.Parse accepts only "True" or "False", in any letter case
								// and with surrounding white space. Text such as "1" or "yes"
								// throws FormatException. Convert writes every flag with
								// bool.ToString, which produces exactly that form.
								vo.UsePriority = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case MaxTimeSpanFieldCode:
								// Reads the text that Convert writes with TimeSpan.ToString(), for
								// example "01:30:00" for ninety minutes. Convert omits the field
								// when the span is TimeSpan.Zero.
								vo.MaxTimeSpan = TimeSpan.Parse(bodyContents[++fieldIndex]);
								break;
							case AllowEmptyAccountsFieldCode:
								vo.AllowEmptyAccounts = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case IgnoreTunnelFieldCode:
								vo.IgnoreTunnel = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case KeepFirstlim_priceFieldCode:
								vo.KeepFirstlim_price = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case OnlyGoodForCloseAuctionFieldCode:
								vo.OnlyGoodForCloseAuction = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case OnlyLastTradeForAuctionPriceFieldCode:
								vo.OnlyLastTradeForAuctionPrice = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case OnlyGoodForAuctionFieldCode:
								vo.OnlyGoodForAuction = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case SuspendSpreadCloseFieldCode:
								vo.SuspendSpreadClose = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case SpreadTwapEffectFieldCode:
								vo.SpreadTwapEffect = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case OnlyTopOfferFieldCode:
								vo.OnlyTopOffer = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case UseFractionFieldCode:
								vo.UseFraction = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case IgnoreCumQuantityFieldCode:
								vo.IgnoreCumQuantity = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case UsegainZeroFFieldCode:
								vo.UsegainZeroF = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case protocolVersionFieldCode:
								// A value of -1 means no version. Convert writes the field back
								// only when it is something else.
								vo.ProtocolVersion = Int32.Parse(this.bodyContents[++fieldIndex]);
								break;
							case EnteringFirmFieldCode:
								// String fields like this one are stored exactly as received, with
								// no trimming or case change. Only the trader ID, the account
								// lists and the symbol lists are normalised on read.
								vo.EnteringFirm = bodyContents[++fieldIndex];
								break;
							case AccessorCodeFieldCode:
								vo.AccessorCode = bodyContents[++fieldIndex];
								break;
							case EnteringFirmNameFieldCode:
								vo.EnteringFirmName = bodyContents[++fieldIndex];
								break;
							case AuthIDFieldCode:
								vo.AuthID = bodyContents[++fieldIndex];
								break;
							case orderIDFieldCode:
								// Each "37" token adds one more entry to the OrderIDs list cleared
								// before the loop. Convert writes that list back before it falls
								// back to the single OrderID.
								vo.OrderIDs.Add(bodyContents[++fieldIndex]);
								break;
							case PushIDFieldCode:
								vo.PushID = bodyContents[++fieldIndex];
								break;
							case PushExpireDateTimeFieldCode:
								// The text is read as UTC when it carries no offset and is then
								// converted to local time, so the stored value has Kind Local.
								// Convert's Local branch writes it back with its offset. For
								// example, 12:00:00 UTC on a machine at UTC-3 is stored as
								// 09:00:00 local and written with a "-3" suffix.
								vo.PushExpireDateTime = DateTime.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture,
														DateTimeStyles.AssumeUniversal).ToLocalTime();                                                                   
								break;
							case IPClientFieldCode:
								vo.IPClient = bodyContents[++fieldIndex];
								break;
							case Cedro10264FieldCode:
								vo.Rentemex10264 = bodyContents[++fieldIndex];
								break;

							//SEL
							case QuoteIDFieldCode:
								vo.QuoteID = bodyContents[++fieldIndex];
								break;
							case ShowPrivateSideFieldCode:
								vo.ShowPrivateSide = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case ShowPrivatePriceFieldCode:
								vo.ShowPrivatePrice = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case ShowPrivateQuantityFieldCode:
								vo.ShowPrivateQuantity = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case QuoteDurationFieldCode:
								// Parsed as Int32. Convert sends the duration back only when it is
								// positive and Version.Number is at least 107.
								vo.QuoteDuration = Int32.Parse(bodyContents[++fieldIndex]);
								break;

							case UserMemoFieldCode:
								vo.UserMemo = bodyContents[++fieldIndex];
								break;

							case InvestorIdFieldCode:
								vo.InvestorId = bodyContents[++fieldIndex];
								break;
							case DeskIDBVSPFieldCode:
								vo.DeskIDBVSP = bodyContents[++fieldIndex];
								break;
							case DeskID2BVSPFieldCode:
								vo.DeskIDBVSP2 = bodyContents[++fieldIndex];
								break;
							case DeskIDBMFFieldCode:
								vo.DeskIDBMF = bodyContents[++fieldIndex];
								break;
							case DeskID2BMFFieldCode:
								vo.DeskIDBMF2 = bodyContents[++fieldIndex];
								break;
							case clOrdIDFieldCode:
								vo.ClOrdID = bodyContents[++fieldIndex];
								break;
							case origClOrdIDFieldCode:
								vo.OrigClOrdID = bodyContents[++fieldIndex];
								break;
							case RobotIDFieldCode:
								vo.RobotID = bodyContents[++fieldIndex];
								break;
							case virtualOrderIDFieldCode:
								// The ID is parsed as Int64. Convert writes this field immediately
								// after the header on every call, with no sentinel check.
								vo.VirtualOrderID = Int64.Parse(bodyContents[++fieldIndex]);
								break;
							case MaxOrderFrequencyFieldCode:
								vo.MaxOrderFrequency = Int32.Parse(bodyContents[++fieldIndex]);
								break;
							case TickSizeDenominatorFieldCode:
								// TickSizeDenominator is an Int16, so text above 32767 throws
								// OverflowException. Like every failure in this loop, it is
								// wrapped by the field-level catch. Convert treats -1 as absent
								// and also needs Version.Number of at least 110.
								vo.TickSizeDenominator = Int16.Parse(bodyContents[++fieldIndex]);
								break;
							case origVirtualOrderIDFieldCode:
								vo.OrigVirtualOrderID = Int64.Parse(bodyContents[++fieldIndex]);
								break;
							case BmfCodeFieldCode:
								vo.BmfCode = bodyContents[++fieldIndex];
								break;
							case IsBrokerFieldCode:
								vo.IsBroker = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case CanEditPushOrdersFieldCode:
								vo.CanEditPushOrders = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case IsPushMandatoryFieldCode:
								vo.IsPushMandatory = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case UseorderQtysFieldCode:
								vo.UseOrderQtys = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case DistributeWeightFieldCode:
								vo.DistributeWeight = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case ResetQtdStartSniperFieldCode:
								vo.ResetQtdStartSniper = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case ProclaimExtraOrderFieldCode:
								vo.ProclaimExtraOrder = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case KeepExtraOrderFieldCode:
								vo.KeepExtraOrder = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case KeepProclaimFieldCode:
								vo.KeepProclaim = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case KeepAveragePriceFieldCode:
								vo.KeepAveragePrice = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case UseTQtysFieldCode:
								vo.UseTQtys = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case WeightsFieldCode:
								// Weights can be null on the order, so the list is created on
								// first use. LJumpLimQtyTrades, PartialQtys, missLegPartials and
								// minQtys are handled the same way further down, while lists such
								// as TQtys are appended to directly.
								if (vo.Weights == null) vo.Weights = new List<Double>();
								vo.Weights.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case TQtysFieldCode:
								// Doubles are parsed with the invariant culture, so the decimal
								// separator must be a dot, as in "0.5". Convert writes these lists
								// with the same culture, so the text survives a round trip
								// whatever the machine's locale.
								vo.TQtys.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case MegaBolsaPortNumberFieldCode:
								vo.MegaBolsaPortNumber = Int32.Parse(bodyContents[++fieldIndex]);
								break;
							case traderIDFieldCode:
								// The trader ID is trimmed on read, but Convert writes it back
								// unconditionally and untrimmed.
								vo.TraderID = bodyContents[++fieldIndex].Trim();
								break;
							case traderRoleFieldCode:
								vo.TraderRole = bodyContents[++fieldIndex];
								break;
							case modifyingTraderIDFieldCode:
								vo.ModifyingTraderID = bodyContents[++fieldIndex];
								break;
							case onBehalfOfTraderIDFieldCode:
								vo.OnBehalfOfTraderID = bodyContents[++fieldIndex];
								break;
							case ExecutingTraderIDFieldCode:
								vo.ExecutingTrader = bodyContents[++fieldIndex];
								break;
							case EnteringTraderIDFieldCode:
								vo.EnteringTrader = bodyContents[++fieldIndex];
								break;
							case clientAccountFieldCode:
								// A repeated "1" token overwrites the account only if none is
								// stored yet or the new text is non-empty. Reading "ABC" then ""
								// keeps "ABC", and reading "" then "ABC" ends with "ABC".
								string readClientAccount = bodyContents[++fieldIndex];
								if (String.IsNullOrEmpty(vo.ClientAccount) || !String.IsNullOrEmpty(readClientAccount))
									vo.ClientAccount = readClientAccount;
								break;
							case BVSPAccFieldCode:
								// Account entries are trimmed as they are added. Convert stops
								// writing a list at its first blank entry, so a blank read here
								// also hides every entry after it on the next write.
								vo.BVSPAccounts.Add(bodyContents[++fieldIndex].Trim());
								break;
							case BMFAccFieldCode:
								vo.BMFAccounts.Add(bodyContents[++fieldIndex].Trim());
								break;
							case numSymbolsInOrderFieldCode:
								//Deprecated; Symbols list determines number of symbols
								++fieldIndex;
								break;
							case symbolFieldCode:
								// Symbols are upper-cased and trimmed, so " abc1 " is stored as
								// "ABC1". They go into the local list that replaces vo.Symbols
								// after the loop.
								o_symbols.Add(bodyContents[++fieldIndex].ToUpper().Trim());
								break;
							case UnderLyingIndicesFieldCode:
								vo.UnderLyingIndices.Add(Int32.Parse(bodyContents[++fieldIndex]));
								break;
							case excludedSymbolFieldCode:
								// Excluded, leg, hedge, mini and fake symbols get the same
								// upper-case and trim treatment, but they are appended directly to
								// the order's own lists.
								vo.ExcSymbols.Add(bodyContents[++fieldIndex].ToUpper().Trim());
								break;
							case LegSymbolsFieldCode:
								vo.LegSymbols.Add(bodyContents[++fieldIndex].ToUpper().Trim());
								break;
							case HedgeSymbolFieldCode:
								vo.HedgeSymbols.Add(bodyContents[++fieldIndex].ToUpper().Trim());
								break;
							case MiniSymbolFieldCode:
								vo.MiniSymbols.Add(bodyContents[++fieldIndex].ToUpper().Trim());
								break;
							case FakeSymbolFieldCode:
								vo.FakeSymbols.Add(bodyContents[++fieldIndex].ToUpper().Trim());
								break;
							case orderSideFieldCode:
								// The numeric side code is cast to OrderSide without a range
								// check. An unlisted number therefore becomes an enum value with
								// no named member rather than causing an error.
								vo.OrderSide = (OrderSide)Int16.Parse(bodyContents[++fieldIndex]);
								break;
							case JumpLimQtyTradesFieldCode:
								// Parsed as Int64. Convert writes the value back only when it is
								// positive.
								vo.JumpLimQtyTrades = Int64.Parse(bodyContents[++fieldIndex]);
								break;
							case LJumpLimQtyTradesFieldCode:
								if (vo.LJumpLimQtyTrades == null) vo.LJumpLimQtyTrades = new List<Int64>();
								vo.LJumpLimQtyTrades.Add(Int64.Parse(bodyContents[++fieldIndex]));
								break;
							case JumpLimPricesFieldCode:
								vo.JumpLimPrices = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case AddSameBuySellPsFieldCode:
								vo.AddSameBuySellPs = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case NotCancelProclaimOfferFieldCode:
								vo.NotCancelProclaimOffer = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case FollowProclaimFieldCode:
								vo.FollowProclaim = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case useLotPrimesFieldCode:
								vo.UseLotPrimes = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case addersFieldCode:
								vo.Adders.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case bMultFieldCode:
								vo.BMult.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case LdivisionTolsFieldCode:
								vo.LdivisionTols.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case aMultFieldCode:
								vo.AMult.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case lotPrimesFieldCode:
								vo.LotPrimes.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case orderSidesFieldCode:
								// Per-leg lists like this one are filled in the order their tokens
								// appear, and Convert writes them in list order, so positions
								// survive a round trip.
								vo.OrderSides.Add((OrderSide)Int16.Parse(bodyContents[++fieldIndex]));
								break;
							case LegSidesFieldCode:
								vo.LegSides.Add((OrderSide)Int16.Parse(bodyContents[++fieldIndex]));
								break;
							case MaxExposureFieldCode:
								// Read with int.Parse. Convert writes it only when MaxExposure is
								// positive, passing it as a double to AppendBodyField.
								vo.MaxExposure = int.Parse(bodyContents[++fieldIndex]);
								break;
							case IntervalAdderFieldCode:
								vo.IntervalAdder = Int32.Parse(bodyContents[++fieldIndex]);
								break;
							case VwapIntervalFieldCode:
								vo.VwapInterval = Int32.Parse(bodyContents[++fieldIndex]);
								break;
							case SpreadStopIntervalFieldCode:
								vo.SpreadStopInterval = Int32.Parse(bodyContents[++fieldIndex]);
								break;
							case SpreadCloseIntervalFieldCode:
								vo.SpreadCloseInterval = Int32.Parse(bodyContents[++fieldIndex]);
								break;
							case RandomPercentFieldCode:
								// Singles are parsed with the invariant culture, like the doubles.
								// For several of these, Convert uses NaN on the order to mean that
								// the field is absent.
								vo.RandomPercent = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case SpreadCloseIncrementFieldCode:
								vo.SpreadCloseIncrement = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case FirstTradeAsLimPriceFieldCode:
								vo.FirstTradeAsLimPrice = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case MaxJumpPercent2FieldCode:
								vo.MaxJumpPercent2 = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case PriceStartReductionFieldCode:
								vo.PriceStartReduction = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case PriceSendOrderReductionFieldCode:
								vo.PriceSendOrderReduction = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case MaxLeftPercentFieldCode:
								vo.MaxLeftPercent = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case LastPricePercentLimitFieldCode:
								vo.LastPricePercentLimit = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case partialQtysFieldCode:
								if (vo.PartialQtys == null) vo.PartialQtys = new List<Int32>();
								vo.PartialQtys.Add(Int32.Parse(bodyContents[++fieldIndex]));
								break;
							case missLegPartialsFieldCode:
								if (vo.missLegPartials == null) vo.missLegPartials = new List<Int32>();
								vo.missLegPartials.Add(Int32.Parse(bodyContents[++fieldIndex]));
								break;
							case minQtysFieldCode:
								if (vo.minQtys == null) vo.minQtys = new List<Int32>();
								vo.minQtys.Add(Int32.Parse(bodyContents[++fieldIndex]));
								break;
							case bookDepthsFieldCode:
								vo.BookDepths.Add(Int32.Parse(bodyContents[++fieldIndex]));
								break;
							case MaxLostPointsFieldCode:
								vo.MaxLostPoints = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case PriceStartSniperFieldCode:
								vo.PriceStartSniper = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case PartQtdStartBOfferFieldCode:
								vo.PartQtdStartBOffer = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case QtdStartSniperFieldCode:
								vo.QtdStartSniper = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case maxVolumeParticipationsFieldCode:
								vo.MaxVolumeParticipations.Add(Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case MinVolumeParticipationsFieldCode:
								vo.MinVolumeParticipations.Add(Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case LastPriceMaxIncVarFieldCode:
								vo.LastPriceMaxIncVar = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case LastPriceMaxPercentVarFieldCode:
								vo.LastPriceMaxPercentVar = float.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case AskBidMaxPercentVarFieldCode:
								vo.AskBidMaxPercentVar = float.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case BidPQtyFieldCode:
								vo.BidPQty = float.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case AskPQtyFieldCode:
								vo.AskPQty = float.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case priceAvgLimitsFieldCode:
								// Average price limits are appended here, but Convert writes them
								// only when Version.Number is at least 106. The plain price limits
								// in the next case have no such gate.
								vo.PriceAvgLimits.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case priceLimitsFieldCode:
								vo.PriceLimits.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case missLegQtysFieldCode:
								vo.MissLegQtys.Add(Int32.Parse(bodyContents[++fieldIndex]));
								break;
							case JumpQtysFieldCode:
								vo.JumpQtys.Add(Int32.Parse(bodyContents[++fieldIndex]));
								break;
							case FinancialLimFieldCode:
								vo.FinancialLims.Add(Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case FinPercentAdderFieldCode:
								vo.FinPercentAdder = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case DifferenceTol2FieldCode:
								vo.DifferenceTol2 = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case RevertDifferenceTolFieldCode:
								vo.RevertDifferenceTol = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case RevertDivisionTolFieldCode:
								vo.RevertDivisionTol = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case RevertDivisionTolOnLossFieldCode:
								vo.RevertDivisionTolOnLoss = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case RevertDifferenceTolOnLossFieldCode:
								vo.RevertDifferenceTolOnLoss = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case GainDifferenceTolFieldCode:
								vo.GainDifferenceTol = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case GainDivisionTolFieldCode:
								vo.GainDivisionTol = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case RevertDivisionTolOnStopFieldCode:
								vo.RevertDivisionTolOnStop = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case RevertDifferenceTolOnStopFieldCode:
								vo.RevertDifferenceTolOnStop = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case FinGainFieldCode:
								vo.FinGain = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case FinIncGainFieldCode:
								vo.FinIncGain = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case workDaysFieldCode:
								vo.WorkDays.Add(Int32.Parse(bodyContents[++fieldIndex]));
								break;
							case orderQtyFieldCode:
								// Only the parser handles this single quantity. Convert sends
								// per-entry quantities as "x38" tokens.
								vo.OrderQty = Int64.Parse(bodyContents[++fieldIndex]);
								break;
							case orderQtysFieldCode:
								vo.OrderQtys.Add(Int64.Parse(bodyContents[++fieldIndex]));
								break;
							case maxShowsFieldCode:
								vo.MaxShows.Add(Int64.Parse(bodyContents[++fieldIndex]));
								break;
							case CrossMethodFieldCode:
								// The value is parsed as Int16 and narrowed to byte before the
								// enum cast. Convert writes it back as an Int16 and leaves it out
								// when it equals CrossMethod.None.
								vo.CrossMethod = (CrossMethod)(byte)Int16.Parse(bodyContents[++fieldIndex]);
								break;
							case targetStrategyFieldCode:
								vo.TargetStrategy = (StrategyAlgorithm)Int16.Parse(bodyContents[++fieldIndex]);
								break;
							case numStrategyParametersFieldCode:
								//Deprecated; Strategy Params list determines number of parameters
								++fieldIndex;
								break;
							case strategyParameterFieldCode:
								// Takes four tokens starting at the "958" code: code, type, value
								// code and value. Adding 3 here plus the loop's increment moves
								// past all four. For example, a group starting at index 10 spans
								// 10 to 13, and the next code is read at 14. If fewer than four
								// tokens remain, GetRange throws.
								o_parameters.Add(this.ParseParameter(bodyContents.GetRange(fieldIndex, numberOfFieldsInParameter * 2)));
								fieldIndex += 3;
								break;
							case virtualOrderStatusFieldCode:
								// Status and Ostatus are both parsed as Int16 into
								// VirtualOrderStatus. Convert always writes both.
								vo.Status = (VirtualOrderStatus)Int16.Parse(bodyContents[++fieldIndex]);
								break;
							case virtualOrderOStatusFieldCode:
								vo.Ostatus = (VirtualOrderStatus)Int16.Parse(bodyContents[++fieldIndex]);
								break;
							case executionOptionFieldCode:
								vo.ExecutionOption = (ExecutionOption)Int16.Parse(bodyContents[++fieldIndex]);
								break;
							case origHandlInstFieldCode:
								// OrigHandlInst is parsed as a byte, so text outside 0 to 255
								// throws OverflowException. Convert treats 0 as absent.
								vo.OrigHandlInst = (HandlInst)byte.Parse(bodyContents[++fieldIndex]);
								break;
							case errorDescriptionFieldCode:
								vo.ErrorDescription = bodyContents[++fieldIndex];
								break;
							case AuthTextFieldCode:
								vo.AuthText = bodyContents[++fieldIndex];
								break;
							case ErrorDescriptionTimeFieldCode:
								// AssumeUniversal without AdjustToUniversal returns the time
								// converted to local. The change and create times below, by
								// contrast, stay in UTC. Convert calls ToUniversalTime on all
								// three before writing them.
								vo.ErrorDescriptionTime = DateTime.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture,
														DateTimeStyles.AssumeUniversal);
								break;
							case parentOrderIDFieldCode:
								vo.ParentOrderID = bodyContents[++fieldIndex];
								break;
							case interfaceMultiplierFieldCode:
								vo.InterfaceMultiplier = Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case SigmaTol2FieldCode:
								vo.SigmaTol2 = Single.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case changeTimeFieldCode:
								// AdjustToUniversal combined with AssumeUniversal keeps the value
								// in UTC with Kind Utc. Text without an offset is taken to be UTC
								// already.
								vo.ChangeDateTime = DateTime.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture,
										DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
								break;

							case createTimeFieldCode:
								vo.CreateDateTime = DateTime.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture,
										DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
								break;
							case SuspendTimeFieldCode:
								// No DateTimeStyles are given, so text without an offset is kept
								// as written with Kind Unspecified. Convert writes SuspendTime
								// without any time-zone conversion as well.
								vo.SuspendTime = DateTime.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case EndDayTimeFieldCode:
								vo.EndDayTime = DateTime.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture);
								break;
							case InterfaceQtyMultiplierFieldCode:
								vo.InterfaceQtyMultipliers.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case InterfaceInvisibleControlsFieldCode:
								vo.InterfaceInvisibleControls = bodyContents[++fieldIndex];
								break;
							case PossResendFieldCode:
								vo.PossResend = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case RatesFieldCode:
								// Appended to the Rates list cleared before the loop. Convert
								// writes Rates only when Version.Number is at least 57 and sets
								// negative entries to 0 first.
								vo.Rates.Add(Double.Parse(bodyContents[++fieldIndex], CultureInfo.InvariantCulture));
								break;
							case UserTextFieldCode:
								vo.UserText = bodyContents[++fieldIndex];
								break;
							case RequiresAuthorizedUserApprovalFieldCode:
								vo.RequiresAuthorizedUserApproval = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case RequiresApprovalFieldCode:
								vo.RequiresApproval = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case AgressiveproclaimFieldCode:
								vo.AggressiveProclaim = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case ForceByPassXPFieldCode:
								vo.ForceByPassXP = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case ByPassXPFieldCode:
								vo.ByPassXP = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case AutoSetPriceLimitFieldCode:
								vo.AutoSetPriceLimit = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case OnPriceBreakFieldCode:
								vo.OnPriceBreak = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case MaintainPriceFieldCode:
								vo.MaintainPrice = Boolean.Parse(bodyContents[++fieldIndex]);
								break;
							case ParticipateOwnVolumeFieldCode:
								vo.ParticipateOwnVolume = bool.Parse(bodyContents[++fieldIndex]);
								break;
							case ProclaimOnlyBestOfferFieldCode:
								vo.ProclaimOnlyBestOffer = bool.Parse(bodyContents[++fieldIndex]);
								break;
							case LanguageFieldCode:
								vo.Language = bodyContents[++fieldIndex];
								break;
							default:
								// Codes that this class does not handle go to the base handler.
								// fieldIndex is passed by reference, so the loop continues from
								// whatever position the handler leaves, and flexibleFormat is
								// passed along.
								this.OnUnknownField(ref fieldIndex, flexibleFormat);
								break;
						}
					}
					catch (Exception eInner)
					{
						// A failure on any field is rethrown as ApplicationException naming a
						// 1-based position and the token at fieldIndex. After ++fieldIndex that
						// token is usually the value, so a bad value at index 5 is reported as
						// "#6" with the value text. If fieldIndex has already run past the end,
						// building this message throws ArgumentOutOfRangeException instead, which
						// reaches the outer handler for missing values.
						throw new ApplicationException("Error processing VO field #" + (fieldIndex + 1).ToString() + ": " + bodyContents[fieldIndex], eInner);
					}
				}
				// The order's symbol and parameter lists are replaced even when the message had
				// none, which leaves them empty.
				vo.Parameters = o_parameters;
				vo.Symbols = o_symbols;
				// MaxJumpPercent2 is raised to at least MaxJumpPercent. With 5 and 3 it becomes 5;
				// with 5 and 8 it stays 8. If either value is NaN the comparison is false and
				// nothing changes.
				if (vo.MaxJumpPercent2 < vo.MaxJumpPercent)
					vo.MaxJumpPercent2 = vo.MaxJumpPercent;
			}
			catch (ArgumentOutOfRangeException e)
			{
				// The outer handlers turn failures into InvalidEFMsgException with the whole
				// message text attached. Which handler runs depends on the exception type that
				// arrives here. The last one takes everything else, including the
				// ApplicationException raised by the field loop.
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFVirtualOrderMsg because one or more of its fields values are missing.", message.ToString(), e);
			}
			catch (FormatException e)
			{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFVirtualOrderMsg because it has one or more invalid fields.", message.ToString(), e);
			}
			catch (InvalidEFMsgException e)
			{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFVirtualOrderMsg because it has one or more invalid fields.", message.ToString(), e);
			}
			catch (Exception e)
			{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFVirtualOrderMsg.", message.ToString(), e);
			}

		}

		/// <summary>
		/// Wraps the EFMsg passed as a parameter into an EFVirtualOrderMsg
		/// </summary>
		/// <param name="message">EFMsg to downcast to a virtual order message.</param>
		/// <exception cref="EFUtil.Exceptions.InvalidEFMsgException">msgType of message
		/// does not match the expected msgType for this class or the message contains
		/// invalid fields</exception>
		public EFVirtualOrderMsg(EFMsg message)
			: this(message, Version.FlexibleFormat)
		{
		}

		/// <summary>Data structure encapsulated by this object.</summary>
		public VirtualOrder VirtualOrder
		{
			// Read-only: the wrapped order can be replaced only by a constructor or by Clone.
			get
			{
				return vo;
			}
		}

		/// <summary>
		/// Converts a virtual order into its message string representation.
		/// </summary>
		public static string Convert(VirtualOrder vo)
		{
			// Builds the text from the given order alone, so it is static and needs no message
			// instance. It also writes into that order. Negative entries in several quantity,
			// participation, limit and rate lists are set to 0 before being written, so calling
			// Convert, or ToString, changes those lists.
			StringBuilder sb = new StringBuilder();

			// The header with the EF10 code comes first, followed by the virtual order ID, which
			// is written on every call.
			EFMsg.AppendHeader(sb, msgTypeCode);
			EFMsg.AppendBodyField(sb, virtualOrderIDFieldCode, vo.VirtualOrderID.ToString());

			// The OrderIDs list takes priority when it has entries. Only when it is null or empty
			// is the single OrderID written, and nothing is written if that is null too.
			if (vo.OrderIDs != null && vo.OrderIDs.Count > 0)
			{
				for (int i = 0; i < vo.OrderIDs.Count; i++)
				{
					EFMsg.AppendBodyField(sb, orderIDFieldCode, vo.OrderIDs[i]);
				}
			}
			else if (vo.OrderID != null)
			{
				EFMsg.AppendBodyField(sb, orderIDFieldCode, vo.OrderID);
			}
			// -1 marks an unset protocol version here, just as -1 marks an unset
			// TickSizeDenominator below.
			if (vo.ProtocolVersion != -1)
				EFMsg.AppendBodyField(sb, protocolVersionFieldCode, vo.ProtocolVersion.ToString());
			if (!String.IsNullOrEmpty(vo.InvestorId))
				EFMsg.AppendBodyField(sb, InvestorIdFieldCode, vo.InvestorId);
			// Several string fields, such as the desk IDs, UserMemo and IPClient, are written
			// whenever they are non-null, so an empty string still goes out as an empty value.
			// Others, such as InvestorId, PushID and AuthID, use IsNullOrEmpty and skip empty
			// text.
			if (vo.DeskIDBVSP != null)
				EFMsg.AppendBodyField(sb, DeskIDBVSPFieldCode, vo.DeskIDBVSP);
			if (vo.DeskIDBVSP2 != null)
				EFMsg.AppendBodyField(sb, DeskID2BVSPFieldCode, vo.DeskIDBVSP2);
			if (vo.UserMemo != null)
				EFMsg.AppendBodyField(sb, UserMemoFieldCode, vo.UserMemo);
			if (!String.IsNullOrEmpty(vo.PushID))
				EFMsg.AppendBodyField(sb, PushIDFieldCode, vo.PushID);
			if (!String.IsNullOrEmpty(vo.AuthID))
				EFMsg.AppendBodyField(sb, AuthIDFieldCode, vo.AuthID);
			// DateTime.MinValue marks an unset expiry and suppresses the field.
			if (vo.PushExpireDateTime != DateTime.MinValue)
			{
				string pushExpireDateTime;
				// A Local time is written with its hour offset through the z specifier, for
				// example "-3". Any other Kind is written as it is with " +0" appended, so the
				// parser sees an explicit zero offset instead of relying on AssumeUniversal.
				switch (vo.PushExpireDateTime.Kind)
				{
					case DateTimeKind.Local:
						{
							pushExpireDateTime = vo.PushExpireDateTime.ToString("MM/dd/yyyy HH:mm:ss z");
							break;
						}
					default:
						{
							pushExpireDateTime = vo.PushExpireDateTime.ToString("MM/dd/yyyy HH:mm:ss") + " +0";
							break;
						}
                }
				EFMsg.AppendBodyField(sb, PushExpireDateTimeFieldCode, pushExpireDateTime);
			}
			if (vo.IPClient != null)
				EFMsg.AppendBodyField(sb, IPClientFieldCode, vo.IPClient);
			if (!String.IsNullOrEmpty(vo.Rentemex10264) && Version.Number >= 106)
				EFMsg.AppendBodyField(sb, Cedro10264FieldCode, vo.Rentemex10264);
			if (vo.DeskIDBMF != null)
				EFMsg.AppendBodyField(sb, DeskIDBMFFieldCode, vo.DeskIDBMF);
			if (vo.DeskIDBMF2 != null)
				EFMsg.AppendBodyField(sb, DeskID2BMFFieldCode, vo.DeskIDBMF2);
			if (vo.ClOrdID != null)
				EFMsg.AppendBodyField(sb, clOrdIDFieldCode, vo.ClOrdID);
			if (vo.OrigClOrdID != null)
				EFMsg.AppendBodyField(sb, origClOrdIDFieldCode, vo.OrigClOrdID);
			// In the numeric fields that follow, 0 or a negative value means absent.
			// MaxOrderFrequency, MaxExposure, VwapInterval, SpreadCloseInterval and the port
			// number must be positive to be written.
			if (vo.MaxOrderFrequency > 0)
				EFMsg.AppendBodyField(sb, MaxOrderFrequencyFieldCode, vo.MaxOrderFrequency.ToString());
			if (vo.TickSizeDenominator != -1 && Version.Number >= 110)
				EFMsg.AppendBodyField(sb, TickSizeDenominatorFieldCode, vo.TickSizeDenominator.ToString());
			if (vo.OrigVirtualOrderID != 0)
				EFMsg.AppendBodyField(sb, origVirtualOrderIDFieldCode, vo.OrigVirtualOrderID.ToString());
			if (vo.MaxExposure > 0)
				EFMsg.AppendBodyField(sb, MaxExposureFieldCode, (double)vo.MaxExposure);
			if (vo.VwapInterval > 0)
				EFMsg.AppendBodyField(sb, VwapIntervalFieldCode, vo.VwapInterval.ToString());
			if (!Single.IsNaN(vo.IntervalAdder) && vo.IntervalAdder != 0)
				EFMsg.AppendBodyField(sb, IntervalAdderFieldCode, vo.IntervalAdder.ToString());

			//SEL
			if (!String.IsNullOrEmpty(vo.QuoteID) && Version.Number >= 107)
				EFMsg.AppendBodyField(sb, QuoteIDFieldCode, vo.QuoteID);
			// These quote display flags are written only when true and Version.Number is at least
			// 107, so false never appears in the output.
			if (vo.ShowPrivateSide && Version.Number >= 107)
				EFMsg.AppendBodyField(sb, ShowPrivateSideFieldCode, vo.ShowPrivateSide.ToString());
			if (vo.ShowPrivatePrice && Version.Number >= 107)
				EFMsg.AppendBodyField(sb, ShowPrivatePriceFieldCode, vo.ShowPrivatePrice.ToString());
			if (vo.ShowPrivateQuantity && Version.Number >= 107)
				EFMsg.AppendBodyField(sb, ShowPrivateQuantityFieldCode, vo.ShowPrivateQuantity.ToString());
			if (vo.QuoteDuration > 0 && Version.Number >= 107)
				EFMsg.AppendBodyField(sb, QuoteDurationFieldCode, vo.QuoteDuration.ToString());

			// SpreadStopInterval is written even when it is 0. Only negative values, or a
			// Version.Number below 106, leave it out.
			if (vo.SpreadStopInterval >= 0 && Version.Number >= 106)
				EFMsg.AppendBodyField(sb, SpreadStopIntervalFieldCode, vo.SpreadStopInterval.ToString());
			if (vo.SpreadCloseInterval > 0)
				EFMsg.AppendBodyField(sb, SpreadCloseIntervalFieldCode, vo.SpreadCloseInterval.ToString());
			if (vo.MegaBolsaPortNumber > 0)
				EFMsg.AppendBodyField(sb, MegaBolsaPortNumberFieldCode, vo.MegaBolsaPortNumber.ToString());
			// TraderID is the one identity field written with no null or empty check. The other
			// trader fields are skipped when null or empty.
			EFMsg.AppendBodyField(sb, traderIDFieldCode, vo.TraderID);
			if (vo.TraderRole != null)
				EFMsg.AppendBodyField(sb, traderRoleFieldCode, vo.TraderRole);
			if (vo.ModifyingTraderID != null)
				EFMsg.AppendBodyField(sb, modifyingTraderIDFieldCode, vo.ModifyingTraderID);
			if (vo.OnBehalfOfTraderID != null)
				EFMsg.AppendBodyField(sb, onBehalfOfTraderIDFieldCode, vo.OnBehalfOfTraderID);
			if (!String.IsNullOrEmpty(vo.ExecutingTrader) && Version.Number >= 106)
				EFMsg.AppendBodyField(sb, ExecutingTraderIDFieldCode, vo.ExecutingTrader);
			if (!String.IsNullOrEmpty(vo.EnteringTrader) && Version.Number >= 109)
				EFMsg.AppendBodyField(sb, EnteringTraderIDFieldCode, vo.EnteringTrader);
			// BmfCode is skipped when it is null or only white space, but it is written untrimmed.
			if (vo.BmfCode != null && vo.BmfCode.Trim().Length > 0)
				EFMsg.AppendBodyField(sb, BmfCodeFieldCode, vo.BmfCode);
			// Most flags, IsBroker among them, are written only when true. A parser that sees no
			// token leaves the property at whatever a freshly constructed VirtualOrder holds.
			if (vo.IsBroker)
				EFMsg.AppendBodyField(sb, IsBrokerFieldCode, vo.IsBroker.ToString());
			// CanEditPushOrders is written only when false, the reverse of most flags.
			// KeepProclaim, ParticipateOwnVolume and AddSameBuySellPs follow the same inverted
			// rule, so for these four it is the true value that goes unsent.
			if (!vo.CanEditPushOrders)
				EFMsg.AppendBodyField(sb, CanEditPushOrdersFieldCode, vo.CanEditPushOrders.ToString());
			if (vo.IsPushMandatory && Version.Number >= 87)
				EFMsg.AppendBodyField(sb, IsPushMandatoryFieldCode, vo.IsPushMandatory.ToString());
			// The symbol count is written even though this class's parser discards it and counts
			// the "55" tokens instead.
			EFMsg.AppendBodyField(sb, numSymbolsInOrderFieldCode, vo.Symbols.Count.ToString());

			// Symbols are trimmed on write. They were already upper-cased and trimmed when read.
			foreach (string o_symbol in vo.Symbols)
			{
				EFMsg.AppendBodyField(sb, symbolFieldCode, o_symbol.Trim());
			}

			if (vo.UnderLyingIndices != null && vo.UnderLyingIndices.Count > 0)
			{
				foreach (int i in vo.UnderLyingIndices)
				{
					EFMsg.AppendBodyField(sb, UnderLyingIndicesFieldCode, i.ToString());
				}
			}
			if (vo.ResetQtdStartSniper && Version.Number >= 91)
				EFMsg.AppendBodyField(sb, ResetQtdStartSniperFieldCode, vo.ResetQtdStartSniper.ToString());
			if (vo.DistributeWeight)
				EFMsg.AppendBodyField(sb, DistributeWeightFieldCode, vo.DistributeWeight.ToString());
			if (vo.ProclaimExtraOrder)
				EFMsg.AppendBodyField(sb, ProclaimExtraOrderFieldCode, vo.ProclaimExtraOrder.ToString());
			if (vo.KeepExtraOrder)
				EFMsg.AppendBodyField(sb, KeepExtraOrderFieldCode, vo.KeepExtraOrder.ToString());
			if (!vo.KeepProclaim)
				EFMsg.AppendBodyField(sb, KeepProclaimFieldCode, vo.KeepProclaim.ToString());
			if (vo.KeepAveragePrice)
				EFMsg.AppendBodyField(sb, KeepAveragePriceFieldCode, vo.KeepAveragePrice.ToString());
			if (vo.UseOrderQtys)
				EFMsg.AppendBodyField(sb, UseorderQtysFieldCode, vo.UseOrderQtys.ToString());
			if (vo.PossResend)
				EFMsg.AppendBodyField(sb, PossResendFieldCode, vo.PossResend.ToString());
			if (vo.RequiresAuthorizedUserApproval)
				EFMsg.AppendBodyField(sb, RequiresAuthorizedUserApprovalFieldCode, vo.RequiresAuthorizedUserApproval.ToString());
			if (vo.RequiresApproval)
				EFMsg.AppendBodyField(sb, RequiresApprovalFieldCode, vo.RequiresApproval.ToString());
			if (vo.AggressiveProclaim)
				EFMsg.AppendBodyField(sb, AgressiveproclaimFieldCode, vo.AggressiveProclaim.ToString());
			if (vo.ForceByPassXP)
				EFMsg.AppendBodyField(sb, ForceByPassXPFieldCode, vo.ForceByPassXP.ToString());
			if (vo.ByPassXP)
				EFMsg.AppendBodyField(sb, ByPassXPFieldCode, vo.ByPassXP.ToString());
			if (vo.AutoSetPriceLimit && Version.Number >= 107)
				EFMsg.AppendBodyField(sb, AutoSetPriceLimitFieldCode, vo.AutoSetPriceLimit.ToString());
			if (vo.OnPriceBreak)
				EFMsg.AppendBodyField(sb, OnPriceBreakFieldCode, vo.OnPriceBreak.ToString());
			if (vo.MaintainPrice)
				EFMsg.AppendBodyField(sb, MaintainPriceFieldCode, vo.MaintainPrice.ToString());
			if (vo.ProclaimOnlyBestOffer)
				EFMsg.AppendBodyField(sb, ProclaimOnlyBestOfferFieldCode, vo.ProclaimOnlyBestOffer.ToString());
			if (!vo.ParticipateOwnVolume)
				EFMsg.AppendBodyField(sb, ParticipateOwnVolumeFieldCode, vo.ParticipateOwnVolume.ToString());

			// TQtys, and the UseTQtys flag with them, are written only when there is at least one
			// symbol and one target quantity. If UseTQtys is true but the list is empty, the flag
			// is not sent.
			if (vo.TQtys != null && vo.TQtys.Count > 0 && vo.Symbols.Count > 0)
			{
				if (vo.UseTQtys)
					EFMsg.AppendBodyField(sb, UseTQtysFieldCode, vo.UseTQtys.ToString());
				foreach (Double d in vo.TQtys)
				{
					EFMsg.AppendBodyField(sb, TQtysFieldCode, d.ToString(CultureInfo.InvariantCulture));
				}
			}
			// Weights follow the same rule as TQtys, plus a requirement that Version.Number is at
			// least 106. There is no separate flag for them.
			if (vo.Weights != null && vo.Weights.Count > 0 && vo.Symbols.Count > 0 && Version.Number >= 106)
			{
				foreach (Double d in vo.Weights)
				{
					EFMsg.AppendBodyField(sb, WeightsFieldCode, d.ToString(CultureInfo.InvariantCulture));
				}
			}
			// Excluded, fake and hedge symbols are written exactly as stored, without trimming.
			// Mini symbols additionally need Version.Number of at least 105.
			foreach (string o_symbol in vo.ExcSymbols)
			{
				EFMsg.AppendBodyField(sb, excludedSymbolFieldCode, o_symbol);
			}
			if (vo.LegSymbols != null && Version.Number >= 106)
			{
				for (int i = 0; i < vo.LegSymbols.Count; i++)
				{
					EFMsg.AppendBodyField(sb, LegSymbolsFieldCode, vo.LegSymbols[i]);
				}
			}
			foreach (string o_symbol in vo.FakeSymbols)
			{
				EFMsg.AppendBodyField(sb, FakeSymbolFieldCode, o_symbol);
			}
			foreach (string o_symbol in vo.HedgeSymbols)
			{
				EFMsg.AppendBodyField(sb, HedgeSymbolFieldCode, o_symbol);
			}
			if (Version.Number >= 105)
			{
				foreach (string o_symbol in vo.MiniSymbols)
				{
					EFMsg.AppendBodyField(sb, MiniSymbolFieldCode, o_symbol);
				}
			}
			// Negative order quantities are set to 0 in the order itself before writing, except
			// under the Fraction strategy, where negatives are passed through. For example, [-5,
			// 10] becomes [0, 10] for any other strategy.
			for (int i = 0; i < vo.OrderQtys.Count; i++)
			{
				if (vo.TargetStrategy != StrategyAlgorithm.Fraction && vo.OrderQtys[i] < 0)
					vo.OrderQtys[i] = 0;
				EFMsg.AppendBodyField(sb, orderQtysFieldCode, vo.OrderQtys[i].ToString());
			}
			// MaxShows entries below 0 are set to 0 whatever the strategy.
			for (int i = 0; i < vo.MaxShows.Count; i++)
			{
				if (vo.MaxShows[i] < 0)
					vo.MaxShows[i] = 0;
				EFMsg.AppendBodyField(sb, maxShowsFieldCode, vo.MaxShows[i].ToString());
			}
			for (int i = 0; i < vo.OrderSides.Count; i++)
			{
				// Sides are written as their Int16 enum numbers, which is the form the parser
				// casts back.
				EFMsg.AppendBodyField(sb, orderSidesFieldCode, ((Int16)vo.OrderSides[i]).ToString());
			}
			if (vo.LegSides != null && Version.Number >= 106)
			{
				for (int i = 0; i < vo.LegSides.Count; i++)
				{
					EFMsg.AppendBodyField(sb, LegSidesFieldCode, ((Int16)vo.LegSides[i]).ToString());
				}
			}
			for (int i = 0; i < vo.BookDepths.Count; i++)
			{
				EFMsg.AppendBodyField(sb, bookDepthsFieldCode, vo.BookDepths[i].ToString());
			}
			for (int i = 0; i < vo.JumpQtys.Count; i++)
			{
				// JumpQtys, and MissLegQtys further down, are clamped to 0 in the same way as
				// MaxShows. BookDepths, PartialQtys and minQtys are written as they are.
				if (vo.JumpQtys[i] < 0) vo.JumpQtys[i] = 0;
				EFMsg.AppendBodyField(sb, JumpQtysFieldCode, vo.JumpQtys[i].ToString());
			}
			if (vo.PartialQtys != null && vo.PartialQtys.Count > 0)
			{
				for (int i = 0; i < vo.PartialQtys.Count; i++)
				{
					EFMsg.AppendBodyField(sb, partialQtysFieldCode, vo.PartialQtys[i].ToString());
				}
			}
			if (vo.missLegPartials != null && vo.missLegPartials.Count > 0 && Version.Number >= 105)
			{
				for (int i = 0; i < vo.missLegPartials.Count; i++)
				{
					EFMsg.AppendBodyField(sb, missLegPartialsFieldCode, vo.missLegPartials[i].ToString());
				}
			}
			if (vo.minQtys != null && vo.minQtys.Count > 0)
			{
				for (int i = 0; i < vo.minQtys.Count; i++)
				{
					EFMsg.AppendBodyField(sb, minQtysFieldCode, vo.minQtys[i].ToString());
				}
			}
			for (int i = 0; i < vo.MissLegQtys.Count; i++)
			{
				if (vo.MissLegQtys[i] < 0) vo.MissLegQtys[i] = 0;
				EFMsg.AppendBodyField(sb, missLegQtysFieldCode, vo.MissLegQtys[i].ToString());
			}
			if (vo.IgnoreCumQuantity)
				EFMsg.AppendBodyField(sb, IgnoreCumQuantityFieldCode, vo.IgnoreCumQuantity.ToString());
			if (vo.UsegainZeroF)
				EFMsg.AppendBodyField(sb, UsegainZeroFFieldCode, vo.UsegainZeroF.ToString());
			if (vo.UsePriority)
				EFMsg.AppendBodyField(sb, UsePriorityFieldCode, vo.UsePriority.ToString());
			// TimeSpan.Zero counts as unset and suppresses the field.
			if (vo.MaxTimeSpan != TimeSpan.Zero)
				EFMsg.AppendBodyField(sb, MaxTimeSpanFieldCode, vo.MaxTimeSpan.ToString());
			if (vo.AllowEmptyAccounts)
				EFMsg.AppendBodyField(sb, AllowEmptyAccountsFieldCode, vo.AllowEmptyAccounts.ToString());
			if (vo.OnlyTopOffer)
				EFMsg.AppendBodyField(sb, OnlyTopOfferFieldCode, vo.OnlyTopOffer.ToString());
			if (vo.IgnoreTunnel)
				EFMsg.AppendBodyField(sb, IgnoreTunnelFieldCode, vo.IgnoreTunnel.ToString());
			if (vo.OnlyGoodForCloseAuction)
				EFMsg.AppendBodyField(sb, OnlyGoodForCloseAuctionFieldCode, vo.OnlyGoodForCloseAuction.ToString());
			if (vo.OnlyLastTradeForAuctionPrice && Version.Number >= 109)
				EFMsg.AppendBodyField(sb, OnlyLastTradeForAuctionPriceFieldCode, vo.OnlyLastTradeForAuctionPrice.ToString());
			if (vo.KeepFirstlim_price && Version.Number >= 108)
				EFMsg.AppendBodyField(sb, KeepFirstlim_priceFieldCode, vo.KeepFirstlim_price.ToString());
			if (vo.OnlyGoodForAuction)
				EFMsg.AppendBodyField(sb, OnlyGoodForAuctionFieldCode, vo.OnlyGoodForAuction.ToString());
			if (vo.SuspendSpreadClose && Version.Number >= 109)
				EFMsg.AppendBodyField(sb, SuspendSpreadCloseFieldCode, vo.SuspendSpreadClose.ToString());
			if (vo.SpreadTwapEffect)
				EFMsg.AppendBodyField(sb, SpreadTwapEffectFieldCode, vo.SpreadTwapEffect.ToString());
			// RandomPercent, FirstTradeAsLimPrice and the other NaN-checked floats are written
			// whenever they hold a number, including 0. SigmaTol2 must also be positive.
			if (!float.IsNaN(vo.RandomPercent))
				EFMsg.AppendBodyField(sb, RandomPercentFieldCode, vo.RandomPercent.ToString(CultureInfo.InvariantCulture));
			if (!float.IsNaN(vo.SigmaTol2) && vo.SigmaTol2 > 0)
				EFMsg.AppendBodyField(sb, SigmaTol2FieldCode, vo.SigmaTol2.ToString(CultureInfo.InvariantCulture));
			if (!float.IsNaN(vo.SpreadCloseIncrement) && Version.Number >= 103)
				EFMsg.AppendBodyField(sb, SpreadCloseIncrementFieldCode, vo.SpreadCloseIncrement.ToString(CultureInfo.InvariantCulture));
			if (!float.IsNaN(vo.FirstTradeAsLimPrice))
				EFMsg.AppendBodyField(sb, FirstTradeAsLimPriceFieldCode, vo.FirstTradeAsLimPrice.ToString(CultureInfo.InvariantCulture));
			if (vo.UseFraction)
				EFMsg.AppendBodyField(sb, UseFractionFieldCode, vo.UseFraction.ToString());
			if (vo.FollowProclaim)
			{
				EFMsg.AppendBodyField(sb, FollowProclaimFieldCode, vo.FollowProclaim.ToString());
			}
			// JumpLimQtyTrades must be positive. Its per-leg list counterpart below also needs
			// Version.Number of at least 103.
			if (vo.JumpLimQtyTrades > 0)
			{
				EFMsg.AppendBodyField(sb, JumpLimQtyTradesFieldCode, vo.JumpLimQtyTrades.ToString());
			}
			if (vo.LJumpLimQtyTrades != null && vo.LJumpLimQtyTrades.Count > 0 && Version.Number >= 103)
			{
				for (int i = 0; i < vo.LJumpLimQtyTrades.Count; i++)
				{
					EFMsg.AppendBodyField(sb, LJumpLimQtyTradesFieldCode, vo.LJumpLimQtyTrades[i].ToString());
				}
			}
			if (vo.JumpLimPrices)
			{
				EFMsg.AppendBodyField(sb, JumpLimPricesFieldCode, vo.JumpLimPrices.ToString());
			}
			// Written only when false, like the other inverted flags.
			if (!vo.AddSameBuySellPs)
			{
				EFMsg.AppendBodyField(sb, AddSameBuySellPsFieldCode, vo.AddSameBuySellPs.ToString());
			}
			if (vo.NotCancelProclaimOffer)
			{
				EFMsg.AppendBodyField(sb, NotCancelProclaimOfferFieldCode, vo.NotCancelProclaimOffer.ToString());
			}
			// The UseLotPrimes flag and the LotPrimes list are written together: if the flag is
			// false or the list is empty, neither is written.
			if (vo.UseLotPrimes && vo.LotPrimes.Count > 0)
			{
				EFMsg.AppendBodyField(sb, useLotPrimesFieldCode, vo.UseLotPrimes.ToString());
				for (int i = 0; i < vo.LotPrimes.Count; i++)
				{
					EFMsg.AppendBodyField(sb, lotPrimesFieldCode, vo.LotPrimes[i].ToString(CultureInfo.InvariantCulture));
				}
			}
			for (int i = 0; i < vo.Adders.Count; i++)
			{
				EFMsg.AppendBodyField(sb, addersFieldCode, vo.Adders[i].ToString(CultureInfo.InvariantCulture));
			}
			for (int i = 0; i < vo.BMult.Count; i++)
			{
				EFMsg.AppendBodyField(sb, bMultFieldCode, vo.BMult[i].ToString(CultureInfo.InvariantCulture));
			}
			for (int i = 0; i < vo.AMult.Count; i++)
			{
				EFMsg.AppendBodyField(sb, aMultFieldCode, vo.AMult[i].ToString(CultureInfo.InvariantCulture));
			}
			// LdivisionTols needs Version.Number of at least 107, while Adders, BMult and AMult
			// above have no version gate.
			if (vo.LdivisionTols != null && Version.Number >= 107)
			{
				for (int i = 0; i < vo.LdivisionTols.Count; i++)
				{
					EFMsg.AppendBodyField(sb, LdivisionTolsFieldCode, vo.LdivisionTols[i].ToString(CultureInfo.InvariantCulture));
				}
			}
			for (int i = 0; i < vo.MaxVolumeParticipations.Count; i++)
			{
				// The same Fraction exception as for OrderQtys applies: only other strategies
				// clamp negative maximum participations to 0. MinVolumeParticipations below are
				// clamped whatever the strategy.
				if (vo.TargetStrategy != StrategyAlgorithm.Fraction && vo.MaxVolumeParticipations[i] < 0)
					vo.MaxVolumeParticipations[i] = 0;
				EFMsg.AppendBodyField(sb, maxVolumeParticipationsFieldCode, vo.MaxVolumeParticipations[i].ToString(CultureInfo.InvariantCulture));
			}
			for (int i = 0; i < vo.MinVolumeParticipations.Count; i++)
			{
				if (vo.MinVolumeParticipations[i] < 0)
					vo.MinVolumeParticipations[i] = 0;
				EFMsg.AppendBodyField(sb, MinVolumeParticipationsFieldCode, vo.MinVolumeParticipations[i].ToString(CultureInfo.InvariantCulture));
			}
			if (!Single.IsNaN(vo.LastPriceMaxIncVar))
				EFMsg.AppendBodyField(sb, LastPriceMaxIncVarFieldCode, vo.LastPriceMaxIncVar.ToString(CultureInfo.InvariantCulture));
			// LastPriceMaxPercentVar, AskBidMaxPercentVar, MaxLostPoints, MaxJumpPercent2,
			// MaxLeftPercent and LastPricePercentLimit are written only when positive.
			// LastPriceMaxIncVar and the reduction and sniper values are written whenever they are
			// not NaN.
			if (vo.LastPriceMaxPercentVar > 0)
				EFMsg.AppendBodyField(sb, LastPriceMaxPercentVarFieldCode, vo.LastPriceMaxPercentVar.ToString(CultureInfo.InvariantCulture));
			if (vo.AskBidMaxPercentVar > 0)
				EFMsg.AppendBodyField(sb, AskBidMaxPercentVarFieldCode, vo.AskBidMaxPercentVar.ToString(CultureInfo.InvariantCulture));
			if (vo.MaxLostPoints > 0)
			{
				EFMsg.AppendBodyField(sb, MaxLostPointsFieldCode, vo.MaxLostPoints.ToString(CultureInfo.InvariantCulture));
			}
			if (vo.MaxJumpPercent2 > 0)
			{
				EFMsg.AppendBodyField(sb, MaxJumpPercent2FieldCode, vo.MaxJumpPercent2.ToString(CultureInfo.InvariantCulture));
			}
			if (vo.MaxLeftPercent > 0)
			{
				EFMsg.AppendBodyField(sb, MaxLeftPercentFieldCode, vo.MaxLeftPercent.ToString(CultureInfo.InvariantCulture));
			}
			if (!Single.IsNaN(vo.PriceStartReduction))
			{
				EFMsg.AppendBodyField(sb, PriceStartReductionFieldCode, vo.PriceStartReduction.ToString(CultureInfo.InvariantCulture));
			}
			if (!Single.IsNaN(vo.PriceSendOrderReduction))
			{
				EFMsg.AppendBodyField(sb, PriceSendOrderReductionFieldCode, vo.PriceSendOrderReduction.ToString(CultureInfo.InvariantCulture));
			}
			if (vo.LastPricePercentLimit > 0)
				EFMsg.AppendBodyField(sb, LastPricePercentLimitFieldCode, vo.LastPricePercentLimit.ToString(CultureInfo.InvariantCulture));
			if (!Single.IsNaN(vo.PriceStartSniper))
				EFMsg.AppendBodyField(sb, PriceStartSniperFieldCode, vo.PriceStartSniper.ToString(CultureInfo.InvariantCulture));
			if (!Single.IsNaN(vo.PartQtdStartBOffer))
				EFMsg.AppendBodyField(sb, PartQtdStartBOfferFieldCode, vo.PartQtdStartBOffer.ToString(CultureInfo.InvariantCulture));
			if (!Single.IsNaN(vo.QtdStartSniper))
				EFMsg.AppendBodyField(sb, QtdStartSniperFieldCode, vo.QtdStartSniper.ToString(CultureInfo.InvariantCulture));
			// These doubles are written whenever they are not NaN, including zero and negative
			// values. FinGain and FinIncGain must also be positive, and FinPercentAdder and
			// DifferenceTol2 have Version.Number gates.
			if (Version.Number >= 97 && !double.IsNaN(vo.FinPercentAdder))
				EFMsg.AppendBodyField(sb, FinPercentAdderFieldCode, vo.FinPercentAdder.ToString(CultureInfo.InvariantCulture));
			if (Version.Number >= 100 && !double.IsNaN(vo.DifferenceTol2))
				EFMsg.AppendBodyField(sb, DifferenceTol2FieldCode, vo.DifferenceTol2.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.RevertDifferenceTol))
				EFMsg.AppendBodyField(sb, RevertDifferenceTolFieldCode, vo.RevertDifferenceTol.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.RevertDivisionTol))
				EFMsg.AppendBodyField(sb, RevertDivisionTolFieldCode, vo.RevertDivisionTol.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.RevertDivisionTolOnLoss))
				EFMsg.AppendBodyField(sb, RevertDivisionTolOnLossFieldCode, vo.RevertDivisionTolOnLoss.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.RevertDifferenceTolOnLoss))
				EFMsg.AppendBodyField(sb, RevertDifferenceTolOnLossFieldCode, vo.RevertDifferenceTolOnLoss.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.RevertDivisionTolOnStop))
				EFMsg.AppendBodyField(sb, RevertDivisionTolOnStopFieldCode, vo.RevertDivisionTolOnStop.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.RevertDifferenceTolOnStop))
				EFMsg.AppendBodyField(sb, RevertDifferenceTolOnStopFieldCode, vo.RevertDifferenceTolOnStop.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.GainDifferenceTol))
				EFMsg.AppendBodyField(sb, GainDifferenceTolFieldCode, vo.GainDifferenceTol.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.GainDivisionTol))
				EFMsg.AppendBodyField(sb, GainDivisionTolFieldCode, vo.GainDivisionTol.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.FinGain) && vo.FinGain > 0)
				EFMsg.AppendBodyField(sb, FinGainFieldCode, vo.FinGain.ToString(CultureInfo.InvariantCulture));
			if (!double.IsNaN(vo.FinIncGain) && vo.FinIncGain > 0)
				EFMsg.AppendBodyField(sb, FinIncGainFieldCode, vo.FinIncGain.ToString(CultureInfo.InvariantCulture));
			if (vo.BidPQty > 0)
				EFMsg.AppendBodyField(sb, BidPQtyFieldCode, vo.BidPQty.ToString(CultureInfo.InvariantCulture));
			if (vo.AskPQty > 0)
				EFMsg.AppendBodyField(sb, AskPQtyFieldCode, vo.AskPQty.ToString(CultureInfo.InvariantCulture));
			if (vo.PriceAvgLimits != null && Version.Number >= 106)
			{
				for (int i = 0; i < vo.PriceAvgLimits.Count; i++)
					EFMsg.AppendBodyField(sb, priceAvgLimitsFieldCode, vo.PriceAvgLimits[i].ToString(CultureInfo.InvariantCulture));
			}
			for (int i = 0; i < vo.PriceLimits.Count; i++)
				EFMsg.AppendBodyField(sb, priceLimitsFieldCode, vo.PriceLimits[i].ToString(CultureInfo.InvariantCulture));
			for (int i = 0; i < vo.FinancialLims.Count; i++)
			{
				// Negative financial limits are set to 0 in the order before writing.
				if (vo.FinancialLims[i] < 0) vo.FinancialLims[i] = 0;
				EFMsg.AppendBodyField(sb, FinancialLimFieldCode, vo.FinancialLims[i].ToString(CultureInfo.InvariantCulture));
			}
			foreach (int dia in vo.WorkDays)
				EFMsg.AppendBodyField(sb, workDaysFieldCode, dia.ToString());
			// Side, strategy, the parameter count and both statuses are written unconditionally,
			// so every Convert output contains them.
			EFMsg.AppendBodyField(sb, orderSideFieldCode, ((Int16)vo.OrderSide).ToString());
			if (vo.CrossMethod != CrossMethod.None)
				EFMsg.AppendBodyField(sb, CrossMethodFieldCode, ((Int16)vo.CrossMethod).ToString());
			EFMsg.AppendBodyField(sb, targetStrategyFieldCode, ((Int16)vo.TargetStrategy).ToString());
			// The parameter count is followed by four tokens per parameter: "958", the type
			// number, "960" and the value. This is the slice shape that ParseParameter expects.
			EFMsg.AppendBodyField(sb, numStrategyParametersFieldCode, vo.Parameters.Count.ToString());
			foreach (StrategyParameter parameter in vo.Parameters)
			{
				EFMsg.AppendBodyField(sb, strategyParameterFieldCode, ((Int16)parameter.parameterType).ToString());
				EFMsg.AppendBodyField(sb, strategyParameterValueFieldCode, parameter.parameterValue);
			}
			EFMsg.AppendBodyField(sb, virtualOrderStatusFieldCode, ((Int16)vo.Status).ToString());
			EFMsg.AppendBodyField(sb, virtualOrderOStatusFieldCode, ((Int16)vo.Ostatus).ToString());
			// 0 means absent for both ExecutionOption and OrigHandlInst.
			if (vo.ExecutionOption != 0)
				EFMsg.AppendBodyField(sb, executionOptionFieldCode, ((Int16)vo.ExecutionOption).ToString());
			if (Version.Number >= 59 && vo.OrigHandlInst != 0)
				EFMsg.AppendBodyField(sb, origHandlInstFieldCode, ((Int16)vo.OrigHandlInst).ToString());
			if (vo.ErrorDescription != null)
				EFMsg.AppendBodyField(sb, errorDescriptionFieldCode, vo.ErrorDescription);
			// Event times are converted to UTC and written in the invariant culture's general
			// month/day/year hour:minute:second form. The parser reads them back with the
			// invariant culture.
			if (vo.ErrorDescriptionTime != DateTime.MinValue && Version.Number >= 62)
				EFMsg.AppendBodyField(sb, ErrorDescriptionTimeFieldCode,
					vo.ErrorDescriptionTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture));
			if (vo.AuthText != null && Version.Number >= 62)
				EFMsg.AppendBodyField(sb, AuthTextFieldCode, vo.AuthText);
			if (vo.ParentOrderID != null)
				EFMsg.AppendBodyField(sb, parentOrderIDFieldCode, vo.ParentOrderID);
			// InterfaceMultiplier is written only when it is not exactly 1.
			if (vo.InterfaceMultiplier != 1)
				EFMsg.AppendBodyField(sb, interfaceMultiplierFieldCode, vo.InterfaceMultiplier.ToString(CultureInfo.InvariantCulture));
			if (vo.ChangeDateTime != DateTime.MinValue)
				EFMsg.AppendBodyField(sb, changeTimeFieldCode, vo.ChangeDateTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture));
			if (Version.Number >= 60 && vo.CreateDateTime != DateTime.MinValue)
				EFMsg.AppendBodyField(sb, createTimeFieldCode, vo.CreateDateTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture));
			// SuspendTime is written without ToUniversalTime, matching the parser, which reads it
			// with no DateTimeStyles. EndDayTime uses an explicit invariant month/day/year
			// pattern.
			if (Version.Number >= 76 && vo.SuspendTime != DateTime.MinValue)
				EFMsg.AppendBodyField(sb, SuspendTimeFieldCode, vo.SuspendTime.ToString(CultureInfo.InvariantCulture));
			if (Version.Number >= 84 && vo.EndDayTime != DateTime.MinValue)
				EFMsg.AppendBodyField(sb, EndDayTimeFieldCode, vo.EndDayTime.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
			if (vo.Language != null && Version.Number >= 97)
				EFMsg.AppendBodyField(sb, LanguageFieldCode, vo.Language);

			foreach (double multiplier in vo.InterfaceQtyMultipliers)
				EFMsg.AppendBodyField(sb, InterfaceQtyMultiplierFieldCode, multiplier.ToString(CultureInfo.InvariantCulture));
			if (!String.IsNullOrEmpty(vo.InterfaceInvisibleControls))
				EFMsg.AppendBodyField(sb, InterfaceInvisibleControlsFieldCode, vo.InterfaceInvisibleControls);
			// Rates, the two account lists, the client account and the robot ID are all withheld
			// below Version.Number 57.
			if (Version.Number >= 57)
			{
				for (int i = 0; i < vo.Rates.Count; i++)
				{
					// Negative rates are set to 0 in the order before being written.
					if (vo.Rates[i] < 0) vo.Rates[i] = 0;
					EFMsg.AppendBodyField(sb, RatesFieldCode, vo.Rates[i].ToString(CultureInfo.InvariantCulture));
				}
				for (int i = 0; i < vo.BVSPAccounts.Count; i++)
				{
					// Writing stops at the first null or blank entry. For ["A", " ", "B"], only
					// "A" is sent.
					if (vo.BVSPAccounts[i] == null || vo.BVSPAccounts[i].Trim().Length < 1)
					{
						break;
					}
					EFMsg.AppendBodyField(sb, BVSPAccFieldCode, vo.BVSPAccounts[i].Trim().ToString());
				}
				for (int i = 0; i < vo.BMFAccounts.Count; i++)
				{
					// The second account list stops at its first blank entry in the same way.
					if (vo.BMFAccounts[i] == null || vo.BMFAccounts[i].Trim().Length < 1)
					{
						break;
					}
					EFMsg.AppendBodyField(sb, BMFAccFieldCode, vo.BMFAccounts[i].Trim().ToString());
				}
				if (!String.IsNullOrEmpty(vo.ClientAccount))
					EFMsg.AppendBodyField(sb, clientAccountFieldCode, vo.ClientAccount);
				// RobotID is written trimmed, and only when it has non-blank text.
				if (vo.RobotID != null && vo.RobotID.Trim().Length > 0)
					EFMsg.AppendBodyField(sb, RobotIDFieldCode, vo.RobotID.Trim());
			}
			if (Version.Number >= 71 && vo.EnteringFirm != null)
				EFMsg.AppendBodyField(sb, EnteringFirmFieldCode, vo.EnteringFirm);
			if (Version.Number >= 71 && vo.EnteringFirmName != null)
				EFMsg.AppendBodyField(sb, EnteringFirmNameFieldCode, vo.EnteringFirmName);
			if (Version.Number >= 73 && vo.AccessorCode != null)
				EFMsg.AppendBodyField(sb, AccessorCodeFieldCode, vo.AccessorCode);

			// UserText must contain non-blank text, but it is sent untrimmed.
			if (Version.Number >= 58 && vo.UserText != null && vo.UserText.Trim().Length > 0)
				EFMsg.AppendBodyField(sb, UserTextFieldCode, vo.UserText);

			// IsSimulation is written only when true, with no Version.Number gate.
			if (vo.IsSimulation)
				EFMsg.AppendBodyField(sb, IsSimulationFieldCode, vo.IsSimulation.ToString());                        

			return sb.ToString();
		}

		/// <summary>
		/// Returns true if the field passed as a paramenter is a valid virtual order field.
		/// </summary>
		/// <param name="field">The field to be tested (ex. field = "1" (for Account) will
		/// return true).</param>
		public static bool IsValidField(string field)
		{
			// A plain membership test on the code string. The list is kept separately from the
			// parser's switch and from Convert, so a new field code has to be added here as well.
			switch (field)
			{
				case DeskIDBVSPFieldCode:
				case DeskIDBMFFieldCode:
				case DeskID2BVSPFieldCode:
				case DeskID2BMFFieldCode:
				case AuthIDFieldCode:
				case orderIDFieldCode:
				case clOrdIDFieldCode:
				case origClOrdIDFieldCode:
				case RobotIDFieldCode:
				case virtualOrderIDFieldCode:
				case MaxOrderFrequencyFieldCode:
				case TickSizeDenominatorFieldCode:
				case origVirtualOrderIDFieldCode:
				case traderIDFieldCode:
				case traderRoleFieldCode:
				case onBehalfOfTraderIDFieldCode:
				case ExecutingTraderIDFieldCode:
				case EnteringTraderIDFieldCode:
				case modifyingTraderIDFieldCode:
				case BmfCodeFieldCode:
				case MegaBolsaPortNumberFieldCode:
				case IsBrokerFieldCode:
				case CanEditPushOrdersFieldCode:
				case IsPushMandatoryFieldCode:
				case clientAccountFieldCode:
				case BVSPAccFieldCode:
				case BMFAccFieldCode:
				case numSymbolsInOrderFieldCode:
				case symbolFieldCode:
				case UnderLyingIndicesFieldCode:
				case excludedSymbolFieldCode:
				case FakeSymbolFieldCode:
				case HedgeSymbolFieldCode:
				case MiniSymbolFieldCode:
				case workDaysFieldCode:
				case orderSideFieldCode:
				case orderQtyFieldCode:
				case targetStrategyFieldCode:
				case CrossMethodFieldCode:
				case numStrategyParametersFieldCode:
				case strategyParameterFieldCode:
				// The parameter value code counts as valid here, even though the parser only meets
				// it inside the four-token parameter slice.
				case strategyParameterValueFieldCode:
				case handlingInstFieldCode:
				case virtualOrderStatusFieldCode:
				case virtualOrderOStatusFieldCode:
				case errorDescriptionFieldCode:
				case UseorderQtysFieldCode:
				case orderQtysFieldCode:
				case maxShowsFieldCode:
				case orderSidesFieldCode:
				case LegSidesFieldCode:
				case addersFieldCode:
				case bMultFieldCode:
				case aMultFieldCode:
				case LdivisionTolsFieldCode:
				case lotPrimesFieldCode:
				case useLotPrimesFieldCode:
				case bookDepthsFieldCode:
				case JumpQtysFieldCode:
				case FinancialLimFieldCode:
				case parentOrderIDFieldCode:
				case origHandlInstFieldCode:
				case executionOptionFieldCode:
				case maxVolumeParticipationsFieldCode:
				case MinVolumeParticipationsFieldCode:
				case priceLimitsFieldCode:
				case priceAvgLimitsFieldCode:
				case missLegQtysFieldCode:
				case interfaceMultiplierFieldCode:
				case changeTimeFieldCode:
				case createTimeFieldCode:
				case SuspendTimeFieldCode:
				case EndDayTimeFieldCode:
				case UseTQtysFieldCode:
				case TQtysFieldCode:
				case WeightsFieldCode:
				case DistributeWeightFieldCode:
				case ProclaimExtraOrderFieldCode:
				case KeepExtraOrderFieldCode:
				case KeepProclaimFieldCode:
				case KeepAveragePriceFieldCode:
				case FollowProclaimFieldCode:
				case JumpLimPricesFieldCode:
				case JumpLimQtyTradesFieldCode:
				case AddSameBuySellPsFieldCode:
				case NotCancelProclaimOfferFieldCode:
				case InterfaceQtyMultiplierFieldCode:
				case InterfaceInvisibleControlsFieldCode:
				case RatesFieldCode:
				case BidPQtyFieldCode:
				case AskPQtyFieldCode:
				case PossResendFieldCode:
				case UserTextFieldCode:
				case RequiresAuthorizedUserApprovalFieldCode:
				case RequiresApprovalFieldCode:
				case AuthTextFieldCode:
				case ErrorDescriptionTimeFieldCode:
				case AgressiveproclaimFieldCode:
				case MaintainPriceFieldCode:
				case ProclaimOnlyBestOfferFieldCode:
				case MaxExposureFieldCode:
				case VwapIntervalFieldCode:
				case IntervalAdderFieldCode:
				case SpreadCloseIntervalFieldCode:
				case SpreadStopIntervalFieldCode:
				case LastPriceMaxPercentVarFieldCode:
				case LastPriceMaxIncVarFieldCode:
				case AskBidMaxPercentVarFieldCode:
				case EnteringFirmFieldCode:
				case EnteringFirmNameFieldCode:
				case ParticipateOwnVolumeFieldCode:
				case AccessorCodeFieldCode:
				case protocolVersionFieldCode:
				case IgnoreCumQuantityFieldCode:
				case UsegainZeroFFieldCode:
				case UsePriorityFieldCode:
				case MaxLostPointsFieldCode:
				case PriceStartSniperFieldCode:
				case PartQtdStartBOfferFieldCode:
				case QtdStartSniperFieldCode:
				case OnlyTopOfferFieldCode:
				case SpreadTwapEffectFieldCode:
				case OnlyGoodForAuctionFieldCode:
				case SuspendSpreadCloseFieldCode:
				case OnlyGoodForCloseAuctionFieldCode:
				case OnlyLastTradeForAuctionPriceFieldCode:
				case KeepFirstlim_priceFieldCode:
				case IgnoreTunnelFieldCode:
				case FirstTradeAsLimPriceFieldCode:
				case partialQtysFieldCode:
				case minQtysFieldCode:
				case missLegPartialsFieldCode:
				case UseFractionFieldCode:
				case MaxJumpPercent2FieldCode:
				case LastPricePercentLimitFieldCode:
				case MaxLeftPercentFieldCode:
				case PriceStartReductionFieldCode:
				case PriceSendOrderReductionFieldCode:
				case UserMemoFieldCode:
				case IPClientFieldCode:
				case Cedro10264FieldCode:
				case PushIDFieldCode:
				case PushExpireDateTimeFieldCode:
				case IsSimulationFieldCode:
				case DifferenceTol2FieldCode:
				case RevertDifferenceTolFieldCode:
				case RevertDivisionTolFieldCode:
				case RevertDivisionTolOnLossFieldCode:
				case RevertDifferenceTolOnLossFieldCode:
				case RevertDivisionTolOnStopFieldCode:
				case RevertDifferenceTolOnStopFieldCode:
				case FinGainFieldCode:
				case FinIncGainFieldCode:
				case FinPercentAdderFieldCode:
				case ResetQtdStartSniperFieldCode:
				case RandomPercentFieldCode:
				case ByPassXPFieldCode:
				case AutoSetPriceLimitFieldCode:
				case ForceByPassXPFieldCode:
				case OnPriceBreakFieldCode:
				case AllowEmptyAccountsFieldCode:
				case LanguageFieldCode:
				case MaxTimeSpanFieldCode:
				case InvestorIdFieldCode:
				case GainDifferenceTolFieldCode:
				case GainDivisionTolFieldCode:
				case SpreadCloseIncrementFieldCode:
				case SigmaTol2FieldCode:
				case QuoteIDFieldCode:
				case ShowPrivateSideFieldCode:
				case ShowPrivatePriceFieldCode:
				case ShowPrivateQuantityFieldCode:
				case QuoteDurationFieldCode:
					// Every listed code falls through to true. Any other string, including null,
					// returns false.
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns a string representing this object the way it was originally generated from.
		/// </summary>
		/// <returns>A string that represents this object.</returns>
		public override string ToString()
		{
			// Rebuilds the text from the current order instead of returning the stored tokens, so
			// edits to the order show up. The clamping that Convert performs is applied to the
			// order as a side effect.
			return EFVirtualOrderMsg.Convert(this.VirtualOrder);
		}

		/// <summary>Deep-copies an EFVirtualOrderMsg.</summary>
		public override Object Clone()
		{
			// Uses the private constructor so that msgType is set, copies the base message fields,
			// and then gives the clone a separate VirtualOrder built by the copy constructor
			// instead of sharing vo.
			EFVirtualOrderMsg clone = new EFVirtualOrderMsg();
			clone.CopyMsgFieldsFrom(this);
			clone.vo = new VirtualOrder(vo);
			return clone;
		}

		/// <summary>Overrides Object.GetHashCode()</summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>Contructs a string description of the base and derived classes
		/// with the base class first and then additional derived fields.</summary>
		public override string BuildHumanReadableString()
		{
			StringBuilder sb = new StringBuilder();
			// The base description comes first, followed by a type marker and the order's own
			// ToString text.
			sb.Append(base.BuildHumanReadableString());
			sb.Append(" Details: ");
			sb.Append(" msgType=EFVirtualOrderMsg");
			sb.Append(vo.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Reads one parameter from the four-token slice that the parser passes in: "958" followed
		/// by the type number, then "960" followed by the value. Tokens are consumed in pairs, as
		/// in the main loop. Any other code in the slice throws InvalidEFMsgException, which the
		/// parser's field handler wraps. For ["958","1","958","2"] the type ends up as 2 and the
		/// value is left unset.
		/// </summary>
		private StrategyParameter ParseParameter(List<string> splittedParameter)
		{
			StrategyParameter parameter = new StrategyParameter();
			for (int fieldCounter = 0; fieldCounter < splittedParameter.Count; fieldCounter++)
			{
				switch (splittedParameter[fieldCounter])
				{
					case strategyParameterFieldCode:
						// short.Parse uses the current culture, and the result is cast to the enum
						// without a range check.
						parameter.parameterType = (StrategyParameterType)short.Parse(splittedParameter[++fieldCounter]);
						break;
					case strategyParameterValueFieldCode:
						parameter.parameterValue = splittedParameter[++fieldCounter];
						break;
					default:
						throw new InvalidEFMsgException();
				}
			}
			return parameter;
		}

		/// <summary>Compares the VirtualOrder objects in this and another EFMsg object.</summary>
		/// <param name="obj">The object to compare against</param>
		/// <returns>True if the objects are equal, false otherwise.</returns>
		public override bool Equals(Object obj)
		{
			// Anything that is not an EFVirtualOrderMsg, including null, is unequal. Otherwise the
			// result is whatever VirtualOrder.Equals decides, so base message fields such as
			// OnBehalfOf are not compared.
			EFVirtualOrderMsg anotherVo = obj as EFVirtualOrderMsg;
			if (anotherVo == null)
				return false;
			else
				return this.VirtualOrder.Equals(anotherVo.VirtualOrder);
		}
	}
}
