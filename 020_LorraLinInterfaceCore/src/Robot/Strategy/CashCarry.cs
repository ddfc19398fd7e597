/*
 * Cash-and-carry strategy over a virtual order whose first symbol is a future and whose other
 * symbols form a basket of index stocks with theoretical quantities. Merge checks whether another
 * cash-and-carry order can be combined with this one and collects readable warnings. It fails only
 * on a base-class mismatch, differing excluded symbols, differing sides or a differing count of
 * theoretical quantities. GetExecCoef turns executions into the difference between the future's
 * executed price and the executed basket carried forward at the order's rate, and Comparer tells
 * the interface which direction is expected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxnoZa.Structures;
using IxnoZa.Util;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core.Robot.Strategy
{
	class CashCarry : VirtualOrderStrategy
	{
		public CashCarry(VirtualOrder vo, IRegistry context)
			: base(vo, context)
		{
		}

		public override bool Merge(IStrategy other, ref string mergeWarnings)
		{
			// Merging with any other strategy type fails at once with an incompatibility message.
			CashCarry o = other as CashCarry;
			if (o == null)
			{
				mergeWarnings = String.Format(Resources.IncompatibleStrategiesXAndY, this.StrategyName, other.StrategyName);
				return false;
			}
			bool success = true;

			VirtualOrder vo = this.VirtualOrder;
			VirtualOrder ovo = o.VirtualOrder;

			SeparatorStringBuilder sb = new SeparatorStringBuilder("; ");
			string submergeWarning = null;
			// The base check runs first, and its warning is kept only when that check failed.
			success &= base.CheckMerge(other, ref submergeWarning);
			if (!success && !string.IsNullOrEmpty(submergeWarning))
				sb.Append(submergeWarning);

			if (vo.ExcludeSymbols || ovo.ExcludeSymbols)
			{
				// Except runs one way: only symbols excluded here but not on the other order count
				// as a difference.
				List<string> diff = vo.ExcSymbols.Except(ovo.ExcSymbols).ToList();
				if (diff.Count != 0)
				{
					sb.AppendFormat("Different excluded symbol(s): {0}", Print.PrintEnumerable(diff, ", "));
					success = false;
				}
			}

			if (vo.OrderSide != ovo.OrderSide)
			{
				sb.Append("Different order sides");
				success = false;
			}

			// Differing execution-excluded symbols are reported but leave success unchanged, as do
			// the per-symbol quantity, work day, rate and weight differences further down.
			var diffExec = vo.FakeSymbols.Except(ovo.FakeSymbols).ToList();
			if (diffExec.Count != 0)
			{
				sb.AppendFormat("Different execution excluced symbols: {0}", Print.PrintEnumerable(diffExec, ", "));
			}

			if (vo.UseTQtys || ovo.UseTQtys)
			{
				// When only one side has an empty quantity list, that side is filled from the
				// index composition of its first symbol before the counts are compared again. This
				// strategy's order is replaced by the filled one, while the filled order built for
				// the other side is used only for this comparison.
				if (vo.TQtys.Count != ovo.TQtys.Count)
				{
					if (vo.TQtys.Count == 0)
					{
						vo = new VirtualOrder(vo);
						this.TryToRetrieveIndexTQtys(vo);
						this.VirtualOrder = vo;
					}
					if (ovo.TQtys.Count == 0)
					{
						ovo = new VirtualOrder(ovo);
						this.TryToRetrieveIndexTQtys(ovo);
					}
				}
				if (vo.TQtys.Count != ovo.TQtys.Count)
				{
					sb.AppendFormat("Different Configured Theorical Qty's count: {0} and {1}", vo.TQtys.Count, ovo.TQtys.Count);
					success = false;
				}

				// Quantities are matched by symbol, not by position: quantity i here is compared
				// with the other order's quantity at the index of the same symbol, within a
				// 0.00001 tolerance.
				for (int i = 0, n = Math.Min(vo.TQtys.Count, ovo.TQtys.Count); i < n; i++)
				{
					string symbol;
					if (i < vo.Symbols.Count)
						symbol = vo.Symbols[i];
					else
						symbol = "<unknown>";

					int j = ovo.Symbols.IndexOf(symbol);
					if (j == -1)
					{
						sb.AppendFormat("Symbol #{0}: '{1}' not found on other order", i, symbol);
					}
					else if (Math.Abs(vo.TQtys[i] - ovo.TQtys[j]) > 0.00001)
					{
						sb.AppendFormat("Different Theorical Qty for basket symbol #{0} - {1}: {2} and {3}", i + 1, symbol, vo.TQtys[i], ovo.TQtys[j]);
					}
				}
			}

			if (vo.WorkDay1 != ovo.WorkDay1)
			{
				sb.AppendFormat("Different work days configured {0} and {1}; ", vo.WorkDay1, ovo.WorkDay1);
			}

			if (Math.Abs(vo.Rate - ovo.Rate) > 0.00001)
			{
				sb.AppendFormat("Different rates configured {0} and {1}; ", vo.Rate, o.VirtualOrder.Rate);
			}

			if (vo.DistributeWeight != ovo.DistributeWeight)
				sb.Append("Ditribute weight is not maked equal for all stragegies");

			mergeWarnings = sb.ToString();
			return success;
		}

		/// <summary>
		/// Fills vo.TQtys from the index composition of the first symbol's underlying index,
		/// leaving orders without symbols or without an underlying index untouched. When the list
		/// is empty, slot 0 gets 1.0. Each index stock's theoretical quantity is then passed to
		/// SetElem at its symbol's position, and the symbol is appended when the order lacks it.
		/// </summary>
		private void TryToRetrieveIndexTQtys(VirtualOrder vo)
		{
			if (vo.Symbols.Count < 1)
				return;
			var info = DataManager.GetInfo(vo.Symbols[0]);
			string idx = info.UnderlyingIndex;
			if (string.IsNullOrEmpty(idx))
				return;
			if (vo.TQtys.Count == 0)
				vo.TQtys.Add(1.0);
			IndexComposition idxC = DataManager.GetIndexComposition(idx);
			foreach(IndexStock i in idxC.IndexStocks)
			{
				int j = vo.Symbols.IndexOf(i.Symbol);
				if (j == -1)
				{
					j = vo.Symbols.Count;
					vo.Symbols.Add(i.Symbol);
				}
				vo.TQtys.SetElem(j, i.TheoricalQty, 0);
			}
		}

		public override bool CanGetExecCoef
		{
			get { return true; }
		}
		public override bool CanGetExecCoefWithPartialSymbols
		{
			get { return true; }
		}
		/// <summary>
		/// InvertOnInterface switches the expected direction from Less to More; with no order the
		/// comparison is Unknown.
		/// </summary>
		public override Comparer Comparer
		{
			get
			{
				var vo = this.VirtualOrder;
				if (vo == null)
					return Comparer.Unknown;
				if (vo.InvertOnInterface)
					return Comparer.More;
				return Comparer.Less;
			}
		}
		/// <summary>
		/// Returns -1 with a reason in description when a price, a quantity or the index
		/// composition is missing. Otherwise it returns the future's average price minus the
		/// carried basket value, rounded to 4 decimals.
		/// </summary>
		public override decimal GetExecCoef(ExecutionList execs, out string description)
		{
			decimal unknown = decimal.MinusOne;
			decimal future = decimal.Zero;
			string futureSymbol = VirtualOrder.Symbols[0];
			StockInfo futureInfo = DataManager.GetInfo(futureSymbol);
			string idxNtnl = futureInfo?.UnderlyingIndex;
			IndexComposition idxComp = (idxNtnl != null) ? DataManager.GetRobotIndexComposition(idxNtnl) : null;
			double closeValue = 0.0;
			int effected = 0;
			int idxItemCount = 0;
			description = null;
			for (int i = 0; i < execs.Symbols.Count; i++)
			{
				IExecution leg = execs[i];
				if (leg == null)
					continue;
				string symbol = execs.Symbols[i];
				// The first symbol is the future: its average price is kept apart, and every other
				// executed leg adds to the basket.
				if (symbol == this.VirtualOrder.Symbols[0])
				{
					unknown = leg.AvgPx;
				}
				else
				{
					decimal execPrice = leg.AvgPx;
					double theorical = double.MinValue;
					if (execPrice == decimal.MinusOne)
					{
						description = String.Format("No average price exists for '{0}'", symbol);
						return decimal.MinusOne;
					}
					// Without configured quantities, the theoretical quantity comes from the robot
					// index composition; with them, it comes from TQtys at the symbol's position
					// in the order.
					if (this.VirtualOrder.TQtys == null || this.VirtualOrder.TQtys.Count == 0)
					{
						if (idxComp == null)
						{
							description = String.Format("No index composition found for '{0}'", idxNtnl);
							return decimal.MinusOne;
						}
						foreach (IndexStock stock in idxComp.IndexStocks)
						{
							if (stock.Symbol == symbol)
								theorical = stock.TheoricalQty;
						}
						if (theorical == double.MinValue)
							description = String.Format("Quantidade teórica de '{0}' não encontrada na composição de índice de '{0}'.", symbol, idxNtnl);
					}
					else
					{
						int index = this.VirtualOrder.Symbols.IndexOf(symbol);
						if (index == -1)
						{
							description = String.Format("Ativo '{0}' não encontrado na Ordem. Alg.", symbol ?? "<null>");
							return decimal.MinusOne;
						}
						theorical = this.VirtualOrder.TQtys[index];
					}
					if (theorical == double.MinValue)
					{
						description = String.Format("No theorical qty found for '{0}'", symbol);
						return decimal.MinusOne;
					}
					double closePrice = DataManager.GetClosePrice(symbol);
					if (closePrice == double.MinValue)
					{
						description = String.Format("No close px found for '{0}'", symbol);
						return decimal.MinusOne;
					}
					// future accumulates the executed basket value; closeValue holds the same basket
					// valued at close prices.
					future += execPrice * (decimal)theorical;
					closeValue += theorical * closePrice;
				}
			}
		// The index composition is required at this point even when TQtys are configured.
		if (idxComp == null)
		{
			description = String.Format("No index composition found for '{0}'", idxNtnl);
			return decimal.MinusOne;
		}
		// diffSum values the basket members that were not executed at close prices, so the result
		// can be scaled up to the full basket. Only the index-composition path counts these
		// members in effected.
		double diffSum = 0.0;
		if (this.VirtualOrder.TQtys == null || this.VirtualOrder.TQtys.Count == 0)
		{
			foreach (IndexStock stock in idxComp.IndexStocks)
			{
				if (!execs.Symbols.Contains(stock.Symbol))
				{
					double lastPrice = DataManager.GetClosePrice(stock.Symbol);
					diffSum += stock.TheoricalQty * lastPrice;
					effected++;
				}
			}
			idxItemCount = idxComp.IndexStocks.Count;
		}
		else
		{
			for (int i = 0; i < this.VirtualOrder.TQtys.Count; i++)
			{
				if (!execs.Symbols.Contains(VirtualOrder.Symbols[i]))
				{
					diffSum += this.VirtualOrder.TQtys[i] * DataManager.GetClosePrice(VirtualOrder.Symbols[i]);
				}
			}
			idxItemCount = this.VirtualOrder.TQtys.Count;
		}

		// Both prices must be non-zero: a basket with no executed legs, or an unexecuted future,
		// gives -1.
		if (future == decimal.MinusOne || future == decimal.Zero)
		{
			description = "index basket price was not calculated";
			return decimal.MinusOne;
		}

		if (unknown == decimal.MinusOne || unknown == decimal.Zero)
		{
			description = "Future index price was not calculated";
			return decimal.MinusOne;
		}

		// Carries the basket over workDays/252 years at the continuous rate, then scales it by
		// (closeValue + diffSum) / closeValue. For example, closeValue 900 and diffSum 100 turn a carried
		// 1000 into 1111.11, so a future at 1120 gives 8.89.
		int workDays = this.VirtualOrder.WorkDays[0];
		double CcAdjustFactor = WorkDays.ToContinuousRate(VirtualOrder.Rate);
		double result = WorkDays.ConvertToFuturePrice((double)future, workDays / 252.0, CcAdjustFactor) * (closeValue + diffSum) / closeValue;
		var diff = unknown - (decimal)result;
		// The description shows the difference, the future price, the scaled carried value, the
		// raw basket, the work days and the carried value before scaling. The compensation note is
		// added only when missing stocks were valued.
		description = string.Format("{0:N} = {1:N} - {2:N} (À vista: {3:N} ajust. para {4:N0} DUs: {5:N}", diff, unknown, result, future, workDays, WorkDays.ConvertToFuturePrice((double)future, workDays / 252.0, CcAdjustFactor));
		if (diffSum != 0)
			description += $"; compensando os {effected:N0}/{idxItemCount:N0} ativos faltantes: {result:N}";
		description += ")";
		return decimal.Round(diff, 4);

	}
	}

}
