using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LorraLin.ClientServer;
using LorraLin.Fix;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.Interface.Core.LocalServer;
using LorraLin.Interface.Core.Orders;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>Log off and on again through the main window's toolbar and the login dialog, as a user does.</summary>
	public class SessionRelogTests
	{
		static void Click(string toolItem)
		{
			TheProgram.OnUi(() => OrdersWindowsTests.Field<ToolStripItem>(TheProgram.Main, toolItem).PerformClick());
		}

		/// <summary>Logoff on the toolbar: the login dialog it opens, filled in with the login and password.</summary>
		static FrmLogin LogOff(string address, string password)
		{
			Click("tbtLogoff");
			return TheProgram.OnUi(() =>
			{
				FrmLogin login = Application.OpenForms.OfType<FrmLogin>().Last();
				login.RobotAddress = address;
				login.Login = "trader";
				login.Password = password;
				return login;
			});
		}

		/// <summary>Waits for the condition, answering OK to the message boxes that come meanwhile (the debug warning, a notice).</summary>
		static bool WaitAnsweringBoxes(Func<bool> condition)
		{
			return TheProgram.WaitFor(() =>
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
					box.DialogResult = DialogResult.OK;
				return condition();
			});
		}

		static void Connect(FrmLogin login)
		{
			// Later, as the connect button's debug warning box is modal.
			TheProgram.Main.BeginInvoke(new Action(() => OrdersWindowsTests.Field<Button>(login, "btnConnect").PerformClick()));
		}

		/// <summary>Logoff, then the login dialog's logon to the shared stand-in: it completes, the dialog closes.</summary>
		static void LogOffAndOn()
		{
			FrmLogin login = LogOff(TheProgram.Server.Address, "secret1");
			Connect(login);
			Assert.True(WaitAnsweringBoxes(() => login.IsDisposed || !login.Visible), "login dialog still up: " + ClientManager.RobotClient.LastMessage);
			Assert.True(ClientManager.RobotClient.LogonResp.Accepted);
		}

		/// <summary>
		/// The robot order list and the order list opened from the toolbar, each replaced (closed) by the next; after a
		/// logoff the login dialog's logon completes: the dialog closes.
		/// </summary>
		[Fact]
		public void Log_in_again_after_list_tabs_were_closed_completes()
		{
			TheProgram.LogIn();
			var tabs = TheProgram.Main.TabContainer;
			var before = TheProgram.OnUi(() => Enumerable.Range(0, tabs.NumTabs).Select(tabs.GetControl).ToList());
			try
			{
				Click("tbtRobotOrder");
				var robotOrders = TheProgram.OnUi(() => tabs.GetControl(tabs.ActiveTab));
				Click("tbtOrders");
				var orders = TheProgram.OnUi(() => tabs.GetControl(tabs.ActiveTab));
				Click("tbtRobotOrder");
				Assert.IsType<FrmVirtualOrderList>(robotOrders);
				Assert.IsType<LorraLin.Interface.Core.Orders.FrmOrderList>(orders);
				Assert.True(TheProgram.OnUi(() => robotOrders.IsDisposed && orders.IsDisposed));

				LogOffAndOn();
			}
			finally
			{
				// The lists left (the last one and the one the logon restored) are closed as the user does: the tab is
				// chosen, its close button closes the window and removes the tab.
				TheProgram.OnUi(() =>
				{
					for (int i = tabs.NumTabs - 1; i >= 0; i--)
					{
						if (tabs.GetControl(i) is Form list && !before.Contains(list) && (list is FrmVirtualOrderList || list is LorraLin.Interface.Core.Orders.FrmOrderList))
						{
							tabs.ActiveTab = i;
							list.Close();
							if (i < tabs.NumTabs && tabs.GetControl(i) == list)
								tabs.RemoveTab(i, false);
						}
					}
				});
			}
		}

		/// <summary>
		/// The robot order list detached from its tab (Destacar aba) and closed with its window's close button: after a
		/// logoff the logon completes (the list had stayed subscribed to the data the logon resets).
		/// </summary>
		[Fact]
		public void Log_in_again_after_a_list_closed_in_its_detached_window_completes()
		{
			TheProgram.LogIn();
			Click("tbtRobotOrder");
			Click("tsiDetachWindow");
			TheProgram.OnUi(() => OrdersWindowsTests.Field<TableLayoutPanel>(Application.OpenForms.OfType<FrmDetached>().Last(), "tlpInfo")
				.Controls.OfType<CloseButton>().Single().PerformClick());
			LogOffAndOn();
		}

		/// <summary>
		/// A PETR4 buy filled over another connection of the user (as by the program before a restart), then Logoff and
		/// login: the login lists it filled, without its fills; Relatório asks the server for them and lists it.
		/// </summary>
		[Fact]
		public void Report_after_a_login_lists_the_days_filled_order_with_its_fills()
		{
			TheProgram.LogIn();
			using (var other = new System.Net.Sockets.TcpClient("127.0.0.1", TheProgram.Server.Port))
			{
				byte[] lines = System.Text.Encoding.UTF8.GetBytes(new global::EFMsgs.EFSystemLogonRequestMsg { TraderLogin = "trader", TraderPasswordSha1 = "secret1" }
					+ "\n8=FIX.4.4\u00019=0\u000135=D\u000111=r.67\u000155=PETR4\u000154=1\u000138=100\u000140=1\u00011=12345\u0001207=XBSP\u000110=000\u0001");
				other.GetStream().Write(lines, 0, lines.Length);
				Thread.Sleep(1000);
			}
			LogOffAndOn();
			IUiOrder order = null;
			Assert.True(TheProgram.WaitFor(() => (order = DirOrdDataManager.ChildOrderSync.Data.FirstOrDefault(o => o.BrokerOrder.ClOrdID == "r.67" && o.CumQty == 100)) != null), "filled");
			var report = OrdersWindowsTests.OpenReport();
			try
			{
				Assert.True(TheProgram.WaitFor(() => OrdersWindowsTests.Field<System.Data.DataTable>(report, "_dataTable")?.Rows.Cast<System.Data.DataRow>()
					.Any(r => r["OrderId"] as string == order.OrderID && (long)r["ConfAccumQty"] == 100) == true), "listed");
			}
			finally
			{
				TheProgram.OnUi(() => report.Close());
			}
		}

		/// <summary>
		/// A client's order, pending for the desk, across a logoff: after the login Ordens lists it again, once, and its
		/// group counts open what its listed orders have open.
		/// </summary>
		[Fact]
		public void Orders_of_the_day_are_listed_again_after_a_logoff_and_login()
		{
			string clOrdId = OrdersBiTests.SendBi(1600).BrokerOrder.ClOrdID;
			LogOffAndOn();
			IUiOrder[] Listed() => DirOrdDataManager.ChildOrderOrVoDataSync.Data.Where(o => o.BrokerOrder?.ClOrdID == clOrdId).ToArray();
			Assert.True(TheProgram.WaitFor(() => Listed().Length == 1), "listed " + Listed().Length + " times");
			IUiOrder group = DirOrdDataManager.GetParentOrder(Listed()[0].ParentOrderID);
			double Open() => DirOrdDataManager.ChildOrderOrVoDataSync.Data.Where(o => o.ParentOrderID == group.OrderID && o.IsOpen).Sum(o => o.OpenQty);
			Assert.True(TheProgram.WaitFor(() => group.OpenQty == Open()), group.OpenQty + " != " + Open());
			// The desk accepts it: no order is left waiting for the desk.
			TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<BiOrderControl>().AcceptNew(DirOrdDataManager.ParentOrderSync.Data.OfType<UiBiOrder>().Single(o => o.BrokerOrder.ClOrdID == clOrdId)));
		}

		/// <summary>
		/// A FIX client's BI orders to the program's FIX order server, four refused by the stand-in (quantity 0) before a
		/// logoff: after the login, with those listed again in Ordens, the order the desk accepts and the one the stand-in
		/// refuses are one row each there, their pending rows taken out (a short list hid it: its update found the pending row
		/// by the real order's key and wrote the order over it).
		/// </summary>
		[Fact]
		public void Fix_client_orders_after_a_logoff_and_login_are_one_row_each_in_Ordens()
		{
			FixClient client = LocalServerFixOrdersTests.StartAndLogOn(out FrmDdeServer form);
			var reports = new System.Collections.Concurrent.ConcurrentBag<IExecutionReport>();
			client.Receiver.ExecutionReport += (s, e) => reports.Add(e.Message);
			void Send(string clOrdId, double qty, ExecType answer)
			{
				INewOrderSingle order = LocalServerFixOrdersTests.NewOrder(client, clOrdId, Side.Sell, qty, 27.50);
				order.HandlInst = HandlInst.Manual;
				client.Sender.Send(order);
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ClOrdID == clOrdId && r.ExecType == answer)), clOrdId + " " + answer);
			}
			try
			{
				string run = DateTime.Now.Ticks.ToString();
				for (int i = 0; i < 4; i++)
					Send(run + "-R" + i, 0, ExecType.Rejected);
				LogOffAndOn();
				Click("tbtOrders");
				Send(run + "-R", 0, ExecType.Rejected);
				Send(run + "-A", 1700, ExecType.PendingNew);
				UiBiOrder bi = null;
				Assert.True(TheProgram.WaitFor(() => (bi = DirOrdDataManager.ParentOrderSync.Data.OfType<UiBiOrder>().SingleOrDefault(o => o.BrokerOrder.OrderQty == 1700 && o.BrokerOrder.OrdStatus == OrdStatus.PendingNew)) != null), "BI order listed");
				TheProgram.OnUi(() => TheProgram.LogIn().Context.Get<BiOrderControl>().AcceptNew(bi));
				Assert.True(TheProgram.WaitFor(() => reports.Any(r => r.ClOrdID == run + "-A" && r.ExecType == ExecType.New)), "accepted");
				DataGridView grid = OrdersWindowsTests.Field<FrmOrderTypeList>(Application.OpenForms.OfType<FrmOrderList>().Last(), "_childOrders").DataGrid;
				string Rows() => string.Join(" ", grid.Rows.Cast<DataGridViewRow>().Select(r => (IUiOrder)r.DataBoundItem)
					.Where(o => o.BrokerOrder?.ClOrdID?.StartsWith("fs.") == true).GroupBy(o => o.BrokerOrder.ClOrdID).Where(g => g.Count() > 1).Select(g => g.Key + ":" + string.Join("/", g.Select(o => o.OrdStatusValue))));
				Assert.True(TheProgram.WaitFor(() => Rows() == ""), Rows());
			}
			finally
			{
				LocalServerFixOrdersTests.Stop(client, form);
			}
		}

		/// <summary>
		/// PETR4's trades held across a logoff (as a condition on its price holds them): the new session asks for them again,
		/// its trades arrive.
		/// </summary>
		[Fact]
		public void Trades_held_across_a_logoff_come_again_after_the_login()
		{
			TheProgram.LogIn();
			// After a login, new requests wait for a first accepted one (a window's quotes bring it) when another went out in
			// the last 10 s, as an earlier test's may have: as that acceptance does.
			TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager.EnableSendRequests());
			var sec = TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("PETR4"));
			var sub = TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager.Subscribe("PETR4", "test", SubscriptionSource.Unknown, MDEntryType.Trade));
			try
			{
				Assert.True(TheProgram.WaitFor(() => sec.LastTrade != null));
				LogOffAndOn();
				var before = sec.LastTrade;
				Assert.True(TheProgram.WaitFor(() => sec.LastTrade != before), "no trade after the login");
			}
			finally
			{
				TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager.Unsubscribe(sub, "test"));
			}
		}

		/// <summary>
		/// The daily reset at local midnight while logged in, run as the scheduler runs it (on its timer thread), with the
		/// Ordens tab and Ordens Robô on screen: both lists and the groups are emptied, Ordens Robô's title counts none, and
		/// the next midnight's reset is scheduled. An Ordens ticket sent after it still finds its symbol, so it goes out with
		/// the account of the symbol's exchange (12345, Bovespa); Ordens lists it, and its group, listed under the totals row,
		/// counts only it. Logged in again after, as the next day's login does. Ordens Robô is left up to date (no
		/// "Atualizando as ordens...").
		/// </summary>
		[Fact]
		public void Ticket_after_the_daily_reset_goes_out_with_its_account()
		{
			var client = TheProgram.LogIn();
			var robotOrders = TheProgram.OnUi(() => { var l = TheProgram.Main.CreateNewFrmVirtualOrderList(false); new FrmDetached().Detach(l); return l; });
			Click("tbtOrders");
			var orders = TheProgram.OnUi(() => Application.OpenForms.OfType<LorraLin.Interface.Core.Orders.FrmOrderList>().Last());
			DataGridView Grid(string list) => OrdersWindowsTests.Field<FrmOrderTypeList>(orders, list).DataGrid;
			string Rows(DataGridView grid) => TheProgram.OnUi(() => string.Join(" | ", grid.Rows.Cast<DataGridViewRow>().Select(r => (IUiOrder)r.DataBoundItem).Select(o => o.OrderID + " " + o.OrderQty)));
			string Title() => TheProgram.OnUi(() => OrdersWindowsTests.Field<welterix.Common.UI.Controls.CollapsePanel>(robotOrders, "collapsePanel").GetItem(1).Title);
			var voRows = OrdersWindowsTests.Field<DataGridView>(robotOrders, "dtgVo");
			FieldInfo scheduled = typeof(FrmMain).GetField("_dailyReset", BindingFlags.NonPublic | BindingFlags.Instance);
			try
			{
				TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new global::EFMsgs.EFVirtualOrderMsg(OrdersTests.NewRobotOrder("VALE3", 2400))));
				OrdersTests.Ticket(client, Side.BUY, "PETR4", 2200, 20.00);
				Assert.True(TheProgram.WaitFor(() => OrdersTests.Exchange("PETR4", 2200)?.OrdStatusValue == ExtendedOrdStatus.New), "not sent");
				Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => voRows.Rows.Count) != 0 && Rows(Grid("_parentOrders")) != ""), "not listed");
				var before = scheduled.GetValue(TheProgram.Main);
				var reset = (LorraLin.Common.Utils.Deleg<object, object>)Delegate.CreateDelegate(typeof(LorraLin.Common.Utils.Deleg<object, object>), TheProgram.Main,
					typeof(FrmMain).GetMethod("DailyResetData", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(object) }, null));
				LorraLin.Interface.Core.Utils.Scheduler.AddSeconds(0, reset, null);
				Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => voRows.Rows.Count) == 0 && Rows(Grid("_childOrders")) == "" && Rows(Grid("_parentOrders")) == ""
					&& Title() == "Ordens Robô (0)"), "not emptied: " + Title() + "; " + Rows(Grid("_childOrders")) + "; " + Rows(Grid("_parentOrders")));
				var next = (LorraLin.Common.Utils.Scheduler.IEvent)scheduled.GetValue(TheProgram.Main);
				Assert.True(next != before && LorraLin.Interface.Core.Utils.Scheduler.IsScheduled(next) && next.DateTime == DateTime.Today.AddDays(1).ToUniversalTime(), "next reset");
				Assert.True(DataManager.UpToDate, "Ordens Robô left updating");
				OrdersTests.Ticket(client, Side.BUY, "PETR4", 2300, 20.00);
				Assert.True(TheProgram.WaitFor(() => OrdersTests.Exchange("PETR4", 2300) != null), "not sent");
				Assert.Equal("12345", OrdersTests.Exchange("PETR4", 2300).ClientAccount);
				Assert.Equal(2300, TheProgram.OnUi(() => DirOrdDataManager.GetParentOrder(OrdersTests.Exchange("PETR4", 2300).ParentOrderID).OrderQty));
				Assert.True(TheProgram.WaitFor(() => System.Text.RegularExpressions.Regex.IsMatch(Rows(Grid("_parentOrders")), @"^1 Ordem 2300 \| [^|]+ 2300$")
					&& Rows(Grid("_childOrders")).EndsWith(" 2300") && !Rows(Grid("_childOrders")).Contains("|")), Rows(Grid("_childOrders")) + "; " + Rows(Grid("_parentOrders")));
			}
			finally
			{
				TheProgram.OnUi(() => ((Form)robotOrders.TopLevelControl).Close());
				LogOffAndOn();
			}
		}

		/// <summary>No condition left running nor in the user's file; on the window thread.</summary>
		internal static void ClearConditions()
		{
			FeedDataMngr.IfThenTriggers.ForEach(c => c.Active = false);
			FeedDataMngr.IfThenTriggers.Clear();
			FeedDataMngr.SaveState((LorraLin.Common.Config.XmlConfig)Config.User.ConfigSource);
		}

		/// <summary>
		/// A condition (Condições e alertas) leaves with the logoff, which writes it to the user's file, and comes back from
		/// the file, once and running, its sound ticked, at the login after the program starts again (its user config read
		/// anew). The conditions window left open over the logoff lists none meanwhile, then the one loaded.
		/// </summary>
		[Fact]
		public void Conditions_come_back_once_from_the_users_file_after_a_restart()
		{
			TheProgram.LogIn();
			// The price a condition watches is subscribed to the feed only while the condition runs.
			var price = new SymbolProperty { Property = SymbolProperty.Properties.LastTrade, Symbol = "PETR4" };
			var condition = new IfThen
			{
				IfClause = new Comparer { ClauseA = price, ClauseB = new DoubleValue { Value = 27.21 }, Type = Comparer.Types.LessOrEqual },
				ThenStatement = new Alert { Message = "PETR4", PlaySound = true, SoundName = "timer_alarm.wav" },
			};
			TheProgram.OnUi(() => { FeedDataMngr.IfThenTriggers.Add(condition); condition.Active = true; });
			var frm = FeedingWindowsTests.Open<FrmConditionList>("tsiConditions");
			var grid = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg"));
			try
			{
				FrmLogin login = LogOff(TheProgram.Server.Address, "secret1");
				Assert.False(TheProgram.OnUi(() => price.Active || FeedDataMngr.IfThenTriggers.Any()), "kept after the logoff");
				Assert.Equal(0, TheProgram.OnUi(() => grid.Rows.Count));
				// As the program started again: the user config read from its file.
				TheProgram.OnUi(() => Config.LoadOrCreateUserConfig("trader"));
				Connect(login);
				Assert.True(WaitAnsweringBoxes(() => login.IsDisposed || !login.Visible), "login dialog still up");
				IfThen loaded = TheProgram.OnUi(() => Assert.Single(FeedDataMngr.IfThenTriggers));
				Assert.Equal(condition.ToString(), loaded.ToString());
				Assert.True(TheProgram.OnUi(() => ((Comparer)loaded.IfClause).ClauseA.Active));
				Assert.Same(loaded, TheProgram.OnUi(() => Assert.Single(grid.Rows.Cast<DataGridViewRow>()).DataBoundItem));
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					frm.Close();
					ClearConditions();
				});
			}
		}

		/// <summary>
		/// A condition added on a symbol with no trade (ZZZZ9) starts with no value (Adicionar leaves double.MinValue): the
		/// logoff writes it to the user's file, and the login after the program starts again loads it, with no value still.
		/// </summary>
		[Fact]
		public void A_condition_with_no_price_comes_back_after_a_restart()
		{
			TheProgram.LogIn();
			TheProgram.OnUi(() => FeedDataMngr.IfThenTriggers.Add(new IfThen
			{
				IfClause = new Comparer { ClauseA = new SymbolProperty { Property = SymbolProperty.Properties.LastTrade, Symbol = "ZZZZ9" }, ClauseB = new DoubleValue(), Type = Comparer.Types.LessOrEqual },
				ThenStatement = new Alert { Message = "ZZZZ9" },
			}));
			try
			{
				FrmLogin login = LogOff(TheProgram.Server.Address, "secret1");
				TheProgram.OnUi(() => Config.LoadOrCreateUserConfig("trader"));
				Connect(login);
				Assert.True(WaitAnsweringBoxes(() => login.IsDisposed || !login.Visible), "login dialog still up");
				IfThen loaded = TheProgram.OnUi(() => Assert.Single(FeedDataMngr.IfThenTriggers));
				Assert.Equal(double.MinValue, ((DoubleValue)((Comparer)loaded.IfClause).ClauseB).Value);
			}
			finally
			{
				TheProgram.OnUi(() => ClearConditions());
			}
		}

		/// <summary>
		/// A condition on a symbol the program knows only from the login's list (as PETR4 after a start), loaded at that
		/// login: its symbol's first trade under its value raises its alert.
		/// </summary>
		[Fact]
		public void A_condition_loaded_before_its_symbol_is_known_fires_on_its_trade()
		{
			TheProgram.LogIn();
			string data = System.IO.Path.Combine(TheProgram.Root, "robot-data-itub4.txt");
			System.IO.File.WriteAllText(data, System.IO.File.ReadAllText(System.IO.Path.Combine(TheProgram.RepoRoot, "stubs/RobotServer/robot-data.txt"))
				+ "\nsymbol ITUB4 Cash 0.01 100 33.00\ntrade  ITUB4 32.90 100 3 27\n");
			using (var server = new RobotServer("trader", "secret1", "--data", data))
			{
				TheProgram.OnUi(() => FeedDataMngr.IfThenTriggers.Add(new IfThen
				{
					IfClause = new Comparer { ClauseA = new SymbolProperty { Property = SymbolProperty.Properties.LastTrade, Symbol = "ITUB4" }, ClauseB = new DoubleValue { Value = 33 }, Type = Comparer.Types.LessOrEqual },
					ThenStatement = new Alert { Message = "ITUB4 chegou a 33,00", ShowMessageBox = true },
				}));
				try
				{
					// The logoff writes it to the user's file, the login to the server that lists ITUB4 loads it.
					Connect(LogOff(server.Address, "secret1"));
					Assert.True(WaitAnsweringBoxes(() => FrmAlertBox.Instance.Visible
						&& OrdersWindowsTests.Field<Label>(FrmAlertBox.Instance, "lblMessage").Text == "ITUB4 chegou a 33,00"), "no alert");
				}
				finally
				{
					TheProgram.OnUi(() =>
					{
						FrmAlertBox.Instance.Hide();
						ClearConditions();
					});
					TheProgram.LogIn();
				}
			}
		}

		/// <summary>
		/// A wrong password on the login dialog offers the reset link; its form's request reaches the server, which
		/// gives the account a new password (the old one is then refused).
		/// </summary>
		[Fact]
		public void Password_reset_request_reaches_the_server()
		{
			using (var server = new RobotServer("trader", "secret1"))
			{
				TheProgram.LogIn();
				FrmLogin login = LogOff(server.Address, "errada1");
				try
				{
					Connect(login);
					var link = OrdersWindowsTests.Field<LinkLabel>(login, "lnkMessage");
					Assert.True(WaitAnsweringBoxes(() => link.Visible && ClientManager.RobotClient.LastPasswordResetLogonResp != null), "no reset link");

					// The link's click opens the reset form as a dialog.
					TheProgram.Main.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty })));
					Form reset = null;
					Assert.True(TheProgram.WaitFor(() => (reset = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "FrmResetPassword" && f.Visible)) != null));
					TheProgram.OnUi(() => OrdersWindowsTests.Field<TextBox>(reset, "txtEmail").Text = "teste@example.com");
					var refusal = ClientManager.RobotClient.LastLogonResp;
					TheProgram.Main.BeginInvoke(new Action(() => ((Button)reset.AcceptButton).PerformClick()));
					Assert.True(WaitAnsweringBoxes(() => reset.IsDisposed || !reset.Visible));
					// No logon went with the request: its refusal would drop the connection the request is on.
					Assert.Same(refusal, ClientManager.RobotClient.LastLogonResp);

					bool refused = false;
					for (int i = 0; i < 5 && !refused; i++)
					{
						var client = new RobotClient { ServerAddress = server.Address, Login = "trader", TextPassword = "secret1" };
						client.Connect();
						for (int j = 0; j < 100 && client.LastLogonResp == null; j++)
							Thread.Sleep(100);
						client.Disconnect();
						refused = client.LastLogonResp != null && !client.LastLogonResp.Accepted;
						if (!refused)
							Thread.Sleep(500);
					}
					Assert.True(refused, "the stand-in kept the old password");
				}
				finally
				{
					// Logged in again to the shared stand-in: the login dialog closes with that logon.
					TheProgram.LogIn();
					Assert.True(WaitAnsweringBoxes(() => login.IsDisposed || !login.Visible));
				}
			}
		}
	}
}
