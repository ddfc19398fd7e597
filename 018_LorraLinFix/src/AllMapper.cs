/*
 * Wraps a FIX field set in strongly typed properties that cover header, body, trailer and many
 * message kinds in one class. Each property forwards to the inherited _fields store under its
 * FieldTag, using the store's typed helpers for strings, nullable or sentinel-backed numbers,
 * booleans, dates, times, integer-coded enums and character-coded enums. Several tags are exposed
 * twice, once through an enum conversion and once as the raw string. Both views read and write the
 * same stored field, so writing one changes what the other returns. A date and a time kept in
 * separate tags are merged on read and split on write by two private helpers at the end. The class
 * declares no instance state of its own beyond the inherited field set and one static date
 * constant.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LorraLin.Fix {
  /// <summary>
  /// Serves as one mapper across message types: instead of one class per message, it carries
  /// accessors for all the tags it knows, and which of them hold values depends on the message in
  /// the field set. Accessors come in a few shapes, chosen per tag. Some are nullable getters that
  /// pass the store's null through. Others are non-nullable getters that fall back to a default or
  /// to an OrMinValue helper. A few call .Value and so throw when the store yields null. Enum
  /// accessors pass an Undefined or Unknown member to the helper as its fallback.
  /// </summary>
  public class AllMapper : FieldMapper {
    /// <summary>
    /// Builds the mapper through FieldMapper's parameterless constructor, so the field set it
    /// starts with is whatever the base class creates.
    /// </summary>
    public AllMapper(MsgType msgType) : base() { }

    /// <summary>
    /// Hands the other mapper to FieldMapper's copy constructor. Whether the two instances then
    /// share one field set or hold separate ones is decided there, so check the base before
    /// mutating either instance after copying.
    /// </summary>
    public AllMapper(AllMapper other) : base(other) { }
    /// <summary>
    /// The supplied field set is passed to FieldMapper, and every property below then works on the
    /// base's _fields. This is the constructor to use when a field set already exists and only
    /// typed access is needed.
    /// </summary>
    public AllMapper(IFieldSet fields, MsgType msgType) : base(fields) {
      // Passing MsgType.Unknown means "leave as is". Whatever MsgType tag the field set already
      // carries is kept, so wrapping an existing message with Unknown does not overwrite its type.
      if(msgType != MsgType.Unknown) {
        // Goes through the MsgType property rather than the raw store. The value is therefore
        // written in the coded form SetCodedIntEnum produces, which is the same encoding the
        // MsgType getter decodes.
        this.MsgType = msgType;
      }
    }

    #region Fields
    #region RejectMessage
    /// <summary>
    /// optional, int
    /// </summary>
    public Int32 RefSeqNum { get { return this._fields.GetInt(FieldTag.RefSeqNum).Value; } set { this._fields.SetInt(FieldTag.RefSeqNum, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public MsgType RefMsgType { get { return this._fields.GetCodedIntEnum<MsgType>(FieldTag.RefMsgType, MsgType.Unknown); } set { this._fields.SetCodedIntEnum<MsgType>(FieldTag.RefMsgType, value, MsgType.Unknown); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public FieldTag BusinessRejectRefID { get { return this._fields.GetIntEnum<FieldTag>(FieldTag.BusinessRejectRefID, FieldTag.Unknown); } set { this._fields.SetIntEnum<FieldTag>(FieldTag.BusinessRejectRefID, value, FieldTag.Unknown); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public BusinessRejectReason BusinessRejectReason { get { return this._fields.GetIntEnum<BusinessRejectReason>(FieldTag.BusinessRejectReason, BusinessRejectReason.Undefined); } set { this._fields.SetIntEnum<BusinessRejectReason>(FieldTag.BusinessRejectReason, value, BusinessRejectReason.Undefined); } }
    #endregion RejectMessage

    /// <summary>
    /// optional, string
    /// </summary>
    public string Text {
      // Returns the stored string unchanged. Nothing is unescaped on read, because the setter has
      // already removed the delimiter character before storing.
      get { return this._fields.GetString(FieldTag.Text); }
      set { this._fields.SetString(FieldTag.Text, value?.Replace(((char)1).ToString(), "")); }
    }
    #region Header
    /// <summary>
    /// required, string
    /// </summary>
    public string BeginString { get { return this._fields.GetString(FieldTag.BeginString); } set { this._fields.SetString(FieldTag.BeginString, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public FixVersion FixVersion { get { return Util.FixVersionConverter(this.BeginString); } }

    /// <summary>
    /// required, int
    /// </summary>
    public int TotNoRelatedSym { get { return this._fields.GetIntOrMinValue(FieldTag.TotNoRelatedSym); } set { this._fields.SetInt(FieldTag.TotNoRelatedSym, value); } }

    /// <summary>
    /// required, int
    /// </summary>
    public int NoRelatedSym { get { return this._fields.GetIntOrMinValue(FieldTag.NoRelatedSym); } set { this._fields.SetInt(FieldTag.NoRelatedSym, value); } }

    /// <summary>
    /// required, int
    /// </summary>
    public int NoLegs { get { return this._fields.GetIntOrMinValue(FieldTag.NoLegs); } set { this._fields.SetInt(FieldTag.NoLegs, value); } }

    /// <summary>
    /// required, int
    /// </summary>
    public int NoAllocs { get { return this._fields.GetIntOrMinValue(FieldTag.NoAllocs); } set { this._fields.SetInt(FieldTag.NoAllocs, value); } }
    /// <summary>
    /// required, int
    /// </summary>
    public int BodyLength { get { return this._fields.GetIntOrMinValue(FieldTag.BodyLength); } set { this._fields.SetInt(FieldTag.BodyLength, value); } }
    /// <summary>
    /// required, char
    /// </summary>
    public MsgType MsgType { get { return this._fields.GetCodedIntEnum<MsgType>(FieldTag.MsgType, MsgType.Unknown); } set { this._fields.SetCodedIntEnum<MsgType>(FieldTag.MsgType, value, MsgType.Unknown); } }

    /// <summary>
    /// Raw string view of the same MsgType tag that the MsgType property decodes. Use it to read or
    /// write codes that have no member in the MsgType enum. Writing here changes what MsgType
    /// returns, and setting MsgType changes this string.
    /// </summary>
    public string MsgTypeString { get { return this._fields.GetString(FieldTag.MsgType); } set { this._fields.SetString(FieldTag.MsgType, value); } }
    /// <summary>
    /// optional, string
    /// </summary>
    public string SenderCompID { get { return this._fields.GetString(FieldTag.SenderCompID); } set { this._fields.SetString(FieldTag.SenderCompID, value); } }
    /// <summary>
    /// optional, string
    /// </summary>
    public string TargetCompID { get { return this._fields.GetString(FieldTag.TargetCompID); } set { this._fields.SetString(FieldTag.TargetCompID, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string TargetSubID { get { return this._fields.GetString(FieldTag.TargetSubID); } set { this._fields.SetString(FieldTag.TargetSubID, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string OnBehalfOfCompID { get { return this._fields.GetString(FieldTag.OnBehalfOfCompID); } set { this._fields.SetString(FieldTag.OnBehalfOfCompID, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string DeliverToCompID { get { return this._fields.GetString(FieldTag.DeliverToCompID); } set { this._fields.SetString(FieldTag.DeliverToCompID, value); } }

    /// <summary>
    /// optional, int
    /// </summary>
    public Int32? MsgSeqNum { get { return this._fields.GetInt(FieldTag.MsgSeqNum); } set { this._fields.SetInt(FieldTag.MsgSeqNum, value.Value); } }

    /// <summary>
    /// optional, datetime
    /// </summary>
    public DateTime SendingTime { get { return this._fields.GetDateTime(FieldTag.SendingTime); } set { this._fields.SetDateTime(FieldTag.SendingTime, value); } }
    #endregion Header
    #region Body

    /// <summary>
    /// Presents MDEntryDate and MDEntryTime, which live in separate tags, as one DateTime. The
    /// getter adds the time-of-day to the date, and the setter splits the value back into the two
    /// tags. Because the same tags back the MDEntryDate and MDEntryTime properties below, setting
    /// any one of the three changes what the others return. Assigning DateTime.MinValue removes
    /// both tags.
    /// </summary>
    public DateTime MDEntryDateTime { get { return this.GetCombinedDateTime(FieldTag.MDEntryDate, FieldTag.MDEntryTime); } set { this.SetCombinedDateTime(FieldTag.MDEntryDate, FieldTag.MDEntryTime, value); } }
    /// <summary>
    /// required, datetime
    /// </summary>
    public DateTime MDEntryDate { get { return this._fields.GetDate(FieldTag.MDEntryDate); } set { this._fields.SetDate(FieldTag.MDEntryDate, value); } }

    /// <summary>
    /// optional, datetime
    /// </summary>
    public DateTime MDEntryTime { get { return this._fields.GetTime(FieldTag.MDEntryTime); } set { this._fields.SetTime(FieldTag.MDEntryTime, value); } }

    /// <summary>
    /// required, int
    /// </summary>
    public int MDEntryPositionNo { get { return this._fields.GetIntOrMinValue(FieldTag.MDEntryPositionNo); } set { this._fields.SetInt(FieldTag.MDEntryPositionNo, value); } }

    /// <summary>
    /// required, double
    /// </summary>
    public double MDEntryPx { get { return this._fields.GetDoubleOrMinValue(FieldTag.MDEntryPx); } set { this._fields.SetDouble(FieldTag.MDEntryPx, value); } }

    /// <summary>
    /// required, double
    /// </summary>
    public double MDEntrySize { get { return this._fields.GetDoubleOrMinValue(FieldTag.MDEntrySize); } set { this._fields.SetDouble(FieldTag.MDEntrySize, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string MDEntryBuyer { get { return this._fields.GetString(FieldTag.MDEntryBuyer); } set { this._fields.SetString(FieldTag.MDEntryBuyer, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string MDEntrySeller { get { return this._fields.GetString(FieldTag.MDEntrySeller); } set { this._fields.SetString(FieldTag.MDEntrySeller, value); } }

    /// <summary>
    /// required, double
    /// </summary>
    public double PriceDelta { get { return this._fields.GetDoubleOrMinValue(FieldTag.PriceDelta); } set { this._fields.SetDouble(FieldTag.PriceDelta, value); } }

    /// <summary>
    /// required, datetime
    /// </summary>
    public DateTime OrigSendingTime { get { return this._fields.GetDateTime(FieldTag.OrigSendingTime); } set { this._fields.SetDateTime(FieldTag.OrigSendingTime, value); } }

    /// <summary>
    /// required, int
    /// </summary>
    public Int32? LastMsgSeqNumProcessed { get { return this._fields.GetInt(FieldTag.LastMsgSeqNumProcessed); } set { this._fields.SetInt(FieldTag.LastMsgSeqNumProcessed, value.Value); } }
    #endregion Body
    #region Trailer
    /// <summary>
    /// required, int
    /// </summary>
    public Int32? CheckSum { get { return this._fields.GetInt(FieldTag.CheckSum); } set { this._fields.SetInt(FieldTag.CheckSum, value.Value); } }
    #endregion Trailer
    #endregion Fields
    #region Messages
    #region Request for Security List
    /// <summary>
    /// required, string
    /// </summary>
    public string SecurityReqID { get { return this._fields.GetString(FieldTag.SecurityReqID); } set { this._fields.SetString(FieldTag.SecurityReqID, value); } }

    /// <summary>
    /// required, SecurityListRequestType
    /// </summary>
    public SecurityListRequestType SecurityListRequestType { get { return this._fields.GetIntEnum<SecurityListRequestType>(FieldTag.SecurityListRequestType, SecurityListRequestType.Undefined); } set { this._fields.SetIntEnum<SecurityListRequestType>(FieldTag.SecurityListRequestType, value, SecurityListRequestType.Undefined); } }

    /// <summary>
    /// required, SubscriptionRequestType
    /// </summary>
    public SubscriptionRequestType SubscriptionRequestType { get { return this._fields.GetIntEnum<SubscriptionRequestType>(FieldTag.SubscriptionRequestType, SubscriptionRequestType.Undefined); } set { this._fields.SetIntEnum<SubscriptionRequestType>(FieldTag.SubscriptionRequestType, value, SubscriptionRequestType.Undefined); } }
    #endregion Request for Security List
    #region Security List
    /// <summary>
    /// required, string
    /// </summary>
    public string SecurityResponseID { get { return this._fields.GetString(FieldTag.SecurityResponseID); } set { this._fields.SetString(FieldTag.SecurityResponseID, value); } }

    /// <summary>
    /// required, SecurityRequestResult
    /// </summary>
    public SecurityRequestResult SecurityRequestResult { get { return this._fields.GetIntEnum<SecurityRequestResult>(FieldTag.SecurityRequestResult, SecurityRequestResult.Undefined); } set { this._fields.SetIntEnum<SecurityRequestResult>(FieldTag.SecurityRequestResult, value, SecurityRequestResult.Undefined); } }

    #endregion Security List
    #region LogonMessage
    /// <summary>
    /// required, EncryptMethod
    /// </summary>
    public EncryptMethod EncryptMethod { get { return this._fields.GetIntEnum<EncryptMethod>(FieldTag.EncryptMethod, EncryptMethod.Undefined); } set { this._fields.SetIntEnum<EncryptMethod>(FieldTag.EncryptMethod, value, EncryptMethod.Undefined); } }

    /// <summary>
    /// required, int
    /// </summary>
    public int HeartBtInt { get { return this._fields.GetInt(FieldTag.HeartBtInt).Value; } set { this._fields.SetInt(FieldTag.HeartBtInt, value); } }

    /// <summary>
    /// required, bool
    /// </summary>
    public Boolean? ResetSeqNumFlag { get { return this._fields.GetBool(FieldTag.ResetSeqNumFlag); } set { this._fields.SetBool(FieldTag.ResetSeqNumFlag, value.Value); } }
    #endregion LogonMessage
    #region Logout
    /// <summary>
    /// required, bool
    /// </summary>
    public Boolean? GapFillFlag { get { return this._fields.GetBool(FieldTag.GapFillFlag); } set { this._fields.SetBool(FieldTag.GapFillFlag, value.Value); } }
    #endregion Logout
    #region SequenceReset
    /// <summary>
    /// required, int
    /// </summary>
    public Int32? NewSeqNo { get { return this._fields.GetInt(FieldTag.NewSeqNo); } set { this._fields.SetInt(FieldTag.NewSeqNo, value); } }
    #endregion SequenceReset
    /// <summary>
    /// required, int
    /// </summary>
    public Int32? RawDataLength { get { return this._fields.GetInt(FieldTag.RawDataLength); } set { this._fields.SetInt(FieldTag.RawDataLength, value); } }

    /// <summary>
    /// required, byte[]
    /// </summary>
    public byte[] RawData { get { return this._fields.GetByteArray(FieldTag.RawData); } set { this._fields.SetByteArray(FieldTag.RawData, value); if(value != null) { this.RawDataLength = value.Length; } else { this.RawDataLength = null; } } }

    /// <summary>
    /// required, string
    /// </summary>
    public string Username { get { return this._fields.GetString(FieldTag.Username); } set { this._fields.SetString(FieldTag.Username, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string Password { get { return this._fields.GetString(FieldTag.Password); } set { this._fields.SetString(FieldTag.Password, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string ClOrdID { get { return this._fields.GetString(FieldTag.ClOrdID); } set { this._fields.SetString(FieldTag.ClOrdID, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string SecondaryClOrdID { get { return this._fields.GetString(FieldTag.SecondaryClOrdID); } set { this._fields.SetString(FieldTag.SecondaryClOrdID, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string ClOrdLinkID { get { return this._fields.GetString(FieldTag.ClOrdLinkID); } set { this._fields.SetString(FieldTag.ClOrdLinkID, value); } }

    /// <summary>
    /// optional, datetime
    /// </summary>
    public DateTime TradeOriginationDate { get { return this._fields.GetDate(FieldTag.TradeOriginationDate); } set { this._fields.SetDate(FieldTag.TradeOriginationDate, value); } }

    /// <summary>
    /// required, single char
    /// </summary>
    public Side Side { get { return this._fields.GetCodedIntEnum<Side>(FieldTag.Side, Side.Undefined); } set { this._fields.SetCodedIntEnum<Side>(FieldTag.Side, value, Side.Undefined); } }

    /// <summary>
    /// required, Timestamp
    /// </summary>
    public DateTime TransactTime { get { return this._fields.GetDateTime(FieldTag.TransactTime); } set { this._fields.SetDateTime(FieldTag.TransactTime, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string Account { get { return this._fields.GetString(FieldTag.Account); } set { this._fields.SetString(FieldTag.Account, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string ExecBroker { get { return this._fields.GetString(FieldTag.ExecBroker); } set { this._fields.SetString(FieldTag.ExecBroker, value); } }

    /// <summary>
    /// required, single char
    /// </summary>
    public HandlInst HandlInst { get { return this._fields.GetIntEnum<HandlInst>(FieldTag.HandlInst, HandlInst.Undefined); } set { this._fields.SetIntEnum<HandlInst>(FieldTag.HandlInst, value, HandlInst.Undefined); } }

    /// <summary>
    /// optional, double
    /// </summary>
    public Double? OrderQty { get { return this._fields.GetDouble(FieldTag.OrderQty); } set { this._fields.SetDouble(FieldTag.OrderQty, value); } }

    /// <summary>
    /// optional, double
    /// </summary>
    public Double? CashOrderQty { get { return this._fields.GetDouble(FieldTag.CashOrderQty); } set { this._fields.SetDouble(FieldTag.CashOrderQty, value); } }

    /// <summary>
    /// optional, double
    /// </summary>
    public Double? OrderPercent { get { return this._fields.GetDouble(FieldTag.OrderPercent); } set { this._fields.SetDouble(FieldTag.OrderPercent, value); } }

    /// <summary>
    /// required, int
    /// </summary>
    public RoundingDirection RoundingDirection { get { return Util.ToEnum<RoundingDirection>(this._fields.GetInt(FieldTag.RoundingDirection), RoundingDirection.Unknown); } set { this._fields.SetInt(FieldTag.RoundingDirection, (byte)value); } }

    /// <summary>
    /// required, double
    /// </summary>
    public Double? RoundingModulus { get { return this._fields.GetDouble(FieldTag.RoundingModulus); } set { this._fields.SetDouble(FieldTag.RoundingModulus, value.Value); } }

    /// <summary>
    /// required, double
    /// </summary>
    public Double? Price { get { return this._fields.GetDouble(FieldTag.Price); } set { this._fields.SetDouble(FieldTag.Price, value); } }

    /// <summary>
    /// required, double
    /// </summary>
    public Double? Price2 { get { return this._fields.GetDouble(FieldTag.Price2); } set { this._fields.SetDouble(FieldTag.Price2, value); } }

    /// <summary>
    /// required, char
    /// </summary>
    public OrdType OrdType { get { return this._fields.GetCodedIntEnum<OrdType>(FieldTag.OrdType, OrdType.Undefined); } set { this._fields.SetCodedIntEnum<OrdType>(FieldTag.OrdType, value, OrdType.Undefined); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string TradeReportID { get { return this._fields.GetString(FieldTag.TradeReportID); } set { this._fields.SetString(FieldTag.TradeReportID, value); } }

    /// <summary>
    /// required, bool
    /// </summary>
    public Boolean? PreviouslyReported { get { return this._fields.GetBool(FieldTag.PreviouslyReported); } set { this._fields.SetBool(FieldTag.PreviouslyReported, value.Value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string ExecID { get { return this._fields.GetString(FieldTag.ExecID); } set { this._fields.SetString(FieldTag.ExecID, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string SecondaryExecID { get { return this._fields.GetString(FieldTag.SecondaryExecID); } set { this._fields.SetString(FieldTag.SecondaryExecID, value); } }

    /// <summary>
    /// required, single char
    /// </summary>
    public ExecType ExecType { get { return this._fields.GetCodedIntEnum<ExecType>(FieldTag.ExecType, ExecType.Undefined); } set { this._fields.SetCodedIntEnum<ExecType>(FieldTag.ExecType, value, ExecType.Undefined); } }

    /// <summary>
    /// optional, single char
    /// </summary>
    public ExecTransType ExecTransType { get { return this._fields.GetCodedIntEnum<ExecTransType>(FieldTag.ExecTransType, ExecTransType.Undefined); } set { this._fields.SetCodedIntEnum<ExecTransType>(FieldTag.ExecTransType, value, ExecTransType.Undefined); } }

    /// <summary>
    /// required, single char
    /// </summary>
    public OrdStatus OrdStatus { get { return this._fields.GetCodedIntEnum<OrdStatus>(FieldTag.OrdStatus, OrdStatus.Undefined); } set { this._fields.SetCodedIntEnum<OrdStatus>(FieldTag.OrdStatus, value, OrdStatus.Undefined); } }

    /// <summary>
    /// required, double
    /// </summary>
    public double? LastQty { get { return this._fields.GetDouble(FieldTag.LastQty); } set { this._fields.SetDouble(FieldTag.LastQty, value.Value); } }

    /// <summary>
    /// required, double
    /// </summary>
    public double? LastPx { get { return this._fields.GetDouble(FieldTag.LastPx); } set { this._fields.SetDouble(FieldTag.LastPx, value.Value); } }

    /// <summary>
    /// required, double
    /// </summary>
    public double? AvgPx { get { return this._fields.GetDouble(FieldTag.AvgPx); } set { this._fields.SetDouble(FieldTag.AvgPx, value.Value); } }

    /// <summary>
    /// required, datetime
    /// </summary>
    public DateTime TradeDate { get { return this._fields.GetDate(FieldTag.TradeDate); } set { this._fields.SetDate(FieldTag.TradeDate, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string OrderID { get { return this._fields.GetString(FieldTag.OrderID); } set { this._fields.SetString(FieldTag.OrderID, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string SecondaryOrderID { get { return this._fields.GetString(FieldTag.SecondaryOrderID); } set { this._fields.SetString(FieldTag.SecondaryOrderID, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string OrigClOrdID { get { return this._fields.GetString(FieldTag.OrigClOrdID); } set { this._fields.SetString(FieldTag.OrigClOrdID, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string SecurityAltID { get { return this._fields.GetString(FieldTag.SecurityAltID); } set { this._fields.SetString(FieldTag.SecurityAltID, value); } }
    
    /// <summary>
    /// optional, single char
    /// </summary>
    public SecurityIDSource SecurityAltIDSource { get { return this._fields.GetCodedIntEnum<SecurityIDSource>(FieldTag.SecurityAltIDSource, SecurityIDSource.Undefined); } set { this._fields.SetCodedIntEnum<SecurityIDSource>(FieldTag.SecurityAltIDSource, value, SecurityIDSource.Undefined); } }    

    /// <summary>
    /// required, string
    /// </summary>
    public string SecurityID { get { return this._fields.GetString(FieldTag.SecurityID); } set { this._fields.SetString(FieldTag.SecurityID, value); } }

    /// <summary>
    /// required, single char
    /// </summary>
    public SecurityIDSource SecurityIDSource { get { return this._fields.GetCodedIntEnum<SecurityIDSource>(FieldTag.SecurityIDSource, SecurityIDSource.Undefined); } set { this._fields.SetCodedIntEnum<SecurityIDSource>(FieldTag.SecurityIDSource, value, SecurityIDSource.Undefined); } }

    /// <summary>
    /// Raw string view of the SecurityIDSource tag. It bypasses the coded enum conversion, so it
    /// can carry source codes that have no SecurityIDSource member. It shares storage with
    /// SecurityIDSource, so each setter changes the other getter's result.
    /// </summary>
    public string SecurityIDSourceString { get { return this._fields.GetString(FieldTag.SecurityIDSource); } set { this._fields.SetString(FieldTag.SecurityIDSource, value); } }
    /// <summary>
    /// optional, string
    /// </summary>
    public string CFICode { get { return this._fields.GetString(FieldTag.CFICode); } set { this._fields.SetString(FieldTag.CFICode, value); } }

    /// <summary>
    /// required, double
    /// </summary>
    public double? CumQty { get { return this._fields.GetDouble(FieldTag.CumQty); } set { this._fields.SetDouble(FieldTag.CumQty, value.Value); } }

    /// <summary>
    /// optional, datetime
    /// </summary>
    public DateTime ExpireDate { get { return this._fields.GetDate(FieldTag.ExpireDate); } set { this._fields.SetDate(FieldTag.ExpireDate, value); } }

    /// <summary>
    /// optional, datetime
    /// </summary>
    public DateTime ExpireTime { get { return this._fields.GetDateTime(FieldTag.ExpireTime); } set { this._fields.SetDateTime(FieldTag.ExpireTime, value); } }
    /// <summary>
    /// required, OrdRejReason
    /// </summary>
    public OrdRejReason OrdRejReason { get { return this._fields.GetIntEnum<OrdRejReason>(FieldTag.OrdRejReason, OrdRejReason.Undefined); } set { this._fields.SetIntEnum<OrdRejReason>(FieldTag.OrdRejReason, value, OrdRejReason.Undefined); } }

    /// <summary>
    /// optional, char
    /// </summary>
    public TimeInForce TimeInForce { get { return this._fields.GetCodedIntEnum<TimeInForce>(FieldTag.TimeInForce, TimeInForce.Undefined); } set { this._fields.SetCodedIntEnum<TimeInForce>(FieldTag.TimeInForce, value, TimeInForce.Undefined); } }

    /// <summary>
    /// Required, string
    /// </summary>
    public string MDReqID { get { return this._fields.GetString(FieldTag.MDReqID); } set { this._fields.SetString(FieldTag.MDReqID, value); } }

    /// <summary>
    /// Required, single char
    /// </summary>
    public MDUpdateAction UpdateAction { get { return this._fields.GetCodedIntEnum<MDUpdateAction>(FieldTag.MDUpdateAction, MDUpdateAction.Undefined); } set { this._fields.SetCodedIntEnum<MDUpdateAction>(FieldTag.MDUpdateAction, value, MDUpdateAction.Undefined); } }
    /// <summary>
    /// Required, string
    /// </summary>
    public string MDEntryID { get { return this._fields.GetString(FieldTag.MDEntryID); } set { this._fields.SetString(FieldTag.MDEntryID, value); } }    

    /// <summary>
    /// Required, string
    /// </summary>
    public string MDEntryRefID { get { return this._fields.GetString(FieldTag.MDEntryRefID); } set { this._fields.SetString(FieldTag.MDEntryRefID, value); } }
    /// <summary>
    /// Required, int
    /// </summary>
    public DeleteReason DeleteReason { get { return this._fields.GetIntEnum<DeleteReason>(FieldTag.DeleteReason, DeleteReason.Undefined); } set { this._fields.SetIntEnum<DeleteReason>(FieldTag.DeleteReason, value, DeleteReason.Undefined); } } 
    /// <summary>
    /// optional, char
    /// </summary>
    public MDEntryType MDEntryType { get { return this._fields.GetCodedIntEnum<MDEntryType>(FieldTag.MDEntryType, MDEntryType.Undefined); } set { this._fields.SetCodedIntEnum<MDEntryType>(FieldTag.MDEntryType, value, MDEntryType.Undefined); } } 

    /// <summary>
    /// required, int
    /// </summary>
    public int? AcctIDSource { get { return this._fields.GetInt(FieldTag.AcctIDSource); } set { this._fields.SetInt(FieldTag.AcctIDSource, value.Value); } } 

    /// <summary>
    /// optional, string
    /// </summary>
    public string TradingSessionID { get { return this._fields.GetString(FieldTag.TradingSessionID); } set { this._fields.SetString(FieldTag.TradingSessionID, value); } }

    /// <summary>
    /// required, string
    /// </summary>
    public string MassStatusReqID { get { return this._fields.GetString(FieldTag.MassStatusReqID); } set { this._fields.SetString(FieldTag.MassStatusReqID, value); } }
    /// <summary>
    /// required, int
    /// </summary>
    public MassStatusReqType MassStatusReqType { get { return this._fields.GetIntEnum<MassStatusReqType>(FieldTag.MassStatusReqType, MassStatusReqType.Undefined); } set { this._fields.SetIntEnum<MassStatusReqType>(FieldTag.MassStatusReqType, value, MassStatusReqType.Undefined); } }

    /// <summary>
    /// optional, datetime
    /// </summary>
    public DateTime StartDate { get { return this._fields.GetDateTime(FieldTag.StartDate); } set { this._fields.SetDateTime(FieldTag.StartDate, value); } }

    /// <summary>
    /// optional, datetime
    /// </summary>
    public DateTime EndDate { get { return this._fields.GetDateTime(FieldTag.EndDate); } set { this._fields.SetDateTime(FieldTag.EndDate, value); } }

    /// <summary>
    /// Required, int
    /// </summary>
    public int? TotNumReports { get { return this._fields.GetInt(FieldTag.TotNumReports); } set { this._fields.SetInt(FieldTag.TotNumReports, value.Value); } }

    /// <summary>
    /// Required, bool
    /// </summary>
    public Boolean? LastRptRequested { get { return this._fields.GetBool(FieldTag.LastRptRequested); } set { this._fields.SetBool(FieldTag.LastRptRequested, value.Value); } }

    /// <summary>
    /// Required, string
    /// </summary>
    public string ExecRefID { get { return this._fields.GetString(FieldTag.ExecRefID); } set { this._fields.SetString(FieldTag.ExecRefID, value); } }

    /// <summary>
    /// Required, double
    /// </summary>
    public double? LeavesQty { get { return this._fields.GetDouble(FieldTag.LeavesQty); } set { this._fields.SetDouble(FieldTag.LeavesQty, value); } }

    /// <summary>
    /// optional, char
    /// </summary>
    public IList<ExecInst> ExecInsts {
      // Decodes the ExecInst tag as a list of character-coded enum values, one per code the helper
      // finds in the stored field. With several instructions set, the list holds one element for
      // each.
      get { return this._fields.GetCodedIntEnumArray<ExecInst>(FieldTag.ExecInst); }
      // Replaces the whole stored ExecInst field with the encoding of the supplied list. To add a
      // single instruction, read the list, modify it, and assign it back; changing the returned
      // list alone is not shown to reach the store.
      set { this._fields.SetCodedIntEnumArray<ExecInst>(FieldTag.ExecInst, value); }
    }
    /// <summary>
    /// Required, string
    /// </summary>
    public IList<TradeCondition> TradeCondition { get { return this._fields.GetCodedIntEnumArray<TradeCondition>(FieldTag.TradeCondition); } set { this._fields.SetCodedIntEnumArray<TradeCondition>(FieldTag.TradeCondition, value); } }


    #region Advanced order parameters
    /// <summary>
    /// The getter returns null when the store has no value. The setter dereferences value.Value, so
    /// assigning null throws InvalidOperationException instead of touching the field.
    /// </summary>
    public int? TargetStrategy { get { return this._fields.GetInt(FieldTag.TargetStrategy); } set { this._fields.SetInt(FieldTag.TargetStrategy, value.Value); } }
    /// <summary>
    /// Stored and returned as an unparsed string. Any structure inside it is left to the caller.
    /// </summary>
    public string TargetStrategyParameters { get { return this._fields.GetString(FieldTag.TargetStrategyParameters); } set { this._fields.SetString(FieldTag.TargetStrategyParameters, value); } }
    /// <summary>
    /// Same nullable pattern as TargetStrategy: the getter may return null, and the setter requires
    /// a non-null value because it calls value.Value.
    /// </summary>
    public double? ParticipationRate { get { return this._fields.GetDouble(FieldTag.ParticipationRate); } set { this._fields.SetDouble(FieldTag.ParticipationRate, value.Value); } }
    #endregion Advanced order parameters

    /// <summary>
    /// Integer-coded enum, with CxlRejResponseTo.Undefined passed to both helpers as the fallback
    /// member.
    /// </summary>
    public CxlRejResponseTo CxlRejResponseTo { get { return this._fields.GetIntEnum<CxlRejResponseTo>(FieldTag.CxlRejResponseTo, CxlRejResponseTo.Undefined); } set { this._fields.SetIntEnum<CxlRejResponseTo>(FieldTag.CxlRejResponseTo, value, CxlRejResponseTo.Undefined); } }
    /// <summary>
    /// Integer-coded enum, with CxlRejReason.Undefined passed as the fallback to GetIntEnum and
    /// SetIntEnum.
    /// </summary>
    public CxlRejReason CxlRejReason { get { return this._fields.GetIntEnum<CxlRejReason>(FieldTag.CxlRejReason, CxlRejReason.Undefined); } set { this._fields.SetIntEnum<CxlRejReason>(FieldTag.CxlRejReason, value, CxlRejReason.Undefined); } }
    /// <summary>
    /// Read and written as a full timestamp through GetDateTime and SetDateTime, not split into
    /// date and time tags like MDEntryDateTime.
    /// </summary>
    public DateTime OrigTime { get { return this._fields.GetDateTime(FieldTag.OrigTime); } set { this._fields.SetDateTime(FieldTag.OrigTime, value); } }
    /// <summary>
    /// A missing value reads as 0 through the ?? operator, so a message without the tag looks the
    /// same as one that states zero lines.
    /// </summary>
    public int LinesOfText { get { return this._fields.GetInt(FieldTag.LinesOfText) ?? 0; } set { this._fields.SetInt(FieldTag.LinesOfText, value); } }
    /// <summary>
    /// Plain string pass-through; the stored text is not validated or altered.
    /// </summary>
    public string URLLink { get { return this._fields.GetString(FieldTag.URLLink); } set { this._fields.SetString(FieldTag.URLLink, value); } }
    /// <summary>
    /// Plain string pass-through. Unlike Text, it does not strip the SOH character on write.
    /// </summary>
    public string Headline { get { return this._fields.GetString(FieldTag.Headline); } set { this._fields.SetString(FieldTag.Headline, value); } }
    /// <summary>
    /// Integer-coded enum with Urgency.Undefined as the fallback member.
    /// </summary>
    public Urgency Urgency { get { return this._fields.GetIntEnum<Urgency>(FieldTag.Urgency, Urgency.Undefined); } set { this._fields.SetIntEnum<Urgency>(FieldTag.Urgency, value, Urgency.Undefined); } }
    /// <summary>
    /// Full timestamp through GetDateTime and SetDateTime.
    /// </summary>
    public DateTime EffectiveTime { get { return this._fields.GetDateTime(FieldTag.EffectiveTime); } set { this._fields.SetDateTime(FieldTag.EffectiveTime, value); } }
    /// <summary>
    /// Unlike most nullable setters here, this one hands the int? straight to SetInt without
    /// .Value, so assigning null does not throw at this level. What the store does with null is up
    /// to SetInt.
    /// </summary>
    public int? MaxShow { get { return this._fields.GetInt(FieldTag.MaxShow); } set { this._fields.SetInt(FieldTag.MaxShow, value); } }
    /// <summary>
    /// Non-nullable, so absence cannot be reported as null. The value comes from
    /// GetDoubleOrMinValue, and callers should check it against that helper's fallback.
    /// </summary>
    public double MaxFloor { get { return this._fields.GetDoubleOrMinValue(FieldTag.MaxFloor); } set { this._fields.SetDouble(FieldTag.MaxFloor, value); } }
    /// <summary>
    /// Calls .Value on the result of GetInt. If the store yields null because the tag is absent,
    /// reading this property throws InvalidOperationException, so check for the tag first where it
    /// may be missing.
    /// </summary>
    public int BeginSeqNo { get { return this._fields.GetInt(FieldTag.BeginSeqNo).Value; } set { this._fields.SetInt(FieldTag.BeginSeqNo, value); } }
    /// <summary>
    /// A missing value reads as -1 through the ?? operator. That keeps "not present" apart from any
    /// stored non-negative sequence number, including 0.
    /// </summary>
    public int EndSeqNo { get { return this._fields.GetInt(FieldTag.EndSeqNo) ?? -1; } set { this._fields.SetInt(FieldTag.EndSeqNo, value); } }
    /// <summary>
    /// Stored as a raw string, not as an enum.
    /// </summary>
    public string ExecRestatementReason { get { return this._fields.GetString(FieldTag.ExecRestatementReason); } set { this._fields.SetString(FieldTag.ExecRestatementReason, value); } }
    /// <summary>
    /// A missing flag reads as false, so callers cannot tell "not present" from an explicit false
    /// through this property.
    /// </summary>
    public bool PossDupFlag { get { return this._fields.GetBool(FieldTag.PossDupFlag) ?? false; } set { this._fields.SetBool(FieldTag.PossDupFlag, value); } }
    /// <summary>
    /// Same default as PossDupFlag: an absent tag reads as false.
    /// </summary>
    public bool PossResend { get { return this._fields.GetBool(FieldTag.PossResend) ?? false; } set { this._fields.SetBool(FieldTag.PossResend, value); } }

    /// <summary>
    /// Plain string pass-through for the AllocAccount tag.
    /// </summary>
    public string AllocAccount { get { return this._fields.GetString(FieldTag.AllocAccount); } set { this._fields.SetString(FieldTag.AllocAccount, value); } }
    /// <summary>
    /// Non-nullable int from GetIntOrMinValue. A missing depth is reported through that helper's
    /// fallback, not as null or zero.
    /// </summary>
    public int MarketDepth { get { return this._fields.GetIntOrMinValue(FieldTag.MarketDepth); } set { this._fields.SetInt(FieldTag.MarketDepth, value); } }
    /// <summary>
    /// Nullable both ways. The getter returns null when absent, and the setter hands the bool? to
    /// SetBool without .Value.
    /// </summary>
    public bool? AggregatedBook { get { return this._fields.GetBool(FieldTag.AggregatedBook); } set { this._fields.SetBool(FieldTag.AggregatedBook, value); } }
    /// <summary>
    /// Non-nullable double from GetDoubleOrMinValue, the same pattern as MaxFloor and StrikePrice.
    /// </summary>
    public double RoundLot { get { return this._fields.GetDoubleOrMinValue(FieldTag.RoundLot); } set { this._fields.SetDouble(FieldTag.RoundLot, value); } }
    /// <summary>
    /// Non-nullable double from GetDoubleOrMinValue; an absent multiplier arrives as that helper's
    /// fallback, not as 1.
    /// </summary>
    public double ContractMultiplier { get { return this._fields.GetDoubleOrMinValue(FieldTag.ContractMultiplier); } set { this._fields.SetDouble(FieldTag.ContractMultiplier, value); } }
    #region MarketDataSnapchotFullRefresh
    /// <summary>
    /// optional, bool
    /// </summary>
    public bool LastFragment { get { return this._fields.GetBool(FieldTag.LastFragment) ?? false; } set { this._fields.SetBool(FieldTag.LastFragment, value); } }
    #endregion MarketDataSnapchotFullRefresh

    /// <summary>
    /// optional, MDReqRejReason
    /// </summary>
    public MDReqRejReason MDReqRejReason { get { return this._fields.GetCodedIntEnum<MDReqRejReason>(FieldTag.MDReqRejReason, MDReqRejReason.Undefined); } set { this._fields.SetCodedIntEnum<MDReqRejReason>(FieldTag.MDReqRejReason, value, MDReqRejReason.Undefined); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public Exchange ExDestination { get { return Util.ToSecurirtyExchange(this._fields.GetString(FieldTag.ExDestination)); } set { this._fields.SetString(FieldTag.ExDestination, Util.ToSecurityExchangeString(value)); } }
    /// <summary>
    /// optional, string
    /// </summary>
    public string ExDestinationString { get { return this._fields.GetString(FieldTag.ExDestination); } set { this._fields.SetString(FieldTag.ExDestination, value); } }
    /// <summary>
    /// optional, string
    /// </summary>
    public string TradingSessionSubID { get { return this._fields.GetString(FieldTag.TradingSessionSubID); } set { this._fields.SetString(FieldTag.TradingSessionSubID, value); } }
    /// <summary>
    /// optional, SecurityTradingStatus
    /// </summary>
    public SecurityTradingStatus SecurityTradingStatus { get { return this._fields.GetIntEnum<SecurityTradingStatus>(FieldTag.SecurityTradingStatus, SecurityTradingStatus.Undefined); } set { this._fields.SetIntEnum<SecurityTradingStatus>(FieldTag.SecurityTradingStatus, value, SecurityTradingStatus.Undefined); } }
    /// <summary>
    /// optional, OpenCloseSettlFlag
    /// </summary>
    public OpenCloseSettlFlag OpenCloseSettlFlag { get { return this._fields.GetIntEnum<OpenCloseSettlFlag>(FieldTag.OpenCloseSettlFlag, OpenCloseSettlFlag.Undefined); } set { this._fields.SetIntEnum<OpenCloseSettlFlag>(FieldTag.OpenCloseSettlFlag, value, OpenCloseSettlFlag.Undefined); } }

    /// <summary>
    /// Required, string
    /// </summary>
    public string Symbol { get { return this._fields.GetString(FieldTag.Symbol); } set { this._fields.SetString(FieldTag.Symbol, value); } }
    /// <summary>
    /// Required, string
    /// </summary>
    public string SecurityType { get { return this._fields.GetString(FieldTag.SecurityType); } set { this._fields.SetString(FieldTag.SecurityType, value); } }
    /// <summary>
    /// Enum view over the SecurityType string property. Reads convert through Util.ToSecurityType,
    /// and writes go through Util.ToSecurityTypeString and then the string setter. Both views share
    /// the SecurityType tag, and whether a value survives a round trip depends on how the two Util
    /// conversions pair up.
    /// </summary>
    public SecurityType SecurityTypeEnum { get { return Util.ToSecurityType(this.SecurityType); } set { this.SecurityType = Util.ToSecurityTypeString(value); } }
    /// <summary>
    /// Required, datetime
    /// </summary>
    public DateTime MaturityDate { get { return this._fields.GetDate(FieldTag.MaturityDate); } set { this._fields.SetDate(FieldTag.MaturityDate, value); } }
    /// <summary>
    /// optional, string
    /// </summary>
    public Exchange SecurityExchange { get { return Util.ToSecurirtyExchange(this._fields.GetString(FieldTag.SecurityExchange)); } set { this._fields.SetString(FieldTag.SecurityExchange, Util.ToSecurityExchangeString(value)); } }
    /// <summary>
    /// optional, string
    /// </summary>
    public string SecurityExchangeString { get { return this._fields.GetString(FieldTag.SecurityExchange); } set { this._fields.SetString(FieldTag.SecurityExchange, value); } }
    /// <summary>
    /// Kept as a raw string only. Unlike SecurityExchange and ExDestination, there is no Exchange
    /// enum view backed by Util conversions for this tag.
    /// </summary>
    public string LegSecurityExchange { get { return this._fields.GetString(FieldTag.LegSecurityExchange); } set { this._fields.SetString(FieldTag.LegSecurityExchange, value); } }

    /// <summary>
    /// Required, double
    /// </summary>
    public double StrikePrice { get { return this._fields.GetDoubleOrMinValue(FieldTag.StrikePrice); } set { this._fields.SetDouble(FieldTag.StrikePrice, value); } }
    /// <summary>
    /// Required, string
    /// </summary>
    public string OnBehalfOfSubID { get { return this._fields.GetString(FieldTag.OnBehalfOfSubID); } set { this._fields.SetString(FieldTag.OnBehalfOfSubID, value); } }

    /// <summary>
    /// Required, string
    /// </summary>
    public string NetworkResponseID { get { return this._fields.GetString(FieldTag.NetworkResponseID); } set { this._fields.SetString(FieldTag.NetworkResponseID, value); } }

    /// <summary>
    /// Required, string
    /// </summary>
    public string LastNetworkResponseID { get { return this._fields.GetString(FieldTag.LastNetworkResponseID); } set { this._fields.SetString(FieldTag.LastNetworkResponseID, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string NetworkRequestID { get { return this._fields.GetString(FieldTag.NetworkRequestID); } set { this._fields.SetString(FieldTag.NetworkRequestID, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string StatusText { get { return this._fields.GetString(FieldTag.StatusText); } set { this._fields.SetString(FieldTag.StatusText, value); } }

    /// <summary>
    /// optional, string
    /// </summary>
    public string DeskID { get { return this._fields.GetString(FieldTag.DeskID); } set { this._fields.SetString(FieldTag.DeskID, value); } }
    /// <summary>
    /// optional, string
    /// </summary>
    public string LocationID { get { return this._fields.GetString(FieldTag.LocationID); } set { this._fields.SetString(FieldTag.LocationID, value); } }
    /// <summary>
    /// optional, string
    /// </summary>
    public string RefSubID { get { return this._fields.GetString(FieldTag.RefSubID); } set { this._fields.SetString(FieldTag.RefSubID, value); } }
    /// <summary>
    /// Plain string pass-through, paired with RefSubID above.
    /// </summary>
    public string RefCompID { get { return this._fields.GetString(FieldTag.RefCompID); } set { this._fields.SetString(FieldTag.RefCompID, value); } }
    /// <summary>
    /// optional, NetworkStatusValue
    /// </summary>
    public NetworkStatusValue StatusValue { get { return this._fields.GetIntEnum<NetworkStatusValue>(FieldTag.StatusValue, NetworkStatusValue.Undefined); } set { this._fields.SetIntEnum<NetworkStatusValue>(FieldTag.StatusValue, value, NetworkStatusValue.Undefined); } }
    /// <summary>
    /// optional, NetworkStatusResponseType
    /// </summary>
    public NetworkStatusResponseType NetworkStatusResponseType { get { return this._fields.GetIntEnum<NetworkStatusResponseType>(FieldTag.NetworkStatusResponseType, NetworkStatusResponseType.Undefined); } set { this._fields.SetIntEnum<NetworkStatusResponseType>(FieldTag.NetworkStatusResponseType, value, NetworkStatusResponseType.Undefined); } }
    /// <summary>
    /// optional, MultiLegReportingType
    /// </summary>
    public MultiLegReportingType MultiLegReportingType { get { return this._fields.GetIntEnum<MultiLegReportingType>(FieldTag.MultiLegReportingType, MultiLegReportingType.Undefined); } set { this._fields.SetIntEnum<MultiLegReportingType>(FieldTag.MultiLegReportingType, value, MultiLegReportingType.Undefined); } }
    #endregion Messages
    #region Helpers
    /// <summary>
    /// Base for stored times: 0001-01-01 00:00 with Kind Utc. Adding a time-of-day to it gives a
    /// value whose date part carries nothing, so only the clock time matters. Its ticks equal
    /// DateTime.MinValue, and DateTime equality compares ticks only, so FIRST_DATE ==
    /// DateTime.MinValue is true.
    /// </summary>
    static readonly DateTime FIRST_DATE = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// Merges a date tag and a time tag into one DateTime, and is the read half of the pair used by
    /// MDEntryDateTime. A missing date means "no value": the method returns DateTime.MinValue and
    /// the time tag is not consulted at all.
    /// </summary>
    DateTime GetCombinedDateTime(FieldTag dateTag, FieldTag timeTag) {
      // From here on the code treats a date equal to DateTime.MinValue as "no date stored".
      var date = this._fields.GetDate(dateTag);
      // The early return means a message with a time tag but no date tag still yields
      // DateTime.MinValue, so a lone time is never returned.
      if(date == DateTime.MinValue) return DateTime.MinValue;
      // The time is read only after a date was found, so its date part and Kind are ignored below.
      var time = this._fields.GetTime(timeTag);
      // A time equal to DateTime.MinValue is skipped. This also covers a stored midnight, since
      // SetCombinedDateTime writes midnight as FIRST_DATE, whose ticks equal MinValue. Skipping it
      // adds zero either way, so the result is unchanged.
      if(time != DateTime.MinValue) {
        // Only TimeOfDay is added. For a stored time of 14:30:05, the date's midnight moves
        // forward by 14 h 30 min 5 s, and the result keeps the Kind of the date value.
        date = date.Add(time.TimeOfDay);
      }
      // Returns the date alone when no time was stored, which reads as midnight of that day.
      return date;
    }

    /// <summary>
    /// Splits one DateTime into a date tag and a time tag, and is the write half matching
    /// GetCombinedDateTime. DateTime.MinValue is the signal to clear both tags, which mirrors how
    /// the getter reports absence.
    /// </summary>
    void SetCombinedDateTime(FieldTag dateTag, FieldTag timeTag, DateTime dateTime) {
      // Any value other than MinValue is written as two parts; MinValue falls through to removal.
      if(dateTime != DateTime.MinValue) {
        // .Date drops the time-of-day but keeps the input's Kind, so a value at 09:15 is stored as
        // that day's midnight.
        this._fields.SetDate(dateTag, dateTime.Date);
        // The time is anchored to FIRST_DATE, so the stored time tag carries no calendar date and
        // always has Kind Utc, whatever the input's Kind. A 09:15 input becomes FIRST_DATE plus 9
        // h 15 min.
        this._fields.SetTime(timeTag, FIRST_DATE.Add(dateTime.TimeOfDay));
      } else {
        // Removes the date tag instead of writing MinValue, so the field leaves the message
        // entirely. The getter then returns MinValue as long as GetDate reports a missing tag as
        // MinValue.
        this._fields.Remove(dateTag);
        // Removes the time tag as well, so no stale time remains to be merged with a date that is
        // written later through MDEntryDate alone.
        this._fields.Remove(timeTag);
      }
    }
    #endregion Helpers
  }
}
