/*
 * Exposes the settings of one FIX session as typed properties over an IConfig store. Each getter
 * reads a named key and returns a fallback when the key is absent, and each setter writes that key
 * back. The ClOrdID check mode is the one value kept in a field: the constructor reads it once.
 * Every other property goes to the store on each access, so replacing Config redirects them all at
 * once. The fallbacks for Active, RequestSkippedMsgsOnLogon and
 * RespondAllResendRequestsWithSequenceReset come from fields, which change only in memory and are
 * never written to the store.
 */
using LorraLin.Common.Config;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using System;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using LorraLin.App.Fix;

namespace LorraLin.App.Fix.Configuration
{
    public class FixClientConfig
    {
        /// <summary>
        /// Backing store for every key below; being protected, derived classes can also read and
        /// write keys of their own through it.
        /// </summary>
        protected IConfig _config;
        /// <summary>
        /// Cached copy of the CheckClOrdId key; only the constructor and the CheckClOrdId setter
        /// assign it, so it can differ from the store if the key is changed elsewhere or Config is
        /// replaced.
        /// </summary>
        private FixClient.FixCheckType _checkClOrdId;
        /// <summary>
        /// Fallback used by RequestSkippedMsgsOnLogon only while the store has no such key; never
        /// written to the store.
        /// </summary>
        private bool _requestSkippedMsgsOnLogonDefault = false;
        /// <summary>
        /// Fallback for RespondAllResendRequestsWithSequenceReset; it has no public setter here, so
        /// only this class and derived classes can change it.
        /// </summary>
        protected bool _respondAllResendRequestsWithSequenceResetDefault = false;
        /// <summary>
        /// Fallback for Active when the key is absent, so a session reads as active unless the
        /// store or ActiveFactoryDefault says otherwise.
        /// </summary>
        private bool _activeFactoryDefault = true;

        public FixClientConfig(IConfig config)
        {
            this._config = config;
            // Read once here with CheckAndWarn as the fallback; the CheckClOrdId getter returns
            // this cached value and never rereads the store.
            _checkClOrdId = _config.GetEnum<FixClient.FixCheckType>("CheckClOrdId", FixClient.FixCheckType.CheckAndWarn);
        }

        public bool ResetOnLogon
        {
            get
            {
                return _config.GetBool("ResetOnLogon", false);
            }
            set
            {
                _config.SetBool("ResetOnLogon", value);
            }
        }

        public bool ResetOnFirstLogonOfTheDay
        {
            get
            {
                return _config.GetBool("ResetOnFirstLogonOfTheDay", false);
            }
            set
            {
                _config.SetBool("ResetOnFirstLogonOfTheDay", value);
            }
        }

        public bool EchoLogonResetSeqNumFlag
        {
            get
            {
                // Goes through the Config property rather than the field; both reach the same
                // store, and unlike the other logon flags the fallback here is true.
                return Config.GetBool("EchoLogonResetSeqNumFlag", true);
            }
            set
            {
                Config.SetBool("EchoLogonResetSeqNumFlag", value);
            }
        }

        public bool RequestSkippedMsgsOnLogon
        {
            get
            {
                return _config.GetBool("RequestSkippedMsgsOnLogon", _requestSkippedMsgsOnLogonDefault);
            }
            set
            {
                _config.SetBool("RequestSkippedMsgsOnLogon", value);
            }
        }

        public double WarnIfLogonSendingTimeDiffTooBig
        {
            get
            {
                return _config.GetDouble("WarnIfLogonSendingTimeDiffTooBig", 1);
            }
            set
            {
                _config.SetDouble("WarnIfLogonSendingTimeDiffTooBig", value);
            }
        }

        /// <summary>
        /// Changes only the in-memory fallback; a value already stored under
        /// RequestSkippedMsgsOnLogon still wins, and nothing is persisted.
        /// </summary>
        public bool RequestSkippedMsgsOnLogonDefault
        {
            get
            {
                return _requestSkippedMsgsOnLogonDefault;
            }
            set
            {
                _requestSkippedMsgsOnLogonDefault = value;
            }
        }

        public bool Active
        {
            get
            {
                return _config.GetBool("Active", _activeFactoryDefault);
            }
            set
            {
                _config.SetBool("Active", value);
            }
        }

        /// <summary>
        /// Same pattern as RequestSkippedMsgsOnLogonDefault: affects Active only while the store
        /// has no Active key.
        /// </summary>
        public bool ActiveFactoryDefault
        {
            get
            {
                return _activeFactoryDefault;
            }
            set
            {
                _activeFactoryDefault = value;
            }
        }

        public string Name
        {
            get
            {
                // Returns null, not an empty string, when no Name key exists.
                return _config.GetString("Name", null);
            }
            set
            {
                _config.SetString("Name", value);

                // For an XML-backed store the name is also mirrored as a Name attribute on the
                // base node, in addition to the key written above.
                if (_config is XmlConfig)
                    LorraLin.Common.Utils.Xml.SetAttributeText(((XmlConfig)_config).BaseNode, "Name", value);
            }
        }

        public int Id
        {
            get
            {
                // Returns int.MinValue when no Id key exists, so an unset Id can be told apart
                // from 0.
                return _config.GetInt("Id", int.MinValue);
            }
            set
            {
                _config.SetInt("Id", value);
            }
        }

        public string BeginString
        {
            get
            {
                // BeginString and FixVersion are separate keys with matching fallbacks; setting
                // one does not change the other.
                return _config.GetString("BeginString", "FIX.4.4");
            }
            set
            {
                _config.SetString("BeginString", value);
            }
        }


        public LorraLin.Fix.ConnectionType ConnectionType
        {
            get
            {
                return _config.GetEnum<LorraLin.Fix.ConnectionType>("ConnectionType", ConnectionType.Acceptor);
            }
            set
            {
                _config.SetEnum("ConnectionType", value);
            }
        }

        public string SenderCompId
        {
            get
            {
                // Falls back to an empty string rather than null; TargetCompId, RawData, Address
                // and AutoReconnectTimes do the same.
                return _config.GetString("SenderCompId", "");
            }
            set
            {
                _config.SetString("SenderCompId", value);
            }
        }

        public string TargetCompId
        {
            get
            {
                return _config.GetString("TargetCompId", "");
            }
            set
            {
                _config.SetString("TargetCompId", value);
            }
        }

        public string RawData
        {
            get
            {
                return _config.GetString("RawData", "");
            }
            set
            {
                _config.SetString("RawData", value);
            }
        }
        
        
        public string FixVersion
        {
            get
            {
                return _config.GetString("FixVersion", "4.4");
            }
            set
            {
                _config.SetString("FixVersion", value);
            }
        }

        public string Address
        {
            get
            {
                return _config.GetString("Address", "");
            }
            set
            {
                _config.SetString("Address", value);
            }
        }

        public int HeartbeatInterval
        {
            get
            {
                return _config.GetInt("HeartbeatInterval", 30);
            }
            set
            {
                _config.SetInt("HeartbeatInterval", value); 
            }
        }

        public double AutoReconnectDelay
        {
            get
            {
                return _config.GetDouble("AutoReconnectDelay", 5);
            }
            set
            {
                // double.MaxValue deletes the key instead of storing it, so the next read falls
                // back to 5; setting double.MaxValue and then reading returns 5.0.
                if (value != double.MaxValue)
                    _config.SetDouble("AutoReconnectDelay", value);
                else
                    _config.RemoveKey("AutoReconnectDelay");
            }
        }

        public DateTime StartTime
        {
            get
            {
                // Fallback traces as DateTime.MinValue.Date plus 0 + 7 = 7 hours, giving 07:00 on
                // that minimal date.
                return _config.GetLocalTime("StartTime", DateTime.MinValue.Date.AddHours(0 + 7));
            }
            set
            {
                _config.SetLocalTime("StartTime", value);
            }
        }

        public DateTime EndTime
        {
            get
            {
                // Fallback is 13.0 + 7 = 20 hours after the minimal date, i.e. 20:00, thirteen
                // hours after the StartTime fallback.
                return _config.GetLocalTime("EndTime", DateTime.MinValue.Date.AddHours(13.0 + 7));
            }
            set
            {
                _config.SetLocalTime("EndTime", value);
            }
        }

        public bool GroupsAtEndOfMsg
        {
            get
            {
                return _config.GetBool("GroupsAtEndOfMsg", false);
            }
            set
            {
                _config.SetBool("GroupsAtEndOfMsg", value);
            }
        }

        public bool DebugPrints
        {
            get
            {
                return _config.GetBool("DebugPrints", false);
            }
            set
            {
                _config.SetBool("DebugPrints", value);
            }
        }

        public bool RejectWrongMsgSeqNumOnSequenceResetWithGapFill
        {
            get
            {
                return _config.GetBool("RejectWrongMsgSeqNumOnSequenceResetWithGapFill", false);
            }
            set
            {
                _config.SetBool("RejectWrongMsgSeqNumOnSequenceResetWithGapFill", value);
            }
        }

        public bool UseMilisecondsInTime
        {
            get
            {
                return _config.GetBool("UseMilisecondsInTime", true);
            }
            set
            {
                _config.SetBool("UseMilisecondsInTime", value);
            }
        }

        public bool UseMilisecondsInDateTime
        {
            get
            {
                return _config.GetBool("UseMilisecondsInDateTime", true);
            }
            set
            {
                _config.SetBool("UseMilisecondsInDateTime", value);
            }
        }

        public bool ForceCheckSumTo3Chars
        {
            get
            {
                return _config.GetBool("ForceCheckSumTo3Chars", true);
            }
            set
            {
                _config.SetBool("ForceCheckSumTo3Chars", value);
            }
        }

        public bool RespondAllResendRequestsWithSequenceReset
        {
            get
            {
                // Fallback comes from the protected field, so a derived class can change the
                // default while a stored key still overrides it.
                return _config.GetBool("RespondAllResendRequestsWithSequenceReset", _respondAllResendRequestsWithSequenceResetDefault);
            }
            set
            {
                _config.SetBool("RespondAllResendRequestsWithSequenceReset", value);
            }
        }

        public string AutoReconnectTimes
        {
            get
            {
                return _config.GetString("AutoReconnectTimes", "");
            }
            set
            {
                _config.SetString("AutoReconnectTimes", value); 
            }
        }

        public bool KeepMsgsInMemory
        {
            get
            {
                return _config.GetBool("KeepMsgsInMemory", true);
            }
            set
            {
                 _config.SetBool("KeepMsgsInMemory", value);
            }
        }


        public FixClient.FixCheckType CheckClOrdId
        {
            get
            {
                return _checkClOrdId;
            }
            set
            {
                // Updates the cache and then the store, so both agree after a set made through
                // this property.
                _checkClOrdId = value;
                _config.SetEnum("CheckClOrdId", value);
            }
        }

        public bool SeparateProcessingThread
        {
            get
            {
                // The three ProcessingThread/ keys group the separate-thread settings; their
                // fallbacks leave the thread off, the warning threshold at int.MaxValue and the
                // multiplier at 2.
                return _config.GetBool("ProcessingThread/Enabled", false);
            }
            set
            {
                _config.SetBool("ProcessingThread/Enabled", value);
            }
        }

        public int SeparateProcessingThreadQueueSizeWarning
        {
            get
            {
                return _config.GetInt("ProcessingThread/QueueSizeWarning", int.MaxValue);
            }
            set
            {
                _config.SetInt("ProcessingThread/QueueSizeWarning", value);
            }
        }

        public int SeparateProcessingThreadQueueSizeWarningMultiplier
        {
            get
            {
                return _config.GetInt("ProcessingThread/QueueSizeMultiplier", 2);
            }
            set
            {
                _config.SetInt("ProcessingThread/QueueSizeMultiplier", value);
            }
        }

        /// <summary>
        /// Replacing the store redirects every property at once except CheckClOrdId, whose cached
        /// value stays as read from the earlier store.
        /// </summary>
        public IConfig Config
        {
            get
            {
                return _config;
            }
            set
            {
                _config = value;
            }
        }
    }

}
