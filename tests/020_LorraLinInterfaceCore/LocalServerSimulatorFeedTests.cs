using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EFMsgs;
using LorraLin.ClientServer.EFFix;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public partial class LocalServerSimulatorTests
	{
		/// <summary>
		/// -simfeeding: the simulated logon sends the simulator's securities, and a quote window the user
		/// opens on one of its stocks (BBDC4, which the stand-in has not) shows the simulated prices.
		/// </summary>
		[Fact]
		public void Feeding_simulation_quotes_the_simulators_stocks()
		{
			var receiver = ClientManager.RobotClient.EfFixClient.Receiver;
			IServer server = TheProgram.OnUi(() => TheProgram.Main.UserContext.Get<IServer>());
			int infos = 0;
			EFMsgDelegate<EFSymbolInfoMsg> count = (s, m) => { if (m.StockInfo.Symbol == "BBDC4") infos++; };
			receiver.SymbolInfo += count;
			FrmOfflineSimulator sim = null;
			FrmSecuriyQuotes quotes = null;
			try
			{
				// As FrmMain.StartOfflineSimulator does for -simfeeding.
				sim = StartSimulator(s =>
				{
					s.SimulateLogin(false, true, false, -1);
					s.InitLiveFeederSim();
				});
				Assert.Equal(1, infos);

				// The manager holds requests back for 10 s after its last one (the earlier tests'): that passes first.
				var lastSent = typeof(SubscriptionManager).GetField("_lastSentRequestSw", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.True(TheProgram.WaitFor(() => !(lastSent.GetValue(FeedDataMngr.SubscriptionManager) is Stopwatch sw) || sw.Elapsed.TotalSeconds > 10));
				// Cotações from the toolbar; the user types the symbol and confirms.
				quotes = TheProgram.OnUi(() =>
				{
					OrdersWindowsTests.Field<ToolStripButton>(TheProgram.Main, "tbtPrices").PerformClick();
					var input = OrdersWindowsTests.Field<Control>(Application.OpenForms.OfType<FrmSecuriyQuotes>().Last(), "ucSymbolInput");
					input.Controls.Find("cmbSymbol", true)[0].Text = "BBDC4";
					TheProgram.Main.BeginInvoke(new Action(((Button)input.Controls.Find("btnOk", true)[0]).PerformClick));
					return Application.OpenForms.OfType<FrmSecuriyQuotes>().Last();
				});
				Assert.True(TheProgram.WaitFor(() => OrdersWindowsTests.Field<DataGridView>(quotes, "dtg").Rows.Cast<DataGridViewRow>()
					.Any(r => r.DataBoundItem is IUiSecurity sec && sec.Symbol == "BBDC4" && sec.LastTrade != null)), "priced row");
			}
			finally
			{
				receiver.SymbolInfo -= count;
				TheProgram.OnUi(() =>
				{
					// "Ativo não encontrado", if the symbol was not sent.
					foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
						box.Close();
					quotes?.Close();
				});
				StopSimulator(sim, server);
			}
		}
	}
}
