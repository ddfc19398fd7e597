/*
 * Wraps an order's field set with typed properties for the interface server's own tags, and keeps
 * a group block (parent id, quantity factor, total quantity, symbol) packed into the Memo tag as
 * pipe-separated key=value pairs. The group properties share cached fields and a dirty flag. The
 * first group read parses Memo into the cache and clears the flag. Each group write updates the
 * cache and then rebuilds the whole Memo from it. Static helpers read or rewrite one entry of a
 * memo string without touching an order.
 */
using System;
using System.Text;
using LorraLin.Broker;
using LorraLin.Fix;

namespace LorraLin.InterfaceServer.Core
{
  public class Order : LorraLin.Broker.Order, IOrder
  {
    public const FieldTag
      ReportType_Field = (FieldTag) 6001,
      ParentOrderID_Field = (FieldTag) 6002,
      AccountID_Field = (FieldTag) 6003,
      ExecBrokerID_Field = (FieldTag) 6004,
      IsBiManualFill_Field = (FieldTag) 6005,
      OverrideBiManualFillChecks_Field = (FieldTag) 6008,
      SystemExecID_Field = (FieldTag) 6006,
      OrigHandlInst_Field = (FieldTag) 6007,
      PossibleOrderIDs_Field = (FieldTag) 6008,
      AssignedRobotQty_Field = (FieldTag) 6010,
      ExecOrigin_Field = (FieldTag) 6011,
      AssignedQtyRemarks_Field = (FieldTag) 6012,
      Memo_Field = (FieldTag) 5149,
      WouldPrice_Field = (FieldTag) 20840,
      BidOnAuction_Field = (FieldTag) 20847;
    public const string GROUP_PARENT_ORDER_ID_HEADER = "pid";
    private const string QTY_FACTOR_HEADER = "qtyf";
    private const string GROUP_TOTAL_QTY_HEADER = "gqty";
    public const string CLORDID_HEADER = "cloid";
    public const string GROUP_SYMBOL_HEADER = "gsym";
    /// <summary>
    /// Group cache fields; null, double.MinValue and decimal.MinValue mean unset, so memo building
    /// skips them.
    /// </summary>
    private string _groupParentOrderId;
    private string _groupSymbol;
    /// <summary>
    /// Starts true so the first group read parses Memo; nothing in this class sets it back to true
    /// once parsing has run.
    /// </summary>
    private bool _fieldsFromMemoDirty = true;

    public Order(IFieldSet fields)
      : base(fields)
    {
    }

    public Order(Order other)
      : base(other)
    {
      // The cache is copied, but the flag stays true, so the first read on the copy parses the
      // copied Memo again and any key present there overwrites the copied value.
      _fieldsFromMemoDirty = true;
      _groupParentOrderId = other._groupParentOrderId;
      _groupQtyFactor = other._groupQtyFactor;
      _groupTotalQty = other._groupTotalQty;
      _groupSymbol = other._groupSymbol;
    }

    public string PossibleOrderIDs
    {
      get => (string) FieldSet.GetString(PossibleOrderIDs_Field);
      set => ((IWriteableFieldSet) FieldSet).SetString(PossibleOrderIDs_Field, value);
    }

    /// <summary>
    /// For example, OrderID 12 and ClOrdID "A" give "#12/A".
    /// </summary>
    public string FormattedID => "#" + OrderID + "/" + ClOrdID;

    public bool IsBI => ReportType == ReportType.BiOrder;

    public bool IsBiManualFill
    {
      get => _fields.GetBool(IsBiManualFill_Field).GetValueOrDefault();
      set => ((IWriteableFieldSet) _fields).SetBool(IsBiManualFill_Field, value);
    }

    public bool OverrideBiManualFillChecks
    {
      get => _fields.GetBool(OverrideBiManualFillChecks_Field).GetValueOrDefault();
      set => ((IWriteableFieldSet) _fields).SetBool(OverrideBiManualFillChecks_Field, value);
    }

    public ReportType ReportType
    {
      get => _fields.GetCodedIntEnum(ReportType_Field, ReportType.Undefined);
      set
      {
        ((IWriteableFieldSet) _fields).SetCodedIntEnum(ReportType_Field, value, ReportType.Undefined);
      }
    }

    public string BiParentOrderID
    {
      get => _fields.GetString(ParentOrderID_Field);
      set => ((IWriteableFieldSet) _fields).SetString(ParentOrderID_Field, value);
    }

    public string ParentOrderID
    {
      // A group parent id from Memo takes precedence; only when Memo has no pid entry does this
      // fall back to the BI parent tag 6002.
      get
      {
        CheckUpdateFieldsFromMemo();
        if (_groupParentOrderId != null)
          return _groupParentOrderId;
        return BiParentOrderID;
      }
      // Writes go only into Memo, never into tag 6002.
      set
      {
        _groupParentOrderId = value;
        UpdateMemoFromFields();
      }
    }

    private static readonly char[] FIELD_SEPARATOR = new char[1]
    {
      '|'
    };
    private double _groupQtyFactor = double.MinValue;
    private decimal _groupTotalQty = decimal.MinValue;

    public double GroupQtyFactor
    {
      get
      {
        CheckUpdateFieldsFromMemo();
        return _groupQtyFactor;
      }
      set
      {
        _groupQtyFactor = value;
        UpdateMemoFromFields();
      }
    }

    public decimal GroupTotalQty
    {
      get
      {
        CheckUpdateFieldsFromMemo();
        return _groupTotalQty;
      }
      set
      {
        _groupTotalQty = value;
        UpdateMemoFromFields();
      }
    }

    public string GroupSymbol
    {
      get
      {
        CheckUpdateFieldsFromMemo();
        return _groupSymbol;
      }
      set
      {
        _groupSymbol = value;
        UpdateMemoFromFields();
      }
    }

    public string Memo
    {
      get
      {
        var data = _fields.GetData(Memo_Field);
        // A Memo stored with any non-string data type reads as null rather than being converted.
        if (data != null && data.DataType == DataType.String)
          return ((IStringData) data).Value;
        return null;
      }
      set => ((IWriteableFieldSet) _fields).SetString(Memo_Field, value);
    }

    /// <summary>
    /// Replaces the entire Memo, so any keys other than the four group keys are dropped. For
    /// example, parent "P1", factor 0.5, an unset total and a null symbol give "pid=P1|qtyf=0.5".
    /// </summary>
    private void UpdateMemoFromFields()
    {
      StringBuilder stringBuilder = new StringBuilder();
      // A parent id starting with "G " is held in the cache but left out of Memo.
      if (_groupParentOrderId != null && !_groupParentOrderId.StartsWith("G "))
      {
        stringBuilder.Append("pid=");
        stringBuilder.Append(_groupParentOrderId);
      }

      // Invariant culture keeps '.' as the decimal point so the value parses back the same way in
      // UpdateFieldsFromMemo.
      if (_groupQtyFactor != double.MinValue)
      {
        if (stringBuilder.Length != 0)
          stringBuilder.Append('|');
        stringBuilder.Append("qtyf=");
        stringBuilder.Append(_groupQtyFactor.ToString(System.Globalization.CultureInfo
          .InvariantCulture));
      }

      if (_groupTotalQty != decimal.MinValue)
      {
        if (stringBuilder.Length != 0)
          stringBuilder.Append('|');
        stringBuilder.Append("gqty=");
        stringBuilder.Append(_groupTotalQty.ToString(System.Globalization
          .CultureInfo.InvariantCulture));
      }

      if (_groupSymbol != null)
      {
        if (stringBuilder.Length != 0)
          stringBuilder.Append('|');
        stringBuilder.Append("gsym=");
        stringBuilder.Append(_groupSymbol);
      }

      Memo = stringBuilder.ToString();
    }

    private void CheckUpdateFieldsFromMemo()
    {
      if (!_fieldsFromMemoDirty)
        return;
      UpdateFieldsFromMemo();
    }

    private void UpdateFieldsFromMemo()
    {
      var memo = Memo;
      // A null Memo leaves the cache as it is but still clears the flag.
      if (memo != null)
      {
        foreach (var str in memo.Split(FIELD_SEPARATOR, StringSplitOptions
          .RemoveEmptyEntries))
        {
          // Splitting at the first '=' lets a value contain further '=' characters; an entry with
          // no '=' is skipped.
          int length = str.IndexOf('=');
          if (length != -1)
            switch (str.Substring(0, length))
            {
              // When a key repeats, the later entry wins, because each match overwrites the cache
              // field.
              case "pid":
                _groupParentOrderId = str.Substring(length + 1);
                continue;
              case "qtyf":
                if (!double.TryParse(
                    str.Substring(length + 1), System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out _groupQtyFactor))
                {
                  // A value that fails to parse resets the field to the unset marker rather than
                  // leaving TryParse's zero in place.
                  _groupQtyFactor = double.MinValue;
                  continue;
                }
                continue;
              case "gqty":
                if (!decimal.TryParse(
                    str.Substring(length + 1), System.Globalization.NumberStyles.Number,
                    System.Globalization.CultureInfo.InvariantCulture, out _groupTotalQty))
                {
                  _groupTotalQty = decimal.MinValue;
                  continue;
                }
                continue;
              case "gsym":
                _groupSymbol = str.Substring(length + 1);
                continue;
              default:
                continue;
            }
        }
      }

      _fieldsFromMemoDirty = false;
    }

    public static string GetFieldFromMemo(string memo, string fieldName)
    {
      // A null memo throws on Split. Empty segments from "||" are discarded.
      string[] entries = memo.Split(FIELD_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
      for (int index = 0; index < entries.Length; ++index)
      {
        // This is a prefix test, so fieldName "pid" also matches an entry such as "pidx=1". The
        // first matching entry with an '=' wins.
        if (entries[index].StartsWith(fieldName))
        {
          var equalsIndex = entries[index].IndexOf('=');
          if (equalsIndex != -1)
            return entries[index].Substring(equalsIndex + 1);
        }
      }

      return null;
    }

    public static string ReplaceFieldFromMemo(
      string memo,
      string fieldName,
      string fieldValue)
    {
      string[] entries = memo.Split(FIELD_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
      for (int index = 0; index < entries.Length; ++index)
      {
        // Every matching entry is rewritten, not just the first. If no entry matches, the memo is
        // returned without the field being added.
        if (entries[index].StartsWith(fieldName))
        {
          var equalsIndex = entries[index].IndexOf('=');
          if (equalsIndex != -1)
            entries[index] = entries[index].Substring(0, equalsIndex + 1) + fieldValue;
        }
      }

      // The memo is rebuilt from the split entries, so empty segments disappear: "a=1||b=2" comes
      // back as "a=1|b=2".
      var stringBuilder = new StringBuilder();
      if (entries.Length != 0)
        stringBuilder.Append(entries[0]);
      for (int index = 1; index < entries.Length; ++index)
      {
        // Appending the one-element char array adds a single '|'.
        stringBuilder.Append(FIELD_SEPARATOR);
        stringBuilder.Append(entries[index]);
      }

      return stringBuilder.ToString();
    }

    public System.Nullable<int> AccountID
    {
      get => _fields.GetInt(AccountID_Field);
      set => ((IWriteableFieldSet) _fields).SetInt(AccountID_Field, value);
    }

    public System.Nullable<int> ExecBrokerID
    {
      get => _fields.GetInt(ExecBrokerID_Field);
      set => ((IWriteableFieldSet) _fields).SetInt(ExecBrokerID_Field, value);
    }

    public string SystemExecID
    {
      get => _fields.GetString(SystemExecID_Field);
      set => ((IWriteableFieldSet) _fields).SetString(SystemExecID_Field, value);
    }

    public string SenderSubID
    {
      get => _fields.GetString(FieldTag.SenderSubID);
      set => ((IWriteableFieldSet) _fields).SetString(FieldTag.SenderSubID, value);
    }

    public ExtendedOrdStatus ExtOrdStatus
    {
      // The extended values are stored through the same OrdStatus field by casting, so no separate
      // tag is involved.
      get => (ExtendedOrdStatus) OrdStatus;
      set => OrdStatus = (OrdStatus) value;
    }

    public ExtendedExecType ExtExecType
    {
      get => (ExtendedExecType) ExecType;
      set => ExecType = (ExecType) value;
    }

    public ExecOrigins ExecOrigin
    {
      get
      {
        // A missing tag reads as 255. The byte cast keeps only the low 8 bits of a stored int, so
        // 256 would read as 0.
        return (ExecOrigins)(byte) _fields.GetInt(ExecOrigin_Field).GetValueOrDefault(
          byte.MaxValue);
      }
      set
      {
        // Setting Unknown removes the tag instead of storing a number.
        if (value != ExecOrigins.Unknown)
          ((IWriteableFieldSet) _fields).SetInt(ExecOrigin_Field, (int) value);
        else
          ((IWriteableFieldSet) _fields).Remove(ExecOrigin_Field);
      }
    }

    public HandlInst OrigHandlInst
    {
      get => _fields.GetCodedIntEnum(OrigHandlInst_Field, default(HandlInst));
      set => ((IWriteableFieldSet) _fields).SetCodedIntEnum(OrigHandlInst_Field, value, default(HandlInst));
    }

    public double AssignedRobotQty
    {
      // A missing tag reads as NaN, so callers must test with double.IsNaN rather than by
      // comparison.
      get => _fields.GetDouble(AssignedRobotQty_Field, double.NaN);
      set => ((IWriteableFieldSet) _fields).SetDouble(AssignedRobotQty_Field, value);
    }

    public string AssignedQtyRemarks
    {
      get => _fields.GetString(AssignedQtyRemarks_Field);
      set => ((IWriteableFieldSet) _fields).SetString(AssignedQtyRemarks_Field, value);
    }

    /// <summary>
    /// Both clone overloads use the copy constructor, so the group cache and the dirty-flag
    /// behaviour carry over the same way.
    /// </summary>
    public override object Clone(IFieldSet fieldSet) => new Order(this);

    public void CopyFields(IOrder other, bool onlyValidFields)
    {
      // Forwards to the base mapper's copy. onlyValidFields is passed through unchanged.
      base.CopyFields((IFieldMapper) other, onlyValidFields);
    }

    public override object Clone() => new Order(this);
  }
}
