using System;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class CoreOptionsCalculatorTests
	{
		/// <summary>
		/// An at-the-money option, 126 of 252 work days to maturity, 10% a year (discrete): its
		/// Black-Scholes price at 25% volatility, worked out here, gives back 25% and the delta.
		/// </summary>
		[Theory]
		[InlineData(PutOrCall.Call)]
		[InlineData(PutOrCall.Put)]
		public void Implied_volatility_and_delta_match_black_scholes(PutOrCall type)
		{
			double s = 100, k = 100, t = 0.5, r = Math.Log(1.10), sigma = 0.25;
			double d1 = (Math.Log(s / k) + (r + sigma * sigma / 2) * t) / (sigma * Math.Sqrt(t));
			double d2 = d1 - sigma * Math.Sqrt(t);
			double price = type == PutOrCall.Call
				? s * N(d1) - k * Math.Exp(-r * t) * N(d2)
				: k * Math.Exp(-r * t) * N(-d2) - s * N(-d1);
			// The put's delta is given as its magnitude, N(-d1).
			double delta = type == PutOrCall.Call ? N(d1) : N(-d1);

			var calc = new OptionsCalculator("OPT", "STK")
			{
				OptionInfo = new StockInfo { StrikePrice = 100, OptionType = type },
				WorkDaysToMaturity = 126,
				DiscreetRate = 10,
				StockPrice = 100,
				OptionPrice = (float)price,
			};

			Assert.Equal(sigma, calc.ComputeVolatility(), 3);
			Assert.True(calc.ComputeGreeks(out float d, out _, out _, out _, out _, (float)sigma));
			Assert.Equal(delta, d, 3);
		}

		/// <summary>Standard normal distribution (Abramowitz and Stegun 26.2.17).</summary>
		static double N(double x)
		{
			double t = 1 / (1 + 0.2316419 * Math.Abs(x));
			double poly = t * (0.319381530 + t * (-0.356563782 + t * (1.781477937 + t * (-1.821255978 + t * 1.330274429))));
			double tail = Math.Exp(-x * x / 2) / Math.Sqrt(2 * Math.PI) * poly;
			return x >= 0 ? 1 - tail : tail;
		}
	}
}
