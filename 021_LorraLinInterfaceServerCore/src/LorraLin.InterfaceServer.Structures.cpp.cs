/*
 * Enumerations for history sources, extended order status, execution origin and type, and mass
 * status request types. Most of them pair a base set of values with alias members that reuse an
 * existing value, so two names can compare equal and Enum.ToString may return either one. The
 * byte-backed enums keep every member between 0 and 255, with Undefined or Unknown at 255.
 */
using System.Linq.Expressions;
using System.Xml.Schema;
using System.Xml.Serialization;
using LorraLin.Common;
using LorraLin.Fix;
using LorraLin.Logging;
using System.Collections.Concurrent;

namespace LorraLin.InterfaceServer.Core
{
    /// <summary>
    /// Zero is Undefined, so a field of this type left at its default reads as Undefined, which is
    /// also None.
    /// </summary>
    public enum HistorySources
    {
        Undefined = 0,
        HistFile = 1,
        Omsdb = 2,

        /// <summary>
        /// Names the interface code uses: no history, the history file, the database, and both
        /// (the server's preferred first).
        /// </summary>
        None = Undefined,
        Hist = HistFile,
        Db = Omsdb,
        BothPreferServer = 3,
        All = BothPreferServer,
    }

    /// <summary>
    /// Values 0 to 15 run without gaps, further statuses start at 101, and 255 is Undefined. A
    /// default-initialised field is therefore 0, New, not Undefined.
    /// </summary>
    public enum ExtendedOrdStatus : byte
    {
        New = 0,
        PartiallyFilled = 1,
        Filled = 2,
        DoneForDay = 3,
        Canceled = 4,
        Replaced = 5,
        PendingCancel = 6,
        Stopped = 7,
        Rejected = 8,
        Suspended = 9,
        PendingNew = 10,
        Calculated = 11,
        Expired = 12,
        AcceptedForBidding = 13,
        PendingReplace = 14,
        NoResponse = 15,

        PendingAutoCancel = 101,

        Undefined = 255,
        // Names 020 (LorraLin.Interface.Core) uses.
        Cancel = 102,
        /// <summary>
        /// This alias equals Canceled (4), so the two spellings compare equal; Cancel is a separate
        /// value, 102.
        /// </summary>
        Cancelled = Canceled,
        Complete = 103,
        NoResponseFromRouteReferenceService = 104,
        PendingRobot = 105,
        PostTrade = 106,
        Received = 107,
        Unknown = 108,
    }
    /// <summary>
    /// The default value 0 is Administrative, not Unknown.
    /// </summary>
    public enum ExecOrigins : byte
    {
        Administrative = 0,
        Sinacor = 1,
        DropCopy = 2,
        Robot = 3,
        Unknown = 255,
    }
    /// <summary>
    /// Values 0 to 18 run without gaps, further ones run from 100 to 110, and 255 is Undefined, so
    /// a default field reads as New.
    /// </summary>
    public enum ExtendedExecType : byte
    {
        New = 0,
        PartialFill = 1,
        Fill = 2,
        DoneForDay = 3,
        Canceled = 4,
        Replace = 5,
        PendingCancel = 6,
        Stopped = 7,
        Rejected = 8,
        Suspended = 9,
        PendingNew = 10,
        Calculated = 11,
        Expired = 12,
        Restated = 13,
        PendingReplace = 14,
        Trade = 15,
        TradeCorrect = 16,
        TradeCancel = 17,
        OrderStatus = 18,

        AcceptNew = 100,
        AcceptCancel = 101,
        AcceptReplace = 102,
        RejectNew = 103,
        RejectCancel = 104,
        RejectReplace = 105,
        UnsolicitedlyCancel = 106,
        Hidden = 107,
        AssignExecutingTrader = 108,
        AssignExecution = 109,
        CheckPastDcTrade = 110,
        Undefined = 255,
        // Names 020 (LorraLin.Interface.Core) uses.
        BiAcceptCancel = AcceptCancel,
        BiAcceptNew = AcceptNew,
        BiAcceptReplace = AcceptReplace,
        BiAssignExecution = AssignExecution,
        BiAssignUsers = AssignExecutingTrader,
        BiDoneForTheDay = DoneForDay,
        /// <summary>
        /// BiOrderOpenInterest (111) and ExtBiManualTrade (112) are the only names in this alias
        /// group that get a value of their own instead of reusing an existing one.
        /// </summary>
        BiOrderOpenInterest = 111,
        BiRejectCancel = RejectCancel,
        BiRejectNew = RejectNew,
        BiRejectReplace = RejectReplace,
        BiRequestUnsolicitedCancel = UnsolicitedlyCancel,
        ExtAccept = AcceptNew,
        ExtAcceptCancel = AcceptCancel,
        ExtAcceptReplace = AcceptReplace,
        ExtBiManualTrade = 112,
        ExtPastDcTrade = CheckPastDcTrade,
        ExtRejectCancel = RejectCancel,
        ExtRejectReplace = RejectReplace,
        /// <summary>
        /// TradeBust has the same value as TradeCancel (17), so a value read back may print as
        /// either name.
        /// </summary>
        TradeBust = TradeCancel,
    }

    /// <summary>
    /// The enum is backed by int and its values are 0, 7 and 101 to 106.
    /// </summary>
    public enum EmsMassStatusReqType : int
    {
        Undefined = 0,

        SimpleOrders = 7,
        Executions = 101,
        ParentOrders = 102,
        AlgoParameters = 103,
        DsaMessages = 104,
        RobotSentOrderHistory = 105,

        /// <summary>
        /// Names the interface code uses for the requests above, and the fills of given parent
        /// orders.
        /// </summary>
        EMS_ORDER_MASS_STATUS_REQ_TYPE_ALL_ORDERS_IN_DATE_RANGE = SimpleOrders,
        /// <summary>
        /// Both this name and the one above equal SimpleOrders (7). A switch on this enum can list
        /// only one of them, because C# rejects two case labels with the same constant.
        /// </summary>
        ChildOrderAndChildOrdersOnly = SimpleOrders,
        ExecutionReportsOnly = Executions,
        ForBroker = ParentOrders,
        DsaMessage = DsaMessages,
        /// <summary>
        /// Of the names in this alias group, only this one has a value of its own, 106, which no
        /// earlier member uses.
        /// </summary>
        ParentOrderFills = 106,
    }

}
