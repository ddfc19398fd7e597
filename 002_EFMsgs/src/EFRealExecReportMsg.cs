/*
 * Translates between the generic EFMsg and a RealExecReport for messages of type EF13. The
 * downcast constructor walks the flat body list, where each field code is followed by its value,
 * and fills the shared realExecReport field; it wraps any exception raised while parsing in an
 * InvalidEFMsgException. The report constructor stores a prebuilt report instead. Convert goes the
 * other way, writing a header and then one body field per set value, repeating a code once for
 * each list member. ToString and Clone both work from the stored report rather than from the
 * received body.
 */
using IxnoZa.Structures;
using IxnoZa.Exceptions;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace EFMsgs
{
	public class EFRealExecReportMsg : EFMsg
	{
        /// <summary>
        /// Convert writes this into the header, and the downcast constructor compares it against
        /// the incoming msgType.
        /// </summary>
        public const string msgTypeCode = "EF13"; 

		/// <summary>
		/// Each code is the token that precedes its value in the body. The x- codes, plus T60, LAI
		/// and U, appear once per list element, so a list of n values takes 2n tokens.
		/// </summary>
		private const string RobotIDFieldCode = "rID";		
		private const string StockFieldCode = "55" ; // This is standard in FIX
        private const string virtualOrderIDFieldCode = "5012";
        private const string realOrderIDFieldCode = "5014";
        private const string OrderIDFieldCode = "ID";
        private const string SecOrderIDFieldCode = "SID";
        private const string avgPriceFieldCode = "6";
        private const string cumQtyFieldCode = "14";
        private const string lastPriceFieldCode = "31";
        private const string lastQtyFieldCode = "32";
        private const string lastPricesFieldCode = "x-31";
        private const string lastQtysFieldCode = "x-32";
        private const string transactionTimeFieldCode = "60";
        private const string transactionTimesFieldCode = "T60";
		private const string sendingTimeFieldCode = "SendT"; // Changed from FIX to indicate it's a local time
        private const string orderStatusFieldCode = "39";
        private const string rejectionReasonFieldCode = "58";
        private const string execIDFieldCode = "17";
        private const string uniqueTradeIDFieldCode = "u17";
        private const string execIDsFieldCode = "x-17";
        private const string parentExecIDFieldCode = "5503";
        private const string parentExecIDsFieldCode = "x-5503";
        private const string UniqueTradeIDsFieldCode = "U";
        private const string overrunFieldCode = "overrun";
        private const string AggressorIndicatorFieldCode = "AI";
        private const string AggressorIndicatorsFieldCode = "LAI";
        private const string OrigClOrdIDFieldCode = "OClID";
        private const string ListPriceFieldCode = "L6";
        private const string ListQtyFieldCode = "L14";
        private const string PossResendFieldCode = "97";
        private const string CanReplaceFieldCode = "CR";
        private const string omsSpanFieldCode = "omsS";
        private const string omsSpan2FieldCode = "omsS2";
        private const string omsSpan3FieldCode = "omsS3";
        private const string PositionFieldCode = "pos";        
        private const string NewOrdTypeFieldCode = "NOt";
        private const string NewPriceFieldCode = "NPr";
        private const string PriceLimitFieldCode = "44";   // This is standard in FIX
        private const string EnteringFirmNameFieldCode = "EFN";


        /// <summary>
        /// Starts as an empty report so parsing can set members one at a time; the report
        /// constructor and Clone replace it.
        /// </summary>
        private RealExecReport realExecReport = new RealExecReport();

        /// <summary>
        /// Only sets the type code. The public constructors chain here so that msgType is already
        /// EF13 when the downcast constructor compares it, and Clone uses it to get an empty shell.
        /// </summary>
        private EFRealExecReportMsg()
        {
            msgType = EFRealExecReportMsg.msgTypeCode;
        }

        /// <summary>
        /// Reads the code at index i and, for most codes, moves i forward with ++i to its value, so
        /// the loop's own i++ lands on the next code. Scalar codes keep the last value seen, and
        /// list codes append in arrival order.
        /// </summary>
        public EFRealExecReportMsg(EFMsg message) : this()
        {
			if( msgType != message.msgType )
			{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFRealExecReportMsg because its type does not match the expected.", message.ToString() );
			}

			OnBehalfOf = message.OnBehalfOf;
			bodyContents = message.bodyContents;

			try
			{
                // Example: the body [rID, R1, 5014, 42] sets RobotID at i=0 then 1 and RealOrderID
                // at i=2 then 3, leaving i at 4 after the loop increment.
                for( int i = 0; i < bodyContents.Count; i++ )
				{
					switch( bodyContents[i] )
					{
						case RobotIDFieldCode:   				
							realExecReport.RobotID = bodyContents[++i];
							break;
						case EnteringFirmNameFieldCode:
							realExecReport.EnteringFirmName = bodyContents[++i];
							break;
						case virtualOrderIDFieldCode :
							realExecReport.VirtualOrderID = long.Parse( bodyContents[++i] );
							break;
						case realOrderIDFieldCode :
							realExecReport.RealOrderID = long.Parse(bodyContents[++i]);
							break;
                        case OrderIDFieldCode:
							// ID fills both order ids, so SecOrderID defaults to OrderID, and a
							// later SID token overrides only SecOrderID. This matches Convert,
							// which writes SID after ID and only when it differs. A SID placed
							// before ID would be overwritten here.
							realExecReport.SecOrderID = realExecReport.OrderID = bodyContents[++i];
							break;
						case SecOrderIDFieldCode:
							realExecReport.SecOrderID = bodyContents[++i];
							break;
                        case EFRealExecReportMsg.avgPriceFieldCode:
							realExecReport.AvgPrice = double.Parse(bodyContents[++i],CultureInfo.InvariantCulture);
                            break;
                        case cumQtyFieldCode :
							realExecReport.CumQty = double.Parse(bodyContents[++i],CultureInfo.InvariantCulture);
							break;
						case lastPriceFieldCode :
							realExecReport.LastPrice=double.Parse(bodyContents[++i],CultureInfo.InvariantCulture);
							break;
						case StockFieldCode:
							realExecReport.Stock = bodyContents[++i];
							break;
						case AggressorIndicatorsFieldCode :
							if (realExecReport.AggressorIndicators == null)
								realExecReport.AggressorIndicators = new List<bool>();
							realExecReport.AggressorIndicators.Add(bool.Parse(bodyContents[++i]));
							break;
						case lastPricesFieldCode :
							if(realExecReport.LastPrices == null)
								realExecReport.LastPrices = new List<double>();
							realExecReport.LastPrices.Add( double.Parse( bodyContents[++i], CultureInfo.InvariantCulture ) );
							break;
						case lastQtyFieldCode :
							realExecReport.LastQty = double.Parse( bodyContents[++i],CultureInfo.InvariantCulture );
							break;
						case lastQtysFieldCode :
							if( realExecReport.LastQtys == null )
								realExecReport.LastQtys = new List<double>();
							realExecReport.LastQtys.Add( double.Parse( bodyContents[++i], CultureInfo.InvariantCulture ) );
							break;
						case transactionTimesFieldCode :
							if( realExecReport.TransactionTimes == null )
								realExecReport.TransactionTimes = new List<DateTime>();
							// AssumeLocal treats a time written without an offset as local time,
							// the counterpart of Convert writing DateTime values with the
							// invariant culture.
							realExecReport.TransactionTimes.Add( DateTime.Parse( bodyContents[++i], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal) );
							break;
						case transactionTimeFieldCode :
							realExecReport.TransactionTime = DateTime.Parse( bodyContents[++i], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal );
							break;
						case sendingTimeFieldCode :
							realExecReport.SendingTime = DateTime.Parse( bodyContents[++i], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal );
							break;
						case OrigClOrdIDFieldCode :
							realExecReport.OrigClOrdID = bodyContents[++i];
							break;
						case omsSpanFieldCode :
							// TimeSpan.Parse reads the constant form that TimeSpan.ToString
							// produces in Convert, for example 00:00:01.5000000.
							realExecReport.OmsSpan = TimeSpan.Parse( bodyContents[++i] );
							break;
                        case omsSpan2FieldCode :
							realExecReport.OmsSpan2 = TimeSpan.Parse( bodyContents[++i] );
							break;
                        case omsSpan3FieldCode :
							realExecReport.OmsSpan3 = TimeSpan.Parse( bodyContents[++i] );
							break;
						case orderStatusFieldCode :
							// The status travels as its short value and is cast back to the enum
							// without checking that the number is a defined member.
							realExecReport.OrderStatus = (RealOrderStatus) short.Parse( bodyContents[++i] );
							break;
                        case NewOrdTypeFieldCode:
							realExecReport.NewOrdType = (OrderType) short.Parse(bodyContents[++i]);
							break;
						case rejectionReasonFieldCode :
							realExecReport.RejectReason = bodyContents[++i];
							break;
						case NewPriceFieldCode :
							realExecReport.NewPrice = float.Parse(bodyContents[++i],CultureInfo.InvariantCulture);
							break;
						case PriceLimitFieldCode :
							realExecReport.PriceLimit = float.Parse(bodyContents[++i],CultureInfo.InvariantCulture);
							break;
                        case execIDFieldCode :
							realExecReport.ExecID = bodyContents[++i];
							break;
						case uniqueTradeIDFieldCode :
							realExecReport.UniqueTradeID = bodyContents[++i];
							break;
						case execIDsFieldCode :
							if( realExecReport.ExecIDs == null )
								realExecReport.ExecIDs = new List<string>();
							realExecReport.ExecIDs.Add(  bodyContents[++i] );
							break;
						case parentExecIDFieldCode :
							realExecReport.ParentExecID = bodyContents[++i];
							break;
						case parentExecIDsFieldCode :
							if( realExecReport.ParentExecIDs == null )
								realExecReport.ParentExecIDs = new List<string>();
							realExecReport.ParentExecIDs.Add(  bodyContents[++i] );
							break;
						case UniqueTradeIDsFieldCode :
							if( realExecReport.UniqueTradeIDs == null )
								realExecReport.UniqueTradeIDs = new List<string>();
							realExecReport.UniqueTradeIDs.Add(  bodyContents[++i] );
							break;
						case CanReplaceFieldCode :
							// bool.Parse ignores case, so the True that Convert writes through
							// bool.ToString reads back.
							realExecReport.CanReplace = bool.Parse(bodyContents[++i]);
							break;
						case AggressorIndicatorFieldCode :
							realExecReport.AggressorIndicator = bool.Parse(bodyContents[++i]);
							break;
						case overrunFieldCode :
							realExecReport.Overrun = bool.Parse(bodyContents[++i]);
							break;
						case ListPriceFieldCode :
							// L6 starts a three-token group: the price, then a token skipped by
							// i++ without being read (Convert writes the L14 code there), then the
							// quantity parsed as a long. Example: [L6, 10.5, L14, 200] adds 10.5
							// with 200 and leaves i on the 200, so the loop increment moves past
							// the group.
							Double price = double.Parse(bodyContents[++i],CultureInfo.InvariantCulture);
							i++;
							long qty = long.Parse(bodyContents[++i]);
							realExecReport.ExecByPrices.Add( price, qty );
							break;
						case PossResendFieldCode :
							realExecReport.PossResend = bool.Parse(bodyContents[++i]);
							break;
						case PositionFieldCode :
							realExecReport.Position = long.Parse(bodyContents[++i]);
							break;
						default:
							// Any unmatched code, including a standalone L14, goes to
							// OnUnknownField. It receives i by reference, so it can move i past
							// whatever tokens it consumes.
							OnUnknownField( ref i );
							break;
					}
                }

				// Runs only when both legacy lists have entries and no L6 groups arrived. It pairs
				// LastPrices and LastQtys by index up to the shorter length. Example: prices [10,
				// 11] and quantities [100, 50, 25] insert (10, 100) and (11, 50) and ignore 25.
				if( realExecReport.LastQtys != null && realExecReport.LastQtys.Count > 0
					&& realExecReport.LastPrices != null && realExecReport.LastPrices.Count > 0
					&& ( realExecReport.ExecByPrices == null || ! (realExecReport.ExecByPrices.Count > 0) ) )
				{	//upgrade scenario: an old execReport message received but no new fields; reconstruct the execByprices list member
					for( int i = 0; i < realExecReport.LastQtys.Count && i < realExecReport.LastPrices.Count; i ++)
						realExecReport.InsertExec_price( realExecReport.LastPrices[i], realExecReport.LastQtys[i] );
				}
			}
			catch( ArgumentOutOfRangeException )
			{
				// Indexing past the end of the body, as when the last code has no value after it,
				// is reported as missing values.
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFRealExecReportMsg because one or more of its fields values are missing.", message.ToString() );
			}
			catch( FormatException )
			{
				// Bad number, bool, date or time text lands here. An integer too large for long or
				// short raises OverflowException instead and falls through to the general handler
				// below.
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFRealExecReportMsg because it has one or more invalid fields.", message.ToString() );
			}
            catch (InvalidEFMsgException)
            {
                // An InvalidEFMsgException raised inside the loop, such as one from
                // OnUnknownField, is replaced by one with this type's message, and the inner
                // exception's text is not passed on.
                throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFRealExecReportMsg because it has one or more invalid fields.", message.ToString());
            }
			catch( Exception )// anything else
			{
				throw new InvalidEFMsgException("This EFMsg cannot be downcast to an EFRealExecReportMsg.", message.ToString() );
			}
		}

		public EFRealExecReportMsg( RealExecReport report ) : this()
		{
			if( report==null )
				throw new NullReferenceException("Can't construct an EFRealExecReportMsg with a null RealExecReport");

			// Keeps the caller's object itself, so later changes to it show up in ToString; Clone
			// is the way to get a separate report.
			realExecReport = report;
		}

		public RealExecReport RealExecReport
		{
			get{ return realExecReport; }
		}

		public override string ToString()
		{
			// Rebuilt from the report on each call, so the text follows Convert's field order and
			// not the order in which the body arrived.
			return EFRealExecReportMsg.Convert(realExecReport);
		}

		public static string Convert( RealExecReport re )
		{
			// Writes fields in a fixed order. RealOrderID, AvgPrice, CumQty, LastPrice, LastQty,
			// TransactionTime, OrderStatus and VirtualOrderID are always written. The rest are
			// left out when null, empty, zero, NaN, MinValue or false, so the parser leaves those
			// members as a new report has them. A null report throws NullReferenceException on the
			// first member read.
			StringBuilder msg = new StringBuilder(64);
			AppendHeader( msg, EFRealExecReportMsg.msgTypeCode );
            AppendBodyField(msg, realOrderIDFieldCode, re.RealOrderID.ToString());
            if (re.OrderID != null)
			AppendBodyField(msg, OrderIDFieldCode, re.OrderID.ToString() );
           

			// Stock, PriceLimit and EnteringFirmName are also gated on Version.Number reaching
			// 105, 108 and 110 respectively.
			if (!string.IsNullOrEmpty(re.Stock) && Version.Number >= 105) // Don't send stock if it's not there.
				AppendBodyField(msg, StockFieldCode, re.Stock);    
            // Left out when it equals OrderID, because the parser's ID case already copies OrderID
            // into SecOrderID.
            if ( re.SecOrderID != null && re.SecOrderID != re.OrderID)
				AppendBodyField(msg, SecOrderIDFieldCode, re.SecOrderID.ToString() );
			AppendBodyField(msg, avgPriceFieldCode, re.AvgPrice.ToString( CultureInfo.InvariantCulture ));
            AppendBodyField(msg, cumQtyFieldCode,re.CumQty.ToString(CultureInfo.InvariantCulture)) ;

			if (re.LastPrices != null && re.LastPrices.Count > 0)
			{				
				for( int i = 0; i < re.LastPrices.Count; i ++)
					AppendBodyField(msg, lastPricesFieldCode, re.LastPrices[i].ToString(CultureInfo.InvariantCulture ));
			}

			if( re.OrigClOrdID != null )
				AppendBodyField(msg, OrigClOrdIDFieldCode, re.OrigClOrdID );

            AppendBodyField(msg,lastPriceFieldCode ,re.LastPrice.ToString(CultureInfo.InvariantCulture));

		    if (re.LastQtys != null && re.LastQtys.Count > 0)
			{
				for( int i = 0; i < re.LastQtys.Count; i ++)
					AppendBodyField(msg, lastQtysFieldCode, re.LastQtys[i].ToString(CultureInfo.InvariantCulture ));
			}
			AppendBodyField(msg, lastQtyFieldCode, re.LastQty.ToString( CultureInfo.InvariantCulture ));

			if (re.ExecByPrices != null && re.ExecByPrices.Count > 0)
			{
				foreach (var entry in re.ExecByPrices)
				{
					// Each price and quantity pair becomes the run L6, value, L14, value, which
					// the parser's L6 case reads as one group.
					AppendBodyField(msg, ListPriceFieldCode, entry.Key.ToString(CultureInfo.InvariantCulture));
					AppendBodyField(msg, ListQtyFieldCode, entry.Value.ToString(CultureInfo.InvariantCulture));
				}
			}

			// NaN marks an unset price, so NewPrice is sent only when it holds a number.
			if (!float.IsNaN(re.NewPrice))
				AppendBodyField( msg, NewPriceFieldCode, re.NewPrice.ToString(CultureInfo.InvariantCulture));
			
			if( !float.IsNaN(re.PriceLimit) && Version.Number >= 108 )
				AppendBodyField( msg, PriceLimitFieldCode, re.PriceLimit.ToString(CultureInfo.InvariantCulture) );

            // Invariant formatting uses the general pattern with whole seconds, so fractions of a
            // second are not carried in the text.
            AppendBodyField(msg, transactionTimeFieldCode, re.TransactionTime.ToString(CultureInfo.InvariantCulture));
			// MinValue stands for an unset sending time.
			if (re.SendingTime != DateTime.MinValue)
				AppendBodyField(msg, sendingTimeFieldCode, re.SendingTime.ToString(CultureInfo.InvariantCulture));

			if ( re.TransactionTimes != null)
			{				
				for( int i = 0; i < re.TransactionTimes.Count; i ++)
					AppendBodyField(msg, transactionTimesFieldCode, re.TransactionTimes[i].ToString(CultureInfo.InvariantCulture ));
			}
			// Zero means unset for each of the three spans.
			if ( re.OmsSpan != TimeSpan.Zero)
				AppendBodyField( msg, omsSpanFieldCode, re.OmsSpan.ToString());
			if ( re.OmsSpan2 != TimeSpan.Zero)
				AppendBodyField( msg, omsSpan2FieldCode, re.OmsSpan2.ToString());
			if ( re.OmsSpan3 != TimeSpan.Zero)
				AppendBodyField( msg, omsSpan3FieldCode, re.OmsSpan3.ToString());


            // Written as the enum's short value, the form the parser casts back.
            AppendBodyField(msg, orderStatusFieldCode, ((short)re.OrderStatus).ToString());
            // The new order type is left out when it equals NOCHANGE, which is treated as the unset
            // value.
            if (re.NewOrdType != OrderType.NOCHANGE)
                AppendBodyField(msg, NewOrdTypeFieldCode, ((short)re.NewOrdType).ToString());
			if( ! string.IsNullOrEmpty(re.RejectReason) )
				AppendBodyField(msg, rejectionReasonFieldCode, re.RejectReason);
            

			if (re.ExecIDs != null && re.ExecIDs.Count > 0)
			{				
				for( int i = 0; i < re.ExecIDs.Count; i ++)
					AppendBodyField(msg, execIDsFieldCode, re.ExecIDs[i]);
			}
			if (re.ParentExecIDs != null && re.ParentExecIDs.Count > 0)
			{				
				for( int i = 0; i < re.ParentExecIDs.Count; i ++)
					AppendBodyField(msg, EFRealExecReportMsg.parentExecIDsFieldCode, re.ParentExecIDs[i]);
			}
			if (re.UniqueTradeIDs != null && re.UniqueTradeIDs.Count > 0)
			{				
				for( int i = 0; i < re.UniqueTradeIDs.Count; i ++)
					AppendBodyField(msg, UniqueTradeIDsFieldCode, re.UniqueTradeIDs[i]);
			}
			if (re.ExecID != null)
				AppendBodyField(msg, execIDFieldCode, re.ExecID);
			if (re.UniqueTradeID != null)
				AppendBodyField(msg, EFRealExecReportMsg.uniqueTradeIDFieldCode, re.UniqueTradeID);
			if( re.ParentExecID != null)
				AppendBodyField( msg, EFRealExecReportMsg.parentExecIDFieldCode, re.ParentExecID );
			// Flags are written only when true, as the text True; a missing flag leaves the parsed
			// member at whatever RealExecReport starts with.
			if (re.Overrun)
				AppendBodyField(msg, overrunFieldCode, re.Overrun.ToString() );
			if (re.CanReplace)
				AppendBodyField(msg, CanReplaceFieldCode, re.CanReplace.ToString() );
			if (re.AggressorIndicator)
				AppendBodyField( msg, AggressorIndicatorFieldCode, re.AggressorIndicator.ToString() );
			if (re.AggressorIndicators != null && re.AggressorIndicators.Count > 0)
			{
				for( int i = 0; i < re.AggressorIndicators.Count; i ++)
					AppendBodyField(msg, AggressorIndicatorsFieldCode, re.AggressorIndicators[i].ToString() );
			}
			if( re.PossResend )
				AppendBodyField( msg, PossResendFieldCode, re.PossResend.ToString() );

			// A RobotID of only whitespace is treated like null and left out.
			if (re.RobotID != null && re.RobotID.Trim().Length > 0)
				AppendBodyField(msg, RobotIDFieldCode, re.RobotID);
            if (!string.IsNullOrEmpty(re.EnteringFirmName) && Version.Number >= 110)	// Don't send if message does not depend on it.
                AppendBodyField(msg, EnteringFirmNameFieldCode, re.EnteringFirmName);
            AppendBodyField(msg, virtualOrderIDFieldCode, re.VirtualOrderID.ToString());

            // A zero position is left out; a nonzero one goes through the double overload of
            // AppendBodyField.
            if (re.Position != 0)
            {
                AppendBodyField(msg, PositionFieldCode, (double)re.Position);
            }
			
            return msg.ToString();
		}

		/// <summary>
		/// Reports whether a code belongs to this message type. It also accepts L14, although the
		/// parser handles L14 only as the middle token of an L6 group.
		/// </summary>
		public static bool IsValidField( string field )
		{
			switch( field )
			{				
				case RobotIDFieldCode:
				case virtualOrderIDFieldCode:
				case realOrderIDFieldCode:
				case OrderIDFieldCode:
				case SecOrderIDFieldCode:
				case avgPriceFieldCode:
				case cumQtyFieldCode:
				case lastPriceFieldCode:
				case lastQtyFieldCode:
				case lastPricesFieldCode:
				case lastQtysFieldCode:
				case transactionTimeFieldCode:
				case transactionTimesFieldCode:
				case sendingTimeFieldCode:
				case orderStatusFieldCode:
				case rejectionReasonFieldCode:
				case execIDFieldCode:
				case uniqueTradeIDFieldCode:
				case execIDsFieldCode:
				case parentExecIDFieldCode:
				case parentExecIDsFieldCode:
				case UniqueTradeIDsFieldCode:
				case overrunFieldCode:
				case AggressorIndicatorFieldCode:
				case AggressorIndicatorsFieldCode:
				case OrigClOrdIDFieldCode:
				case ListPriceFieldCode:
				case ListQtyFieldCode:
				case PossResendFieldCode:
				case CanReplaceFieldCode:
				case omsSpanFieldCode:
				case omsSpan2FieldCode:
				case omsSpan3FieldCode:
				case PositionFieldCode:
				case NewOrdTypeFieldCode:
				case NewPriceFieldCode:
				case PriceLimitFieldCode:
				case StockFieldCode:
				case EnteringFirmNameFieldCode:
					return true;
				default:
					return false;
			}
		}

		public override string BuildHumanReadableString()
		{
			// String concatenation appends the report's own text after the base part.
			return base.BuildHumanReadableString() + this.RealExecReport;
		}

		public override object Clone()
		{
			// Copies the base message fields and builds a new RealExecReport through its copy
			// constructor, so the clone and the original do not share a report object.
			EFRealExecReportMsg cp = new EFRealExecReportMsg();
			cp.CopyMsgFieldsFrom(this);			
			cp.realExecReport = new RealExecReport(realExecReport);
			return cp;
		}
	}
}
