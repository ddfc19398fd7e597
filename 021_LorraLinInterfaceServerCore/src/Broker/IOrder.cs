using System;
using LorraLin.Fix;

namespace LorraLin.Broker
{
	/// <summary>
	/// An order as a broker handles it, whatever carries it (FIX fields or a robot order).
	/// </summary>
	public interface IOrder : ICloneable
	{
		string OrderID { get; set; }
		string Account { get; set; }
		string ClOrdID { get; set; }
		string Symbol { get; set; }
		string Text { get; set; }
		string SecurityID { get; set; }
		Exchange SecurityExchange { get; set; }
		string SecurityExchangeString { get; set; }
		Side Side { get; set; }
		OrdType OrdType { get; set; }
		HandlInst HandlInst { get; set; }
		OrdStatus OrdStatus { get; set; }
		double? MaxShow { get; set; }
		double? OrderQty { get; set; }
		double? CumQty { get; set; }
		double? AvgPx { get; set; }
		double? Price { get; set; }
		bool IsTodayOrder { get; }
		object UserData { get; set; }
		void CopyFrom(IOrder other);
	}
}
