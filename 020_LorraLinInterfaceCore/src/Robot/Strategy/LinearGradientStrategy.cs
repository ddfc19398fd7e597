/*
 * Checks the fields of a linear gradient order before it is sent. Validate checks a field only
 * when the options name it and adds one error per broken rule to a composite that is created
 * lazily. It returns null, the single error or the composite through ReturnResult. The static
 * titles are read from resources once and label the fields in those messages.
 */
using System;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core.Robot.Strategy
{
	class LinearGradientStrategy : VirtualOrderStrategy
	{
		public LinearGradientStrategy(VirtualOrder vo)
			:this(vo, null)
		{
		}
		public LinearGradientStrategy(VirtualOrder vo, IRegistry context)
			: base(vo, context)
		{
		}

		internal static readonly string OrderDiffTitle = Resources.GainReturnInc;
		internal static readonly string PriceLimitTitle = Resources.EntryPrice;
		internal static readonly string PriceLimit2Title = Resources.GainReturnPrice;
		internal static readonly string PriceStopLossTitle = Resources.StopPrice;
		internal static readonly string OrderLossIncMoneyTitle = Resources.PriceIncrement;
		internal static readonly string DifferenceTol2Title = Resources.Difference;


		public override IValidateResult Validate(ValidateOptions options)
		{
			VirtualOrder vo = this.VirtualOrder;
			if (vo == null)
				return null;

			CompValidateResult res = null;
			string symbol = vo.Symbols.Count != 0 ? vo.Symbols[0] : "?";

			// Each flag follows options.HasField, so fields absent from the current form are never
			// checked.
			bool priceLimitEnabled = options.HasField("PriceLimit");
			bool priceSlEnabled = options.HasField("PriceStopLoss");
			bool orderLossIncMoneyEnabled = options.HasField("OrderLossIncMoney");
			bool differenceTolEnabled = options.HasField("DifferenceTol2");
			bool orderDifEnabled = options.HasField("OrderDiff");

			if (orderLossIncMoneyEnabled)
			{
				if (double.IsNaN(vo.OrderLossIncMoney))
					CompValidateResult.AddResult(ref res, new FieldValidationError("OrderLossIncMoney", Validator.GetValidateNotEmptyMessage(OrderLossIncMoneyTitle)));
			}

			if (priceLimitEnabled)
			{
				// A missing entry price is accepted when a difference tolerance field is present.
				if (double.IsNaN(vo.PriceLimit))
				{
					if (!differenceTolEnabled)
						CompValidateResult.AddResult(ref res, new FieldValidationError("PriceLimit", Validator.GetValidateNotEmptyMessage(PriceLimitTitle)));
				}
				else if (priceSlEnabled && !float.IsNaN(vo.PriceStopLoss))
				{
					// A buy needs the entry price above the stop and a sell needs it below; a buy
					// at 10 with a stop at 10.5 fails the first check. The second check compares
					// the stop with the entry price under the inverted comparison, so the error is
					// attached to each field.
					Validator.Compare stopLossCompare;
					if (vo.OrderSide == OrderSide.Buy)
						stopLossCompare = Validator.Compare.IsGreater;
					else
						stopLossCompare = Validator.Compare.IsLess;

					TwoFieldsValidateError.CheckComparePrices(ref res, symbol, "PriceLimit", PriceLimitTitle, vo.PriceLimit, stopLossCompare, PriceStopLossTitle, vo.PriceStopLoss);
					TwoFieldsValidateError.CheckComparePrices(ref res, symbol, "PriceStopLoss", PriceStopLossTitle, vo.PriceStopLoss, Validator.Inv(stopLossCompare), PriceLimitTitle, vo.PriceLimit);

				}
			}

			if (differenceTolEnabled)
			{
				if(double.IsNaN(vo.DifferenceTol2))
					CompValidateResult.AddResult(ref res, new FieldValidationError("DifferenceTol2", Validator.GetValidateNotEmptyMessage(DifferenceTol2Title)));
			}

			if(orderDifEnabled)
			{
				double priceLimit1 = vo.PriceLimit;
				// At least one of the gain return increment and the gain return price is needed;
				// an increment below 0.00001 counts as empty.
				if (double.IsNaN(vo.PriceLimit2) && vo.OrderBuyDif < 0.00001)
					CompValidateResult.AddResult(ref res, new FieldValidationError("OrderDiff", Validator.GetValidateNotEmptyMessage(OrderDiffTitle + " / " + PriceLimit2Title)));
				else if (vo.OrderBuyDif > 0.00001)
				{
					if (vo.OrderSide == OrderSide.Sell && vo.OrderBuyDif >= priceLimit1)
					{
						CompValidateResult.AddResult(ref res, new TwoFieldsValidateError("OrderDiff", OrderDiffTitle, Utils.PrintPrice(symbol, vo.OrderBuyDif), PriceLimitTitle, Utils.PrintPrice(symbol, priceLimit1), Validator.Compare.IsLess));
					}

					ISecurity info = FeedDataMngr.GetSecurityBySymbolOrDefault(symbol);
					if (vo.OrderBuyDif < info.MinPriceIncrement - 0.00001)
					{
						// The title names the symbol: a title containing '(' keeps the text up to
						// that bracket and puts the symbol inside, so 'Increment (x)' becomes
						// 'Increment (ABC)'; otherwise ' (ABC)' is appended.
						string orderIncTitle = Resources.PriceIncrement;
						if (!StringUtils.IsNullOrWhiteSpace(symbol))
						{
							int parenk = orderIncTitle.IndexOf('(');
							if (parenk != -1)
								orderIncTitle = orderIncTitle.Substring(0, parenk + 1) + symbol + ")";
							else
								orderIncTitle += " (" + symbol + ")";
						}
						CompValidateResult.AddResult(ref res, new TwoFieldsValidateError("OrderDiff", OrderDiffTitle, Utils.PrintPrice(symbol, vo.OrderBuyDif), orderIncTitle, Utils.PrintPrice(symbol, info.MinPriceIncrement), Validator.Compare.IsGreater));
					}
				}
				else if (vo.OrderSide == OrderSide.Buy)
				{
					if (vo.PriceLimit2 <= priceLimit1)
					{
						CompValidateResult.AddResult(ref res, new TwoFieldsValidateError("PriceLimit2", PriceLimit2Title, Utils.PrintPrice(symbol, vo.PriceLimit2), PriceLimitTitle, Utils.PrintPrice(symbol, priceLimit1), Validator.Compare.IsGreater));
					}

				}
				else
				{
					if (vo.PriceLimit2 >= priceLimit1)
					{
						CompValidateResult.AddResult(ref res, new TwoFieldsValidateError("PriceLimit2", PriceLimit2Title, Utils.PrintPrice(symbol, vo.PriceLimit2), PriceLimitTitle, Utils.PrintPrice(symbol, priceLimit1), Validator.Compare.IsLess));
					}
				}
			}

			return CompValidateResult.ReturnResult(res);
		}

	}
}
