/*
 * Declares the FIX vocabulary the library shares: enums for protocol versions, group clone choices
 * and handling instructions, and interfaces for field storage, message types, encoding, decoding,
 * sending and client sessions. IFixDecoder is itself an IFieldSource, and IFixFactory.DecodeField
 * moves one field from such a source into an IFieldSet. IFixSender exposes an IFixEncoder and an
 * IByteSender for outgoing messages. Every IFieldMapper exposes a replaceable IFieldSet, and
 * repeating groups are IGroup objects whose items are mappers with field sets of their own.
 */
using LorraLin.Common.Utils;
using System;
using System.Collections.Generic;
using LorraLin.ClientServer;
using LorraLin.Fix.Utils;
using System.Collections;

namespace LorraLin.Fix
{
    /// <summary>
    /// Values are the version number times 100, so 4.2 gives 420 and 5.0 SP2 gives 502. Numeric
    /// comparison therefore orders Fix40 through Fix50sp2, with FixT11 at 5110 above all of them
    /// and Undefined at -1 below.
    /// </summary>
    public enum FixVersion : short
    { Undefined = -1, Fix40 = 400, Fix41 = 410, Fix42 = 420, Fix43 = 430, Fix44 = 440, Fix50 = 500, Fix50sp1 = 501, Fix50sp2 = 502, FixT11 = 5110 }

    /// <summary>
    /// All has the same value as CloneChildren (0x1), not CloneChildren | ReferenceChildren (0x3).
    /// Code testing for ReferenceChildren therefore never sees it set when All is passed. Adding a
    /// flag does not change All unless All is redefined. Data clones the items with their values,
    /// Tags shares the items, None copies no items.
    /// </summary>
    public enum GroupCloneOptions : int { All = CloneChildren, CloneChildren = 0x1, ReferenceChildren = 0x2, None = 0, Data = CloneChildren, Tags = ReferenceChildren }

    /// <summary>
    /// Backed by a byte, with distinct values 0 to 6 and three aliases for values 1 and 2. Calling
    /// ToString on 1 or 2 may return any of the names that share that value.
    /// </summary>
    public enum HandlInst : byte
    {//1 = Automated execution order, private, no Broker intervention
     AutomatedNoBrokerIntervention = 1,
     //2 = Automated execution order, public, Broker intervention OK
     AutomatedBrokerInterventionOk = 2,
     //3 = Manual order, best execution
     Manual = 3,
     //0 = Undefined
     Undefined = 0,
     // Names 020 (LorraLin.Interface.Core) uses.
     AutoMayReceiveBiCheck = 4,
     AutoMustReceiveBiCheck = 5,
     /// <summary>
     /// An alias has the same underlying value as its target, so one switch cannot list both as
     /// separate case labels; the compiler rejects duplicate cases.
     /// </summary>
     AutoPrivate = AutomatedNoBrokerIntervention,
     AutoPublic = AutomatedBrokerInterventionOk,
     AutomatedNoIntervention = AutomatedNoBrokerIntervention,
     IOC = 6,
    };

    /// <summary>
    /// Item type of ILeg.Allocs, so each leg carries its own list of these entries.
    /// </summary>
    public interface IAlloc : IFieldMapper { string AllocAccount { get; set; }
    }

    /// <summary>
    /// Instances come from IFixFactory.NewBusinessMessageReject. The interface also inherits
    /// IRejectMessage, so code that handles rejects in general can accept it.
    /// </summary>
    public interface IBusinessMessageReject : IMessage, IFieldMapper, IRejectMessage { string BusinessRejectRefID { get; set; }
        BusinessRejectReason BusinessRejectReason { get; set; }
        string Text { get; set; }
    }

    /// <summary>
    /// IExecutionReport inherits this interface, so code that needs only the client order IDs can
    /// take a report through it.
    /// </summary>
    public interface IClOrdIDContainer { string ClOrdID { get; set; }
        string SecondaryClOrdID { get; set; }
        string ClOrdLinkID { get; set; }
    }

    /// <summary>
    /// Internal, so only this assembly can implement or call it. Values arrive one int at a time
    /// through AddInt.
    /// </summary>
    internal interface ICodedIntEnumSingleItemGroupMapper  { void AddInt(int value); }

    /// <summary>
    /// One field value: DataType tells how to read ValueObject, and a string form sits beside it.
    /// Clone returns object, so callers cast the copy back to IData.
    /// </summary>
    public interface IData { DataType DataType { get; }
        object ValueObject { get; }
        string OriginalValueString { get; }
        object Clone();
    }

    /// <summary>
    /// Inherits many narrower interfaces, so one report object can be passed wherever an order,
    /// instrument, side, quantity or ID container is expected.
    /// </summary>
    public interface IExecutionReport : IMessage, IFieldMapper, ITradeReport, IOrder2, IOrderNewOrReplace, IOrderNewOrCancelOrReplaceRequest, IInstrument, ISideContainer, IClOrdIDContainer, IOrderIDContainer, IOrder, IOrderQtyData
    {
        string OrderID
        { get; set; }

        string OrigClOrdID
        { get; set; }

        string ExecRefID
        { get; set; }

        string SecondaryOrderID
        { get; set; }

        /// <summary>
        /// LeavesQty and CumQty are nullable, so an absent quantity stays distinct from a quantity
        /// of zero.
        /// </summary>
        double? LeavesQty
        { get; set; }

        double? CumQty
        { get; set; }

        OrdRejReason OrdRejReason
        { get; set; }

        string MassStatusReqID
        { get; set; }

        int? TotNumReports
        { get; set; }

        bool? LastRptRequested
        { get; set; }

        int NoLegs
        { get; set; }

        MultiLegReportingType MultiLegReportingType
        { get; set; }

        /// <summary>
        /// Legs has no setter. Callers change the returned group in place rather than replacing it,
        /// and NoLegs is a separate settable int.
        /// </summary>
        IGroup<IReportLeg> Legs
        { get; }

        IReportLeg GetLegByRefID(string legRefID);
    }

    /// <summary>
    /// Translates between FieldTag values and int indexes in both directions and offers a Try
    /// variant of the forward lookup. MaxTagNumber gives the largest tag covered, and FieldsInOrder
    /// gives an ordered int array.
    /// </summary>
    public interface IFieldIndexMapper { int MaxTagNumber { get; }

        int FromField(FieldTag field);
        int TryFromField(FieldTag field);
        FieldTag ToField(int index);

        bool ExplicitlyContainsField(FieldTag field);

        int[] FieldsInOrder { get; }
    }

    /// <summary>
    /// The FieldSet setter lets a mapper be rebound to other storage. The Clone overloads take
    /// either a flag or a replacement field set, so callers choose what the copy holds.
    /// </summary>
    public interface IFieldMapper { IEnumerator<KeyValuePair<FieldTag, IData>> AllFields { get;}
        IFieldSet FieldSet { get; set; }
        void CopyFields(IFieldMapper fieldMapper, bool onlyValidFields);
        bool HasAllfields(IFieldMapper other);
        IFieldMapper GetComplement(IFieldMapper other);
        object Clone();
        object Clone(bool cloneFields);

        object Clone(IFieldSet fieldSet);

        /// <summary>
        /// Takes a params array, so callers list tags to leave out of the text or pass none at all.
        /// </summary>
        string ToStringSuppressingFields(params FieldTag[] tags);
    }

    /// <summary>
    /// The bool result reports to the caller whether reading from the source succeeded or ended.
    /// </summary>
    public interface IFieldReader { bool ReadFields(IFieldSource fieldSource); }

    /// <summary>
    /// Besides plain fields, the set holds repeating groups keyed by their tag. ParentFieldSet
    /// gives the containing set, and FieldIndexMapper gives the tag-to-index mapping behind it.
    /// </summary>
    public interface IFieldSet : IWriteableFieldSet, IEnumerable<KeyValuePair<FieldTag, IData>>, IEnumerable
    {
        bool IsEmpty { get; }
        int NumBaseFields { get; }
        bool IsSet(FieldTag fieldTag);
        bool ExplicitlyContainsField(FieldTag fieldTag);
        IData GetData(FieldTag fieldTag);
        /// <summary>
        /// Getters come in families: int? forms can report a missing value as null, and overloads
        /// taking defaultValue give a non-nullable result chosen by the caller.
        /// </summary>
        int? GetInt(FieldTag fieldTag);
        int GetInt(FieldTag fieldTag, int defaultValue);
        int GetIntOrMinValue(FieldTag fieldTag);
        long GetLongOrMinValue(FieldTag fieldTag);
        /// <summary>
        /// unknownValue defaults to default(T), which is value 0 of the enum. For HandlInst that is
        /// Undefined. GetCodedIntEnum has no such default, so every caller must pass one.
        /// </summary>
        T GetIntEnum<T>(FieldTag fieldTag, T unknownValue = default(T)) where T : struct;
        int? GetCodedInt(FieldTag fieldTag);
        T GetCodedIntEnum<T>(FieldTag fieldTag, T unknownValue) where T : struct;
        IList<T> GetCodedIntEnumArray<T>(FieldTag fieldTag) where T : struct;
        float? GetFloat(FieldTag fieldTag);
        double? GetDouble(FieldTag fieldTag);
        double GetDouble(FieldTag fieldTag, double defaultValue);
        double GetDoubleOrMinValue(FieldTag fieldTag);
        string GetString(FieldTag fieldTag);
        /// <summary>
        /// Accepts a plain int tag, so callers need not cast to FieldTag.
        /// </summary>
        string GetString(int fieldTag);
        char? GetChar(FieldTag fieldTag);
        char GetChar(FieldTag fieldTag, char defaultValue);
        bool? GetBool(FieldTag fieldTag);
        bool GetBool(FieldTag fieldTag, bool defaultValue);
        DateTime GetTime(FieldTag fieldTag);
        DateTime GetDateTime(FieldTag fieldTag);
        DateTime GetDate(FieldTag fieldTag);
        /// <summary>
        /// Groups are reachable two ways: as whole IGroup objects through AddGroup, GetGroup and
        /// RemoveGroup, or item by item through the group tag and an index.
        /// </summary>
        int GetNumGroupItems(FieldTag groupTag);
        byte[] GetByteArray(FieldTag fieldTag);
        IFieldSet GetGroupItem(FieldTag groupTag, int itemIndex);
        bool RemoveGroupItem(FieldTag groupTag, int itemIndex);
        void AddGroupItem(FieldTag groupTag, IFieldMapper mapper);
        void AddGroup(IGroup group);
        bool RemoveGroup(IGroup group);
        IGroup GetGroup(FieldTag groupTag);
        IFieldSet GetComplement(IFieldSet other);
        /// <summary>
        /// Returns a FieldTag rather than a bool, so the answer can identify a field outside the
        /// given tags. The overloads accept either a params array or any collection.
        /// </summary>
        FieldTag HasAnyOtherFields(params FieldTag[] tags);
        FieldTag HasAnyOtherFields(ICollection<FieldTag> tags);
        void Clear();
        object Clone();
        object Clone(bool cloneFieldData);
        string ToString();
        string ToStringSuppressingFields(params FieldTag[] tags);
        bool IsGroupTag(FieldTag tag);
        IFieldIndexMapper FieldIndexMapper { get; }
        IFieldSet ParentFieldSet { get; }
        /// <summary>
        /// AllFields, BaseFields and Groups give three views of the contents: everything, plain
        /// fields only, and repeating groups only.
        /// </summary>
        IEnumerable<KeyValuePair<FieldTag, IData>> AllFields { get; }
        IEnumerable<KeyValuePair<FieldTag, IData>> BaseFields { get; }
        IEnumerable<KeyValuePair<FieldTag, IGroup>> Groups { get; }
    }

    /// <summary>
    /// Cursor over a stream of fields. ReadNextField advances, then FieldTag and the FieldAs
    /// properties read the current field in the type the caller asks for, so reads follow each
    /// successful advance.
    /// </summary>
    public interface IFieldSource
    {
        bool ReadNextField();
        FieldTag FieldTag
        { get; }

        bool FieldAsBool
        { get; }

        int FieldAsInt
        { get; }

        uint FieldAsUInt
        { get; }

        int FieldAsCodedInt
        { get; }

        IList<int> FieldAsCodedIntArray
        { get; }

        double FieldAsDouble
        { get; }

        string FieldAsString
        { get; }

        AsciiString FieldAsAsciiString
        { get; }

        string FieldAsInternedString
        { get; }

        DateTime FieldAsUtcDate
        { get; }

        DateTime FieldAsLocalDate
        { get; }

        DateTime FieldAsUtcTime
        { get; }

        DateTime FieldAsUtcDateTime
        { get; }

        byte[] FieldAsByteArray
        { get; }

        int FieldLength
        { get; }

        /// <summary>
        /// These message-level values sit beside the per-field ones, so a reader can check the
        /// message type and header lengths while walking fields.
        /// </summary>
        string CurrentMessage
        { get; }

        MsgType MsgType
        { get; }

        string BeginString
        { get; }

        int BodyLength
        { get; }
    }

    /// <summary>
    /// Settings and state for one FIX connection. SyncRoot gives callers a shared object to lock
    /// on.
    /// </summary>
    public interface IFixClient : IConnector { object SyncRoot { get; }
        /// <summary>
        /// The new modifier hides the Session member of IConnector with one typed as FixSession.
        /// Code holding only an IConnector reference sees the base member instead.
        /// </summary>
        new FixSession Session { get; set; }
        ITransportClient TransportClient { get; set; }
        IFixFactory Factory { get; set; }
        IFixSender Sender { get; }
        FixReceiver Receiver { get; }
        string SessionNameAndAddress { get; }
        string Address { get; set; }
        IMessageLogFile MessagesLog { get; set; }
        ILogFile EventLog { get; set; }
        object UserData { get; set; }
        TimeSpan AutoReconnectDelay { get; set; }
        bool ResetOnLogon { get; set; }
        bool ResetOnFirstLogonOfTheDay { get; set; }
        bool ResetOnNextLogon { get; set; }
        bool EchoLogonResetSeqNumFlag { get; set; }
        int HeartbeatInterval { get; set; }
        bool SendLastMsgSeqNumProcessed { get; set; }
        bool QueueMessagesWhenDisconnected { get; set; }
        bool RespondAllResendRequestsWithSequenceReset { get; set; }
        bool RejectWrongCheckSum { get; set; }
        bool BusinessRejectIfNoCallbackRegistered { get; set; }
        bool OverrideMsgWithSessionBeginSring { get; set; }
        bool RequestSkippedMsgsOnLogon { get; set; }

        int LastRecvMsgSeqNum { get; set; }

        bool DebugPrints { get; set; }
        int LastResendReqEndSeqNo { get; set; }
        double WarnIfLogonSendingTimeDiffTooBig { get; set; }

        /// <summary>
        /// Takes a slice of a byte array by start and length plus an optional sequence number, so
        /// an encoded message can be queued without first copying it out.
        /// </summary>
        void QueueSentMsg(int? msgSeqNum, byte[] bytes, int start, int length);
        void SetStatus(ConnectionStatus status);
        void Disable();
        void FilterReceivedMsg(IMessage e);
        IMessage GetPendingSkippedMsg(int seqNum);
        void ValidateSendingTime(IMessage msg);
    }

    public interface IFixClientSaverLoader { void LoadClient(IFixClient fixClient);
        void SaveClient(IFixClient fixClient);
    }

    /// <summary>
    /// Raw input enters through Decode, either as a byte slice or as a string. ReadNextMessage
    /// steps through messages, and the inherited IFieldSource members read fields of the current
    /// one. GetCurMsgBytes returns the current message as array, start and length.
    /// </summary>
    public interface IFixDecoder : IFieldSource { 
        void Decode(byte[] data, int start, int size);
        void Decode(string data);
        void DecodeEnded();
        void GetCurMsgBytes(out byte[] bytes, out int start, out int length);
        bool ReadNextMessage();
        int MessageStart { get; }
        int MessageLength { get; }
        int CalculatedCheckSum { get; }
        int CurrentPendingLength { get; }
        object Clone();
        void Reset();
    }

    /// <summary>
    /// ToBytes either returns a new array or appends into a caller-supplied
    /// ArrayBuilder&lt;byte&gt;. The flags select time precision and checksum formatting.
    /// </summary>
    public interface IFixEncoder { byte[] ToBytes(IMessage msg);
        void ToBytes(IMessage msg, ArrayBuilder<byte> bytes);
        string ToString(IMessage msg);
        void PreencodeFields(IMessage msg);
        bool UseMilisecondsInTime { get; set; }
        bool ForceCheckSumTo3Digits { get; set; }
        bool UseMilisecondsInDateTime { get; set; }
        bool AppendCheckSumToMsgObject { get; set; }
        object Clone();
    }

    /// <summary>
    /// Creates message objects: NewMessage(MsgType) covers any type, and the named methods return
    /// typed interfaces. DecodeField moves one field from a source into a set and returns a bool.
    /// </summary>
    public interface IFixFactory { string BeginString { get; }
        string GetFieldTagName(FieldTag tag);
        bool UseAsciiStrings { get; }
        bool GroupsAtEndOfMsg { get; set; }
        bool DecodeField(IFieldSource from, IFieldSet to);
        IMessage NewMessage(MsgType msgType);
        INews NewNews();
        ILogon NewLogon();
        ILogout NewLogout();
        IReject NewReject();
        IMessage NewMessage();
        IHeartbeat NewHeartbeat();
        ITestRequest NewTestRequest();
        ISecurityList NewSecurityList();
        ISequenceReset NewSequenceReset();
        IResendRequest NewResendRequest();
        INewOrderSingle NewNewOrderSingle();
        INewOrderMultileg NewNewOrderMultileg();
        IExecutionReport NewExecutionReport();
        IOrderCancelReject NewOrderCancelReject();
        IOrderCancelRequest NewOrderCancelRequest();
        ITradeCaptureReport NewTradeCaptureReport();
        ISecurityListRequest NewSecurityListRequest();
        IBusinessMessageReject NewBusinessMessageReject();
        IOrderMassStatusRequest NewOrderMassStatusRequest();
        IMarketDataRequest NewMarketDataRequest();
        IMarketDataRequestReject NewMarketDataRequestReject();
        IMarketDataSnapshot NewMarketDataSnapshotFullRefresh();
        ISecurityStatus NewSecurityStatus();
        IOrderCancelReplaceRequest NewOrderCancelReplaceRequest();
        IMultilegOrderCancelReplaceRequest NewMultilegOrderCancelReplaceRequest();
        IMarketDataIncrementalRefresh NewMarketDataIncrementalRefresh();
        INetworkStatusResponse NewNetworkStatusResponse();
        IDontKnowTrade NewDontKnowTrade();
    }

    public interface IFixFieldEncoder
    {
        void SetInt(FieldTag tag, int value);
    }

    /// <summary>
    /// BeforeSend receives the client and event arguments. AfterSend receives the sender, the
    /// message, a byte array and two ints.
    /// </summary>
    public interface IFixSender { event Deleg<IFixClient, BeforeSendEvengArgs> BeforeSend;
 event Deleg<object, IMessage, byte[], int, int> AfterSend;
        object SyncRoot { get; }
        int MsgSeqNum { get; set; }
        IByteSender ByteSender { get; set; }
        IFixEncoder Encoder { get; set; }
        void Send(IMessage msg);
        void Send(IEnumerable<IMessage> msgs);
        bool PrepareToSend(IMessage msg);
        void Resend(IMessage msg);
    }

    /// <summary>
    /// A repeating group identified by StartTag and GroupCountTag. TemplateFieldSet and
    /// NewItemFieldSet supply storage for new items, Items holds the item mappers, and
    /// ParentFieldSet is settable so a group can be attached to a set.
    /// </summary>
    public interface IGroup { IFieldSet TemplateFieldSet { get; set; }
        IFieldMapper NewItemMapper();
        FieldTag StartTag { get; }
        FieldTag GroupCountTag { get; }
        IList<IFieldMapper> Items { get; }
        IFieldSet ParentFieldSet { get; set; }
        int[] FieldsInOrder { get; }
        int NumLoadedGroupItems { get; }
        bool GroupCountTagRequired { get; set; }
        IFieldSet NewItemFieldSet();
        IFieldMapper GetGroupItem(int index);
        void Add(IFieldMapper item);
        bool ExplicitlyContainsField(FieldTag fieldTag);
        void ClearGroup();
        bool RemoveGroupItem(int index);
        object Clone();
        object Clone(GroupCloneOptions options);
    }

    /// <summary>
    /// The same group is both an IList&lt;INTERFACE&gt; and a plain IGroup, and NewItem returns a
    /// typed item. INTERFACE must be an IFieldMapper, so every item carries its own fields.
    /// </summary>
    public interface IGroup<INTERFACE> : IList<INTERFACE>, ICollection<INTERFACE>, IEnumerable<INTERFACE>, IEnumerable, IGroup where INTERFACE : IFieldMapper
    {
        INTERFACE NewItem();
    }

    public interface IHeartbeat : IMessage, IFieldMapper { string TestReqID { get; set; }}

    /// <summary>
    /// Several values come in paired enum and string forms, such as SecurityIDSource and
    /// SecurityIDSourceString. MaturityDate, ContractMultiplier and StrikePrice are non-nullable.
    /// </summary>
    public interface IInstrument : IFieldMapper { string Symbol { get; set; }
        string SecurityID { get; set; }
        SecurityIDSource SecurityIDSource { get; set; }
        string SecurityIDSourceString { get; set; }
        string CFICode { get; set; }
        string SecurityType { get; set; }
        SecurityType SecurityTypeEnum { get; set; }
        Exchange SecurityExchange { get; set; }
        string SecurityExchangeString { get; set; }
        DateTime MaturityDate { get; set; }
        double ContractMultiplier { get; set; }
        double StrikePrice { get; set; }
        IGroup<ISecurityAltID> SecurityAltIDs { get; }
    }

    /// <summary>
    /// Inherits IInstrument, so each leg carries its own instrument fields next to its quantity,
    /// side, optional price and allocations.
    /// </summary>
    public interface ILeg : IInstrument, IFieldMapper { string LegRefID { get; set; }
        double Qty { get; set; }
        Side Side { get; set; }
        double? Price { get; set; }
        int NoAllocs { get; set; }
        IGroup<IAlloc> Allocs { get; }
    }

    public interface ILineDecoder { void Decode(object sender, string line); }

    /// <summary>
    /// RawDataLength and RawData form a length and byte pair. Both are nullable or reference types,
    /// so a logon can omit them.
    /// </summary>
    public interface ILogon : IMessage, IFieldMapper { EncryptMethod EncryptMethod { get; set; }
        int HeartBtInt { get; set; }
        bool? ResetSeqNumFlag { get; set; }
        int? RawDataLength { get; set; }
        byte[] RawData { get; set; }
    }

    public interface ILogon_44 : ILogon, IMessage, IFieldMapper { string Username { get; set; }
        string Password { get; set; }
    }

    public interface ILogout : IMessage, IFieldMapper { string Text { get; set; }
    }

    public interface IMarketDataEntry : IFieldMapper { DeleteReason DeleteReason { get; set; }
        MDEntryType MDEntryType { get; set; }
        string MDEntryID { get; set; }
        DateTime MDEntryDate { get; set; }
        DateTime MDEntryTime { get; set; }
        DateTime MDEntryDateTime { get; set; }
        double MDEntryPx { get; set; }
        double MDEntrySize { get; set; }
        string MDEntryBuyer { get; set; }
        string MDEntrySeller { get; set; }
        int MDEntryPositionNo { get; set; }
        double PriceDelta { get; set; }
        OpenCloseSettlFlag OpenCloseSettlFlag { get; set; }
    }

    /// <summary>
    /// Adds an update action and a reference ID. Through IInstrument, each incremental entry
    /// carries instrument fields of its own.
    /// </summary>
    public interface IMarketDataIncrementalEntry : IMarketDataEntry, IFieldMapper, IInstrument { MDUpdateAction UpdateAction { get; set; }
        string MDEntryRefID { get; set; }
    }

    public interface IMarketDataIncrementalRefresh : IMessage, IFieldMapper, IMarketDataSnapshotOrIncrementalRefresh { IGroup<IMarketDataIncrementalEntry> MarketDataEntries { get; }}

    /// <summary>
    /// MDEntryTypes is a plain IList of enum values rather than a group. Neither MDEntryTypes nor
    /// RelatedSyms has a setter, so callers fill the returned collections.
    /// </summary>
    public interface IMarketDataRequest : IMessage, IFieldMapper { string MDReqID { get; set; }
        SubscriptionRequestType SubscriptionRequestType { get; set; }
        int MarketDepth { get; set; }
        bool? AggregatedBook { get; set; }
        IList<MDEntryType> MDEntryTypes { get; }
        IGroup<IRelatedSym> RelatedSyms { get; }
    }

    public interface IMarketDataRequestReject : IMessage, IFieldMapper { string MDReqID { get; set; }
        MDReqRejReason MDReqRejReason { get; set; }
        string Text { get; set; }
    }

    /// <summary>
    /// Here the snapshot message itself is the IInstrument, whereas incremental refresh entries
    /// each carry their own instrument.
    /// </summary>
    public interface IMarketDataSnapshot : IMessage, IFieldMapper, IMarketDataSnapshotOrIncrementalRefresh, IInstrument { IGroup<IMarketDataSnapshotEntry> MarketDataEntries { get; }}
}
