/*
 * Holds the state of one leg of a robot order: sent-order outcome counters, security and
 * trading-phase bytes, quantities, coefficients and vega, prices, VWAP values, side, times, and
 * three history lists of past statuses. The copy constructor duplicates every scalar and gives the
 * copy its own history lists. Equals compares field by field and then matches the histories by
 * aligning their tails, so the OnlyPastStatusTail option lets a shorter history match the end of a
 * longer one. ToString builds a bracketed one-line dump that skips values still at their defaults,
 * such as -1 coefficients and zero counters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using IxnoZa.Structures;

using LorraLin.Common;
using LorraLin.Common.Utils;

using LorraLin.Fix;

namespace LorraLin.ClientServer.EFFix.Binary.Messages
{
	// Some fill related informatin is on RobotOrder (which is derived from PMMOrder) not RobotOrderLeg as the firstlegidx
	// is not known for Virtual orders until first children are formed, or further refinement is come (in case of PMMFix)
	public class RobotOrderLeg
	{
		// Constructors
		public RobotOrderLeg()
		{
		}

		/// <summary>
		/// Dereferences other and its three lists with no null check, so a null leg throws, and a
		/// history list set to null throws ArgumentNullException from the List constructor.
		/// </summary>
		public RobotOrderLeg(RobotOrderLeg other)
		{
			LegIndex = other.LegIndex;
			Symbol = other.Symbol;
			NumRejectedSentOrders = other.NumRejectedSentOrders;
			NumCanceledSentOrders = other.NumCanceledSentOrders;
			NumReplacedSentOrders = other.NumReplacedSentOrders;
			NumExecutedSentOrders = other.NumExecutedSentOrders;
			NumOverrunSentOrders = other.NumOverrunSentOrders;
			TradingPhase = other.TradingPhase;
			SecurityStatus = other.SecurityStatus;
			SecurityGroupStatus = other.SecurityGroupStatus;
			ConfCumQty = other.ConfCumQty;
			SentCumQty = other.SentCumQty;
			MarketQty = other.MarketQty;
			ResetMarketQty = other.ResetMarketQty;
			IgnoredMarketQty = other.IgnoredMarketQty;
			UsedCoef = other.UsedCoef;
			ExecCoef = other.ExecCoef;
			ExecCoefOnTake = other.ExecCoefOnTake;
			ExecCoefOnInc = other.ExecCoefOnInc;
			MarketCoef = other.MarketCoef;
			ExecVega = other.ExecVega;
			MarketVega = other.MarketVega;
			BestCounterOfferValue = other.BestCounterOfferValue;
			LastPx = other.LastPx;
			InputPx = other.InputPx;
			AvgPx = other.AvgPx;
			CashQtyLim = other.CashQtyLim;
			Qty = other.Qty;
			ShortVol = other.ShortVol;
			ShortPx = other.ShortPx;
			VwapVariable = other.VwapVariable;
			VwapDay = other.VwapDay;
			VwapPeriod = other.VwapPeriod;
			Side = other.Side;
			SendingTime = other.SendingTime;
			StatusTime = other.StatusTime;
			StatusDescription = other.StatusDescription;

			IsShort = other.IsShort;
			IsOutOfPx = other.IsOutOfPx;
			IsOutOfTakePx = other.IsOutOfTakePx;

			// Each history gets a new List, so appending to or clearing the copy's history leaves
			// the source leg's history unchanged, and the reverse also holds.
			PastStatusDescriptions = new List<string>(other.PastStatusDescriptions);
			PastStatusTimes = new List<DateTime>(other.PastStatusTimes);
			PastOrderStatus = new List<VirtualOrderStatus>(other.PastOrderStatus);
		}

		// Properties
		public uint LegIndex
		{
			get { return _legIndex; }
			set { _legIndex = value; }
		}
		public string Symbol
		{
			get { return _symbol; }
			set { _symbol = value; }
		}
		public string StatusDescription
		{
			get { return _statusDescription; }
			set { _statusDescription = value; }
		}
		public uint NumRejectedSentOrders
		{
			get { return _numRejectedSentOrders; }
			set { _numRejectedSentOrders = value; }
		}
		public uint NumCanceledSentOrders
		{
			get { return _numCanceledSentOrders; }
			set { _numCanceledSentOrders = value; }
		}
		public uint NumReplacedSentOrders
		{
			get { return _numReplacedSentOrders; }
			set { _numReplacedSentOrders = value; }
		}
		public uint NumExecutedSentOrders
		{
			get { return _numExecutedSentOrders; }
			set { _numExecutedSentOrders = value; }
		}
		public uint NumOverrunSentOrders
		{
			get { return _numOverrunSentOrders; }
			set { _numOverrunSentOrders = value; }
		}
		public byte TradingPhase
		{
			get { return _tradingPhase; }
			set { _tradingPhase = value; }
		}
		public byte SecurityStatus
		{
			get { return _securityStatus; }
			set { _securityStatus = value; }
		}
		public byte SecurityGroupStatus
		{
			get { return _securityGroupStatus; }
			set { _securityGroupStatus = value; }
		}
		public long ConfCumQty
		{
			get { return _confCumQty; }
		    set { _confCumQty = value; }
		}
		public long SentCumQty
		{
			get { return _sentCumQty; }
		    set { _sentCumQty = value; }
		}
		public long MarketQty
		{
			get { return _marketQty; }
			set { _marketQty = value; }
		}
		public long ResetMarketQty
		{
			get { return _resetMarketQty; }
			set { _resetMarketQty = value; }
		}
		public long IgnoredMarketQty
		{
			get { return _ignoredMarketQty; }
			set { _ignoredMarketQty = value; }
		}
		public long Qty
		{
			get { return _qty; }
			set { _qty = value; }
		}

		public bool IsShort
		{
			get { return _isShort; }
			set { _isShort = value; }
		}
		public bool IsOutOfPx
		{
			get { return _isOutOfPx; }
			set { _isOutOfPx = value; }
		}
		public bool IsOutOfTakePx
		{
			get { return _isOutOfTakePx; }
			set { _isOutOfTakePx = value; }
		}

		public decimal UsedCoef
		{
			get { return _usedCoef; }
			set { _usedCoef = value; }
		}
		public decimal ExecCoef
		{
			get { return _execCoef; }
			set { _execCoef = value; }
		}
		public decimal ExecCoefOnTake
		{
			get { return _execCoefOnTake; }
			set { _execCoefOnTake = value; }
		}		
		
		public decimal ExecCoefOnInc
		{
			get { return _execCoefOnInc; }
			set { _execCoefOnInc = value; }
		}
		public decimal MarketCoef
		{
			get { return _marketCoef; }
			set { _marketCoef = value; }
		}
		public decimal ExecVega
		{
			get { return _execVega; }
			set { _execVega = value; }
		}
		public decimal MarketVega
		{
			get { return _marketVega; }
			set { _marketVega = value; }
		}
		public decimal BestCounterOfferValue
		{
			get { return _bestCounterOfferValue; }
			set { _bestCounterOfferValue = value; }
		}

		public decimal LastPx
		{
			get { return _lastPx; }
			set { _lastPx = value; }
		}
		public decimal InputPx
		{
			get { return _inputPx; }
			set { _inputPx = value; }
		}
		public decimal AvgPx
		{
			get { return _avgPx; }
			set { _avgPx = value; }
		}
		public decimal CashQtyLim
		{
			get { return _cashQtyLim; }
			set { _cashQtyLim = value; }
		}
		public decimal ShortVol
		{
			get { return _shortVol; }
			set { _shortVol = value; }
		}
		public decimal ShortPx
		{
			get { return _shortPx; }
			set { _shortPx = value; }
		}
		public decimal VwapVariable
		{
			get { return _vwapVariable; }
			set { _vwapVariable = value; }
		}
		public decimal VwapDay
		{
			get { return _vwapDay; }
			set { _vwapDay = value; }
		}
		public decimal VwapPeriod
		{
			get { return _vwapPeriod; }
			set { _vwapPeriod = value; }
		}

		public Side Side
		{
			get { return _side; }
			set { _side = value; }
		}
		public DateTime SendingTime
		{
			get { return _sendingTime; }
			set { _sendingTime = value; }
		}
		public DateTime StatusTime
		{
			get { return _statusTime; }
			set { _statusTime = value; }
		}

		/// <summary>
		/// The setter replaces the whole list and accepts null, but Equals, ToString and the copy
		/// constructor all read Count or enumerate this list without a null check.
		/// </summary>
		public List<DateTime> PastStatusTimes
		{
			get { return _pastStatusTimes; }
			set { _pastStatusTimes = value; }
		}
		public List<string> PastStatusDescriptions
		{
			get { return _pastStatusDescriptions; }
			set { _pastStatusDescriptions = value; }
		}
		public List<VirtualOrderStatus> PastOrderStatus
		{
			get { return _pastOrderStatus;}
			set { _pastOrderStatus = value; }
		}

		// Operations
		public bool Equals( RobotOrderLeg other, RobotOrder.CompareOptions options )
		{
			// equalities - for each attribute
			// Too many attributes, remember to update any changes to the class attributes
			if( LegIndex != other.LegIndex )
				return( false );

			// Symbol uses the string != operator, an ordinal value comparison, so null and ""
			// count as different here, while StatusDescription goes through
			// StringUtils.AreEqualMatchingNullAndEmpty further down.
			if( Symbol != other.Symbol )
				return( false );

			if( NumRejectedSentOrders != other.NumRejectedSentOrders )
				return( false );

			if( NumCanceledSentOrders != other.NumCanceledSentOrders )
				return( false );

			if( NumReplacedSentOrders != other.NumReplacedSentOrders )
				return( false );

			if( NumExecutedSentOrders != other.NumExecutedSentOrders )
				return( false );

			if( NumOverrunSentOrders != other.NumOverrunSentOrders )
				return( false );

			if( TradingPhase != other.TradingPhase )
				return( false );

			if( SecurityStatus != other.SecurityStatus )
				return( false );

			if( SecurityGroupStatus != other.SecurityGroupStatus )
				return( false );

			if( IsShort != other.IsShort )
				return( false );

			if( IsOutOfPx != other.IsOutOfPx )
				return( false );

			if( IsOutOfTakePx != other.IsOutOfTakePx )
				return( false );

			// Decimal equality is numeric, so 1.0 and 1.00 compare equal even though they print
			// differently in ToString.
			if( UsedCoef != other.UsedCoef )
				return ( false);
			if (ExecCoef != other.ExecCoef )
                return( false );
			if ( ExecCoefOnTake != other.ExecCoefOnTake )
				return( false );
			if ( ExecCoefOnInc != other.ExecCoefOnInc )
				return( false );

			if( MarketCoef != other.MarketCoef )
				return ( false);
			if( MarketVega != other.MarketVega )
				return ( false);
			if( ExecVega != other.ExecVega )
				return ( false);

			if( ConfCumQty != other.ConfCumQty )
				return( false );
			if( SentCumQty != other.SentCumQty )
				return( false );
			if( MarketQty != other.MarketQty )
				return( false );
			if( ResetMarketQty != other.ResetMarketQty )
				return( false );
			if( IgnoredMarketQty != other.IgnoredMarketQty )
				return( false );

			if( BestCounterOfferValue != other.BestCounterOfferValue )
				return( false );

			if( LastPx != other.LastPx )
				return( false );

			if( InputPx != other.InputPx )
				return( false );

			if( AvgPx != other.AvgPx )
				return( false );

			if( CashQtyLim != other.CashQtyLim )
				return( false );

			if( Qty != other.Qty )
				return( false );

			if( ShortVol != other.ShortVol )
				return( false );

			if( ShortPx != other.ShortPx )
				return( false );

			if( VwapVariable != other.VwapVariable )
				return( false );

			if( VwapDay != other.VwapDay )
				return( false );

			if( VwapPeriod != other.VwapPeriod )
				return( false );

			if( Side != other.Side )
				return( false );

			// Text and times go through the StringUtils and TimeUtils helpers rather than the !=
			// operator used for the scalar fields above.
			if( !StringUtils.AreEqualMatchingNullAndEmpty( StatusDescription, other.StatusDescription ) )
				return ( false );

			if( !TimeUtils.EqualsToMilisecondIgnoringKind( SendingTime, other.SendingTime ) )
				return ( false );

			if( !TimeUtils.EqualsToMilisecondIgnoringKind( StatusTime, other.StatusTime ) )
				return ( false );

			// Without the OnlyPastStatusTail flag, the three history lengths must match exactly,
			// so the tail loops below then cover both whole lists. With the flag set, a count
			// mismatch is allowed and only the overlapping tail is compared.
			if( 0 == (options & (RobotOrder.CompareOptions.OnlyPastStatusTail)) )
			{
			if( PastStatusDescriptions.Count != other.PastStatusDescriptions.Count )
				return( false );
			if( PastOrderStatus.Count != other.PastOrderStatus.Count )
				return( false );
			if( PastStatusTimes.Count != other.PastStatusTimes.Count )
				return( false );
			}

			// Aligns both lists at their ends, with minCount entries compared. Example: this
			// [A,B,C] and other [B,C] give minCount 2, idx 1 and idxOther 0, so the loop compares
			// B with B and C with C and passes. If either list is empty, minCount is 0 and the
			// loop body never runs.
			int minCount = Math.Min( PastStatusDescriptions.Count, other.PastStatusDescriptions.Count );
			int idx = PastStatusDescriptions.Count - minCount;
			int idxOther = other.PastStatusDescriptions.Count - minCount;
			while( idx < PastStatusDescriptions.Count )
			{
				if( !StringUtils.AreEqualMatchingNullAndEmpty( PastStatusDescriptions[ idx ], other.PastStatusDescriptions[ idxOther ] ) )
					return ( false );
				idx++;
				idxOther++;
			}

			// Each history list is aligned on its own count, so the three lists are not required
			// to have the same length as each other.
			minCount = Math.Min( PastOrderStatus.Count, other.PastOrderStatus.Count );
			idx = PastOrderStatus.Count - minCount;
			idxOther = other.PastOrderStatus.Count - minCount;
			while( idx < PastOrderStatus.Count )
			{
				if( PastOrderStatus[ idx ] != other.PastOrderStatus[ idxOther ] )
					return ( false );
				idx++;
				idxOther++;
			}

			minCount = Math.Min( PastStatusTimes.Count, other.PastStatusTimes.Count );
			idx = PastStatusTimes.Count - minCount;
			idxOther = other.PastStatusTimes.Count - minCount;
			// idx runs up to this list's Count and idxOther starts at other.Count - minCount, so
			// both indexes stay in range for every entry compared.
			while( idx < PastStatusTimes.Count )
			{
				if( !TimeUtils.EqualsToMilisecondIgnoringKind( PastStatusTimes[ idx ], other.PastStatusTimes[ idxOther ] ) )
					return ( false );
				idx++;
				idxOther++;
			}

			return( true );
		}

		public override bool Equals( Object obj )
		{
			// If parameter cannot be cast to orderstatus return false.
			RobotOrderLeg p = obj as RobotOrderLeg;
			// Calls the typed overload with default(CompareOptions), the zero value, so the
			// OnlyPastStatusTail bit is clear and the histories must match in full length.
			if( null != p )
	   			return ( Equals( p, default( RobotOrder.CompareOptions ) ) );

			// For null or any object that is not a RobotOrderLeg, this falls back to object
			// reference equality, which returns false in those cases.
			return base.Equals( obj );
		}

		public override int GetHashCode()
		{
			// The hash comes from object identity, not from any field that Equals compares.
			return base.GetHashCode(); // this equalty function is unreliable
		}

		public override string ToString()
		{
			// Produces text such as " [Leg #2 Symbol=ABC IsShort=Y UsedCoef=0.5 Side=...]". Only a
			// subset of the fields is printed, and each one appears only when it differs from its
			// initial value.
			StringBuilder sb = new StringBuilder();

			sb.Append( " [Leg #" );
			sb.Append( _legIndex );
			// Null symbol and description are left out entirely, but an empty string still prints
			// its label, for example StatusDesc=''.
			if( null != _symbol )
			{
			sb.Append( " Symbol=" );
			sb.Append( _symbol );
			}
			if( null != _statusDescription )
			{
			sb.Append( " StatusDesc='" );
			sb.Append( _statusDescription );
			sb.Append( '\'' );
			}

			if( _isShort )
				sb.Append( " IsShort=Y" );

			if( _isOutOfPx )
				sb.Append( " IsOutOfPx=Y" );

			if( _isOutOfTakePx )
				sb.Append( " IsOutOfTakePx=Y" );

			// -1 is the initial value of every coefficient and vega field, so it marks "not set".
			// A real value of exactly -1 is therefore hidden, while 0 is printed.
			if( _usedCoef != -1 )
			{
				sb.Append(" UsedCoef=");
				sb.Append(_usedCoef);
			}
			if (_execCoef != -1 )
			{
				sb.Append(" ExecCoef=");
				sb.Append(_execCoef);
			}
			if (_marketCoef != -1)
			{
				sb.Append(" MarketCoef=");
				sb.Append(_marketCoef);
			}
			if (_marketVega != -1)
			{
				sb.Append(" MarketVega=");
				sb.Append(_marketVega);
			}
			if (_execVega != -1)
			{
				sb.Append(" ExecVega=");
				sb.Append(_execVega);
			}

			// The counters are unsigned and start at 0, so a count of zero is treated as nothing
			// to report.
			if (_numRejectedSentOrders > 0)
			{
				sb.Append(" NumRejectedSentOrders=");
				sb.Append(_numRejectedSentOrders);
			}
			if (_numCanceledSentOrders > 0)
			{
				sb.Append(" NumCanceledSentOrders=");
				sb.Append(_numCanceledSentOrders);
			}
			if (_numReplacedSentOrders > 0)
			{
				sb.Append(" NumReplacedSentOrders=");
				sb.Append(_numReplacedSentOrders);
			}
			if (_numExecutedSentOrders > 0)
			{
				sb.Append(" NumExecutedSentOrders=");
				sb.Append(_numExecutedSentOrders);
			}
			if (_numOverrunSentOrders > 0)
			{
				sb.Append(" NumOverrunSentOrders=");
				sb.Append(_numOverrunSentOrders);
			}

			// The VWAP fields start at 0 and use 0, not -1, as their unset marker.
			if (_vwapVariable != 0)
			{
				sb.Append(" VwapVariable=");
				sb.Append(_vwapVariable);
			}
			if (_vwapPeriod != 0)
			{
				sb.Append(" VwapPeriod=");
				sb.Append(_vwapPeriod);
			}
			if (_vwapDay != 0)
			{
				sb.Append(" VwapDay=");
				sb.Append(_vwapDay);
			}
			// default(Side) is the enum's zero value, which a leg has until Side is assigned.
			if (_side != default(Side))
			{
				sb.Append(" Side=");
				sb.Append(_side);
			}
			if (_sendingTime != DateTime.MinValue)
			{
				sb.Append(" SendingTime=");
				// InvariantCulture keeps the date format independent of the thread's current
				// culture, so the logged output stays the same across machines.
				sb.Append(_sendingTime.ToString(CultureInfo.InvariantCulture));
			}
			
			// If any one history is non-empty, all three are printed, including the empty ones as
			// [].
			if( ( _pastStatusTimes.Count > 0 ) || ( _pastStatusDescriptions.Count > 0 ) || ( _pastOrderStatus.Count > 0 ) )
			{
				sb.Append( " PastStatusTimes=[" );
				// Only the times get an explicit formatter, which applies the same invariant
				// culture as SendingTime. Descriptions and statuses are passed to PrintEnumerable
				// without a formatter.
				Print.PrintEnumerable( sb, _pastStatusTimes, ", ", delegate( DateTime t )
					{ return t.ToString( CultureInfo.InvariantCulture ); } );
				sb.Append( "] PastStatusDescriptions=[" );
				Print.PrintEnumerable( sb, _pastStatusDescriptions, ", ");
				sb.Append( "] PastOrderStatus=[" );
				Print.PrintEnumerable( sb, _pastOrderStatus, ", ");
				sb.Append( ']' );
			}

			sb.Append( "]" );

			return( sb.ToString() );
		}

		// Attributes
	    // adminnew, ordernew
		uint _legIndex;
		/// <summary>
		/// A null symbol is allowed and is skipped by ToString.
		/// </summary>
		string _symbol;
		string _statusDescription;
		/// <summary>
		/// These counters are only ever assigned through their setters and copied, never
		/// incremented by this class.
		/// </summary>
		uint _numRejectedSentOrders;
		uint _numCanceledSentOrders;
		uint _numReplacedSentOrders;
		uint _numExecutedSentOrders;
		uint _numOverrunSentOrders;
		/// <summary>
		/// These three are raw bytes that Equals compares and the copy constructor copies, but
		/// ToString never prints.
		/// </summary>
		byte _tradingPhase;
		byte _securityStatus;
		byte _securityGroupStatus;
		// adminnew, ordernew

		// adminnews and ordernews
		long _confCumQty;
		long _sentCumQty;
		long _marketQty;
		long _resetMarketQty;
		long _ignoredMarketQty;
        long _qty;

		/// <summary>
		/// False is the default and makes ToString omit the flag. Only true values are printed, as
		/// =Y.
		/// </summary>
		bool _isShort = false;
		bool _isOutOfPx = false;
		bool _isOutOfTakePx = false;

		/// <summary>
		/// All eight fields starting at -1 share that sentinel, but ToString checks it for only
		/// five of them.
		/// </summary>
		decimal _usedCoef = -1;
		decimal _execCoef = -1;
		decimal _execCoefOnTake = -1;
		decimal _execCoefOnInc = -1;
		decimal _marketCoef = -1;
		decimal _execVega = -1;
		decimal _marketVega = -1;
		decimal _bestCounterOfferValue = -1;
		/// <summary>
		/// The price and VWAP fields start at the decimal default of 0, unlike the coefficient
		/// group above.
		/// </summary>
		decimal _lastPx;
		decimal _inputPx;
		decimal _avgPx;
		decimal _cashQtyLim;
		decimal _shortVol;
		decimal _shortPx;
		decimal _vwapVariable;
		decimal _vwapDay;
		decimal _vwapPeriod;
                
		Side _side;
		/// <summary>
		/// MinValue marks "never sent" and makes ToString skip SendingTime. StatusTime is not
		/// printed at all.
		/// </summary>
		DateTime _sendingTime = DateTime.MinValue; // EF Related Send Time
		DateTime _statusTime = DateTime.MinValue;  // Last localstatus TO update in localstatusupdate

		/// <summary>
		/// These lists are created here so that a leg built with the parameterless constructor can
		/// be compared, copied and printed without first assigning histories.
		/// </summary>
		List<string> _pastStatusDescriptions = new List<string>();
		List<DateTime> _pastStatusTimes = new List<DateTime>();
		/// <summary>
		/// VirtualOrderStatus entries are compared with != in Equals and printed by PrintEnumerable
		/// without a formatter.
		/// </summary>
		List<VirtualOrderStatus> _pastOrderStatus = new List<VirtualOrderStatus>();
	}
}
