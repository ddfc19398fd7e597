using System.Collections.Generic;
using System.Linq;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Strategy;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The strategy of a robot order (its coefficient from executions) and the executions of its
	/// legs from the exchange orders it sent.
	/// </summary>
	internal static partial class DataManager
	{
		/// <summary>
		/// The strategy of the order by its kind (and spread method); null with the reason when
		/// the kind has no strategy here.
		/// </summary>
		public static IStrategy GetStrategy(VirtualOrder vo, out string error)
		{
			error = null;
			if (vo == null)
			{
				error = Resources.EmptyValue;
				return null;
			}
			UiStrategy strategy = Utils.GetUiStrategy(vo);
			IRegistry context = ClientManager.RobotClient.Context;
			switch (strategy)
			{
				case UiStrategy.CashCarryIndex:
				case UiStrategy.CashCarryBasket:
				case UiStrategy.CashCarryTwap:
					return new CashCarry(vo, context);
				case UiStrategy.LinearGradient:
					return new LinearGradientStrategy(vo, context);
				case UiStrategy.PortfolioUpdate:
					return new PortfolioUpdateStrategy(vo, context);
			}
			if (Utils.IsPureMultileg(strategy))
				return new MultilegStrategy(vo, context);
			if (Utils.IsTwoLegSpread(strategy))
			{
				switch (vo.SpreadMethod)
				{
					case SpreadMethod.Difference:
					case SpreadMethod.ODifference:
					case SpreadMethod.PriceDifference:
					case SpreadMethod.ManualDifference:
					case SpreadMethod.DifferenceFuture:
					case SpreadMethod.ODifferenceFuture:
						return new DifSpread(vo);
					case SpreadMethod.Ratio:
						return new RatioSpread(vo);
					case SpreadMethod.FinDifference:
					case SpreadMethod.FinancialRatio:
						return new FinancialSpread(vo);
					case SpreadMethod.RateDifference:
						return new FraRateSpread(vo, context);
					case SpreadMethod.StiffVol:
						return new VolSpread(vo, context);
					case SpreadMethod.AliqSkew:
						return new VolSkewSpread(vo, context);
					default:
						return new TwoLegSpreadVirtualOrderStrategy(vo);
				}
			}
			if (Utils.IsDirectional(strategy))
				return new DirectionalStrategy(vo, context);
			error = string.Format(Resources.StrategyXNotSupported, strategy);
			return null;
		}

		public static IStrategy GetStrategy(long voId)
		{
			string error;
			return GetStrategy(GetVirtualOrder(voId), out error);
		}

		public static IStrategy GetStrategy(IVirtualOrderItem item)
		{
			return GetStrategy(item.Key.First);
		}

		/// <summary>
		/// The executions of each leg of the order from the exchange orders given (those of the
		/// leg's symbol and side). With requireAllLegs a leg without orders makes it fail (null,
		/// reason in errors).
		/// </summary>
		public static ExecutionList GetExecList(long voId, IEnumerable<IRealOrderItem> realOrders, bool requireAllLegs, ref string errors)
		{
			VirtualOrder vo = GetVirtualOrder(voId);
			if (vo == null)
			{
				errors = string.Format("Ordem #{0} desconhecida", voId);
				return null;
			}
			var sides = vo.OrderSides.Select(side => Utils.ToLorralinFix(side)).ToList();
			var list = new ExecutionList(vo.Symbols, sides);
			List<IRealOrderItem> orders = realOrders.ToList();
			for (int i = 0; i < vo.Symbols.Count; i++)
			{
				string symbol = vo.Symbols[i];
				OrderSide side = i < vo.OrderSides.Count ? vo.OrderSides[i] : OrderSide.NotSet;
				var legOrders = orders.Where(ro => ro.Symbol == symbol && (side == OrderSide.NotSet || ro.OrderSide == side)).ToList();
				if (legOrders.Count == 0)
				{
					if (requireAllLegs)
					{
						errors = string.Format("Sem ordens de '{0}'", symbol);
						return null;
					}
					continue;
				}
				list.AddOrMergeExec(new RealOrderItemExecution(legOrders));
			}
			return list;
		}
	}
}
