/*
 * Extends the NDde server so that subclasses answer advise and request calls by overriding
 * GetDoubleValue, and each value goes out as a one by one XLTable matrix. Start resets the per
 * format counters and registers the service, logging whether registration worked; Stop
 * unregisters. OnAdvise and OnRequest both pass the value to GetValueBytes. GetValueBytes returns
 * null for double.MinValue, NaN or a failed conversion, and also for any call that does not raise
 * the highest count reached by any format. The base GetDoubleValue always returns double.MinValue,
 * so without an override every request is declined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NDde.Server;
using LorraLin.Logging;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core.LocalServer
{
    class DdeServer : global::NDde.Server.DdeServer
    {
        public DdeServer(string service) : base(service)
        {
        }

        bool _started;
        public bool Started
        {
            get { return _started; }
        }

        protected bool _printExtendedDebugInfo;
        public bool PrintExtendedDebugInfo
        {
            get { return _printExtendedDebugInfo; }
            set { _printExtendedDebugInfo = value; }
        }

        /// <summary>
        /// _maxFormatCount starts at int.MinValue and Start sets it to 0. Both fields are only
        /// touched inside Safe.Lock on the dictionary.
        /// </summary>
        int _maxFormatCount = int.MinValue;
        Dictionary<int, int> _valueFormatCounts = new Dictionary<int, int>();

        /// <summary>
        /// Does nothing when already started. _started is set before Register and stays true even
        /// if registration fails; only the log line differs. Clearing the counters first means each
        /// format is counted from zero again after a restart.
        /// </summary>
        public void Start()
        {
            if (_started)
            {
                return;
            }
            using (Safe.Lock(_valueFormatCounts))
            {
                _maxFormatCount = 0;
                _valueFormatCounts.Clear();
            }

            _started = true;
            Register();
            if (IsRegistered)
            {
                Log.Info("DDE - Started and registered for service '{0}'", Service);
            }
            else
            {
                Log.Error("DDE - Started, NOT registered for service '{0}'", Service);
            }
        }

        /// <summary>
        /// Clears _started and unregisters without checking whether Start ran. The counters keep
        /// their values until the next Start.
        /// </summary>
        public virtual void Stop()
        {
            _started = false;
            Unregister();
            Log.Info("DDE - Stopped, unregistered from service '{0}'", Service);
        }

        /// <summary>
        /// Returns whatever GetValueBytes gives, null included, without checking for
        /// double.MinValue first. The format counter is therefore bumped even when there is no
        /// value.
        /// </summary>
        protected override byte[] OnAdvise(string topic, string item, int format)
        {
            double doubleValue = GetDoubleValue(topic, item, format);
            if (_printExtendedDebugInfo)
            {
                Log.Debug("DDE - OnAdvise( '{0}', '{1}', {2} ) = {3}", topic, item, format, doubleValue);
            }
            return GetValueBytes(topic, item, format, doubleValue);
        }

        protected override RequestResult OnRequest(DdeConversation conversation, string item, int format)
        {
            double doubleValue = GetDoubleValue(conversation.Topic, item, format);
            // double.MinValue marks no value, so the request is declined before GetValueBytes
            // runs, and no counter is bumped.
            if (doubleValue == double.MinValue)
            {
                if (_printExtendedDebugInfo)
                {
                    Log.Debug("DDE - OnRequest( '{0}', '{1}', {2} ) = <null>",
                        conversation.Topic, item, format);
                }
                return RequestResult.NotProcessed;
            }
            else
            {
                if (_printExtendedDebugInfo)
                {
                    Log.Debug("DDE - OnRequest( '{0}', '{1}', {2} ) = {3}",
                        conversation.Topic, item, format, doubleValue);
                }

                byte[] valueBytes = GetValueBytes(conversation.Topic, item, format, doubleValue);
                // A null from the counter rule, from NaN or from a failed conversion also declines
                // the request.
                if (valueBytes != null)
                {
                    return new RequestResult(valueBytes);
                }

                return RequestResult.NotProcessed;
            }
        }

        /// <summary>
        /// Formats a conversation for logging; it shows only whether Tag is set, never its
        /// contents.
        /// </summary>
        protected string ToString(DdeConversation c)
        {
            return string.Format(
                "Service={0} Topic={1} IsPaused={2} Tag={3}",
                c.Service, c.Topic, c.IsPaused, c.Tag == null ? "<null>" : "<...>");
        }

        /// <summary>
        /// Lets a call through only when its format's count rises above the highest count any
        /// format has reached, which then becomes the new high. After Start the high is 0, so a
        /// format's first call gets count 0 and returns null, and its second gets 1 and passes. For
        /// calls A, A, B, B, B the results are null, bytes, null, null, bytes, because B must reach
        /// 2 to beat A's 1. Before any Start the high is int.MinValue, so the very first call
        /// passes.
        /// </summary>
        protected virtual byte[] GetValueBytes(string topic, string item, int format, double value)
        {
            int count;

            using (Safe.Lock(_valueFormatCounts))
            {
                if (!_valueFormatCounts.TryGetValue(format, out count))
                {
                    count = 0;
                }
                else
                {
                    count++;
                }

                _valueFormatCounts[format] = count;
                if (_maxFormatCount < count)
                {
                    _maxFormatCount = count;
                }
                else
                {
                    return null;
                }
            }

            // The counter has already moved at this point, so a MinValue or NaN value still uses
            // up this call's turn.
            if (value == double.MinValue)
            {
                if (_printExtendedDebugInfo)
                {
                    Log.Warning("GetValueBytes( topic:{0}, item:{1}, format:{2} ) will return null because of double.MinValue value.",
                                    topic, item, format);
                }
                return null;
            }

            if (Double.IsNaN(value))
            {
                if (_printExtendedDebugInfo)
                {
                    Log.Warning("GetValueBytes( topic:{0}, item:{1}, format:{2} ) will return null because of double.NaN value.",
                                    topic, item, format);
                }
                return null;
            }

            // done decides the result, not bytes: a false from MatrixToBytes returns null even
            // though the debug line may log bytes.
            double[,] m = new[,] { { value } };
            byte[] bytes;
            bool done = XLTable.MatrixToBytes(m, out bytes);
            if (_printExtendedDebugInfo)
            {
                Log.Debug("DdeServer.GetValueBytes( topic:{0}, item:{1}, format:{2} ) = 0x{3} - value = {4}",
                    topic, item, format, bytes != null ? IxnoZa.Util.Conversion.ToString(bytes) : "<null>", value);
            }
            if (done)
            {
                return bytes;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the value through GetDoubleValue and then applies the same rules as the overload
        /// above.
        /// </summary>
        protected virtual byte[] GetValueBytes(string topic, string item, int format)
        {
            double value = GetDoubleValue(topic, item, format);
            return GetValueBytes(topic, item, format, value);
        }

        /// <summary>
        /// The default has no data. Subclasses override this, and double.MinValue is the no value
        /// marker that OnRequest and GetValueBytes test for.
        /// </summary>
        protected virtual double GetDoubleValue(string topic, string item, int format)
        {
            return double.MinValue;
        }
    }
}
