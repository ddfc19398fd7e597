/*
 * Converts between an OpenTrade and an EF66 message whose body is a flat list of field codes and
 * values. Parsing starts from the private constructor's defaults: exec type OPEN and an empty
 * OpenTrade. It then fills trade fields from whichever codes appear in the source message, and
 * unknown codes go to OnUnknownField. Writing goes through the static Convert overloads, which lay
 * out the header and then the fields in a fixed order, so a trade can be serialized without
 * building a message object. BuildHumanReadableString adds a labelled, culture-formatted summary
 * for display.
 */
using System;
using System.Text;
using System.Globalization;

using IxnoZa.Structures;
using IxnoZa.Exceptions;


namespace EFMsgs
{
  public class EFOpenTradeMsg : EFMsg
  {
    public const string msgTypeCode = "EF66";
    // register code fields
    private const string execTypeFieldCode = "150";
    private const string symbolFieldCode = "55";
    private const string priceFieldCode = "270";
    private const string volumeFieldCode = "14";
    private const string transectTimeFieldCode = "60";
    private const string msgDateTimeFieldCode = "69";
    private const string buyingPartyFieldCode = "288";
    private const string sellingPartyFieldCode = "289";
    private const string tradeOriginFieldCode = "5021";
    private const string volumeDayFieldCode = "x-14";
    private const string marketSegmentFieldCode = "x-Men";
    private const string lastOpenTradeFieldCode = "24Jack"; //must be arbitrary to not confuse with OTID field 24 in EF feed.
    private const string priceVariationFieldCode = "MrBig";
    private const string tradenumberFieldCode = "6dura";

    // member variables
    private OpenTrade trade;
    /// <summary>
    /// Parsed from code 150 or set by a constructor, but ToString does not use it; see ToString.
    /// </summary>
    private TradeRegistryType execType;

    public OpenTrade Trade
    {
      get
      {
        return trade;
      }
    }

    /// <summary>
    /// These defaults stand for any code the source message lacks. A body without code 150 leaves
    /// ExecType at OPEN, and trade fields stay at their OpenTrade defaults.
    /// </summary>
    private EFOpenTradeMsg()
      : base()
    {
      msgType = msgTypeCode;
      execType = TradeRegistryType.OPEN;
      trade = new OpenTrade();
    }

    public EFOpenTradeMsg(EFMsg message) : this()
    {
      // msgType already holds EF66 from this(), so a message with any other code is rejected
      // before its body is touched.
      if (msgType != message.msgType)
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg because its type does not match the expected.", message.ToString());
      }

      // transfer the body content to this object
      bodyContents = message.bodyContents;
      try
      {
        // Codes and values alternate, and each recognised code takes the next entry as its value
        // through ++i. A repeated code overwrites the earlier value.
        for (int i = 0; i < bodyContents.Count; i++)
        {
          switch (bodyContents[i])
          {
            case execTypeFieldCode:
              execType = (TradeRegistryType)short.Parse(bodyContents[++i]);
              break;
            case symbolFieldCode:
              trade.Symbol = bodyContents[++i];
              break;
            case priceFieldCode:
              trade.Price = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
              break;
            case priceVariationFieldCode:
              trade.PriceVariation = float.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
              break;
            case volumeFieldCode:
              trade.Volume = long.Parse(bodyContents[++i]);
              break;
            case volumeDayFieldCode:
              trade.VolumeDay = long.Parse(bodyContents[++i]);
              break;
            case transectTimeFieldCode:
              trade.TransectTime = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
              break;
            case msgDateTimeFieldCode:
              trade.MsgDateTime = DateTime.Parse(bodyContents[++i], CultureInfo.InvariantCulture);
              break;
            case buyingPartyFieldCode:
              trade.BuyingParty = bodyContents[++i];
              break;
            case sellingPartyFieldCode:
              trade.SellingParty = bodyContents[++i];
              break;
            case tradeOriginFieldCode:
              // The short is narrowed to byte before the enum cast, so in the default unchecked
              // context 300 becomes 44 (300 − 256). Nothing confirms that the result is a defined
              // member.
              trade.Origin = (TradeOrigin)(byte)short.Parse(bodyContents[++i]);
              break;
            case marketSegmentFieldCode:
              trade.MarketSegment = (SIMarketSegment)(byte)short.Parse(bodyContents[++i]);
              break;
            case lastOpenTradeFieldCode:
              // Boolean.Parse accepts True or False in any letter case, which matches what
              // bool.ToString writes in Convert. Any other text raises FormatException.
              trade.LastOpenTrade = Boolean.Parse(bodyContents[++i]);
              break;
            case tradenumberFieldCode:
              trade.TradeNumber = int.Parse(bodyContents[++i]);
              break;
            default:	// do not recognize the body message
              OnUnknownField(ref i);
              break;
          }
        }
      }
      catch (ArgumentOutOfRangeException)
      {
        // Reached when a code is the last body entry, so ++i reads past the end of the body.
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg because one or more of its fields values are missing.", message.ToString());
      }
      catch (FormatException)
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg because it has one or more invalid fields.", message.ToString());
      }
      catch (InvalidEFMsgException)
      {
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg because it has one or more invalid fields.", message.ToString());
      }
      catch
      {
        // Takes any other failure, for example the OverflowException that long.Parse throws for a
        // volume above long.MaxValue.
        throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFTradeMsg.", message.ToString());
      }
    }


    public EFOpenTradeMsg(OpenTrade trade)
      : this()
    {
      this.execType = TradeRegistryType.OPEN;
      this.trade = trade;
    }

    /// <summary>
    /// Stores execType for the ExecType property only; ToString still writes OPEN.
    /// </summary>
    public EFOpenTradeMsg(OpenTrade trade, TradeRegistryType execType)
      : this()
    {
      this.execType = execType;
      this.trade = trade;
    }

    public TradeRegistryType ExecType
    {
      get
      {
        return execType;
      }
    }

    public override string ToString()
    {
      // Convert(trade) writes TradeRegistryType.OPEN, so the text carries OPEN even when ExecType
      // holds another value. Use Convert(trade, registryType) to serialize a different exec type.
      return Convert(trade);
    }

    public static string Convert(OpenTrade trade)
    {
      return Convert(trade, TradeRegistryType.OPEN);
    }

    public static string Convert(OpenTrade trade, TradeRegistryType registryType)
    {
      StringBuilder builder = new StringBuilder();

      // A static method has no msgType, so the EF66 code is passed to the header explicitly.
      AppendHeader(builder, EFOpenTradeMsg.msgTypeCode);

      // add the fields to the body
      AppendBodyField(builder, execTypeFieldCode, ((short)registryType).ToString());
      AppendBodyField(builder, symbolFieldCode, trade.Symbol);
      AppendBodyField(builder, priceFieldCode, trade.Price.ToString(CultureInfo.InvariantCulture));
      AppendBodyField(builder, volumeFieldCode, trade.Volume.ToString());
      AppendBodyField(builder, volumeDayFieldCode, trade.VolumeDay.ToString());
      // Times use a fixed invariant pattern that includes milliseconds, and the constructor's
      // invariant DateTime.Parse reads them back without losing the .fff part.
      AppendBodyField(builder, transectTimeFieldCode, trade.TransectTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
      AppendBodyField(builder, msgDateTimeFieldCode, trade.MsgDateTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture));
      // Null parties are left out rather than written, so a parsed copy keeps BuyingParty and
      // SellingParty at whatever OpenTrade defaults to.
      if (trade.BuyingParty != null) AppendBodyField(builder, buyingPartyFieldCode, trade.BuyingParty);
      if (trade.SellingParty != null) AppendBodyField(builder, sellingPartyFieldCode, trade.SellingParty);
      AppendBodyField(builder, tradeOriginFieldCode, ((short)trade.Origin).ToString());
      AppendBodyField(builder, marketSegmentFieldCode, ((short)trade.MarketSegment).ToString());
      AppendBodyField(builder, lastOpenTradeFieldCode, trade.LastOpenTrade.ToString());
      AppendBodyField(builder, priceVariationFieldCode, trade.PriceVariation.ToString(CultureInfo.InvariantCulture));
      AppendBodyField(builder, tradenumberFieldCode, trade.TradeNumber.ToString());

      return builder.ToString();
    }

    public override string BuildHumanReadableString()
    {
      var humanReadableString = new StringBuilder();

      // Values here use current-culture ToString, so this text is for display and may not match
      // the invariant forms the parser expects. LastOpenTrade and PriceVariation are not included.
      humanReadableString.Append(base.BuildHumanReadableString());
      humanReadableString.Append(" Details: ");

      humanReadableString.Append(" msgType=EFOpenTradeMsg");
      humanReadableString.Append(" Symbol=" + trade.Symbol);
      humanReadableString.Append(" Volume=" + trade.Volume.ToString());
      humanReadableString.Append(" VolumeDay=" + trade.VolumeDay.ToString());
      humanReadableString.Append(" Price=" + trade.Price.ToString());
      humanReadableString.Append(" TransectTime=" + trade.TransectTime.ToString());
      humanReadableString.Append(" MsgDateTime=" + trade.MsgDateTime.ToString());
      humanReadableString.Append(" BuyingParty=" + trade.BuyingParty);
      humanReadableString.Append(" SellingParty=" + trade.SellingParty);
      humanReadableString.Append(" Origin=" + trade.Origin.ToString());
      humanReadableString.Append(" TradeNumber=" + trade.TradeNumber.ToString());
      humanReadableString.Append(" MarketSegment=" + trade.MarketSegment.ToString());

      return humanReadableString.ToString();
    }

  }
}
