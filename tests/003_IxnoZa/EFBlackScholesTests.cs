/*
 * Checks EFBlackScholes on the textbook case: prices, the two inversions (implied volatility and
 * implied stock price) and the greeks. Every call gets the same N, built as NormalDist(0, 1). The
 * inversions and the greeks report success through a ref flag, and the tests assert on that flag
 * as well as on the values.
 */
using IxnoZa.Structures;
using IxnoZa.Util;
using Xunit;

namespace LorraLin.Tests.IxnoZa
{
	public class EFBlackScholesTests
	{
		// S = K = 100, r = 5%, sigma = 20%, one year, no payout: call 10.4506, put 5.5735.
		private static readonly NormalDist N = new NormalDist(0, 1);

		[Fact]
		public void PricesTheTextbookCallAndPut()
		{
			Assert.Equal(10.4506, EFBlackScholes.BSPrice(100, 0.2, 1, 1, 100, 0.05, 0, PutOrCall.Call, N), 4);
			Assert.Equal(5.5735, EFBlackScholes.BSPrice(100, 0.2, 1, 1, 100, 0.05, 0, PutOrCall.Put, N), 4);
		}

		[Fact]
		public void ImpliedVolatilityRecoversTheSigmaThatPricedTheOption()
		{
			bool ok = false;
			// The known call price goes in where a volatility would. The sigma that produced that
			// price must come back within three decimals.
			double sigma = EFBlackScholes.BSVolatility(100, 10.4506, 1, 1, 100, 0.05, 0, PutOrCall.Call, N, ref ok);
			Assert.True(ok);
			Assert.Equal(0.2, sigma, 3);

			// No volatility gives a price of zero, so the search must report failure through ok.
			EFBlackScholes.BSVolatility(100, 0, 1, 1, 100, 0.05, 0, PutOrCall.Call, N, ref ok);
			Assert.False(ok);
		}

		[Fact]
		public void ImpliedStockPriceRecoversTheUnderlying()
		{
			bool ok = false;
			// Given the call price and sigma 0.2, the underlying that produced the price comes
			// back within one decimal.
			double stock = EFBlackScholes.BSStockPrice(101, 0.2, 10.4506, 1, 1, 100, 0.05, 0, PutOrCall.Call, N, ref ok);
			Assert.True(ok);
			Assert.Equal(100, stock, 1);
		}

		[Fact]
		public void GreeksOfTheTextbookCall()
		{
			bool ok = false;
			float delta, gamma, vega, rho, theta;
			EFBlackScholes.ComputeGreeks(out delta, out gamma, out vega, out rho, out theta, 100, 1, 1, 100, 0.05, 0, PutOrCall.Call, N, 0.2, ref ok);
			Assert.True(ok);
			Assert.Equal(0.6368, delta, 4);
			Assert.Equal(0.018762, gamma, 5);
			Assert.Equal(37.524, vega, 2);

			// Only the argument that was 0 in the valid call changes, to 0.06. ok was true from
			// the previous call, so its false value here comes from this call, which also leaves
			// delta at 0.
			EFBlackScholes.ComputeGreeks(out delta, out gamma, out vega, out rho, out theta, 100, 1, 1, 100, 0.05, 0.06, PutOrCall.Call, N, 0.2, ref ok);
			Assert.False(ok);
			Assert.Equal(0f, delta);
		}
	}
}
