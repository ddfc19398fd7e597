/*
 * Adapts a StockInfo record to ISecurity, reading nearly every property straight from the wrapped
 * object and translating its enums, sentinel strings and DateTime fields into the interface's
 * types. The Symbol and DecimalDigits setters write into that StockInfo, so any other holder of
 * the same object also sees the change, and they raise no event. Updated fires only when the Info
 * property swaps in a different record. Trading-day times layer the StockInfo's own values with
 * per-security and per-exchange settings from Config.User and Config.Application, treating
 * DateTime.MinValue and TimeSpan.MinValue as unset. Equality and hashing follow the wrapped
 * StockInfo, while ordering follows the symbol.
 */
using System;
using System.Collections.Generic;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using Exchange = LorraLin.Fix.Exchange;

namespace LorraLin.Interface.Core.Feeding
{
	class StockInfoSecurity : ISecurity, IComparable
	{
		/// <summary>
		/// Id is stored on the wrapper, not in StockInfo, so Equals ignores it and Clone copies it
		/// explicitly.
		/// </summary>
		int _id;
		StockInfo _info;
		/// <summary>
		/// The info is kept by reference with no null check, and most members read it without
		/// checking for null.
		/// </summary>
		public StockInfoSecurity( StockInfo info )
		{
			_info = info;
		}

		#region ISecurity Members

		public event Deleg<ISecurity, ISecurity> Updated;

		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Symbol
		{
			get { return _info.Symbol; }
			set { _info.Symbol = value; }
		}

		public string ShortDesc
		{
			get { return Symbol + "/" + ExchangeString; }
		}

		public string InternalRepresentation
		{
			get { return "EFFix: " + _info; }
		}

		public string Asset
		{
			get { return _info.Commodity.ToString(); }
		}

		public string SecurityID
		{
			get
			{
				// The literal "Unknown" is mapped to null, so callers see a single no-value case.
				return _info.SecurityID != "Unknown" ? _info.SecurityID : null;
			}
		}

		public string SecurityIDSource
		{
			get { return _info.SecurityIDSource != "Unknown" ? _info.SecurityIDSource : null; }
		}

		public string SecurityIDSourceFixCode
		{
			get { return SecurityIDSource; }
		}

		public string ISIN
		{
			get { return _info.ISIN; }
		}

		public string GroupId
		{
			get { return _info.QuotationGroup; }
		}

		public string UnderlyingSymbol
		{
			get { return _info.UnderlyingSymbol; }
		}

		public string UnderlyingIndex
		{
			get { return _info.UnderlyingIndex; }
		}

		public string SignalSource
		{
			get { return _info.UMDFchannel; }
		}

		public bool IsOption
		{
			get
			{
				// FutureOption matches here and in IsFuture, so a future option counts as both an
				// option and a future.
				switch ( _info.MarketSegment )
				{
					case MarketSegmentEF.Option:
					case MarketSegmentEF.FutureOption:
						return true;
				}

				return false;
			}
		}

		public bool IsFuture
		{
			get
			{
				switch ( _info.MarketSegment )
				{
					case MarketSegmentEF.Future:
					case MarketSegmentEF.FutureOption:
						return true;
				}

				return false;
			}
		}

		public bool IsDi
		{
			get { return _info.Commodity == Commodity.DI1; }
		}

		public bool IsFrc
		{
			get { return _info.Commodity == Commodity.FRC; }
		}

		public bool IsPxInPoints
		{
			get
			{
				switch ( _info.Commodity )
				{
					case Commodity.DI1:
					case Commodity.OC1:
					case Commodity.FRC:
						return true;
				}

				return false;
			}
		}

		public bool IsBvsp
		{
			get { return _info.Exchange == IxnoZa.Structures.Exchange.Bovespa; }
		}

		public bool IsBmf
		{
			get { return _info.Exchange == IxnoZa.Structures.Exchange.BMF; }
		}

		public bool NoMarketData
		{
			get { return _info.NoMarketData; }
		}

		public int? RoundLot
		{
			get { return _info.RoundLot; }
		}

		public int? DecimalDigits
		{
			get { return _info.TickSizeDenominator; }
			// The value must not be null, because .Value throws InvalidOperationException on null,
			// so this setter cannot clear the digits. It writes straight into the shared StockInfo
			// and raises no Updated.
			set { _info.TickSizeDenominator = value.Value; }
		}

		public double ContractMultiplier
		{
			get { return _info.ContractMultiplier; }
		}

		public double StrikePrice
		{
			get
			{
				float orig = _info.StrikePrice;
				if ( orig.GetType() == typeof( double ) )
					return orig;

				// Rounds the float strike to DecimalDigits places to drop noise left by widening
				// float to double. Example: 12.34f widens to about 12.34000015; with 2 digits the
				// multiplier is 100, Math.Round gives 1234, and the result is 12.34. Null or zero
				// digits return the widened value unchanged. Math.Round rounds exact halves to
				// even here.
				double retval = orig;
				int? decimalDigits = DecimalDigits;
				if ( decimalDigits != null && decimalDigits > 0 )
				{
					double multiplier = Math.Pow( 10.0, decimalDigits.Value );
					return Math.Round( retval * multiplier ) / multiplier;
				}

				return retval;
			}
		}

		public SecurityType SecurityType
		{
			get
			{
				switch ( _info.MarketSegment )
				{
					case MarketSegmentEF.Spot:
						return SecurityType.Cash;

					case MarketSegmentEF.Option:
					{
						// A call maps to Option, as every option of a FIX list does; a put maps to
						// OptionExc, the type UiSecurity.IsPut reads.
						if ( _info.OptionType == PutOrCall.Call )
							return SecurityType.Option;

						return SecurityType.OptionExc;
					}

					case MarketSegmentEF.Fractional:
						return SecurityType.Fractional;

					case MarketSegmentEF.Forward:
						return SecurityType.Forward;

					case MarketSegmentEF.Future:
						return SecurityType.Future;

					case MarketSegmentEF.FutureOption:
						return SecurityType.FutureOption;

					case MarketSegmentEF.Index:
						return SecurityType.Index;

					default:
						return SecurityType.Unknown;
				}
			}
		}

		public DateTime MaturityDate
		{
			get { return _info.MaturityDate; }
		}

		public Exchange Exchange
		{
			// Converted from the feed's exchange enum through Utils.ToLorralinFix, so the switches
			// below compare against LorraLin.Fix values.
			get { return Utils.ToLorralinFix( _info.Exchange ); }
		}

		public virtual string ExchangeString
		{
			get { return LorraLin.Fix.Util.ToSecurityExchangeString(Exchange); }
		}

		public TimeSpan StartOfTradingDay
		{
			get
			{
				// Precedence: the StockInfo's own start (only its time of day is used), then a
				// per-security value from Config.User, then the user's setting for the exchange.
				if ( _info.StartOfTradingDay != DateTime.MinValue )
					return _info.StartOfTradingDay.TimeOfDay;

				var retTime = Config.User.GetStartTime( _info );
				if ( retTime != TimeSpan.MinValue )
					return retTime;

				switch ( Exchange )
				{
					case Exchange.Bmf:
						return Config.User.EffectiveStartOfTradingDayBmf;

					case Exchange.Bovespa:
						return Config.User.EffectiveStartOfTradingDayBvsp;

					default:
						return Utils.Min( Config.User.EffectiveStartOfTradingDayBvsp, Config.User.EffectiveStartOfTradingDayBmf );
				}
			}
		}

		public string SafeStartOfTradingDaySource
		{
			get
			{
				// Checks the per-security user value before the StockInfo's own start, which is
				// labelled Resources.SecurityInfo. The exchange labels that follow use the same
				// rules as in Security.
				var retTime = Config.User.GetStartTime( _info );
				if ( retTime != TimeSpan.MinValue )
					return Config.User.GetStartTimeSource( _info );

				if ( _info.StartOfTradingDay != DateTime.MinValue )
					return Resources.SecurityInfo;

				switch ( Exchange )
				{
					case Exchange.Bmf:
					{
						if ( Config.User.EffectiveStartOfTradingDayDirectBmf != TimeSpan.MinValue )
							return Resources.ConfigRefTime + " BM&F";

						if ( Config.Application.StartOfTradingDayBMF != TimeSpan.MinValue )
							return TimeUpdate.RobotConfigText + " BM&F";
					}
					break;

					case Exchange.Bovespa:
					{
						if ( Config.User.EffectiveStartOfTradingDayBvsp != TimeSpan.MinValue )
							return Resources.ConfigRefTime + " BVSP";

						if ( Config.Application.StartOfTradingDay != TimeSpan.MinValue )
							return TimeUpdate.RobotConfigText + " BVSP";
					}
					break;

					default:
					{
						if ( Config.User.EffectiveStartOfTradingDayBvsp != TimeSpan.MinValue ||
						     Config.User.EffectiveStartOfTradingDayDirectBmf != TimeSpan.MinValue )
							return Resources.ConfigRefTime;

						if ( Config.Application.StartOfTradingDay != TimeSpan.MinValue ||
						     Config.Application.StartOfTradingDayBMF != TimeSpan.MinValue )
							return string.Format( "{0} (?)", TimeUpdate.RobotConfigText );
					}
					break;
				}

				return "?";
			}
		}

		public TimeSpan EndOfTradingDay
		{
			get
			{
				// Uses the time of day of the StockInfo's end when it is set, otherwise the
				// application-wide end.
				if ( _info.EndOfTradingDay != DateTime.MinValue )
					return _info.EndOfTradingDay.TimeOfDay;

				return Config.Application.EndOfTradingDay;
			}
		}

		public TimeSpan SafeEndOfTradingDay
		{
			get
			{
				// Precedence: the per-security user end time, then the StockInfo's effective end,
				// then the user's end for the exchange. SafeEndOfTradingDaySource names its source
				// in the same order.
				var retTime = Config.User.GetEndTime( _info );
				if ( retTime != TimeSpan.MinValue )
					return retTime;

				if ( _info.EffectiveEndOfTradingDay != DateTime.MinValue )
					return _info.EffectiveEndOfTradingDay.TimeOfDay;

				switch ( Exchange )
				{
					case Exchange.Bmf:
						return Config.User.EffectiveEndOfTradingDayBmf;

					case Exchange.Bovespa:
						return Config.User.EffectiveEndOfTradingDayBvsp;

					default:
						return Utils.Min( Config.User.EffectiveEndOfTradingDayBvsp, Config.User.EffectiveEndOfTradingDayBmf );
				}
			}
		}

		public TimeSpan SafeStartOfTradingDay
		{
			get
			{
				// Unlike StartOfTradingDay, this ignores the StockInfo's own start time and goes
				// straight from the per-security user value to the exchange setting.
				var retTime = Config.User.GetStartTime( _info );
				if ( retTime != TimeSpan.MinValue )
					return retTime;

				switch ( Exchange )
				{
					case Exchange.Bmf:
						return Config.User.EffectiveStartOfTradingDayBmf;

					case Exchange.Bovespa:
						return Config.User.EffectiveStartOfTradingDayBvsp;

					default:
						return Utils.Min( Config.User.EffectiveStartOfTradingDayBvsp, Config.User.EffectiveStartOfTradingDayBmf );
				}
			}
		}

		public string SafeEndOfTradingDaySource
		{
			get
			{
				var retTime = Config.User.GetEndTime( _info );
				if ( retTime != TimeSpan.MinValue )
					return Config.User.GetEndTimeSource( _info );

				if ( _info.EffectiveEndOfTradingDay != DateTime.MinValue )
					return Resources.SecurityInfo;

				switch ( Exchange )
				{
					case Exchange.Bmf:
					{
						if ( Config.User.EffectiveEndOfTradingDayDirectBmf != TimeSpan.MinValue )
							return Resources.ConfigRefTime + " BM&F";

						if ( Config.Application.EffectiveEndOfTradingDay != TimeSpan.MinValue )
							return TimeUpdate.RobotConfigText + " BM&F";
					}
					break;

					case Exchange.Bovespa:
					{
						if ( Config.User.EffectiveEndOfTradingDayDirectBvsp != TimeSpan.MinValue )
							return Resources.ConfigRefTime + " BVSP";

						if ( Config.Application.EffectiveEndOfTradingDay != TimeSpan.MinValue )
							return TimeUpdate.RobotConfigText + " BVSP";
					}
					break;

					default:
					{
						if ( Config.User.EffectiveEndOfTradingDayDirectBvsp != TimeSpan.MinValue ||
						     Config.User.EffectiveEndOfTradingDayDirectBmf != TimeSpan.MinValue )
							return Resources.ConfigRefTime;

						if ( Config.Application.EffectiveEndOfTradingDay != TimeSpan.MinValue ||
						     Config.Application.EffectiveEndOfTradingDay != TimeSpan.MinValue )
							return string.Format( "{0} (?)", TimeUpdate.RobotConfigText );
					}
					break;
				}

				return "?";
			}
		}

		public System.Collections.Generic.IEnumerable<string> UnderlyingSymbols
		{
			get
			{
				// An iterator, so nothing runs until enumeration, and each enumeration reads the
				// current _info. It yields in a fixed order: underlying symbol, BMF underlying,
				// underlying index, forced underlyings, then long and short futures. The first
				// three skip null or empty strings, the rest skip only null, and duplicates across
				// sources are kept.
				if ( !string.IsNullOrEmpty( _info.UnderlyingSymbol ) )
					yield return _info.UnderlyingSymbol;

				if ( !string.IsNullOrEmpty( _info.UnderlyingSymbolBMF ) )
					yield return _info.UnderlyingSymbolBMF;

				if ( !string.IsNullOrEmpty( _info.UnderlyingIndex ) )
					yield return _info.UnderlyingIndex;

				if ( _info.ForcedUnderlyings != null )
				{
					foreach ( var symbol in _info.ForcedUnderlyings )
					{
						yield return symbol;
					}
				}

				if ( _info.FutureLong != null )
					yield return _info.FutureLong;

				if ( _info.FutureShort != null )
					yield return _info.FutureShort;
			}
		}

		public double MinPriceIncrement
		{
			get
			{
				// Returns double.MinValue when there is no info. With digits set, the increment is
				// rounded to that many places: for example, 0.0100000002 with 2 digits gives 0.01.
				// With digits null, the stored value is returned as is.
				if ( _info == null )
					return double.MinValue;

				int? digits = DecimalDigits;
				double ret = _info.MinPriceIncrement;
				if ( digits != null )
					ret = Math.Round( _info.MinPriceIncrement, digits.Value );

				return ret;
			}
		}

		public double PricePercentLimit
		{
			get { return _info.PricePercentLimit; }
		}

		public long Position
		{
			get { return _info.Position; }
		}

		public bool AllowNegativePx
		{
			// Inverts the feed's NoNegativePrice flag.
			get { return !_info.NoNegativePrice; }
		}

		#endregion

		public StockInfo Info
		{
			get { return _info; }
			set
			{
				// _info is replaced before the comparison, so the new record is in place whatever
				// follows. An equal record raises nothing, while a null oldInfo still raises the
				// event with an old wrapper holding null. The handler is copied to a local so one
				// removed between the check and the call is not invoked as null. The old wrapper
				// has Id 0 because only the info is passed.
				var oldInfo = _info;
				_info = value;
				if ( oldInfo != null && oldInfo.Equals( value ) )
					return;

				var updated = Updated;
				if ( updated != null )
				{
					var old = new StockInfoSecurity( oldInfo );
					updated( this, old );
				}
			}
		}

		#region ICloneable Members

		public object Clone()
		{
			// The copy wraps the object returned by StockInfo.Clone rather than this instance's
			// StockInfo, keeps the Id, and carries no Updated subscribers.
			var ret = new StockInfoSecurity( (StockInfo) _info.Clone() );
			ret.Id = Id;
			return ret;
		}

		public override string ToString()
		{
			return _info.ToString();
		}

		public override bool Equals( object obj )
		{
			// Equality and the hash code both defer to StockInfo, so two wrappers with different
			// Ids but equal records compare equal and hash alike.
			var ssec = obj as StockInfoSecurity;
			if ( ssec == null )
				return false;

			return _info.Equals( ssec._info );
		}

		public override int GetHashCode()
		{
			return _info.GetHashCode();
		}

		#endregion

		#region IComparable Members

		public int CompareTo( object other )
		{
			// other must be a non-null ISecurity: any other type throws InvalidCastException at
			// the cast, and null fails at ss.Symbol. Symbols compare ignoring case, so "abc4" and
			// "ABC4" sort as equal.
			var ss = (ISecurity) other;
			return string.Compare( Symbol, ss.Symbol, true );
		}

		#endregion
	}
}
