using System;
using EFMsgs;
using LorraLin.Broker;
using LorraLin.Fix;


namespace LorraLin.InterfaceServer.Core
	{
	/// <summary>
	/// Merges several broker and FIX order contracts into one shape, so members named here may also
	/// be declared by those base interfaces.
	/// </summary>
	public interface IOrder : LorraLin.Broker.IOrder, LorraLin.Broker.IFixOrder, IOrder2,
		IOrderNewOrReplace, IOrderNewOrCancelOrReplaceRequest
		{
		String PossibleOrderIDs { get; set; }
		Boolean IsBI { get; }
		DateTime OrigTime { get; set; }
		DateTime TransactTime { get; set; }

		Boolean IsBiManualFill { get; set; }

		Boolean OverrideBiManualFillChecks { get; set; }

		ReportType ReportType { get; set; }

		ExecOrigins ExecOrigin { get; set; }

		String BiParentOrderID { get; set; }

		String ParentOrderID { get; set; }

		String GroupSymbol { get; set; }

		String Account { get; set; }

		String Symbol { get; set; }

		String OrderID { get; set; }

		String ClOrdID { get; set; }

		String Text { get; set; }

		String SecurityID { get; set; }

		String SecurityExchangeString { get; set; }

		Double GroupQtyFactor { get; set; }

		/// <summary>
		/// Quantity and price fields are nullable so an unset value stays distinct from zero.
		/// </summary>
		Double? CumQty { get; set; }

		Double? LastPx { get; set; }

		Double? LastQty { get; set; }

		Double? Price { get; set; }

		Double? AvgPx { get; set; }

		Double? OrderQty { get; set; }

		Double? MaxShow { get; set; }

		Side Side { get; set; }

		Exchange SecurityExchange { get; set; }

		OrdType OrdType { get; set; }

		OrdStatus OrdStatus { get; set; }

		/// <summary>
		/// Decimal, unlike the Double quantities, so group totals and per-order quantities differ
		/// in type.
		/// </summary>
		Decimal GroupTotalQty { get; set; }

		int? AccountID { get; set; }

		int? ExecBrokerID { get; set; }

		String SystemExecID { get; set; }

		String SenderSubID { get; set; }

		ExtendedExecType ExtExecType { get; set; }

		ExtendedOrdStatus ExtOrdStatus { get; set; }

		HandlInst HandlInst { get; set; }

		HandlInst OrigHandlInst { get; set; }

		Double AssignedRobotQty { get; set; }

		String Memo { get; set; }

		/// <summary>
		/// Copies values from another order; when onlyValidFields is true, only fields counted as
		/// valid are taken.
		/// </summary>
		void CopyFields(IOrder other, Boolean onlyValidFields);
		}


	/// <summary>
	/// Stored as a byte, so values must stay within 0 to 255; Undefined is 0 and is the default of
	/// an unset field.
	/// </summary>
	public enum ReportType : byte
		{
		Undefined = 0,
		SimpleOrder = 1,
		BiOrder = 2,
		Execution = 3,
		ReplaceRequest = 4,
		FixAlgoOrder = 5,

		/// <summary>
		/// Names the interface code uses for the types above: BI orders (as the broker acknowledges
		/// them), their child (exchange) orders (as the interface submits them), executions (the
		/// report reads them as post-trade detailed; fills as complete blocks), replaces (a BI
		/// order's pending replace, as the broker's reject) and FIX algo orders.
		/// </summary>
		Bi = BiOrder,
		BI = BiOrder,
		BiNew = BiOrder,
		BrokerAck = BiOrder,
		Ack = BiOrder,
		Child = SimpleOrder,
		ChildOrder = SimpleOrder,
		ExchangeOrder = SimpleOrder,
		Exchange = SimpleOrder,
		SubmitToEabs = SimpleOrder,
		Order = SimpleOrder,
		Exec = Execution,
		Trade = Execution,
		TradeReport = Execution,
		PostTradeOrderDetailed = Execution,
		CompleteBlock = Execution,
		Replace = ReplaceRequest,
		BIReplace = ReplaceRequest,
		BrokerReject = ReplaceRequest,
		FixAlgo = FixAlgoOrder,

		/// <summary>
		/// Report types the interface code names that no member above stands for.
		/// </summary>
		Robot = 6,
		New = 7,
		OrderUpdate = 11,
		OrderStatus = 12,
		Confirmation = 14,
		Allocation = 15,
		}

	/// <summary>
	/// Undefined is 0, so a zero byte reads as no handling instruction.
	/// </summary>
	public enum IsHandlInst : byte
		{
        Undefined = 0,
		AutomatedNoBrokerIntervention = 1,
		AutomatedBrokerInterventionOk = 2,
		Manual = 3,
        Algo = 4,

        Sinacor = 5
		}
	}
