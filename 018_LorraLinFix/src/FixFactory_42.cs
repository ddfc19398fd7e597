/*
 * Creates FIX 4.2 message objects, each a message-specific mapper over a fresh
 * DefaultMappedFieldSet that uses a FieldIndexMapper chosen per message type. Init must run first:
 * it builds every FieldIndexMapper once. Of the 28 mappers, 24 use the standard header as in-order
 * tags, the trailer after the auto block, and auto mapping up to MaxAutoFieldTag, while four order
 * and trade messages get their own explicit lists. Each New* method reuses the shared mapper,
 * builds the message and sets BeginString through AssignBasicFields, and NewMessage(MsgType)
 * dispatches by type to those methods.
 */
using System;
using LorraLin.Logging;

namespace LorraLin.Fix
{
	/// <summary>
	/// Two rules must be obeyed:
	/// 1) indexMapper.FromField(FieldTag.XYZ) has to reflect order in which those fields are requested in XYZFieldMap constructor (first field requested
	/// is assigned with 0, second requested is assigned with 1, etc.)
	/// 2) XYZ.GetField(int index), XYZ.GetInt(int index), etc. methods have to call IndexMapper.ToField(int index) in order to resolve FieldTag from int
	/// </summary>
	public class FixFactory_42 : IFixFactory
	{
		/// <summary>
		/// One mapper per message type, created by Init and shared by every message of that type;
		/// each stays null until Init runs. They are protected so that an overriding Init can
		/// replace individual layouts.
		/// </summary>
		protected FieldIndexMapper _newsIndexMapper;
		protected FieldIndexMapper _logonIndexMapper;
		protected FieldIndexMapper _logoutIndexMapper;
		protected FieldIndexMapper _rejectIndexMapper;
		/// <summary>
		/// Layout for the generic MessageMapper returned by NewMessage() and by the default case of
		/// NewMessage(MsgType).
		/// </summary>
		protected FieldIndexMapper _messageIndexMapper;
		protected FieldIndexMapper _sequenceResetMapper;
		protected FieldIndexMapper _heartbeatIndexMapper;
		protected FieldIndexMapper _testRequestIndexMapper;
		protected FieldIndexMapper _securityListIndexMapper;
		protected FieldIndexMapper _resendRequestIndexMapper;
		protected FieldIndexMapper _newOrderSingleIndexMapper;
		protected FieldIndexMapper _newOrderMultilegIndexMapper;
		protected FieldIndexMapper _executionReportIndexMapper;
		protected FieldIndexMapper _orderCancelRejectIndexMapper;
		protected FieldIndexMapper _tradeCaptureReportIndexMapper;
		protected FieldIndexMapper _orderCancelRequestIndexMapper;
		protected FieldIndexMapper _securityListRequestIndexMapper;
		protected FieldIndexMapper _orderCancelReplaceRequestIndexMapper;
		protected FieldIndexMapper _multilegOrderCancelReplaceRequestIndexMapper;
		protected FieldIndexMapper _businessMessageRejectEventIndexMapper;
		protected FieldIndexMapper _marketDataSnapshotIndexMapper;
		protected FieldIndexMapper _marketDataIncrementalRefreshIndexMapper;
		protected FieldIndexMapper _securityStatusIndexMapper;
		protected FieldIndexMapper _orderMassStatusRequestMapper;
		protected FieldIndexMapper _marketDataRequestIndexMapper;
		protected FieldIndexMapper _marketDataRequestRejectIndexMapper;
		protected FieldIndexMapper _networkStatusResponseIndexMapper;
		protected FieldIndexMapper _dontKnowTradeMapper;


		private bool _useAsciiStrings;
		/// <summary>
		/// Read only when Init builds the mappers. With 10000 and the 30-tag header, a default
		/// mapper's auto block spans indexes 30 to 10030 and the trailer starts at 10031.
		/// </summary>
		private int _maxAutoFieldTag = 10000;
		/// <summary>
		/// Copied onto every new message by AssignBasicFields; nothing in this class changes it.
		/// </summary>
		private string _beginString = "FIX.4.2";

		/// <summary>
		/// Leaves every mapper null; Init has to be called before messages are created.
		/// </summary>
		public FixFactory_42()
		{
		}

		public string BeginString
		{
			get { return _beginString; }
		}

		/// <summary>
		/// Sets the highest field tag to be auto-detected.
		/// Those tags are mapped based on number only (not order) and do not require explicit definition (which saves time when developing) but
		/// will be included and possibly parsed in each message.
		/// Once known, unused fields should be excluded either from inheritance list or they can be explicitly ommitted in message constructors.
		/// </summary>
		public int MaxAutoFieldTag
		{
			get { return _maxAutoFieldTag; }
			// Takes effect only on the next Init call; mappers that were already built keep the
			// limit they were built with.
			set { _maxAutoFieldTag = value; }
		}
		public bool UseAsciiStrings
		{
			get { return _useAsciiStrings; }
			set { _useAsciiStrings = value; }
		}


		/// <summary>
		/// Always false; the setter discards the value.
		/// </summary>
		public bool GroupsAtEndOfMsg
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Builds every mapper from scratch, replacing any from an earlier call. Each constructor
		/// call reads _maxAutoFieldTag, so all mappers get the value current at this call.
		/// </summary>
		public virtual void Init()
		{
			// in order for this to work this needs to be done first
			_messageIndexMapper = CreateMsgIndexMapper();
			// Each call creates a separate instance with the same layout, so these types have
			// equal layouts but do not share mapper objects.
			_securityListIndexMapper = CreateMsgIndexMapper();
			_securityListRequestIndexMapper = CreateMsgIndexMapper();
			_heartbeatIndexMapper = CreateMsgIndexMapper();
			_resendRequestIndexMapper = CreateMsgIndexMapper();
			_testRequestIndexMapper = CreateMsgIndexMapper();
			_newsIndexMapper = CreateMsgIndexMapper();
			_logonIndexMapper = CreateMsgIndexMapper();
			_logoutIndexMapper = CreateMsgIndexMapper();
			_rejectIndexMapper = CreateMsgIndexMapper();
			_orderCancelRejectIndexMapper = CreateMsgIndexMapper();
			_marketDataRequestIndexMapper = CreateMsgIndexMapper();
			_networkStatusResponseIndexMapper = CreateMsgIndexMapper();
			_dontKnowTradeMapper = CreateMsgIndexMapper();

			// The NewOrderSingle body is listed explicitly: the first array, then Instrument,
			// UnderlyingInstrument and OrderQtyData in that order, so ClOrdID gets index 0. No
			// header or trailer is listed, so those tags reach this layout only through auto
			// mapping and must not exceed MaxAutoFieldTag, or lookups throw.
			_newOrderSingleIndexMapper = new FieldIndexMapper( true, _maxAutoFieldTag, null,
			                                                   new[]
			                                                   {
			                                                   	new[]
			                                                   	{
			                                                   		( int )FieldTag.ClOrdID,
			                                                   		( int )FieldTag.SecondaryClOrdID,
			                                                   		( int )FieldTag.ClOrdLinkID,
			                                                   		( int )FieldTag.TradeOriginationDate,
			                                                   		( int )FieldTag.TradeDate,
			                                                   		( int )FieldTag.Account,
			                                                   		( int )FieldTag.AcctIDSource,
			                                                   		( int )FieldTag.AccountType,
			                                                   		( int )FieldTag.DayBookingInst,
			                                                   		( int )FieldTag.BookingUnit,
			                                                   		( int )FieldTag.AllocID,
			                                                   		( int )FieldTag.NoAllocs,
			                                                   		( int )FieldTag.AllocAccount,
			                                                   		( int )FieldTag.AllocAcctIDSource,
			                                                   		( int )FieldTag.AllocSettlCurrency,
			                                                   		( int )FieldTag.IndividualAllocID,
			                                                   		( int )FieldTag.AllocQty,
			                                                   		( int )FieldTag.SettlType,
			                                                   		( int )FieldTag.SettlDate,
			                                                   		( int )FieldTag.CashMargin,
			                                                   		( int )FieldTag.ClearingFeeIndicator,
			                                                   		( int )FieldTag.HandlInst,
			                                                   		( int )FieldTag.ExecInst,
			                                                   		( int )FieldTag.MinQty,
			                                                   		( int )FieldTag.MaxFloor,
			                                                   		( int )FieldTag.ExDestination,
			                                                   		( int )FieldTag.NoTradingSessions,
			                                                   		( int )FieldTag.TradingSessionID,
			                                                   		( int )FieldTag.TradingSessionSubID,
			                                                   		( int )FieldTag.ProcessCode,
			                                                   		( int )FieldTag.NoUnderlyings,
			                                                   		( int )FieldTag.PrevClosePx,
			                                                   		( int )FieldTag.Side,
			                                                   		( int )FieldTag.LocateReqd,
			                                                   		( int )FieldTag.TransactTime,
			                                                   		( int )FieldTag.QtyType,
			                                                   		( int )FieldTag.OrdType,
			                                                   		( int )FieldTag.PriceType,
			                                                   		( int )FieldTag.Price,
			                                                   		( int )FieldTag.StopPx,
			                                                   		( int )FieldTag.Currency,
			                                                   		( int )FieldTag.ComplianceID,
			                                                   		( int )FieldTag.SolicitedFlag,
			                                                   		( int )FieldTag.IOIID,
			                                                   		( int )FieldTag.QuoteID,
			                                                   		( int )FieldTag.TimeInForce,
			                                                   		( int )FieldTag.EffectiveTime,
			                                                   		( int )FieldTag.ExpireDate,
			                                                   		( int )FieldTag.ExpireTime,
			                                                   		( int )FieldTag.GTBookingInst,
			                                                   		( int )FieldTag.OrderCapacity,
			                                                   		( int )FieldTag.OrderRestrictions,
			                                                   		( int )FieldTag.CustOrderCapacity,
			                                                   		( int )FieldTag.ForexReq,
			                                                   		( int )FieldTag.SettlCurrency,
			                                                   		( int )FieldTag.BookingType,
			                                                   		( int )FieldTag.Text,
			                                                   		( int )FieldTag.EncodedTextLen,
			                                                   		( int )FieldTag.EncodedText,
			                                                   		( int )FieldTag.SettlDate2,
			                                                   		( int )FieldTag.OrderQty2,
			                                                   		( int )FieldTag.Price2,
			                                                   		( int )FieldTag.PositionEffect,
			                                                   		( int )FieldTag.CoveredOrUncovered,
			                                                   		( int )FieldTag.MaxShow,
			                                                   		( int )FieldTag.TargetStrategy,
			                                                   		( int )FieldTag.TargetStrategyParameters,
			                                                   		( int )FieldTag.ParticipationRate,
			                                                   		( int )FieldTag.CancellationRights,
			                                                   		( int )FieldTag.MoneyLaunderingStatus,
			                                                   		( int )FieldTag.RegistID,
			                                                   		( int )FieldTag.Designation
			                                                   	},
			                                                	FieldIndexMapper.Instrument,
			                                                	FieldIndexMapper.UnderlyingInstrument,
			                                                	FieldIndexMapper.OrderQtyData
			                                                } );

			// Multileg orders and execution reports use the plain header/trailer layout rather
			// than a listed body.
			_newOrderMultilegIndexMapper = CreateMsgIndexMapper();
			_executionReportIndexMapper = CreateMsgIndexMapper();

			// Only NoSides, Side and OrderID are named (indexes 0, 1 and 2); every other tag,
			// header tags included, is auto-mapped.
			_tradeCaptureReportIndexMapper = new FieldIndexMapper( true, _maxAutoFieldTag, null, new[] { new[] { ( int )FieldTag.NoSides, ( int )FieldTag.Side, ( int )FieldTag.OrderID }, } );

			_businessMessageRejectEventIndexMapper = CreateMsgIndexMapper();

			// OrigClOrdID takes index 0, followed by the same three shared blocks as
			// NewOrderSingle; header and trailer tags again depend on auto mapping.
			_orderCancelRequestIndexMapper = new FieldIndexMapper
				( true, _maxAutoFieldTag, null, new[]
				{
					new[]
					{
						( int )FieldTag.OrigClOrdID,
						( int )FieldTag.OrderID,
						( int )FieldTag.ClOrdID,
						( int )FieldTag.SecondaryClOrdID,
						( int )FieldTag.ClOrdLinkID,
						( int )FieldTag.ListID,
						( int )FieldTag.OrigOrdModTime,
						( int )FieldTag.Account,
						( int )FieldTag.AcctIDSource,
						( int )FieldTag.AccountType,
						( int )FieldTag.NoUnderlyings,
						( int )FieldTag.Side,
						( int )FieldTag.TransactTime,
						( int )FieldTag.ComplianceID,
						( int )FieldTag.Text,
						( int )FieldTag.EncodedTextLen,
						( int )FieldTag.EncodedText,
					},
					FieldIndexMapper.Instrument,
					FieldIndexMapper.UnderlyingInstrument,
					FieldIndexMapper.OrderQtyData
				} );

			// OrderID, TradeOriginationDate, TradeDate and OrigClOrdID come ahead of ClOrdID, so
			// ClOrdID has index 4 here against 0 in NewOrderSingle. Only the tag, not the index,
			// is the same across message types.
			_orderCancelReplaceRequestIndexMapper = new FieldIndexMapper
				( true, _maxAutoFieldTag, null, new[]
				{
					new[]
					{
						( int )FieldTag.OrderID,
						( int )FieldTag.TradeOriginationDate,
						( int )FieldTag.TradeDate,
						( int )FieldTag.OrigClOrdID,
						( int )FieldTag.ClOrdID,
						( int )FieldTag.SecondaryClOrdID,
						( int )FieldTag.ClOrdLinkID,
						( int )FieldTag.ListID,
						( int )FieldTag.OrigOrdModTime,
						( int )FieldTag.Account,
						( int )FieldTag.AcctIDSource,
						( int )FieldTag.AccountType,
						( int )FieldTag.DayBookingInst,
						( int )FieldTag.BookingUnit,
						( int )FieldTag.PreallocMethod,
						( int )FieldTag.AllocID,
						( int )FieldTag.NoAllocs,
						( int )FieldTag.AllocAccount,
						( int )FieldTag.AllocAcctIDSource,
						( int )FieldTag.AllocSettlCurrency,
						( int )FieldTag.IndividualAllocID,
						( int )FieldTag.AllocQty,
						( int )FieldTag.SettlType,
						( int )FieldTag.SettlDate,
						( int )FieldTag.CashMargin,
						( int )FieldTag.ClearingFeeIndicator,
						( int )FieldTag.HandlInst,
						( int )FieldTag.ExecInst,
						( int )FieldTag.MinQty,
						( int )FieldTag.MaxFloor,
						( int )FieldTag.ExDestination,
						( int )FieldTag.NoTradingSessions,
						( int )FieldTag.TradingSessionID,
						( int )FieldTag.TradingSessionSubID,
						( int )FieldTag.NoUnderlyings,
						( int )FieldTag.Side,
						( int )FieldTag.TransactTime,
						( int )FieldTag.QtyType,
						( int )FieldTag.OrdType,
						( int )FieldTag.PriceType,
						( int )FieldTag.Price,
						( int )FieldTag.StopPx,
						( int )FieldTag.TargetStrategy,
						( int )FieldTag.TargetStrategyParameters,
						( int )FieldTag.ParticipationRate,
						( int )FieldTag.ComplianceID,
						( int )FieldTag.SolicitedFlag,
						( int )FieldTag.Currency,
						( int )FieldTag.TimeInForce,
						( int )FieldTag.EffectiveTime,
						( int )FieldTag.ExpireDate,
						( int )FieldTag.ExpireTime,
						( int )FieldTag.GTBookingInst,
						( int )FieldTag.OrderCapacity,
						( int )FieldTag.OrderRestrictions,
						( int )FieldTag.CustOrderCapacity,
						( int )FieldTag.ForexReq,
						( int )FieldTag.SettlCurrency,
						( int )FieldTag.BookingType,
						( int )FieldTag.Text,
						( int )FieldTag.EncodedTextLen,
						( int )FieldTag.EncodedText,
						( int )FieldTag.SettlDate2,
						( int )FieldTag.OrderQty2,
						( int )FieldTag.Price2,
						( int )FieldTag.PositionEffect,
						( int )FieldTag.CoveredOrUncovered,
						( int )FieldTag.MaxShow,
						( int )FieldTag.LocateReqd,
						( int )FieldTag.CancellationRights,
						( int )FieldTag.MoneyLaunderingStatus,
						( int )FieldTag.RegistID,
						( int )FieldTag.Designation
					},
					FieldIndexMapper.Instrument,
					FieldIndexMapper.UnderlyingInstrument,
					FieldIndexMapper.OrderQtyData
				} );

			// The remaining types get the default header/trailer layout. Changing one of them
			// means replacing its assignment here or in an overriding Init.
			_multilegOrderCancelReplaceRequestIndexMapper = CreateMsgIndexMapper();

			_marketDataSnapshotIndexMapper = CreateMsgIndexMapper();

			_marketDataIncrementalRefreshIndexMapper = CreateMsgIndexMapper();

			_orderMassStatusRequestMapper = CreateMsgIndexMapper();

			_sequenceResetMapper = CreateMsgIndexMapper();

			_securityStatusIndexMapper = CreateMsgIndexMapper();

			_marketDataRequestRejectIndexMapper = CreateMsgIndexMapper();
		}

		/// <summary>
		/// Returns the enum member name; a value with no named member prints as its number. It is
		/// virtual so a subclass can supply other names.
		/// </summary>
		public virtual string GetFieldTagName( FieldTag tag )
		{
			return tag.ToString();
		}

		/// <summary>
		/// Types without a case here, such as News, ResendRequest, OrderCancelRequest or
		/// DontKnowTrade, fall to the default. They come back as a plain MessageMapper with
		/// MsgType.Undefined and the header/trailer layout, not as their specific mapper.
		/// </summary>
		public IMessage NewMessage( MsgType msgType )
		{
			switch ( msgType ) {
				case MsgType.Heartbeat: return NewHeartbeat();
				case MsgType.SecurityList: return NewSecurityList();
				case MsgType.SecurityListRequest: return NewSecurityListRequest();
				case MsgType.TestRequest: return NewTestRequest();
				case MsgType.Logon: return NewLogon();
				case MsgType.Logout: return NewLogout();
				case MsgType.Reject: return NewReject();
				case MsgType.BusinessMessageReject: return NewBusinessMessageReject();
				case MsgType.TradeCaptureReport: return NewTradeCaptureReport();
				case MsgType.ExecutionReport: return NewExecutionReport();
				case MsgType.NewOrderSingle: return NewNewOrderSingle();
				case MsgType.MarketDataSnapshotFullRefresh: return NewMarketDataSnapshotFullRefresh();
				case MsgType.MarketDataIncrementalRefresh: return NewMarketDataIncrementalRefresh();
				case MsgType.SecurityStatus: return NewSecurityStatus();
				case MsgType.OrderMassStatusRequest: return NewOrderMassStatusRequest();
				case MsgType.MarketDataRequest: return NewMarketDataRequest();
				case MsgType.MarketDataRequestReject: return NewMarketDataRequestReject();
				case MsgType.SequenceReset: return NewSequenceReset();
				default: return NewMessage();
			}
		}

		public virtual IMessage NewMessage()
		{
			// Every call makes its own DefaultMappedFieldSet, so messages share a layout but not a
			// field set object.
			var msg = new MessageMapper( new DefaultMappedFieldSet( _messageIndexMapper ), MsgType.Undefined );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IHeartbeat NewHeartbeat()
		{
			// Heartbeat, security list, test request, logon, logout and reject follow this same
			// pattern, each with its own header/trailer mapper created in Init.
			var msg = new HeartbeatMapper( new DefaultMappedFieldSet( _heartbeatIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual ISecurityList NewSecurityList()
		{
			var msg = new SecurityListMapper( new DefaultMappedFieldSet( _securityListIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual ISecurityListRequest NewSecurityListRequest()
		{
			var msg = new SecurityListRequestMapper( new DefaultMappedFieldSet( _securityListRequestIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual ITestRequest NewTestRequest()
		{
			var msg = new TestRequestMapper( new DefaultMappedFieldSet( _testRequestIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual ILogon NewLogon()
		{
			var msg = new LogonMapper( new DefaultMappedFieldSet( _logonIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual ILogout NewLogout()
		{
			var msg = new LogoutMapper( new DefaultMappedFieldSet( _logoutIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IReject NewReject()
		{
			var msg = new RejectMapper( new DefaultMappedFieldSet( _rejectIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IResendRequest NewResendRequest()
		{
			var msg = new ResendRequestMapper( new DefaultMappedFieldSet( _resendRequestIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual INews NewNews()
		{
			// Goes through the BuildNewsFieldMapper hook, which throws if Init has not run and can
			// be overridden to supply a different field set.
			var msg = new NewsMapper( BuildNewsFieldMapper() );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual ITradeCaptureReport NewTradeCaptureReport()
		{
			// Uses the three-tag TradeCaptureReport layout, with everything else auto-mapped.
			var msg = new TradeCaptureReportMapper( new DefaultMappedFieldSet( _tradeCaptureReportIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual INewOrderSingle NewNewOrderSingle()
		{
			// The explicit NewOrderSingle layout arrives through its Build hook, so a subclass can
			// swap the field set without overriding this method.
			var msg = new NewOrderSingleMapper( BuildNewOrderSingleFieldMapper() );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual INewOrderMultileg NewNewOrderMultileg()
		{
			var msg = new NewOrderMultilegMapper( BuildNewOrderMultilegFieldMapper() );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IOrderCancelRequest NewOrderCancelRequest()
		{
			// Uses the explicit OrderCancelRequest layout directly, so there is no Init check on
			// this path.
			var msg = new OrderCancelRequestMapper( new DefaultMappedFieldSet( _orderCancelRequestIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IMultilegOrderCancelReplaceRequest NewMultilegOrderCancelReplaceRequest()
		{
			var msg = new MultilegOrderCancelReplaceRequestMapper( new DefaultMappedFieldSet( _multilegOrderCancelReplaceRequestIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IOrderCancelReplaceRequest NewOrderCancelReplaceRequest()
		{
			// The explicit replace layout comes through its Build hook.
			var msg = new OrderCancelReplaceRequestMapper( BuildOrderCancelReplaceRequestFieldMapper() );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IOrderCancelReject NewOrderCancelReject()
		{
			// Order cancel rejects use the header/trailer layout, supplied through a Build hook.
			var msg = new OrderCancelRejectMapper( BuildOrderCancelRejectFieldMapper() );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IExecutionReport NewExecutionReport()
		{
			var msg = new ExecutionReportMapper( new DefaultMappedFieldSet( _executionReportIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IBusinessMessageReject NewBusinessMessageReject()
		{
			var msg = new BusinessMessageRejectMapper( new DefaultMappedFieldSet( _businessMessageRejectEventIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IMarketDataSnapshot NewMarketDataSnapshotFullRefresh()
		{
			var msg = new MarketDataSnapshotMapper( new DefaultMappedFieldSet( _marketDataSnapshotIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IMarketDataIncrementalRefresh NewMarketDataIncrementalRefresh()
		{
			var msg = new MarketDataIncrementalRefreshMapper( new DefaultMappedFieldSet( _marketDataIncrementalRefreshIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		/// <summary>
		/// Uses _securityStatusIndexMapper, which Init assigns with the header/trailer layout.
		/// </summary>
		public virtual ISecurityStatus NewSecurityStatus()
		{
			var msg = new SecurityStatusMapper( new DefaultMappedFieldSet( _securityStatusIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IMarketDataRequest NewMarketDataRequest()
		{
			// true makes MDEntryTypes a single-item group that the mapper creates itself, rather
			// than one taken from the field set.
			var msg = new MarketDataRequestMapper( new DefaultMappedFieldSet( _marketDataRequestIndexMapper ), true );
			AssignBasicFields( msg );
			return msg;
		}

		/// <summary>
		/// Uses _marketDataRequestRejectIndexMapper, which Init assigns with the header/trailer layout.
		/// </summary>
		public virtual IMarketDataRequestReject NewMarketDataRequestReject()
		{
			var msg = new MarketDataRequestRejectMapper( new DefaultMappedFieldSet( _marketDataRequestRejectIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual ISequenceReset NewSequenceReset()
		{
			var msg = new SequenceResetMapper( new DefaultMappedFieldSet( _sequenceResetMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IOrderMassStatusRequest NewOrderMassStatusRequest()
		{
			var msg = new OrderMassStatusRequestMapper( new DefaultMappedFieldSet( _marketDataIncrementalRefreshIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual INetworkStatusResponse NewNetworkStatusResponse()
		{
			// NewMessage(MsgType) has no case for this type, so it is reachable only by calling
			// this method directly.
			var msg = new NetworkStatusResponseMapper( new DefaultMappedFieldSet( _networkStatusResponseIndexMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		public virtual IDontKnowTrade NewDontKnowTrade()
		{
			// Also reachable only by a direct call, because NewMessage(MsgType) has no
			// DontKnowTrade case.
			var msg = new DontKnowTradeMapper( new DefaultMappedFieldSet( _dontKnowTradeMapper ) );
			AssignBasicFields( msg );
			return msg;
		}

		/// <summary>
		/// Always returns false in this class; because it is virtual, a subclass can decode a field
		/// from the source into the set.
		/// </summary>
		public virtual bool DecodeField( IFieldSource from, IFieldSet to )
		{
			return false;
		}

		/// <summary>
		/// Each Build* hook throws ApplicationException when its mapper is still null, which
		/// catches a missing Init call. Only the New* methods that go through a hook get this
		/// check.
		/// </summary>
		protected virtual IFieldSet BuildNewsFieldMapper()
		{
			if ( _newsIndexMapper == null ) {
				throw new ApplicationException( "FixFactory is not properly initialized. Make sure Init() method was called." );
			}
			return new DefaultMappedFieldSet( _newsIndexMapper );
		}

		protected virtual IFieldSet BuildNewOrderSingleFieldMapper()
		{
			if ( _newOrderSingleIndexMapper == null ) {
				throw new ApplicationException( "FixFactory is not properly initialized. Make sure Init() method was called." );
			}
			return new DefaultMappedFieldSet( _newOrderSingleIndexMapper );
		}

		protected virtual IFieldSet BuildNewOrderMultilegFieldMapper()
		{
			if ( _newOrderMultilegIndexMapper == null ) {
				throw new ApplicationException( "FixFactory is not properly initialized. Make sure Init() method was called." );
			}
			return new DefaultMappedFieldSet( _newOrderMultilegIndexMapper );
		}

		protected virtual IFieldSet BuildOrderCancelReplaceRequestFieldMapper()
		{
			if ( _orderCancelReplaceRequestIndexMapper == null ) {
				throw new ApplicationException( "FixFactory is not properly initialized. Make sure Init() method was called." );
			}

			return new DefaultMappedFieldSet( _orderCancelReplaceRequestIndexMapper );
		}

		protected virtual IFieldSet BuildMultilegOrderCancelReplaceRequestFieldMapper()
		{
			if ( _multilegOrderCancelReplaceRequestIndexMapper == null ) {
				throw new ApplicationException( "FixFactory is not properly initialized. Make sure Init() method was called." );
			}
			return new DefaultMappedFieldSet( _multilegOrderCancelReplaceRequestIndexMapper );
		}

		protected virtual IFieldSet BuildOrderCancelRejectFieldMapper()
		{
			if ( _orderCancelRejectIndexMapper == null ) {
				throw new ApplicationException( "FixFactory is not properly initialized. Make sure Init() method was called." );
			}
			return new DefaultMappedFieldSet( _orderCancelRejectIndexMapper );
		}

		/// <summary>
		/// Runs after each message is constructed and sets BeginString from this factory. An
		/// override that skips the base call leaves that assignment out.
		/// </summary>
		protected virtual void AssignBasicFields( IMessage msg )
		{
			msg.BeginString = BeginString;
		}

		/// <summary>
		/// In this default layout MessageHeader takes indexes 0 to 29 and the auto block for tags 0
		/// to MaxAutoFieldTag starts at index 30. SignatureLength, Signature and CheckSum follow;
		/// with the default limit they get indexes 10031 to 10033.
		/// </summary>
		private FieldIndexMapper CreateMsgIndexMapper()
		{
			return new FieldIndexMapper( true, _maxAutoFieldTag, FieldIndexMapper.MessageTrailer, FieldIndexMapper.MessageHeader );
		}
	}
}
