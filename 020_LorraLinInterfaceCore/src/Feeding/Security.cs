/*
 * Implements ISecurity as a small in-memory record holding only an id, symbol, decimal digit count
 * and exchange, while almost every other member returns a fixed default such as null, false, zero
 * or a MinValue. Trading-day times and their source labels come from Config.Application and
 * Config.User, chosen by the exchange, with TimeSpan.MinValue read as an unset value. Changes to
 * Symbol and DecimalDigits go through AssignValue, which raises Updated with a copy of the prior
 * state made by the copy constructor. Id and the constructors write fields with no event.
 */
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using System;

namespace LorraLin.Interface.Core.Feeding
{
	class Security : ISecurity
	{
		/// <summary>
		/// Starts at int.MinValue until a caller assigns it; the Id setter raises no Updated event,
		/// unlike the Symbol and DecimalDigits setters.
		/// </summary>
		int _id = int.MinValue;
		string _symbol;
		int? _decimalDigits;
		Exchange _exchange;
		public Security()
		{
		}

		/// <summary>
		/// Writes the fields directly, so no Updated event fires during construction, and
		/// DecimalDigits stays null.
		/// </summary>
		public Security( string symbol, Exchange exchange )
		{
			_symbol = symbol;
			_exchange = exchange;
		}

		/// <summary>
		/// Clone uses this copy, and AssignValue uses it to snapshot the old state. Symbol goes
		/// through AssignValue, but a new instance has no subscribers yet, so no event fires. A
		/// null DecimalDigits becomes 2 in the copy, so a snapshot of a security with no digits
		/// reports 2.
		/// </summary>
		public Security( Security other )
		{
			Id = other.Id;
			Symbol = other.Symbol;
			_decimalDigits = other.DecimalDigits ?? 2;
			_exchange = other.Exchange;
		}

		/// <summary>
		/// Raised with this instance and a copy of its previous state, only after Symbol or
		/// DecimalDigits actually changes value.
		/// </summary>
		public event Deleg<ISecurity, ISecurity> Updated;

		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Symbol
		{
			get { return _symbol; }
			set { AssignValue( ref _symbol, value ); }
		}

		public string ShortDesc
		{
			get { return Symbol + "/" + ExchangeString; }
		}

		public string InternalRepresentation
		{
			get { return string.Format( "{0} sym={1} digits={2} exc={3}", _id, _symbol, _decimalDigits, _exchange ); }
		}

		public string SecurityID
		{
			get { return null; }
		}

		public string SecurityIDSource
		{
			get { return null; }
		}

		public string SecurityIDSourceFixCode
		{
			get { return null; }
		}

		public string ISIN
		{
			get { return null; }
		}

		public string GroupId
		{
			get { return null; }
		}

		public string UnderlyingSymbol
		{
			get { return null; }
		}

		public string UnderlyingIndex
		{
			get { return null; }
		}

		public string SignalSource
		{
			get { return null; }
		}

		public bool IsOption
		{
			get { return false; }
		}

		public bool IsFuture
		{
			get { return false; }
		}

		public bool IsDi
		{
			get { return "DI1" == Asset; }
		}

		public bool IsOc1
		{
			get { return "OC1" == Asset; }
		}

		public bool IsFrc
		{
			get { return "FRC" == Asset; }
		}

		public bool NoMarketData
		{
			get { return false; }
		}

		public string Asset
		{
			get { return null; }
		}

		public bool IsPxInPoints
		{
			get
			{
				// Asset is always null in this class, so the switch takes the default branch and
				// returns false.
				string asset = Asset;
				switch ( asset )
				{
					case "DI1":
					case "OC1":
					case "FRC":
						return true;

					default:
						return false;
				}
			}
		}

		public bool IsBvsp
		{
			get { return _exchange == Exchange.Bovespa; }
		}

		public bool IsBmf
		{
			get { return _exchange == Exchange.Bmf; }
		}

		public int? RoundLot
		{
			get { return null; }
		}

		public int? DecimalDigits
		{
			get { return _decimalDigits; }
			set { AssignValue( ref _decimalDigits, value ); }
		}

		public double ContractMultiplier
		{
			get { return 1; }
		}

		public double StrikePrice
		{
			get { return double.MinValue; }
		}

		public double MinPriceIncrement
		{
			get { return double.MinValue; }
		}

		public double PricePercentLimit
		{
			get { return double.MinValue; }
		}

		public SecurityType SecurityType
		{
			get { return SecurityType.Unknown; }
		}

		public DateTime MaturityDate
		{
			get { return DateTime.MinValue; }
		}

		public Exchange Exchange
		{
			get { return _exchange; }
		}

		public string ExchangeString
		{
			get { return Exchange.ToSecurityExchangeString(); }
		}

		public TimeSpan StartOfTradingDay
		{
			get
			{
				// Bmf and Bovespa each read their own application setting; any other exchange
				// combines both settings through Utils.Min.
				switch ( Exchange )
				{
					case Exchange.Bmf:
						return Config.Application.StartOfTradingDayBMF;

					case Exchange.Bovespa:
						return Config.Application.StartOfTradingDay;

					default:
						return Utils.Min( Config.Application.StartOfTradingDay, Config.Application.StartOfTradingDayBMF );
				}
			}
		}

		public TimeSpan EndOfTradingDay
		{
			get { return Config.Application.EndOfTradingDay; }
		}

		public TimeSpan SafeEndOfTradingDay
		{
			get
			{
				// Same exchange selection as StartOfTradingDay, but it reads the user's effective
				// end times instead of the application settings.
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
				// A per-security value from Config.User wins. TimeSpan.MinValue there means no
				// value is set, and only then is the label chosen by exchange.
				var retTime = Config.User.GetStartTime( this );
				if ( retTime != TimeSpan.MinValue )
					return Config.User.GetStartTimeSource( this );

				// For a known exchange, the user reference setting is named first and the robot
				// configuration second, each with the exchange as a suffix. Any other exchange
				// gets a label with no suffix, and its robot case is marked "(?)". If nothing is
				// set, the case breaks out and "?" is returned.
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

		public string SafeEndOfTradingDaySource
		{
			get
			{
				// Same order as SafeStartOfTradingDaySource: a per-security end time first, then
				// the exchange settings, then "?".
				var retTime = Config.User.GetEndTime( this );
				if ( retTime != TimeSpan.MinValue )
					return Config.User.GetEndTimeSource( this );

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
				// Builds a fresh empty list on each call.
				System.Collections.Generic.List<string> empty = new System.Collections.Generic.List<string>();
				return empty;
			}
		}

		public long Position
		{
			get { return 0; }
		}

		public bool AllowNegativePx
		{
			get { return false; }
		}

		/// <summary>
		/// The clone carries no Updated subscribers, and it gets 2 digits when this instance has
		/// none.
		/// </summary>
		public object Clone()
		{
			return new Security( this );
		}

		/// <summary>
		/// The snapshot is taken before the assignment so the handler receives the prior value, and
		/// it is built only when someone is subscribed. Example: DecimalDigits going from 2 to 4
		/// raises Updated with this at 4 and old at 2. Setting 4 again returns early with no event.
		/// </summary>
		void AssignValue( ref int? targetValue, int? value )
		{
			if ( value == targetValue )
				return;

			Security old = null;
			if ( Updated != null )
				old = new Security( this );
			targetValue = value;
			if ( Updated != null )
				Updated( this, old );
		}

		/// <summary>
		/// String twin of the int? overload. The == operator compares string contents, so assigning
		/// an equal string raises nothing.
		/// </summary>
		void AssignValue( ref string targetValue, string value )
		{
			if ( value == targetValue )
				return;

			Security old = null;
			if ( Updated != null )
				old = new Security( this );
			targetValue = value;
			if ( Updated != null )
				Updated( this, old );
		}
	}
}
