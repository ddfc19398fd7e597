/*
 * Turns incoming text lines into typed EF messages and passes them to subscribed handlers. A line
 * first goes to any custom decoder whose prefix it starts with; otherwise it is parsed into an
 * EFMsg, raised on RawMessage, counted, and handed to ProcessMessage. ProcessMessage picks a typed
 * wrapper by MsgType and uses CheckHandleMessage to raise RawEFFixMessage, then either runs the
 * handlers directly or queues them. Whether they are queued is decided by
 * SetUseReceiveQueueOnNewThread and SetNoProcessThread. The counters, LastMessage and the queue
 * reference are shared by every thread that feeds lines in.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Fix;
using EFMsgs;
using IxnoZa.Structures;

namespace LorraLin.ClientServer.EFFix
{
    /// <summary>
    /// Holds one subscriber field per message kind, plus the counters and the optional queue that
    /// every dispatch path reads. The EFFixClient passed to each call is used as the event sender
    /// and for its MessageOverride, Name and binary helpers.
    /// </summary>
    public class EFFixReceiver
    {
        /// <summary>
        /// Incremented by NotifyParsingError and cleared by Reset; it sets how often parse errors
        /// are logged.
        /// </summary>
        private int _numParseErrors;
        /// <summary>
        /// Kept here so that a queue created later starts with this value as its
        /// SizeDecreaseBeforeWarning.
        /// </summary>
        private int _countDecreaseBeforeWarning;
        /// <summary>
        /// Incremented with Interlocked only after a line parses, and only when incrementRecvMsgs
        /// is true.
        /// </summary>
        private int _numReceivedMessages;
        /// <summary>
        /// Offset added to the raw counter so NumCorrectedReceivedMessages can be set to any value
        /// without changing _numReceivedMessages.
        /// </summary>
        private int _numReceivedMessagesCorrection;
        /// <summary>
        /// Written by CheckHandleMessage on the parsing thread before handlers run, and by the
        /// MessageOverride path.
        /// </summary>
        private EFMsg _lastMessage;
        /// <summary>
        /// When null, handlers run on the thread that called ForceProcessMessage; otherwise they
        /// run on the queue's consumer thread.
        /// </summary>
        private ProducerConsumerQueue<Action> _recvQueue;

        private bool _printWarnings = true;
        /// <summary>
        /// Errors numbered below this are each logged; from this count on only every 200th error is
        /// logged.
        /// </summary>
        private int _maxMsgParseErrorsToPrint = 1000;
        /// <summary>
        /// Int32.MaxValue by default; copied into the queue when it is created and pushed to it by
        /// the property setter.
        /// </summary>
        private int _queueSizeWarning = Int32.MaxValue;
        private double _queueSizeAdaptiveWarningMultiplier = 2.0;
        /// <summary>
        /// ProcessMessage takes senderTime from an EF18 status message only when its Module equals
        /// this value.
        /// </summary>
        private SystemModule _readSenderTimeFromModuleSystemStatus = SystemModule.Trading;

        /// <summary>
        /// Keyed by line prefix. A line that matches one is decoded here and skips parsing,
        /// counting and every event.
        /// </summary>
        private Dictionary<string, ILineDecoder> _customDecoders = new Dictionary<string, ILineDecoder>();
        /// <summary>
        /// Maps a MsgType to a delegate. It is stored as object because each registered T has its
        /// own delegate type, and it is cast back on add and remove.
        /// </summary>
        private Dictionary<string, Object> _extendedEvents = new Dictionary<string, object>();
        /// <summary>
        /// MsgTypes already warned about, so each unknown type is logged at most once while
        /// warnings are on.
        /// </summary>
        private HashSet<string> _unknownMsgTypes = new HashSet<string>();

        /// <summary>
        /// Log level used for parse failures and for exceptions thrown by handlers.
        /// </summary>
        private Log.Level _errorsLogLevel = Log.Level.Error;
        public Log.Level ErrorsLogLevel
        {
            get { return _errorsLogLevel; }
            set { _errorsLogLevel = value; }
        }

        #region Events to register callbacks
        /// <summary>
        /// Raised with the original line and the typed message on the parsing thread, before the
        /// handlers are queued or run.
        /// </summary>
        private Deleg<EFFixClient, string, EFMsg> _rawEFFixMessageEvent;
        /// <summary>
        /// Raised with the line after a successful parse and before the message is counted.
        /// </summary>
        private Deleg<EFFixClient, string> _rawMessageEvent;
        private EFMsgDelegate<EFRatesMsg> _ratesEvent;
        private EFMsgDelegate<EFErrorMsg> _errorEvent;
        private EFMsgDelegate<EFTradeMsg> _tradeEvent;
        private EFMsgDelegate<EFNotifyMsg> _notifyEvent;
        /// <summary>
        /// Raised for each dispatched message, before that message's typed callback.
        /// </summary>
        private EFMsgDelegate<EFMsg> _messageEvent;
        private EFMsgDelegate<EFRawDataMsg> _rawDataEvent;
        private EFMsgDelegate<FixEFMsg> _fixEFMsgEvent;
        private EFMsgDelegate<EFRealOrderMsg> _realOrderEvent;
        private EFMsgDelegate<EFOpenTradeMsg> _openTradeEvent;
        private EFMsgDelegate<EFSymbolInfoMsg> _symbolInfoEvent;
        private EFMsgDelegate<EFMarketDataMsg> _marketDataEvent;
        private EFMsgDelegate<EFMarketStatusMsg> _marketStatusEvent;
        private EFMsgDelegate<EFSymbolStatusMsg> _symbolStatusEvent;
        private EFMsgDelegate<EFSystemStatusMsg> _systemStatusEvent;
        private EFMsgDelegate<EFVirtualOrderMsg> _virtualOrderEvent;
        private EFMsgDelegate<EFRealExecReportMsg> _realExecReportEvent;
        private EFMsgDelegate<EFVirtualExecReportMsg> _virtualExecReportEvent;
        private EFMsgDelegate<EFTopOffersUpdateMsg> _topOffersUpdateEvent;
        private EFMsgDelegate<EFSymbolTradingPhaseMsg> _symbolTradingPhaseEvent;
        private EFMsgDelegate<EFSystemLogonRequestMsg> _systemLogonRequestEvent;
        private EFMsgDelegate<EFSystemLogonResponseMsg> _systemLogonResponseEvent;
        private EFMsgDelegate<EFSymbolSubscriptionRequestMsg> _symbolSubscriptionRequestEvent;
        private EFMsgDelegate<EFSymbolSubscriptionResponseMsg> _symbolSubscriptionResponseEvent;
        private EFMsgDelegate<EFStrategyValuesMsg> _strategyValueEvent;
        private EFMsgDelegate<EFStrategyValuesRequestMsg> _strategyValueRequestEvent;
        private EFMsgDelegate<EFNewsMsg> _newsEvent;
        private EFMsgDelegate<EFIndexCompositionMsg> _indexCompositionEvent;
        private EFMsgDelegate<EFPasswordChangeRequestMsg> _passwordChangeRequestEvent;
        private EFMsgDelegate<EFPasswordChangeResponseMsg> _passwordChangeResponseEvent;
        private EFMsgDelegate<PNTtimeQuantityMsg> _lorralinTimeQuantityMsgEvent;
        private EFMsgDelegate<PNTUMDFchannelState> _umdfChannelState;
        /// <summary>
        /// The five price-update fields share the EFPriceUpdateMsg type; only the MsgType case
        /// (EF171 to EF175) decides which of them is used.
        /// </summary>
        private EFMsgDelegate<EFPriceUpdateMsg> _openPriceUpdateEvent;
        private EFMsgDelegate<EFPriceUpdateMsg> _maxPriceUpdateEvent;
        private EFMsgDelegate<EFPriceUpdateMsg> _minPriceUpdateEvent;
        private EFMsgDelegate<EFPriceUpdateMsg> _closePriceUpdateEvent;
        private EFMsgDelegate<EFPriceUpdateMsg> _lastPriceUpdateEvent;
        private EFMsgDelegate<EFTwoFactorAuthRequestMsg> _twoFactorAuthRequestEvent;
        private EFMsgDelegate<EFTwoFactorAuthResponseMsg> _twoFactorAuthResponseEvent;
        private EFMsgDelegate<EFSingleSignOnMsg> _singleSignOnRequestEvent;

        #region Events to handle EFFix messages

        /// <summary>
        /// Custom accessors keep the backing field private, so the class can raise it through the
        /// field.
        /// </summary>
        public event Deleg<EFFixClient, string> RawMessage
        {
            add { _rawMessageEvent += value; }
            remove { _rawMessageEvent -= value; }
        }

        /// <summary>
        /// A subscriber here is enough for most message types to be wrapped and dispatched, even
        /// with no typed subscriber.
        /// </summary>
        public event Deleg<EFFixClient, string, EFMsg> RawEFFixMessage
        {
            add { _rawEFFixMessageEvent += value; }
            remove { _rawEFFixMessageEvent -= value; }
        }

        /// <summary>
        /// A subscriber here makes ProcessMessage build the typed wrapper for every recognised
        /// MsgType.
        /// </summary>
        public event EFMsgDelegate<EFMsg> Message
        {
            add { _messageEvent += value; }
            remove { _messageEvent -= value; }
        }

        public event EFMsgDelegate<EFRatesMsg> Rates
        {
            add { _ratesEvent += value; }
            remove { _ratesEvent -= value; }
        }

        public event EFMsgDelegate<EFErrorMsg> Error
        {
            add { _errorEvent += value; }
            remove { _errorEvent -= value; }
        }

        public event EFMsgDelegate<EFTradeMsg> Trade
        {
            add { _tradeEvent += value; }
            remove { _tradeEvent -= value; }
        }

        public event EFMsgDelegate<EFRawDataMsg> RawData
        {
            add { _rawDataEvent += value; }
            remove { _rawDataEvent -= value; }
        }

        public event EFMsgDelegate<EFOpenTradeMsg> OpenTrade
        {
            add { _openTradeEvent += value; }
            remove { _openTradeEvent -= value; }
        }

        public event EFMsgDelegate<EFSymbolInfoMsg> SymbolInfo
        {
            add { _symbolInfoEvent += value; }
            remove { _symbolInfoEvent -= value; }
        }

        public event EFMsgDelegate<EFSystemStatusMsg> SystemStatus
        {
            add { _systemStatusEvent += value; }
            remove { _systemStatusEvent -= value; }
        }

        public event EFMsgDelegate<EFTopOffersUpdateMsg> TopOffersUpdate
        {
            add { _topOffersUpdateEvent += value; }
            remove { _topOffersUpdateEvent -= value; }
        }

        public event EFMsgDelegate<EFMarketStatusMsg> MarketStatus
        {
            add { _marketStatusEvent += value; }
            remove { _marketStatusEvent -= value; }
        }

        public event EFMsgDelegate<FixEFMsg> FixEFMsg
        {
            add { _fixEFMsgEvent += value; }
            remove { _fixEFMsgEvent -= value; }
        }

        public event EFMsgDelegate<EFMarketDataMsg> MarketData
        {
            add { _marketDataEvent += value; }
            remove { _marketDataEvent -= value; }
        }


        public event EFMsgDelegate<EFStrategyValuesMsg> StrategyValue
        {
            add { _strategyValueEvent += value; }
            remove { _strategyValueEvent -= value; }
        }

        public event EFMsgDelegate<EFStrategyValuesRequestMsg> StrategyValueRequest
        {
            add { _strategyValueRequestEvent += value; }
            remove { _strategyValueRequestEvent -= value; }
        }

        public event EFMsgDelegate<EFNewsMsg> News
        {
            add { _newsEvent += value; }
            remove { _newsEvent -= value; }
        }

        public event EFMsgDelegate<EFSymbolStatusMsg> SymbolStatus
        {
            add { _symbolStatusEvent += value; }
            remove { _symbolStatusEvent -= value; }
        }

        public event EFMsgDelegate<EFNotifyMsg> Notify
        {
            add { _notifyEvent += value; }
            remove { _notifyEvent -= value; }
        }

        public event EFMsgDelegate<EFRealOrderMsg> RealOrder
        {
            add { _realOrderEvent += value; }
            remove { _realOrderEvent -= value; }
        }

        public event EFMsgDelegate<EFRealExecReportMsg> RealExecReport
        {
            add { _realExecReportEvent += value; }
            remove { _realExecReportEvent -= value; }
        }

        public event EFMsgDelegate<EFVirtualOrderMsg> VirtualOrder
        {
            add { _virtualOrderEvent += value; }
            remove { _virtualOrderEvent -= value; }
        }

        public event EFMsgDelegate<EFVirtualExecReportMsg> VirtualExecReport
        {
            add { _virtualExecReportEvent += value; }
            remove { _virtualExecReportEvent -= value; }
        }

        public event EFMsgDelegate<EFPriceUpdateMsg> OpenPriceUpdate
        {
            add { _openPriceUpdateEvent += value; }
            remove { _openPriceUpdateEvent -= value; }
        }

        public event EFMsgDelegate<EFPriceUpdateMsg> ClosePriceUpdate
        {
            add { _closePriceUpdateEvent += value; }
            remove { _closePriceUpdateEvent -= value; }
        }

        public event EFMsgDelegate<EFPriceUpdateMsg> MaxPriceUpdate
        {
            add { _maxPriceUpdateEvent += value; }
            remove { _maxPriceUpdateEvent -= value; }
        }

        public event EFMsgDelegate<EFPriceUpdateMsg> MinPriceUpdate
        {
            add { _minPriceUpdateEvent += value; }
            remove { _minPriceUpdateEvent -= value; }
        }

        public event EFMsgDelegate<EFPriceUpdateMsg> LastPriceUpdate
        {
            add { _lastPriceUpdateEvent += value; }
            remove { _lastPriceUpdateEvent -= value; }
        }

        public event EFMsgDelegate<EFSystemLogonResponseMsg> SystemLogonResponse
        {
            add { _systemLogonResponseEvent += value; }
            remove { _systemLogonResponseEvent -= value; }
        }

        public event EFMsgDelegate<EFSystemLogonRequestMsg> SystemLogonRequest
        {
            add { _systemLogonRequestEvent += value; }
            remove { _systemLogonRequestEvent -= value; }
        }

        public event EFMsgDelegate<EFSingleSignOnMsg> SingleSignOnRequest
        {
            add { _singleSignOnRequestEvent += value; }
            remove { _singleSignOnRequestEvent -= value; }
        }

        public event EFMsgDelegate<EFSymbolTradingPhaseMsg> SymbolTradingPhase
        {
            add { _symbolTradingPhaseEvent += value; }
            remove { _symbolTradingPhaseEvent -= value; }
        }

        public event EFMsgDelegate<EFSymbolSubscriptionRequestMsg> SymbolSubscriptionRequest
        {
            add { _symbolSubscriptionRequestEvent += value; }
            remove { _symbolSubscriptionRequestEvent -= value; }
        }

        public event EFMsgDelegate<EFSymbolSubscriptionResponseMsg> SymbolSubscriptionResponse
        {
            add { _symbolSubscriptionResponseEvent += value; }
            remove { _symbolSubscriptionResponseEvent -= value; }
        }

        public event EFMsgDelegate<EFIndexCompositionMsg> IndexComposition
        {
            add { _indexCompositionEvent += value; }
            remove { _indexCompositionEvent -= value; }
        }

        public event EFMsgDelegate<EFTwoFactorAuthRequestMsg> TwoFactorAutheticationRequest
        {
            add { _twoFactorAuthRequestEvent += value; }
            remove { _twoFactorAuthRequestEvent -= value; }
        }

        public event EFMsgDelegate<EFTwoFactorAuthResponseMsg> TwoFactorAutheticationResponse
        {
            add { _twoFactorAuthResponseEvent += value; }
            remove { _twoFactorAuthResponseEvent -= value; }
        }

        public event EFMsgDelegate<EFPasswordChangeRequestMsg> PasswordChangeRequest
        {
            add { _passwordChangeRequestEvent += value; }
            remove { _passwordChangeRequestEvent -= value; }
        }

        public event EFMsgDelegate<EFPasswordChangeResponseMsg> PasswordChangeResponse
        {
            add { _passwordChangeResponseEvent += value; }
            remove { _passwordChangeResponseEvent -= value; }
        }


        public event EFMsgDelegate<PNTUMDFchannelState> UMDFchannelState
        {
            add { _umdfChannelState += value; }
            remove { _umdfChannelState -= value; }
        }
        #endregion

        /// <summary>
        /// Raised by NotifyParsingError after any logging, with the receiver, the line, the running
        /// error count and the exception.
        /// </summary>
        public event Deleg<Object, string, Int32, Exception> MessageParsingFailed;

        /// <summary>
        /// Creates a throwaway T only to read its MsgType, then stores or combines the delegate
        /// under that key while holding the dictionary lock. Registering two handlers for one type
        /// gives a single multicast delegate.
        /// </summary>
        public void RegisterExtendedMsgEvent<T>(EFMsgDelegate<T> del) where T : EFMsg, new()
        {
            T msg = new T();
            lock (_extendedEvents)
            {
                Object existingDelegate = null;
                // Leaves existingDelegate null when nothing is registered for this MsgType yet.
                _extendedEvents.TryGetValue(msg.MsgType, out existingDelegate);
                if (existingDelegate == null)
                    _extendedEvents[msg.MsgType] = del;
                else
                    _extendedEvents[msg.MsgType] = (EFMsgDelegate<T>)existingDelegate + del;
            }
        }

        /// <summary>
        /// Removes del from the delegate stored for T's MsgType. The key is dropped when no handler
        /// remains, so a later register starts from null again.
        /// </summary>
        public void UnregisterExtendedMsgEvent<T>(EFMsgDelegate<T> del) where T : EFMsg, new()
        {
            T msg = new T();
            lock (_extendedEvents)
            {
                Object existingDelegate = null;
                _extendedEvents.TryGetValue(msg.MsgType, out existingDelegate);
                if (existingDelegate != null)
                {
                    var remaining = (EFMsgDelegate<T>)existingDelegate - del;
                    // Delegate subtraction returns null once the last handler is removed.
                    if (remaining == null)
                        _extendedEvents.Remove(msg.MsgType);
                    else
                        _extendedEvents[msg.MsgType] = remaining;
                }
            }
        }
        #endregion

        #region Properties
        public SystemModule ReadSenderTimeFromModuleSystemStatus
        {
            get { return _readSenderTimeFromModuleSystemStatus; }
            set { _readSenderTimeFromModuleSystemStatus = value; }
        }

        public EFMsg LastMessage
        {
            get { return _lastMessage; }
            set { _lastMessage = value; }
        }

        public bool PrintWarnings
        {
            get { return _printWarnings; }
            set { _printWarnings = value; }
        }

        /// <summary>
        /// The setter reads _recvQueue into a local, so a concurrent SetNoProcessThread cannot null
        /// it between the check and the assignment.
        /// </summary>
        public int QueueSizeWarning
        {
            get { return _queueSizeWarning; }
            set
            {
                _queueSizeWarning = value;
                var queue = _recvQueue;
                if (queue != null)
                    queue.QueueSizeWarning = value;
            }
        }

        /// <summary>
        /// Same forwarding as QueueSizeWarning: the stored value seeds any new queue and updates an
        /// existing one.
        /// </summary>
        public double QueueSizeAdaptiveWarningMultiplier
        {
            get { return _queueSizeAdaptiveWarningMultiplier; }
            set
            {
                _queueSizeAdaptiveWarningMultiplier = value;
                var queue = _recvQueue;
                if (queue != null)
                    queue.QueueSizeAdaptiveWarningMultiplier = value;
            }
        }

        /// <summary>
        /// Stored in _countDecreaseBeforeWarning and forwarded to the queue's
        /// SizeDecreaseBeforeWarning.
        /// </summary>
        public int QueueSizeDecreaseBeforeWarning
        {
            get { return _countDecreaseBeforeWarning; }
            set
            {
                _countDecreaseBeforeWarning = value;
                var queue = _recvQueue;
                if (queue != null)
                    queue.SizeDecreaseBeforeWarning = value;
            }
        }

        public int NumReceivedMessages
        {
            get { return _numReceivedMessages; }
        }

        /// <summary>
        /// For example, with 100 received, setting 10 stores a correction of -90; after 5 more
        /// messages the getter returns 105 - 90 = 15.
        /// </summary>
        public int NumCorrectedReceivedMessages
        {
            get { return (_numReceivedMessages + _numReceivedMessagesCorrection); }
            set { _numReceivedMessagesCorrection = value - _numReceivedMessages; }
        }

        /// <summary>
        /// Exposes the typed queue through its non-generic ProducerConsumerQueue type; it is null
        /// while handlers run synchronously.
        /// </summary>
        public ProducerConsumerQueue RecvQueue
        {
            get { return _recvQueue; }
        }
        #endregion

        /// <summary>
        /// Clears only the parse-error count, so every error is logged again until the threshold;
        /// the received counters are left alone.
        /// </summary>
        public void Reset()
        {
            _numParseErrors = 0;
        }

        /// <summary>
        /// Replaces any decoder already registered for the same prefix.
        /// </summary>
        public void AddCustomDecoder(string beginString, ILineDecoder decoder)
        {
            _customDecoders[beginString] = decoder;
        }

        public void RemoveCustomDecoder(string beginString)
        {
            _customDecoders.Remove(beginString);
        }

        /// <summary>
        /// Clears the queue reference, so CheckHandleMessage runs handlers on the calling thread
        /// from then on.
        /// </summary>
        public void SetNoProcessThread()
        {
            _recvQueue = null;
        }

        /// <summary>
        /// Creates the queue only once; later calls return early. The current warning settings are
        /// copied in, and the consumer thread runs each queued Action in order through
        /// ProcessQueuedMsg.
        /// </summary>
        public void SetUseReceiveQueueOnNewThread(string queueName, string threadName)
        {
            if (_recvQueue != null)
                return;

            _recvQueue = new ProducerConsumerQueue<Action>(ProducerConsumerQueue.ConsumeMethod.Loop, queueName);
            _recvQueue.QueueSizeWarning = this.QueueSizeWarning;
            _recvQueue.QueueSizeAdaptiveWarningMultiplier = this.QueueSizeAdaptiveWarningMultiplier;
            _recvQueue.SizeDecreaseBeforeWarning = this.QueueSizeDecreaseBeforeWarning;
            _recvQueue.StartThreadAndKeepDequeueing(threadName, ProcessQueuedMsg);
        }

        /// <summary>
        /// Serialises msg back to text and sends it through ForceProcessMessage, so it takes the
        /// same path as a received line: custom decoders, parsing, counting and events.
        /// </summary>
        public void ForceReceive(EFFixClient sender, EFMsg msg, out DateTime senderTime)
        {
            string line = msg.ToString();
            ForceProcessMessage(sender, ref line, out senderTime);
        }
        public void ForceReceive(EFFixClient sender, EFMsg msg)
        {
            // The sender time is computed but not needed by this overload.
            DateTime discartSenderTime;
            ForceReceive(sender, msg, out discartSenderTime);
        }

        /// <summary>
        /// Returns the typed message, or null when the line is empty, a custom decoder takes it,
        /// parsing fails, no typed wrapper is built, or dispatch throws. senderTime is
        /// DateTime.MinValue unless an EF12 or EF18 message supplies one. line is passed by ref
        /// because EFMsg.Parse takes it that way.
        /// </summary>
        public EFMsg ForceProcessMessage(EFFixClient sender, ref string line, out DateTime senderTime, bool incrementRecvMsgs = true)
        {
            // An empty line is not counted and raises no event.
            if (line.Length == 0)
            {
                senderTime = DateTime.MinValue;
                return null;
            }

            // The first matching prefix wins. If two registered prefixes both match, which one
            // runs depends on dictionary enumeration order.
            foreach (var customDecoder in _customDecoders)
            {
                if (line.StartsWith(customDecoder.Key))
                {
                    customDecoder.Value.Decode(sender, line);
                    senderTime = DateTime.MinValue;
                    return null;
                }
            }

            EFMsg msg;
            try
            {
                msg = EFMsg.Parse(ref line);
            }
            catch (Exception ex)
            {
                NotifyParsingError(line, ex);
                // A client with a MessageOverride gets a synthetic INVALID message, so it still
                // learns of the failure.
                if (sender != null && sender.MessageOverride != null)
                    sender.MessageOverride(sender, new EFMsg("35=INVALID"));
                // Parse failures return before RawMessage and before the counter is incremented.
                senderTime = DateTime.MinValue;
                return null;
            }

            try
            {
                // An exception from a RawMessage subscriber is logged and does not stop dispatch.
                _rawMessageEvent?.Invoke(sender, line);
            }
            catch (Exception ex)
            {
                Log.Write(_errorsLogLevel, "Error processing RawMessage event ({0}): {1}",
                    LorraLin.Common.Print.PrintException(ex), line);
            }

            if (incrementRecvMsgs)
                Interlocked.Increment(ref _numReceivedMessages);

            try
            {
                // Catches exceptions from ProcessMessage itself, such as building a typed wrapper.
                // Handler exceptions are already caught inside HandleMessage.
                return ProcessMessage(sender, msg, ref line, out senderTime);
            }
            catch (Exception ex)
            {
                senderTime = DateTime.MinValue;
                Log.Write(_errorsLogLevel, "Error processing message events [{0}]: {1}" + Environment.NewLine + "Line: {2}",
                    sender != null ? sender.Name : "", Print.PrintException(ex), line);
                return null;
            }
        }

        /// <summary>
        /// Convenience overload that discards the sender time and always counts the message.
        /// </summary>
        public EFMsg ForceProcessMessage(EFFixClient sender, ref string line)
        {
            DateTime senderTime;
            return ForceProcessMessage(sender, ref line, out senderTime);
        }

        /// <summary>
        /// Logs each of the first 999 errors and, after that, only every 200th. Example: errors 998
        /// and 999 are logged, 1000 is logged because 1000 % 200 == 0, 1001 to 1199 are silent, and
        /// 1200 is logged.
        /// </summary>
        public void NotifyParsingError(string line, Exception ex)
        {
            // The incremented count is captured here and passed to MessageParsingFailed.
            int curNumParseErrors = ++_numParseErrors;
            if (_numParseErrors < _maxMsgParseErrorsToPrint)
            {
                Log.Write(_errorsLogLevel, "Error parsing {0:N0} EFMsgs ({1}): {2}", _numParseErrors,
                    LorraLin.Common.Print.PrintException(ex), line);
            }
            else if ((_numParseErrors % 200) == 0)
            {
                Log.Write(_errorsLogLevel, "Error parsing {0:N0}+ EFMsgs ({1}): {2}", _numParseErrors,
                    LorraLin.Common.Print.PrintException(ex), line);
            }
            MessageParsingFailed?.Invoke(this, line, curNumParseErrors, ex);
        }

        /// <summary>
        /// Builds and dispatches a typed wrapper chosen by MsgType. In most cases the wrapper is
        /// built only if its typed event, Message or RawEFFixMessage has a subscriber; otherwise
        /// the result is null. EF12, EF18 and EFNotif are always built.
        /// </summary>
        private EFMsg ProcessMessage(EFFixClient sender, EFMsg msg, ref string line, out DateTime senderTime)
        {
            EFMsg retMsg = null;
            senderTime = DateTime.MinValue;

            // With a MessageOverride, only the override runs: no events fire, the untyped message
            // is returned, and the clear at the end is skipped.
            var messageOverride = (sender != null) ? sender.MessageOverride : null;
            if (messageOverride != null)
            {
                _lastMessage = msg;
                messageOverride(sender, msg);
                return msg;
            }

            var type = msg.MsgType;

            switch (type)
            {
                // Every case below follows this pattern: build the wrapper, call
                // CheckHandleMessage with that type's callback, and return the wrapper.
                case "EF01":
                    if (_systemLogonRequestEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var logonRequestMsg = new EFSystemLogonRequestMsg(msg);
                        CheckHandleMessage(sender, logonRequestMsg, line, _systemLogonRequestEvent);
                        retMsg = logonRequestMsg;
                    }
                    break;

                case "EF02":
                    if (_systemLogonResponseEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var logonResponseMsg = new EFSystemLogonResponseMsg(msg);
                        CheckHandleMessage(sender, logonResponseMsg, line, _systemLogonResponseEvent);
                        retMsg = logonResponseMsg;
                    }
                    break;

                case "EF03":
                    if (_errorEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var errorMsg = new EFErrorMsg(msg);
                        CheckHandleMessage(sender, errorMsg, line, _errorEvent);
                        retMsg = errorMsg;
                    }
                    break;

                case "EF04":
                    if (_marketStatusEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var msMsg = new EFMarketStatusMsg(msg);
                        CheckHandleMessage(sender, msMsg, line, _marketStatusEvent);
                        retMsg = msMsg;
                    }
                    break;

                case "EF05":
                    if (_symbolStatusEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var statusMsg = new EFSymbolStatusMsg(msg);
                        CheckHandleMessage(sender, statusMsg, line, _symbolStatusEvent);
                        retMsg = statusMsg;
                    }
                    break;

                case "EF71":
                    if (_ratesEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var rateMsg = new EFRatesMsg(msg);
                        CheckHandleMessage(sender, rateMsg, line, _ratesEvent);
                        retMsg = rateMsg;
                    }
                    break;

                case "EF06":
                    if (_tradeEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var tradeMsg = new EFTradeMsg(msg);
                        CheckHandleMessage(sender, tradeMsg, line, _tradeEvent);
                        retMsg = tradeMsg;
                    }
                    break;

                case "EF07":
                    if (_topOffersUpdateEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var toppMsg = new EFTopOffersUpdateMsg(msg);
                        CheckHandleMessage(sender, toppMsg, line, _topOffersUpdateEvent);
                        retMsg = toppMsg;
                    }
                    break;

                case "EF08":
                    if (_strategyValueRequestEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var strategyValuesRequestMsg = new EFStrategyValuesRequestMsg(msg);
                        CheckHandleMessage(sender, strategyValuesRequestMsg, line, _strategyValueRequestEvent);
                        retMsg = strategyValuesRequestMsg;
                    }
                    break;

                case "EF09":
                    if (_strategyValueEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var strategyValuesMsg = new EFStrategyValuesMsg(msg);
                        CheckHandleMessage(sender, strategyValuesMsg, line, _strategyValueEvent);
                        retMsg = strategyValuesMsg;
                    }
                    break;

                case "EF10":
                    if (_virtualOrderEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var voMsg = new EFVirtualOrderMsg(msg);
                        CheckHandleMessage(sender, voMsg, line, _virtualOrderEvent);
                        retMsg = voMsg;
                    }
                    break;
                // Always built, because the sender time comes from its exec report even when
                // nobody subscribes. Dispatch depends only on the typed event and Message, so a
                // RawEFFixMessage subscriber alone does not trigger it here.
                case "EF12":
                    {
                        var verMsg = new EFVirtualExecReportMsg(msg);
                        var er = verMsg.VirtualExecReport;
                        if (er.SendingTime != DateTime.MinValue)
                        {
                            // A date part of zero ticks (0001-01-01) means only a time of day was
                            // set. For example, 09:30:15 becomes 09:30:15 today by local date.
                            if (er.SendingTime.Date.Ticks == 0)
                                er.SendingTime = DateTime.Today.Add(er.SendingTime.TimeOfDay);
                            senderTime = er.SendingTime;
                        }
                        if (_virtualExecReportEvent != null || _messageEvent != null)
                            CheckHandleMessage(sender, verMsg, line, _virtualExecReportEvent);
                        retMsg = verMsg;
                    }
                    break;
                case "EF11":
                    if (_realOrderEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var roMsg = new EFRealOrderMsg(msg);
                        CheckHandleMessage(sender, roMsg, line, _realOrderEvent);
                        retMsg = roMsg;
                    }
                    break;
                case "EF13":
                    if (_realExecReportEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var rerMsg = new EFRealExecReportMsg(msg);
                        CheckHandleMessage(sender, rerMsg, line, _realExecReportEvent);
                        retMsg = rerMsg;
                    }
                    break;
                case "EF14":
                    if (_symbolInfoEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var siMsg = new EFSymbolInfoMsg(msg);
                        CheckHandleMessage(sender, siMsg, line, _symbolInfoEvent);
                        retMsg = siMsg;
                    }
                    break;

                case "EF15":
                    if (_symbolTradingPhaseEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var stpMsg = new EFSymbolTradingPhaseMsg(msg);
                        CheckHandleMessage(sender, stpMsg, line, _symbolTradingPhaseEvent);
                        retMsg = stpMsg;
                    }
                    break;

                case "EF16":
                    if (_symbolSubscriptionRequestEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var sssrMsg = new EFSymbolSubscriptionRequestMsg(msg);
                        CheckHandleMessage(sender, sssrMsg, line, _symbolSubscriptionRequestEvent);
                        retMsg = sssrMsg;
                    }
                    break;

                case "EF17":
                    if (_symbolSubscriptionResponseEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var ssrMsg = new EFSymbolSubscriptionResponseMsg(msg);
                        CheckHandleMessage(sender, ssrMsg, line, _symbolSubscriptionResponseEvent);
                        retMsg = ssrMsg;
                    }
                    break;

                // Always built, because senderTime may come from it. As with EF12, dispatch
                // depends only on SystemStatus and Message.
                case "EF18":
                    {
                        var statusMsg = new EFSystemStatusMsg(msg);

                        if (_systemStatusEvent != null || _messageEvent != null)
                            CheckHandleMessage(sender, statusMsg, line, _systemStatusEvent);
                        // Example: with the default Trading module, a Trading status that carries
                        // a StatusTime sets senderTime; a status from any other module leaves it
                        // at MinValue.
                        if (statusMsg.Module == _readSenderTimeFromModuleSystemStatus && statusMsg.StatusTime != DateTime.MinValue)
                            senderTime = statusMsg.StatusTime;
                        retMsg = statusMsg;
                    }
                    break;

                case "EF66":
                    if (_openTradeEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var otMsg = new EFOpenTradeMsg(msg);
                        CheckHandleMessage(sender, otMsg, line, _openTradeEvent);
                        retMsg = otMsg;
                    }
                    break;

                // The concrete subclass is built, but CheckHandleMessage is given EFPriceUpdateMsg
                // explicitly so that T matches the shared delegate type of the five price events.
                case "EF171":
                    if (_openPriceUpdateEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var priceMsg = new EFOpenPriceUpdateMsg(msg);
                        CheckHandleMessage<EFPriceUpdateMsg>(sender, priceMsg, line, _openPriceUpdateEvent);
                        retMsg = priceMsg;
                    }
                    break;

                case "EF172":
                    if (_maxPriceUpdateEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var priceMsg = new EFMaxPriceUpdateMsg(msg);
                        CheckHandleMessage<EFPriceUpdateMsg>(sender, priceMsg, line, _maxPriceUpdateEvent);
                        retMsg = priceMsg;
                    }
                    break;

                case "EF173":
                    if (_minPriceUpdateEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var priceMsg = new EFMinPriceUpdateMsg(msg);
                        CheckHandleMessage<EFPriceUpdateMsg>(sender, priceMsg, line, _minPriceUpdateEvent);
                        retMsg = priceMsg;
                    }
                    break;

                case "EF174":
                    if (_closePriceUpdateEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var priceMsg = new EFClosePriceUpdateMsg(msg);
                        CheckHandleMessage<EFPriceUpdateMsg>(sender, priceMsg, line, _closePriceUpdateEvent);
                        retMsg = priceMsg;
                    }
                    break;

                case "EF175":
                    if (_lastPriceUpdateEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var priceMsg = new EFLastPriceUpdateMsg(msg);
                        CheckHandleMessage<EFPriceUpdateMsg>(sender, priceMsg, line, _lastPriceUpdateEvent);
                        retMsg = priceMsg;
                    }
                    break;

                case "EFmd":
                    if (_marketDataEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var mdMsg = new EFMarketDataMsg(msg);
                        CheckHandleMessage(sender, mdMsg, line, _marketDataEvent);
                        retMsg = mdMsg;
                    }
                    break;

                case "EFA7":
                    if (_indexCompositionEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var indexCompMsg = new EFIndexCompositionMsg(msg);
                        CheckHandleMessage(sender, indexCompMsg, line, _indexCompositionEvent);
                        retMsg = indexCompMsg;
                    }
                    break;

                // Always built and dispatched even with no subscriber. OnNotify then runs on the
                // parsing thread, so with a queue it can finish before the queued Notify handlers
                // run.
                case "EFNotif":
                    {
                        var notifyMsg = new EFNotifyMsg(msg);
                        CheckHandleMessage(sender, notifyMsg, line, _notifyEvent);
                        OnNotify(sender, notifyMsg);
                        retMsg = notifyMsg;
                        break;
                    }

                case "EF19":
                    if (_passwordChangeRequestEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var pcrMsg = new EFPasswordChangeRequestMsg(msg);
                        CheckHandleMessage(sender, pcrMsg, line, _passwordChangeRequestEvent);
                        retMsg = pcrMsg;
                    }
                    break;

                case "EF20":
                    if (_passwordChangeResponseEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var pcrMsg = new EFPasswordChangeResponseMsg(msg);
                        CheckHandleMessage(sender, pcrMsg, line, _passwordChangeResponseEvent);
                        retMsg = pcrMsg;
                    }
                    break;

                case "EFraw":
                    if (_rawDataEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var rawMsg = new EFRawDataMsg(msg);
                        CheckHandleMessage(sender, rawMsg, line, _rawDataEvent);
                        retMsg = rawMsg;
                    }
                    break;

                case "FixEFMsg":
                    if ((_fixEFMsgEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null))
                    {
                        var efixMsg = new FixEFMsg(msg);
                        CheckHandleMessage(sender, efixMsg, line, _fixEFMsgEvent);
                        retMsg = efixMsg;
                    }
                    break;

                case "LORRALIN02":
                    if ((_lorralinTimeQuantityMsgEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null))
                    {
                        var ptqMsg = new PNTtimeQuantityMsg(msg);
                        CheckHandleMessage(sender, ptqMsg, line, _lorralinTimeQuantityMsgEvent);
                        retMsg = ptqMsg;
                    }
                    break;

                case "LORRALIN01":
                    if ((_umdfChannelState != null || _messageEvent != null || _rawEFFixMessageEvent != null))
                    {
                        var ptqMsg = new PNTUMDFchannelState(msg);
                        CheckHandleMessage(sender, ptqMsg, line, _umdfChannelState);
                        retMsg = ptqMsg;
                    }
                    break;
                case "EF21":
                    if (_twoFactorAuthRequestEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var logonRequestMsg = new EFTwoFactorAuthRequestMsg(msg);
                        CheckHandleMessage(sender, logonRequestMsg, line, _twoFactorAuthRequestEvent);
                        retMsg = logonRequestMsg;
                    }
                    break;

                case "EF22":
                    if (_twoFactorAuthResponseEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var twoFactorAuthResponseMsg = new EFTwoFactorAuthResponseMsg(msg);
                        CheckHandleMessage(sender, twoFactorAuthResponseMsg, line, _twoFactorAuthResponseEvent);
                        retMsg = twoFactorAuthResponseMsg;
                    }
                    break;

                case "EF23":
                    if (_newsEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var newsMsg = new EFNewsMsg(msg);
                        CheckHandleMessage(sender, newsMsg, line, _newsEvent);
                        retMsg = newsMsg;
                    }
                    break;

                case "EF24":
                    if (_singleSignOnRequestEvent != null || _messageEvent != null || _rawEFFixMessageEvent != null)
                    {
                        var singleSignOnRequestMsg = new EFSingleSignOnMsg(msg);
                        CheckHandleMessage(sender, singleSignOnRequestMsg, line, _singleSignOnRequestEvent);
                        retMsg = singleSignOnRequestMsg;
                    }
                    break;

                // A null or empty MsgType is only warned about; nothing is dispatched and the
                // result is null.
                case null:
                case "":
                    if (_printWarnings)
                        Log.Warning("Message with null MsgType: {0}", msg);
                    break;

                // Locked because ProcessMessage can run on several threads and HashSet is not
                // thread-safe. While warnings are off, nothing is recorded, so a type seen then is
                // still logged once warnings are turned back on.
                default:
                    lock (_unknownMsgTypes)
                    {
                        if (_printWarnings && !_unknownMsgTypes.Contains(msg.MsgType))
                        {
                            Log.Warning("Unknown message type: MsgType='{0}' Msg={1}", msg.MsgType, line);
                            _unknownMsgTypes.Add(msg.MsgType);
                        }
                    }
                    break;
            }
            // Clears the parsed message's body once the typed wrapper has been built from it and
            // dispatch or enqueueing has finished.
            if (msg.BodyContents != null)
                msg.BodyContents.Clear();
            return retMsg;
        }

        /// <summary>
        /// Runs Message first and then the typed callback, each in its own try, so an exception in
        /// one still lets the other run. It runs on the queue thread or on the caller's thread.
        /// </summary>
        private void HandleMessage<T>(EFFixClient sender, T msg, EFMsgDelegate<T> callback) where T : EFMsg
        {
            // Local copy, so a concurrent unsubscribe cannot null the field between the check and
            // the call.
            var messageEvent = _messageEvent;
            if (messageEvent != null)
                try
                {
                    messageEvent(sender, msg);
                }
                catch (Exception ex)
                {
                    Log.Write(_errorsLogLevel, "Error handling message: " + Print.PrintException(ex) + "Message Contents: " + msg);
                }

            if (callback != null)
                try
                {
                    callback(sender, msg);
                }
                catch (Exception ex)
                {
                    Log.Write(_errorsLogLevel, "Error handling message: " + Print.PrintException(ex) + Environment.NewLine + "Message Contents: " + msg);
                }
        }

        /// <summary>
        /// Sets LastMessage and raises RawEFFixMessage on the parsing thread, then runs or queues
        /// HandleMessage. The typed callback is captured when the item is queued, while Message is
        /// read only when the queued item runs.
        /// </summary>
        private void CheckHandleMessage<T>(EFFixClient sender, T msg, string line, EFMsgDelegate<T> callback)
            where T : EFMsg
        {
            _lastMessage = msg;
            try
            {
                _rawEFFixMessageEvent?.Invoke(sender, line, msg);
            }
            catch (Exception ex)
            {
                Log.Write(_errorsLogLevel, "Error processing RawEFFixMessage event ({0}): {1}",
                    LorraLin.Common.Print.PrintException(ex), line);
            }

            // Local copy, so the choice between queueing and running directly holds even if
            // SetNoProcessThread runs concurrently.
            var queue = _recvQueue;
            if (queue != null)
                queue.Enqueue(() => HandleMessage(sender, msg, callback));
            else
                HandleMessage(sender, msg, callback);
        }

        /// <summary>
        /// Adapts the queue's consumer signature to the queued closures; the queue sender argument
        /// is ignored.
        /// </summary>
        private void ProcessQueuedMsg(object sender, Action callback)
        {
            callback();
        }

        /// <summary>
        /// Acts only on StructuredTextMessage notifications that have a sender. The text is encoded
        /// with EFFixSender.ENCODING, deserialized into a binary structured message, and handed to
        /// the sender's BinaryReceiver.
        /// </summary>
        private void OnNotify(EFFixClient sender, EFNotifyMsg msg)
        {
            if (msg.NotifyCode == NotifyCodes.StructuredTextMessage && sender != null)
            {
                string txt = msg.Text;
                LorraLin.ClientServer.Binary.Messages.StructuredTextNessage stm;
                try
                {
                    int offset = 0;
                    // The length given to the deserializer is the character count of Text, not the
                    // length of the encoded byte array.
                    int length = msg.Text.Length;
                    byte[] bytesFromEFmsgToBinary = EFFixSender.ENCODING.GetBytes(txt);
                    stm = sender.BinaryDeserializer.DeserializeStructuredTextMessage(bytesFromEFmsgToBinary, (uint)length, ref offset);
                    // A null result is logged and the notification is dropped without reaching
                    // BinaryReceiver.
                    if (stm == null)
                    {
                        Log.Error("Could not parse StructuredTextNessage: [" + txt + "]");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception("Could not parse StructuredTextNessage: [" + txt + "]", ex);
                    return;
                }

                // Exceptions from processing are logged and not rethrown, so ProcessMessage still
                // returns the notify message.
                try
                {
                    sender.BinaryReceiver.Receive(sender, stm, null);
                }
                catch (Exception ex)
                {
                    Log.Exception("Could not process StructuredTextNessage: [" + txt + "]", ex);
                }
            }
        }
    }


}
