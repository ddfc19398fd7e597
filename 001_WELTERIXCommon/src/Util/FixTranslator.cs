/*
 * Turns numeric message tag numbers, coded field values and MsgType codes into readable labels,
 * using static lookup tables and one long conditional. The static constructor fills three
 * dictionaries once: two are keyed by integer tag and one by MsgType string, and no other code in
 * the class writes to them afterwards. getFieldName searches the two tag tables in a fixed order.
 * getFieldValueName branches on the tag and hands tag 35 to getMessageTypeName, and the overloads
 * can append the raw code in angle brackets. Every lookup that finds nothing returns its input as
 * text, never a placeholder.
 */
using System;
using System.Collections.Generic;

namespace WELTERIX.Common.Util
{
    /// <summary>
    /// A static class with no instance state, so callers use its members directly and never create
    /// or set anything up. Every member reads the three dictionaries built by the static
    /// constructor. The runtime runs that constructor before the first member is used, and this is
    /// the only call order the class depends on. If the constructor throws, for example because a
    /// key is added twice, the runtime raises TypeInitializationException and the class stays
    /// unusable for the rest of the run.
    /// </summary>
    public static class FixTranslator
    {

        /// <summary>
        /// The tag-number-to-name table that getFieldName consults first. Keys are tag numbers as
        /// plain ints, and values are the labels returned exactly as stored, so a label may contain
        /// any characters, as the entry for 35543 shows. Because this table is searched before
        /// fieldNames, an entry here would hide any entry for the same tag in the second table.
        /// </summary>
        private static Dictionary<int, string> commonFieldNames;
        /// <summary>
        /// The second tag-number-to-name table, searched by getFieldName only after
        /// commonFieldNames misses. It holds low tags alongside high ones such as 20768 or 35551,
        /// and nothing checks ranges, so any int can be a key. A tag missing from both tables is
        /// not an error.
        /// </summary>
        private static Dictionary<int, string> fieldNames;
        /// <summary>
        /// The MsgType-code-to-name table, used by getMessageTypeName and, through it, by
        /// getFieldValueName for tag 35. Keys are strings of one to three characters, compared with
        /// the default case-sensitive string comparer. So "a" and "A" are different keys with
        /// different names, and a code with surrounding spaces matches nothing.
        /// </summary>
        private static Dictionary<string, string> messageTypeNames;

        /// <summary>
        /// Builds all three tables exactly once, before any static member runs, so the lookup
        /// methods never see a partly filled table. Dictionary.Add throws ArgumentException on a
        /// repeated key, which aborts type initialisation. A new entry must therefore use a tag or
        /// code not already present in the same table, because a single duplicate here makes every
        /// method of the class fail.
        /// </summary>
        static FixTranslator()
        {

            // Among other tags, this table names the tags whose values getFieldValueName decodes:
            // 20, 21, 22, 35, 39, 40, 54, 59, 102, 103, 150, 378, 434, 447, 452, 1373, 1375, 1376,
            // 35487, 35539 and 35543 all have keys here. A caller rendering both the name and the
            // value of one of these tags therefore gets two translated parts. Insertion order has
            // no effect on lookups.
            commonFieldNames = new Dictionary<int, string>();
            commonFieldNames.Add(1, "Account");
            commonFieldNames.Add(6, "AvgPx");
            commonFieldNames.Add(8, "BeginString");
            commonFieldNames.Add(9, "BodyLength");
            commonFieldNames.Add(10, "CheckSum");
            commonFieldNames.Add(11, "ClOrdID");
            commonFieldNames.Add(14, "CumQty");
            commonFieldNames.Add(17, "ExecID");
            commonFieldNames.Add(18, "ExecInst");
            commonFieldNames.Add(19, "ExecRefID");
            // Tag 20 also has a value block in getFieldValueName. With both overload flags set,
            // value "0" renders as "ExecTransType<20>" for the name and "NEW<0>" for the value.
            commonFieldNames.Add(20, "ExecTransType");
            commonFieldNames.Add(21, "HandlInst");
            commonFieldNames.Add(22, "SecurityIDSource");
            commonFieldNames.Add(31, "LastPx");
            commonFieldNames.Add(32, "LastQty");
            commonFieldNames.Add(34, "MsgSeqNum");
            // Tag 35's values are the keys of messageTypeNames. getFieldValueName(35, "A") returns
            // "Logon", while getFieldName(35) returns this label.
            commonFieldNames.Add(35, "MsgType");
            commonFieldNames.Add(37, "OrderID");
            commonFieldNames.Add(38, "OrderQty");
            // For tag 39, a full pair for value "8" reads "OrdStatus" and "REJECTED"; the value
            // names come from the tag 39 block in getFieldValueName.
            commonFieldNames.Add(39, "OrdStatus");
            commonFieldNames.Add(40, "OrdType");
            commonFieldNames.Add(41, "OrigClOrdID");
            commonFieldNames.Add(43, "PossDupFlag");
            commonFieldNames.Add(44, "Price");
            commonFieldNames.Add(45, "RefSeqNum");
            commonFieldNames.Add(48, "SecurityID");
            commonFieldNames.Add(49, "SenderCompID");
            commonFieldNames.Add(50, "SenderSubID");
            commonFieldNames.Add(52, "SendingTime");
            // getFieldValueName pairs this label with value names such as "BUY" for "1" and "SELL"
            // for "2". getFieldName(54, true) gives "Side<54>".
            commonFieldNames.Add(54, "Side");
            commonFieldNames.Add(55, "Symbol");
            commonFieldNames.Add(56, "TargetCompID");
            commonFieldNames.Add(57, "TargetSubID");
            commonFieldNames.Add(58, "Text");
            commonFieldNames.Add(59, "TimeInForce");
            commonFieldNames.Add(60, "TransactTime");
            commonFieldNames.Add(63, "SettlType");
            commonFieldNames.Add(68, "TotNoOrders");
            commonFieldNames.Add(73, "NoOrders");
            commonFieldNames.Add(75, "TradeDate");
            commonFieldNames.Add(99, "StopPx");
            commonFieldNames.Add(100, "ExDestination");
            // Tags 102 and 103 sit next to each other and both have value blocks, but their codes
            // differ. "BROKER_OPTION" is code "2" under 102 and code "0" under 103, so values must
            // always be decoded with the right tag.
            commonFieldNames.Add(102, "CxlRejReason");
            commonFieldNames.Add(103, "OrdRejReason");
            commonFieldNames.Add(110, "MinQty");
            commonFieldNames.Add(111, "MaxFloor");
            commonFieldNames.Add(150, "ExecType");
            commonFieldNames.Add(151, "LeavesQty");
            commonFieldNames.Add(198, "SecondaryOrderID");
            commonFieldNames.Add(210, "MaxShow");
            commonFieldNames.Add(375, "ContraBroker");
            commonFieldNames.Add(378, "ExecRestatementReason");
            commonFieldNames.Add(379, "BusinessRejectRefID");
            commonFieldNames.Add(380, "BusinessRejectReason");
            commonFieldNames.Add(393, "TotNoRelatedSym");
            commonFieldNames.Add(432, "ExpireDate");
            commonFieldNames.Add(434, "CxlRejResponseTo");
            commonFieldNames.Add(442, "MultiLegReportingType");
            commonFieldNames.Add(447, "PartyIDSource");
            commonFieldNames.Add(448, "PartyID");
            commonFieldNames.Add(452, "PartyRole");
            commonFieldNames.Add(453, "NoPartyIDs");
            commonFieldNames.Add(527, "SecondaryExecID");
            commonFieldNames.Add(548, "CrossID");
            commonFieldNames.Add(581, "AccountType");
            commonFieldNames.Add(636, "WorkingIndicator");
            commonFieldNames.Add(1003, "TradeID");
            // The mass-action group 1369 and 1373 to 1376 is named here. Of these, 1373, 1375 and
            // 1376 have value blocks in getFieldValueName, while values of 1369 and 1374 are
            // returned unchanged.
            commonFieldNames.Add(1369, "MassActionReportID");
            commonFieldNames.Add(1373, "MassActionType");
            commonFieldNames.Add(1374, "MassActionScope");
            commonFieldNames.Add(1375, "MassActionResponse");
            commonFieldNames.Add(1376, "MassActionRejectReason");
            commonFieldNames.Add(2523, "CrossedIndicator");
            commonFieldNames.Add(5149, "Memo");
            commonFieldNames.Add(5497, "DaysToSettlement");
            commonFieldNames.Add(6032, "UniqueTradeId");
            commonFieldNames.Add(6937, "Asset");
            commonFieldNames.Add(9773, "MMProtectionReset");
            // From here the tags are large numbers. Dictionary keys have no range limit, so 35001
            // is stored and found exactly like 1, and getFieldName(35001) gives "ProtectionPrice".
            commonFieldNames.Add(35001, "ProtectionPrice");
            commonFieldNames.Add(35487, "RoutingInstruction");
            commonFieldNames.Add(35501, "EnteringFirm");
            commonFieldNames.Add(35502, "EnteringTrader");
            commonFieldNames.Add(35503, "SenderLocation");
            commonFieldNames.Add(35505, "OrdTagID");
            commonFieldNames.Add(35506, "ExecutingTrader");
            commonFieldNames.Add(35507, "CustodianInfo");
            commonFieldNames.Add(35508, "InvestorID");
            // fieldNames uses the same label "DeskID" for tag 284, so two tags produce the same
            // name. When the exact tag matters, use getFieldName(tag, true), which gives
            // "DeskID<35510>" here and "DeskID<284>" for the other.
            commonFieldNames.Add(35510, "DeskID");
            commonFieldNames.Add(35539, "SelfTradePreventionInstruction");
            // This label holds two names joined by a slash and is returned exactly as written.
            // getFieldValueName decodes only the values "1" and "2" for this tag, as SHOW_PRICE
            // and HIDE_PRICE.
            commonFieldNames.Add(35543, "PrivatePrice/MarketSegmentReceivedTime");

            // The second table, built the same way. As listed, its keys share none with
            // commonFieldNames, so the search order in getFieldName never has to choose between
            // two labels. Adding a tag here that is already in the common table would not throw,
            // since the tables are separate dictionaries, but the new label would never be
            // returned.
            fieldNames = new Dictionary<int, string>();
            fieldNames.Add(2, "AdvId");
            fieldNames.Add(3, "AdvRefID");
            fieldNames.Add(4, "AdvSide");
            fieldNames.Add(5, "AdvTransType");
            fieldNames.Add(7, "BeginSeqNo");
            fieldNames.Add(12, "Commission");
            fieldNames.Add(13, "CommType");
            fieldNames.Add(15, "Currency");
            fieldNames.Add(16, "EndSeqNo");
            // Tag 24 is skipped between 23 and 25 and appears in neither table, so
            // getFieldName(24) falls back to "24". Gaps like this, such as 101 as well, need no
            // entry to avoid errors.
            fieldNames.Add(23, "IOIid");
            fieldNames.Add(25, "IOIQltyInd");
            fieldNames.Add(26, "IOIRefID");
            fieldNames.Add(27, "IOIQty");
            fieldNames.Add(28, "IOITransType");
            fieldNames.Add(29, "LastCapacity");
            fieldNames.Add(30, "LastMkt");
            fieldNames.Add(33, "LinesOfText");
            fieldNames.Add(36, "NewSeqNo");
            fieldNames.Add(42, "OrigTime");
            fieldNames.Add(46, "RelatdSym");
            fieldNames.Add(47, "Rule80A");
            fieldNames.Add(53, "Quantity");
            fieldNames.Add(61, "Urgency");
            fieldNames.Add(62, "ValidUntilTime");
            fieldNames.Add(64, "SettlDate");
            fieldNames.Add(65, "SymbolSfx");
            fieldNames.Add(66, "ListID");
            fieldNames.Add(67, "ListSeqNo");
            fieldNames.Add(69, "ListExecInst");
            fieldNames.Add(70, "AllocID");
            fieldNames.Add(71, "AllocTransType");
            fieldNames.Add(72, "RefAllocID");
            fieldNames.Add(74, "AvgPxPrecision");
            fieldNames.Add(77, "PositionEffect");
            fieldNames.Add(78, "NoAllocs");
            fieldNames.Add(79, "AllocAccount");
            fieldNames.Add(80, "AllocQty");
            fieldNames.Add(81, "ProcessCode");
            fieldNames.Add(82, "NoRpts");
            fieldNames.Add(83, "RptSeq");
            fieldNames.Add(84, "CxlQty");
            fieldNames.Add(85, "NoDlvyInst");
            fieldNames.Add(87, "AllocStatus");
            fieldNames.Add(88, "AllocRejCode");
            fieldNames.Add(89, "Signature");
            fieldNames.Add(90, "SecureDataLen");
            fieldNames.Add(91, "SecureData");
            fieldNames.Add(93, "SignatureLength");
            fieldNames.Add(94, "EmailType");
            fieldNames.Add(95, "RawDataLength");
            fieldNames.Add(96, "RawData");
            fieldNames.Add(97, "PossResend");
            fieldNames.Add(98, "EncryptMethod");
            fieldNames.Add(104, "IOIQualifier");
            fieldNames.Add(105, "WaveNo");
            fieldNames.Add(106, "Issuer");
            fieldNames.Add(107, "SecurityDesc");
            fieldNames.Add(108, "HeartBtInt");
            fieldNames.Add(109, "ClientID");
            fieldNames.Add(112, "TestReqID");
            fieldNames.Add(113, "ReportToExch");
            fieldNames.Add(114, "LocateReqd");
            fieldNames.Add(115, "OnBehalfOfCompID");
            fieldNames.Add(116, "OnBehalfOfSubID");
            fieldNames.Add(117, "QuoteID");
            fieldNames.Add(118, "NetMoney");
            fieldNames.Add(119, "SettlCurrAmt");
            fieldNames.Add(120, "SettlCurrency");
            fieldNames.Add(121, "ForexReq");
            fieldNames.Add(122, "OrigSendingTime");
            fieldNames.Add(123, "GapFillFlag");
            fieldNames.Add(124, "NoExecs");
            fieldNames.Add(126, "ExpireTime");
            fieldNames.Add(127, "DKReason");
            fieldNames.Add(128, "DeliverToCompID");
            fieldNames.Add(129, "DeliverToSubID");
            fieldNames.Add(130, "IOINaturalFlag");
            fieldNames.Add(131, "QuoteReqID");
            fieldNames.Add(132, "BidPx");
            fieldNames.Add(133, "OfferPx");
            fieldNames.Add(134, "BidSize");
            fieldNames.Add(135, "OfferSize");
            fieldNames.Add(136, "NoMiscFees");
            fieldNames.Add(137, "MiscFeeAmt");
            fieldNames.Add(138, "MiscFeeCurr");
            fieldNames.Add(139, "MiscFeeType");
            fieldNames.Add(140, "PrevClosePx");
            fieldNames.Add(141, "ResetSeqNumFlag");
            fieldNames.Add(142, "SenderLocationID");
            fieldNames.Add(143, "TargetLocationID");
            fieldNames.Add(144, "OnBehalfOfLocationID");
            fieldNames.Add(145, "DeliverToLocationID");
            fieldNames.Add(146, "NoRelatedSym");
            fieldNames.Add(147, "Subject");
            fieldNames.Add(148, "Headline");
            fieldNames.Add(149, "URLLink");
            fieldNames.Add(152, "CashOrderQty");
            fieldNames.Add(153, "AllocAvgPx");
            fieldNames.Add(154, "AllocNetMoney");
            fieldNames.Add(155, "SettlCurrFxRate");
            fieldNames.Add(156, "SettlCurrFxRateCalc");
            fieldNames.Add(157, "NumDaysInterest");
            fieldNames.Add(158, "AccruedInterestRate");
            fieldNames.Add(159, "AccruedInterestAmt");
            fieldNames.Add(160, "SettlInstMode");
            fieldNames.Add(161, "AllocText");
            fieldNames.Add(162, "SettlInstID");
            fieldNames.Add(163, "SettlInstTransType");
            fieldNames.Add(164, "EmailThreadID");
            fieldNames.Add(165, "SettlInstSource");
            fieldNames.Add(167, "SecurityType");
            fieldNames.Add(168, "EffectiveTime");
            fieldNames.Add(169, "StandInstDbType");
            fieldNames.Add(170, "StandInstDbName");
            fieldNames.Add(171, "StandInstDbID");
            fieldNames.Add(172, "SettlDeliveryType");
            fieldNames.Add(188, "BidSpotRate");
            fieldNames.Add(189, "BidForwardPoints");
            fieldNames.Add(190, "OfferSpotRate");
            fieldNames.Add(191, "OfferForwardPoints");
            fieldNames.Add(192, "OrderQty2");
            fieldNames.Add(193, "SettlDate2");
            fieldNames.Add(194, "LastSpotRate");
            fieldNames.Add(195, "LastForwardPoints");
            fieldNames.Add(196, "AllocLinkID");
            fieldNames.Add(197, "AllocLinkType");
            fieldNames.Add(199, "NoIOIQualifiers");
            fieldNames.Add(200, "MaturityMonthYear");
            fieldNames.Add(202, "StrikePrice");
            fieldNames.Add(203, "CoveredOrUncovered");
            fieldNames.Add(206, "OptAttribute");
            fieldNames.Add(207, "SecurityExchange");
            fieldNames.Add(208, "NotifyBrokerOfCredit");
            fieldNames.Add(209, "AllocHandlInst");
            fieldNames.Add(211, "PegOffsetValue");
            fieldNames.Add(212, "XmlDataLen");
            fieldNames.Add(213, "XmlData");
            fieldNames.Add(214, "SettlInstRefID");
            fieldNames.Add(215, "NoRoutingIDs");
            fieldNames.Add(216, "RoutingType");
            fieldNames.Add(217, "RoutingID");
            fieldNames.Add(218, "Spread");
            fieldNames.Add(220, "BenchmarkCurveCurrency");
            fieldNames.Add(221, "BenchmarkCurveName");
            fieldNames.Add(222, "BenchmarkCurvePoint");
            fieldNames.Add(223, "CouponRate");
            fieldNames.Add(224, "CouponPaymentDate");
            fieldNames.Add(225, "IssueDate");
            fieldNames.Add(226, "RepurchaseTerm");
            fieldNames.Add(227, "RepurchaseRate");
            fieldNames.Add(228, "Factor");
            fieldNames.Add(229, "TradeOriginationDate");
            fieldNames.Add(230, "ExDate");
            fieldNames.Add(231, "ContractMultiplier");
            fieldNames.Add(232, "NoStipulations");
            fieldNames.Add(233, "StipulationType");
            fieldNames.Add(234, "StipulationValue");
            fieldNames.Add(235, "YieldType");
            fieldNames.Add(236, "Yield");
            fieldNames.Add(237, "TotalTakedown");
            fieldNames.Add(238, "Concession");
            fieldNames.Add(239, "RepoCollateralSecurityType");
            fieldNames.Add(240, "RedemptionDate");
            fieldNames.Add(241, "UnderlyingCouponPaymentDate");
            fieldNames.Add(242, "UnderlyingIssueDate");
            fieldNames.Add(243, "UnderlyingRepoCollateralSecurityType");
            fieldNames.Add(244, "UnderlyingRepurchaseTerm");
            fieldNames.Add(245, "UnderlyingRepurchaseRate");
            fieldNames.Add(246, "UnderlyingFactor");
            fieldNames.Add(247, "UnderlyingRedemptionDate");
            fieldNames.Add(248, "LegCouponPaymentDate");
            fieldNames.Add(249, "LegIssueDate");
            fieldNames.Add(250, "LegRepoCollateralSecurityType");
            fieldNames.Add(251, "LegRepurchaseTerm");
            fieldNames.Add(252, "LegRepurchaseRate");
            fieldNames.Add(253, "LegFactor");
            fieldNames.Add(254, "LegRedemptionDate");
            fieldNames.Add(255, "CreditRating");
            fieldNames.Add(256, "UnderlyingCreditRating");
            fieldNames.Add(257, "LegCreditRating");
            fieldNames.Add(258, "TradedFlatSwitch");
            fieldNames.Add(259, "BasisFeatureDate");
            fieldNames.Add(260, "BasisFeaturePrice");
            fieldNames.Add(262, "MDReqID");
            fieldNames.Add(263, "SubscriptionRequestType");
            fieldNames.Add(264, "MarketDepth");
            fieldNames.Add(265, "MDUpdateType");
            fieldNames.Add(266, "AggregatedBook");
            fieldNames.Add(267, "NoMDEntryTypes");
            fieldNames.Add(268, "NoMDEntries");
            fieldNames.Add(269, "MDEntryType");
            fieldNames.Add(270, "MDEntryPx");
            fieldNames.Add(271, "MDEntrySize");
            fieldNames.Add(272, "MDEntryDate");
            fieldNames.Add(273, "MDEntryTime");
            fieldNames.Add(274, "TickDirection");
            fieldNames.Add(275, "MDMkt");
            fieldNames.Add(276, "QuoteCondition");
            fieldNames.Add(277, "TradeCondition");
            fieldNames.Add(278, "MDEntryID");
            fieldNames.Add(279, "MDUpdateAction");
            fieldNames.Add(280, "MDEntryRefID");
            fieldNames.Add(281, "MDReqRejReason");
            fieldNames.Add(282, "MDEntryOriginator");
            fieldNames.Add(283, "LocationID");
            // Same label as tag 35510 in commonFieldNames. Both entries can coexist because they
            // live in different dictionaries under different keys, but the label alone no longer
            // identifies one tag.
            fieldNames.Add(284, "DeskID");
            fieldNames.Add(285, "DeleteReason");
            fieldNames.Add(286, "OpenCloseSettlFlag");
            fieldNames.Add(287, "SellerDays");
            fieldNames.Add(288, "MDEntryBuyer");
            fieldNames.Add(289, "MDEntrySeller");
            fieldNames.Add(290, "MDEntryPositionNo");
            fieldNames.Add(291, "FinancialStatus");
            fieldNames.Add(292, "CorporateAction");
            fieldNames.Add(293, "DefBidSize");
            fieldNames.Add(294, "DefOfferSize");
            fieldNames.Add(295, "NoQuoteEntries");
            fieldNames.Add(296, "NoQuoteSets");
            fieldNames.Add(297, "QuoteStatus");
            fieldNames.Add(298, "QuoteCancelType");
            fieldNames.Add(299, "QuoteEntryID");
            fieldNames.Add(300, "QuoteRejectReason");
            fieldNames.Add(301, "QuoteResponseLevel");
            fieldNames.Add(302, "QuoteSetID");
            fieldNames.Add(303, "QuoteRequestType");
            fieldNames.Add(304, "TotNoQuoteEntries");
            fieldNames.Add(305, "UnderlyingSecurityIDSource");
            fieldNames.Add(306, "UnderlyingIssuer");
            fieldNames.Add(307, "UnderlyingSecurityDesc");
            fieldNames.Add(308, "UnderlyingSecurityExchange");
            fieldNames.Add(309, "UnderlyingSecurityID");
            fieldNames.Add(310, "UnderlyingSecurityType");
            fieldNames.Add(311, "UnderlyingSymbol");
            fieldNames.Add(312, "UnderlyingSymbolSfx");
            fieldNames.Add(313, "UnderlyingMaturityMonthYear");
            fieldNames.Add(316, "UnderlyingStrikePrice");
            fieldNames.Add(317, "UnderlyingOptAttribute");
            fieldNames.Add(318, "UnderlyingCurrency");
            fieldNames.Add(320, "SecurityReqID");
            fieldNames.Add(321, "SecurityRequestType");
            fieldNames.Add(322, "SecurityResponseID");
            fieldNames.Add(323, "SecurityResponseType");
            fieldNames.Add(324, "SecurityStatusReqID");
            fieldNames.Add(325, "UnsolicitedIndicator");
            fieldNames.Add(326, "SecurityTradingStatus");
            fieldNames.Add(327, "HaltReason");
            fieldNames.Add(328, "InViewOfCommon");
            fieldNames.Add(329, "DueToRelated");
            fieldNames.Add(330, "BuyVolume");
            fieldNames.Add(331, "SellVolume");
            fieldNames.Add(332, "HighPx");
            fieldNames.Add(333, "LowPx");
            fieldNames.Add(334, "Adjustment");
            fieldNames.Add(335, "TradSesReqID");
            fieldNames.Add(336, "TradingSessionID");
            fieldNames.Add(337, "ContraTrader");
            fieldNames.Add(338, "TradSesMethod");
            fieldNames.Add(339, "TradSesMode");
            fieldNames.Add(340, "TradSesStatus");
            fieldNames.Add(341, "TradSesStartTime");
            fieldNames.Add(342, "TradSesOpenTime");
            fieldNames.Add(343, "TradSesPreCloseTime");
            fieldNames.Add(344, "TradSesCloseTime");
            fieldNames.Add(345, "TradSesEndTime");
            fieldNames.Add(346, "NumberOfOrders");
            fieldNames.Add(347, "MessageEncoding");
            fieldNames.Add(348, "EncodedIssuerLen");
            fieldNames.Add(349, "EncodedIssuer");
            fieldNames.Add(350, "EncodedSecurityDescLen");
            fieldNames.Add(351, "EncodedSecurityDesc");
            fieldNames.Add(352, "EncodedListExecInstLen");
            fieldNames.Add(353, "EncodedListExecInst");
            fieldNames.Add(354, "EncodedTextLen");
            fieldNames.Add(355, "EncodedText");
            fieldNames.Add(356, "EncodedSubjectLen");
            fieldNames.Add(357, "EncodedSubject");
            fieldNames.Add(358, "EncodedHeadlineLen");
            fieldNames.Add(359, "EncodedHeadline");
            fieldNames.Add(360, "EncodedAllocTextLen");
            fieldNames.Add(361, "EncodedAllocText");
            fieldNames.Add(362, "EncodedUnderlyingIssuerLen");
            fieldNames.Add(363, "EncodedUnderlyingIssuer");
            fieldNames.Add(364, "EncodedUnderlyingSecurityDescLen");
            fieldNames.Add(365, "EncodedUnderlyingSecurityDesc");
            fieldNames.Add(366, "AllocPrice");
            fieldNames.Add(367, "QuoteSetValidUntilTime");
            fieldNames.Add(368, "QuoteEntryRejectReason");
            fieldNames.Add(369, "LastMsgSeqNumProcessed");
            fieldNames.Add(371, "RefTagID");
            // Tag 372 has a label only, with no block in getFieldValueName, so a value such as "D"
            // comes back as "D". Only tag 35 values go through messageTypeNames.
            fieldNames.Add(372, "RefMsgType");
            fieldNames.Add(373, "SessionRejectReason");
            fieldNames.Add(374, "BidRequestTransType");
            fieldNames.Add(376, "ComplianceID");
            fieldNames.Add(377, "SolicitedFlag");
            fieldNames.Add(381, "GrossTradeAmt");
            fieldNames.Add(382, "NoContraBrokers");
            fieldNames.Add(383, "MaxMessageSize");
            fieldNames.Add(384, "NoMsgTypes");
            fieldNames.Add(385, "MsgDirection");
            fieldNames.Add(386, "NoTradingSessions");
            fieldNames.Add(387, "TotalVolumeTraded");
            fieldNames.Add(388, "DiscretionInst");
            fieldNames.Add(389, "DiscretionOffsetValue");
            fieldNames.Add(390, "BidID");
            fieldNames.Add(391, "ClientBidID");
            fieldNames.Add(392, "ListName");
            fieldNames.Add(394, "BidType");
            fieldNames.Add(395, "NumTickets");
            fieldNames.Add(396, "SideValue1");
            fieldNames.Add(397, "SideValue2");
            fieldNames.Add(398, "NoBidDescriptors");
            fieldNames.Add(399, "BidDescriptorType");
            fieldNames.Add(400, "BidDescriptor");
            fieldNames.Add(401, "SideValueInd");
            fieldNames.Add(402, "LiquidityPctLow");
            fieldNames.Add(403, "LiquidityPctHigh");
            fieldNames.Add(404, "LiquidityValue");
            fieldNames.Add(405, "EFPTrackingError");
            fieldNames.Add(406, "FairValue");
            fieldNames.Add(407, "OutsideIndexPct");
            fieldNames.Add(408, "ValueOfFutures");
            fieldNames.Add(409, "LiquidityIndType");
            fieldNames.Add(410, "WtAverageLiquidity");
            fieldNames.Add(411, "ExchangeForPhysical");
            fieldNames.Add(412, "OutMainCntryUIndex");
            fieldNames.Add(413, "CrossPercent");
            fieldNames.Add(414, "ProgRptReqs");
            fieldNames.Add(415, "ProgPeriodInterval");
            fieldNames.Add(416, "IncTaxInd");
            fieldNames.Add(417, "NumBidders");
            fieldNames.Add(418, "BidTradeType");
            fieldNames.Add(419, "BasisPxType");
            fieldNames.Add(420, "NoBidComponents");
            fieldNames.Add(421, "Country");
            fieldNames.Add(422, "TotNoStrikes");
            fieldNames.Add(423, "PriceType");
            fieldNames.Add(424, "DayOrderQty");
            fieldNames.Add(425, "DayCumQty");
            fieldNames.Add(426, "DayAvgPx");
            fieldNames.Add(427, "GTBookingInst");
            fieldNames.Add(428, "NoStrikes");
            fieldNames.Add(429, "ListStatusType");
            fieldNames.Add(430, "NetGrossInd");
            fieldNames.Add(431, "ListOrderStatus");
            fieldNames.Add(433, "ListExecInstType");
            fieldNames.Add(435, "UnderlyingCouponRate");
            fieldNames.Add(436, "UnderlyingContractMultiplier");
            fieldNames.Add(437, "ContraTradeQty");
            fieldNames.Add(438, "ContraTradeTime");
            fieldNames.Add(441, "LiquidityNumSecurities");
            fieldNames.Add(443, "StrikeTime");
            fieldNames.Add(444, "ListStatusText");
            fieldNames.Add(445, "EncodedListStatusTextLen");
            fieldNames.Add(446, "EncodedListStatusText");
            fieldNames.Add(451, "NetChgPrevDay");
            fieldNames.Add(454, "NoSecurityAltID");
            fieldNames.Add(455, "SecurityAltID");
            fieldNames.Add(456, "SecurityAltIDSource");
            fieldNames.Add(457, "NoUnderlyingSecurityAltID");
            fieldNames.Add(458, "UnderlyingSecurityAltID");
            fieldNames.Add(459, "UnderlyingSecurityAltIDSource");
            fieldNames.Add(460, "Product");
            fieldNames.Add(461, "CFICode");
            fieldNames.Add(462, "UnderlyingProduct");
            fieldNames.Add(463, "UnderlyingCFICode");
            fieldNames.Add(464, "TestMessageIndicator");
            fieldNames.Add(465, "QuantityType");
            fieldNames.Add(466, "BookingRefID");
            fieldNames.Add(467, "IndividualAllocID");
            fieldNames.Add(468, "RoundingDirection");
            fieldNames.Add(469, "RoundingModulus");
            fieldNames.Add(470, "CountryOfIssue");
            fieldNames.Add(471, "StateOrProvinceOfIssue");
            fieldNames.Add(472, "LocaleOfIssue");
            fieldNames.Add(473, "NoRegistDtls");
            fieldNames.Add(474, "MailingDtls");
            fieldNames.Add(475, "InvestorCountryOfResidence");
            fieldNames.Add(476, "PaymentRef");
            fieldNames.Add(477, "DistribPaymentMethod");
            fieldNames.Add(478, "CashDistribCurr");
            fieldNames.Add(479, "CommCurrency");
            fieldNames.Add(480, "CancellationRights");
            fieldNames.Add(481, "MoneyLaunderingStatus");
            fieldNames.Add(482, "MailingInst");
            fieldNames.Add(483, "TransBkdTime");
            fieldNames.Add(484, "ExecPriceType");
            fieldNames.Add(485, "ExecPriceAdjustment");
            fieldNames.Add(486, "DateOfBirth");
            fieldNames.Add(487, "TradeReportTransType");
            fieldNames.Add(488, "CardHolderName");
            fieldNames.Add(489, "CardNumber");
            fieldNames.Add(490, "CardExpDate");
            fieldNames.Add(491, "CardIssNum");
            fieldNames.Add(492, "PaymentMethod");
            fieldNames.Add(493, "RegistAcctType");
            fieldNames.Add(494, "Designation");
            fieldNames.Add(495, "TaxAdvantageType");
            fieldNames.Add(496, "RegistRejReasonText");
            fieldNames.Add(497, "FundRenewWaiv");
            fieldNames.Add(498, "CashDistribAgentName");
            fieldNames.Add(499, "CashDistribAgentCode");
            fieldNames.Add(500, "CashDistribAgentAcctNumber");
            fieldNames.Add(501, "CashDistribPayRef");
            fieldNames.Add(502, "CashDistribAgentAcctName");
            fieldNames.Add(503, "CardStartDate");
            fieldNames.Add(504, "PaymentDate");
            fieldNames.Add(505, "PaymentRemitterID");
            fieldNames.Add(506, "RegistStatus");
            fieldNames.Add(507, "RegistRejReasonCode");
            fieldNames.Add(508, "RegistRefID");
            fieldNames.Add(509, "RegistDtls");
            fieldNames.Add(510, "NoDistribInsts");
            fieldNames.Add(511, "RegistEmail");
            fieldNames.Add(512, "DistribPercentage");
            fieldNames.Add(513, "RegistID");
            fieldNames.Add(514, "RegistTransType");
            fieldNames.Add(515, "ExecValuationPoint");
            fieldNames.Add(516, "OrderPercent");
            fieldNames.Add(517, "OwnershipType");
            fieldNames.Add(518, "NoContAmts");
            fieldNames.Add(519, "ContAmtType");
            fieldNames.Add(520, "ContAmtValue");
            fieldNames.Add(521, "ContAmtCurr");
            fieldNames.Add(522, "OwnerType");
            fieldNames.Add(523, "PartySubID");
            fieldNames.Add(524, "NestedPartyID");
            fieldNames.Add(525, "NestedPartyIDSource");
            fieldNames.Add(526, "SecondaryClOrdID");
            fieldNames.Add(528, "OrderCapacity");
            fieldNames.Add(529, "OrderRestrictions");
            fieldNames.Add(530, "MassCancelRequestType");
            fieldNames.Add(531, "MassCancelResponse");
            fieldNames.Add(532, "MassCancelRejectReason");
            fieldNames.Add(533, "TotalAffectedOrders");
            fieldNames.Add(534, "NoAffectedOrders");
            fieldNames.Add(535, "AffectedOrderID");
            fieldNames.Add(536, "AffectedSecondaryOrderID");
            fieldNames.Add(537, "QuoteType");
            fieldNames.Add(538, "NestedPartyRole");
            fieldNames.Add(539, "NoNestedPartyIDs");
            fieldNames.Add(540, "TotalAccruedInterestAmt");
            fieldNames.Add(541, "MaturityDate");
            fieldNames.Add(542, "UnderlyingMaturityDate");
            fieldNames.Add(543, "InstrRegistry");
            fieldNames.Add(544, "CashMargin");
            fieldNames.Add(545, "NestedPartySubID");
            fieldNames.Add(546, "Scope");
            fieldNames.Add(547, "MDImplicitDelete");
            // Tags 549 and 550 are named in this table, yet getFieldValueName has value blocks for
            // both. Which table names a tag has no bearing on whether its values are decoded.
            fieldNames.Add(549, "CrossType");
            fieldNames.Add(550, "CrossPrioritization");
            fieldNames.Add(551, "OrigCrossID");
            fieldNames.Add(552, "NoSides");
            fieldNames.Add(553, "Username");
            fieldNames.Add(554, "Password");
            fieldNames.Add(555, "NoLegs");
            fieldNames.Add(556, "LegCurrency");
            fieldNames.Add(557, "TotNoSecurityTypes");
            fieldNames.Add(558, "NoSecurityTypes");
            fieldNames.Add(559, "SecurityListRequestType");
            fieldNames.Add(560, "SecurityRequestResult");
            fieldNames.Add(561, "RoundLot");
            fieldNames.Add(562, "MinTradeVol");
            fieldNames.Add(563, "MultiLegRptTypeReq");
            fieldNames.Add(564, "LegPositionEffect");
            fieldNames.Add(565, "LegCoveredOrUncovered");
            fieldNames.Add(566, "LegPrice");
            fieldNames.Add(567, "TradSesStatusRejReason");
            fieldNames.Add(568, "TradeRequestID");
            fieldNames.Add(569, "TradeRequestType");
            fieldNames.Add(570, "PreviouslyReported");
            fieldNames.Add(571, "TradeReportID");
            fieldNames.Add(572, "TradeReportRefID");
            fieldNames.Add(573, "MatchStatus");
            fieldNames.Add(574, "MatchType");
            fieldNames.Add(575, "OddLot");
            fieldNames.Add(576, "NoClearingInstructions");
            fieldNames.Add(577, "ClearingInstruction");
            fieldNames.Add(578, "TradeInputSource");
            fieldNames.Add(579, "TradeInputDevice");
            fieldNames.Add(580, "NoDates");
            fieldNames.Add(582, "CustOrderCapacity");
            fieldNames.Add(583, "ClOrdLinkID");
            fieldNames.Add(584, "MassStatusReqID");
            fieldNames.Add(585, "MassStatusReqType");
            fieldNames.Add(586, "OrigOrdModTime");
            fieldNames.Add(587, "LegSettlType");
            fieldNames.Add(588, "LegSettlDate");
            fieldNames.Add(589, "DayBookingInst");
            fieldNames.Add(590, "BookingUnit");
            fieldNames.Add(591, "PreallocMethod");
            fieldNames.Add(592, "UnderlyingCountryOfIssue");
            fieldNames.Add(593, "UnderlyingStateOrProvinceOfIssue");
            fieldNames.Add(594, "UnderlyingLocaleOfIssue");
            fieldNames.Add(595, "UnderlyingInstrRegistry");
            fieldNames.Add(596, "LegCountryOfIssue");
            fieldNames.Add(597, "LegStateOrProvinceOfIssue");
            fieldNames.Add(598, "LegLocaleOfIssue");
            fieldNames.Add(599, "LegInstrRegistry");
            fieldNames.Add(600, "LegSymbol");
            fieldNames.Add(601, "LegSymbolSfx");
            fieldNames.Add(602, "LegSecurityID");
            fieldNames.Add(603, "LegSecurityIDSource");
            fieldNames.Add(604, "NoLegSecurityAltID");
            fieldNames.Add(605, "LegSecurityAltID");
            fieldNames.Add(606, "LegSecurityAltIDSource");
            fieldNames.Add(607, "LegProduct");
            fieldNames.Add(608, "LegCFICode");
            fieldNames.Add(609, "LegSecurityType");
            fieldNames.Add(610, "LegMaturityMonthYear");
            fieldNames.Add(611, "LegMaturityDate");
            fieldNames.Add(612, "LegStrikePrice");
            fieldNames.Add(613, "LegOptAttribute");
            fieldNames.Add(614, "LegContractMultiplier");
            fieldNames.Add(615, "LegCouponRate");
            fieldNames.Add(616, "LegSecurityExchange");
            fieldNames.Add(617, "LegIssuer");
            fieldNames.Add(618, "EncodedLegIssuerLen");
            fieldNames.Add(619, "EncodedLegIssuer");
            fieldNames.Add(620, "LegSecurityDesc");
            fieldNames.Add(621, "EncodedLegSecurityDescLen");
            fieldNames.Add(622, "EncodedLegSecurityDesc");
            fieldNames.Add(623, "LegRatioQty");
            fieldNames.Add(624, "LegSide");
            fieldNames.Add(625, "TradingSessionSubID");
            fieldNames.Add(626, "AllocType");
            fieldNames.Add(627, "NoHops");
            fieldNames.Add(628, "HopCompID");
            fieldNames.Add(629, "HopSendingTime");
            fieldNames.Add(630, "HopRefID");
            fieldNames.Add(631, "MidPx");
            fieldNames.Add(632, "BidYield");
            fieldNames.Add(633, "MidYield");
            fieldNames.Add(634, "OfferYield");
            fieldNames.Add(635, "ClearingFeeIndicator");
            fieldNames.Add(637, "LegLastPx");
            fieldNames.Add(638, "PriorityIndicator");
            fieldNames.Add(639, "PriceImprovement");
            fieldNames.Add(640, "Price2");
            fieldNames.Add(641, "LastForwardPoints2");
            fieldNames.Add(642, "BidForwardPoints2");
            fieldNames.Add(643, "OfferForwardPoints2");
            fieldNames.Add(644, "RFQReqID");
            fieldNames.Add(645, "MktBidPx");
            fieldNames.Add(646, "MktOfferPx");
            fieldNames.Add(647, "MinBidSize");
            fieldNames.Add(648, "MinOfferSize");
            fieldNames.Add(649, "QuoteStatusReqID");
            fieldNames.Add(650, "LegalConfirm");
            fieldNames.Add(651, "UnderlyingLastPx");
            fieldNames.Add(652, "UnderlyingLastQty");
            fieldNames.Add(654, "LegRefID");
            fieldNames.Add(655, "ContraLegRefID");
            fieldNames.Add(656, "SettlCurrBidFxRate");
            fieldNames.Add(657, "SettlCurrOfferFxRate");
            fieldNames.Add(658, "QuoteRequestRejectReason");
            fieldNames.Add(659, "SideComplianceID");
            fieldNames.Add(660, "AcctIDSource");
            fieldNames.Add(661, "AllocAcctIDSource");
            fieldNames.Add(662, "BenchmarkPrice");
            fieldNames.Add(663, "BenchmarkPriceType");
            fieldNames.Add(664, "ConfirmID");
            fieldNames.Add(665, "ConfirmStatus");
            fieldNames.Add(666, "ConfirmTransType");
            fieldNames.Add(667, "ContractSettlMonth");
            fieldNames.Add(668, "DeliveryForm");
            fieldNames.Add(669, "LastParPx");
            fieldNames.Add(670, "NoLegAllocs");
            fieldNames.Add(671, "LegAllocAccount");
            fieldNames.Add(672, "LegIndividualAllocID");
            fieldNames.Add(673, "LegAllocQty");
            fieldNames.Add(674, "LegAllocAcctIDSource");
            fieldNames.Add(675, "LegSettlCurrency");
            fieldNames.Add(676, "LegBenchmarkCurveCurrency");
            fieldNames.Add(677, "LegBenchmarkCurveName");
            fieldNames.Add(678, "LegBenchmarkCurvePoint");
            fieldNames.Add(679, "LegBenchmarkPrice");
            fieldNames.Add(680, "LegBenchmarkPriceType");
            fieldNames.Add(681, "LegBidPx");
            fieldNames.Add(682, "LegIOIQty");
            fieldNames.Add(683, "NoLegStipulations");
            fieldNames.Add(684, "LegOfferPx");
            fieldNames.Add(685, "LegOrderQty");
            fieldNames.Add(686, "LegPriceType");
            fieldNames.Add(687, "LegQty");
            fieldNames.Add(688, "LegStipulationType");
            fieldNames.Add(689, "LegStipulationValue");
            fieldNames.Add(690, "LegSwapType");
            fieldNames.Add(691, "Pool");
            fieldNames.Add(692, "QuotePriceType");
            fieldNames.Add(693, "QuoteRespID");
            fieldNames.Add(694, "QuoteRespType");
            fieldNames.Add(695, "QuoteQualifier");
            fieldNames.Add(696, "YieldRedemptionDate");
            fieldNames.Add(697, "YieldRedemptionPrice");
            fieldNames.Add(698, "YieldRedemptionPriceType");
            fieldNames.Add(699, "BenchmarkSecurityID");
            fieldNames.Add(700, "ReversalIndicator");
            fieldNames.Add(701, "YieldCalcDate");
            fieldNames.Add(702, "NoPositions");
            fieldNames.Add(703, "PosType");
            fieldNames.Add(704, "LongQty");
            fieldNames.Add(705, "ShortQty");
            fieldNames.Add(706, "PosQtyStatus");
            fieldNames.Add(707, "PosAmtType");
            fieldNames.Add(708, "PosAmt");
            fieldNames.Add(709, "PosTransType");
            fieldNames.Add(710, "PosReqID");
            fieldNames.Add(711, "NoUnderlyings");
            fieldNames.Add(712, "PosMaintAction");
            fieldNames.Add(713, "OrigPosReqRefID");
            fieldNames.Add(714, "PosMaintRptRefID");
            fieldNames.Add(715, "ClearingBusinessDate");
            fieldNames.Add(716, "SettlSessID");
            fieldNames.Add(717, "SettlSessSubID");
            fieldNames.Add(718, "AdjustmentType");
            fieldNames.Add(719, "ContraryInstructionIndicator");
            fieldNames.Add(720, "PriorSpreadIndicator");
            fieldNames.Add(721, "PosMaintRptID");
            fieldNames.Add(722, "PosMaintStatus");
            fieldNames.Add(723, "PosMaintResult");
            fieldNames.Add(724, "PosReqType");
            fieldNames.Add(725, "ResponseTransportType");
            fieldNames.Add(726, "ResponseDestination");
            fieldNames.Add(727, "TotalNumPosReports");
            fieldNames.Add(728, "PosReqResult");
            fieldNames.Add(729, "PosReqStatus");
            fieldNames.Add(730, "SettlPrice");
            fieldNames.Add(731, "SettlPriceType");
            fieldNames.Add(732, "UnderlyingSettlPrice");
            fieldNames.Add(733, "UnderlyingSettlPriceType");
            fieldNames.Add(734, "PriorSettlPrice");
            fieldNames.Add(735, "NoQuoteQualifiers");
            fieldNames.Add(736, "AllocSettlCurrency");
            fieldNames.Add(737, "AllocSettlCurrAmt");
            fieldNames.Add(738, "InterestAtMaturity");
            fieldNames.Add(739, "LegDatedDate");
            fieldNames.Add(740, "LegPool");
            fieldNames.Add(741, "AllocInterestAtMaturity");
            fieldNames.Add(742, "AllocAccruedInterestAmt");
            fieldNames.Add(743, "DeliveryDate");
            fieldNames.Add(744, "AssignmentMethod");
            fieldNames.Add(745, "AssignmentUnit");
            fieldNames.Add(746, "OpenInterest");
            fieldNames.Add(747, "ExerciseMethod");
            fieldNames.Add(748, "TotNumTradeReports");
            fieldNames.Add(749, "TradeRequestResult");
            fieldNames.Add(750, "TradeRequestStatus");
            fieldNames.Add(751, "TradeReportRejectReason");
            fieldNames.Add(752, "SideMultiLegReportingType");
            fieldNames.Add(753, "NoPosAmt");
            fieldNames.Add(754, "AutoAcceptIndicator");
            fieldNames.Add(755, "AllocReportID");
            fieldNames.Add(756, "NoNested2PartyIDs");
            fieldNames.Add(757, "Nested2PartyID");
            fieldNames.Add(758, "Nested2PartyIDSource");
            fieldNames.Add(759, "Nested2PartyRole");
            fieldNames.Add(760, "Nested2PartySubID");
            fieldNames.Add(761, "BenchmarkSecurityIDSource");
            fieldNames.Add(762, "SecuritySubType");
            fieldNames.Add(763, "UnderlyingSecuritySubType");
            fieldNames.Add(764, "LegSecuritySubType");
            fieldNames.Add(765, "AllowableOneSidednessPct");
            fieldNames.Add(766, "AllowableOneSidednessValue");
            fieldNames.Add(767, "AllowableOneSidednessCurr");
            fieldNames.Add(768, "NoTrdRegTimestamps");
            fieldNames.Add(769, "TrdRegTimestamp");
            fieldNames.Add(770, "TrdRegTimestampType");
            fieldNames.Add(772, "ConfirmRefID");
            fieldNames.Add(773, "ConfirmType");
            fieldNames.Add(774, "ConfirmRejReason");
            fieldNames.Add(775, "BookingType");
            fieldNames.Add(776, "IndividualAllocRejCode");
            fieldNames.Add(777, "SettlInstMsgID");
            fieldNames.Add(778, "NoSettlInst");
            fieldNames.Add(779, "LastUpdateTime");
            fieldNames.Add(780, "AllocSettlInstType");
            fieldNames.Add(781, "NoSettlPartyIDs");
            fieldNames.Add(782, "SettlPartyID");
            fieldNames.Add(783, "SettlPartyIDSource");
            fieldNames.Add(784, "SettlPartyRole");
            fieldNames.Add(785, "SettlPartySubID");
            fieldNames.Add(786, "SettlPartySubIDType");
            fieldNames.Add(787, "DlvyInstType");
            fieldNames.Add(788, "TerminationType");
            fieldNames.Add(789, "NextExpectedMsgSeqNum");
            fieldNames.Add(790, "OrdStatusReqID");
            fieldNames.Add(791, "SettlInstReqID");
            fieldNames.Add(792, "SettlInstReqRejCode");
            fieldNames.Add(793, "SecondaryAllocID");
            fieldNames.Add(794, "AllocReportType");
            fieldNames.Add(795, "AllocReportRefID");
            fieldNames.Add(796, "AllocCancReplaceReason");
            fieldNames.Add(797, "CopyMsgIndicator");
            fieldNames.Add(798, "AllocAccountType");
            fieldNames.Add(799, "OrderAvgPx");
            fieldNames.Add(800, "OrderBookingQty");
            fieldNames.Add(801, "NoSettlPartySubIDs");
            fieldNames.Add(802, "NoPartySubIDs");
            fieldNames.Add(803, "PartySubIDType");
            fieldNames.Add(804, "NoNestedPartySubIDs");
            fieldNames.Add(805, "NestedPartySubIDType");
            fieldNames.Add(806, "NoNested2PartySubIDs");
            fieldNames.Add(807, "Nested2PartySubIDType");
            fieldNames.Add(808, "AllocIntermedReqType");
            fieldNames.Add(810, "UnderlyingPx");
            fieldNames.Add(811, "PriceDelta");
            fieldNames.Add(812, "ApplQueueMax");
            fieldNames.Add(813, "ApplQueueDepth");
            fieldNames.Add(814, "ApplQueueResolution");
            fieldNames.Add(815, "ApplQueueAction");
            fieldNames.Add(816, "NoAltMDSource");
            fieldNames.Add(817, "AltMDSourceID");
            fieldNames.Add(818, "SecondaryTradeReportID");
            fieldNames.Add(819, "AvgPxIndicator");
            fieldNames.Add(820, "TradeLinkID");
            fieldNames.Add(821, "OrderInputDevice");
            fieldNames.Add(822, "UnderlyingTradingSessionID");
            fieldNames.Add(823, "UnderlyingTradingSessionSubID");
            fieldNames.Add(824, "TradeLegRefID");
            fieldNames.Add(825, "ExchangeRule");
            fieldNames.Add(826, "TradeAllocIndicator");
            fieldNames.Add(827, "ExpirationCycle");
            fieldNames.Add(828, "TrdType");
            fieldNames.Add(829, "TrdSubType");
            fieldNames.Add(830, "TransferReason");
            fieldNames.Add(831, "AsgnReqID");
            fieldNames.Add(832, "TotNumAssignmentReports");
            fieldNames.Add(833, "AsgnRptID");
            fieldNames.Add(834, "ThresholdAmount");
            fieldNames.Add(835, "PegMoveType");
            fieldNames.Add(836, "PegOffsetType");
            fieldNames.Add(837, "PegLimitType");
            fieldNames.Add(838, "PegRoundDirection");
            fieldNames.Add(839, "PeggedPrice");
            fieldNames.Add(840, "PegScope");
            fieldNames.Add(841, "DiscretionMoveType");
            fieldNames.Add(842, "DiscretionOffsetType");
            fieldNames.Add(843, "DiscretionLimitType");
            fieldNames.Add(844, "DiscretionRoundDirection");
            fieldNames.Add(845, "DiscretionPrice");
            fieldNames.Add(846, "DiscretionScope");
            fieldNames.Add(847, "TargetStrategy");
            fieldNames.Add(848, "TargetStrategyParameters");
            fieldNames.Add(849, "ParticipationRate");
            fieldNames.Add(850, "TargetStrategyPerformance");
            fieldNames.Add(851, "LastLiquidityInd");
            fieldNames.Add(852, "PublishTrdIndicator");
            fieldNames.Add(853, "ShortSaleReason");
            fieldNames.Add(854, "QtyType");
            fieldNames.Add(855, "SecondaryTrdType");
            fieldNames.Add(856, "TradeReportType");
            fieldNames.Add(857, "AllocNoOrdersType");
            fieldNames.Add(858, "SharedCommission");
            fieldNames.Add(859, "ConfirmReqID");
            fieldNames.Add(860, "AvgParPx");
            fieldNames.Add(861, "ReportedPx");
            fieldNames.Add(862, "NoCapacities");
            fieldNames.Add(863, "OrderCapacityQty");
            fieldNames.Add(864, "NoEvents");
            fieldNames.Add(865, "EventType");
            fieldNames.Add(866, "EventDate");
            fieldNames.Add(867, "EventPx");
            fieldNames.Add(868, "EventText");
            fieldNames.Add(869, "PctAtRisk");
            fieldNames.Add(870, "NoInstrAttrib");
            fieldNames.Add(871, "InstrAttribType");
            fieldNames.Add(872, "InstrAttribValue");
            fieldNames.Add(873, "DatedDate");
            fieldNames.Add(874, "InterestAccrualDate");
            fieldNames.Add(875, "CPProgram");
            fieldNames.Add(876, "CPRegType");
            fieldNames.Add(877, "UnderlyingCPProgram");
            fieldNames.Add(878, "UnderlyingCPRegType");
            fieldNames.Add(879, "UnderlyingQty");
            fieldNames.Add(880, "TrdMatchID");
            fieldNames.Add(881, "SecondaryTradeReportRefID");
            fieldNames.Add(882, "UnderlyingDirtyPrice");
            fieldNames.Add(883, "UnderlyingEndPrice");
            fieldNames.Add(884, "UnderlyingStartValue");
            fieldNames.Add(885, "UnderlyingCurrentValue");
            fieldNames.Add(886, "UnderlyingEndValue");
            fieldNames.Add(887, "NoUnderlyingStips");
            fieldNames.Add(888, "UnderlyingStipType");
            fieldNames.Add(889, "UnderlyingStipValue");
            fieldNames.Add(890, "MaturityNetMoney");
            fieldNames.Add(891, "MiscFeeBasis");
            fieldNames.Add(892, "TotNoAllocs");
            fieldNames.Add(893, "LastFragment");
            fieldNames.Add(894, "CollReqID");
            fieldNames.Add(895, "CollAsgnReason");
            fieldNames.Add(896, "CollInquiryQualifier");
            fieldNames.Add(897, "NoTrades");
            fieldNames.Add(898, "MarginRatio");
            fieldNames.Add(899, "MarginExcess");
            fieldNames.Add(900, "TotalNetValue");
            fieldNames.Add(901, "CashOutstanding");
            fieldNames.Add(902, "CollAsgnID");
            fieldNames.Add(903, "CollAsgnTransType");
            fieldNames.Add(904, "CollRespID");
            fieldNames.Add(905, "CollAsgnRespType");
            fieldNames.Add(906, "CollAsgnRejectReason");
            fieldNames.Add(907, "CollAsgnRefID");
            fieldNames.Add(908, "CollRptID");
            fieldNames.Add(909, "CollInquiryID");
            fieldNames.Add(910, "CollStatus");
            fieldNames.Add(911, "TotNumReports");
            fieldNames.Add(912, "LastRptRequested");
            fieldNames.Add(913, "AgreementDesc");
            fieldNames.Add(914, "AgreementID");
            fieldNames.Add(915, "AgreementDate");
            fieldNames.Add(916, "StartDate");
            fieldNames.Add(917, "EndDate");
            fieldNames.Add(918, "AgreementCurrency");
            fieldNames.Add(919, "DeliveryType");
            fieldNames.Add(920, "EndAccruedInterestAmt");
            fieldNames.Add(921, "StartCash");
            fieldNames.Add(922, "EndCash");
            fieldNames.Add(923, "UserRequestID");
            fieldNames.Add(924, "UserRequestType");
            fieldNames.Add(925, "NewPassword");
            fieldNames.Add(926, "UserStatus");
            fieldNames.Add(927, "UserStatusText");
            fieldNames.Add(928, "StatusValue");
            fieldNames.Add(929, "StatusText");
            fieldNames.Add(930, "RefCompID");
            fieldNames.Add(931, "RefSubID");
            fieldNames.Add(932, "NetworkResponseID");
            fieldNames.Add(933, "NetworkRequestID");
            fieldNames.Add(934, "LastNetworkResponseID");
            fieldNames.Add(935, "NetworkRequestType");
            fieldNames.Add(936, "NoCompIDs");
            fieldNames.Add(937, "NetworkStatusResponseType");
            fieldNames.Add(938, "NoCollInquiryQualifier");
            fieldNames.Add(940, "AffirmStatus");
            fieldNames.Add(941, "UnderlyingStrikeCurrency");
            fieldNames.Add(942, "LegStrikeCurrency");
            fieldNames.Add(943, "TimeBracket");
            fieldNames.Add(944, "CollAction");
            fieldNames.Add(945, "CollInquiryStatus");
            fieldNames.Add(946, "CollInquiryResult");
            fieldNames.Add(947, "StrikeCurrency");
            fieldNames.Add(948, "NoNested3PartyIDs");
            fieldNames.Add(949, "Nested3PartyID");
            fieldNames.Add(950, "Nested3PartyIDSource");
            fieldNames.Add(951, "Nested3PartyRole");
            fieldNames.Add(952, "NoNested3PartySubIDs");
            fieldNames.Add(953, "Nested3PartySubID");
            fieldNames.Add(954, "Nested3PartySubIDType");
            fieldNames.Add(955, "LegContractSettlMonth");
            fieldNames.Add(956, "LegInterestAccrualDate");
            // After 956 the tags resume at 1057, with no entries in between in either table apart
            // from 1003 in commonFieldNames. A tag in that range, for example 1000, gives "1000".
            fieldNames.Add(1057, "AggressorIndicator");
            fieldNames.Add(1115, "OrderCategory");
            fieldNames.Add(1180, "ApplID");
            fieldNames.Add(1181, "ApplSeqNum");
            fieldNames.Add(5001, "ExchangeQuoteID");
            fieldNames.Add(5205, "CustomRiskData");
            fieldNames.Add(5206, "CustomOrderDate");
            fieldNames.Add(5207, "CustomScheduled");
            fieldNames.Add(5208, "CustomScheduledRequest");
            fieldNames.Add(5209, "CustomCancelPreviousRequest");
            fieldNames.Add(5210, "CustomOriginalExecType");
            fieldNames.Add(5500, "CustomUserID");
            fieldNames.Add(5501, "CustomParentOrderID");
            fieldNames.Add(5502, "CustomClientID");
            fieldNames.Add(5503, "CustomExecID");
            fieldNames.Add(5504, "CustomParentExecID");
            fieldNames.Add(5505, "CustomAccountAlias");
            fieldNames.Add(5706, "FixedRate");
            fieldNames.Add(5975, "OrderLinkID");
            fieldNames.Add(9757, "OrigOrdQty");
            fieldNames.Add(10016, "BMFInternal");
            fieldNames.Add(10029, "BTSFinalTxOrdStatus");
            fieldNames.Add(10033, "OrigSecondaryOrderID");
            fieldNames.Add(20768, "CountCrossOrders");
            fieldNames.Add(20769, "BidAskOnTheBook");
            fieldNames.Add(20770, "ForceCompletion");
            fieldNames.Add(20771, "MaxReplaces");
            fieldNames.Add(20772, "OfferInterval");
            fieldNames.Add(20773, "ResetOrder");
            fieldNames.Add(20774, "IgnoredQty");
            fieldNames.Add(20775, "MaxParticipationRate");
            fieldNames.Add(20776, "MinParticipationRate");
            fieldNames.Add(20777, "LegMaxParticipationRate");
            fieldNames.Add(20778, "LegIgnoredQuantity");
            fieldNames.Add(20779, "LegBidAskOnTheBookDepth");
            fieldNames.Add(20780, "LegCashOrdQty");
            fieldNames.Add(20781, "SpreadMethod");
            fieldNames.Add(20782, "TargetSpread");
            fieldNames.Add(20783, "WaitLeg");
            fieldNames.Add(20784, "CompensateCoefficient");
            fieldNames.Add(20785, "CancelOffersOutsideDepth");
            fieldNames.Add(20786, "BidAskOnTheBookWithMargin");
            fieldNames.Add(20787, "LegMaxLostPriceDiff");
            fieldNames.Add(20788, "StartLimit");
            fieldNames.Add(20789, "StartPx");
            fieldNames.Add(20790, "MarketValue");
            fieldNames.Add(20791, "ExecutedValue");
            fieldNames.Add(20792, "UsedValue");
            fieldNames.Add(20793, "MarketVolume");
            fieldNames.Add(20794, "IsShort");
            fieldNames.Add(20795, "ShortQuantity");
            fieldNames.Add(20796, "ShortPrice");
            fieldNames.Add(20797, "IsOverrun");
            fieldNames.Add(20798, "LegLastShares");
            fieldNames.Add(20800, "LegCumQty");
            fieldNames.Add(20801, "LegAvgPx");
            fieldNames.Add(20802, "LegOpenQty");
            fieldNames.Add(20803, "LegOpenPx");
            fieldNames.Add(20804, "MultipleOffers");
            fieldNames.Add(20805, "WaitLargerSide");
            fieldNames.Add(20840, "WouldPx");
            fieldNames.Add(20847, "BidOnAuction");
            fieldNames.Add(35002, "CancelOnDisconnectType");
            fieldNames.Add(35003, "CODTimeoutWindow");
            // Tag 35006 is named in this table and has a value block in getFieldValueName for
            // codes "1" and "2".
            fieldNames.Add(35006, "QuoteStatusResponseTo");
            fieldNames.Add(35022, "ExchangeOrderID");
            fieldNames.Add(35023, "ExchangeExecID");
            fieldNames.Add(35024, "LastPxInIssuedCurrency");
            fieldNames.Add(35025, "PriceInIssuedCurrency");
            fieldNames.Add(35026, "ExchangeSecondaryOrderID");
            fieldNames.Add(35033, "EntryPointSequenceResetUnknownField");
            fieldNames.Add(35048, "ThresholdPercent");
            // Tags 35542, 35544 and 35545 are named here, while their neighbour 35543 is in
            // commonFieldNames. All four have value blocks in getFieldValueName.
            fieldNames.Add(35542, "PrivateSide");
            fieldNames.Add(35544, "PrivateQuantity");
            fieldNames.Add(35545, "StatusRFQ");
            fieldNames.Add(35549, "QuoteDuration");
            fieldNames.Add(35551, "ExternalRFQIndicator");


            // The MsgType table. Keys are the exact code strings, and insertion order does not
            // matter to lookups. Any new code must be unique with letter case counting, since "a"
            // and "A" are already separate keys.
            messageTypeNames = new Dictionary<string, string>();
            // Tag 35 value "8" resolves here: getFieldValueName(35, "8", true) returns
            // "ExecutionReport<8>", and getMessageTypeName("8") returns "ExecutionReport".
            messageTypeNames.Add("8", "ExecutionReport");
            messageTypeNames.Add("G", "OrderModificationRequest");
            messageTypeNames.Add("D", "NewSingleOrder");
            messageTypeNames.Add("F", "OrderCancelRequest");
            // Lowercase "s" is a different key from uppercase "S" (Quote) further down, because
            // the default string comparer does not fold case.
            messageTypeNames.Add("s", "NewOrderCross");
            // Multi-character codes such as "UE", and the three-letter "UBB" to "UBD", are whole
            // keys. A longer code never matches by prefix, so "UBBX" is returned as "UBBX".
            messageTypeNames.Add("UE", "NewOrderBatch");
            messageTypeNames.Add("0", "Heartbeat");
            messageTypeNames.Add("9", "OrderCancelReject");
            messageTypeNames.Add("UBB", "ExtQuoteRequest");
            messageTypeNames.Add("UBC", "ExtQuote");
            messageTypeNames.Add("UBD", "ExQuoteStatusReport");
            messageTypeNames.Add("1", "TestRequest");
            messageTypeNames.Add("2", "ResendRequest");
            messageTypeNames.Add("3", "Reject");
            messageTypeNames.Add("4", "SequenceReset");
            messageTypeNames.Add("5", "Logout");
            messageTypeNames.Add("6", "Indication");
            messageTypeNames.Add("7", "Advertisement");
            // "A" (Logon) and lowercase "a" (QuoteStatusRequest) coexist. Passing the wrong case
            // yields the other message's name instead of a miss, so callers must keep the code's
            // case as received.
            messageTypeNames.Add("A", "Logon");
            messageTypeNames.Add("B", "News");
            messageTypeNames.Add("C", "Email");
            messageTypeNames.Add("E", "NewOrderList");
            messageTypeNames.Add("H", "OrderStatusRequest");
            messageTypeNames.Add("J", "Allocation");
            messageTypeNames.Add("K", "ListCancelRequest");
            messageTypeNames.Add("L", "ListExecute");
            messageTypeNames.Add("M", "ListStatusRequest");
            messageTypeNames.Add("N", "ListStatus");
            messageTypeNames.Add("P", "AllocationACK");
            messageTypeNames.Add("Q", "DKTrade");
            messageTypeNames.Add("R", "QuoteRequest");
            messageTypeNames.Add("S", "Quote");
            messageTypeNames.Add("T", "SettlementInstructions");
            messageTypeNames.Add("V", "MarketDataRequest");
            messageTypeNames.Add("W", "MarketDataSnapshotFullRefresh");
            messageTypeNames.Add("X", "MarketDataIncrementalRefresh");
            messageTypeNames.Add("Y", "MarketDataRequestReject");
            messageTypeNames.Add("Z", "QuoteCancel");
            messageTypeNames.Add("a", "QuoteStatusRequest");
            messageTypeNames.Add("b", "MassQuoteAcknowledgement");
            messageTypeNames.Add("c", "SecurityDefinitionRequest");
            messageTypeNames.Add("d", "SecurityDefinition");
            messageTypeNames.Add("e", "SecurityStatusRequest");
            messageTypeNames.Add("f", "SecurityStatus");
            messageTypeNames.Add("g", "TradingSessionStatusRequest");
            messageTypeNames.Add("h", "TradingSessionStatus");
            messageTypeNames.Add("i", "MassQuote");
            messageTypeNames.Add("j", "BusinessMessageReject");
            messageTypeNames.Add("k", "BidRequest");
            messageTypeNames.Add("l", "BidResponse");
            messageTypeNames.Add("m", "ListStrikePrice");
            messageTypeNames.Add("o", "RegistrationInstructions");
            messageTypeNames.Add("p", "RegistrationInstructionsResponse");
            messageTypeNames.Add("q", "OrderMassCancelRequest");
            messageTypeNames.Add("r", "OrderMassCancelReport");
            messageTypeNames.Add("t", "CrossOrderModificationRequest");
            messageTypeNames.Add("u", "CrossOrderCancelRequest");
            messageTypeNames.Add("v", "SecurityTypeRequest");
            messageTypeNames.Add("w", "SecurityTypes");
            messageTypeNames.Add("x", "SecurityListRequest");
            messageTypeNames.Add("y", "SecurityList");
            messageTypeNames.Add("z", "DerivativeSecurityListRequest");
            // Codes from "AA" onwards are two letters long. Single "A" is a separate key, so a
            // two-letter code is never confused with its first letter.
            messageTypeNames.Add("AA", "DerivativeSecurityList");
            messageTypeNames.Add("AB", "NewOrderMultileg");
            messageTypeNames.Add("AC", "MultilegOrderModificationRequest");
            messageTypeNames.Add("AD", "TradeCaptureReportRequest");
            messageTypeNames.Add("AE", "TradeCaptureReport");
            messageTypeNames.Add("AF", "OrderMassStatusRequest");
            messageTypeNames.Add("AG", "QuoteRequestReject");
            messageTypeNames.Add("AH", "RFQRequest");
            messageTypeNames.Add("AI", "QuoteStatusReport");
            messageTypeNames.Add("AJ", "QuoteResponse");
            messageTypeNames.Add("AK", "Confirmation");
            messageTypeNames.Add("AL", "PositionMaintenanceRequest");
            messageTypeNames.Add("AM", "PositionMaintenanceReport");
            messageTypeNames.Add("AN", "RequestForPositions");
            messageTypeNames.Add("AO", "RequestForPositionsAck");
            messageTypeNames.Add("AP", "PositionReport");
            messageTypeNames.Add("AQ", "TradeCaptureReportRequestAck");
            messageTypeNames.Add("AR", "TradeCaptureReportAck");
            messageTypeNames.Add("AS", "AllocationResponse");
            messageTypeNames.Add("AT", "AllocationResponseAck");
            messageTypeNames.Add("AU", "ConfirmationAck");
            messageTypeNames.Add("AV", "SettlementInstructionRequest");
            messageTypeNames.Add("AW", "AssignmentReport");
            messageTypeNames.Add("AX", "CollateralRequest");
            messageTypeNames.Add("AY", "CollateralAssignment");
            messageTypeNames.Add("AZ", "CollateralResponse");
            messageTypeNames.Add("BA", "CollateralReport");
            messageTypeNames.Add("BB", "CollateralInquiry");
            messageTypeNames.Add("BC", "NetworkStatusRequest");
            messageTypeNames.Add("BD", "NetworkStatusResponse");
            messageTypeNames.Add("BE", "UserRequest");
            messageTypeNames.Add("BF", "UserResponse");
            messageTypeNames.Add("BG", "CollateralInquiryAck");
            messageTypeNames.Add("BH", "ConfirmationRequest");
        }

        /// <summary>
        /// Resolves a tag number to its label by trying commonFieldNames, then fieldNames, then
        /// falling back to the tag's decimal text. The key is an int, so the lookups cannot throw,
        /// and the result is never null. For example, 44 is found in the first table and gives
        /// "Price". 12 misses there, is found in the second and gives "Commission". 24 is in
        /// neither and gives "24".
        /// </summary>
        public static string getFieldName(int fieldTag)
        {
            string fieldName = null;
            // The common table is searched first. On a hit its label returns at once and the
            // second table is never consulted, which is what would let a common entry override the
            // same tag added to fieldNames.
            if (commonFieldNames.TryGetValue(fieldTag, out fieldName))
            {
                return fieldName;
            }

            // Reached only when the first table missed. That miss reset fieldName to null, and
            // this second TryGetValue overwrites it again.
            if (fieldNames.TryGetValue(fieldTag, out fieldName))
            {
                return fieldName;
            }

            // The fallback when both tables miss is the tag number itself as text, so output for
            // an unknown tag still shows which tag it was: 101 becomes "101". A miss is never
            // signalled by null; the only sign is that the result equals the number's text.
            return fieldTag.ToString();
        }

        /// <summary>
        /// Wraps getFieldName and, when appendTag is true, adds the tag in angle brackets after the
        /// label. The tag is appended even when no label was found, so an unknown tag repeats
        /// itself: 38 gives "OrderQty&lt;38&gt;", while 24 gives "24&lt;24&gt;". With appendTag
        /// false, the result is identical to the one-argument overload.
        /// </summary>
        public static string getFieldName(int fieldTag, bool appendTag)
        {
            if (appendTag)
            {
                // getFieldName runs once here, and ToString formats the tag the same way as the
                // fallback inside it, which is why an unknown tag shows the same number twice.
                return getFieldName(fieldTag) + "<" + fieldTag.ToString() + ">";
            }

            return getFieldName(fieldTag);
        }

        /// <summary>
        /// Maps a coded value of a specific tag to a readable constant name. An else-if chain on
        /// fieldTag picks at most one block, and inside it fieldValue is compared by exact,
        /// case-sensitive string equality against each known code, returning on the first match.
        /// Codes are neither parsed nor trimmed, so "01" or " 1" never match "1". A tag with no
        /// block, an unknown code, or a code that belongs to another tag's list falls through to
        /// the final return, which hands the value back unchanged.
        /// </summary>
        public static string getFieldValueName(int fieldTag, string fieldValue)
        {
            // ExecTransType codes 0 to 3. The name NEW also appears under tags 39, 150 and 434,
            // and CANCEL under 150 and 434, each for their own codes. A translated value alone
            // therefore does not tell which field it came from; pair it with getFieldName for
            // that.
            if (fieldTag == 20)
            {
                // Equals is called on fieldValue itself, so a null value throws
                // NullReferenceException here and at the first test of every block below. The
                // exception is tag 35, whose null value goes to the dictionary lookup instead.
                if (fieldValue.Equals("0"))
                {
                    // Each match returns immediately and skips the rest of the block. No code
                    // appears twice within one block, so the order of the comparisons never
                    // changes a result.
                    return "NEW";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "CANCEL";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "CORRECT";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "STATUS";
                }
            }
            else if (fieldTag == 21)
            {
                // HandlInst codes 1 to 4. (21, "3") returns "MANUAL", while (21, "0") matches
                // nothing and returns "0".
                if (fieldValue.Equals("1"))
                {
                    return "AUTO_EXECUTION_PRIVATE";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "AUTO_EXECUTION_PUBLIC";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "MANUAL";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "ALGO";
                }
            }
            else if (fieldTag == 22)
            {
                // SecurityIDSource codes: digits 1 to 9 and upper-case letters A to J. "8" is
                // tested first, although it sits between "7" and "9"; since the codes are
                // distinct, the order changes no result. Letters must be upper case, so "a"
                // returns "a".
                if (fieldValue.Equals("8"))
                {
                    return "EXCHANGE_SYMBOL";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "CUSIP";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "SEDOL";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "QUIK";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "ISIN_NUMBER";
                }
                else if (fieldValue.Equals("5"))
                {
                    return "RIC";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "ISOCURR";
                }
                else if (fieldValue.Equals("7"))
                {
                    return "ISOCOUNTRY";
                }
                else if (fieldValue.Equals("9"))
                {
                    return "CTA";
                }
                else if (fieldValue.Equals("A"))
                {
                    return "BLMBRG";
                }
                else if (fieldValue.Equals("B"))
                {
                    return "WERTPAPIER";
                }
                else if (fieldValue.Equals("C"))
                {
                    return "DUTCH";
                }
                else if (fieldValue.Equals("D"))
                {
                    return "VALOREN";
                }
                else if (fieldValue.Equals("E"))
                {
                    return "SICOVAM";
                }
                else if (fieldValue.Equals("F"))
                {
                    return "BELGIAN";
                }
                else if (fieldValue.Equals("G"))
                {
                    return "COMMON";
                }
                else if (fieldValue.Equals("H"))
                {
                    return "CLEARING_HOUSE";
                }
                else if (fieldValue.Equals("I"))
                {
                    return "FPML";
                }
                else if (fieldValue.Equals("J"))
                {
                    return "OPTION_PRICE_REPORTIN_GAUTHORITY";
                }
            }
            else if (fieldTag == 35)
            {
                // MsgType values are not listed inline. The whole value goes to getMessageTypeName
                // and its result is returned directly, so an unknown type such as "ZZ" comes back
                // as "ZZ" from that method, not from the final return below. A null value reaches
                // Dictionary.TryGetValue there and throws ArgumentNullException.
                return getMessageTypeName(fieldValue);
            }
            else if (fieldTag == 39)
            {
                // OrdStatus codes, listed out of sequence: after 0, 1, 2, 4, 5 and 8 come C, R and
                // Z, then 7, 3, 6, 9, A, B, D and E. For example, (39, "2") returns "FILLED" and
                // (39, "Z") returns "PREVIOUS_FINAL_STATE". A caller holding the status as a char
                // must pass it as a one-character string.
                if (fieldValue.Equals("0"))
                {
                    return "NEW";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "PARTIALLY_FILLED";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "FILLED";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "CANCELED";
                }
                else if (fieldValue.Equals("5"))
                {
                    return "REPLACED";
                }
                else if (fieldValue.Equals("8"))
                {
                    return "REJECTED";
                }
                else if (fieldValue.Equals("C"))
                {
                    return "EXPIRED";
                }
                else if (fieldValue.Equals("R"))
                {
                    return "RESTATED";
                }
                else if (fieldValue.Equals("Z"))
                {
                    return "PREVIOUS_FINAL_STATE";
                }
                else if (fieldValue.Equals("7"))
                {
                    return "STOPPED";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "DONE";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "PENDING_CANCEL";
                }
                else if (fieldValue.Equals("9"))
                {
                    return "SUSPENDED";
                }
                else if (fieldValue.Equals("A"))
                {
                    return "PENDING_NEW";
                }
                else if (fieldValue.Equals("B"))
                {
                    return "CALCULATED";
                }
                else if (fieldValue.Equals("D"))
                {
                    return "ACCEPTED_FOR_BIDDING";
                }
                else if (fieldValue.Equals("E"))
                {
                    return "PENDING_REPLACE";
                }
            }
            else if (fieldTag == 40)
            {
                // OrdType codes. "K", "A", "P" and "W" are checked straight after "1" to "4",
                // before the remaining digits and letters. Letters not listed, such as N, O or Q,
                // fall through. (40, "2") returns "LIMIT" and (40, "K") returns
                // "MARKET_WITH_LEFTOVER_AS_LIMIT".
                if (fieldValue.Equals("1"))
                {
                    return "MARKET";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "LIMIT";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "STOP";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "STOP_LIMIT";
                }
                else if (fieldValue.Equals("K"))
                {
                    return "MARKET_WITH_LEFTOVER_AS_LIMIT";
                }
                else if (fieldValue.Equals("A"))
                {
                    return "ON_CLOSE";
                }
                else if (fieldValue.Equals("P"))
                {
                    return "PEGGED";
                }
                else if (fieldValue.Equals("W"))
                {
                    return "RETAIL_LIQUIDITY_PROVIDER";
                }
                else if (fieldValue.Equals("5"))
                {
                    return "MARKET_ON_CLOSE";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "WITH_OR_WITHOUT";
                }
                else if (fieldValue.Equals("7"))
                {
                    return "LIMIT_OR_BETTER";
                }
                else if (fieldValue.Equals("8"))
                {
                    return "LIMIT_WITH_OR_WITHOUT";
                }
                else if (fieldValue.Equals("9"))
                {
                    return "ONB_ASIS";
                }
                else if (fieldValue.Equals("B"))
                {
                    return "LIMIT_ON_CLOSE";
                }
                else if (fieldValue.Equals("C"))
                {
                    return "FOREX_MARKET";
                }
                else if (fieldValue.Equals("D"))
                {
                    return "PREVIOUSLY_QUOTED";
                }
                else if (fieldValue.Equals("E"))
                {
                    return "PREVIOUSLY_INDICATED";
                }
                else if (fieldValue.Equals("F"))
                {
                    return "FOREX_LIMIT";
                }
                else if (fieldValue.Equals("G"))
                {
                    return "FOREX_SWAP";
                }
                else if (fieldValue.Equals("H"))
                {
                    return "FOREX_PREVIOUSLY_QUOTED";
                }
                else if (fieldValue.Equals("I"))
                {
                    return "FUNARI";
                }
                else if (fieldValue.Equals("J"))
                {
                    return "MARKET_IF_TOUCHED";
                }
                else if (fieldValue.Equals("L"))
                {
                    return "PREVIOUS_FUND_VALUATION_POINT";
                }
                else if (fieldValue.Equals("M"))
                {
                    return "NEXT_FUND_VALUATION_POINT";
                }
            }
            else if (fieldTag == 54)
            {
                // Side codes 1 to 9 and A to G. (54, "1") returns "BUY" and (54, "5") returns
                // "SELL_SHORT". Through the three-argument overload, the second becomes
                // "SELL_SHORT<5>".
                if (fieldValue.Equals("1"))
                {
                    return "BUY";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "SELL";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "BUY_MINUS";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "SELL_PLUS";
                }
                else if (fieldValue.Equals("5"))
                {
                    return "SELL_SHORT";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "SELL_SHORT_EXEMPT";
                }
                else if (fieldValue.Equals("7"))
                {
                    return "UNDISCLOSED";
                }
                else if (fieldValue.Equals("8"))
                {
                    return "CROSS";
                }
                else if (fieldValue.Equals("9"))
                {
                    return "CROSS_SHORT";
                }
                else if (fieldValue.Equals("A"))
                {
                    return "CROSS_SHORT_EXEMPT";
                }
                else if (fieldValue.Equals("B"))
                {
                    return "AS_DEFINED";
                }
                else if (fieldValue.Equals("C"))
                {
                    return "OPPOSITE";
                }
                else if (fieldValue.Equals("D"))
                {
                    return "SUBSCRIBE";
                }
                else if (fieldValue.Equals("E"))
                {
                    return "REDEEM";
                }
                else if (fieldValue.Equals("F"))
                {
                    return "LEND_FINANCING";
                }
                else if (fieldValue.Equals("G"))
                {
                    return "BORROW_FINANCING";
                }
            }
            else if (fieldTag == 59)
            {
                // TimeInForce codes 0 to 7 and A, with "2" and "5" tested last. (59, "6") returns
                // "GOOD_TILL_DATE", and a code outside this set, such as "8", is returned as "8".
                if (fieldValue.Equals("0"))
                {
                    return "DAY";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "GOOD_TILL_CANCEL";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "IMMEDIATE_OR_CANCEL";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "FILL_OR_KILL";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "GOOD_TILL_DATE";
                }
                else if (fieldValue.Equals("7"))
                {
                    return "AT_THE_CLOSE";
                }
                else if (fieldValue.Equals("A"))
                {
                    return "GOOD_FOR_AUCTION";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "AT_THE_OPENING";
                }
                else if (fieldValue.Equals("5"))
                {
                    return "GOOD_TILL_CROSSING";
                }
            }
            else if (fieldTag == 102)
            {
                // CxlRejReason codes. "99" is compared as a whole two-character string, so only
                // that exact text matches, not "099" or "9". Here "BROKER_OPTION" belongs to code
                // "2", while under tag 103 the same name belongs to code "0", so a name cannot be
                // turned back into a code without knowing the tag.
                if (fieldValue.Equals("2"))
                {
                    return "BROKER_OPTION";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "UNKNOWN_ORDER";
                }
                else if (fieldValue.Equals("0"))
                {
                    return "TOO_LATE";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "ALREADY_PENDING_CANCEL_OR_REPLACE";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "UNABLE_TO_PROCESS";
                }
                else if (fieldValue.Equals("5"))
                {
                    return "ORIGORDMODTIMEMISMATCH";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "DUPLICATE_CLORDID";
                }
                else if (fieldValue.Equals("99"))
                {
                    return "OTHER";
                }
            }
            else if (fieldTag == 103)
            {
                // OrdRejReason codes, including two-digit ones. Comparison is whole-string, so "1"
                // and the codes "10" to "15" never shadow one another, whatever their order: (103,
                // "1") returns "UNKNOWN_SYMBOL" and (103, "11") returns
                // "UNSUPPORTED_ORDER_CHARACTERISTIC". UNKNOWN_ORDER is code "5" here but code "1"
                // under tag 102.
                if (fieldValue.Equals("0"))
                {
                    return "BROKER_OPTION";
                }
                else if (fieldValue.Equals("5"))
                {
                    return "UNKNOWN_ORDER";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "UNKNOWN_SYMBOL";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "EXCHANGE_CLOSED";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "EXCEEDSLIM";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "TOO_LATE_TO_ENTER";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "DUPLICATE_ORDER";
                }
                else if (fieldValue.Equals("7"))
                {
                    return "DUPLICATE_VERBAL_ORDER";
                }
                else if (fieldValue.Equals("8"))
                {
                    return "STALE";
                }
                else if (fieldValue.Equals("9"))
                {
                    return "TRADE_ALONG_REQUIRED";
                }
                else if (fieldValue.Equals("10"))
                {
                    return "INVALID_INVESTOR_ID";
                }
                else if (fieldValue.Equals("11"))
                {
                    return "UNSUPPORTED_ORDER_CHARACTERISTIC";
                }
                else if (fieldValue.Equals("12"))
                {
                    return "SURVEILLENCE";
                }
                else if (fieldValue.Equals("13"))
                {
                    return "INCORRECT_QUANTITY";
                }
                else if (fieldValue.Equals("14"))
                {
                    return "INCORRECT_ALLOCATED_QUANTITY";
                }
                else if (fieldValue.Equals("15"))
                {
                    return "UNKNOWN_ACCOUNTS";
                }
                else if (fieldValue.Equals("99"))
                {
                    return "OTHER";
                }
            }
            else if (fieldTag == 150)
            {
                // ExecType codes. Some names resemble the OrdStatus name for the same code but are
                // spelled differently: "C" gives "EXPIRE" here and "EXPIRED" under tag 39. Text
                // comparisons on results must use the exact string for each tag. (150, "F")
                // returns "TRADE", while "1" and "2" have no entry and come back unchanged.
                if (fieldValue.Equals("5"))
                {
                    return "REPLACE";
                }
                else if (fieldValue.Equals("F"))
                {
                    return "TRADE";
                }
                else if (fieldValue.Equals("0"))
                {
                    return "NEW";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "CANCEL";
                }
                else if (fieldValue.Equals("8"))
                {
                    return "REJECT";
                }
                else if (fieldValue.Equals("L"))
                {
                    return "TRIGGERED";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "DONE";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "PENDING_CANCEL";
                }
                else if (fieldValue.Equals("7"))
                {
                    return "STOP";
                }
                else if (fieldValue.Equals("9"))
                {
                    return "SUSPEND";
                }
                else if (fieldValue.Equals("A"))
                {
                    return "PENDING_NEW";
                }
                else if (fieldValue.Equals("B"))
                {
                    return "CALCULATED";
                }
                else if (fieldValue.Equals("C"))
                {
                    return "EXPIRE";
                }
                else if (fieldValue.Equals("D"))
                {
                    return "RESTATE";
                }
                else if (fieldValue.Equals("E"))
                {
                    return "PENDING_REPLACE";
                }
                else if (fieldValue.Equals("G"))
                {
                    return "TRADE_CORRECT";
                }
                else if (fieldValue.Equals("H"))
                {
                    return "TRADE_CANCEL";
                }
                else if (fieldValue.Equals("I"))
                {
                    return "ORDER_STATUS";
                }
                else if (fieldValue.Equals("J"))
                {
                    return "ASSIGN_TRADER";
                }
            }
            else if (fieldTag == 378)
            {
                // ExecRestatementReason codes: "8", then a 100-series and a 200-series. The
                // 100-series has gaps, so "104" and "106" have no entry and are returned as they
                // are. (378, "103") returns "SELF_TRADING_PREVENTION".
                if (fieldValue.Equals("8"))
                {
                    return "MARKET_OPTION";
                }
                else if (fieldValue.Equals("100"))
                {
                    return "CANCEL_ON_HARD_DISCONNECTION";
                }
                else if (fieldValue.Equals("101"))
                {
                    return "CANCEL_ON_TERMINATE";
                }
                else if (fieldValue.Equals("102"))
                {
                    return "CANCEL_ON_DISCONNECT_AND_TERMINATE";
                }
                else if (fieldValue.Equals("103"))
                {
                    return "SELF_TRADING_PREVENTION";
                }
                else if (fieldValue.Equals("105"))
                {
                    return "CANCEL_FROM_FIRMSOFT";
                }
                else if (fieldValue.Equals("107"))
                {
                    return "CANCEL_RESTING_ORDER_ON_SELF_TRADE";
                }
                else if (fieldValue.Equals("200"))
                {
                    return "MARKET_MAKER_PROTECTION";
                }
                else if (fieldValue.Equals("201"))
                {
                    return "RISK_MANAGEMENT_CANCELLATION";
                }
                else if (fieldValue.Equals("202"))
                {
                    return "ORDER_MASS_ACTION_FROM_CLIENT_REQUEST";
                }
                else if (fieldValue.Equals("203"))
                {
                    return "CANCEL_ORDER_DUE_TO_OPERATIONAL_ERROR";
                }
                else if (fieldValue.Equals("204"))
                {
                    return "ORDER_CANCELLED_DUE_TO_OPERATIONAL_ERROR";
                }
                else if (fieldValue.Equals("205"))
                {
                    return "CANCEL_ORDER_FIRMSOFT_DUE_TO_OPERATIONAL_ERROR";
                }
                else if (fieldValue.Equals("206"))
                {
                    return "ORDER_CANCELLED_FIRMSOFT_DUE_TO_OPERATIONAL_ERROR";
                }
                else if (fieldValue.Equals("207"))
                {
                    return "MASS_CANCEL_ORDER_DUE_TO_OPERATIONAL_ERROR_REQUEST";
                }
                else if (fieldValue.Equals("208"))
                {
                    return "MASS_CANCEL_ORDER_DUE_TO_OPERATIONAL_ERROR_EFFECTIVE";
                }
                else if (fieldValue.Equals("209"))
                {
                    return "CANCEL_ON_MIDPOINT_BROKER_ONLY_REMOVAL";
                }
            }
            else if (fieldTag == 434)
            {
                // CxlRejResponseTo codes 0 to 2. The labels overlap with other tags' names;
                // "REPLACE" is also ExecType "5", so a result string alone does not identify the
                // field.
                if (fieldValue.Equals("0"))
                {
                    return "NEW";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "CANCEL";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "REPLACE";
                }
            }
            else if (fieldTag == 447)
            {
                if (fieldValue.Equals("D"))
                {
                    return "PROPRIETARY_CUSTOM_CODE";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "KOREANINVESTORID";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "TAIWANESEQUALIFIED";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "TAIWANESETRADINGACCT";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "MCDNUMBER";
                }
                else if (fieldValue.Equals("5"))
                {
                    return "CHINESEBSHARE";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "UKNATIONALINSPENNUMBER";
                }
                else if (fieldValue.Equals("7"))
                {
                    return "USSOCIALSECURITY";
                }
                else if (fieldValue.Equals("8"))
                {
                    return "USEMPLOYERIDNUMBER";
                }
                else if (fieldValue.Equals("9"))
                {
                    return "AUSTRALIANBUSINESSNUMBER";
                }
                else if (fieldValue.Equals("A"))
                {
                    return "AUSTRALIANTAXFILENUMBER";
                }
                else if (fieldValue.Equals("B"))
                {
                    return "BIC";
                }
                else if (fieldValue.Equals("C"))
                {
                    return "ACCPTMARKETPART";
                }
                else if (fieldValue.Equals("E"))
                {
                    return "ISOCODE";
                }
                else if (fieldValue.Equals("F"))
                {
                    return "SETTLENTLOC";
                }
                else if (fieldValue.Equals("G"))
                {
                    return "MIC";
                }
                else if (fieldValue.Equals("H"))
                {
                    return "CSDPARTCODE";
                }
                else if (fieldValue.Equals("I"))
                {
                    return "DIRECTEDDEFINEDISITC";
                }
            }
            else if (fieldTag == 452)
            {
                // PartyRole codes, the longest block. "7", "36" and "54" are checked first. The
                // run from 1 to 39 then covers every number except 23, and only "46" and "99"
                // follow. (452, "36") returns "ENTERING_TRADER" and (452, "23") returns "23".
                // Codes are compared as text, so "07" does not match "7".
                if (fieldValue.Equals("7"))
                {
                    return "ENTERING_FIRM";
                }
                else if (fieldValue.Equals("36"))
                {
                    return "ENTERING_TRADER";
                }
                else if (fieldValue.Equals("54"))
                {
                    return "ENTERING_FIRM_NAME";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "EXECUTING_FIRM";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "BROKER_OF_CREDIT";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "CLIENT_ID";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "CLEARING_FIRM";
                }
                else if (fieldValue.Equals("5"))
                {
                    return "INVESTOR_ID";
                }
                else if (fieldValue.Equals("6"))
                {
                    return "INTRODUCING_FIRM";
                }
                else if (fieldValue.Equals("8"))
                {
                    return "LOCATE_LENDING_FIRM";
                }
                else if (fieldValue.Equals("9"))
                {
                    return "FUND_MANAGER_CLIENT_ID";
                }
                else if (fieldValue.Equals("10"))
                {
                    return "SETTLEMENTLOCATION";
                }
                else if (fieldValue.Equals("11"))
                {
                    return "INITIATINGTRADER";
                }
                else if (fieldValue.Equals("12"))
                {
                    return "EXECUTING_TRADER";
                }
                else if (fieldValue.Equals("13"))
                {
                    return "ORDERORIGINATOR";
                }
                else if (fieldValue.Equals("14"))
                {
                    return "GIVEUPCLEARINGFIRM";
                }
                else if (fieldValue.Equals("15"))
                {
                    return "CORRESPONDANTCLEARINGFIRM";
                }
                else if (fieldValue.Equals("16"))
                {
                    return "EXECUTINGSYSTEM";
                }
                else if (fieldValue.Equals("17"))
                {
                    return "CONTRAFIRM";
                }
                else if (fieldValue.Equals("18"))
                {
                    return "CONTRACLEARINGFIRM";
                }
                else if (fieldValue.Equals("19"))
                {
                    return "SPONSORINGFIRM";
                }
                else if (fieldValue.Equals("20"))
                {
                    return "UNDRCONTRAFIRM";
                }
                else if (fieldValue.Equals("21"))
                {
                    return "CLEARINGORGANIZATION";
                }
                else if (fieldValue.Equals("22"))
                {
                    return "EXCHANGE";
                }
                else if (fieldValue.Equals("24"))
                {
                    return "CUSTOMERACCOUNT";
                }
                else if (fieldValue.Equals("25"))
                {
                    return "CORRESPONDENTCLEARINGORGANIZATION";
                }
                else if (fieldValue.Equals("26"))
                {
                    return "CORRESPONDENTBROKER";
                }
                else if (fieldValue.Equals("27"))
                {
                    return "BUYERSELLERRECEIVERDELIVERER";
                }
                else if (fieldValue.Equals("28"))
                {
                    return "CUSTODIAN";
                }
                else if (fieldValue.Equals("29"))
                {
                    return "INTERMEDIARY";
                }
                else if (fieldValue.Equals("30"))
                {
                    return "AGENT";
                }
                else if (fieldValue.Equals("31"))
                {
                    return "SUBCUSTODIAN";
                }
                else if (fieldValue.Equals("32"))
                {
                    return "BENEFICIARY";
                }
                else if (fieldValue.Equals("33"))
                {
                    return "INTERESTEDPARTY";
                }
                else if (fieldValue.Equals("34"))
                {
                    return "REGULATORYBODY";
                }
                else if (fieldValue.Equals("35"))
                {
                    return "LIQUIDITYPROVIDER";
                }
                else if (fieldValue.Equals("37"))
                {
                    return "CONTRATRADER";
                }
                else if (fieldValue.Equals("38"))
                {
                    return "POSITIONACCOUNT";
                }
                else if (fieldValue.Equals("39"))
                {
                    return "ALLOCENTITY";
                }
                else if (fieldValue.Equals("46"))
                {
                    return "FOREIGN_FIRM";
                }
                else if (fieldValue.Equals("99"))
                {
                    return "ORIGINATING_MARKET";
                }
            }
            else if (fieldTag == 549)
            {
                // CrossType codes 1 to 4. (549, "2") returns
                // "EXECUTED_PARTIALLY_AND_THE_REST_IS_CANCELLED", and any other value is returned
                // as given.
                if (fieldValue.Equals("1"))
                {
                    return "EXECUTED_COMPLETELY_OR_NOT";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "EXECUTED_PARTIALLY_AND_THE_REST_IS_CANCELLED";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "PARTIALLY_EXECUTED_WITH_THE_UNFILLED_PORTIONS_REMAINING_ACTIVE";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "EXECUTED_WITH_EXISTING_ORDERS_WITH_THE_SAME_PRICE";
                }
            }
            else if (fieldTag == 550)
            {
                // CrossPrioritization codes 0 to 2. (550, "1") returns "BUY_SIDE_IS_PRIORITIZED".
                // "NONE" for code "0" is the same text that tag 35539 returns for its own code
                // "0".
                if (fieldValue.Equals("0"))
                {
                    return "NONE";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "BUY_SIDE_IS_PRIORITIZED";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "SELL_SIDE_IS_PRIORITIZED";
                }
            }
            else if (fieldTag == 1373)
            {
                // MassActionType codes 2 to 4 only. "1" has no entry and returns "1", while (1373,
                // "3") returns "CANCEL_ORDERS".
                if (fieldValue.Equals("2"))
                {
                    return "RELEASE_ORDERS_FROM_SUSPENSION";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "CANCEL_ORDERS";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "CANCEL_AND_SUSPEND_ORDERS";
                }
            }
            else if (fieldTag == 1375)
            {
                // (1375, "0") returns "REJECTED" and (1375, "1") returns "ACCEPTED". Any other
                // value, including "2", is returned unchanged.
                if (fieldValue.Equals("0"))
                {
                    return "REJECTED";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "ACCEPTED";
                }
            }
            else if (fieldTag == 1376)
            {
                // MassActionRejectReason codes 0, 8 and 99 only. Codes between them, such as "1"
                // or "9", are returned as given.
                if (fieldValue.Equals("0"))
                {
                    return "MASS_ACTION_NOT_SUPPORTED";
                }
                else if (fieldValue.Equals("8"))
                {
                    return "INVALID_OR_UNKNOWN_MARKET_SEGMENT";
                }
                else if (fieldValue.Equals("99"))
                {
                    return "OTHER";
                }
            }
            else if (fieldTag == 35006)
            {
                // (35006, "2") returns "QUOTE"; a value such as "3" has no entry and is returned
                // unchanged.
                if (fieldValue.Equals("1"))
                {
                    return "QUOTE_REQUEST";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "QUOTE";
                }
            }
            else if (fieldTag == 35487)
            {
                // RoutingInstruction codes 1 to 4. (35487, "4") returns "BROKER_ONLY_REMOVAL",
                // with the label returned exactly as written here.
                if (fieldValue.Equals("1"))
                {
                    return "RETAIL_LIQUIDITY_TAKER";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "RLP_WAIVED_PRIORITY";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "BROKER_ONLY";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "BROKER_ONLY_REMOVAL";
                }
            }
            else if (fieldTag == 35539)
            {
                // SelfTradePreventionInstruction codes 0 to 3. (35539, "3") returns
                // "CANCEL_BOTH_ORDERS", and "0" returns "NONE".
                if (fieldValue.Equals("0"))
                {
                    return "NONE";
                }
                else if (fieldValue.Equals("1"))
                {
                    return "CANCEL_AGGRESSOR_ORDER";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "CANCEL_RESTING_ORDER";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "CANCEL_BOTH_ORDERS";
                }
            }
            else if (fieldTag == 35542)
            {
                // Tags 35542, 35543 and 35544 all use "1" for a SHOW_ name and "2" for a HIDE_
                // name, and 35544 adds codes 3 and 4.
                if (fieldValue.Equals("1"))
                {
                    return "SHOW_SIDE";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "HIDE_SIDE";
                }
            }
            else if (fieldTag == 35543)
            {
                // commonFieldNames names tag 35543 "PrivatePrice/MarketSegmentReceivedTime", but
                // this block decodes only "1" and "2". Any other value, for example a time string,
                // falls through and is returned verbatim.
                if (fieldValue.Equals("1"))
                {
                    return "SHOW_PRICE";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "HIDE_PRICE";
                }
            }
            else if (fieldTag == 35544)
            {
                // PrivateQuantity codes 1 to 4, where 3 and 4 show or hide both together. (35544,
                // "4") returns "HIDE_BOTH".
                if (fieldValue.Equals("1"))
                {
                    return "SHOW_QUANTITY";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "HIDE_QUANTITY";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "SHOW_BOTH";
                }
                else if (fieldValue.Equals("4"))
                {
                    return "HIDE_BOTH";
                }
            }
            else if (fieldTag == 35545)
            {
                // StatusRFQ codes 1 to 3, the last tag tested in the chain. (35545, "2") returns
                // "MODIFY_REQUEST_OR_QUOTE". A new tag block can go anywhere in the chain, since
                // each tag value is tested only once and no two tests overlap.
                if (fieldValue.Equals("1"))
                {
                    return "NEW_REQUEST_OR_QUOTE";
                }
                else if (fieldValue.Equals("2"))
                {
                    return "MODIFY_REQUEST_OR_QUOTE";
                }
                else if (fieldValue.Equals("3"))
                {
                    return "CANCEL_REQUEST_OR_QUOTE";
                }
            }


            // The common exit for every miss. For example, (20, "4") enters the tag 20 block,
            // matches none of its four codes, skips the rest of the else-if chain and returns "4".
            // Tags without a block, such as 44, also return their value unchanged, including a
            // null value, which comes back as null. An empty value matches no code and comes back
            // empty.
            return fieldValue;
        }

        /// <summary>
        /// Translates the value and, if appendValue is true and a translation was found, adds the
        /// raw code in angle brackets: (54, "1", true) gives "BUY&lt;1&gt;". Unlike the
        /// getFieldName overload, nothing is appended on a miss, so (54, "X", true) gives "X" and
        /// not "X&lt;X&gt;".
        /// </summary>
        public static string getFieldValueName(int fieldTag, string fieldValue, bool appendValue)
        {
            // The two-argument overload does all the decoding, and this method only decides
            // whether to decorate its result.
            string fieldName = getFieldValueName(fieldTag, fieldValue);
            // A miss is detected by comparing the result with the input, because the two-argument
            // method signals a miss only by returning its argument. appendValue is tested first,
            // so with it false the comparison never runs. With it true, a null result from a tag
            // without a block makes fieldName.Equals throw NullReferenceException.
            if (appendValue && !fieldName.Equals(fieldValue))
            {
                return fieldName + "<" + fieldValue + ">";
            }

            // Reached on a miss or when appendValue is false; either way, the result is exactly
            // what the two-argument overload returned.
            return fieldName;
        }

        /// <summary>
        /// Looks up a MsgType code in messageTypeNames and returns its name, or the code itself
        /// when the table has no entry. The comparison is exact and case-sensitive: "D" gives
        /// "NewSingleOrder", "d" gives "SecurityDefinition", and "DD" gives "DD". A null code makes
        /// TryGetValue throw ArgumentNullException.
        /// </summary>
        public static string getMessageTypeName(string msgType)
        {
            string messageTypeName = null;
            // TryGetValue does one hashed lookup and leaves messageTypeName null on a miss, which
            // is why the miss path returns msgType rather than the variable.
            if (messageTypeNames.TryGetValue(msgType, out messageTypeName))
            {
                return messageTypeName;
            }

            // Returning the input on a miss keeps the tag 35 output of getFieldValueName readable
            // for any code. It also lets the three-argument overload detect the miss by equality
            // and add no "<code>" suffix: (35, "ZZ", true) gives "ZZ".
            return msgType;
        }

    }

}
