using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EFMsgs;
using LorraLin.Interface.Core;
using Orders = LorraLin.Interface.Core.Orders;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>Importar ordens (Ferramentas): a tab-separated file of robot orders taken by "Configure e executar".</summary>
	public class OrdersImportTests
	{
		/// <summary>Runs the action on the window thread and answers the message boxes it shows meanwhile; their texts.</summary>
		internal static string WithBoxes(Action action, DialogResult answer)
		{
			IAsyncResult run = TheProgram.Main.BeginInvoke(action);
			string texts = "";
			for (int i = 0; i < 100 && !(run.IsCompleted && i > 10); i++)
			{
				System.Threading.Thread.Sleep(100);
				texts += TheProgram.OnUi(() =>
				{
					var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (box == null) return "";
					box.DialogResult = answer;
					return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) + "\n";
				});
			}
			return texts;
		}

		static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
		{
			return items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripMenuItem m ? Items(m.DropDownItems) : new ToolStripItem[0]));
		}

		/// <summary>Importar ordens from the main window's menu, with the order type chosen.</summary>
		static FrmImport OpenImport(FrmImport.OrderType type)
		{
			return TheProgram.OnUi(() =>
			{
				OrdersWindowsTests.Field<ToolStripMenuItem>(TheProgram.Main, "tmiImportOrders").PerformClick();
				var frm = Application.OpenForms.OfType<FrmImport>().Last();
				frm.SetCurrentOrderType(type);
				return frm;
			});
		}

		[Fact]
		public void Robot_orders_of_a_file_with_a_header_line_go_to_configure_and_execute_and_each_is_sent_at_its_row_price()
		{
			TheProgram.LogIn();
			FrmImport import = OpenImport(FrmImport.OrderType.Directional);
			var grid = OrdersWindowsTests.Field<DataGridView>(import, "dtg");
			try
			{
				string[] Shown() => TheProgram.OnUi(() => grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name).ToArray());
				// Only the ticked columns: symbol, side and quantity.
				Assert.Equal(new[] { "colSymbol0", "colSide0", "colOrderQty0" }, Shown());
				TheProgram.OnUi(() =>
				{
					OrdersWindowsTests.Field<CheckBox>(import, "chkPriceLimit0").Checked = true;
					OrdersWindowsTests.Field<CheckBox>(import, "chkClientAccount").Checked = true;
				});
				string header = string.Join("\t", TheProgram.OnUi(() => grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText).ToArray()));
				string refused = WithBoxes(() => import.PasteDataIntoGrid(header + "\nPETR4\tC\t1100\t28\t12345\nVALE3\tC\t700\t60\t12345\n"), DialogResult.OK);
				Assert.Equal("", refused);
				Assert.Equal(new[] { "PETR4 1100 28", "VALE3 700 60" }, TheProgram.OnUi(() => import.ImportedValues.Rows.Cast<System.Data.DataRow>()
					.Select(r => r["Symbol0"] + " " + r["OrderQty0"] + " " + r["PriceLimit0"]).ToArray()));

				// Configure e executar: the robot order importer takes the rows and offers the strategies to send them as.
				WithBoxes(() => OrdersWindowsTests.Field<Button>(import, "btnExecute").PerformClick(), DialogResult.Yes);
				var importer = OrdersWindowsTests.Field<object>(import, "_activeImporter") as VirtualOrderImporter;
				Assert.NotNull(importer);
				Assert.True(TheProgram.OnUi(() => Items(importer.BuildContextMenu().Items).Any(i => i.Text == "VWAP" && i.Enabled)), "VWAP offered");

				// VWAP: its ticket of all rows ("<Múltiplo>" symbols and prices) sends one order a row, each with the row's price.
				TheProgram.Main.BeginInvoke(new Action(() => Items(importer.BuildContextMenu().Items).First(i => i.Text == "VWAP").PerformClick()));
				Assert.True(TheProgram.WaitFor(() => Application.OpenForms.OfType<FrmOrder>().Any(f => f.Visible)), "ticket");
				var ticket = TheProgram.OnUi(() => Application.OpenForms.OfType<FrmOrder>().Last(f => f.Visible));
				string sent = WithBoxes(() => OrdersWindowsTests.Field<Button>(ticket, "btnExecute").PerformClick(), DialogResult.Yes);
				Assert.DoesNotContain("Exception", sent);
				Assert.True(TheProgram.WaitFor(() => OrdersTests.ItemsOf("PETR4", 1100).Any(i => i.VirtualOrder.PriceLimit == 28)
					&& OrdersTests.ItemsOf("VALE3", 700).Any(i => i.VirtualOrder.PriceLimit == 60)), "orders at the rows' prices");
				// The ticket's licence check of its template (no symbols of its own) on a day with no robot order yet.
				var license = (UserLicense)DataManager.UserLicense;
				var check = typeof(UserLicense).GetMethod("GetRequiredPackageForNewOrders", BindingFlags.NonPublic | BindingFlags.Instance);
				TheProgram.OnUi(() => check.Invoke(license, new object[] { new List<global::IxnoZa.Structures.VirtualOrder> { ticket.LastVirtualOrder }, new List<VirtualOrderItem>(), 0, null }));
			}
			finally
			{
				TheProgram.OnUi(() => import.Close());
			}
		}

		/// <summary>The robot server's side of a basket: holds its batches (no answer yet), or refuses them with Failure.</summary>
		class HeldServer : IServer
		{
			public IServer Real;
			public Exception Failure;
			public readonly List<EFMsg> Held = new List<EFMsg>();
			public void Start() => Real.Start();
			public void Disconnect() => Real.Disconnect();
			public void Send(EFMsg msg) => Real.Send(msg);
			public Exception Send(IEnumerable<EFMsg> msgs) { Held.AddRange(msgs); return Failure; }
			public void Send(LorraLin.Fix.IMessage msg) => Real.Send(msg);
			public void Send(LorraLin.ClientServer.Binary.Messages.IMessage msg) => Real.Send(msg);
			public void Send(LorraLin.ClientServer.Binary.Messages.StructuredTextNessage msg) => Real.Send(msg);
			public LorraLin.ClientServer.EFFix.EFFixClient Client { get => Real.Client; set => Real.Client = value; }
			public LorraLin.ClientServer.EFFix.EFFixReceiver MessageReceiver => Real.MessageReceiver;
		}

		/// <summary>
		/// Robot orders, five PETR4 rows of 900 at 28 (more than the first window of 4) sent as VWAP from Configure e executar
		/// through the server; the boxes shown meanwhile.
		/// </summary>
		static string SendFiveAsVwap(FrmImport import, HeldServer server)
		{
			TheProgram.OnUi(() =>
			{
				OrdersWindowsTests.Field<CheckBox>(import, "chkPriceLimit0").Checked = true;
				OrdersWindowsTests.Field<CheckBox>(import, "chkClientAccount").Checked = true;
			});
			Assert.Equal("", WithBoxes(() => import.PasteDataIntoGrid(string.Concat(Enumerable.Repeat("PETR4\tC\t900\t28\t12345\n", 5))), DialogResult.OK));
			WithBoxes(() => OrdersWindowsTests.Field<Button>(import, "btnExecute").PerformClick(), DialogResult.Yes);
			var importer = (VirtualOrderImporter)OrdersWindowsTests.Field<object>(import, "_activeImporter");
			TheProgram.Main.BeginInvoke(new Action(() => Items(importer.BuildContextMenu().Items).First(i => i.Text == "VWAP").PerformClick()));
			Assert.True(TheProgram.WaitFor(() => Application.OpenForms.OfType<FrmOrder>().Any(f => f.Visible)), "ticket");
			var ticket = TheProgram.OnUi(() => Application.OpenForms.OfType<FrmOrder>().Last(f => f.Visible));
			server.Real = TheProgram.OnUi(() => TheProgram.Main.UserContext.Get<IServer>());
			TheProgram.OnUi(() => TheProgram.Main.UserContext.Set<IServer>(server));
			try
			{
				return WithBoxes(() => OrdersWindowsTests.Field<Button>(ticket, "btnExecute").PerformClick(), DialogResult.Yes);
			}
			finally
			{
				TheProgram.OnUi(() => TheProgram.Main.UserContext.Set<IServer>(server.Real));
			}
		}

		/// <summary>Robot orders whose first window the server refuses: the error is shown, not taken as sent.</summary>
		[Fact]
		public void A_basket_whose_first_window_fails_to_send_shows_the_error()
		{
			TheProgram.LogIn();
			FrmImport import = OpenImport(FrmImport.OrderType.Directional);
			try
			{
				string boxes = SendFiveAsVwap(import, new HeldServer { Failure = new Exception("Conexão perdida") });
				Assert.Contains("Erro em: Importação de basket", boxes);
				Assert.Contains("Conexão perdida", boxes);
			}
			finally
			{
				TheProgram.OnUi(() => import.Close());
			}
		}

		static long s_voId = 900000;

		/// <summary>The server's answer to each held order, in error: its echo, then its leg's report (with no ClOrdID, as the server sends).</summary>
		static void AnswerInError(RobotClient client, HeldServer server)
		{
			var vos = server.Held.OfType<EFVirtualOrderMsg>().Select(m => m.VirtualOrder).ToList();
			foreach (var vo in vos)
			{
				vo.VirtualOrderID = ++s_voId;
				vo.Status = global::IxnoZa.Structures.VirtualOrderStatus.SendFailed;
				vo.ErrorDescription = "Sem rota " + vo.VirtualOrderID;
				client.EfFixClient.Receiver.ForceReceive(client.EfFixClient, new EFVirtualOrderMsg(vo));
			}
			foreach (var vo in vos)
				client.EfFixClient.Receiver.ForceReceive(client.EfFixClient, new EFVirtualExecReportMsg(new global::IxnoZa.Structures.VirtualExecReport
					{ VirtualOrderID = vo.VirtualOrderID, RobotID = vo.RobotID, Symbol = "PETR4", SymbolIndex = 0, Status = global::IxnoZa.Structures.VirtualOrderStatus.SendFailed, ErrorDescription = vo.ErrorDescription }));
		}

		/// <summary>
		/// Robot orders confirmed at two reports each, whose first window all come back in error: the user is asked
		/// whether to send the rest, and a further error echo while the question waits is taken with no error.
		/// </summary>
		[Fact]
		public void A_basket_whose_first_window_comes_back_in_error_asks_before_sending_the_rest()
		{
			var client = TheProgram.LogIn();
			FrmImport import = OpenImport(FrmImport.OrderType.Directional);
			int veCount = Config.User.ImportSendSlidingVeCount;
			Config.User.ImportSendSlidingVeCount = 2;
			var errors = new LorraLin.Logging.MemoryLog { LogLevel = LorraLin.Logging.Log.Level.Error };
			try
			{
				var server = new HeldServer();
				SendFiveAsVwap(import, server);
				Assert.Equal(4, server.Held.Count);
				AnswerInError(client, server);
				Assert.True(TheProgram.WaitFor(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm")), "asked");
				LorraLin.Logging.Log.AddListener(errors);
				client.EfFixClient.Receiver.ForceReceive(client.EfFixClient, server.Held[0]);
				Assert.Contains("Todas as 4 ordens já enviadas da importação estão em estado de erro", WithBoxes(() => { }, DialogResult.No));
				LorraLin.Logging.Log.Flush();
				lock (errors.LogItems)
					Assert.DoesNotContain(errors.LogItems, e => e.Message.Contains("NullReferenceException"));
			}
			finally
			{
				LorraLin.Logging.Log.RemoveListener(errors);
				Config.User.ImportSendSlidingVeCount = veCount;
				TheProgram.OnUi(() => import.Close());
			}
		}

		/// <summary>
		/// Ordem, with a row whose quantity was refused ("abc"): sent with no account, refused for the account; sent with
		/// the account at Melhor contra oferta, no unexpected error. A later order's execution reports log no error of the
		/// refused import. PETR4 alone: an importer keeps its symbols' market data, and a later test asks for VALE3's anew.
		/// </summary>
		[Fact]
		public void Orders_refused_for_no_account_leave_no_error_on_later_execution_reports()
		{
			var client = TheProgram.LogIn();
			FrmImport import = OpenImport(FrmImport.OrderType.ChildOrder);
			var errors = new LorraLin.Logging.MemoryLog { LogLevel = LorraLin.Logging.Log.Level.Error };
			try
			{
				Assert.Contains("abc", WithBoxes(() => import.PasteDataIntoGrid("PETR4\tC\t100\nPETR4\tC\tabc\n"), DialogResult.OK));
				Button send = OrdersWindowsTests.Field<Button>(import, "btnExecute");
				Assert.Contains("Ordem de 'PETR4' não tem conta de cliente atribuída.", WithBoxes(() => send.PerformClick(), DialogResult.OK));
				TheProgram.OnUi(() =>
				{
					import.CmbClientAccount.Text = "12345";
					import.CurrentPriceType = LorraLin.Interface.Core.Orders.PriceType.BestCounterOffer;
				});
				Assert.DoesNotContain("Erro inesperado", WithBoxes(() => send.PerformClick(), DialogResult.OK));

				LorraLin.Logging.Log.AddListener(errors);
				OrdersTests.Ticket(client, LorraLin.Fix.Side.SELL, "PETR4", 400, 27.18);
				Assert.True(TheProgram.WaitFor(() => LorraLin.Interface.Core.Orders.DirOrdDataManager.ChildOrderSync.Data.Any(o => o.Symbol == "PETR4" && o.OrderQty == 400 && o.CumQty == 400)), "filled");
				LorraLin.Logging.Log.Flush();
				lock (errors.LogItems)
					Assert.DoesNotContain(errors.LogItems, e => e.Message.Contains("OrderImporter.OnExecutionReport"));
			}
			finally
			{
				LorraLin.Logging.Log.RemoveListener(errors);
				TheProgram.OnUi(() => import.Close());
			}
		}

		/// <summary>
		/// Ordem, two rows with the account: Grupos lists the two orders under their basket's one row (the memo 5149 names
		/// it), with their quantities; no stale basket row and no G group of their own.
		/// </summary>
		[Fact]
		public void Imported_orders_are_listed_under_their_basket_in_Grupos()
		{
			TheProgram.LogIn();
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmOrderList(true));
			FrmImport import = OpenImport(FrmImport.OrderType.ChildOrder);
			try
			{
				DataGridView grid = list.ParentOrders.DataGrid;
				var before = TheProgram.OnUi(() => Orders.DirOrdDataManager.ChildOrderSync.Data.ToList());
				var groups = TheProgram.OnUi(() => grid.Rows.Cast<DataGridViewRow>().Select(r => ((Orders.IUiOrder)r.DataBoundItem).OrderID).ToList());
				Assert.Equal("", WithBoxes(() => import.PasteDataIntoGrid("PETR4\tC\t100\nVALE3\tV\t200\n"), DialogResult.OK));
				TheProgram.OnUi(() =>
				{
					import.CmbClientAccount.Text = "12345";
					import.CurrentPriceType = Orders.PriceType.Market;
				});
				WithBoxes(() => OrdersWindowsTests.Field<Button>(import, "btnExecute").PerformClick(), DialogResult.OK);
				Orders.IUiOrder[] sent = null;
				Assert.True(TheProgram.WaitFor(() => (sent = Orders.DirOrdDataManager.ChildOrderSync.Data.Except(before)
					.Where(o => o.ClOrdID.StartsWith("bskt.") && o.OrdStatusValue != LorraLin.InterfaceServer.Core.ExtendedOrdStatus.PendingNew).ToArray()).Length == 2), "both reported");
				// Grupos' new group rows and the rows the orders are filed under: their quantity, executed and children.
				string Rows() => string.Join(", ", TheProgram.OnUi(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (Orders.IUiOrder)r.DataBoundItem)
					.Where(o => o is Orders.IUiOrderParent && (!groups.Contains(o.OrderID) || sent.Any(c => c.ParentOrderID == o.OrderID)))
					.Select(o => o.OrderID + " " + o.OrderQty + " " + o.CumQty + ": " + string.Join(" ", ((Orders.IUiOrderParent)o).ChildOrders.Select(c => c.OrderID).OrderBy(c => c))).ToArray()));
				string Basket() => sent[0].ParentOrderID + " 300 " + sent.Sum(o => o.CumQty) + ": " + string.Join(" ", sent.Select(c => c.OrderID).OrderBy(c => c));
				Assert.True(TheProgram.WaitFor(() => Rows() == Basket()), Rows());
			}
			finally
			{
				TheProgram.OnUi(() => { import.Close(); list.Close(); });
			}
		}

		/// <summary>Ordem, a future of quantity 1: the send checks it against the BMF fat finger limits and finds it under them.</summary>
		[Fact]
		public void A_future_of_small_quantity_is_not_refused_by_the_fat_finger_check()
		{
			TheProgram.LogIn();
			FrmImport import = OpenImport(FrmImport.OrderType.ChildOrder);
			try
			{
				Assert.Equal("", WithBoxes(() => import.PasteDataIntoGrid("WINZ26\tC\t1\n"), DialogResult.OK));
				Assert.True(TheProgram.WaitFor(() => DataManager.GetInfo("WINZ26") != null), "WINZ26 known");
				Assert.DoesNotContain("fat finger configurado", WithBoxes(() => OrdersWindowsTests.Field<Button>(import, "btnExecute").PerformClick(), DialogResult.No));
			}
			finally
			{
				TheProgram.OnUi(() => import.Close());
			}
		}

		/// <summary>Ordem with the account column (no account box), at Melhor contra oferta: the row goes out priced, not at market.</summary>
		[Fact]
		public void Orders_with_their_own_account_are_sent_at_the_chosen_price_type()
		{
			TheProgram.LogIn();
			FrmImport import = OpenImport(FrmImport.OrderType.ChildOrder);
			TheProgram.OnUi(() => OrdersWindowsTests.Field<CheckBox>(import, "chkClientAccount").Checked = true);
			try
			{
				var before = TheProgram.OnUi(() => Orders.DirOrdDataManager.ChildOrderSync.Data.ToList());
				TheProgram.OnUi(() => import.CurrentPriceType = Orders.PriceType.BestCounterOffer);
				Assert.Equal("", WithBoxes(() => import.PasteDataIntoGrid("PETR4\tC\t300\t12345\n"), DialogResult.OK));
				WithBoxes(() => OrdersWindowsTests.Field<Button>(import, "btnExecute").PerformClick(), DialogResult.OK);
				Orders.IUiOrder sent = null;
				Assert.True(TheProgram.WaitFor(() => (sent = Orders.DirOrdDataManager.ChildOrderSync.Data.Except(before)
					.FirstOrDefault(o => o.ClOrdID.StartsWith("bskt.") && o.Symbol == "PETR4" && o.OrderQty == 300)) != null), "sent");
				Assert.NotNull(sent.BrokerOrder.Price);
				Assert.Equal("12345", sent.BrokerOrder.Account);
			}
			finally
			{
				TheProgram.OnUi(() => import.Close());
			}
		}
	}
}
