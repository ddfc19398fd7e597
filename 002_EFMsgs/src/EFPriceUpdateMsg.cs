/*
 * Defines seven message classes that share all parsing and formatting with EFPriceUpdateMsg and
 * differ only in the type code each one assigns to msgType. The parameterless constructors set the
 * code for a message built in code. The EFMsg-based constructors let the base constructor handle
 * the source message and then set the code, so every instance ends up carrying its own class's
 * code.
 */
using IxnoZa.Exceptions;
using IxnoZa.Structures;


namespace EFMsgs
{
  public class EFOpenPriceUpdateMsg : EFPriceUpdateMsg
  {
    public const string msgTypeCode = "EF171";

    public EFOpenPriceUpdateMsg()
      : base()
    {
      msgType = msgTypeCode;
    }

    /// <summary>
    /// msgType is assigned after base(message) has run, so whatever the base left there is replaced
    /// by EF171.
    /// </summary>
    public EFOpenPriceUpdateMsg(EFMsg message)
      : base(message)
    {
      msgType = msgTypeCode;
    }
  }

  public class EFMaxPriceUpdateMsg : EFPriceUpdateMsg
  {
    public const string msgTypeCode = "EF172";

    public EFMaxPriceUpdateMsg()
      : base()
    {
      msgType = msgTypeCode;
    }

    public EFMaxPriceUpdateMsg(EFMsg message)
      : base(message)
    {
      msgType = msgTypeCode;
    }
  }

  public class EFMinPriceUpdateMsg : EFPriceUpdateMsg
  {
    public const string msgTypeCode = "EF173";

    public EFMinPriceUpdateMsg()
      : base()
    {
      msgType = msgTypeCode;
    }

    public EFMinPriceUpdateMsg(EFMsg message)
      : base(message)
    {
      msgType = msgTypeCode;
    }
  }

  public class EFClosePriceUpdateMsg : EFPriceUpdateMsg
  {
    public const string msgTypeCode = "EF174";

    public EFClosePriceUpdateMsg()
      : base()
    {
      msgType = msgTypeCode;
    }

    public EFClosePriceUpdateMsg(EFMsg message)
      : base(message)
    {
      msgType = msgTypeCode;
    }
  }

  public class EFLastPriceUpdateMsg : EFPriceUpdateMsg
  {
    public const string msgTypeCode = "EF175";

    public EFLastPriceUpdateMsg()
      : base()
    {
      msgType = msgTypeCode;
    }

    public EFLastPriceUpdateMsg(EFMsg message)
      : base(message)
    {
      msgType = msgTypeCode;
    }
  }

  /// <summary>
  /// Shares EFPriceUpdateMsg's body handling with the EF17x classes; only the LORRALIN03 code sets
  /// it apart.
  /// </summary>
  public class LORRALINAuctionPriceUpdateMsg : EFPriceUpdateMsg
  {
    public const string msgTypeCode = "LORRALIN03";

    public LORRALINAuctionPriceUpdateMsg()
      : base()
    {
      msgType = msgTypeCode;
    }

    public LORRALINAuctionPriceUpdateMsg(EFMsg message)
      : base(message)
    {
      msgType = msgTypeCode;
    }
  }

  public class EFIndexPriceUpdateMsg : EFPriceUpdateMsg
  {
    /// <summary>
    /// Code must stay distinct from LORRALIN03 and the EF17x codes so each message type resolves to one
    /// class.
    /// </summary>
    public const string msgTypeCode = "LORRALIN075";

    public EFIndexPriceUpdateMsg()
      : base()
    {
      msgType = msgTypeCode;
    }

    /// <summary>
    /// As in the sibling classes, the code is set after base(message) finishes.
    /// </summary>
    public EFIndexPriceUpdateMsg(EFMsg message)
      : base(message)
    {
      msgType = msgTypeCode;
    }
  }

}
