/*
 * Builds FIX 4.4 message objects. Init() creates one FieldIndexMapper per message kind, and each
 * New method wraps the matching mapper in a new DefaultMappedFieldSet, passes that to a typed
 * message mapper, then stamps the version string through AssignBasicFields. NewMessage(MsgType)
 * dispatches a type code to those methods and falls back to a generic custom message. Every
 * message of one kind built by the same factory instance gets the same mapper object, while each
 * message gets its own field set. Init() must run before any New method: the Build helpers check
 * for this and throw, but the other New methods pass their mapper field on unchecked.
 * MaxAutoFieldTag and the ordered tag lists are read only when Init() builds the mappers, so later
 * changes do not reach mappers that already exist.
 */
using System;
using System.Collections.Generic;
using LorraLin.Logging;

namespace LorraLin.Fix
{
	/// <summary>
	/// Summary description for Fix44Factory.
	/// </summary>
	public class FixFactory_44 : IFixFactory
	{

		#region Fields for Cahced Field Ordering
		/// <summary>
		/// Each mapper stays null until Init() assigns it, and is then reused for every message of
		/// its kind until Init() runs again.
		/// </summary>
		protected FieldIndexMapper _newsIndexMapper;
		protected FieldIndexMapper _logonIndexMapper;
		protected FieldIndexMapper _logoutIndexMapper;
		protected FieldIndexMapper _rejectIndexMapper;
		protected FieldIndexMapper _messageIndexMapper;
		protected FieldIndexMapper _heartbeatIndexMapper;
		protected FieldIndexMapper _testRequestIndexMapper;
		protected FieldIndexMapper _securityListIndexMapper;
		protected FieldIndexMapper _resendRequestIndexMapper;
		protected FieldIndexMapper _sequenceResetIndexMapper;
		protected FieldIndexMapper _newOrderSingleIndexMapper;
		protected FieldIndexMapper _executionReportIndexMapper;
		protected FieldIndexMapper _orderCancelRejectIndexMapper;
		protected FieldIndexMapper _tradeCaptureReportIndexMapper;
		protected FieldIndexMapper _orderCancelRequestIndexMapper;
		protected FieldIndexMapper _securityListRequestIndexMapper;
		protected FieldIndexMapper _orderCancelReplaceRequestIndexMapper;
		protected FieldIndexMapper _multilegOrderCancelReplaceRequestIndexMapper;
		protected FieldIndexMapper _businessMessageRejectEventIndexMapper;
		protected FieldIndexMapper _marketDataRequestIndexMapper;
		protected FieldIndexMapper _marketDataRequestRejectIndexMapper;
		protected FieldIndexMapper _marketDataSnapshotIndexMapper;
		protected FieldIndexMapper _securityStatusIndexMapper;
		protected FieldIndexMapper _marketDataIncrementalRefreshIndexMapper;
		protected FieldIndexMapper _orderMassStatusRequestMapper;
		protected FieldIndexMapper _networkStatusResponseIndexMapper;
		protected FieldIndexMapper _sequenceResetMapper;
		protected FieldIndexMapper _dontKnowTradeMapper;
		#endregion

		private bool _useAsciiStrings;
		/// <summary>
		/// Tag limit passed to every FieldIndexMapper by both CreateMsgIndexMapper overloads; the
		/// default is 10000.
		/// </summary>
		private int _maxAutoFieldTag = 10000;
		private int _traillingFieldStart = 10000;
		/// <summary>
		/// Fixed version string copied into each new message by AssignBasicFields; there is no
		/// setter, so subclasses cannot change it through this property.
		/// </summary>
		private string _beginString = "FIX.4.4";

		public FixFactory_44()
		{
		}

		public string BeginString
		{
			get
			{
				return _beginString;
			}
		}

		/// <summary>
		/// Tag limit passed to the field index mappers created by Init().
		/// </summary>
		public int MaxAutoFieldTag
		{
			get
			{
				return _maxAutoFieldTag;
			}
			set
			{
				// Zero is accepted and only negative values are refused. A new value affects only
				// mappers built by a later Init() call.
				if (value < 0)
				{
					throw new ApplicationException("ManualFieldStart must be positive. Value '" + value.ToString() + "' is not allowed.");
				}
				_maxAutoFieldTag = value;
			}
		}

		/// <summary>
		/// Trail field start
		/// </summary>
		public int TraillingFieldStart
		{
			get { return _traillingFieldStart; }
			set { _traillingFieldStart = value; }
		}

		/// <summary>
		/// Forces using Ascii Strings instead of Unicode
		/// </summary>
		public bool UseAsciiStrings
		{
			get
			{
				return _useAsciiStrings;
			}
			set
			{
				_useAsciiStrings = value;
			}
		}

		/// <summary>
		/// GroupsAtEndOfMsg is not valid for this version of fix.
		/// </summary>
		public bool GroupsAtEndOfMsg
		{
			// Always false for this factory; the setter discards whatever is assigned, so setting
			// it has no effect and raises no error.
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Performs any needed initializations of variables.
		/// Should be called before using factory if not using a method that accepts parameters.
		/// Sub classes should call this method when redefining it at the begining of init process.
		/// </summary>
		public virtual void Init()
		{
			// Each call replaces every mapper, so messages created before a repeated Init() keep
			// the old mapper while later ones get the new one. These mappers use the default
			// layout: only the header group has a fixed order at the front, and the trailer group
			// comes last.
			_messageIndexMapper = CreateMsgIndexMapper();
			_securityListIndexMapper = CreateMsgIndexMapper();
			_securityListRequestIndexMapper = CreateMsgIndexMapper();
			_heartbeatIndexMapper = CreateMsgIndexMapper();
			_resendRequestIndexMapper = CreateMsgIndexMapper();
			_sequenceResetIndexMapper = CreateMsgIndexMapper();
			_testRequestIndexMapper = CreateMsgIndexMapper();
			_newsIndexMapper = CreateMsgIndexMapper();
			_logonIndexMapper = CreateMsgIndexMapper();
			_logoutIndexMapper = CreateMsgIndexMapper();
			_rejectIndexMapper = CreateMsgIndexMapper();
			_orderCancelRejectIndexMapper = CreateMsgIndexMapper();
			_networkStatusResponseIndexMapper = CreateMsgIndexMapper();
			// The mappers below that get tag lists fix the header first, then the listed tags in
			// list order, then any further groups given after the list.
			_dontKnowTradeMapper = CreateMsgIndexMapper();
			//message fields
			_newOrderSingleIndexMapper =
				CreateMsgIndexMapper(FieldIndexMapper.MessageHeader,
									 new int[]
                                     {
                                         11, 526, 583, 229, 75, 1, 660, 581, 589, 590,
                                         70, 78, 79, 661, 736, 467, 80, 63, 64, 544,
                                         635, 21, 18, 110, 111, 100, 386, 336, 625, 81,
                                         711, 140, 54, 114, 60, 854, 40, 423, 44, 99,
                                         15, 376, 377, 23, 117, 59, 168, 432, 126, 427,
                                         528, 529, 582, 121, 120, 775, 58, 354, 355, 193,
                                         192, 640, 77, 203, 210, 847, 848, 849, 480, 481,
                                         513, 494
                                     },
									 FieldIndexMapper.Instrument, FieldIndexMapper.UnderlyingInstrument, FieldIndexMapper.OrderQtyData);
			// Execution reports get only the default header-first layout, not an explicit tag
			// order.
			_executionReportIndexMapper =
				CreateMsgIndexMapper();
			// Header first, then just three explicit tags, with no instrument or quantity groups
			// appended after them.
			_tradeCaptureReportIndexMapper =
				CreateMsgIndexMapper(FieldIndexMapper.MessageHeader,
									 new int[]
                                     {
                                         552, 54, 37
                                     });
			_businessMessageRejectEventIndexMapper =
				CreateMsgIndexMapper();
			// Uses the same three trailing groups as the new-order layout, with a shorter explicit
			// tag list between the header and those groups.
			_orderCancelRequestIndexMapper =
				CreateMsgIndexMapper(FieldIndexMapper.MessageHeader,
					new int[]
                    {
                        41, 37, 11, 526, 583, 66, 586, 1, 660, 581,
                        711, 54, 60, 376, 58, 354, 355
                    },
					FieldIndexMapper.Instrument, FieldIndexMapper.UnderlyingInstrument, FieldIndexMapper.OrderQtyData);
			// Same shape as the new-order layout: header, a long explicit tag order, then the
			// instrument, underlying instrument and order quantity groups.
			_orderCancelReplaceRequestIndexMapper =
				CreateMsgIndexMapper(FieldIndexMapper.MessageHeader,
									 new int[]
                                     {
                                         37, 229, 75, 41, 11, 526, 583, 66, 586, 1,
                                         660, 581, 589, 590, 591, 70, 78, 79, 661, 736,
                                         467, 80, 63, 64, 544, 635, 21, 18, 110, 111,
                                         100, 386, 336, 625, 711, 54, 60, 854, 40, 423,
                                         44, 99, 847, 848, 849, 376, 377, 15, 59, 168,
                                         432, 126, 427, 528, 529, 582, 121, 120, 775, 58,
                                         354, 355, 193, 192, 640, 77, 203, 210, 114, 480,
                                         481, 513, 494
                                     },
					FieldIndexMapper.Instrument, FieldIndexMapper.UnderlyingInstrument, FieldIndexMapper.OrderQtyData);
			_multilegOrderCancelReplaceRequestIndexMapper =
				CreateMsgIndexMapper();
			_marketDataRequestIndexMapper =
				CreateMsgIndexMapper();
			_marketDataRequestRejectIndexMapper =
				CreateMsgIndexMapper();
			_marketDataSnapshotIndexMapper =
				CreateMsgIndexMapper();
			_securityStatusIndexMapper =
				CreateMsgIndexMapper();
			_marketDataIncrementalRefreshIndexMapper =
				CreateMsgIndexMapper();
			_orderMassStatusRequestMapper =
				CreateMsgIndexMapper();
			_sequenceResetMapper =
				CreateMsgIndexMapper();
		}

		/// <summary>
		/// Returns the symbolic field name for a given tag.
		/// </summary>
		/// <param name="tag"></param>
		/// <returns></returns>
		public virtual string GetFieldTagName(FieldTag tag)
		{
			//Slow, but good for debugging
			return tag.ToString();
		}
	
		/// <summary>
		/// Creates a new message of the specified type.
		/// </summary>
		/// <param name="msgType"></param>
		/// <returns></returns>
		public IMessage NewMessage(MsgType msgType)
		{
			// Each case returns at once, so reaching the code after the switch means the type has
			// no case here.
			switch (msgType)
			{
				case MsgType.Heartbeat:
					return NewHeartbeat();
				case MsgType.SecurityList:
					return NewSecurityList();
				case MsgType.SecurityListRequest:
					return NewSecurityListRequest();
				case MsgType.TestRequest:
					return NewTestRequest();
				case MsgType.Logon:
					return NewLogon();
				case MsgType.Logout:
					return NewLogout();
				case MsgType.Reject:
					return NewReject();
				case MsgType.BusinessMessageReject:
					return NewBusinessMessageReject();
				case MsgType.TradeCaptureReport:
					return NewTradeCaptureReport();
				case MsgType.ExecutionReport:
					return NewExecutionReport();
				case MsgType.NewOrderSingle:
					return NewNewOrderSingle();
				case MsgType.NewOrderMultileg:
					return NewNewOrderMultileg();
				case MsgType.MarketDataRequest:
					return NewMarketDataRequest();
				case MsgType.MarketDataRequestReject:
					return NewMarketDataRequestReject();
				case MsgType.MarketDataSnapshotFullRefresh:
					return NewMarketDataSnapshotFullRefresh();
				case MsgType.MarketDataIncrementalRefresh:
					return NewMarketDataIncrementalRefresh();
				case MsgType.SecurityStatus:
					return NewSecurityStatus();
				case MsgType.OrderMassStatusRequest:
					return NewOrderMassStatusRequest();
				case MsgType.OrderCancelRequest:
					return NewOrderCancelRequest();
				case MsgType.OrderCancelReplaceRequest:
					return NewOrderCancelReplaceRequest();
				case MsgType.MultilegOrderCancelReplaceRequest:
					return NewMultilegOrderCancelReplaceRequest();
				case MsgType.OrderCancelReject:
					return NewOrderCancelReject();
				case MsgType.ResendRequest:
					return NewResendRequest();
				case MsgType.SequenceReset:
					return NewSequenceReset();
				case MsgType.DontKnowTrade:
					return NewDontKnowTrade();
			}
			// An unknown type is not treated as an error: a warning is logged and a generic custom
			// message built on the default mapper is returned instead.
			Log.Warning("Could not create new message. Unknown MsgType: {0}", msgType);
			return NewMessage();
		}
	
		/// <summary>
		/// Creates a generic custom message.
		/// </summary>
		/// <returns></returns>
		public virtual IMessage NewMessage()
		{
			// Uses the header-only default mapper and marks the message as a custom type, so it
			// carries no kind-specific field order.
			IMessage msg = new MessageMapper(
				new DefaultMappedFieldSet(_messageIndexMapper),
				(MsgType)MsgType.Custom);
			this.AssignBasicFields(msg);
			return msg;
		}
		public virtual IHeartbeat NewHeartbeat()
		{
			// Pattern shared by the New methods: a new field set per message over the kind's
			// mapper, wrapped in the typed mapper, then BeginString assigned last.
			IHeartbeat msg = new HeartbeatMapper(
				new DefaultMappedFieldSet(_heartbeatIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual ISecurityList NewSecurityList()
		{
			ISecurityList msg = new SecurityListMapper(
				new DefaultMappedFieldSet(_securityListIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual ISecurityListRequest NewSecurityListRequest()
		{
			ISecurityListRequest msg = new SecurityListRequestMapper(
				new DefaultMappedFieldSet(_securityListRequestIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual ITestRequest NewTestRequest()
		{
			ITestRequest msg = new TestRequestMapper(
				new DefaultMappedFieldSet(_testRequestIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual ILogon NewLogon()
		{
			// Logon is the only message here whose wrapper class carries a version suffix.
			ILogon msg = new LogonMapper_44(
				new DefaultMappedFieldSet(_logonIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual ILogout NewLogout()
		{
			ILogout msg = new LogoutMapper(
				new DefaultMappedFieldSet(_logoutIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IReject NewReject()
		{
			IReject msg = new RejectMapper(
				new DefaultMappedFieldSet(_rejectIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IResendRequest NewResendRequest()
		{
			IResendRequest msg = new ResendRequestMapper(
				new DefaultMappedFieldSet(_resendRequestIndexMapper));
		   this.AssignBasicFields(msg);
		   return msg;
		}

		public virtual ISequenceReset NewSequenceReset()
		{
			ISequenceReset msg = new SequenceResetMapper(
				new DefaultMappedFieldSet(_sequenceResetIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}
		public virtual INews NewNews()
		{
			// News goes through BuildNewsFieldMapper, which throws ApplicationException if Init()
			// has not run, instead of reading the mapper field directly.
			INews msg = new NewsMapper(this.BuildNewsFieldMapper());
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual ITradeCaptureReport NewTradeCaptureReport()
		{
			ITradeCaptureReport msg = new TradeCaptureReportMapper(
				new DefaultMappedFieldSet(_tradeCaptureReportIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual INewOrderSingle NewNewOrderSingle()
		{
			// Goes through the Build helper, so a factory that was never initialised fails here
			// with ApplicationException.
			INewOrderSingle msg = new NewOrderSingleMapper(
				this.BuildNewOrderSingleFieldMapper());
			this.AssignBasicFields(msg);
			return msg;
		}
		
		public virtual INewOrderMultileg NewNewOrderMultileg()
		{
			// Multileg orders are built on the single-order field set, so their fields follow the
			// same explicit tag order as a NewOrderSingle.
			INewOrderMultileg msg = new NewOrderMultilegMapper(
				this.BuildNewOrderSingleFieldMapper());
			this.AssignBasicFields(msg);
			return msg;
		}
		
		public virtual IOrderCancelRequest NewOrderCancelRequest()
		{
			IOrderCancelRequest msg = new OrderCancelRequestMapper(
				new DefaultMappedFieldSet(_orderCancelRequestIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IOrderCancelReplaceRequest NewOrderCancelReplaceRequest()
		{
			IOrderCancelReplaceRequest msg = new OrderCancelReplaceRequestMapper(
				this.BuildOrderCancelReplaceRequestFieldMapper());
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IMultilegOrderCancelReplaceRequest NewMultilegOrderCancelReplaceRequest()
		{
			IMultilegOrderCancelReplaceRequest msg = new MultilegOrderCancelReplaceRequestMapper(
				this.BuildMultilegOrderCancelReplaceRequestFieldMapper());
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IOrderCancelReject NewOrderCancelReject()
		{
			IOrderCancelReject msg = new OrderCancelRejectMapper(
				this.BuildOrderCancelRejectFieldMapper());
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IExecutionReport NewExecutionReport()
		{
			IExecutionReport msg = new ExecutionReportMapper(
				new DefaultMappedFieldSet(_executionReportIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IBusinessMessageReject NewBusinessMessageReject()
		{
			IBusinessMessageReject msg = new BusinessMessageRejectMapper(
				new DefaultMappedFieldSet(
				_businessMessageRejectEventIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IMarketDataRequest NewMarketDataRequest()
		{
			IMarketDataRequest msg = new MarketDataRequestMapper(
				new DefaultMappedFieldSet(_marketDataRequestIndexMapper), true);
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IMarketDataRequestReject NewMarketDataRequestReject()
		{
			IMarketDataRequestReject msg = new MarketDataRequestRejectMapper(
				new DefaultMappedFieldSet(_marketDataRequestRejectIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IMarketDataSnapshot NewMarketDataSnapshotFullRefresh()
		{
			IMarketDataSnapshot msg = new MarketDataSnapshotMapper(
				this.BuildMarketDataSnapshotFullRefreshMapper());
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IMarketDataIncrementalRefresh NewMarketDataIncrementalRefresh()
		{
			IMarketDataIncrementalRefresh msg = new MarketDataIncrementalRefreshMapper(
				new DefaultMappedFieldSet(_marketDataIncrementalRefreshIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual ISecurityStatus NewSecurityStatus()
		{
			ISecurityStatus msg = new SecurityStatusMapper(
				this.BuildSecurityStatusMapper());
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IOrderMassStatusRequest NewOrderMassStatusRequest()
		{
			IOrderMassStatusRequest msg = new OrderMassStatusRequestMapper(
				new DefaultMappedFieldSet(_marketDataIncrementalRefreshIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual INetworkStatusResponse NewNetworkStatusResponse()
		{
			INetworkStatusResponse msg = new NetworkStatusResponseMapper(
				new DefaultMappedFieldSet(
				_networkStatusResponseIndexMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		public virtual IDontKnowTrade NewDontKnowTrade()
		{
			IDontKnowTrade msg = new DontKnowTradeMapper(
				new DefaultMappedFieldSet(_dontKnowTradeMapper));
			this.AssignBasicFields(msg);
			return msg;
		}

		/// <summary>
		/// Decodes a multiple-value field.
		/// </summary>
		/// <param name="from">source data</param>
		/// <param name="to">destination field-set</param>
		/// <returns></returns>
		public virtual bool DecodeField(IFieldSource from, IFieldSet to)
		{
			// Always returns false without touching either argument; subclasses can override it to
			// decode into the destination field set.
			return false;
		}
	
		protected virtual IFieldSet BuildNewsFieldMapper()
		{
			// Every Build helper repeats this null check and throws ApplicationException instead
			// of wrapping a null mapper.
			if(_newsIndexMapper == null)
			{
				throw new ApplicationException("FixFactory is not properly initialized. Make sure Init() method was called.");
			}
			return new DefaultMappedFieldSet(_newsIndexMapper);
		}

		protected virtual IFieldSet BuildNewOrderSingleFieldMapper()
		{
			if(_newOrderSingleIndexMapper == null)
			{
				throw new ApplicationException("FixFactory is not properly initialized. Make sure Init() method was called.");
			}
			return new DefaultMappedFieldSet(_newOrderSingleIndexMapper);
		}

		protected virtual IFieldSet BuildOrderCancelReplaceRequestFieldMapper()
		{
			if(_orderCancelReplaceRequestIndexMapper == null)
			{
				throw new ApplicationException("FixFactory is not properly initialized. Make sure Init() method was called.");
			}
			return new DefaultMappedFieldSet(_orderCancelReplaceRequestIndexMapper);
		}

		protected virtual IFieldSet BuildMultilegOrderCancelReplaceRequestFieldMapper()
		{
			if(_multilegOrderCancelReplaceRequestIndexMapper == null)
			{
				throw new ApplicationException("FixFactory is not properly initialized. Make sure Init() method was called.");
			}
			return new DefaultMappedFieldSet(_multilegOrderCancelReplaceRequestIndexMapper);
		}

		protected virtual IFieldSet BuildOrderCancelRejectFieldMapper()
		{
			if(_orderCancelRejectIndexMapper == null)
			{
				throw new ApplicationException("FixFactory is not properly initialized. Make sure Init() method was called.");
			}
			return new DefaultMappedFieldSet(_orderCancelRejectIndexMapper);
		}
	
		protected virtual IFieldSet BuildMarketDataSnapshotFullRefreshMapper()
		{
			if(_marketDataSnapshotIndexMapper == null)
			{
				throw new ApplicationException("FixFactory is not properly initialized. Make sure Init() method was called.");
			}
			return new DefaultMappedFieldSet(_marketDataSnapshotIndexMapper);
		}

		protected virtual IFieldSet BuildSecurityStatusMapper()
		{
			if(_securityStatusIndexMapper == null)
			{
				throw new ApplicationException("FixFactory is not properly initialized. Make sure Init() method was called.");
			}
			return new DefaultMappedFieldSet(_securityStatusIndexMapper);
		}

		protected virtual void AssignBasicFields(IMessage msg)
		{
			// Every New method calls this last, so an override here changes all messages the
			// factory builds; the value comes from the BeginString property.
			msg.BeginString = this.BeginString;
		}

		private FieldIndexMapper CreateMsgIndexMapper()
		{
			// Passes true, the current tag limit, the trailer group, and a one-element array
			// holding only the header group, so messages built on it fix only the header order.
			return new FieldIndexMapper(true, _maxAutoFieldTag, FieldIndexMapper.MessageTrailer, new ICollection<int>[] { FieldIndexMapper.MessageHeader });
		}

		private FieldIndexMapper CreateMsgIndexMapper(params int[][] fieldsInOrder)
		{
			// Like the default overload, except the caller supplies every ordered group; each
			// caller in Init() passes MessageHeader first itself.
			return new FieldIndexMapper(true, _maxAutoFieldTag, FieldIndexMapper.MessageTrailer, fieldsInOrder);
		}
	}
}
