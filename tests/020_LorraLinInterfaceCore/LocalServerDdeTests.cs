using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.LocalServer;
using NDde.Client;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class LocalServerDdeTests
	{
		/// <summary>
		/// Another program (a DDE client) asks the program's DDE server "plug" for the last
		/// price of a symbol on topic "tra"; the answer is Excel's XlTable with that one value.
		/// </summary>
		[Fact]
		public void Dde_server_answers_a_symbols_last_price()
		{
			TheProgram.LogIn();
			// The user starts it in the local servers window.
			FrmDdeServer form = null;
			TheProgram.OnUi(() =>
			{
				form = new FrmDdeServer(TheProgram.Main.UserContext);
				form.Show(TheProgram.Main);
				form.Controls.OfType<GroupBox>().Single(g => g.Text.Contains("DDE")).Controls.OfType<Button>().Single().PerformClick();
			});
			var client = new DdeClient("plug", "tra", null);
			try
			{
				client.Connect();
				client.StartAdvise("PETR4", 1, true, true, 5000, null);
				// A trade the server has advised (its handler runs before this one).
				IUiSecurity petr4 = FeedDataMngr.GetUiSecurity("PETR4");
				bool traded = false;
				petr4.Trade += (s, t) => traded = true;
				Assert.True(TheProgram.WaitFor(() => traded));

				// The price moves with each trade: the answer is compared with a last price that held around it.
				double before, after;
				byte[] table;
				do
				{
					before = petr4.LastPrice.Value;
					table = Encoding.GetEncoding(28591).GetBytes(client.Request("PETR4", 5000));
					after = petr4.LastPrice.Value;
				} while (before != after);
				// tdtTable (1 row, 1 column), then one tdtFloat record holding the value.
				Assert.Equal(20, table.Length);
				Assert.Equal(after, BitConverter.ToDouble(table, 12));
				client.Disconnect();
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					DdeServerManager.PlugDdeServer.Stop();
					form.Close();
				});
			}
		}
	}
}
