using System;
using LorraLin.Fix;

namespace LorraLin.InterfaceServer.Core
{
  /// <summary>
  /// Mass status request carrying the interface server's extra fields: a time range, parent order
  /// id and history source.
  /// </summary>
  public class OrderMassStatusRequestMapper : LorraLin.Fix.OrderMassStatusRequestMapper, IOrderMassStatusRequest
  {
    /// <summary>
    /// ParentOrderID shares tag 6002 with Order.ParentOrderID_Field; HistorySource uses 6012, the
    /// tag Order uses for AssignedQtyRemarks. The Ems request type is written in MassStatusReqType
    /// (585), whose values it extends; the time range takes two tags of its own.
    /// </summary>
    public const FieldTag
      ParentOrderID_Field = (FieldTag) 6002,
      HistorySource_Field = (FieldTag) 6012,
      StartTime_Field = (FieldTag) 6013,
      EndTime_Field = (FieldTag) 6014,
      MassStatusReqReq_Field = FieldTag.MassStatusReqType;
    /// <summary>
    /// Marker texts, written in angle brackets so they stand apart from ordinary history data.
    /// </summary>
    public const string NoHistoryFound = "<no history found>";
    public const string HistoryDisabled = "<history disabled>";

    public OrderMassStatusRequestMapper(IFieldSet fields)
      : base(fields)
    {
    }

    public DateTime StartTime
    {
      get => _fields.GetDateTime(StartTime_Field);
      set => ((IWriteableFieldSet) _fields).SetDateTime(StartTime_Field, value);
    }

    public DateTime EndTime
    {
      get => _fields.GetDateTime(EndTime_Field);
      set => ((IWriteableFieldSet) _fields).SetDateTime(EndTime_Field, value);
    }

    public EmsMassStatusReqType EmsMassStatusReqType
    {
      // Reads and writes through MassStatusReqReq_Field, with Undefined (0) as the default value.
      get => _fields.GetIntEnum(MassStatusReqReq_Field, default(EmsMassStatusReqType));
      set => ((IWriteableFieldSet) _fields).SetIntEnum(MassStatusReqReq_Field, value, default(EmsMassStatusReqType));
    }

    public HistorySources HistorySource
    {
      get => _fields.GetIntEnum(HistorySource_Field, HistorySources.Undefined);
      set => ((IWriteableFieldSet) _fields).SetIntEnum(HistorySource_Field, value, HistorySources.Undefined);
    }

    public string ParentOrderID
    {
      get => _fields.GetString(ParentOrderID_Field);
      set => ((IWriteableFieldSet) _fields).SetString(ParentOrderID_Field, value);
    }

    /// <summary>
    /// The interface's StartDate and EndDate map to the base class's date properties, which are
    /// separate from StartTime and EndTime.
    /// </summary>
    DateTime IOrderMassStatusRequest.StartDate
    {
      get => StartDate;
      set => StartDate = value;
    }

    DateTime IOrderMassStatusRequest.EndDate
    {
      get => EndDate;
      set => EndDate = value;
    }
  }
}
