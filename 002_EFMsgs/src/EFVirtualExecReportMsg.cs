/*
 * Converts virtual order execution reports to and from the EF12 message body, a flat list of key
 * and value tokens. One constructor walks a generic EFMsg's bodyContents, matches each key against
 * the field-code constants, and parses the token after it into the wrapped VirtualExecReport. The
 * static Convert goes the other way: it writes the header, then only the fields that are set, with
 * some fields also gated on EFMsgs.Version.Number. ToString re-serializes whatever the report
 * holds at call time through Convert, not the tokens originally read. IsValidField tests a key
 * against the known codes, and Clone gives the copy its own VirtualExecReport.
 */
using System;
using System.Globalization;
using System.Text;
using IxnoZa.Structures;
using IxnoZa.Exceptions;

namespace EFMsgs {

  /// <summary>
  /// Message type wrapping one VirtualExecReport held in virtualExecReport. Serialization always
  /// starts from that report; bodyContents only keeps the tokens a parsed message arrived with.
  /// </summary>
  public class EFVirtualExecReportMsg : EFMsg {
    /// <summary>
    /// The default constructor stamps this into msgType, the EFMsg constructor rejects messages
    /// whose msgType differs from it, and Convert writes it through AppendHeader.
    /// </summary>
    public const string msgTypeCode = "EF12";

    /// <summary>
    /// Body keys. Each field travels as a key token followed by its value token. Reading matches
    /// keys by exact string comparison, so a code must be spelled identically in the parsing
    /// switch, in Convert and in IsValidField.
    /// </summary>
    const string orderIDFieldCode = "37";
    const string clOrdIDFieldCode = "11";
    const string origClOrdIDFieldCode = "41";
    const string symbolFieldCode = "55";
    const string orderQtyFieldCode = "38";
    const string symbolStatusFieldCode = "SStatus";
    const string groupStatusFieldCode = "GStatus";
    const string symbolPhaseFieldCode = "SPhase";
    const string orderSideFieldCode = "54";
    const string RobotIDFieldCode = "rID";
    /// <summary>
    /// This key carries either a long order id or "*" for AllOrderIDs. Convert writes it for every
    /// report, so every serialized report contains this pair.
    /// </summary>
    const string virtualOrderIDFieldCode = "x1";
    const string sentAveragePriceFieldCode = "x3";
    const string sentAccumQtyFieldCode = "x4";
    const string confAveragePriceFieldCode = "x5";
    const string confAccumQtyFieldCode = "x6";
    const string LconfAccumQtyFieldCode = "Lx6";
    const string vwapDayFieldCode = "x7";
    const string VwapVariableFieldCode = "vwv";
    const string vwapPeriodFieldCode = "x8";
    /// <summary>
    /// Status and Status2 both use the VirtualOrderStatus enum and are sent as its short value.
    /// </summary>
    const string virtualOrderStatusFieldCode = "x9"; 
    const string virtualOrderStatus2FieldCode = "2x9";
    const string errorDescriptionFieldCode = "x10";        
    const string errorCodeFieldCode = "erC";        
    const string virtualOrderSpeedFieldCode = "x11"; 
    const string virtualOrderCoefficientFieldCode = "x12"; 
    const string marketSigmaFieldCode = "x13"; 
    const string marketDeltaFieldCode = "x14"; 
    const string marketVegaFieldCode = "x171"; 
    const string marketRatioFieldCode = "x15"; 
    const string marketDifFieldCode = "x16"; 
    const string execSigmaFieldCode = "x17"; 
    const string execDeltaFieldCode = "x18"; 
    const string execVegaFieldCode = "xFDP"; 
    const string execRatioFieldCode = "x19"; 
    const string execDifFieldCode = "x20"; 
    const string execDif2FieldCode = "2x20"; 
    const string execDif3FieldCode = "3x20"; 
    const string marketAccumQtyFieldCode = "xBurger"; 
    const string marketIgnoredQtyFieldCode = "BigBob" ; 
    const string lMarketAccumQtyFieldCode = "xB2"; 
    const string IsFakeFieldCode = "fake";
    const string ShortLegFieldCode = "Caraaamba";
    const string outOfLimPriceFieldCode = "bola";
    const string outOfLimPriceLTMPVFieldCode = "LTMPV";
    const string ShortVolFieldCode = "OhLoco";
    const string ShortPriceFieldCode = "AC";
    const string StopRevertOrderClassSMFieldCode = "SROSM";
    const string WPriceCodeFieldCode = "WPC";
    const string WPriceFieldCode = "WP";
    const string L_WPriceFieldCode = "LWP";
    const string BL_WPriceFieldCode = "BLWP";
    const string S_WPriceFieldCode = "SWP";
    const string S2_WPriceFieldCode = "S2WP";
    const string S3_WPriceFieldCode = "3SWP";
    const string SPriceFieldCode = "SP";
    const string L_SPriceFieldCode = "LSP";
    const string BL_SPriceFieldCode = "BLSP";
    const string S_SPriceFieldCode = "SSP";
    const string S2_SPriceFieldCode = "S2SP";
    const string S3_SPriceFieldCode = "S3SP";
    const string usedSigmaFieldCode = "Up"; 
    const string usedRatioFieldCode = "Your"; 
    const string usedDifFieldCode = "Asno"; 
    const string NrCanceledFieldCode = "NrCan"; 
    const string NrReplacedFieldCode = "NrRep"; 
    const string NrExecutedFieldCode = "NrExe"; 
    const string NrRejectedFieldCode = "NrRej"; 
    const string NrOverrunFieldCode = "NrOve"; 
    const string SymbolIndexFieldCode = "SmblIndx"; 
    const string ExecIDFieldCode = "ExecID";
    const string LastQtyFieldCode = "LastQty";
    const string LastPriceFieldCode = "LastPrice";
    const string OverReplacedFieldCode = "OverRepl"; 
    const string FinancialLimFieldCode = "FLim";   
    const string InputPriceFieldCode = "inPrice";
    const string ListQuantCoefFieldCode = "QCoef";
    const string ListPriceCoefFieldCode = "PCoef";
    const string PriorityFieldCode = "Prty";
    const string SubPriorityFieldCode = "SubPrty";
    /// <summary>
    /// SendingTime uses key 52. Hops use key 628 followed directly by 629, and the parser rejects
    /// any other order.
    /// </summary>
    const string SendingTimeFieldCode= "52";
    const string HopCompIDFieldCode = "628";
    const string HopSendingTimeFieldCode = "629";
    const string BestOfferFieldCode = "bOffer";
    const string ErrorDescriptionTimeFieldCode = "descTime";
    const string parentExecIDFieldCode = "5503";
    const string NLotFieldCode = "NLot";
    const string PercentSentFieldCode = "PS";
    const string ConfAccumQtyNManualOrderLVolFieldCode = "CAQNMLV";
    /// <summary>
    /// These three history keys may repeat. Each occurrence appends one entry to its list, so the
    /// lists are rebuilt in the order the tokens arrive.
    /// </summary>
    const string pastStatusTimesFieldCode = "paT";
    const string pastErrorDescriptionsFieldCode = "paD";
    const string pastStatusFieldCode = "paS";
    const string traderIDFieldCode = "50";
    const string EnteringFirmNameFieldCode = "EFN";

    /// <summary>
    /// Report filled by parsing or supplied by the caller. It starts as a fresh VirtualExecReport,
    /// so a message built with the default constructor serializes an empty report.
    /// </summary>
    VirtualExecReport virtualExecReport = new VirtualExecReport();

    /// <summary>
    /// Sets msgType to EF12. The other two constructors chain here first, and the EFMsg
    /// constructor's type check relies on that value already being set.
    /// </summary>
    public EFVirtualExecReportMsg()  {
      msgType = msgTypeCode;
    }

    /// <summary>
    /// Wraps a report the caller has already built, ready to be serialized through ToString or
    /// Convert.
    /// </summary>
    public EFVirtualExecReportMsg(VirtualExecReport report) : this() {
      this.virtualExecReport = report;
    }

    /// <summary>
    /// Reinterprets a generic EFMsg as this type by parsing its body. Preconditions:
    /// message.msgType must equal EF12, and bodyContents must alternate key and value tokens,
    /// except for the hop and coefficient groups, which each take four tokens.
    /// </summary>
    public EFVirtualExecReportMsg( EFMsg message ) : this() {

      // this.msgType was set to EF12 by this(), so this compares the incoming type against EF12
      // before any token is read.
      if( this.msgType != message.msgType )
      {
        throw new InvalidEFMsgException( "This EFMsg cannot be downcast to an EFVirtualExecReportMsg because its type does not match the expected.", message.ToString() );
      }

      // The sender identity and the raw token list come from the source message. bodyContents is
      // only assigned here; it keeps the incoming tokens even after the report has been filled
      // from them.
      this.OnBehalfOf = message.OnBehalfOf;
      this.bodyContents = message.bodyContents;

      try
      {
        // When a case starts, i points at a key. Each case moves i to its value with ++i, and the
        // loop's own i++ then lands on the next key. Example: for tokens 55, ABC, 38, 100 the key
        // 55 is read at i=0 and ABC at i=1, then 38 is read at i=2 and 100 at i=3.
        for( int i = 0 ; i < bodyContents.Count ; i++ )
        {
          try
          {
            // A key that matches none of the cases goes to the default branch instead of failing
            // here.
            switch( bodyContents[ i ] )
            {
              case virtualOrderIDFieldCode :
                // The wildcard "*" sets AllOrderIDs and leaves VirtualOrderID at whatever the
                // report already held. Any other text must parse as a long.
                if(bodyContents[ ++i ].Equals("*"))
                  virtualExecReport.AllOrderIDs = true;
                else
                  virtualExecReport.VirtualOrderID = long.Parse( bodyContents[ i ] );
                break;
              case RobotIDFieldCode :
                // The robot id is stored exactly as received. Convert, however, leaves it out when
                // it is blank after trimming.
                virtualExecReport.RobotID = bodyContents[ ++i ];
                break;
              case orderIDFieldCode :
                // String identifiers are taken verbatim from the token, including any surrounding
                // spaces.
                virtualExecReport.OrderID = bodyContents[ ++i ];
                break;
              case clOrdIDFieldCode :
                virtualExecReport.ClOrdID = bodyContents[ ++i ];
                break;
              case origClOrdIDFieldCode :
                virtualExecReport.OrigClOrdID = bodyContents[ ++i ];
                break;
              case ShortLegFieldCode :
                // bool.Parse accepts True or False in any letter case, which matches what
                // bool.ToString writes in Convert. Any other text throws FormatException, which
                // ends the whole parse.
                virtualExecReport.ShortLeg = bool.Parse( bodyContents[ ++i ] );
                break;
              case IsFakeFieldCode :
                virtualExecReport.IsFake = bool.Parse( bodyContents[ ++i ] );
                break;
              case outOfLimPriceFieldCode :
                virtualExecReport.OutOfLimPrice = bool.Parse( bodyContents[ ++i ] );
                break;
              case outOfLimPriceLTMPVFieldCode :
                virtualExecReport.OutOfLimPriceLTMPV = bool.Parse( bodyContents[ ++i ] );
                break;
              case BestOfferFieldCode :
                // Floating values are read with the invariant culture, so "." is the decimal point
                // on every machine. This matches the invariant ToString calls in Convert.
                virtualExecReport.BestOffer = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case traderIDFieldCode :
                // The trader id is trimmed on read, so padding around the value is dropped.
                virtualExecReport.TraderID = bodyContents[ ++i ].Trim();
                break;
              case EnteringFirmNameFieldCode :
                virtualExecReport.EnteringFirmName = bodyContents[ ++i ];
                break;
              case OverReplacedFieldCode :
                virtualExecReport.OverReplaced = bool.Parse( bodyContents[ ++i ] );
                break;
              case ShortVolFieldCode :
                virtualExecReport.ShortVol = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case ShortPriceFieldCode :
                virtualExecReport.ShortPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case StopRevertOrderClassSMFieldCode:
                virtualExecReport.StopRevertOrderClassSM = bool.Parse( bodyContents[ ++i ] );
                break;
              case WPriceCodeFieldCode :
                // Enum fields travel as their numeric short value and are cast back without a
                // range check. A number with no named member still becomes a value of the enum
                // type.
                virtualExecReport.WPriceCode = ( WPriceCodes )short.Parse( bodyContents[ ++i ] );
                break;
              case SPriceFieldCode :
                virtualExecReport.SPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case L_SPriceFieldCode :
                virtualExecReport.L_SPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case S_SPriceFieldCode :
                virtualExecReport.S_SPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case S2_SPriceFieldCode :
                virtualExecReport.S2_SPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case S3_SPriceFieldCode :
                virtualExecReport.S3_SPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case BL_SPriceFieldCode :
                virtualExecReport.BL_SPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case WPriceFieldCode :
                virtualExecReport.WPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case L_WPriceFieldCode :
                virtualExecReport.L_WPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case S_WPriceFieldCode :
                virtualExecReport.S_WPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case S2_WPriceFieldCode :
                virtualExecReport.S2_WPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case S3_WPriceFieldCode :
                virtualExecReport.S3_WPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case BL_WPriceFieldCode :
                virtualExecReport.BL_WPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case orderQtyFieldCode :
                // Integral fields use Parse with no culture argument, so they follow the current
                // culture's number rules. Convert writes them with plain ToString.
                virtualExecReport.OrderQty = long.Parse( bodyContents[ ++i ] );
                break;
              case NrCanceledFieldCode:
                virtualExecReport.NrCanceled = long.Parse( bodyContents[ ++i ] );
                break;
              case NrExecutedFieldCode:
                virtualExecReport.NrExecuted = long.Parse( bodyContents[ ++i ] );
                break;
              case NrReplacedFieldCode:
                virtualExecReport.NrReplaced = long.Parse( bodyContents[ ++i ] );
                break;
              case NrRejectedFieldCode:
                virtualExecReport.NrRejected = long.Parse( bodyContents[ ++i ] );
                break;
              case NrOverrunFieldCode:
                virtualExecReport.NrOverrun = long.Parse( bodyContents[ ++i ] );
                break;
              // Convert writes this only when the index is zero or more, so a negative index on
              // the report means no index.
              case SymbolIndexFieldCode:
                virtualExecReport.SymbolIndex = int.Parse( bodyContents[ ++i ] );
                break;
              // Reading assigns each ExecID occurrence to ExecID, while Convert writes one pair
              // per entry of the ExecIDs list. The same split applies to ParentExecID and
              // ParentExecIDs, LastQty and LastQtys, and LastPrice and LastPrices.
              case ExecIDFieldCode:
                virtualExecReport.ExecID = bodyContents[ ++i ];
                break;
              case parentExecIDFieldCode:
                virtualExecReport.ParentExecID = bodyContents[ ++i ];
                break;
              case LastQtyFieldCode :
                virtualExecReport.LastQty = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case NLotFieldCode :
                virtualExecReport.NLot = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case ConfAccumQtyNManualOrderLVolFieldCode :
                virtualExecReport.ConfAccumQtyNManualOrderLVol = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case PercentSentFieldCode :
                virtualExecReport.PercentSent = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case LastPriceFieldCode :
                virtualExecReport.LastPrice = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case symbolFieldCode :
                virtualExecReport.Symbol = bodyContents[ ++i ];
                break;
              case orderSideFieldCode :
                virtualExecReport.OrderSide = ( OrderSide )short.Parse( bodyContents[ ++i ] );
                break;
              case symbolStatusFieldCode :
                virtualExecReport.StockStatus = ( SISecurityStatus )short.Parse( bodyContents[ ++i ] );
                break;
              case symbolPhaseFieldCode :
                virtualExecReport.Stockphase = ( TradingPhase )short.Parse( bodyContents[ ++i ] );
                break;
              case groupStatusFieldCode :
                virtualExecReport.GroupStatus = ( QuotationGroupStatusTypes )short.Parse( bodyContents[ ++i ] );
                break;
              case sentAveragePriceFieldCode :
                virtualExecReport.SentAveragePrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case sentAccumQtyFieldCode:
                virtualExecReport.SentAccumQty = int.Parse( bodyContents[ ++i ] );
                break;
              case confAveragePriceFieldCode :
                virtualExecReport.ConfAveragePrice = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case LconfAccumQtyFieldCode:
                virtualExecReport.LConfAccumQty = int.Parse( bodyContents[ ++i ] );
                break;
              case confAccumQtyFieldCode :
                virtualExecReport.ConfAccumQty = int.Parse( bodyContents[ ++i ] );
                break;
              case marketIgnoredQtyFieldCode :
                virtualExecReport.MarketIgnoredQty = int.Parse( bodyContents[ ++i ] );
                break;
              case marketAccumQtyFieldCode :
                virtualExecReport.MarketAccumQty = int.Parse( bodyContents[ ++i ] );
                break;
              case lMarketAccumQtyFieldCode :
                virtualExecReport.LMarketAccumQty = int.Parse( bodyContents[ ++i ] );
                break;
              case VwapVariableFieldCode :
                virtualExecReport.VwapVariable = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case vwapDayFieldCode :
                virtualExecReport.VWAPDay = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case vwapPeriodFieldCode :
                virtualExecReport.VWAPPeriod = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case virtualOrderSpeedFieldCode :
                virtualExecReport.VirtualOrderSpeed = int.Parse( bodyContents[ ++i ] );
                break;
              case PriorityFieldCode :
                virtualExecReport.Priority = int.Parse( bodyContents[ ++i ] );
                break;
              case SubPriorityFieldCode :
                virtualExecReport.SubPriority = int.Parse( bodyContents[ ++i ] );
                break;
              case virtualOrderStatusFieldCode :
                virtualExecReport.Status = ( VirtualOrderStatus )short.Parse( bodyContents[ ++i ] );
                break;
              case virtualOrderStatus2FieldCode :
                virtualExecReport.Status2 = ( VirtualOrderStatus )short.Parse( bodyContents[ ++i ] );
                break;
              case errorDescriptionFieldCode :
                virtualExecReport.ErrorDescription = bodyContents[ ++i ];
                break;
              case errorCodeFieldCode :
                virtualExecReport.ErrorCode = ( ErrorCodes )short.Parse( bodyContents[ ++i ] );
                break;
              case ErrorDescriptionTimeFieldCode :
                // AssumeUniversal treats the text as UTC, and DateTime.Parse then returns the
                // value converted to local time. Convert calls ToUniversalTime before writing, so
                // the instant round-trips.
                virtualExecReport.ErrorDescriptionTime = System.DateTime.Parse ( bodyContents[ ++i ], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
                break;
              case virtualOrderCoefficientFieldCode :
                virtualExecReport.StrategyCoefficient = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case marketDeltaFieldCode :
                virtualExecReport.MarketDelta = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case marketVegaFieldCode :
                virtualExecReport.MarketVega = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case marketDifFieldCode :
                virtualExecReport.MarketDif = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case marketRatioFieldCode :
                virtualExecReport.MarketRatio = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case marketSigmaFieldCode :
                virtualExecReport.MarketSigma = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case execDeltaFieldCode :
                virtualExecReport.ExecDelta = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case execVegaFieldCode :
                virtualExecReport.ExecVega = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case execDifFieldCode :
                virtualExecReport.ExecDif = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case execDif2FieldCode :
                virtualExecReport.ExecDif2 = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case execDif3FieldCode :
                virtualExecReport.ExecDif3 = double.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case execRatioFieldCode :
                virtualExecReport.ExecRatio = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case execSigmaFieldCode :
                virtualExecReport.ExecSigma = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case usedSigmaFieldCode :
                virtualExecReport.UsedSigma = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case usedRatioFieldCode :
                virtualExecReport.UsedRatio = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case usedDifFieldCode :
                virtualExecReport.UsedDif = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case FinancialLimFieldCode :
                virtualExecReport.FinancialLim = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case InputPriceFieldCode :
                virtualExecReport.InputPrice = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                break;
              case SendingTimeFieldCode:
                // Convert writes SendingTime in UTC as MM/dd/yyyy HH:mm:ss.fff, and this parse
                // reads it back with the same UTC assumption.
                virtualExecReport.SendingTime = System.DateTime.Parse ( bodyContents[ ++i ], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.NoCurrentDateDefault);
                break;
              case pastErrorDescriptionsFieldCode:
                // Each occurrence appends to its list instead of overwriting, so repeated keys
                // keep their arrival order.
                virtualExecReport.PastErrorDescriptions.Add( bodyContents[ ++i ] );
                break;
              case pastStatusFieldCode:
                virtualExecReport.PastStatus.Add(( VirtualOrderStatus )short.Parse( bodyContents[ ++i ] ));
                break;
              case pastStatusTimesFieldCode :
                // Past status times are written as time of day only. NoCurrentDateDefault makes
                // the parse place such a time on year 1, January 1, instead of today's date.
                virtualExecReport.PastStatusTimes.Add(System.DateTime.Parse ( bodyContents[ ++i ], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.NoCurrentDateDefault));
                break;
              // A hop takes four tokens: 628, the comp id, 629 and the time. Example: with the 628
              // key at i=k, hopCompID comes from k+1, the key at k+2 must be 629, the time comes
              // from k+3, and the loop resumes at k+4.
              case HopCompIDFieldCode:
                string hopCompID = bodyContents[ ++i ];
                string nextKey = bodyContents[ ++i ];
                // Any other key in this slot is rejected, rather than treated as the start of the
                // next field.
                if (nextKey != HopSendingTimeFieldCode)
                  throw new InvalidEFMsgException("HopSendingTime (629) was expected after HopCompID (628) field. Found: " + nextKey);
                DateTime hopSendingTime = System.DateTime.Parse ( bodyContents[ ++i ], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.NoCurrentDateDefault);
                IxnoZa.Structures.Hop hop = new IxnoZa.Structures.Hop(hopCompID, hopSendingTime);
                // Hops accumulate in arrival order, which is the order Convert writes them.
                virtualExecReport.Hops.Add( hop );
                break;
              // A 629 key reached here has no 628 before it, because the 628 case consumes its own
              // 629.
              case HopSendingTimeFieldCode:
                throw new InvalidEFMsgException("HopSendingTime (629) was not preceded by corresponding HopCompID (628).");
              // A coefficient group takes four tokens: QCoef, quantity, PCoef, coefficient.
              // Example: for QCoef 3 PCoef 0.5 with QCoef at i=k, Quant=3 comes from k+1, k+2 is
              // skipped, Coef=0.5 comes from k+3, and the loop resumes at k+4.
              case ListQuantCoefFieldCode:
                IxnoZa.Structures.ExecCoef coef = new IxnoZa.Structures.ExecCoef();
                coef.Quant = int.Parse( bodyContents[ ++i ] );
                // Steps over the token after the quantity without checking it. Convert always puts
                // the PCoef key there.
                i += 1;
                coef.Coef = float.Parse( bodyContents[ ++i ],System.Globalization.CultureInfo.InvariantCulture);
                virtualExecReport.ListExecCoef.Add(coef);
                break;
              default :
                // OnUnknownField receives i by reference, so any change it makes to the position
                // carries into the loop before the loop's i++ runs.
                this.OnUnknownField( ref i );
                break;
            }
          }
          catch(Exception e)
          {
            // Wraps any failure with the 1-based position i+1 of the current token and that
            // token's text. By this point i may already point at the value that failed rather than
            // at its key.
            throw new ApplicationException( "Error processing VE field #" + (i+1) + ": " + bodyContents[i], e);
          }

        }
      }
      catch( System.ArgumentOutOfRangeException )
      {
        // Every outer handler ends in InvalidEFMsgException carrying the original message text, so
        // callers of this constructor only need to catch that one type.
        throw new InvalidEFMsgException( "This EFMsg cannot be downcast to an EFVirtualExecReportMsg because one or more of its fields values are missing.", message.ToString() );
      }
      catch( System.FormatException )
      {
        throw new InvalidEFMsgException( "This EFMsg cannot be downcast to an EFVirtualExecReportMsg because it has one or more invalid fields.", message.ToString() );
      }
      catch( InvalidEFMsgException )
      {
        throw new InvalidEFMsgException( "This EFMsg cannot be downcast to an EFVirtualExecReportMsg because it has one or more invalid fields.", message.ToString() );
      }
      catch( Exception theException )
      {
        // This handler also keeps the caught exception's full text, which includes the field
        // position added by the inner wrapper.
        throw new InvalidEFMsgException( "This EFMsg cannot be downcast to an EFVirtualExecReportMsg.", theException.ToString() + " " + message.ToString() );
      }

    }

    /// <summary>
    /// Gets the Virtual ExecReport.
    /// </summary>
    public VirtualExecReport VirtualExecReport
    {
      // Returns the report held in the field. ToString serializes whatever that report contains at
      // the moment of the call.
      get {return virtualExecReport;}
    }

    /// <summary>
    /// Builds the wire text for a report: the header first, then body pairs in a fixed order. Most
    /// fields are skipped when they hold their unset marker, such as NaN, null, zero, false,
    /// MinValue or an empty string. Some fields are written only once EFMsgs.Version.Number reaches
    /// the version that introduced them.
    /// </summary>
    public static string Convert( VirtualExecReport virtualExecReport )
    {
      // 1000 is only the initial capacity; the builder grows if a report needs more room.
      StringBuilder builder = new StringBuilder( 1000 );

      // The header must be appended before any body field.
      EFMsg.AppendHeader( builder, msgTypeCode );

      // Always written. "*" stands for AllOrderIDs and is matched by the "*" check in the
      // constructor.
      if( virtualExecReport.AllOrderIDs )
        EFMsg.AppendBodyField( builder, virtualOrderIDFieldCode, "*" );
      else
        EFMsg.AppendBodyField( builder, virtualOrderIDFieldCode, virtualExecReport.VirtualOrderID.ToString() );
    
      // ShortVol and ShortPrice are written only together with ShortLeg, and only when ShortLeg is
      // true. When it is false, none of the three pairs appear.
      if( virtualExecReport.ShortLeg )
      {
        EFMsg.AppendBodyField( builder, ShortLegFieldCode, virtualExecReport.ShortLeg.ToString() );
        EFMsg.AppendBodyField( builder, ShortVolFieldCode, virtualExecReport.ShortVol.ToString(System.Globalization.CultureInfo.InvariantCulture) );
        EFMsg.AppendBodyField( builder, ShortPriceFieldCode, virtualExecReport.ShortPrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      }

      // Gated on version 108; below that version a fake report is sent without this flag.
      if( virtualExecReport.IsFake && EFMsgs.Version.Number >= 108 )
        EFMsg.AppendBodyField( builder, IsFakeFieldCode, virtualExecReport.IsFake.ToString());

      // WPriceCodes.none means no code, so nothing is sent for it.
      if( virtualExecReport.WPriceCode != IxnoZa.Structures.WPriceCodes.none)
        EFMsg.AppendBodyField( builder, WPriceCodeFieldCode, ((short)virtualExecReport.WPriceCode).ToString() );
      // Float prices use NaN to mean unset. Any other value, including 0, is written.
      if( !float.IsNaN( virtualExecReport.WPrice ) )
        EFMsg.AppendBodyField( builder, WPriceFieldCode, virtualExecReport.WPrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      if( !float.IsNaN( virtualExecReport.L_WPrice ) )
        EFMsg.AppendBodyField( builder, L_WPriceFieldCode, virtualExecReport.L_WPrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      // The S, S2 and S3 variants of both price families need version 105. The plain, L and BL
      // variants are written at any version.
      if (EFMsgs.Version.Number >= 105)
      {
        if (!float.IsNaN(virtualExecReport.S_WPrice))
          EFMsg.AppendBodyField(builder, S_WPriceFieldCode, virtualExecReport.S_WPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
        if (!float.IsNaN(virtualExecReport.S2_WPrice))
          EFMsg.AppendBodyField(builder, S2_WPriceFieldCode, virtualExecReport.S2_WPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
        if (!float.IsNaN(virtualExecReport.S3_WPrice))
          EFMsg.AppendBodyField(builder, S3_WPriceFieldCode, virtualExecReport.S3_WPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
        if (!float.IsNaN(virtualExecReport.S_SPrice))
          EFMsg.AppendBodyField(builder, S_SPriceFieldCode, virtualExecReport.S_SPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
        if (!float.IsNaN(virtualExecReport.S2_SPrice))
          EFMsg.AppendBodyField(builder, S2_SPriceFieldCode, virtualExecReport.S2_SPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
        if (!float.IsNaN(virtualExecReport.S3_SPrice))
          EFMsg.AppendBodyField(builder, S3_SPriceFieldCode, virtualExecReport.S3_SPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
      }
      if( !float.IsNaN( virtualExecReport.BL_WPrice ) )
        EFMsg.AppendBodyField( builder, BL_WPriceFieldCode, virtualExecReport.BL_WPrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      
      if( !float.IsNaN( virtualExecReport.SPrice ) )
        EFMsg.AppendBodyField( builder, SPriceFieldCode, virtualExecReport.SPrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      if( !float.IsNaN( virtualExecReport.L_SPrice ) )
        EFMsg.AppendBodyField( builder, L_SPriceFieldCode, virtualExecReport.L_SPrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      if( !float.IsNaN( virtualExecReport.BL_SPrice ) )
        EFMsg.AppendBodyField( builder, BL_SPriceFieldCode, virtualExecReport.BL_SPrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );

      // Flags like these are written only when true; a false value is expressed by leaving the
      // pair out.
      if( virtualExecReport.OutOfLimPrice ) 
        EFMsg.AppendBodyField( builder, outOfLimPriceFieldCode, virtualExecReport.OutOfLimPrice.ToString(System.Globalization.CultureInfo.InvariantCulture));
      if( virtualExecReport.OutOfLimPriceLTMPV ) 
        EFMsg.AppendBodyField( builder, outOfLimPriceLTMPVFieldCode, virtualExecReport.OutOfLimPriceLTMPV.ToString(System.Globalization.CultureInfo.InvariantCulture));
        
      // Reference strings are omitted only when null; an empty string is still written.
      if( virtualExecReport.OrderID != null )
        EFMsg.AppendBodyField( builder, orderIDFieldCode, virtualExecReport.OrderID );
      if( virtualExecReport.ClOrdID != null )
        EFMsg.AppendBodyField( builder, clOrdIDFieldCode, virtualExecReport.ClOrdID );
      if( virtualExecReport.OrigClOrdID != null )
        EFMsg.AppendBodyField( builder, origClOrdIDFieldCode, virtualExecReport.OrigClOrdID );
      
      if( virtualExecReport.OverReplaced ) 
        EFMsg.AppendBodyField( builder, OverReplacedFieldCode, virtualExecReport.OverReplaced.ToString() );

      // Needs version 98 and a true value; otherwise the pair is not sent.
      if( virtualExecReport.StopRevertOrderClassSM && EFMsgs.Version.Number >= 98 )
        EFMsg.AppendBodyField( builder, StopRevertOrderClassSMFieldCode, virtualExecReport.StopRevertOrderClassSM.ToString() );

      // OrderQty is always written, even when it is zero.
      EFMsg.AppendBodyField( builder, orderQtyFieldCode, virtualExecReport.OrderQty.ToString() );
      // The five counters are written only when they are positive.
      if( virtualExecReport.NrCanceled > 0 )
        EFMsg.AppendBodyField( builder, NrCanceledFieldCode, virtualExecReport.NrCanceled.ToString() );
      if( virtualExecReport.NrReplaced > 0 )
        EFMsg.AppendBodyField( builder, NrReplacedFieldCode, virtualExecReport.NrReplaced.ToString() );
      if( virtualExecReport.NrRejected > 0 )
        EFMsg.AppendBodyField( builder, NrRejectedFieldCode, virtualExecReport.NrRejected.ToString() );
      if( virtualExecReport.NrExecuted > 0 )
        EFMsg.AppendBodyField( builder, NrExecutedFieldCode, virtualExecReport.NrExecuted.ToString() );
      if( virtualExecReport.NrOverrun > 0 )
        EFMsg.AppendBodyField( builder, NrOverrunFieldCode, virtualExecReport.NrOverrun.ToString() );

      // Sent for zero and above; a negative value is the unset marker.
      if( virtualExecReport.SymbolIndex >= 0 )
        EFMsg.AppendBodyField( builder, SymbolIndexFieldCode, virtualExecReport.SymbolIndex.ToString() );

      // The Count check runs before the lock. Inside the lock, the list's monitor is held for the
      // whole loop and Count is re-read on each pass; this only holds off other code that locks
      // the same list object.
      if (virtualExecReport.ExecIDs.Count > 0)
        lock( virtualExecReport.ExecIDs )
          for( int index = 0; index < virtualExecReport.ExecIDs.Count; ++index )
            EFMsg.AppendBodyField( builder, ExecIDFieldCode, virtualExecReport.ExecIDs[index] );

      if( virtualExecReport.ParentExecIDs.Count > 0 )
        lock( virtualExecReport.ParentExecIDs )
          for( int index = 0; index < virtualExecReport.ParentExecIDs.Count; ++index )
            EFMsg.AppendBodyField( builder, parentExecIDFieldCode, virtualExecReport.ParentExecIDs[index] );

      // Needs a non-empty value and version 96. The reader trims the value when it arrives.
      if(!String.IsNullOrEmpty(virtualExecReport.TraderID))
        if (EFMsgs.Version.Number >= 96)
          EFMsg.AppendBodyField(builder, traderIDFieldCode, virtualExecReport.TraderID);
      // Needs a non-empty value and version 110.
      if (!String.IsNullOrEmpty(virtualExecReport.EnteringFirmName))
        if (EFMsgs.Version.Number >= 110)
          EFMsg.AppendBodyField( builder, EnteringFirmNameFieldCode, virtualExecReport.EnteringFirmName);


      // BestOffer is sent only when positive; zero or a negative value is treated as absent.
      if( virtualExecReport.BestOffer > 0 )
        EFMsg.AppendBodyField( builder, BestOfferFieldCode, virtualExecReport.BestOffer.ToString(System.Globalization.CultureInfo.InvariantCulture) );

      
        
      // The LastPrices block sits inside the LastQtys check, so prices are never written when the
      // quantity list is empty.
      if( virtualExecReport.LastQtys.Count > 0)
      { 
        lock(virtualExecReport.LastQtys)
          for( int index =0; index <virtualExecReport.LastQtys.Count; ++index )
            EFMsg.AppendBodyField( builder, LastQtyFieldCode, virtualExecReport.LastQtys[index].ToString( System.Globalization.CultureInfo.InvariantCulture ) );
        if( virtualExecReport.LastPrices.Count > 0)
        { 
          lock(virtualExecReport.LastPrices)
            for( int index =0; index <virtualExecReport.LastPrices.Count; ++index )
              EFMsg.AppendBodyField( builder, LastPriceFieldCode, virtualExecReport.LastPrices[index].ToString( System.Globalization.CultureInfo.InvariantCulture ) );
        }
      }
      // Symbol, stock status and group status are written for every report. The two statuses are
      // sent as their short enum values.
      EFMsg.AppendBodyField( builder, symbolFieldCode, virtualExecReport.Symbol );
      EFMsg.AppendBodyField( builder, symbolStatusFieldCode, ((short)virtualExecReport.StockStatus).ToString() );
      EFMsg.AppendBodyField( builder, groupStatusFieldCode, ((short)virtualExecReport.GroupStatus).ToString() );

      // SentAveragePrice is always written. SentAccumQty and ConfAccumQty are skipped only at
      // exactly zero, so negative amounts still go out. PercentSent, NLot, the manual-order
      // volume, LConfAccumQty and the ignored and L market quantities need a positive value.
      EFMsg.AppendBodyField( builder, sentAveragePriceFieldCode, virtualExecReport.SentAveragePrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      if( virtualExecReport.SentAccumQty != 0 )
        EFMsg.AppendBodyField( builder, sentAccumQtyFieldCode, virtualExecReport.SentAccumQty.ToString() );
      if( virtualExecReport.ConfAveragePrice != 0 )
        EFMsg.AppendBodyField( builder, confAveragePriceFieldCode, virtualExecReport.ConfAveragePrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      if( virtualExecReport.PercentSent > 0 ) 
        EFMsg.AppendBodyField( builder, PercentSentFieldCode, virtualExecReport.PercentSent.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      if( virtualExecReport.NLot > 0 ) 
        EFMsg.AppendBodyField( builder, NLotFieldCode, virtualExecReport.NLot.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      if( virtualExecReport.ConfAccumQtyNManualOrderLVol > 0 ) 
        EFMsg.AppendBodyField( builder, ConfAccumQtyNManualOrderLVolFieldCode, virtualExecReport.ConfAccumQtyNManualOrderLVol.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      if( virtualExecReport.ConfAccumQty != 0)
        EFMsg.AppendBodyField( builder, confAccumQtyFieldCode, virtualExecReport.ConfAccumQty.ToString() );
      if( virtualExecReport.LConfAccumQty > 0)
        EFMsg.AppendBodyField( builder, LconfAccumQtyFieldCode, virtualExecReport.LConfAccumQty.ToString() );
      // MarketAccumQty is always written, even when it is zero.
      EFMsg.AppendBodyField( builder, marketAccumQtyFieldCode, virtualExecReport.MarketAccumQty.ToString() );
      if( virtualExecReport.MarketIgnoredQty > 0)
        EFMsg.AppendBodyField( builder, marketIgnoredQtyFieldCode, virtualExecReport.MarketIgnoredQty.ToString() );

      if( virtualExecReport.LMarketAccumQty > 0)
        EFMsg.AppendBodyField( builder, lMarketAccumQtyFieldCode, virtualExecReport.LMarketAccumQty.ToString() );

      // VWAPDay and VWAPPeriod are always written. VwapVariable needs version 66 and a positive
      // value.
      EFMsg.AppendBodyField( builder, vwapDayFieldCode, virtualExecReport.VWAPDay.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      if( (EFMsgs.Version.Number >= 66) && (virtualExecReport.VwapVariable > 0) )
        EFMsg.AppendBodyField( builder, VwapVariableFieldCode, virtualExecReport.VwapVariable.ToString(System.Globalization.CultureInfo.InvariantCulture) );          
      EFMsg.AppendBodyField( builder, vwapPeriodFieldCode, virtualExecReport.VWAPPeriod.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      // The speed is always written, even when it is zero.
      EFMsg.AppendBodyField( builder, virtualOrderSpeedFieldCode, virtualExecReport.VirtualOrderSpeed.ToString() );
      // Priority is sent when above 0, but SubPriority only when above 1, so a sub-priority of 1
      // or less is never sent.
      if( virtualExecReport.Priority > 0 )
        EFMsg.AppendBodyField( builder, PriorityFieldCode, virtualExecReport.Priority.ToString() );
      if( virtualExecReport.SubPriority > 1 )
        EFMsg.AppendBodyField( builder, SubPriorityFieldCode, virtualExecReport.SubPriority.ToString() );
      // The main status is always written. Status2 is left out while it is OK.
      EFMsg.AppendBodyField( builder, virtualOrderStatusFieldCode, ((short)virtualExecReport.Status).ToString() );
      if( virtualExecReport.Status2 != VirtualOrderStatus.OK)
        EFMsg.AppendBodyField( builder, virtualOrderStatus2FieldCode, ((short)virtualExecReport.Status2).ToString() );

      // OrderSide is nullable. Null writes nothing; otherwise its short value is sent.
      if(virtualExecReport.OrderSide != null)
        EFMsg.AppendBodyField( builder, orderSideFieldCode, ((short)virtualExecReport.OrderSide).ToString() );

      // The coefficient is nullable. A present value is cast to double and formatted with the
      // invariant culture.
      if( virtualExecReport.StrategyCoefficient != null )
        EFMsg.AppendBodyField( builder, virtualOrderCoefficientFieldCode, ((double)virtualExecReport.StrategyCoefficient).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.ErrorDescription != null )
        EFMsg.AppendBodyField( builder, errorDescriptionFieldCode, virtualExecReport.ErrorDescription );

      // The error code needs version 91 and is left out when it is NoError.
      if( virtualExecReport.ErrorCode != ErrorCodes.NoError && EFMsgs.Version.Number >= 91 )
        EFMsg.AppendBodyField( builder, errorCodeFieldCode, (double)virtualExecReport.ErrorCode );

      // MinValue marks an unset error time. The value is written in UTC with the invariant
      // culture's default date and time pattern, which DateTime.Parse in the constructor reads
      // back.
      if( virtualExecReport.ErrorDescriptionTime != DateTime.MinValue)
        EFMsg.AppendBodyField( builder, ErrorDescriptionTimeFieldCode, virtualExecReport.ErrorDescriptionTime.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture));

      // The market and exec figures from here on are nullable. Null skips the pair; any value is
      // cast to its underlying type and written with the invariant culture.
      if( virtualExecReport.MarketDelta != null )
        EFMsg.AppendBodyField( builder, marketDeltaFieldCode, ((float)virtualExecReport.MarketDelta).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.MarketVega != null )
        EFMsg.AppendBodyField( builder, marketVegaFieldCode, ((float)virtualExecReport.MarketVega).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.MarketDif != null )
        EFMsg.AppendBodyField( builder, marketDifFieldCode, ((double)virtualExecReport.MarketDif).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.MarketRatio != null )
        EFMsg.AppendBodyField( builder, marketRatioFieldCode, ((float)virtualExecReport.MarketRatio).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.MarketSigma != null )
        EFMsg.AppendBodyField( builder, marketSigmaFieldCode, ((float)virtualExecReport.MarketSigma).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.ExecDelta != null )
        EFMsg.AppendBodyField( builder, execDeltaFieldCode, ((float)virtualExecReport.ExecDelta).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.ExecVega != null )
        EFMsg.AppendBodyField( builder, execVegaFieldCode, ((float)virtualExecReport.ExecVega ).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.ExecDif != null )
        EFMsg.AppendBodyField( builder, execDifFieldCode, ((double)virtualExecReport.ExecDif).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.ExecDif2 != null )
        EFMsg.AppendBodyField( builder, execDif2FieldCode, ((double)virtualExecReport.ExecDif2).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.ExecDif3 != null )
        EFMsg.AppendBodyField( builder, execDif3FieldCode, ((double)virtualExecReport.ExecDif3).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.ExecRatio != null )
        EFMsg.AppendBodyField( builder, execRatioFieldCode, ((float)virtualExecReport.ExecRatio).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.ExecSigma != null )
        EFMsg.AppendBodyField( builder, execSigmaFieldCode, ((float)virtualExecReport.ExecSigma).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.UsedSigma != null )
        EFMsg.AppendBodyField( builder, usedSigmaFieldCode, ((float)virtualExecReport.UsedSigma).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.UsedRatio != null )
        EFMsg.AppendBodyField( builder, usedRatioFieldCode, ((float)virtualExecReport.UsedRatio).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      if( virtualExecReport.UsedDif != null )
        EFMsg.AppendBodyField( builder, usedDifFieldCode, ((float)virtualExecReport.UsedDif).ToString(System.Globalization.CultureInfo.InvariantCulture) );

      // FinancialLim uses exactly 0 as its unset marker, unlike the NaN marker used for prices.
      if( virtualExecReport.FinancialLim != 0F )
        EFMsg.AppendBodyField( builder, FinancialLimFieldCode, virtualExecReport.FinancialLim.ToString(System.Globalization.CultureInfo.InvariantCulture));

      // InputPrice follows the price convention: NaN means unset, and any other value is written.
      if( !float.IsNaN( virtualExecReport.InputPrice ) )
        EFMsg.AppendBodyField( builder, InputPriceFieldCode, virtualExecReport.InputPrice.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      
      // The three history lists need version 73. Each entry becomes its own pair, and the lists
      // are written one after another, not interleaved.
      if( EFMsgs.Version.Number >= 73 )
      {
        for( int index = 0; index < virtualExecReport.PastErrorDescriptions.Count; ++index ) 
          EFMsg.AppendBodyField( builder, pastErrorDescriptionsFieldCode, virtualExecReport.PastErrorDescriptions[index] );

        for( int index = 0; index < virtualExecReport.PastStatus.Count; ++index ) 
          EFMsg.AppendBodyField( builder, pastStatusFieldCode, ((int)virtualExecReport.PastStatus[index]).ToString(System.Globalization.CultureInfo.InvariantCulture) );

        // Times are sent in UTC as time of day only, so the date part does not reach the reader.
        for( int index = 0; index < virtualExecReport.PastStatusTimes.Count; ++index ) 
          EFMsg.AppendBodyField( builder, pastStatusTimesFieldCode, ((DateTime)virtualExecReport.PastStatusTimes[index]).ToUniversalTime().ToString("HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) );
      }

      // Each entry becomes the four-token group QCoef, quantity, PCoef, coefficient, which the
      // constructor's QCoef case consumes in one step. Example: Quant 3 with Coef 0.5 gives QCoef
      // 3 PCoef 0.5.
      for( int index = 0; index < virtualExecReport.ListExecCoef.Count; ++index )
      {
        EFMsg.AppendBodyField( builder, ListQuantCoefFieldCode, virtualExecReport.ListExecCoef[index].Quant.ToString() );
        EFMsg.AppendBodyField( builder, ListPriceCoefFieldCode, virtualExecReport.ListExecCoef[index].Coef.ToString(System.Globalization.CultureInfo.InvariantCulture) );
      }

      // MinValue means no sending time. Otherwise the full date with milliseconds is written in
      // UTC.
      if(virtualExecReport.SendingTime != DateTime.MinValue)
        EFMsg.AppendBodyField( builder, SendingTimeFieldCode, virtualExecReport.SendingTime.ToUniversalTime().ToString("MM/dd/yyyy HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));
      
      // Each hop is written as the 628/629 pair the parser demands, with its time sent as UTC time
      // of day only.
      for( int index = 0; index < virtualExecReport.Hops.Count; ++index )
      {
        IxnoZa.Structures.Hop hop = ( IxnoZa.Structures.Hop ) virtualExecReport.Hops[ index ];
        EFMsg.AppendBodyField( builder, HopCompIDFieldCode, hop.HopCompID );
        EFMsg.AppendBodyField( builder, HopSendingTimeFieldCode, hop.HopSendingTime.ToUniversalTime().ToString("HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));
      }

      // The robot id needs version 57.
      if(EFMsgs.Version.Number >= 57)
      {
        // only if there is something inside, we send it
        if(virtualExecReport.RobotID != null && virtualExecReport.RobotID.Trim().Length > 0)
          EFMsg.AppendBodyField( builder, RobotIDFieldCode, virtualExecReport.RobotID );
      }

      // Returns the header and body as one string; the message object is not changed.
      return builder.ToString();
    }
    

    /// <summary>
    /// Reports whether a key is one of this message's field codes, and says nothing about its
    /// value. The list includes codes the constructor's switch has no case for, such as PCoef.
    /// </summary>
    public static bool IsValidField( string field )
    {
      switch( field )
      {
        case orderIDFieldCode :
        case clOrdIDFieldCode :
        case origClOrdIDFieldCode :
        case symbolFieldCode :
        case orderQtyFieldCode :
        case symbolStatusFieldCode :
        case groupStatusFieldCode :
        case symbolPhaseFieldCode :
        case orderSideFieldCode :
        case RobotIDFieldCode:
        case virtualOrderIDFieldCode :
        case sentAveragePriceFieldCode :
        case sentAccumQtyFieldCode :
        case confAveragePriceFieldCode :
        case confAccumQtyFieldCode:
        case LconfAccumQtyFieldCode:
        case vwapDayFieldCode :
        case VwapVariableFieldCode:
        case vwapPeriodFieldCode :
        case virtualOrderStatusFieldCode :
        case virtualOrderStatus2FieldCode:
        case errorDescriptionFieldCode:
        case errorCodeFieldCode:
        case virtualOrderSpeedFieldCode:
        case virtualOrderCoefficientFieldCode:
        case marketSigmaFieldCode:
        case marketDeltaFieldCode:
        case marketVegaFieldCode:
        case marketRatioFieldCode:
        case marketDifFieldCode:
        case execSigmaFieldCode:
        case execDeltaFieldCode:
        case execVegaFieldCode:
        case execRatioFieldCode:
        case execDifFieldCode:
        case execDif2FieldCode:
        case execDif3FieldCode:
        case marketAccumQtyFieldCode:
        case marketIgnoredQtyFieldCode:
        case lMarketAccumQtyFieldCode:
        case ShortLegFieldCode:
        case outOfLimPriceFieldCode :
        case outOfLimPriceLTMPVFieldCode :
       case ShortVolFieldCode:
        case ShortPriceFieldCode:
        case StopRevertOrderClassSMFieldCode:
        case WPriceCodeFieldCode:
        case WPriceFieldCode:
        case L_WPriceFieldCode:
        case S_WPriceFieldCode:
        case S2_WPriceFieldCode:
        case S3_WPriceFieldCode:
        case BL_WPriceFieldCode:
        case SPriceFieldCode:
        case L_SPriceFieldCode:
        case BL_SPriceFieldCode:
        case S_SPriceFieldCode:
        case S2_SPriceFieldCode:
        case S3_SPriceFieldCode:
        case usedSigmaFieldCode:
        case usedRatioFieldCode:
        case usedDifFieldCode:
        case NrCanceledFieldCode:
        case NrReplacedFieldCode:
        case NrExecutedFieldCode:
        case NrRejectedFieldCode:
        case NrOverrunFieldCode:
        case SymbolIndexFieldCode:
        case ExecIDFieldCode:
        case LastQtyFieldCode:
        case LastPriceFieldCode:
        case OverReplacedFieldCode:
        case FinancialLimFieldCode:
        case InputPriceFieldCode:
        case ListQuantCoefFieldCode:
        case ListPriceCoefFieldCode:
        case PriorityFieldCode:
        case SubPriorityFieldCode:
        case SendingTimeFieldCode:
        case HopCompIDFieldCode:
        case HopSendingTimeFieldCode:
        case BestOfferFieldCode:
        case ErrorDescriptionTimeFieldCode:
        case parentExecIDFieldCode:
        case NLotFieldCode:
        case PercentSentFieldCode:
        case ConfAccumQtyNManualOrderLVolFieldCode:
        case pastStatusTimesFieldCode:
        case pastErrorDescriptionsFieldCode:
        case pastStatusFieldCode:
        case traderIDFieldCode:
        case IsFakeFieldCode:
        case EnteringFirmNameFieldCode:
          return true;
        default :
          return false;
      }
    }
      
    /// <summary>
    /// Serializes the current report instead of returning bodyContents. A message parsed from
    /// tokens therefore comes back in Convert's field order, with unset and version-gated fields
    /// dropped.
    /// </summary>
    public override string ToString()
    {
      return Convert( VirtualExecReport );
    }

    /// <summary>
    /// Copies the base message fields through CopyMsgFieldsFrom, then gives the clone a report
    /// built by VirtualExecReport's copy constructor instead of this message's own report.
    /// </summary>
    public override object Clone()
    {
      EFVirtualExecReportMsg newMsg = new EFVirtualExecReportMsg();
      newMsg.CopyMsgFieldsFrom(this);
      newMsg.virtualExecReport = new VirtualExecReport(this.virtualExecReport);
      return newMsg;
    }

    public override string BuildHumanReadableString()
    {
      // Appends the report's string form after the base class's readable text.
      return base.BuildHumanReadableString() + virtualExecReport;
    }
  }
}
