using System;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// What a log analysis session shows; Utils.EnterLogAnalysisMode subscribes the messages of
	/// each mode set.
	/// </summary>
	[Flags]
	public enum LogAnalysisModes
	{
		VirtualOrders = 1,
		Reports = 2,
		ExchangeOrders = 4,
		Book = 8,
		RobotStateHistory = 16,
		QuoteServerStateHistory = 32,
		OfflineHistory = 64
	}
}
