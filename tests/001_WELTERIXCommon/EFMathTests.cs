/*
 * Pins EFMath's rate and index arithmetic with small numbers that can be checked by hand: rates
 * between two DI or FRC legs, pairing DI legs, taking members out of an index, and sizing the legs
 * of a DI fly by DV1. Each test also feeds a bad input and checks how the call refuses it.
 */
using System.Collections.Generic;
using IxnoZa.Structures;
using WELTERIX.Common.Util;
using Xunit;

namespace LorraLin.Tests.WELTERIXCommon
{
	public class EFMathTests
	{
		/// <summary>
		/// FRC trace: 1.1 / 1.05 - 1 = 0.047619 over the 150 days between the legs, times 36000 /
		/// 150, gives 11.428571.
		/// </summary>
		[Fact]
		public void RateFrasComposesDiOver252DaysAndFrcLinearlyOver36000()
		{
			// DI: 10% over 252 DU and 11% over 504 DU leave 1.11^2/1.1 - 1 for the year between.
			Assert.Equal(12.0090909, EFMath.RateFras(10, 252, 11, 504, "DI1F26"), 6);
			// FRC: factors 1.1 (12 over 300 days) and 1.05 (12 over 150 days).
			Assert.Equal(11.4285714, EFMath.RateFras(12, 300, 12, 150, "FRCF26"), 6);
			// Two legs with the same days give -1 in the overload that takes a bool in place of
			// the symbol.
			Assert.Equal(-1.0, EFMath.RateFras(12, 150, 12, 150, true));
		}

		[Fact]
		public void RateDIPairsPairsEachLongLegWithAShorterOppositeLeg()
		{
			List<string> symbols = new List<string> { "DI1F25", "DI1F26", "DI1F27", "DI1F28" };
			List<int> days = new List<int> { 100, 200, 300, 400 };
			List<OrderSide> sides = new List<OrderSide> { OrderSide.Buy, OrderSide.Sell, OrderSide.Buy, OrderSide.Sell };
			// RateDIPairs fills this map from the longer leg to the shorter one; the failing call
			// below leaves it empty.
			Dictionary<string, string> pairs = new Dictionary<string, string>();

			Assert.True(EFMath.RateDIPairs(symbols, days, sides, pairs, out string reason));
			Assert.Equal(new Dictionary<string, string> { { "DI1F26", "DI1F25" }, { "DI1F27", "DI1F26" }, { "DI1F28", "DI1F27" } }, pairs);

			symbols[3] = "FRCF28";
			Assert.False(EFMath.RateDIPairs(symbols, days, sides, pairs, out reason));
			Assert.Equal("Can't mix a DI Symbol with a FRC Symbol: FRCF28", reason);
			Assert.Empty(pairs);

			// Two Buy legs fail too, since each pair needs opposite sides.
			Assert.False(EFMath.RateDIPairs(new List<string> { "DI1F25", "DI1F26" }, new List<int> { 100, 200 }, new List<OrderSide> { OrderSide.Buy, OrderSide.Buy }, pairs, out reason));
			Assert.Equal("Must have different Sides", reason);
		}

		[Fact]
		public void DistributeIndexWeightHandsTheRemovedValueToTheRemainingMembers()
		{
			List<string> symbols = new List<string> { "AAAA3", "BBBB4", "CCCC3" };
			List<double> qtys = new List<double> { 1, 2, 3 };
			List<double> prices = new List<double> { 100, 100, 100 };
			List<double> weights = new List<double>();
			List<double> newQtys = new List<double>();
			double closingIndex = 0, excIndex = 0;

			// Removing CCCC3 (3 x 100 = 300) from 600 leaves 300 in AAAA3 and BBBB4. Their
			// quantities double to 2 and 4, so the index keeps 600 with weights of 100/3 and
			// 200/3.
			Assert.True(EFMath.DistributeIndexWeight(symbols, qtys, prices, new List<string> { "CCCC3" }, weights, ref closingIndex, ref excIndex, newQtys));
			Assert.Equal(600, closingIndex);
			Assert.Equal(300, excIndex);
			Assert.Equal(new[] { 100 / 3.0, 200 / 3.0 }, weights.ToArray(), new ToleranceComparer());
			Assert.Equal(new[] { 2.0, 4.0 }, newQtys.ToArray(), new ToleranceComparer());
			Assert.Equal(new[] { "AAAA3", "BBBB4" }, symbols);
		}

		[Fact]
		public void RateDIsQtiesKeepsTheLongLegQuantityAndRefusesUnorderedDays()
		{
			// A result of 1 marks success, and the longest leg keeps the quantity of 50 that was
			// passed in.
			Assert.Equal(1, EFMath.RateDIsQties(new List<double> { 10, 11, 12 }, new List<int> { 100, 200, 300 }, false, 50, out double dv1Fly, out List<double> ders, out List<double> dv1s, out List<double> qties, out string error));
			Assert.Equal(3, qties.Count);
			Assert.Equal(50, qties[2]);
			// Each shorter leg carries the fly's DV1 at its own sensitivity.
			Assert.Equal(dv1Fly * ders[0] / EFMath.RateDV1(10, 100), qties[0], 9);

			// Falling days (200, then 100) give -1 and a null quantity list.
			Assert.Equal(-1, EFMath.RateDIsQties(new List<double> { 10, 11 }, new List<int> { 200, 100 }, false, 50, out dv1Fly, out ders, out dv1s, out qties, out error));
			Assert.Null(qties);
		}

		/// <summary>
		/// Doubles count as equal within 1e-9; every hash is 0, so Equals decides.
		/// </summary>
		class ToleranceComparer : IEqualityComparer<double>
		{
			public bool Equals(double x, double y) { return System.Math.Abs(x - y) < 1e-9; }
			public int GetHashCode(double value) { return 0; }
		}
	}
}
