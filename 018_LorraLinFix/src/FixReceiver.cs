/*
 * Turns framed FIX byte data into typed message objects and hands them to subscribers, checking
 * checksum, sender/target IDs and sequence order along the way. DecodeAndRelayMessages pulls
 * messages from an IFixDecoder and picks an empty factory-built message by MsgType. It passes that
 * message to DecodeAndRelayMessage, which fills it, may answer with a session Reject, advances the
 * client's received sequence number and relays it either inline or through a consumer queue.
 * MessageOverride, when set, replaces every other event; otherwise the Message event runs before
 * the typed event, and a message with no typed subscriber may draw a BusinessMessageReject.
 * Messages the client holds back for a sequence gap are relayed in number order once the gap
 * closes, while the static Decode reads one message with no relaying or session checks.
 */
using System;
using System.Text;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Logging;

namespace LorraLin.Fix {
    /// <summary>
    /// Keeps one subscriber list per supported message type plus the shared Message, MessageBytes
    /// and MessageOverride hooks. It holds no decoder of its own: each decode call supplies one,
    /// and the client passed to each call supplies sequence state, sender and logs.
    /// </summary>
    public class FixReceiver {
        private IFixFactory _factory;                       // could be null
        private IFixClient _client;                         // could be null

        /// <summary>
        /// SOH (U+0001), the byte FIX places between tag=value fields.
        /// </summary>
        private char[] _fieldSeparator = new char[] { '\u0001' };
                
        /// <summary>
        /// Null while messages are relayed inline on the decoding thread. When set,
        /// DecodeAndRelayMessage enqueues each accepted message and the queue's thread relays it
        /// through OnQueuedMessage.
        /// </summary>
        private ProducerConsumerQueue<ClientMessageEventArgs> _queue;

        //==========================================================================

        public FixReceiver( IFixFactory factory, IFixClient client ) {
            // The stored client is used here only to name the consumer thread; message handling
            // uses the client passed to each call. A null factory makes message creation throw
            // inside DecodeAndRelayMessages, where the exception is caught and logged.
            _factory = factory;
            _client = client;
        }

        //==========================================================================

        #region Properties & Events

        // Don't want a collection because we don't want two different MessageOverrides from two different limit orders,
        //   for instance, to be processed each independently.
        // For each received message, if MessageOverride is not null, this replaces all the other events.
        //   The other events will be invoked only within MessageOverride.
        public Deleg<object, MessageEventArgs<IMessage>> MessageOverride {
            get => _messageOverride;
            set {
                // Only null-to-value, value-to-null and same-value assignments pass. For example,
                // with A installed, setting B throws, while setting null and then B succeeds.
                if (_messageOverride != null && value != null && value != _messageOverride)
                    throw new InvalidOperationException( "Can't assign a message override over an existing." );
                _messageOverride = value;
            }
        }
        private Deleg<object, MessageEventArgs<IMessage>> _messageOverride;


        /// <summary>
        /// Fires for every relayed message before its typed event, but only while MessageOverride
        /// is null. A handler that sets Abort on the args suppresses both the typed event and the
        /// BusinessMessageReject check for that message.
        /// </summary>
        public event Deleg<object, MessageEventArgs<IMessage>> Message {
            add { _messageEvent += value; }
            remove { _messageEvent -= value; }
        }
        /// <summary>
        /// The relay code copies these backing delegates into locals or arguments before invoking
        /// them, so an unsubscribe between the null check and the call cannot null the delegate
        /// under it.
        /// </summary>
        private event Deleg<object, MessageEventArgs<IMessage>> _messageEvent;

        // Use this together with Message, too
        // This is a way to access the original bytes, even if UTF8 encoding contains a few unprintable chars,
        //   because MessageEventArgs.MsgBytes are not UTF8 encoded.
        public event Deleg<object,  byte[], /* offset: */int, /* length: */int, IMessage>    MessageBytes {
            add { _messageBytesEvent += value; }
            remove { _messageBytesEvent -= value; }
        }
        private event Deleg<object, byte[], /* offset: */int, /* length: */int, IMessage>    _messageBytesEvent;

        /// <summary>
        /// Each typed event follows the same pattern: a public add/remove pair over a private
        /// backing event. The MsgType switches in RelayMessage and DecodeAndRelayMessages pass that
        /// backing event as the callback for its type.
        /// </summary>
        public event Deleg<object, MessageEventArgs<INews>> News {
            add { _newsEvent += value; }
            remove { _newsEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<INews>> _newsEvent;

        public event Deleg<object, MessageEventArgs<ILogon>> Logon {
            add { _logonEvent += value; }
            remove { _logonEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<ILogon>> _logonEvent;

        public event Deleg<object, MessageEventArgs<IReject>> Reject {
            add { _rejectEvent += value; }
            remove { _rejectEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IReject>> _rejectEvent;

        public event Deleg<object, MessageEventArgs<ILogout>> Logout {
            add { _logoutEvent += value; }
            remove { _logoutEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<ILogout>> _logoutEvent;

        public event Deleg<object, MessageEventArgs<IResendRequest>> ResendRequest {
            add { _resendRequestEvent += value; }
            remove { _resendRequestEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IResendRequest>> _resendRequestEvent;

        public event Deleg<object, MessageEventArgs<IHeartbeat>> Heartbeat {
            add { _heartbeatEvent += value; }
            remove { _heartbeatEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IHeartbeat>> _heartbeatEvent;

        public event Deleg<object, MessageEventArgs<ITestRequest>> TestRequest {
            add { _testRequestEvent += value; }
            remove { _testRequestEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<ITestRequest>> _testRequestEvent;

        public event Deleg<object, MessageEventArgs<ISecurityList>> SecurityList {
            add { _securityListEvent += value; }
            remove { _securityListEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<ISecurityList>> _securityListEvent;

        public event Deleg<object, MessageEventArgs<ISecurityListRequest>> SecurityListRequest {
            add { _securityListRequestEvent += value; }
            remove { _securityListRequestEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<ISecurityListRequest>> _securityListRequestEvent;

        public event Deleg<object, MessageEventArgs<INewOrderSingle>> NewOrderSingle {
            add { _newOrderSingleEvent += value; }
            remove { _newOrderSingleEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<INewOrderSingle>> _newOrderSingleEvent;

        public event Deleg<object, MessageEventArgs<INewOrderMultileg>> NewOrderMultileg {
            add { _newOrderMultilegEvent += value; }
            remove { _newOrderMultilegEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<INewOrderMultileg>> _newOrderMultilegEvent;

        public event Deleg<object, MessageEventArgs<IExecutionReport>> ExecutionReport {
            add { _executionReportEvent += value; }
            remove { _executionReportEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IExecutionReport>> _executionReportEvent;

        public event Deleg<object, MessageEventArgs<IOrderCancelRequest>> OrderCancelRequest {
            add { _orderCancelRequestEvent += value; }
            remove { _orderCancelRequestEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IOrderCancelRequest>> _orderCancelRequestEvent;

        public event Deleg<object, MessageEventArgs<IOrderCancelReject>> OrderCancelReject {
            add { _orderCancelRejectEvent += value; }
            remove { _orderCancelRejectEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IOrderCancelReject>> _orderCancelRejectEvent;

        public event Deleg<object, MessageEventArgs<ITradeCaptureReport>> TradeCaptureReport {
            add { _tradeCaptureReportEvent += value; }
            remove { _tradeCaptureReportEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<ITradeCaptureReport>> _tradeCaptureReportEvent;

        public event Deleg<object, MessageEventArgs<IBusinessMessageReject>> BusinessMessageReject {
            add { _businessMessageRejectEvent += value; }
            remove { _businessMessageRejectEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IBusinessMessageReject>> _businessMessageRejectEvent;

        public event Deleg<object, MessageEventArgs<IOrderMassStatusRequest>> OrderMassStatusRequest {
            add { _orderMassStatusRequestEvent += value; }
            remove { _orderMassStatusRequestEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IOrderMassStatusRequest>> _orderMassStatusRequestEvent;

        public event Deleg<object, MessageEventArgs<IOrderCancelReplaceRequest>> OrderCancelReplaceRequest {
            add { _orderCancelReplaceRequestEvent += value; }
            remove { _orderCancelReplaceRequestEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IOrderCancelReplaceRequest>> _orderCancelReplaceRequestEvent;

        public event Deleg<object, MessageEventArgs<IMultilegOrderCancelReplaceRequest>> MultilegOrderCancelReplaceRequest {
            add { _multilegOrderCancelReplaceRequestEvent += value; }
            remove { _multilegOrderCancelReplaceRequestEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IMultilegOrderCancelReplaceRequest>> _multilegOrderCancelReplaceRequestEvent;

        public event Deleg<object, MessageEventArgs<ISequenceReset>> SequenceReset {
            add { _sequenceResetEvent += value; }
            remove { _sequenceResetEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<ISequenceReset>> _sequenceResetEvent;

        public event Deleg<object, MessageEventArgs<IDontKnowTrade>> DontKnowTrade {
            add { _dontKnowTrade += value; }
            remove { _dontKnowTrade -= value; }
        }
        private event Deleg<object, MessageEventArgs<IDontKnowTrade>> _dontKnowTrade;

        public event Deleg<object, MessageEventArgs<IMarketDataSnapshot>> MarketDataSnapshot {
            add { _marketDataSnapshotEvent += value; }
            remove { _marketDataSnapshotEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IMarketDataSnapshot>> _marketDataSnapshotEvent;

        public event Deleg<object, MessageEventArgs<IMarketDataIncrementalRefresh>> MarketDataIncrementalRefresh {
            add { _marketDataIncrementalRefreshEvent += value; }
            remove { _marketDataIncrementalRefreshEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IMarketDataIncrementalRefresh>> _marketDataIncrementalRefreshEvent;

        public event Deleg<object, MessageEventArgs<ISecurityStatus>> SecurityStatus {
            add { _securityStatusEvent += value; }
            remove { _securityStatusEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<ISecurityStatus>> _securityStatusEvent;

        public event Deleg<object, MessageEventArgs<IMarketDataRequest>> MarketDataRequest {
            add { _marketDataRequestEvent += value; }
            remove { _marketDataRequestEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IMarketDataRequest>> _marketDataRequestEvent;

        public event Deleg<object, MessageEventArgs<IMarketDataRequestReject>> MarketDataRequestReject {
            add { _marketDataRequestRejectEvent += value; }
            remove { _marketDataRequestRejectEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<IMarketDataRequestReject>> _marketDataRequestRejectEvent;

        public event Deleg<object, MessageEventArgs<INetworkStatusResponse>> NetworkStatusResponse {
            add { _networkStatusResponseEvent += value; }
            remove { _networkStatusResponseEvent -= value; }
        }
        private event Deleg<object, MessageEventArgs<INetworkStatusResponse>> _networkStatusResponseEvent;

        /// <summary>
        /// True exactly when a consumer queue exists. Setting true twice keeps the first queue;
        /// setting false stops it and returns to inline relaying.
        /// </summary>
        public bool SeparateProcessingThread {
            get => _queue != null;
            set {
                if (value) {
                    if (_queue == null) {
                        // Gives e.g. "Fix Proc [Main]" when the constructor client is named Main,
                        // or plain "Fix Proc" when no client was given.
                        string name = "Fix Proc";
                        var client = _client;
                        if (client != null) name += " [" + client.Name + "]";
                        // The queue uses its own thread as the consumer, so relayed handlers no
                        // longer run on the thread that called DecodeAndRelayMessages.
                        var newQueue = new ProducerConsumerQueue<ClientMessageEventArgs>(ProducerConsumerQueue.ConsumeMethod.Thread, "FixReceiver");
                        // The thread is started before the queue is published in _queue, so
                        // DecodeAndRelayMessage never sees a queue whose thread has not been
                        // started.
                        newQueue.StartThreadAndKeepDequeueing(name, OnQueuedMessage);
                        _queue = newQueue;
                    }
                } else {
                    // Reading _queue once into a local keeps the null check, Stop and the clearing
                    // on the same instance.
                    var queue = _queue;
                    if (queue != null) {
                        queue.Stop();
                        _queue = null;
                    }
                }
            }
        }

        #endregion // Properties & Events

        #region Methods
        //============================================================================

        /// <summary>
        /// Relays a message held back earlier (its wire bytes are no longer at hand).
        /// </summary>
        public void RelayMessage( IFixClient client, IMessage msg ) {
            // Passes no wire bytes, so subscribers get a null byte array with offset and length 0.
            RelayMessage( client, msg, null, 0, 0 );
        }

        /// <summary>
        /// Routes a message by its MsgType to the matching typed event through the generic
        /// RelayMessage. Both held-back messages and the consumer queue use it.
        /// </summary>
        public void RelayMessage( IFixClient client, IMessage msg, byte[] bytes, int bytesStart, int bytesLength ) {
            // Each cast throws InvalidCastException if the object's class does not implement the
            // interface its MsgType names; callers see that exception.
            switch (msg.MsgType) {
                case MsgType.News:
                    RelayMessage((INews) msg, _newsEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.Heartbeat:
                    RelayMessage((IHeartbeat) msg, _heartbeatEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.TestRequest:
                    RelayMessage((ITestRequest) msg, _testRequestEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.Logon:
                    RelayMessage((ILogon) msg, _logonEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.Logout:
                    RelayMessage((ILogout) msg, _logoutEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.Reject:
                    RelayMessage((IReject) msg, _rejectEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.ResendRequest:
                    RelayMessage((IResendRequest) msg, _resendRequestEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.MarketDataRequest:
                    RelayMessage((IMarketDataRequest)msg, _marketDataRequestEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.BusinessMessageReject:
                    RelayMessage((IBusinessMessageReject) msg, _businessMessageRejectEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.TradeCaptureReport:
                    RelayMessage((ITradeCaptureReport) msg, _tradeCaptureReportEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.ExecutionReport:
                    RelayMessage((IExecutionReport) msg, _executionReportEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.NewOrderSingle:
                    RelayMessage((INewOrderSingle) msg, _newOrderSingleEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.NewOrderMultileg:
                    RelayMessage((INewOrderMultileg) msg, _newOrderMultilegEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.OrderCancelRequest:
                    RelayMessage((IOrderCancelRequest) msg, _orderCancelRequestEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.OrderCancelReject:
                    RelayMessage((IOrderCancelReject) msg, _orderCancelRejectEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.OrderCancelReplaceRequest:
                    RelayMessage((IOrderCancelReplaceRequest) msg, _orderCancelReplaceRequestEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.MultilegOrderCancelReplaceRequest:
                    RelayMessage((IMultilegOrderCancelReplaceRequest) msg, _multilegOrderCancelReplaceRequestEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.SequenceReset:
                    RelayMessage((ISequenceReset) msg, _sequenceResetEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.DontKnowTrade:
                    RelayMessage((IDontKnowTrade) msg, _dontKnowTrade, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.SecurityList:
                    RelayMessage((ISecurityList) msg, _securityListEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.SecurityListRequest:
                    RelayMessage((ISecurityListRequest) msg, _securityListRequestEvent, bytes, bytesStart, bytesLength, client);
                    break;
                case MsgType.NetworkStatusResponse:
                    RelayMessage( (INetworkStatusResponse) msg, _networkStatusResponseEvent, bytes, bytesStart, bytesLength, client );
                    break;
                    
                    #region Market Data
                case MsgType.MarketDataRequestReject:
                    RelayMessage( (IMarketDataRequestReject) msg, _marketDataRequestRejectEvent, bytes, bytesStart, bytesLength, client );
                    break;
                case MsgType.MarketDataSnapshotFullRefresh:
                    RelayMessage( (IMarketDataSnapshot) msg, _marketDataSnapshotEvent, bytes, bytesStart, bytesLength, client );
                    break;
                case MsgType.MarketDataIncrementalRefresh:
                    RelayMessage((IMarketDataIncrementalRefresh)msg, _marketDataIncrementalRefreshEvent, bytes, bytesStart, bytesLength, client );
                    break;
                case MsgType.SecurityStatus:
                    RelayMessage((ISecurityStatus)msg, _securityStatusEvent, bytes, bytesStart, bytesLength, client );
                    break;
                    #endregion

                #region Order mass status

                case MsgType.OrderMassStatusRequest:
                    RelayMessage((IOrderMassStatusRequest) msg, _orderMassStatusRequestEvent, bytes, bytesStart, bytesLength, client);
                    break;
                #endregion // Order mass status

                // Types without a case are relayed with no typed callback, so only MessageOverride
                // or Message handlers see them. Unless a Message handler sets Abort, the client
                // may answer with a BusinessMessageReject.
                default:
                    RelayMessage((IMessage) msg, null, bytes, bytesStart, bytesLength, client );
                    break;
            }
        }


        /// <summary>
        /// Reads every message the decoder can frame and returns how many were read, counting those
        /// whose decoding or processing failed.
        /// </summary>
        public int DecodeAndRelayMessages(IFixClient client, IFixDecoder decoder, LorraLin.ClientServer.DataReceivedArgs args) {
            // Counts framed messages, including failed ones; it is also the "Prev. found" figure
            // in the end-of-data log.
            int count = 0;
            IMessage msg;
            while( true ) {
                // A false result ends the loop. The first branch logs leftover bytes when
                // DebugPrints is on; otherwise a debug line is written only if this call found
                // nothing at all.
                bool ok = decoder.ReadNextMessage();
                if ( !ok ) {
                    if ( client.DebugPrints && decoder.CurrentPendingLength > 0 ) Log.Debug( "FixReceiver - decoder.ReadNextMessage() found no more messages (Prev. found: {0}. Pending length: {1}): [{2}]", count, decoder.CurrentPendingLength, decoder.CurrentMessage );
                    else if ( count == 0 ) Log.Debug( "FixReceiver - decoder.ReadNextMessage() found messages (Pending length: {0}): [{1}]", decoder.CurrentPendingLength, decoder.CurrentMessage );
                    break;
                }

                // The slice from bytesStart of length bytesLength is the current message's raw
                // wire form. It travels with the args into logs, events and the queue.
                decoder.GetCurMsgBytes( out var bytes, out var bytesStart, out var bytesLength );
                if (client.DebugPrints) Log.Debug( "FixReceiver - Decoded a '{0}' msg with {1:N0} bytes. Pending bytes: {2:N0}", Util.PrintDescAndValue( decoder.MsgType ), bytesLength, decoder.CurrentPendingLength );

                // Any exception that escapes building, decoding, checks or synchronous handlers
                // lands in the catch below. The bad message is logged and the loop moves on to the
                // next one.
                try {
                    switch( decoder.MsgType ) {
                        #region Gen deserialization
                        case MsgType.News:
                            // Each case asks the factory for an empty message of the decoded type
                            // and wraps it with the wire slice. DecodeAndRelayMessage fills that
                            // same object, so msg afterwards refers to the decoded message even
                            // when a check rejected it.
                            var newsArgs = new MessageEventArgs<INews>( _factory.NewNews(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( newsArgs, decoder, _newsEvent, client );
                            msg = newsArgs.Message;
                            break;

                        case MsgType.SecurityList:
                            var securityListArgs = new MessageEventArgs<ISecurityList>( _factory.NewSecurityList(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( securityListArgs, decoder, _securityListEvent, client );
                            msg = securityListArgs.Message;
                            break;

                        case MsgType.SecurityListRequest:
                            var securityListRequestArgs = new MessageEventArgs<ISecurityListRequest>( _factory.NewSecurityListRequest(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( securityListRequestArgs, decoder, _securityListRequestEvent, client );
                            msg = securityListRequestArgs.Message;
                            break;

                        case MsgType.Heartbeat:
                            var heartbeatArgs = new MessageEventArgs<IHeartbeat>( _factory.NewHeartbeat(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( heartbeatArgs, decoder, _heartbeatEvent, client );
                            msg = heartbeatArgs.Message;
                            break;

                        case MsgType.TestRequest:
                            var testArgs = new MessageEventArgs<ITestRequest>( _factory.NewTestRequest(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( testArgs, decoder, _testRequestEvent, client );
                            msg = testArgs.Message;
                            break;

                        case MsgType.Logon:
                            // Only this case checks the factory explicitly. In the others a null
                            // factory surfaces as a NullReferenceException from the factory call,
                            // which the same catch handles.
                            if (_factory == null)
                                throw new NullReferenceException("No Factory assigned to FixReceiver");
                            var logonArgs = new MessageEventArgs<ILogon>( _factory.NewLogon(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( logonArgs, decoder, _logonEvent, client );
                            msg = logonArgs.Message;
                            break;

                        case MsgType.Logout:
                            var logoutArgs = new MessageEventArgs<ILogout>( _factory.NewLogout(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( logoutArgs, decoder, _logoutEvent, client );
                            msg = logoutArgs.Message;
                            break;
                        
                        case MsgType.Reject:
                            var rejectArgs = new MessageEventArgs<IReject>( _factory.NewReject(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( rejectArgs, decoder, _rejectEvent, client );
                            msg = rejectArgs.Message;
                            break;
                        
                        case MsgType.ResendRequest:
                            var resendArgs = new MessageEventArgs<IResendRequest>( _factory.NewResendRequest(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( resendArgs, decoder, _resendRequestEvent, client );
                            msg = resendArgs.Message;
                            break;

                        case MsgType.BusinessMessageReject:
                            var bsRejectArgs = new MessageEventArgs<IBusinessMessageReject>( _factory.NewBusinessMessageReject(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( bsRejectArgs, decoder, _businessMessageRejectEvent, client );
                            msg = bsRejectArgs.Message;
                            break;
                        
                        case MsgType.TradeCaptureReport:
                            var tradeCaptureReport = new MessageEventArgs<ITradeCaptureReport>( _factory.NewTradeCaptureReport(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( tradeCaptureReport, decoder, _tradeCaptureReportEvent, client );
                            msg = tradeCaptureReport.Message;
                            break;
                            
                        case MsgType.ExecutionReport:
                            var executionReport = new MessageEventArgs<IExecutionReport>( _factory.NewExecutionReport(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( executionReport, decoder, _executionReportEvent, client );
                            msg = executionReport.Message;
                            break;

                        case MsgType.NewOrderSingle:
                            var newOrderSingle = new MessageEventArgs<INewOrderSingle>( _factory.NewNewOrderSingle(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( newOrderSingle, decoder, _newOrderSingleEvent, client );
                            msg = newOrderSingle.Message;
                            break;

                        case MsgType.OrderCancelRequest:
                            var orderCancelRequest = new MessageEventArgs<IOrderCancelRequest>( _factory.NewOrderCancelRequest(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( orderCancelRequest, decoder, _orderCancelRequestEvent, client );
                            msg = orderCancelRequest.Message;
                            break;

                        case MsgType.OrderCancelReject:
                            var orderCancelReject = new MessageEventArgs<IOrderCancelReject>( _factory.NewOrderCancelReject(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( orderCancelReject, decoder, _orderCancelRejectEvent, client );
                            msg = orderCancelReject.Message;
                            break;

                        case MsgType.OrderCancelReplaceRequest:
                            var orderCancelReplace = new MessageEventArgs<IOrderCancelReplaceRequest>( _factory.NewOrderCancelReplaceRequest(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( orderCancelReplace, decoder, _orderCancelReplaceRequestEvent, client );
                            msg = orderCancelReplace.Message;
                            break;

                        case MsgType.NewOrderMultileg:
                            var newOrderMultileg = new MessageEventArgs<INewOrderMultileg>( _factory.NewNewOrderMultileg(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( newOrderMultileg, decoder, _newOrderMultilegEvent, client );
                            msg = newOrderMultileg.Message;
                            break;

                        case MsgType.MultilegOrderCancelReplaceRequest:
                            var orderCancelReplaceMultileg = new MessageEventArgs<IMultilegOrderCancelReplaceRequest>( _factory.NewMultilegOrderCancelReplaceRequest(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( orderCancelReplaceMultileg, decoder, _multilegOrderCancelReplaceRequestEvent, client );
                            msg = orderCancelReplaceMultileg.Message;
                            break;

                        case MsgType.MarketDataIncrementalRefresh:
                            var mdIncRefresh = new MessageEventArgs<IMarketDataIncrementalRefresh>( _factory.NewMarketDataIncrementalRefresh(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( mdIncRefresh, decoder, _marketDataIncrementalRefreshEvent, client );
                            msg = mdIncRefresh.Message;
                            break;

                        case MsgType.MarketDataSnapshotFullRefresh:
                            var mdSnapshot = new MessageEventArgs<IMarketDataSnapshot>( _factory.NewMarketDataSnapshotFullRefresh(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( mdSnapshot, decoder, _marketDataSnapshotEvent, client );
                            msg = mdSnapshot.Message;
                            break;
                    
                        case MsgType.SecurityStatus:
                            var mdStatus = new MessageEventArgs<ISecurityStatus>( _factory.NewSecurityStatus(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( mdStatus, decoder, _securityStatusEvent, client );
                            msg = mdStatus.Message;
                            break;
                    
                        case MsgType.MarketDataRequestReject:
                            var mdReject = new MessageEventArgs<IMarketDataRequestReject>( _factory.NewMarketDataRequestReject(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( mdReject, decoder, _marketDataRequestRejectEvent, client );
                            msg = mdReject.Message;
                            break;

                        case MsgType.MarketDataRequest:
                            var mdReq = new MessageEventArgs<IMarketDataRequest>( _factory.NewMarketDataRequest(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( mdReq, decoder, _marketDataRequestEvent, client );
                            msg = mdReq.Message;
                            break;

                        #region Order lifecycle - Mass status

                        case MsgType.OrderMassStatusRequest:
                            var orderMass = new MessageEventArgs<IOrderMassStatusRequest>( _factory.NewOrderMassStatusRequest(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( orderMass, decoder, _orderMassStatusRequestEvent, client );
                            msg = orderMass.Message;
                            break;
                        #endregion // Order mass status

                        case MsgType.SequenceReset:
                            var seqReset = new MessageEventArgs<ISequenceReset>( _factory.NewSequenceReset(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( seqReset, decoder, _sequenceResetEvent, client );
                            msg = seqReset.Message;
                            break;

                        #region Heartbeat, test and other non-transactions

                        case MsgType.NetworkStatusResponse:
                            var networkStatus = new MessageEventArgs<INetworkStatusResponse>( _factory.NewNetworkStatusResponse(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( networkStatus, decoder, _networkStatusResponseEvent, client );
                            msg = networkStatus.Message;
                            break;
                        #endregion // Heartbeat, test and other non-transactions

                        case MsgType.DontKnowTrade:
                            var dontKnowTrade = new MessageEventArgs<IDontKnowTrade>( _factory.NewDontKnowTrade(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( dontKnowTrade, decoder, _dontKnowTrade, client );
                            msg = dontKnowTrade.Message;
                            break;
                        #endregion // Gen deserialization

                        // An unknown type is still decoded into a generic message and goes through
                        // the same checks and sequence handling, just with no typed callback.
                        default:
                            Log.Warning( "Unrecognized message type ({0})", decoder.MsgType );
                            var genericMsg = new MessageEventArgs<IMessage>( _factory.NewMessage(), bytes, bytesStart, bytesLength );
                            DecodeAndRelayMessage( genericMsg, decoder, null, client );
                            msg = genericMsg.Message;
                            break;
                    }

                    #region Process pending messages
                    // After the current message, the client's held-back messages with the
                    // following numbers are relayed in order. Example: message 7 was just handled
                    // and 8 and 9 are held back; 8 is relayed, then 9, and the loop stops when 10
                    // is not pending.
                    int? prevSeqNum = msg.MsgSeqNum;
                    if (prevSeqNum.HasValue) {
                        // Skipped entirely when the current message has no MsgSeqNum, since there
                        // is no number to continue from.
                        IMessage pendingMsg = client.GetPendingSkippedMsg( prevSeqNum.Value + 1 );
                        if ( pendingMsg != null ) {
                            if ( client.DebugPrints ) Log.Debug( "Fixeceiver has PendingSkippedMsg for SeqNo:{0:N0}, relaying.", prevSeqNum.Value + 1 );
                            do {
                                // Have to increment the received sequence number on relayed messages
                                IncreaseMsgSeqNum( client, pendingMsg ); 
                                // Each released message gets the same steps as a freshly decoded
                                // one: advance LastRecvMsgSeqNum, apply the client's filter, then
                                // relay through the MsgType switch.
                                client.FilterReceivedMsg( pendingMsg );
                                RelayMessage( client, pendingMsg, bytes, bytesStart, bytesLength );
                                // Continues from the released message's own number. If that
                                // message has none, .Value throws and the catch below ends the
                                // chain.
                                prevSeqNum = pendingMsg.MsgSeqNum;
                                pendingMsg = client.GetPendingSkippedMsg( prevSeqNum.Value + 1 );
                            } while ( pendingMsg != null );
                        }
                    }
                    #endregion
                } catch( Exception ex ) {
                    // A null msg tells MessageBytes subscribers that the message failed. The data
                    // is logged as ASCII text, so the SOH separators appear as control characters.
                    msg = null;
                    Log.Warning( "Error when decoding or processing message: " + Print.PrintException( ex ) + ". Data: " + Encoding.ASCII.GetString( bytes, bytesStart, bytesLength ) );
                }

                // Runs for every framed message, after relaying or enqueuing and after any
                // released held-back messages.
                var msgBytesEvent = _messageBytesEvent;
                msgBytesEvent?.Invoke( client, bytes, bytesStart, bytesLength, msg );

                // Failed messages are counted too, so the return value is messages framed, not
                // messages relayed.
                ++count;
            }
            
            return count;
        }


        /// <summary>
        /// Reads the next message into a fresh factory object and returns it with no checksum,
        /// sequence or comp-ID checks and no events.
        /// </summary>
        public static IMessage Decode(IFixDecoder decoder, IFixFactory factory) {
            bool ok = decoder.ReadNextMessage();
            // Returns null when ReadNextMessage reports no message, so callers must test the
            // result before using it.
            if(!ok) { return null; }

            // Each case creates the empty message from the factory passed in and fills it through
            // DecodeMessage.
            switch(decoder.MsgType) {
                case MsgType.Heartbeat:
                    var heartbeat = factory.NewHeartbeat();
                    DecodeMessage(decoder, heartbeat, factory);
                    return heartbeat;
                        
                case MsgType.SecurityList:
                    var securityList = factory.NewSecurityList();
                    DecodeMessage( decoder, securityList, factory );
                    return securityList;
                        
                case MsgType.SecurityListRequest:
                    var securityListRequest = factory.NewSecurityListRequest();
                    DecodeMessage( decoder, securityListRequest, factory );
                    return securityListRequest;

                case MsgType.TestRequest:
                    var test = factory.NewTestRequest();
                    DecodeMessage(decoder, test, factory);
                    return test;

                case MsgType.Logon:
                    var logon = factory.NewLogon();
                    DecodeMessage(decoder, logon, factory);
                    return logon;
                        
                case MsgType.Logout:
                    var logout = factory.NewLogout();
                    DecodeMessage(decoder, logout, factory);
                    return logout;

                case MsgType.Reject:
                    var reject = factory.NewReject();
                    DecodeMessage(decoder, reject, factory);
                    return reject;
                        
                case MsgType.BusinessMessageReject:
                    var bsReject = factory.NewBusinessMessageReject();
                    DecodeMessage(decoder, bsReject, factory);
                    return bsReject;    
                        
                case MsgType.TradeCaptureReport:
                    var tradeCaptureReport = factory.NewTradeCaptureReport();
                    DecodeMessage(decoder, tradeCaptureReport, factory);
                    return tradeCaptureReport;
                    
                case MsgType.ExecutionReport:
                    var executionReport = factory.NewExecutionReport();
                    DecodeMessage( decoder, executionReport, factory );
                    return executionReport;

                case MsgType.NewOrderSingle:
                    var newOrder = factory.NewNewOrderSingle();
                    DecodeMessage(decoder, newOrder , factory);
                    return newOrder ;

                case MsgType.NewOrderMultileg:
                    var newOrdMultileg = factory.NewNewOrderMultileg();
                    DecodeMessage(decoder, newOrdMultileg, factory);
                    return newOrdMultileg;
                        
                case MsgType.OrderCancelReplaceRequest:
                    return factory.NewOrderCancelReplaceRequest();
                        
                case MsgType.OrderCancelRequest:
                        return factory.NewOrderCancelRequest();
                        
                case MsgType.OrderCancelReject:
                    var cancelReject = factory.NewOrderCancelReject();
                    DecodeMessage(decoder, cancelReject, factory);
                    return cancelReject;

                case MsgType.MarketDataIncrementalRefresh:
                    var updateFeed = factory.NewMarketDataIncrementalRefresh();
                    DecodeMessage(decoder, updateFeed, factory);
                    return updateFeed;

                case MsgType.MarketDataSnapshotFullRefresh:
                    var marketSnapshot = factory.NewMarketDataSnapshotFullRefresh();
                    DecodeMessage(decoder, marketSnapshot, factory);
                    return marketSnapshot;

                case MsgType.MarketDataRequestReject:
                    var reqReject = factory.NewMarketDataRequestReject();
                    DecodeMessage(decoder, reqReject, factory);
                    return reqReject;

                case MsgType.SecurityStatus:
                    var secStatus = factory.NewSecurityStatus();
                    DecodeMessage(decoder, secStatus, factory);
                    return secStatus;

                case MsgType.SequenceReset:
                    var seqReset = factory.NewSequenceReset();
                    DecodeMessage(decoder, seqReset, factory);
                    return seqReset;
                
                case MsgType.NetworkStatusResponse:
                    var netStatusResp = factory.NewNetworkStatusResponse();
                    DecodeMessage(decoder, netStatusResp, factory);
                    return netStatusResp;

                // Any type without a case here, News among them, is read into a generic message
                // after a warning.
                default:
                    Log.Warning( "Unrecognized LorraLin.Fix MsgType received: {0}", decoder.MsgType );
                    var genericMsg = factory.NewMessage();
                    DecodeMessage(decoder, genericMsg, factory);
                    return genericMsg;
            }
        }

        /// <summary>
        /// Binds a FieldSetReader to the message's field map and gives it the factory before
        /// reading. The cast throws InvalidCastException if the message class is not an
        /// IFieldMapper.
        /// </summary>
        private static void DecodeMessage<MESSAGE>(IFixDecoder decoder, MESSAGE message, IFixFactory factory)
                                 where MESSAGE : IMessage
        {
            FieldSetReader messageSetReader = new FieldSetReader( decoder, (IFieldMapper)message );
            messageSetReader.FixFactory = factory;
            messageSetReader.ReadMessage();                                   
        }
        
        
        /// <summary>
        /// Fills e.Message from the decoder's current message, applies the session checks and
        /// relays it. It returns without relaying on a decode error, a checksum problem, bad
        /// sender/target IDs or an unresolved sequence gap; when MessageOverride is set, the
        /// override receives the message instead of the sequence and relay steps.
        /// </summary>
        private void DecodeAndRelayMessage<MESSAGE>( MessageEventArgs<MESSAGE> e, IFixDecoder decoder, Deleg<object, MessageEventArgs<MESSAGE>> callback, IFixClient client )
                                where MESSAGE : class, IMessage
        {
            // -1 means "no sequence number known"; it ends up in the Reject built by the catch.
            int prevSeqNum = -1;
            try {
                FieldSetReader messageSetReader = new FieldSetReader( decoder, (IFieldMapper) e.Message );
                messageSetReader.ReadMessage();
                
                // With RejectWrongCheckSum on, a missing tag 10 or a value that differs from the
                // decoder's own sum draws a session Reject. The message is logged but not relayed,
                // and LastRecvMsgSeqNum is not advanced.
                if ( client.RejectWrongCheckSum ) {
                    int? informed = e.Message.CheckSum;
                    // A missing value is rejected before the comparison, because informed.Value
                    // below needs a value.
                    if ( !informed.HasValue ) {
                        SendRejectAndWriteMsgToLog( client, e, SessionRejectReason.ValueIncorrectForTag, FieldTag.CheckSum, "Missing CheckSum (10) on received msg.", informed, decoder.CalculatedCheckSum );
                        return;
                    }
                    // Example: the trailer says 123 while the decoder computed 120, so the Reject
                    // text reads "Wrong CheckSum (10) on received msg, 123 was informed but 120
                    // was calculated."
                    if ( decoder.CalculatedCheckSum != informed.Value ) {
                        SendRejectAndWriteMsgToLog( client, e, SessionRejectReason.ValueIncorrectForTag, FieldTag.CheckSum, "Wrong CheckSum (10) on received msg, {0} was informed but {1} was calculated.", informed.Value, decoder.CalculatedCheckSum );
                        return;
                    }
                }

                // Set only after a fully successful decode; when decoding fails, the catch reads
                // the number from the partly filled message instead.
                prevSeqNum = e.Message.MsgSeqNum ?? -1;
            } catch( Exception ex ) {
                // The header may have been read before the failure, so the partly filled message
                // can still supply the sequence number for RefSeqNum.
                if (prevSeqNum == -1)
                    prevSeqNum = e.Message.MsgSeqNum ?? -1;
                
                var msgType = e.Message.MsgType;
                
                // Uses this receiver's factory, so _factory must be non-null here. The Reject
                // names the failed message's number and type, with -1 when no sequence number was
                // read before the failure.
                IReject reject = _factory.NewReject();
                reject.RefSeqNum = prevSeqNum;
                reject.RefMsgType = msgType;
                
                Log.Warning( "Error decoding message #{0} of type {1}: {2}. Data: [{3}]", prevSeqNum, msgType, Print.PrintException( ex ), Encoding.ASCII.GetString( e.MsgBytes, e.MsgStart, e.MsgLength ) );
                // A SessionException carries its own reason, tag and text.
                if (ex is SessionException) {
                    var seEx = (SessionException) ex;
                    reject.SessionRejectReason = seEx.SessionRejectReason;
                    reject.RefTagID = seEx.RefTagID;
                    reject.Text = seEx.Message;
                } else {
                    // Any other error is reported with reason Other, naming the tag the decoder
                    // was reading when it failed.
                    reject.SessionRejectReason = SessionRejectReason.Other;
                    reject.RefTagID = decoder.FieldTag;
                    reject.Text = "Error decoding field '" + Util.PrintDescAndValue( decoder.FieldTag );
                }
                // The raw message is logged before the Reject is sent. Returning afterwards means
                // the sequence number is not advanced and nothing is relayed.
                if ( client.MessagesLog != null ) client.MessagesLog.WriteReceivedMsg( e.Message.MsgSeqNum, e.MsgBytes, e.MsgStart, e.MsgLength );
                client.Sender.Send( reject );

                return;
            }

            // Message logging, the comp-ID check and the sequence verification below apply only
            // when the client is the concrete FixClient; other IFixClient implementations skip all
            // three.
            var fixClient = client as FixClient;
            if ( fixClient != null ) {
                if ( fixClient.MessagesLog != null ) fixClient.MessagesLog.WriteReceivedMsg( e.Message.MsgSeqNum, e.MsgBytes, e.MsgStart, e.MsgLength );

                // A message with wrong comp IDs is logged as an error and dropped, with no Reject
                // and no sequence advance.
                if ( !fixClient.CheckSenderTargetCompId( e.Message ) ) {
                    Log.Error( "Invalid Sender/Target Comp IDs in message: [{0}]", Encoding.ASCII.GetString( e.MsgBytes, e.MsgStart, e.MsgLength ) );
                    return;
                }
            }

            #region Message Override
            MessageEventArgs<IMessage> msgArgs = null;
            var msgOverride = _messageOverride;
            // The override takes the message right after validation, before sequence verification,
            // IncreaseMsgSeqNum and filtering, so LastRecvMsgSeqNum is not advanced here. An
            // exception thrown by the override propagates to DecodeAndRelayMessages.
            if ( msgOverride != null ) {
                if ( msgArgs == null ) msgArgs = new MessageEventArgs<IMessage>( e.Message, e.MsgBytes, e.MsgStart, e.MsgLength );
                msgOverride( client, msgArgs );
                return;
            }
            #endregion // Message Override

            #region Sequence Number verification
            // The number expected next, e.g. 11 when 10 was the last received.
            int curSeqNum = client.LastRecvMsgSeqNum + 1;
            if (fixClient != null) {
                // When the FixClient reports this number as out of line, held-back messages from
                // the expected number up to this one are released first. If this number is not
                // above the expected one, the loop does not run and the message goes on to the
                // relay step.
                if (!fixClient.CheckMsgSeqNum(e.Message, curSeqNum)) {
                    // Example: last received 10, this message is 13; 11 and 12 are relayed, then
                    // 13 is relayed below.
                    while ( curSeqNum < prevSeqNum ) {
                        // Loop to process all pending messages before this message
                        IMessage pendingMsg = fixClient.GetPendingSkippedMsg( curSeqNum );
                        // If a number in the gap is not held back, e.g. 12 is missing, the method
                        // returns after relaying 11, and this call does not relay 13.
                        if ( pendingMsg == null ) {
                            return;
                        }
                        
                        if ( client != null ) {
                            IncreaseMsgSeqNum( client, pendingMsg );
                            client.FilterReceivedMsg( pendingMsg );
                        }
                        // The byte range passed along is the current message's, not the released
                        // message's.
                        RelayMessage( client, pendingMsg, e.MsgBytes, e.MsgStart, e.MsgLength );
                        
                        // Recomputed from the client's counter, which IncreaseMsgSeqNum has just
                        // advanced for the released message.
                        curSeqNum = client.LastRecvMsgSeqNum + 1;
                    }
                }
            }
            #endregion // Sequence Number verification

            #region Relay Message
            try {
                if ( client != null ) {
                    // The sequence number is advanced before relaying or enqueuing, so handlers,
                    // including those on the consumer thread, see LastRecvMsgSeqNum already
                    // counting this message.
                    IncreaseMsgSeqNum( client, e.Message );
                    client.FilterReceivedMsg( e.Message );
                }
                if ( !e.Abort ) {   // FilterReceivedMsg or IncreaseMsgSeqNum could have aborted
                    // A single read of _queue decides inline or queued delivery for this message.
                    var q = _queue;
                    if ( q == null ) RelayMessage( client, e.Message, e.MsgBytes, e.MsgStart, e.MsgLength );
                    else {
                        // The args, byte slice included, are stored as they are; OnQueuedMessage
                        // later dispatches them by MsgType on the consumer thread.
                        var clientMsgEvt = new ClientMessageEventArgs();
                        clientMsgEvt.Client = client;
                        clientMsgEvt.MesageArgs = e;
                        q.Enqueue( clientMsgEvt );
                    }
                }
            } catch( Exception ex ) {
                // The warning uses whatever the message still offers; -1 and null mark unknown
                // parts, which are left out of the text.
                int msgSeqNum = -1;
                string msgType = null;
                if ( e.Message != null ) {
                    // Prefers the raw MsgType string from the field set and falls back to the
                    // enum's ToString.
                    if ( e.Message.FieldSet != null ) msgType = e.Message.FieldSet.GetString( FieldTag.MsgType );
                    if (msgType == null) msgType = e.Message.MsgType.ToString();

                    if ( e.Message.MsgSeqNum.HasValue ) msgSeqNum = e.Message.MsgSeqNum.Value;
                }
                var sb = new StringBuilder(32);
                sb.Append( "Error processing message" );
                if ( msgSeqNum != -1 ) {
                    sb.Append( "#" );
                    sb.Append( msgSeqNum );
                }
                if (msgType != null) {
                    sb.Append( "MsgType=" );
                    // The string is turned into a number by CodedIntData.FromCoded and cast to
                    // MsgType so the log shows the description and value.
                    sb.Append( Util.PrintDescAndValue( (MsgType) CodedIntData.FromCoded( msgType ) ) );
                }
                sb.Append( ": " );
                sb.Append( Print.PrintException( ex ) );
                sb.Append( ". Data: " );
                sb.Append( decoder.CurrentMessage );
                Log.Warning( sb.ToString() );
            }
            #endregion

        }

        /// <summary>
        /// Moves client.LastRecvMsgSeqNum forward for a received message and never lowers it.
        /// Messages without a number, and Logout messages, add one; others set it to their own
        /// number only when that is higher. Examples: last 10 with message 11 gives 11, message 15
        /// gives 15, message 9 leaves 10, and a Logout numbered 20 gives 11.
        /// </summary>
        internal void IncreaseMsgSeqNum(IFixClient client, IMessage msg) {
            if (client != null) {
                int? curMsgSeqNum = msg.MsgSeqNum;
                // A Logout advances the counter by one whatever number it carries.
                if (!curMsgSeqNum.HasValue || msg.MsgType == MsgType.Logout) {
                    ++client.LastRecvMsgSeqNum;
                    if ( client.DebugPrints ) Log.Debug( "FixReceiver.IncreaseMsgSeqNum() - RecrSeqNum increased to {0:N0} (Not available or Logout received)", client.LastRecvMsgSeqNum );
                } else {
                    // A number at or below the counter leaves it unchanged, so a jump forward
                    // cannot be undone by a later lower number.
                    if ( client.LastRecvMsgSeqNum >= curMsgSeqNum.Value ) {
                        if ( client.DebugPrints ) Log.Debug( "FixReceiver.IncreaseMsgSeqNum() - RecrSeqNum NOT decreased from {0:N0} to {1:N0}", client.LastRecvMsgSeqNum, curMsgSeqNum.Value );
                    } else {
                        client.LastRecvMsgSeqNum = curMsgSeqNum.Value;
                        if ( client.DebugPrints ) Log.Debug( "FixReceiver.IncreaseMsgSeqNum() - RecrSeqNum INCREASED from {0:N0} to {1:N0}", client.LastRecvMsgSeqNum, curMsgSeqNum.Value );
                    }
                }
            }
        }
        
        /// <summary> Invokes MessageOverride if it's not null, otherwise Message (any message event) and then Callback if it's not null (specific message) -- in order</summary>
        private void RelayMessage<MESSAGE>( MESSAGE message, Deleg<object, MessageEventArgs<MESSAGE>> callback, byte[] bytes, int bytesStart, int bytesLength,  IFixClient client )
                    where MESSAGE : class, IMessage
        {
            // One IMessage view is shared by MessageOverride and Message, so an Abort set by a
            // Message handler is visible here.
            var msgArgs = new MessageEventArgs<IMessage>( message, bytes, bytesStart, bytesLength );

            // When an override is set, it alone receives the message; Message, the typed event and
            // the business-reject check are all skipped.
            var msgOverride = _messageOverride;
            if ( msgOverride != null ) {
                msgOverride( client, msgArgs );
                return;
            }

            // Read once into a local so the null check and the call use the same delegate.
            var msgEvt = _messageEvent;
            if ( msgEvt != null ) msgEvt( client, msgArgs );
            // An Abort set by any Message handler stops the typed event and the
            // BusinessMessageReject check.
            if ( msgArgs.Abort ) return;

            if ( callback != null ) {
                // Typed handlers get their own args object. Their Abort flag has no effect here,
                // and once they have run no business reject is considered.
                var msg2Args = new MessageEventArgs<MESSAGE>( message, bytes, bytesStart, bytesLength );
                callback( client, msg2Args );
                return;
            }

            // Reached only when no handler aborted and there is no typed subscriber, even if
            // Message handlers ran.
            if ( msgOverride == null ) CheckSendBusinessRejectIfNoCallbackRegistered( message, client );
        }

        /// <summary>
        /// Answers an unhandled message with a BusinessMessageReject giving reason
        /// UnsupportedMessageType, but only when the client opts in. A BusinessMessageReject is
        /// never answered, which keeps two peers from rejecting each other's rejects.
        /// </summary>
        private static void CheckSendBusinessRejectIfNoCallbackRegistered(IMessage message, IFixClient client) {
            if ( message.MsgType == MsgType.BusinessMessageReject ) return;

            if ( client.BusinessRejectIfNoCallbackRegistered ) {
                // Heartbeats are never answered, even when they have no subscriber.
                if ( message.MsgType == MsgType.Heartbeat ) return;

                // Built with the client's factory, not this receiver's.
                IBusinessMessageReject businessMessageReject = client.Factory.NewBusinessMessageReject();
                // RefMsgType copies the raw MsgType string from the field set, so even a type the
                // MsgType enum does not know is echoed back as received.
                string msgType = message.FieldSet.GetString( FieldTag.MsgType );
                businessMessageReject.FieldSet.SetString( FieldTag.RefMsgType, msgType );
                businessMessageReject.BusinessRejectReason = BusinessRejectReason.UnsupportedMessageType;
                // -1 when the unhandled message carried no sequence number.
                businessMessageReject.RefSeqNum = message.MsgSeqNum ?? -1;
                businessMessageReject.Text = String.Format( LorraLin.Fix.Properties.Resources.BusinessRejectIfNoCallbackRegistered, message.MsgType, msgType );
                client.Sender.Send( businessMessageReject );
            }
        }

        /// <summary>
        /// Formats rejectMsg only when arguments are given, and uses the result both in the warning
        /// and as the Reject's Text.
        /// </summary>
        private void SendRejectAndWriteMsgToLog( IFixClient client, MessageEventArgs e, SessionRejectReason reason, FieldTag refTagId, string rejectMsg, params object[] args ) {
            if ( args != null && args.Length > 0 ) rejectMsg = String.Format( rejectMsg, args );
            Log.Warning( "Incoming message on [{0}] was rejected: {1}.", client.Name, rejectMsg );

            // The args' BaseMessage supplies the number and type the Reject refers to; a missing
            // MsgSeqNum becomes RefSeqNum -1.
            var msg = e.BaseMessage;
            int curSeqNum = msg.MsgSeqNum ?? -1;
            MsgType msgType = msg.MsgType;

            IReject reject = _factory.NewReject();
            reject.RefSeqNum = curSeqNum;
            reject.RefMsgType = msgType;
            reject.SessionRejectReason = reason;
            reject.RefTagID = refTagId;
            reject.Text = rejectMsg;
            // The Reject is sent before the raw message is written to MessagesLog, the reverse of
            // the decode-error path.
            client.Sender.Send( reject );

            if ( client.MessagesLog != null ) client.MessagesLog.WriteReceivedMsg( msg.MsgSeqNum, e.MsgBytes, e.MsgStart, e.MsgLength );
        }

        /// <summary>
        /// The queue's consumer-thread callback. It relays the stored message and bytes through the
        /// MsgType switch, so the handlers it reaches run on that thread rather than the decoding
        /// thread.
        /// </summary>
        private void OnQueuedMessage( object sender, ClientMessageEventArgs e ) {
            RelayMessage( e.Client, e.MesageArgs.BaseMessage, e.MesageArgs.MsgBytes, e.MesageArgs.MsgStart, e.MesageArgs.MsgLength );
        }

        #endregion // Methods

        //=========
    }
}
