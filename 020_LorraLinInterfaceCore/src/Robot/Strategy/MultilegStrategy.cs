/*
 * Computes the execution coefficient of multileg spread orders and holds the validation result
 * types used by the strategies' Validate methods. GetExecCoef adds each leg's value for buys and
 * subtracts it for sells, and the spread method decides what that value is. For Proportion, the
 * leg quantities are first reduced to round lots and then divided by their greatest common
 * divisor. CompValidateResult gathers errors through a reference, so callers create it only when
 * the first error appears.
 */
using System;
using System.Collections.Generic;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Robot.Strategy
{
	class MultilegStrategy : SpreadStrategy
	{
		public MultilegStrategy(VirtualOrder vo, IRegistry context)
			: base(vo, context)
		{
		}

		public MultilegStrategy(VirtualOrder vo)
			:this(vo, null)
		{
		}

		#region Exec Coef

		/// <summary>
		/// Only these five methods can be valued from executions; any other method makes
		/// GetExecCoef return -1.
		/// </summary>
		public override bool CanGetExecCoef
		{
			get
			{
				SpreadMethod method = this.VirtualOrder.SpreadMethod;
				switch (method)
				{
					case SpreadMethod.Proportion:
					case SpreadMethod.SumQ:
					case SpreadMethod.SumQPrice:
					case SpreadMethod.SumQPriceDif:
					case SpreadMethod.SumQPriceProp:
						return true;
					default:
						return false;
				}
			}
		}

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

		public override decimal GetExecCoef(ExecutionList execs, out string description)
		{
			description = "";
			SpreadMethod method = this.VirtualOrder.SpreadMethod;
			decimal price = new decimal();
			IList<int> intQtys = null;
			// Quantities 400 and 200 with round lot 100 become 4 and 2, then 2 and 1 after
			// dividing by their divisor 2. A zero quantity makes the list null, so Proportion legs
			// then add nothing.
			if (method == SpreadMethod.Proportion)
			{
				intQtys = this.GetLegsQtys(true);
				int mdc = this.CalcGcd(intQtys);
				if (intQtys != null)
				{
					for (int i = 0; i < intQtys.Count; i++)
						intQtys[i] = intQtys[i] / mdc;
				}
				// When lot primes are configured, they replace the reduced quantities as the
				// weights of a Proportion order.
				if (this.VirtualOrder.UseLotPrimes && this.VirtualOrder.LotPrimes.Count != 0)
					method = SpreadMethod.SumQPriceProp;
			}

			for (int i = 0; i < execs.Symbols.Count; i++)
			{
				decimal a = new decimal();
				IExecution leg = execs[i];
				// For each leg, Proportion weighs the average price by the reduced quantity, SumQ
				// takes the volume, SumQPrice takes the plain average price and SumQPriceProp
				// takes the price times the leg's lot prime. SumQPriceDif is logged and rejected.
				switch (method)
				{
					case SpreadMethod.Proportion:
						if (intQtys != null)
							a = leg.AvgPx * intQtys[i];
						break;
					case SpreadMethod.SumQ:
						a = leg.Volume;
						break;
					case SpreadMethod.SumQPriceDif:
						Log.Warning("Method should not appear in strategy: " + method.ToString());
						return decimal.MinusOne;
					case SpreadMethod.SumQPrice:
						a = leg.AvgPx;
						break;
					case SpreadMethod.SumQPriceProp:
						double lotPrime = this.VirtualOrder.LotPrimes[i];
						a = leg.AvgPx * (decimal)lotPrime;
						break;
					default:
						return decimal.MinusOne;
				}

				// A buy leg at 10 with weight 2 and a sell leg at 6 with weight 3 give 20 - 18 =
				// 2; a leg with any other side aborts with -1.
				switch (this.VirtualOrder.OrderSides[i])
				{
					case OrderSide.Buy:
						price += a;
						break;
					case OrderSide.Sell:
						price -= a;
						break;
					default:
						return decimal.MinusOne;
				}
			}

			return price;
		}

		/// <summary>
		/// Skips the RESULT_SYMBOL leg and returns null on a zero quantity. When asked, it divides
		/// by the round lot rounded to the nearest integer; a symbol with no info throws
		/// InvalidSymbolException out of GetExecCoef.
		/// </summary>
		private IList<int> GetLegsQtys(bool divideByRoundLot)
		{
			int l = this.VirtualOrder.OrderQtys.Count;
			List<int> qtys = new List<int>();
			for (int i = 0; i < l; i++)
			{
				string symbol = this.VirtualOrder.Symbols[i];
				if (symbol == RESULT_SYMBOL)
					continue;
				long qty = this.VirtualOrder.OrderQtys[i];
				if (qty == 0)
					return null;
				if (divideByRoundLot)
				{
					StockInfo info = DataManager.GetInfo(symbol);
					if (info == null)
						throw new InvalidSymbolException(symbol);

					qty = qty / (int)(info.RoundLot + 0.5f);
				}
				qtys.Add((int)qty);
			}

			return qtys;
		}

		/// <summary>
		/// Returns -1 for a null or empty list instead of calling the divisor helper.
		/// </summary>
		private int CalcGcd(IList<int> qtys)
		{
			if (qtys == null || qtys.Count == 0)
				return -1;
			return IxnoZa.Util.GreatestCommonDivisor.Calc(qtys);
		}

		#endregion

	}

	#region results

	class CompValidateResult : IValidateResult
	{
		internal List<IValidateResult> Results = new List<IValidateResult>();

		/// <summary>
		/// Creates the composite on the first error, so a check that finds no errors leaves the
		/// caller's reference null.
		/// </summary>
		internal static void AddResult(ref CompValidateResult copmRes, IValidateResult res)
		{
			if (copmRes == null)
				copmRes = new CompValidateResult();
			copmRes.Results.Add(res);
		}

		/// <summary>
		/// Unwraps the composite: no errors gives null, one error is returned by itself, and more
		/// return the composite.
		/// </summary>
		internal static IValidateResult ReturnResult(CompValidateResult r)
		{
			if (r == null)
				return null;
			switch (r.Results.Count)
			{
				case 0:
					return null;
				case 1:
					return r.Results[0];
				default:
					return r;
			}
		}

		#region ToString

		/// <summary>
		/// Several results are joined one per line.
		/// </summary>
		public override string ToString()
		{
			if (this.Results == null || this.Results.Count == 0)
				return null;
			if (this.Results.Count == 1)
				return this.Results[0].ToString();
			var c = new SeparatorStringBuilder(Environment.NewLine);
			foreach(var r in this.Results)
				c.Append(r);
			return c.ToString();
		}

		#endregion
	}

	/// <summary>
	/// Error tied to one field and shown as its description.
	/// </summary>
	class FieldValidationError : IFieldValidateResult
	{
		private string _nameA;
		private string _description;
		public FieldValidationError(string nameA, string description) { _nameA = nameA; _description = description; }
		public string FieldName { get{ return _nameA; }	set { _nameA = value; }	}
		public string Description { get { return _description; } set { _description = value; } 	}
		public override string ToString() { return _description; }
	}

	class TwoFieldsValidateError : IFieldValidateResult
	{
		private string _nameA;
		private string _titleA;
		private string _valueA;
		private string _titleB;
		private string _valueB;
		private Validator.Compare _compare;
		public TwoFieldsValidateError(string nameA, string titleA, string valueA, string titleB, string valueB, Validator.Compare compare)
			{ _nameA = nameA; _titleA = titleA; _valueA = valueA; _titleB = titleB; _valueB = valueB; _compare = compare; }
		public string FieldName { get { return _nameA; } }

		/// <summary>
		/// Adds an error only when valueA fails the comparison with valueB, formatting both values
		/// as prices of the symbol.
		/// </summary>
		internal static void CheckComparePrices(ref CompValidateResult compRes, string symbol, string nameA, string titleA, double valueA, Validator.Compare comp, string titleB, double valueB)
		{
			if (Validator.CompareDoubles(valueA, comp, valueB))
				return;
			CompValidateResult.AddResult(ref compRes, new TwoFieldsValidateError(nameA, titleA, Utils.PrintPrice(symbol, valueA), titleB, Utils.PrintPrice(symbol, valueB), comp));
		}
		
		/// <summary>
		/// The message is built from the first field's value and comparison and names the second
		/// field with its value.
		/// </summary>
		public override string ToString()
		{
			return Validator.GetValidationErrorMessage(_valueA, _compare, _titleA, Validator.GetNameAndValue(_valueB, _titleB));
		}
	}

	#endregion
}
