using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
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

		/// <summary>
		/// An interface log replayed as -loadlog does: a received execution report (FIX wrapped in an
		/// EF line, as the robot client logs it) with no OrderID opens Execuções não associadas with
		/// the execution's id, quantity and price.
		/// </summary>
		[Fact]
		public void A_replayed_execution_without_OrderID_is_listed_as_unmatched()
		{
			TheProgram.Main.ToString();
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, "i 10:15:30.120 - Thread Pool Worker: Robot recv: 8=FIX.EF1\u000135=FixEFMsg\u0001372=8\u000134=7\u00016001=3"
					+ "\u000111=LOGU-1\u000117=LOGU-E1\u0001150=F\u000139=2\u000155=PETR4\u000154=2\u000138=100\u000132=100\u000131=27.2\r\n", Encoding.ASCII);

				TheProgram.OnUi(() => new LogLoader().LoadLogFile(file, FrmMain.Instance, FrmMain.Instance.UserContext, false));

				DataGridViewRow row = null;
				Assert.True(TheProgram.WaitFor(() =>
				{
					var frm = Application.OpenForms.OfType<FrmUnmatchedExecutions>().FirstOrDefault(f => f.Visible);
					row = frm?.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().FirstOrDefault(r => "LOGU-E1".Equals(r.Cells["colExecId"].Value));
					return row != null;
				}));
				Assert.Equal(100d, Convert.ToDouble(row.Cells["colQty"].Value));
				Assert.Equal(27.2, Convert.ToDouble(row.Cells["colPx"].Value));
			}
			finally
			{
				TheProgram.OnUi(() => { foreach (var frm in Application.OpenForms.OfType<FrmUnmatchedExecutions>().ToList()) frm.Close(); });
				File.Delete(file);
			}
		}

		/// <summary>-loadlog of a file that is not there: the program logs that it could not open it and goes on.</summary>
		[Fact]
		public void A_replayed_log_that_is_missing_is_logged_and_the_program_goes_on()
		{
			TheProgram.Main.ToString();
			string file = Path.Combine(Path.GetTempPath(), "lorralin-missing-" + Guid.NewGuid() + ".log");
			var errors = new LorraLin.Logging.MemoryLog { LogLevel = LorraLin.Logging.Log.Level.Error };
			LorraLin.Logging.Log.AddListener(errors);
			try
			{
				TheProgram.OnUi(() => new LogLoader().LoadLogFile(file, FrmMain.Instance, FrmMain.Instance.UserContext, false));
				Assert.True(TheProgram.WaitFor(() =>
				{
					LorraLin.Logging.Log.Flush();
					lock (errors.LogItems)
						return errors.LogItems.Any(e => e.Message.Contains("Could not open") && e.Message.Contains(file));
				}));
				Assert.True(TheProgram.OnUi(() => TheProgram.Main.Visible));
			}
			finally
			{
				LorraLin.Logging.Log.RemoveListener(errors);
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
