using System.IO;
using System.Text;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Orders;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class CoreLogLoadingTests
	{
		/// <summary>
		/// An orders FIX log (execution reports of an exchange order, new then partly filled, each
		/// line after its time) read by the program's loader: the order lists hold the order.
		/// </summary>
		[Fact]
		public void A_loaded_FIX_orders_log_shows_its_orders()
		{
			TheProgram.Main.ToString();
			var factory = ClientManager.RobotClient.FixFactory;
			var encoder = new FixEncoder();
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllLines(file, new[] {
					"10:15:30.120 " + Encoding.ASCII.GetString(encoder.ToBytes(Report(factory, 2, "E-1", ExecType.New, OrdStatus.New, 0))),
					"10:15:31.200 " + Encoding.ASCII.GetString(encoder.ToBytes(Report(factory, 3, "E-2", ExecType.Trade, OrdStatus.PartiallyFilled, 40))),
				}, Encoding.ASCII);

				new OrdersFixFileLoader(FrmMain.Instance.UserContext, factory).Load(file);

				IUiOrder order = TheProgram.OnUi(() => DirOrdDataManager.GetOrderByClOrdId("LOG-1"));
				Assert.NotNull(order);
				Assert.Equal("PETR4", order.Symbol);
				Assert.Equal(40, order.CumQty);
			}
			finally
			{
				File.Delete(file);
			}
		}

		static IExecutionReport Report(IFixFactory factory, int seq, string execId, ExecType execType, OrdStatus status, double cumQty)
		{
			IExecutionReport r = factory.NewExecutionReport();
			r.SenderCompID = "EXCH";
			r.TargetCompID = "CLI";
			r.MsgSeqNum = seq;
			r.OrderID = "LOGO-1";
			r.ClOrdID = "LOG-1";
			r.ExecID = execId;
			r.ExecType = execType;
			r.OrdStatus = status;
			r.Account = "1234";
			r.Symbol = "PETR4";
			r.Side = Side.Buy;
			r.OrdType = OrdType.Limit;
			r.OrderQty = 100;
			r.Price = 30.5;
			r.CumQty = cumQty;
			r.LeavesQty = 100 - cumQty;
			// The interface server's report type (6001): a child (exchange) order.
			((IWriteableFieldSet)r.FieldSet).SetInt((FieldTag)6001, 1);
			return r;
		}
	}
}
