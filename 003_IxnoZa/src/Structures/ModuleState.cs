/*
 * Declares the enumerations and two callback delegate shapes that the program shares for orders,
 * strategies, market data, sessions and server notifications; nothing here runs. A member without
 * an explicit value takes the previous member's value plus one, so inserting or moving such a
 * member renumbers every member after it up to the next explicit value. Many enums add alias
 * members that reuse an earlier value, so one number can carry several names. Each enum's
 * underlying type caps its range; a byte enum cannot hold a value above 255.
 */
using System;

namespace IxnoZa.Structures {

	/// <summary>
	/// Proclaim, Take and TwoPercentOverLastTrade take 1, 2 and 3 by position, and the pinned
	/// CurSide = 4 continues that run, so 0 to 9 each have exactly one member.
	/// </summary>
	public enum AutoPriceLimit : int {
		None = 0,
		Proclaim,
		Take,
		TwoPercentOverLastTrade,
		// Names 020 (LorraLin.Interface.Core) uses.
		CurSide = 4,
		LastTrade = 5,
		OtherSide = 6,
		AGGRESSIVE = 7,
		FRONTEND = 8,
		FRONTEND_MINUS_BACKEND = 9,
	}

	/// <summary>
	/// Handlers get the stock as object and must cast it themselves, so a wrong cast fails only at
	/// run time with InvalidCastException. Invoking a null delegate throws NullReferenceException,
	/// and when several handlers are attached they run in subscription order and an exception in
	/// one stops the rest.
	/// </summary>
	public delegate void CallStrategies(string symbol, DateTime bookUpdateDateTime, DateTime fastSendingTime, object stock);

	/// <summary>
	/// Same untyped stock argument as CallStrategies, without the two timestamps.
	/// </summary>
	public delegate void CallTransferBook(string symbol, object stock);

	/// <summary>
	/// Markets avalaible in Profit.
	/// </summary>
	public enum Commodity : short {
		/// <summary>
		/// UNKNOWN is 0 and therefore the value of any Commodity field never assigned; it is a
		/// different value from None, which is 35.
		/// </summary>
		UNKNOWN,
		BGI,
		CNI,
		CCM,
		ICF,
		SOJ,
		DOL,
		DLA,
		D11,
		D12,
		D13,
		D14,
		INE,
		VTC,
		VF1,
		VF2,
		VF3,
		VF4,
		VID,
		VOE,
		VCA,
		IDI,
		OZ1,
		BOZ,
		IR1,
		DI1,
		FRC,
		OC1,
		/// <summary>
		/// DAP is 28 by position (UNKNOWN 0, BGI 1, up to DAP 28), so the pinned BmfIndex = 29
		/// follows without a gap or clash.
		/// </summary>
		DAP,
		// Names 020 (LorraLin.Interface.Core) uses.
		BmfIndex = 29,
		Brazil = 30,
		/// <summary>
		/// Dol shares 6 with DOL; Enum.Parse accepts either name, but ToString on 6 may return
		/// either one, so code should compare values, not names.
		/// </summary>
		Dol = DOL,
		Energy = 31,
		Future = 32,
		Ibr = 33,
		Index = 34,
		None = 35,
		CC_BoiGordo = 36,
		DRX = 37,
	};


	/// <summary>
	/// Byte-backed; Buyer, Seller and SameQts take 0, 1 and 2, and 10 and 13 have no member.
	/// </summary>
	public enum CrossMethod : byte {
		Buyer = 0,
		Seller,
		SameQts,
		None = 9,
		// Names 020 (LorraLin.Interface.Core) uses.
		Aggressive = None, // "Agressão livre": no side bound, as a new order's None
		BMFvsBolsa = 11,
		BolsaVsBmf = 12,
		BothFinish = SameQts, // "Ambos em qtd iguais"
		/// <summary>
		/// EqualQuantities is its own value, 14, not an alias of SameQts, so a test for SameQts or
		/// BothFinish does not match it.
		/// </summary>
		EqualQuantities = 14,
		Free = 15,
		Passive = Buyer, // "Comprador"
	}

	/// <summary>
	/// Every value is explicit, so reordering members leaves their numbers unchanged; 9 to 98 have
	/// no member.
	/// </summary>
	public enum CxlRejReason : short {
		TooLate = 0,
		UnknownOrder = 1,
		BrokerOption = 2,
		AlreadyPending = 3,
		Unknown = 4,

		OrigOrdModTimeDidNotMatchLastTransactTime = 5,
		DuplicateClOrdId = 6,
		NotAppliedOrderCancelReplace = 7,
		NotAppliedOrderCancelRequest = 8,

		Other = 99
	}


	/// <summary>
	/// State of a connection.
	/// </summary>
	public enum ConnectionState : short {
		/// <summary>
		/// None is 0 and the default; Connecting to Error follow as 1 to 4 by position.
		/// </summary>
		None,
		Connecting,
		Connected,
		Disconnected,
		Error
	}

	/// <summary>
	/// All values are explicit; CommonStock to VARIANCEOPTION run 201 to 216 after MLEG's 200, and
	/// Unknown (0), NotDefined (203) and NONE (211) are three distinct values.
	/// </summary>
	public enum EFSecuritySubType : short {
		Unknown = 0,
		Dollar = 4,
		Gold = 10,
		Index = 20,
		Interestrate = 30,
		FXrate = 40,
		Foreigndebt = 50,
		Agricultural = 60,
		Energy = 70,
		Indicator = 80,
		Strategy = 90,
		AdjOption = 100,
		MiniContract = 110,
		Carbone = 190,
		MLEG = 200,
		// Names 020 (LorraLin.Interface.Core) uses.
		CommonStock = 201,
		EquityIndex = 202,
		NotDefined = 203,
		EQUITIESODD = 204,
		EQUITYOPTION = 205,
		FORWARD = 206,
		FUTURE_ROLLING_SPREAD = 207,
		INDEXOPTION = 208,
		INTERSECTORSPREAD = 209,
		MIXEDSPREAD = 210,
		NONE = 211,
		SIMPLE = 212,
		SPOT = 213,
		VANILLA = 214,
		VARIANCEFUTURE = 215,
		VARIANCEOPTION = 216,
	} // enum EFSecuritySubType

	/// <summary>
	/// LackOfHeartBeats is 0, so an ErrorCodes field never set reads as LackOfHeartBeats, not
	/// NoError (999); the members after it number upward by position until the first explicit
	/// value.
	/// </summary>
	public enum ErrorCodes : short {
		LackOfHeartBeats = 0,
		WrongPassword,
		InvalidOrderRequest,
		InvalidSymbolInfo,
		InvalidMsgType,
		InvalidTraderID,
		NoParamsChangeInReplace,
		OrderIsOver,
		InvalidServerState,
		ExceededNrCanceled,
		MaxVol_rest,
		IgnoreCumQuantity,
		LostPoints,
		CorrectPrice,
		Aheadprice,
		OnlyTopOffer,
		OnlyTopOffer2,
		GainAchieved,
		LPriceAchieved,
		priceUnderzero,
		Ahead,
		InvalidOfferAlteration,
		MinorError,
		WaitingFSTime,
		BeyondRefPrice,
		AfterEndTime,
		aboveTunnel,
		belowTunnel,
		inputAboveTunnel,
		inputBelowTunnel,
		OutsideProportionsQtys,
		MinVol_rest,
		HedgeIslate,
		LostAchieved,
		LimPriceCeiling,
		LimPriceFloor,
		NoMaxFloorInAuction,
		NULLLdivisionTols,
		NObuyprice,
		NOsellprice = 38,


		/// <summary>
		/// From here on every value is explicit, so inserting a member above does not move these
		/// numbers.
		/// </summary>
		MaxShortVol = 39,
		MaxDConfAccumQty = 40,

		SBESessionOverThrottleRate = 41,
		AllSBESessionOverThrottleRate = 42,

		/// <summary>
		/// 43 to 87 have no member; the remaining codes jump to 88 to 91, then 100, 999 and 1001
		/// upward.
		/// </summary>
		NotEnoughVolume = 88,
		OverMaxFIXMsg = 89,
		MinQtyError = 90,
		isTooAgressive = 91,
		Other = 100,
		NoError = 999,
		EmptyBook = 1001,
		// Names 020 (LorraLin.Interface.Core) uses.
		BMFBovespaOrderRejected = 1002,
		NotEnoughSecurityMarketData = 1003,
		OphirOrderRejected = 1004,
		Unknown = 1005,
		WaitingForStartTime = 1006,
	} // enum ErrorCodes

	/// <summary>
	/// Enum of avalilable exchanges in Profit.
	/// </summary>
	public enum Exchange : short {
		/// <summary>
		/// Though listed first, Unknown is 100; Bovespa is 0, so default(Exchange) and any unset
		/// Exchange field read as Bovespa, and BMF and NYSE take 1 and 2 by position.
		/// </summary>
		Unknown = 100,
		Bovespa = 0,
		BMF,
		NYSE,
		// Names 020 (LorraLin.Interface.Core) uses.
		Bmf = BMF,
		Brazil = 3,
		MDFeed = 4,
		/// <summary>
		/// Undefined and EF_UNDEF share 100 with Unknown; ToString on a shared value may return any
		/// of its names, so names are not a reliable key for these values.
		/// </summary>
		Undefined = Unknown,
		BM_and_F = BMF,
		BOV = Bovespa,
		BOVESPA = Bovespa,
		BVSP = Bovespa,
		EF_UNDEF = Unknown,
		TST = 5,
		XBMF = BMF,
		XBSP = Bovespa,
	}

	/// <summary>
	/// None is -1, so an unset field is 0, OnMarket, not None; OnLimit to TopAsk take 1 to 4 by
	/// position, and Bid, Ask and LastTrade alias 3, 4 and 2.
	/// </summary>
	public enum ExecutionOption : short {
		None = -1,
		OnMarket = 0,
		OnLimit,
		LastPrice,
		TopBid,
		TopAsk,
		OnLimitKeepTopPrice = 11,
		// Names 020 (LorraLin.Interface.Core) uses.
		Ask = TopAsk,
		Bid = TopBid,
		Index = LastPrice, // the symbol indexer's default: its one option before protocol 61
		LastTrade = LastPrice,
		/// <summary>
		/// 12 has no member; OnLimitKeepTopPrice stays pinned at 11.
		/// </summary>
		OppositeSide = 13,
		SameSide = 14,
	}

	/// <summary>
	/// None is 0 and the default; European is 1 and American 2, which Europeu and Americano alias.
	/// </summary>
	public enum ExerciseStyle : int {
		None = 0,
		European,
		American,
		// Names 020 (LorraLin.Interface.Core) uses.
		Americano = American,
		Europeu = European,
	}

	/// <summary>
	/// FIX40 to FIX44 number 0 to 4, so FIX40 is also the default; None is 99, not 0.
	/// </summary>
	public enum FIXversion : int {
		FIX40 = 0,
		FIX41,
		FIX42,
		FIX43,
		FIX44,
		None = 99
	}

	/// <summary>
	/// Byte-backed, so a value above 255 does not compile. 2 has no member; Unknown is 0 and None,
	/// NOT_SET, UNKNOWN and Null all alias it, so an unset field equals every one of those names.
	/// </summary>
	public enum HandlInst : byte {
		Unknown = 0,
		DMA = 1,
		BI = 3,
		Algo = 4,
		Authorizer = 5,
		// Names 020 (LorraLin.Interface.Core) uses.
		Algorithmic = Algo,
		AutoMustReceiveBiCheck = 6,
		AutomatedExecutionNoIntervention = 7,
		Bi = BI,
		BiRobot = 8,
		BrokerIntervened = 9,
		ByRalvelia = 10,
		DSAMode = 11,
		Equation = 12,
		ExpirationChange = 13,
		Manual = 14,
		ManualCountOption = 15,
		Nav = 16,
		None = Unknown,
		Private = 17,
		Public = 18,
		Robot = 19,
		BI_Automated = 20,
		DSA = 21,
		NOT_SET = Unknown,
		UNKNOWN = Unknown,
		Null = Unknown,
		/// <summary>
		/// Shares 14 with Manual, so a switch cannot list both names as separate case labels; the
		/// compiler rejects duplicate case values.
		/// </summary>
		ManualOrderBestExecution = Manual,
		Group = 22,
		NoAutofill = 23,
	}

	/// <summary>
	/// Unsupported is 0 and the default; None and NONE are 28, a separate value, so a test for None
	/// does not match an unset field.
	/// </summary>
	public enum MarketSegmentEF : short {
		Unsupported = 0,
		Cash = 1,
		Options = 2,
		Fractional = 3,
		Forward = 4,
		Future = 5,
		FOptions = 6,
		Index = 7,
		ETF = 8,
		ETFIndex = 9,
		DarkPool = 10,
		RFQ = 11,
		MidPoint = 12,
		Multileg = 13,
		// Names 020 (LorraLin.Interface.Core) uses.
		Balcao = 14,
		BmfExercisableWarrants = 15,
		BmfForwardSales = 16,
		BmfFutureOption = 17,
		BmfSecurityFuture = 18,
		BvmfEquity = 19,
		BvmfStockOption = 20,
		ContinuousCash = 21,
		Fracionario = Fractional,
		FractionalFutures = 22,
		Fractionary = Fractional,
		FutureOption = FOptions,
		FutureOptions = FOptions,
		/// <summary>
		/// Futures, Futuro, IndexFuture, Bovespa_Futures, FUTURE and FUTURES all resolve to Future,
		/// 5.
		/// </summary>
		Futures = Future,
		FuturesOrFinancial = 23,
		Futuro = Future,
		IndexFuture = Future,
		/// <summary>
		/// 24 has no member, nor do 30 to 32 before Warrant (33).
		/// </summary>
		MoneyMarket = 25,
		MoneyMarket28200 = 26,
		MoneyMarketForex = 27,
		None = 28,
		OfferedLot = 29,
		Opcoes = Options,
		OpcoesFut = FOptions,
		Option = Options,
		Spot = Cash,
		StockOption = Options,
		StockSpot = Cash,
		Vista = Cash,
		Warrant = 33,
		BMF_F = 34,
		BMF_F_OPT = 35,
		BMF_IND = 36,
		BVSP = 37,
		BVSP_F = 38,
		BVSP_OPT = 39,
		Bovespa_FOptions = FOptions,
		Bovespa_Fractional = Fractional,
		Bovespa_Futures = Future,
		/// <summary>
		/// Bovespa_IndexFutures is its own value, 40, not an alias of IndexFuture (5).
		/// </summary>
		Bovespa_IndexFutures = 40,
		Bovespa_Options = Options,
		Bovespa_Stock = 41,
		D = 42,
		EQUITIES = 43,
		EQUITY = 44,
		EQUITY_F = 45,
		F = 46,
		FOPTION = FOptions,
		FOREX = 47,
		FUTURE = Future,
		FUTURES = Future,
		INDEX = Index,
		MULTILEGS = Multileg,
		NONE = None,
		OPTION = Options,
		OPTIONS = Options,
		Fundos = 48,
	}


	/// <summary>
	/// Byte-backed; Unknown is 0 and the default, Ok to Warning take 1 to 5 by position, OK aliases
	/// Ok (1), and Recovering (8) and Recovery (9) are different values.
	/// </summary>
	public enum ModuleState : byte {
		Unknown = 0,
		Ok,
		Error,
		Updating,
		NotUsed,
		Warning,
		// Names 020 (LorraLin.Interface.Core) uses.
		Connecting = 6,
		Disabled = 7,
		Recovering = 8,
		Recovery = 9,
		ModState_Base_Opening = 10,
		OK = Ok,
	}

	/// <summary>
	/// Server notification codes.
	/// </summary>
	// ATENÇÃO: Alterou precisa informar o EFTeam novamente
	public enum NotifyCodes : short {
		/// <summary>
		/// NoCode is 0 and the default. Explicit values are mixed in among positional ones: each
		/// number from 0 to 59 is used once by a non-alias member, and only the Warning_ names
		/// share values. A positional member takes the line above plus one, so moving a line
		/// renumbers it.
		/// </summary>
		NoCode = 0,
		VirtualOrders_UpToDate,
		SystemStatus_UpToDate,
		Symbols_UpToDate,
		ClosePrices_UpToDate,
		VirtualOrders_HistorySent,
		/// <summary>
		/// Pinned to 33, so the next line restarts from its explicit 6; the positional run NoCode
		/// to VirtualOrders_HistorySent covers 0 to 5.
		/// </summary>
		RobotSentOrders_UpToDate = 33,
		ResendLogonData = 6,
		/// <summary>
		/// Takes 7, and the next member 8, counting on from ResendLogonData = 6.
		/// </summary>
		FullExecutedRealExecReportHistorySent,
		FullExecutedRealExecReportHistoryMissing,
		ConnectedUserList = 10,
		PlaceForUserList = 47,
		/// <summary>
		/// RobotIdUnavailable to UserLicense_MonthStrategyCounts take 12 to 20 by position.
		/// </summary>
		RobotIdAvailable = 11,
		RobotIdUnavailable,
		Orders_UpToDate,
		InfoToSupervisors,
		YearlyHolidays,
		Holidays,
		UserLicense_UserDetails,
		UserLicense_PackageId,
		UserLicense_Packages,
		UserLicense_MonthStrategyCounts,
		/// <summary>
		/// With 22 here and 21 on the next line, ProtoBufMdServerAddress is pinned to 23, and
		/// TradingParties to MdIsKey take 24 to 28.
		/// </summary>
		UserLicense_UpgradeRequestedByUser = 22,
		NoResultForMdReqId = 21,
		ProtoBufMdServerAddress = 23,
		TradingParties,
		IssuerList,
		LogonChallenge,
		MdIsAddress,
		MdIsKey,
		/// <summary>
		/// RequestHeartbeatInterval and RobotTimeDif follow as 31 and 32; 29 belongs to
		/// IssuerListLoadingFromDb further down.
		/// </summary>
		BiDropcopyEnabled = 30,
		RequestHeartbeatInterval,
		RobotTimeDif,
		ClientName = 44,
		/// <summary>
		/// EMailPasswordReset and ClientPushAvailable take 35 and 36; ClientName above holds 44.
		/// </summary>
		AutoUpdateAddress = 34,
		EMailPasswordReset,
		ClientPushAvailable,
		/// <summary>
		/// Logout fills 9, the number after FullExecutedRealExecReportHistoryMissing (8).
		/// </summary>
		Logout = 9,
		/// <summary>
		/// SymbolRequest follows as 38.
		/// </summary>
		Disconnected = 37,
		SymbolRequest,
		IssuerListLoadingFromDb = 29,
		AccountsLoadingFromDb = 39,
		AccountList = 43,
		/// <summary>
		/// WelcomeMessage and TestRandomBytes take 41 and 42.
		/// </summary>
		MinorErrorCodes = 40,
		WelcomeMessage,
		TestRandomBytes,
		StructuredTextMessage = 45,
		RiskApiEnabled = 46,
		ChartToken = 48,
		////////////ATENÇÃO: Alterou precisa informar o EFTeam novamente
		// Names 020 (LorraLin.Interface.Core) uses.
		MdRequests = 49,
		NoRealOrders = 50,
		NoRegister = 51,
		NoResultsForMassStatusRequest = 52,
		NoStrategies = 53,
		NoVirtualOrders = 54,
		TemplateDefinitions = 55,
		Info_EFProcNotConnected = 56,
		Info_Orders_UpToDate = 57,
		LOGON = 58,
		Trading_ClientConnected = 59,
		/// <summary>
		/// These four reuse 17, 19, 18 and 20 from the UserLicense_ members, so a received 17 may
		/// print as either name.
		/// </summary>
		Warning_LicensingOrange = UserLicense_UserDetails,
		Warning_LicensingPackageTypes = UserLicense_Packages,
		Warning_LicensingSelected = UserLicense_PackageId,
		Warning_LicensingSubscribedUsage = UserLicense_MonthStrategyCounts,
	}

	/// <summary>
	/// Reason of a order.
	/// </summary>
	public enum OrderReason : short {
		/// <summary>
		/// Proclaim to FinishMini take 1 to 11 by position and the pinned AuctionSell = 12
		/// continues the run, so reordering the positional members changes their numbers.
		/// </summary>
		None = 0,
		Proclaim,
		Goodprice,
		Missleg,
		Late,
		OnReserved,
		OnTime,
		StartSniper,
		StartBestOffer,
		Reduction,
		StopLoss,
		FinishMini,
		// Names 020 (LorraLin.Interface.Core) uses.
		AuctionSell = 12,
		BestOfferForLive = 13,
		ExecutionLate = 14,
		GoodPriceFOK = 15,
		Leg1Failed = 16,
		LimitPriceToAggressive = 17,
		SniperStartPoint = 18,
		Unsolicited = 19,
		User = 20,
		ECO = 21,
	}

	/// <summary>
	/// Order side.
	/// </summary>
	public enum OrderSide : short {
		/// <summary>
		/// None is 0 and the default; NoSide, NotSet, OSNone, NONE, OS_None and NotInformed all
		/// alias it. NULL and Null are 14, apart from None, and Undefined (10), Unknown (12) and
		/// Unspecified (13) are three more separate values.
		/// </summary>
		None = 0,
		Buy,
		Sell,
		// Names 020 (LorraLin.Interface.Core) uses.
		Both = 3,
		Entry = 4,
		Exit = 5,
		Invalid = 6,
		NoSide = None,
		NotSet = None,
		OSNone = None,
		OSbuy = Buy,
		OSsell = Sell,
		Purchase = Buy,
		SellShort = 7,
		SideSpread = 8,
		Trade = 9,
		Undefined = 10,
		Undisclosed = 11,
		Unknown = 12,
		Unspecified = 13,
		BUY = Buy,
		NONE = None,
		NULL = 14,
		SELL = Sell,
		UNDEFINED = Undefined,
		OS_None = None,
		OS_Buy = Buy,
		OS_Sell = Sell,
		/// <summary>
		/// Bid and Ask alias Buy (1) and Sell (2); Enum.Parse on "Bid" yields 1, but ToString on 1
		/// may return Bid, Buy or any other of its names.
		/// </summary>
		Bid = Buy,
		Ask = Sell,
		NotInformed = None,
		Null = NULL,
	}

	/// <summary>
	/// Type of a order.
	/// </summary>
	public enum OrderType : short {
		/// <summary>
		/// No member has 0, so default(OrderType) has no name: Enum.IsDefined returns false for it
		/// and ToString gives "0".
		/// </summary>
		MARKET = 1,
		LIMIT = 2,
		StopLoss = 3,
		StopLimit = 4,
		NOCHANGE = 9,
		MARKET_WITH_LEFTOVER_AS_LIMIT = 909,
		PEGGED = 910
	}

	public enum PricePurpose : short {
		/// <summary>
		/// MaxPrice to IgnorePrice take 31 to 35 by position; 0, the default, has no name.
		/// </summary>
		FirstPrice = 30,
		MaxPrice,
		MinPrice,
		LastPrice,
		ClosePrice,
		IgnorePrice
	}

	public enum PriceType : short {
		Normal = 0,
		BestPrice = 1,
		OpeningPrice = 2,
		MarketPrice = 3,
		CancelPrice = 4

	}

	/// <summary>
	/// Enum of the types of field received in a Push.
	/// </summary>
	public enum PushField : int {
		WebRequestData = 0,
		WebRequestPage = 1
	}

	public enum PutOrCall : short {
		/// <summary>
		/// Put is 0, so an unset PutOrCall field reads as Put.
		/// </summary>
		Put = 0,
		Call = 1,
		// Names 020 (LorraLin.Interface.Core) uses.
		kPut = Put,
		CALL = Call,
	}

	public enum PxBandType : byte {
		/// <summary>
		/// Byte-backed; members take 0 to 4 by position, so OscillationTunnel is also the default.
		/// </summary>
		OscillationTunnel = 0,
		HardLimits, // max and min
		AuctionLimits,
		RejectionBand, //range
		StaticLimits
	}

	public enum PxLimitType : byte {
		PriceUnit = 0,
		Ticks, //notches
		Percentage,
		/// <summary>
		/// 3 to 8 have no member; PriceUnit, 0, is the default.
		/// </summary>
		Error = 9
	}

	/// <summary>
	/// Values 1 to 11 line up by number with SITradingPhase's 1 to 11, so casting
	/// SITradingPhase.Impeded (9) here gives Impeded (9); NoChange (0) has no counterpart there.
	/// </summary>
	public enum QuotationGroupStatusTypes : short {
		NoChange = 0,
		NightProcessing = 1,
		Preparatory = 2,
		PromoterIntervention = 3,
		EndDayConsultation = 4,
		Opening = 5,
		PreOpeningOrClosing = 6,
		AfterMarketTrading = 7,
		Open = 8,
		Impeded = 9,
		MarketControlIntervention = 10,
		Interrupted = 11,
		/// <summary>
		/// Trading is 9999, separate from Open (8); the names added below start at 10000, and
		/// MarketControllerIntervention aliases 10.
		/// </summary>
		Trading = 9999,
		// Names 020 (LorraLin.Interface.Core) uses.
		AfterMarketClosedStart = 10000,
		ClosingPriceConsult = 10001,
		EndOfDay = 10002,
		Intervention = 10003,
		MarketControllerIntervention = MarketControlIntervention,
		MarketOpened = 10004,
		Normal = 10005,
		OpeningPriceConsult = 10006,
		PrMarketOpening = 10007,
		PreOpening = 10008,
		Preparing = 10009,
		RequestOpen = 10010,
		Suspended = 10011,
		SymbolTradingClosed = 10012,
		TradingAuction = 10013,
		TradingHalt = 10014,
		TradingSessionSuspention = 10015,
		Unenabled = 10016,
		Unknown = 10017,
	}

	/// <summary>
	/// Status of a order.
	/// </summary>
	public enum RealOrderStatus : short {
		/// <summary>
		/// NewOrder is 0 and the default, so a status never set reads as NewOrder; New, NEW and
		/// STATUS_NEW alias it, and PartiallyFilled to Suspended take 1 to 9 by position.
		/// </summary>
		NewOrder = 0,
		PartiallyFilled,
		Filled,
		DoneForDay,
		Canceled,
		Replaced,
		PendingCancel,
		Stopped,
		Rejected,
		Suspended,
		Created = 99,
		/// <summary>
		/// Calculated to PartiallyCanceled take 102 to 108 by position, so a member inserted here
		/// shifts all of them.
		/// </summary>
		PendingNew = 101,
		Calculated,
		Expired,
		AcceptedForBidding,
		PendingReplace,
		CancelRequestReject,
		CancelReplaceRequestReject,
		PartiallyCanceled,
		PreviousFinalState = 209,
		OMSLOSTOFFER = 998,
		Unknown = 999,
		// Names 020 (LorraLin.Interface.Core) uses.
		BOSentToTrader = 1000,
		CancelRequestRejected = CancelRequestReject,
		Cancelled = Canceled,
		Complete = Filled,
		/// <summary>
		/// 1001 and 1002 have no member.
		/// </summary>
		Creating = 1003,
		Dead = 1004,
		MessageQueuedRoRep = 1005,
		MessageQueuedRoSend = 1006,
		New = NewOrder,
		NotInFeeding = 1007,
		/// <summary>
		/// Open and its alias OPEN are 1008, separate from NewOrder (0) and Pending (1009).
		/// </summary>
		Open = 1008,
		PartFilled = PartiallyFilled,
		Partial = PartiallyFilled,
		Pending = 1009,
		QueueNotSent = 1010,
		Queued = 1011,
		Reject = Rejected,
		RejectReceived = 1012,
		StrategyCanceled = 1013,
		WaitAllocationConfirmation = 1014,
		CANCELED = Canceled,
		CANCELED_P = 1015,
		CONFIRMED = 1016,
		DELETED = 1017,
		DONE = 1018,
		EXEC_PENDING = 1019,
		EXPIRED = Expired,
		FAILED = 1020,
		HIDDEN = 1021,
		NEW = NewOrder,
		/// <summary>
		/// NONE is 1022, not 0, so it never equals an unset status.
		/// </summary>
		NONE = 1022,
		OPEN = Open,
		PARTIAL_DONE = PartiallyFilled,
		REJECTED = Rejected,
		SHORT = 1023,
		STATUS_NEW = NewOrder,
	} // enum RealOrderStatus

	/// <summary>
	/// Starts at 1, so the default 0 has no name.
	/// </summary>
	public enum RejResponse : short {
		CancelRequest = 1,
		CancelReplaceRequest = 2
	}

	/// <summary>
	/// Reject reasons.
	/// </summary>
	public enum RejectionReason : int {
		/// <summary>
		/// BrokerOpt is 0 and the default; the others take 1 to 15 by position up to
		/// UnknownAccounts, and Unknown here is 5.
		/// </summary>
		BrokerOpt = 0,
		UnknownSym,
		ExchClosed,
		ExceedsLim,
		TooLate,
		Unknown,
		Duplicate,
		DuplicateVerbal,
		Stale,
		TradeAlongReq,
		InvInvID,
		UnsuppOrderChar,
		Surveillence,
		IncorrectQuantity,
		IncorrectAllocatedQuantity,
		UnknownAccounts,
		Other = 99
	}

	/// <summary>
	/// Message request types.
	/// </summary>
	public enum RequestTypeCodes : short {
		/// <summary>
		/// Cancel is 0, so an unset RequestTypeCodes field reads as Cancel; RequestTypes.Cancel is
		/// 3, so a cast between the two enums does not keep the name.
		/// </summary>
		Cancel = 0,
		Subscribe,
		// Names 020 (LorraLin.Interface.Core) uses.
		REQUEST_START = 2,
	}

	/// <summary>
	/// Available types of subscription.
	/// </summary>
	public enum RequestTypes : short {
		/// <summary>
		/// Request is 0 and the default; JustLast, FromLast and Cancel take 1, 2 and 3 by position.
		/// </summary>
		Request = 0,
		JustLast,
		FromLast,
		Cancel,
		// Names 020 (LorraLin.Interface.Core) uses.
		CONTINUOUS = 4,
		ONE_TIME = 5,
		REQUEST_PAUSE = 6,
	}

	/// <summary>
	/// Starts at 1, as do SIIndexType, SIMarketSegment, SIOfferCancellationType,
	/// SIOfferMsgActionType, SIStockType and SITradingPhase; in each the default 0 has no name.
	/// </summary>
	public enum SIBeginningOrEndOfRetransmission : int {
		Beginning = 1,
		End = 2
	}

	public enum SIIndexCalculationFrequency : int {
		Continuous = 0,
		Discontinuous
	}

	public enum SIIndexType : int {
		FirstIndexAnnounced = 1,
		Index = 2,
		ReferenceIndex = 5,
		AverageIndex = 6,
		SettlementIndex = 7,
		Ignore = 8
	}

	public enum SIMarketSegment : short {
		Cash = 1,
		Forward = 2,
		Fractional = 3,
		Options = 4,
		Auction = 5,
		NotQuotedAuction = 6,
		Reserved = 7,
		ForwardInPoints = 8,
		OptionExercise = 9,
		Indexes = 90
	}

	public enum SIOfferCancellationType : int {
		Exact = 1,
		Similar,
		Stock
	}

	public enum SIOfferMsgActionType : int {
		Creation = 1,
		Change,
		Retransmission
	}

	/// <summary>
	/// NoChange is 0 and the default; Suspended to Other take 1 to 9 by position, then explicit
	/// values jump to 10, 11, 99, 999, 9991 and 9999 before the added names at 10000 to 10022. Open
	/// and OnAuction alias Opened (6) and Auction (4).
	/// </summary>
	public enum SISecurityStatus : short {
		NoChange = 0,
		Suspended,
		Frozen,
		Forbidden,
		Auction,
		AuctionProrrogated,
		Opened,
		OpeningTime,
		OpeningTimeRevised,
		Other,
		ContinuousTrading = 10,
		ClosedOrDoesntExist = 11,
		Inhibited = 99,
		GroupClosed = 999,
		UMDFChDisconnected = 9991,
		PhaseClosed = 9999,
		// Names 020 (LorraLin.Interface.Core) uses.
		ClosedReferenceGroup = 10000,
		EntryForDataPosting = 10001,
		IndirectReferenceGroupEntryForDataPosting = 10002,
		InstrumentOpening = 10003,
		NonTrading = 10004,
		NotFound = 10005,
		OnAuction = Auction,
		Open = Opened,
		OpenHalted = 10006,
		OpenOrderAcceptance = 10007,
		OpenOrderAcceptanceEnded = 10008,
		OpenPriceAuction = 10009,
		OpenPriceScheduled = 10010,
		PreOpening = 10011,
		RequestOpen = 10012,
		Reserved = 10013,
		ReviewOfTheInstrumentOpening = 10014,
		SuspendedReferenceSecurity = 10015,
		TradingAvailability = 10016,
		UmdfDisconnected = UMDFChDisconnected,
		Unavailable = 10017,
		Undefined = 10018,
		Unknown = 10019,
		Open_FRANCO = 10020,
		PreOpen_Ongoing = 10021,
		PreOpen_Start = 10022,
	}

	public enum SISecurityTradingEvent : short {
		NoChange = 0,
		Change_Trading_Session = 4,
		Separate_from_Group = 101,
		Follow_Group = 102

	}

	public enum SIStockType : int {
		PreferredStock = 1,
		CommonStock,
		Other
	}

	// Fases de negociação
	public enum SITradingPhase : int {
		NightProcessingPhase = 1,
		PreparatoryPhase = 2,
		PromoterIntervationPhase = 3,
		EndDayConsulationPhase = 4,
		OpeningPhase = 5,
		PreOpeningOrPreClosingPhase = 6,
		AfterMarketTradingPhase = 7,
		TradingPhase = 8,
		Impeded = 9,
		MarketControl = 10,
		Interrupted = 11
	}

	/// <summary>
	/// Macro types of securities in Profit.
	/// </summary>
	public enum SecurityProduct : short {
		/// <summary>
		/// Values are explicit and sparse (3, 5, 6 and 8 to 11 have no member); Unknown, 0, is the
		/// default.
		/// </summary>
		Unknown = 0,
		Agency = 1,
		Commodity = 2,
		Currency = 4,
		Index = 7,
		Other = 12,
		Financing = 13,
		CarbonCredit = 14,
		Indicator = 15,
		// Names 020 (LorraLin.Interface.Core) uses.
		Equity = 16,
	}

	/// <summary>
	/// Reason of a session reject.
	/// </summary>
	public enum SessionRejectReason : short {
		/// <summary>
		/// Undefined is -1, so an unset field reads as 0, WrongPassword; the others take 0 to 15 by
		/// position up to SSONotEnabled.
		/// </summary>
		Undefined = -1,
		WrongPassword = 0,
		LoginAlreadyInUse,
		NoPermission,
		ServerError,
		PasswordBlockedTooManyTryes,
		WrongLoginCase,
		LoginAlreadyInUseInFixedLicense,
		NoRemainingLicenses,
		WrongLogin,
		UserDisabled,
		NoPermissionForServer,
		OldInterface,
		TokenSentToUser,
		WrongToken,
		NoPermissionForNormalLoginOnlySSO,
		SSONotEnabled
	}

	/// <summary>
	/// OnlyBVSP, ONLYBMF and ONLYNYSE are 1, 2 and 3, one above Exchange's Bovespa (0), BMF (1) and
	/// NYSE (2), so a plain cast between these enums is off by one.
	/// </summary>
	public enum SessionsExchange : short {
		All = 0,
		OnlyBVSP,
		ONLYBMF,
		ONLYNYSE
	}

	public enum SessionsType : short {
		All = 0,
		OnlyBroker,
		NotBroker,
		DontUse
	}

	/// <summary>
	/// Byte-backed. After Difference, Ratio and Vol (0 to 2) each member up to GainLS counts up by
	/// position, reaching 87; None is pinned to 99 and GainRatio restarts at 100, reaching 239 at
	/// VwapAuto. Only 16 more positional members fit after VwapAuto before 255, the byte limit, is
	/// passed and compilation fails.
	/// </summary>
	public enum SpreadMethod : byte {
		Difference = 0,
		Ratio = 1,
		Vol = 2,
		ODifference,
		Rollover,
		FinDifference,
		PriceDifference,
		RateDifference,
		ManualDifference,
		FinancialRatio,
		DifferenceDelta,
		DAP,
		DAPdif,
		DifferenceFuture,
		ODifferenceFuture,
		StiffVol,
		RateLpriceDifference,
		AC,
		Additive,
		AutoSpreadMultiLegDi,
		AverageLimPrice,
		BalOscIBOV,
		BalOscIND,
		Bayesian,
		BetaDif,
		Block,
		BoxSpread,
		BuyDiffSellVolMult,
		BuyLss1Stpv,
		_BuyLss1Stpv_Experimental,
		BvspPrice,
		CarteiraTrader,
		Cash,
		CashRatioMultileg,
		Coefficient,
		CompositionOfLotsSalesMargins,
		Coocked,
		Corrected,
		CrossMarketRCB,
		Curve,
		DAP_IcpMinusCdi_CrossRates,
		DeltaNeutralFuture,
		DeltaNeutro,
		DI1_IcpMinusCdi_CrossRates,
		Dif,
		DifferenceByLast,
		DifferenceCompensation,
		DifferenceDivision,
		DifferenceInverseLoss,
		DifferenceLimit,
		DifferenceMarket,
		DiffGetNoCost,
		DiffMaxDupL,
		DiffMinDupL,
		DiffPL,
		DifMethod,
		Division,
		DivisionDivision,
		DrvDi_Butterfly,
		DrvDi_CPV,
		DrvDi_CVC,
		DrvDi_PVPV_AddDIPos,
		eBuyVol,
		eSellVol,
		ExecutedValue,
		ExpressionDiff,
		ExpressionEvaluation,
		ExpressionSum,
		F2,
		FairDiff,
		FatorSigmaTolerancia,
		Fixed,
		FixedCoef,
		FixedDiff,
		FixedDiffAuto,
		FixedLegPrice,
		FixedRatio2L,
		FixedRatio2M,
		Flow,
		Followup,
		FormulaBT4,
		FormulaBT5,
		ForwardEstimate,
		FraMethod,
		Gain,
		GainDifference,
		GainDifferenceInvertible,
		GainLS,
		/// <summary>
		/// 88 to 98 have no member; inserting more than 11 members above would push GainLS to 99 or
		/// beyond, giving it None's value without a compile error.
		/// </summary>
		None = 99,
		GainRatio,
		GenericShortSpreadCalcA,
		GenericShortSpreadCalcB,
		GenericShortSpreadCalcC,
		GenericShortSpreadCalcD,
		GenericShortSpreadCalcE,
		GreatestValueExecuted,
		GSpread,
		HighAndLow,
		HitAndClose,
		ImpliedDif,
		ImpliedDifBM,
		ImpliedRate,
		ImpliedVol2,
		ImpliedVolatility,
		Index,
		Invalid,
		InverseLoss,
		InverseRatio,
		LegW,
		LegX,
		LegY,
		LegZ,
		Linear,
		LinearDif,
		LinearInverseLoss,
		LongMinusShort,
		LongMinusShortKey,
		LotPrimes,
		Manual,
		Market,
		MarketMaking,
		MaxSpotQt,
		Minimum,
		MissLegQty,
		MktMaker,
		MktMakerCross,
		Multileg,
		MultiLegSlicerImbalance,
		Multiplicative,
		NetInstAgainstNetRT,
		NetInstAgainstNetRTRatio,
		NetInstAgainstNetRTRatioFirstLeg,
		NetInstAgainstNetRTRatioWallPeg,
		NetRTAgainstNetInst,
		NetRTAgainstNetInstRatio,
		NetRTAgainstNetInstRatioFirstLeg,
		NetRTAgainstNetInstRatioWallPeg,
		NULL,
		NumExecDiff,
		NumExecDiffInverseLoss,
		NumExecInverse,
		NumExecInverseLoss,
		Offset,
		OverfillLegs,
		PairSpread,
		Parity,
		PcaArb,
		Percent,
		PortfolioUpdate,
		PriceHunter,
		PriceRTAgainstPriceInst,
		PriceSpread,
		Primes,
		Proportion,
		PUClongXcallshortMinDollar,
		PUClongXcallshortMinVol,
		Range,
		RatioBtc,
		RatioMinus1,
		RatioMinus1Key,
		RatioMult,
		RatioNeutral,
		RatioPlus1,
		RelativeThenStiff,
		RevealedRatio,
		RevealedSpread,
		ShareSpread,
		ShareSpreadHoverPrices,
		ShareSpreadLValue,
		Sigma,
		SigmaDiffXY,
		smBetaAdj,
		smBetaAdjBin,
		smDollarNeutral,
		smLinear,
		smPow2,
		smTracking,
		smVarRatio,
		smVol,
		smWeighted,
		smX,
		smXRatio,
		Spot,
		Spread,
		SpreadCaixaHoldPool,
		SpreadLimit,
		SpreadLS,
		SpreadSlide,
		SpreadStiff,
		SpurBestPrice,
		StatArb,
		StaticSpread,
		StiffSpreadFirst,
		StiffSpreadThenRelative,
		SumQ,
		SumQPrice,
		SumQPriceDif,
		SumQPriceProp,
		SzScore,
		TakerMaker,
		TargetStopTrigger,
		TestDivision,
		TestEqual,
		TreasuryYieldSpread,
		TreasuryYieldSpreadBtc,
		TwapMultileg,
		VolComp,
		VolDif,
		VolFormulaWeightedDiffMult,
		VolStrat2L,
		VolStrat2M,
		VolValWeigthed,
		VolWeighted,
		VwapMultileg,
		WeightedDiff,
		WeightedDiffByHistMult2,
		WeightedDiffByVar2,
		WeightedDifferenceFuture,
		WeightedDivision,
		WeightedRatio,
		YieldCurveInversionCutEstimateDI,
		YieldCurveInversionRiskPerMaturity,
		BothOptions,
		Buy,
		BuyOption,
		CreateVolCurve,
		Sell,
		SellOption,
		VwapAuto,
		// The spread ticket's names for the two first methods (its method list and its templates).
		Diff = Difference,
		LongShort = Ratio,
		// The names the spread tickets' method lists set and the code reading them uses for the methods above.
		CashDif = FinDifference, CashDifference = FinDifference,
		FinancialDifference = PriceDifference,
		Fra = RateDifference, FraDif = RateDifference, FraDifference = RateDifference,
		TaxRatio = DAP,
		TaxDiff = DAPdif, TaxDifference = DAPdif, TaxDif = DAPdif,
		AliqSkew = Vol, VolSpread = Vol, Skew = Vol, Volatility = Vol,
		Roll = Rollover, FutTrace = Rollover,
		ManualDif = ManualDifference,
		CashRatio = FinancialRatio,
		SpreadRate = RateLpriceDifference, RatePriceDifference = RateLpriceDifference,
		/// <summary>
		/// Future here is 13 and unrelated to MarketSegmentEF.Future (5) despite the name.
		/// </summary>
		Future = DifferenceFuture,
		// The weighted differences: the code does not show which method above each one is.
		WeightedDifference = WeightedDiff,
		FutureWeightedDifference = WeightedDifferenceFuture
	}

	/// <summary>
	/// Enum of available algorithms/strategies.
	/// </summary>
	public enum StrategyAlgorithm : short {
		/// <summary>
		/// None is 0 and the default, while Unknown is 3129; VWAP to MarketOnReservedParticipate
		/// take 1 to 5 by position.
		/// </summary>
		None = 0,
		VWAP = 1,
		Participate,
		VWAP2,
		VWAP3,
		MarketOnReservedParticipate,
		TWAP2 = 666,
		Shorfall = 777,
		/// <summary>
		/// BestPrice and SpreadMaker take 1001 and 1002; after each explicit value below, members
		/// count on by position, for example CashCarry 1014 gives MarketOnReserved 1015 through
		/// SniperOnMarket 1029.
		/// </summary>
		TWAP = 1000,
		BestPrice,
		SpreadMaker,
		IntradayAvg = 1004,
		Iceberg = 1008,
		BestOffer = 1009,
		SpreadMultiLeg,
		Sniper,
		StopLossStartGain,
		CashCarry = 1014,
		MarketOnReserved,
		DirectOrder,
		SymbolIndexer,
		OCO,
		MarketOnOpen,
		OnSchedule,
		MarketMaker,
		MultiSniper,
		OTD,
		SniperCrossOTD,
		MultiLegCross,
		RejectStrategy,
		SwaptionsDI,
		SniperSymbolIndexer,
		SniperOnMarket,

		ParticipateOption = 2001,
		BestOfferSniper = 2009,
		TWAPCashCarry = 2014,
		CrossCashCarry,
		DirectOrderCross,
		InvisibleOrder,
		MarketMakerII = 2021,
		OTD2 = 2023,
		TWAPMultileg = 2025,
		MarketMakerIII = 2026,
		/// <summary>
		/// MarketMakerIVS to Fraction take 2028 to 2038 by position.
		/// </summary>
		PortfolioUpdate = 2027,
		MarketMakerIVS,
		TWAPMultilegCross,
		StiffSpreadMultiLeg,
		ExpDI1MultiLeg,
		StiffSpreadMaker,
		SpreadMakerCross,
		PortfolioUpdateCashCarry,
		TWAPXBEstOffer,
		CashCarryOnClose,
		MarketMakerFutures,
		Fraction,

		/// <summary>
		/// Names the interface server code uses for the members above.
		/// </summary>

		/// <summary>
		/// Strategies the interface server code names that have no member above; numbered from
		/// 3001 so they stay apart from the robot's codes.
		/// </summary>
		VwapHistory = 3001,
		/// <summary>
		/// TwapHistory to CrossSniper take 3002 to 3006 by position after VwapHistory.
		/// </summary>
		TwapHistory,
		VwapPeriod,
		CrossTwap,
		CrossTwapHistory,
		CrossSniper,
		/// <summary>
		/// LinearGradient, MarketMaker_BidAsk and SwingTrade add no numbers: they are 2021, 2026
		/// and 2028.
		/// </summary>
		LinearGradient = MarketMakerII,
		MarketMaker_BidAsk = MarketMakerIII,
		SwingTrade = MarketMakerIVS,
		// Names 020 (LorraLin.Interface.Core) uses.
		Accumulator = 3010,
		AggressiveDeep = 3011,
		AlgoExec = 3012,
		AlgoExechua = 3013,
		Arbitrage = 3014,
		ArbitrageSpread = 3015,
		AutomaticExecution = 3016,
		AutomaticSyntheticSpread = 3017,
		BTWMarketProtected = 3018,
		Basket = 3019,
		BestLeg = 3020,
		/// <summary>
		/// Aliases resolve through chains: this name goes to MarketMaker_BidAsk, then
		/// MarketMakerIII, 2026. The explicit numbers around it skip 3021, which has no member.
		/// </summary>
		BidAskMockMmAltaFrequencia = MarketMaker_BidAsk,
		Box = 3022,
		BuyBoth = 3023,
		Cancellation = 3024,
		CapitalMarketIntermediary = 3025,
		CashAndCarry = 3026,
		CashCarryBasket = SpreadMultiLeg,
		CashCarryIndex = CashCarry,
		CashCarryTwap = 3029,
		ClosingAuction = 3030,
		ClosingLot = 3031,
		CreateVolCurve = 3032,
		CrossMarket = 3033,
		CustomTWAP = 3034,
		DeepingAutomatico = 3035,
		Direct = 3036,
		DirectOrder2 = DirectOrderCross,
		DirectOtd = OTD,
		DirectOtd2 = OTD2,
		DynamicArbitrage = 3040,
		DynamicSpread = 3041,
		FinancialTrack = 3042,
		FixedSpread = SpreadStiff,
		Fra = 3044,
		FriFloatSpread = 3045,
		FriPrefixed = 3046,
		FrontRunning = 3047,
		GiroCart = 3048,
		Hedge = 3049,
		Hunter = 3050,
		ImpliedSpread = 3051,
		IniciarNegociacaoPontaOposta = TWAPXBEstOffer,
		IntradayAveragePrice = IntradayAvg,
		InvestmentPortfolioUpdate = 3054,
		LeadLag = 3055,
		LinearGradientMM = LinearGradient,
		Liquidity = 3057,
		LongShort = 3058,
		LooseBookSafeDirect = 3059,
		LowLiquidity = 3060,
		MDItb = 3061,
		MTwap = 3062,
		ManualSyntheticSpread = 3063,
		MarketMakerTrade = MarketMaker,
		MarketOnClose = MarketOnReserved,
		MktMkrFutureDI = MarketMakerFutures,
		/// <summary>
		/// Refers to SpreadMultiLegStiff (3102), declared further down; C# resolves such forward
		/// references in enum initializers as long as no cycle forms, and FixedSpread does the same
		/// with SpreadStiff (3104).
		/// </summary>
		MultilegFixedSpread = SpreadMultiLegStiff,
		MultipleSniper = MultiSniper,
		NewSniperSymbolIndexer = SniperSymbolIndexer,
		NewSymbolIndexer = SymbolIndexer,
		OpeningAuction = 3071,
		OrderCross = 3072,
		OtheTradingSelOntheTradingBuy = 3073,
		PairTrade = 3074,
		PairTradeRatio = 3075,
		Pairs = 3076,
		Pegged = 3077,
		Portfolio = 3078,
		PortfolioCumulus = 3079,
		PortfolioSessionWave = 3080,
		PortfolioV2 = 3081,
		PortfolioWave = 3082,
		Pov = 3083,
		PrecoMedioIntraday = IntradayAvg,
		PredatoryLiquidityPull = 3085,
		Price = 3086,
		RelaxPrice = 3087,
		RelaxPriceLegs = 3088,
		Roll = 3089,
		Rollover = 3090,
		Scheduled = 3091,
		ShortfallStrategy = Shorfall,
		SignalBBasis = 3093,
		SingleLeg = 3094,
		SingleShot = 3095,
		SniperBestOffer = BestOfferSniper,
		SpreadBMF = 3097,
		SpreadCross = SpreadMakerCross,
		SpreadIndice = 3099,
		SpreadLongshort = 3100,
		SpreadMultiLegCrossStiff = 3101,
		SpreadMultiLegStiff = 3102,
		SpreadRatio = 3103,
		SpreadStiff = 3104,
		SpreadStiffBuyVol = 3105,
		SpreadStiffSellVol = 3106,
		SpreadStiffSkew = 3107,
		SpreadTaxRatio = 3108,
		Stealth = 3109,
		StockVsIndex = 3110,
		StopLoss = StopLossStartGain,
		StrategyAlgorithmCashCarry = 3112,
		StrategyAlgorithmCashCarryNew = 3113,
		StrategyAlgorithmCashVsFuture = 3114,
		StrategyAlgorithmDirectional = 3115,
		StrategyAlgorithmIndifferent = 3116,
		StrategyAlgorithmMultiLeg = 3117,
		StrategyAlgorithmPushOrderMonitoring = 3118,
		StrategyAlgorithmPushOrderStockMonitoring = 3119,
		StrategyBidAsk = MarketMaker_BidAsk,
		StrategyOffer = MarketMakerTrade,
		SwingTradeLimit = SwingTrade,
		TrackTwapPortfolio = PortfolioUpdateCashCarry,
		TrackTwapTob = CashCarryTwap,
		TradeTwapFixed = TWAP2,
		TradeVwapFixed = VWAP2,
		TwapX = 3127,
		UnentangledOptions = 3128,
		Unknown = 3129,
		VariableSpread = 3130,
		VirtualAuto = 3131,
		VirtualSpread1 = 3132,
		VirtualSpread2 = 3133,
		VolumePartic = 3134,
		VolumeParticipationMarketOnClosePrevolCalc = MarketOnReservedParticipate,
		VwapDynamic = 3136,
		VwapWavedVe = 3137,
		VwapWavedVo = 3138,
		VwapWavedVoVE = 3139,
		WinSpread = 3140,
		XXSniper = 3141,
		Zero = 3142,
		AP_CrossMarket = 3143,
		BROKER_STRATEGY_STOP_GAIN = StopLossStartGain,
		CUSTOM_STRATEGY = 3145,
		/// <summary>
		/// Resolves in two steps, CashCarryIndex then CashCarry, to 1014.
		/// </summary>
		CashAndCarry_Index = CashCarryIndex, // the cash and carry ticket's algorithms
		CashAndCarry_OnClose = CashCarryOnClose,
		CashAndCarry_Twap = CashCarryTwap,
		DMA = 3149,
		FIXFIXSIMULATOR_or_EFA3 = 3150,
		INAV = 3151,
		LP = 3152,
		MANUAL = 3153,
		POV_Engine = 3154,
		VS_Arbitrage = 3155,
		VS_Investor = 3156,
	}

	/// <summary>
	/// Patameters of a strategy (algorithm).
	/// </summary>
	public enum StrategyParameterType : short {
		/// <summary>
		/// Unknown is -32768, the lowest short; MaxVolumeParticipation is 0, so an unset parameter
		/// type reads as MaxVolumeParticipation, not Unknown.
		/// </summary>
		Unknown = short.MinValue,
		OrderID = -1000,
		OrigClOrdID = -999,
		ExecutionOption = -998,
		MaxVolumeParticipation = 0,
		PriceLimit,
		Period,
		/// <summary>
		/// 3 has no member; BestPriceTolerance onward count on by position to RevertExec at 45.
		/// </summary>
		ForceCompletion = 4,
		BestPriceTolerance,
		StartTime,
		EndTime,
		SpreadMethod,
		PartialQty,
		DifferenceTol,
		DivisionTol,
		DivisionTol2,
		SigmaTol,
		Proclaim,
		SecondOrderQty,
		EvenDistribution,
		MinVolumeParticipation,
		Payout,
		BookDepth1,
		BookDepth2,
		ExecLegOnlyOnPrice,
		CompensateSigma,
		ChangeInterval,
		InvertOnInterface,
		AddDirects,
		MaxReplacement,
		BVSPAccount,
		BMFAccount,
		JumpCorrectQty,
		MaxJumpPercent,
		ExcludeSymbols,
		ResetVolume,
		RespectBookDepth,
		UseBVSPfee,
		UseBVSPBrokerage,
		BVSPfee,
		BVSPBrokerageDeduction,
		UseLargerLotMargin,
		SellPriceTol,
		BuyPriceTol,
		LossDifferenceTol,
		StopDifferenceTol,
		LossDivisionTol,
		StopDivisionTol,
		RevertExec,
		/// <summary>
		/// Rate2 is 101; 102 to 105 have no member.
		/// </summary>
		Rate = 100,
		Rate2,
		/// <summary>
		/// The members after it take 107 to 118 up to OrderSellPerc, so one member inserted in this
		/// block pushes OrderSellPerc to 119, the value of DifferenceTol0.
		/// </summary>
		PriceStartGain = 106,
		PriceSendOrderGain,
		PriceStopLoss,
		PriceSendOrderLoss,
		PriceInitOrderLossInc,
		OrderLossIncMoney,
		OrderLossIncPerc,
		OrderBuyDif,
		OrderSellDif,
		OrderBuyPositioning,
		OrderSellPositioning,
		OrderBuyPerc,
		OrderSellPerc,
		// Names 020 (LorraLin.Interface.Core) uses.
		DifferenceTol0 = 119,
		FinPercentvoinversedifferencetol = 120,
		RevertDifferenceTolOnStop = 121,
		SigmaLimitDelta = 122,
		SigmaOffer = 123,
		SigmaStopDelta = 124,
		Symmetric = 125,
		C1 = 126,
		OID = 127,
		ORE = 128,
		RID = 129,
	}

	/// <summary>
	/// Short is 0, so an unset field reads as Short rather than NotInitialized (3).
	/// </summary>
	public enum StrategyPeriod : short {
		Short,
		Mid,
		Long,
		// Names 020 (LorraLin.Interface.Core) uses.
		NotInitialized = 3,
		Regular = 4,
	}

	public enum SubscriptionStatusCodes : short {
		/// <summary>
		/// Rejected is 0, so a status never assigned reads as Rejected; Accepted, Pending and
		/// Cancelled take 1 to 3.
		/// </summary>
		Rejected = 0,
		Accepted,
		Pending,
		Cancelled
	}
}
