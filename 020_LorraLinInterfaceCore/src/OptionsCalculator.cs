using System;
using IxnoZa.Structures;
using IxnoZa.Util;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Black-Scholes figures of one option (EFBlackScholes): its implied volatility from the
	/// option and underlying prices, and its greeks at a volatility. Strike and type come from the
	/// option's info; time is work days to maturity over 252 (counted from CurrentDateTime as the
	/// tickets count them, unless WorkDaysToMaturity is set); the rate is the annual discrete rate
	/// in percent (DiscreetRate), used in its continuous form.
	/// </summary>
	public class OptionsCalculator
	{
		const float WorkDaysPerYear = 252f;

		StockInfo _optionInfo;
		int? _workDaysToMaturity;
		string _workDaysCalculationDescription;

		public OptionsCalculator()
		{
			CurrentDateTime = DateTime.Now;
			PrintTrace = true;
		}

		public OptionsCalculator(string optionSymbol, string underlyingSymbol)
			: this()
		{
			OptionSymbol = optionSymbol;
			UnderlyingSymbol = underlyingSymbol;
		}

		string _optionSymbol;

		public string OptionSymbol
		{
			get { return _optionSymbol; }
			set
			{
				_optionSymbol = value;
				_optionInfo = null;
			}
		}
		public string UnderlyingSymbol { get; set; }
		public DateTime CurrentDateTime { get; set; }
		public float DiscreetRate { get; set; }
		public float StockPrice { get; set; }
		public float OptionPrice { get; set; }

		/// <summary>
		/// Book side the underlying price was taken from (None for last prices).
		/// </summary>
		public OrderSide StockSide { get; set; }

		/// <summary>
		/// Whether the computations are traced to the log.
		/// </summary>
		public bool PrintTrace { get; set; }

		/// <summary>
		/// Info of the option; looked up by OptionSymbol unless set.
		/// </summary>
		public StockInfo OptionInfo
		{
			get
			{
				if (_optionInfo == null && !string.IsNullOrEmpty(OptionSymbol))
					_optionInfo = DataManager.GetInfo(OptionSymbol);
				return _optionInfo;
			}
			set { _optionInfo = value; }
		}

		/// <summary>
		/// Strike of the option, -1 when its info is unknown.
		/// </summary>
		public float StrikePrice
		{
			get { return OptionInfo == null ? -1f : OptionInfo.StrikePrice; }
		}

		public PutOrCall OptionType
		{
			get { return OptionInfo == null ? default(PutOrCall) : OptionInfo.OptionType; }
		}

		/// <summary>
		/// Work days to the option's maturity (-1 when unknown).
		/// </summary>
		public int WorkDaysToMaturity
		{
			get
			{
				if (_workDaysToMaturity.HasValue)
					return _workDaysToMaturity.Value;
				if (OptionInfo == null)
					return -1;
				string description = string.Empty;
				int days = OrderFormUtils.CalcAutoWorkDays(OptionInfo, CurrentDateTime, null, ref description);
				_workDaysCalculationDescription = description;
				return days;
			}
			set
			{
				_workDaysToMaturity = value;
				_workDaysCalculationDescription = null;
			}
		}

		/// <summary>
		/// How the work days were counted (shown as a tool tip).
		/// </summary>
		public string WorkDaysCalculationDescription
		{
			get
			{
				if (!_workDaysToMaturity.HasValue && _workDaysCalculationDescription == null)
				{
					int days = WorkDaysToMaturity;
				}
				return _workDaysCalculationDescription;
			}
		}

		public float NormalizedWorkDays
		{
			get { return NormalizeWorkDays(WorkDaysToMaturity); }
		}

		public float SqrtNormalizedWorkDays
		{
			get { return (float)Math.Sqrt(Math.Max(0f, NormalizedWorkDays)); }
		}

		public float ContinuousRate
		{
			get { return ToContinuousRate(DiscreetRate); }
		}

		/// <summary>
		/// Work days as a fraction of a year of 252 work days.
		/// </summary>
		public static float NormalizeWorkDays(int workDays)
		{
			return workDays / WorkDaysPerYear;
		}

		/// <summary>
		/// Continuous form of an annual discrete rate in percent: ln(1 + r/100).
		/// </summary>
		public static float ToContinuousRate(float discreetRate)
		{
			return (float)WorkDays.ToContinuousRate(discreetRate);
		}

		public bool CanComputeVolatility()
		{
			return StrikePrice > 0 && StockPrice > 0 && OptionPrice > 0 && WorkDaysToMaturity > 0;
		}

		/// <summary>
		/// Implied volatility (0.25 is 25%), or -1 when there is none.
		/// </summary>
		public double ComputeVolatility()
		{
			if (!CanComputeVolatility())
			{
				Trace("OptionsCalculator.ComputeVolatility: not enough data ({0})", Describe());
				return -1;
			}
			bool isResult = true;
			double vol = EFBlackScholes.BSVolatility(StockPrice, OptionPrice, NormalizedWorkDays, SqrtNormalizedWorkDays,
				StrikePrice, ContinuousRate, 0, OptionType, new NormalDist(0, 1), ref isResult);
			Trace("OptionsCalculator.ComputeVolatility({0}) = {1} (found: {2})", Describe(), vol, isResult);
			return isResult ? vol : -1;
		}

		/// <summary>
		/// Greeks at volatility sigma; false when they cannot be computed.
		/// </summary>
		public bool ComputeGreeks(out float delta, out float gamma, out float vega, out float rho, out float theta, float sigma)
		{
			bool isResult = StrikePrice > 0 && StockPrice > 0 && WorkDaysToMaturity > 0;
			if (!isResult)
			{
				delta = gamma = vega = rho = theta = 0;
				return false;
			}
			EFBlackScholes.ComputeGreeks(out delta, out gamma, out vega, out rho, out theta, StockPrice, NormalizedWorkDays, SqrtNormalizedWorkDays,
				StrikePrice, ContinuousRate, 0, OptionType, new NormalDist(0, 1), sigma, ref isResult);
			Trace("OptionsCalculator.ComputeGreeks({0}, sigma={1}) = delta {2} gamma {3} vega {4} rho {5} theta {6} (ok: {7})",
				Describe(), sigma, delta, gamma, vega, rho, theta, isResult);
			return isResult;
		}

		string Describe()
		{
			return string.Format("option={0} underlying={1} stock={2} option px={3} strike={4} type={5} work days={6} rate={7}",
				OptionSymbol, UnderlyingSymbol, StockPrice, OptionPrice, StrikePrice, OptionType, WorkDaysToMaturity, DiscreetRate);
		}

		void Trace(string format, params object[] args)
		{
			if (PrintTrace && LorraLin.Logging.Log.HasTrace)
				LorraLin.Logging.Log.Trace(format, args);
		}
	}
}
