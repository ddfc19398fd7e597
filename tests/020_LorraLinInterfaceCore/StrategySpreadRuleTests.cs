/*
 * Checks that the difference and ratio spread rules turn a two-leg fill into the coefficient the
 * spread traded at. The fill is a sell at 27.20 on the first symbol and a buy at 61.48 on the
 * second. Both tests build the same order with TwoLegs and the same fills with Legs, so only the
 * rule and the inversion flag change.
 */
using IxnoZa.Structures;
using LorraLin.Fix;
using LorraLin.Interface.Core.Robot.Strategy;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>The spread rules of the robot strategies: the coefficient a two-leg spread executes at, from the legs' prices.</summary>
	public class StrategySpreadRuleTests
	{
		/// <summary>
		/// Indexes 0 and 1 follow the order of Symbols, so the first symbol is always the sold leg.
		/// </summary>
		static ExecutionList Legs(VirtualOrder vo, decimal sellPx, decimal buyPx)
		{
			var execs = new ExecutionList(vo.Symbols);
			execs[0] = new SimpleExecution(vo.Symbols[0], Side.Sell, sellPx);
			execs[1] = new SimpleExecution(vo.Symbols[1], Side.Buy, buyPx);
			return execs;
		}

		static VirtualOrder TwoLegs(bool inverted)
		{
			var vo = new VirtualOrder { InvertOnInterface = inverted };
			vo.Symbols.Add("PETR4");
			vo.Symbols.Add("VALE3");
			return vo;
		}

		[Theory]
		[InlineData(false, 34.28)]
		[InlineData(true, -34.28)]
		public void Difference_spread_is_the_second_leg_less_the_first(bool inverted, double expected)
		{
			var vo = TwoLegs(inverted);
			string description;
			// Without inversion, 61.48 - 27.20 = 34.28; InvertOnInterface flips the sign to
			// -34.28.
			Assert.Equal((decimal)expected, new DifSpread(vo).GetExecCoef(Legs(vo, 27.20m, 61.48m), out description));
		}

		[Fact]
		public void Ratio_spread_divides_the_legs_rounded_to_their_tick_places()
		{
			var vo = TwoLegs(false);
			string description;
			// 61.48 / 27.20 = 2.26029..., rounded to 2 + 2 places (no symbol info: 2 each).
			Assert.Equal(2.2603m, new RatioSpread(vo).GetExecCoef(Legs(vo, 27.20m, 61.48m), out description));
		}
	}
}
