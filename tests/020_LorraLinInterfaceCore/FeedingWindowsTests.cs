using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Feeding.Condition;
using LorraLin.InterfaceServer.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>Market data windows opened from the main window's toolbar and menus, used as a user does.</summary>
	public class FeedingWindowsTests
	{
		internal static T Open<T>(string item) where T : Form
		{
			TheProgram.OnUi(() => OrdersWindowsTests.Field<ToolStripItem>(TheProgram.Main, item).PerformClick());
			Assert.True(TheProgram.WaitFor(() => Application.OpenForms.OfType<T>().Any()), typeof(T).Name);
			return TheProgram.OnUi(() => Application.OpenForms.OfType<T>().Last());
		}

		/// <summary>
		/// Until the market data manager sends a new request at once: with none accepted yet (the run's first closed before
		/// its answer) it holds them back for 10 s after its last one.
		/// </summary>
		static void WaitForMdRequests()
		{
			var manager = FeedDataMngr.SubscriptionManager;
			Assert.True(TheProgram.WaitFor(() => OrdersWindowsTests.Field<bool>(manager, "_sendRequests")
				|| !(OrdersWindowsTests.Field<System.Diagnostics.Stopwatch>(manager, "_lastSentRequestSw") is System.Diagnostics.Stopwatch sw) || sw.Elapsed.TotalSeconds > 10));
		}

		/// <summary>
		/// Gravador de market data as a user fills it: the chosen symbol's market data goes to the file its path names
		/// ({symbol} and {date:...} replaced), one robot line each after the symbol's info, as the .dat loader reads it;
		/// its book too, though another window shows it already (the writer's subscription then asks the server nothing).
		/// </summary>
		[Fact]
		public void Md_writer_records_the_chosen_symbols_market_data_in_its_file()
		{
			TheProgram.LogIn();
			// The manager holds requests back for 10 s after its last one until it has one accepted: that passes first.
			var lastSent = typeof(SubscriptionManager).GetField("_lastSentRequestSw", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.True(TheProgram.WaitFor(() => !(lastSent.GetValue(FeedDataMngr.SubscriptionManager) is System.Diagnostics.Stopwatch sw) || sw.Elapsed.TotalSeconds > 10));
			var book = TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager.Subscribe("VALE3", "test", SubscriptionSource.Unknown, MDEntryType.Bid, MDEntryType.Offer));
			Assert.True(TheProgram.WaitFor(() => FeedDataMngr.SubscriptionManager.IsAccepted("VALE3", MDEntryType.Bid)), "book shown");
			string dir = Path.Combine(TheProgram.Root, "md-writer");
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "VALE3_" + DateTime.Now.ToString("yyyyMMdd") + ".dat");
			var frm = Open<FrmMdWriter>("tsiMdWriter");
			Action<bool> apply = active => TheProgram.OnUi(() =>
			{
				OrdersWindowsTests.Field<TextBox>(frm, "txtPath").Text = Path.Combine(dir, "{symbol}_{date:yyyyMMdd}.dat");
				OrdersWindowsTests.Field<TextBox>(frm, "txtSymbols").Text = "vale3";
				OrdersWindowsTests.Field<CheckBox>(frm, "chkActive").Checked = active;
				OrdersWindowsTests.Field<Button>(frm, "btnApply").PerformClick();
			});
			// The file is read as another program would, while the writer has it open.
			Func<string[]> lines = () =>
			{
				if (!File.Exists(file))
					return new string[0];
				using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
					return reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			};
			try
			{
				apply(true);
				Assert.True(TheProgram.WaitFor(() => lines().Any(l => l.Contains("\u000135=X\u0001"))
					&& lines().Any(l => l.Contains("\u000135=W\u0001") && l.Contains("\u0001269=0\u0001"))), string.Join("\n", lines()));
			}
			finally
			{
				apply(false);
				TheProgram.OnUi(() => { frm.Close(); FeedDataMngr.SubscriptionManager.Unsubscribe(book, "test"); });
			}
			Assert.StartsWith("8=FIX.EF1\u000135=EF14\u000155=VALE3\u0001", lines()[0]);
			Assert.All(lines().Skip(1), l => Assert.Matches("^8=FIX\\.4\\.4\u0001.*\u000135=[WX]\u0001.*\u000155=VALE3\u0001", l));
		}

		/// <summary>
		/// Condições e alertas: Adicionar asks for a symbol and lists a condition on its price; the user deselects the
		/// row with the edit pending and says Yes to the save question, which names that condition: it is saved.
		/// </summary>
		[Fact]
		public void Condition_added_on_a_symbols_price_is_saved_from_the_save_question()
		{
			TheProgram.LogIn();
			var frm = Open<FrmConditionList>("tsiConditions");
			var grid = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg"));
			IfThen added = null;
			try
			{
				TheProgram.Main.BeginInvoke(new Action(() => OrdersWindowsTests.Field<Button>(frm, "btnAdd").PerformClick()));
				OrdersWindowsTests.Answer("FrmLineInput2", f => { f.GetType().GetProperty("TextValue").SetValue(f, "petr4"); f.DialogResult = DialogResult.OK; });
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Count == FeedDataMngr.IfThenTriggers.Count + 1), "row added");
				added = TheProgram.OnUi(() => (IfThen)grid.Rows[grid.Rows.Count - 1].DataBoundItem);
				Assert.StartsWith("PETR4 ", added.IfClause.ToString());

				string question = null;
				TheProgram.Main.BeginInvoke(new Action(() => grid.ClearSelection()));
				OrdersWindowsTests.Answer("MessageBoxForm", f =>
				{
					question = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
					f.DialogResult = DialogResult.Yes;
				});
				Assert.True(TheProgram.WaitFor(() => FeedDataMngr.IfThenTriggers.Contains(added)), "saved");
				Assert.Contains(added.ToString(), question);
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					if (added != null)
					{
						FeedDataMngr.IfThenTriggers.Remove(added);
						added.Active = false;
					}
				});
				// A condition left unsaved asks again on closing: the user says no.
				TheProgram.Main.BeginInvoke(new Action(() => frm.Close()));
				TheProgram.WaitFor(() =>
				{
					foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
						box.DialogResult = DialogResult.No;
					return !frm.Visible;
				});
			}
		}

		/// <summary>
		/// Condições e alertas with two conditions (as the user config loads them): it opens with no row selected, Aplicar and
		/// Reverter off; the first selected and removed (Remover, Yes) leaves the list and stops: no trigger of it is left
		/// running. Remover with no row selected removes nothing.
		/// </summary>
		[Fact]
		public void Condition_removed_from_two_leaves_no_trigger_running()
		{
			TheProgram.LogIn();
			// The price a condition watches is subscribed to the feed (its trades run the trigger) only while it is active.
			var prices = new[] { "PETR4", "VALE3" }.Select(symbol => new SymbolProperty { Property = SymbolProperty.Properties.LastTrade, Symbol = symbol }).ToList();
			var conditions = prices.Select(price => new IfThen
			{
				IfClause = new Comparer { ClauseA = price, ClauseB = new DoubleValue { Value = 1 }, Type = Comparer.Types.LessOrEqual },
				ThenStatement = new Alert { Message = price.Symbol },
			}).ToList();
			TheProgram.OnUi(() => conditions.ForEach(c => { FeedDataMngr.IfThenTriggers.Add(c); c.Active = true; }));
			var frm = Open<FrmConditionList>("tsiConditions");
			try
			{
				var grid = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg"));
				Assert.False(TheProgram.OnUi(() => OrdersWindowsTests.Field<Button>(frm, "btnApply").Enabled || OrdersWindowsTests.Field<Button>(frm, "btnRevert").Enabled));
				TheProgram.OnUi(() => grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => r.DataBoundItem == conditions[0]).Cells[0]);
				TheProgram.Main.BeginInvoke(new Action(() => OrdersWindowsTests.Field<Button>(frm, "btnRemove").PerformClick()));
				OrdersWindowsTests.Answer("MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
				Assert.True(TheProgram.WaitFor(() => !FeedDataMngr.IfThenTriggers.Contains(conditions[0])), "still a trigger");
				Assert.False(TheProgram.OnUi(() => prices[0].Active));
				Assert.True(TheProgram.OnUi(() => prices[1].Active && grid.Rows.Cast<DataGridViewRow>().Any(r => r.DataBoundItem == conditions[1])));
				// With no row selected, as the window is after it loads, Remover (Yes) removes nothing and raises no error.
				Exception error = null;
				bool done = false;
				TheProgram.OnUi(() => grid.ClearSelection());
				TheProgram.Main.BeginInvoke(new Action(() =>
				{
					try { OrdersWindowsTests.Field<Button>(frm, "btnRemove").PerformClick(); }
					catch (Exception ex) { error = ex; }
					finally { done = true; }
				}));
				OrdersWindowsTests.Answer("MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
				Assert.True(TheProgram.WaitFor(() => done));
				Assert.Null(error);
				Assert.True(TheProgram.OnUi(() => prices[1].Active && FeedDataMngr.IfThenTriggers.Contains(conditions[1])));
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					conditions.ForEach(c => { FeedDataMngr.IfThenTriggers.Remove(c); c.Active = false; });
					frm.Close();
				});
			}
		}

		/// <summary>
		/// Monitor de preço de leilão on the stand-in's auction (ABEV3, its book crossed), no book window open: the levels
		/// come from the monitor's own subscription (-1 = 1.800 @ 12,44; with no book each is one lot, 100).
		/// </summary>
		[Fact]
		public void Auction_price_monitor_levels_come_from_its_own_subscription()
		{
			TheProgram.LogIn();
			var frm = Open<FrmAuctionPriceMonitor>("tsiAuctionPriceMonitor");
			try
			{
				TheProgram.OnUi(() => OrdersWindowsTests.Field<StringCallbackFilterClass>(frm, "_symbolFc").SetEnabledItems(new[] { "ABEV3" }));
				var grid = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg"));
				Func<string, double> level = get => TheProgram.OnUi(() => grid.Rows.Count == 0 ? 0
					: (double)grid.Rows[0].DataBoundItem.GetType().GetMethod(get).Invoke(grid.Rows[0].DataBoundItem, new object[] { 1 }));
				Assert.True(TheProgram.WaitFor(() => level("GetPxMinusQty") == 1800), "-1: " + level("GetPxMinusQty"));
				Assert.Equal(12.44, level("GetPxMinusPx"), 6);
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// Lista de leilões with Tipo de ativo on Ação lists the stand-in's auction (ABEV3); the filter's × lists every
		/// auction again (still ABEV3 alone) under the plain title, with no error.
		/// </summary>
		[Fact]
		public void Auction_list_filter_removed_lists_every_auction_under_the_plain_title()
		{
			TheProgram.LogIn();
			var frm = Open<FrmAuctionList>("tsiAuctionSecurityList");
			try
			{
				var filter = TheProgram.OnUi(() => OrdersWindowsTests.Field<StaticFilterClass<LorraLin.Interface.Core.Feeding.SecurityType>>(frm, "_fcSymbolType"));
				var grid = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg"));
				Func<string> rows = () => TheProgram.OnUi(() => string.Join(" ", grid.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem.GetType().GetProperty("Symbol").GetValue(r.DataBoundItem))));
				TheProgram.OnUi(() => filter.SetItemEnabled(LorraLin.Interface.Core.Feeding.SecurityType.Cash, true, true)); // as its menu's Ação does
				Assert.True(TheProgram.WaitFor(() => rows() == "ABEV3"), "Ação: " + rows());
				Assert.Equal("Monitor de ativos em leilão - Ação", TheProgram.OnUi(() => frm.Text));
				var close = TheProgram.OnUi(() => OrdersWindowsTests.Field<FlowLayoutPanel>(OrdersWindowsTests.Field<UcFilter>(frm, "ucFilter"), "flpFilters")
					.Controls.Cast<Control>().Single(p => p.Tag == filter).Controls.OfType<PictureBox>().Single());
				TheProgram.OnUi(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(close, new object[] { EventArgs.Empty }));
				Assert.Equal("Monitor de ativos em leilão", TheProgram.OnUi(() => frm.Text));
				Assert.True(TheProgram.WaitFor(() => rows() == "ABEV3"), "all: " + rows());
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// Ranking de corretoras on PETR4, switched to VALE3 in its symbol box while PETR4 still trades (another
		/// window holds its trades): after PETR4's next trades every row is a VALE3 broker's.
		/// </summary>
		[Fact]
		public void Ranking_switched_to_another_symbol_shows_only_its_brokers()
		{
			TheProgram.LogIn();
			var petr4 = TheProgram.OnUi(() => FeedDataMngr.GetUiSecurity("PETR4"));
			var sub = TheProgram.OnUi(() => FeedDataMngr.SubscriptionManager.Subscribe("PETR4", "test", SubscriptionSource.Unknown, MDEntryType.Trade));
			var frm = Open<FrmBrokerRanking>("tbtBrokerRanking");
			var grid = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg"));
			// The symbol box takes the symbol as its OK button does (AcceptSymbol).
			Action<string> symbol = text => TheProgram.OnUi(() => OrdersWindowsTests.Field<UcSymbolInput>(frm, "ucSymbolInput").SetSecuriryOrCreateRef(text));
			try
			{
				symbol("PETR4");
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Count > 0), "PETR4 rows");
				symbol("VALE3");
				var last = TheProgram.OnUi(() => petr4.LastTrade);
				int trades = 0;
				Assert.True(TheProgram.WaitFor(() => { if (petr4.LastTrade != last) { last = petr4.LastTrade; trades++; } return trades == 2; }), "PETR4 trades");
				// A row's text ends with its security ("Link - B 61,48 @ 100 - S 0 @ 0 - VALE3/XBSP").
				var rows = TheProgram.OnUi(() => grid.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem.ToString()).ToArray());
				Assert.NotEmpty(rows);
				Assert.All(rows, r => Assert.EndsWith(" - VALE3/XBSP", r));
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					frm.Close();
					FeedDataMngr.SubscriptionManager.Unsubscribe(sub, "test");
				});
			}
		}

		/// <summary>
		/// Ranking de corretoras: PETR4 chosen in its symbol box with the box's drop-down open; the drop-down goes with
		/// the box, and the brokers come sorted by volume, largest first.
		/// </summary>
		[Fact]
		public void Ranking_rows_come_sorted_by_volume_and_the_symbol_drop_down_goes_with_its_box()
		{
			TheProgram.LogIn();
			var frm = Open<FrmBrokerRanking>("tbtBrokerRanking");
			var grid = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg"));
			var input = TheProgram.OnUi(() => OrdersWindowsTests.Field<UcSymbolInput>(frm, "ucSymbolInput"));
			var box = TheProgram.OnUi(() => (CustomComboBox)input.Controls.Find("cmbSymbol", true)[0]);
			try
			{
				TheProgram.OnUi(() => { input.ShowAndFocus(); box.ShowDropDown(); input.SetSecuriryOrCreateRef("PETR4"); });
				Assert.False(TheProgram.OnUi(() => box.IsDroppedDown));
				TheProgram.OnUi(() => ((CmbSymbol2)box).CustomFilterText = "PETR"); // as the text timer does after the box hid
				Assert.False(TheProgram.OnUi(() => box.IsDroppedDown));
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Count > 2), "rows");
				var volumes = TheProgram.OnUi(() => grid.Rows.Cast<DataGridViewRow>().Select(r => ((UiBrokerStatisticsLine)r.DataBoundItem).CashQty).ToArray());
				Assert.Equal(volumes.OrderByDescending(v => v), volumes);
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// Ranking de corretoras: VALE3 typed in the symbol box over PETR4 and taken (Return, the box's OK button) before
		/// the text timer filters its list again: the ranking is VALE3's, not the list's PETR4 row.
		/// </summary>
		[Fact]
		public void Ranking_takes_a_symbol_typed_and_accepted_before_the_text_timer_fires()
		{
			TheProgram.LogIn();
			var frm = Open<FrmBrokerRanking>("tbtBrokerRanking");
			var input = TheProgram.OnUi(() => OrdersWindowsTests.Field<UcSymbolInput>(frm, "ucSymbolInput"));
			var box = TheProgram.OnUi(() => OrdersWindowsTests.Field<CmbSymbol2>(input, "cmbSymbol"));
			try
			{
				TheProgram.OnUi(() => { input.ShowAndFocus(); box.Text = "PETR4"; });
				Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => box.Dropdown.Filler.SelectedSecurity?.Symbol == "PETR4")), "PETR4 listed");
				TheProgram.OnUi(() => { box.Text = "VALE3"; OrdersWindowsTests.Field<Button>(input, "btnOk").PerformClick(); });
				Assert.EndsWith("VALE3", TheProgram.OnUi(() => frm.Text));
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// Ranking de corretoras on PETR4, closed: its list leaves PETR4's broker statistics, so their updates no
		/// longer reach the closed window.
		/// </summary>
		[Fact]
		public void Ranking_closed_leaves_its_brokers_statistics()
		{
			TheProgram.LogIn();
			var frm = Open<FrmBrokerRanking>("tbtBrokerRanking");
			TheProgram.OnUi(() => OrdersWindowsTests.Field<UcSymbolInput>(frm, "ucSymbolInput").SetSecuriryOrCreateRef("PETR4"));
			var stats = TheProgram.OnUi(() => OrdersWindowsTests.Field<UiBrokerStatisticsGroup>(frm, "_statsGroup"));
			var list = OrdersWindowsTests.Field<LorraLin.Common.UI.IDataSync<UiBrokerStatisticsLine>>(frm, "_dataSync");
			Assert.True(stats.Lines.ContainsSync(list), "listed while open");
			TheProgram.OnUi(() => frm.Close());
			Assert.False(stats.Lines.ContainsSync(list), "left when closed");
		}

		/// <summary>
		/// Ranking de corretoras: PET typed and taken shows PETR4; its saved state restores a Ranking (as the login does,
		/// before it is shown) on PETR4, which saves PETR4 again.
		/// </summary>
		[Fact]
		public void Ranking_with_a_prefix_taken_saves_and_restores_the_symbol_it_shows()
		{
			TheProgram.LogIn();
			var frm = Open<FrmBrokerRanking>("tbtBrokerRanking");
			var input = TheProgram.OnUi(() => OrdersWindowsTests.Field<UcSymbolInput>(frm, "ucSymbolInput"));
			var box = TheProgram.OnUi(() => OrdersWindowsTests.Field<CmbSymbol2>(input, "cmbSymbol"));
			FrmBrokerRanking restored = null;
			Func<Form, XmlElement> save = f => { var doc = new XmlDocument(); var e = doc.CreateElement("W"); ((FrmBase)f).SaveState(doc, e); return e; };
			try
			{
				TheProgram.OnUi(() => { input.ShowAndFocus(); box.Text = "PET"; });
				Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => box.Dropdown.Filler.SelectedSecurity?.Symbol == "PETR4")), "PETR4 listed");
				TheProgram.OnUi(() => OrdersWindowsTests.Field<Button>(input, "btnOk").PerformClick());
				var state = TheProgram.OnUi(() => save(frm));
				TheProgram.OnUi(() => { restored = new FrmBrokerRanking(TheProgram.Main.UserContext); restored.LoadState(state.OwnerDocument, state); restored.Show(); });
				Assert.Equal("Ranking de corretoras - PETR4", TheProgram.OnUi(() => restored.Text));
				Assert.Equal("PETR4", TheProgram.OnUi(() => Xml.GetElementText(save(restored), "Security")));
			}
			finally
			{
				TheProgram.OnUi(() => { frm.Close(); restored?.Close(); });
			}
		}

		/// <summary>
		/// Ranking de corretoras, Compra clicked before PETR4 is chosen: Compra shows the buy columns and only buyers, Venda the
		/// sell columns and only sellers, Líquido the net columns and both again; each ranked by its volume.
		/// </summary>
		[Fact]
		public void Ranking_buy_sell_and_net_show_their_columns_and_brokers()
		{
			TheProgram.LogIn();
			WaitForMdRequests();
			var frm = Open<FrmBrokerRanking>("tbtBrokerRanking");
			var grid = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg"));
			Func<UiBrokerStatisticsLine[]> lines = () => TheProgram.OnUi(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (UiBrokerStatisticsLine)r.DataBoundItem).ToArray());
			Func<string> rows = () => string.Join("; ", lines().Select(l => l.ToString()));
			Func<Func<UiBrokerStatisticsLine, double>, bool> ranked = volume => lines().Select(volume).SequenceEqual(lines().Select(volume).OrderByDescending(v => v));
			Func<string, string> click = button => TheProgram.OnUi(() =>
			{
				OrdersWindowsTests.Field<RadioButton>(frm, button).PerformClick();
				return string.Join(" ", grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.DataPropertyName));
			});
			try
			{
				// Compra before a symbol is chosen: the buyers come with PETR4 (all four after a whole round of its trades).
				Assert.Equal("Broker BuyQty BuyCashQty BuyAvgPx SellAvgPx", click("rbtBuy"));
				TheProgram.OnUi(() => OrdersWindowsTests.Field<UcSymbolInput>(frm, "ucSymbolInput").SetSecuriryOrCreateRef("PETR4"));
				Assert.True(TheProgram.WaitFor(() => lines().Length >= 4 && lines().All(l => l.BuyCashQty > 0) && ranked(l => l.BuyCashQty)), "Compra: " + rows());
				var buyers = lines().Select(l => l.Broker).ToList();
				Assert.Equal("Broker BuyAvgPx SellQty SellCashQty SellAvgPx", click("rbtSell"));
				Assert.True(TheProgram.WaitFor(() => lines().Any() && lines().All(l => l.SellCashQty > 0) && ranked(l => l.SellCashQty)), "Venda: " + rows());
				var sellers = lines().Select(l => l.Broker).ToList();
				Assert.Equal("Broker Qty CashQty BuyAvgPx SellAvgPx", click("rbtNet"));
				Assert.True(TheProgram.WaitFor(() => buyers.Union(sellers).All(b => lines().Any(l => l.Broker == b)) && ranked(l => l.CashQty)), "Líquido: " + rows());
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// Ranking de corretoras on PETR4, an interval of its period menu chosen: a click on its text opens the interval's
		/// fields; a bad hour is refused with its message, Cancelar leaves the interval as it was; OK with a typed interval
		/// ranks the trades in it: none from 00:00 to 00:00, PETR4's brokers over the ten minutes around now; the menu's
		/// interval is still its own.
		/// </summary>
		[Fact]
		public void Ranking_typed_interval_is_checked_and_ranks_its_trades()
		{
			TheProgram.LogIn();
			WaitForMdRequests();
			var frm = Open<FrmBrokerRanking>("tbtBrokerRanking");
			var grid = TheProgram.OnUi(() => OrdersWindowsTests.Field<DataGridView>(frm, "dtg"));
			var label = TheProgram.OnUi(() => OrdersWindowsTests.Field<Label>(frm, "lblFilter"));
			var edit = TheProgram.OnUi(() => OrdersWindowsTests.Field<Panel>(frm, "pnlIntervalEdit"));
			var fields = new[] { "txtIntervalStartHour", "txtIntervalStartMin", "txtIntervalEndHour", "txtIntervalEndMin" }
				.Select(name => TheProgram.OnUi(() => OrdersWindowsTests.Field<TextBox>(frm, name))).ToArray();
			Action clickText = () => TheProgram.OnUi(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { EventArgs.Empty }));
			Action<TimeSpan, TimeSpan> type = (start, end) => TheProgram.OnUi(() =>
			{
				fields[0].Text = start.Hours.ToString("D2"); fields[1].Text = start.Minutes.ToString("D2");
				fields[2].Text = end.Hours.ToString("D2"); fields[3].Text = end.Minutes.ToString("D2");
			});
			Func<string, Button> button = name => OrdersWindowsTests.Field<Button>(frm, name);
			try
			{
				TheProgram.OnUi(() => OrdersWindowsTests.Field<UcSymbolInput>(frm, "ucSymbolInput").SetSecuriryOrCreateRef("PETR4"));
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Count > 0), "PETR4 rows");
				var item = TheProgram.OnUi(() => OrdersWindowsTests.Field<ContextMenuStrip>(frm, "ctxPeriod").Items.OfType<ToolStripMenuItem>()
					.First(i => i.Tag is UiBrokerStatisticsTradeFilter f && f.StartTime != TimeSpan.MinValue));
				TheProgram.OnUi(() => item.PerformClick());
				string interval = TheProgram.OnUi(() => label.Text);
				clickText();
				Assert.True(TheProgram.OnUi(() => edit.Visible));
				Assert.StartsWith(TheProgram.OnUi(() => fields[0].Text + ":" + fields[1].Text), interval);

				string message = null;
				TheProgram.OnUi(() => fields[0].Text = "x9");
				TheProgram.Main.BeginInvoke(new Action(() => button("btnAcceptInterval").PerformClick()));
				OrdersWindowsTests.Answer("MessageBoxForm", f =>
				{
					message = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
					f.DialogResult = DialogResult.OK;
				});
				Assert.True(TheProgram.WaitFor(() => message != null));
				Assert.Equal("Número inválido no campo 'Hora de início'", message);
				Assert.True(TheProgram.OnUi(() => edit.Visible));
				TheProgram.OnUi(() => button("btnRejectInterval").PerformClick());
				Assert.False(TheProgram.OnUi(() => edit.Visible));
				Assert.Equal(interval, TheProgram.OnUi(() => label.Text));

				clickText();
				type(TimeSpan.Zero, TimeSpan.Zero);
				TheProgram.OnUi(() => button("btnAcceptInterval").PerformClick());
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Count == 0), "trades outside 00:00 to 00:00");
				// The interval is typed in the exchange's display time.
				var now = TimeSpan.FromTicks(((DateTime.UtcNow.TimeOfDay + Config.User.DisplayTimeIncrementBvsp).Ticks + TimeSpan.TicksPerDay) % TimeSpan.TicksPerDay);
				clickText();
				type(now < TimeSpan.FromMinutes(5) ? TimeSpan.Zero : now - TimeSpan.FromMinutes(5), now > new TimeSpan(23, 54, 0) ? new TimeSpan(23, 59, 0) : now + TimeSpan.FromMinutes(5));
				TheProgram.OnUi(() => button("btnAcceptInterval").PerformClick());
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Count > 0), "no trade from " + now);
				Assert.False(TheProgram.OnUi(() => edit.Visible));
				// The menu's interval is still its own.
				TheProgram.OnUi(() => item.PerformClick());
				Assert.Equal(interval, TheProgram.OnUi(() => label.Text));
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>The stand-in's news of the day (robot-data.txt, EF23 after the logon) are rows of Notícias.</summary>
		[Fact]
		public void News_window_lists_the_stand_ins_news()
		{
			TheProgram.LogIn();
			var frm = Open<FrmNews>("tbtNews");
			try
			{
				var grid = TheProgram.OnUi(() => frm.Controls.OfType<DataGridView>().Single());
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Cast<DataGridViewRow>().Any(r => ((IUiNews)r.DataBoundItem).Headline == "Petrobras anuncia dividendos")),
					"rows: " + TheProgram.OnUi(() => grid.Rows.Count) + " news: " + FeedDataMngr.UiNews.Count);
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// Negócios: a right click on a column header opens the column menu (Mono's grid never asks for it), the window's
		/// own items at its end, and its first item hides the column.
		/// </summary>
		[Fact]
		public void Right_click_on_a_trade_list_column_header_opens_the_column_menu_that_hides_it()
		{
			TheProgram.LogIn();
			var frm = Open<FrmTradeList>("tbtTradeList");
			var grid = OrdersWindowsTests.Field<DataGridView>(frm, "dtg");
			var column = TheProgram.OnUi(() => grid.Columns[grid.FirstDisplayedScrollingColumnIndex]);
			try
			{
				OrdersWindowsTests.RightClick(grid, column.Index, -1);
				var menu = TheProgram.OnUi(() => OrdersWindowsTests.Field<ToolStripItem>(frm, "tsiShowFilter").Owner);
				Assert.True(TheProgram.OnUi(() => menu.Visible && menu.Items[0].Tag == column), "menu");
				TheProgram.OnUi(() => { menu.Items[0].PerformClick(); menu.Hide(); });
				Assert.False(TheProgram.OnUi(() => column.Visible));
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}

		/// <summary>
		/// Monitor de preço de leilão left open is opened again from the saved windows, as at the next login.
		/// </summary>
		[Fact]
		public void Auction_price_monitor_left_open_is_opened_again_from_the_saved_windows()
		{
			TheProgram.LogIn();
			var frm = Open<FrmAuctionPriceMonitor>("tsiAuctionPriceMonitor");
			var doc = new XmlDocument();
			var windows = (XmlElement)doc.AppendChild(doc.CreateElement("Configuration")).AppendChild(doc.CreateElement("Windows"));
			TheProgram.OnUi(() =>
			{
				WindowManager.SaveState(doc, windows);
				// The other tests' windows stay open: only the monitor's entry is loaded back.
				foreach (var other in windows.ChildNodes.Cast<XmlElement>().Where(w => !w.Name.EndsWith(".FrmAuctionPriceMonitor")).ToList())
					windows.RemoveChild(other);
				frm.Close();
				WindowManager.LoadState(doc, windows);
			});
			try
			{
				Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => Application.OpenForms.OfType<FrmAuctionPriceMonitor>().Any())));
			}
			finally
			{
				TheProgram.OnUi(() => { foreach (var f in Application.OpenForms.OfType<FrmAuctionPriceMonitor>().ToList()) f.Close(); });
			}
		}
	}
}
