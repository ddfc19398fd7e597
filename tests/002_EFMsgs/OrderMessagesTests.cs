/*
 * Checks that order messages and execution reports read back. It covers robot orders with several
 * legs, exchange orders built from a mock or from defaults, and both kinds of execution report.
 * Each test converts a structure to wire text, reads it back through EFText.RoundTrip with the
 * typed constructor, and checks the fields. One test also inspects the text itself to show default
 * values are not written.
 */
using System;
using System.Collections.Generic;
using EFMsgs;
using IxnoZa.Structures;
using Xunit;

namespace LorraLin.Tests.EFMsgs
{
	/// <summary>
	/// In the same xUnit collection as the other EFMsgs tests, so none of them runs alongside tests
	/// that change the global format switches.
	/// </summary>
	[Collection("EFMsgs.Version")]
	public class OrderMessagesTests
	{
		[Fact]
		public void RobotOrderReadsBackWithLegsQuantitiesAndLimits()
		{
			// Symbols, OrderQtys and PriceLimits are parallel lists here. Two symbols get two
			// quantities but only one price limit, and the limit reads back as a one-item list, so
			// it is not padded to the symbol count.
			var vo = new VirtualOrder();
			vo.VirtualOrderID = 4711;
			vo.TargetStrategy = StrategyAlgorithm.SpreadMaker;
			vo.SpreadMethod = SpreadMethod.Ratio;
			vo.Symbols.Add("PETR4");
			vo.Symbols.Add("PETR3");
			vo.OrderQtys.Add(1000);
			vo.OrderQtys.Add(-200);
			vo.PriceLimits.Add(1.015);
			vo.CrossMethod = CrossMethod.Seller;
			vo.Rentemex10264 = "EMISSOR1";

			var back = EFText.RoundTrip(EFVirtualOrderMsg.Convert(vo), m => new EFVirtualOrderMsg(m)).VirtualOrder;

			Assert.Equal(4711, back.VirtualOrderID);
			Assert.Equal(StrategyAlgorithm.SpreadMaker, back.TargetStrategy);
			Assert.Equal(SpreadMethod.Ratio, back.SpreadMethod);
			Assert.Equal(new[] { "PETR4", "PETR3" }, back.Symbols);
			// Negative quantities are only kept for the Fraction strategy.
			Assert.Equal(new long[] { 1000, 0 }, back.OrderQtys);
			Assert.Equal(new[] { 1.015 }, back.PriceLimits);
			Assert.Equal(CrossMethod.Seller, back.CrossMethod);
			Assert.Equal("EMISSOR1", back.Rentemex10264);
		}

		[Fact]
		public void ExchangeOrderReadsBackWithTheSameFields()
		{
			// CreateMock supplies the values asserted below: symbol, quantity, price limit, side,
			// reason and auto limit. The test sets only the issuer field and the market segment.
			RealOrder ro = RealOrder.CreateMock();
			ro.Rentemex10264 = "EMISSOR1";
			ro.MarketSegment = MarketSegmentEF.Future;

			var back = EFText.RoundTrip(EFRealOrderMsg.Convert(ro), m => new EFRealOrderMsg(m)).RealOrder;

			Assert.Equal("TELB4", back.Symbol);
			Assert.Equal(10000, back.OrderQty);
			Assert.Equal(30.49f, back.PriceLimit);
			Assert.Equal(OrderSide.Buy, back.OrderSide);
			Assert.Equal(OrderReason.Goodprice, back.OrderReason);
			Assert.Equal(AutoPriceLimit.Take, back.AutoPriceLimit);
			Assert.Equal(MarketSegmentEF.Future, back.MarketSegment);
			Assert.Equal("EMISSOR1", back.Rentemex10264);
		}

		[Fact]
		public void ExchangeOrderDefaultsStayOffTheWireAndReadBackAsTheStartValues()
		{
			var ro = new RealOrder();
			// A fresh RealOrder's defaults are not written to the text. Reading must supply them
			// again: LIMIT, FIX44, no reason, Cash. Changing a default in RealOrder changes both
			// the text and what a reader assumes.
			string text = EFRealOrderMsg.Convert(ro);
			var back = EFText.RoundTrip(text, m => new EFRealOrderMsg(m)).RealOrder;

			foreach (string code in new[] { "OrdType", "msgvr", "Reason", "AutoP", "MkSgt" })
				Assert.DoesNotContain("\x01" + code + "=", text);
			Assert.Equal(OrderType.LIMIT, back.OrdType);
			Assert.Equal(FIXversion.FIX44, back.Msgversion);
			Assert.Equal(OrderReason.None, back.OrderReason);
			Assert.Equal(MarketSegmentEF.Cash, back.MarketSegment);
		}

		[Fact]
		public void RobotExecutionReportReadsBack()
		{
			var er = new VirtualExecReport();
			er.VirtualOrderID = 4711;
			er.Symbol = "PETR4";
			er.Status = VirtualOrderStatus.Finished;
			// Status and Status2 are separate fields, and each keeps its own value through the
			// trip.
			er.Status2 = VirtualOrderStatus.Error;
			er.ErrorCode = ErrorCodes.WrongPassword;
			er.ErrorDescription = "Falha";
			er.WPriceCode = WPriceCodes.B;
			er.OrderSide = OrderSide.Sell;

			var back = EFText.RoundTrip(EFVirtualExecReportMsg.Convert(er), m => new EFVirtualExecReportMsg(m)).VirtualExecReport;

			Assert.Equal(4711, back.VirtualOrderID);
			Assert.Equal(VirtualOrderStatus.Finished, back.Status);
			Assert.Equal(VirtualOrderStatus.Error, back.Status2);
			Assert.Equal(ErrorCodes.WrongPassword, back.ErrorCode);
			Assert.Equal("Falha", back.ErrorDescription);
			Assert.Equal(WPriceCodes.B, back.WPriceCode);
			Assert.Equal(OrderSide.Sell, back.OrderSide);
		}

		[Fact]
		public void ExchangeExecutionReportReadsBack()
		{
			var re = new RealExecReport();
			re.RealOrderID = 171;
			re.OrderID = "OID-9";
			re.Stock = "TELB4";
			re.CumQty = 300;
			re.AvgPrice = 30.5;
			re.LastPrice = 30.51;
			re.LastQty = 100;
			re.OrderStatus = RealOrderStatus.PartiallyFilled;
			// ExecIDs is a list. A single ID must still come back as a one-item list.
			re.ExecIDs = new List<string> { "E1" };

			var back = EFText.RoundTrip(EFRealExecReportMsg.Convert(re), m => new EFRealExecReportMsg(m)).RealExecReport;

			Assert.Equal(171, back.RealOrderID);
			Assert.Equal("OID-9", back.OrderID);
			Assert.Equal("TELB4", back.Stock);
			Assert.Equal(300, back.CumQty);
			Assert.Equal(30.51, back.LastPrice);
			Assert.Equal(RealOrderStatus.PartiallyFilled, back.OrderStatus);
			Assert.Equal(new[] { "E1" }, back.ExecIDs);
		}

		[Fact]
		public void FillsPerPriceReadBack()
		{
			var re = new RealExecReport { RealOrderID = 172, OrderStatus = RealOrderStatus.PartiallyFilled };
			// InsertExec_price records 100 filled at 30.5. ExecByPrices is keyed by that price, so
			// the double must read back exactly for the lookup to find it.
			re.InsertExec_price(30.5, 100);
			var back = EFText.RoundTrip(EFRealExecReportMsg.Convert(re), m => new EFRealExecReportMsg(m)).RealExecReport;
			Assert.Equal(100, back.ExecByPrices[30.5]);
		}
	}
}
