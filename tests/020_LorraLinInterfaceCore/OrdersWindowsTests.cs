using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EFMsgs;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>The order windows opened from the main menu and the order lists, used as a user does.</summary>
	public class OrdersWindowsTests
	{
		internal static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Ordens opened from the toolbar: the order list in the active tab.</summary>
		static LorraLin.Interface.Core.Orders.FrmOrderList OrdensFromToolbar() => TheProgram.OnUi(() =>
		{
			Field<ToolStripButton>(TheProgram.Main, "tbtOrders").PerformClick();
			return (LorraLin.Interface.Core.Orders.FrmOrderList)TheProgram.Main.TabContainer.GetControl(TheProgram.Main.TabContainer.ActiveTab);
		});

		static bool HasTab<T>()
		{
			var tc = TheProgram.Main.TabContainer;
			return Enumerable.Range(0, tc.NumTabs).Any(i => tc.GetControl(i) is T);
		}

		[Fact]
		public void Initial_positions_lay_the_main_window_left_with_its_tabs_and_undo_it_on_close()
		{
			TheProgram.LogIn();
			// As the menu item "Posições iniciais" opens it.
			var frm = TheProgram.OnUi(() => { var f = new FrmInitialPositions(TheProgram.Main.UserContext); f.Show(); return f; });
			var before = TheProgram.OnUi(() => TheProgram.Main.Bounds);
			bool hadRobotOrders = TheProgram.OnUi(() => HasTab<FrmVirtualOrderList>());
			// Its Relatório tab asks the server for the executions of earlier tests' fills, and says so in a box.
			OrdersImportTests.WithBoxes(() => Field<RadioButton>(frm, "rbtMainLeft").Checked = true, DialogResult.OK);
			Assert.True(TheProgram.OnUi(() => HasTab<FrmVirtualOrderList>() && frm.FrmQuotes.Visible
				&& TheProgram.Main.Location == Screen.FromControl(frm).WorkingArea.Location));

			TheProgram.OnUi(() => Field<RadioButton>(frm, "rbtMainNone").Checked = true);
			Assert.Equal(before, TheProgram.OnUi(() => TheProgram.Main.Bounds));
			TheProgram.OnUi(() => frm.Close());
			Assert.Equal(hadRobotOrders, TheProgram.OnUi(() => HasTab<FrmVirtualOrderList>()));
			Assert.True(TheProgram.OnUi(() => TheProgram.Main.Visible));
		}

		/// <summary>Waits for the program's open dialog of the type, answers it on the window thread.</summary>
		internal static void Answer(string type, System.Action<Form> answer)
		{
			System.Func<Form, bool> dialog = f => f.GetType().Name == type && f.Modal;
			Assert.True(TheProgram.WaitFor(() => Application.OpenForms.Cast<Form>().Any(dialog)), type);
			TheProgram.Main.BeginInvoke(new System.Action(() => answer(Application.OpenForms.Cast<Form>().Last(dialog))));
		}

		/// <summary>Relatório, its box about the executions it asks the server for (earlier tests' fills) answered.</summary>
		internal static FrmReport OpenReport()
		{
			FrmReport report = null;
			OrdersImportTests.WithBoxes(() => report = TheProgram.Main.CreateAndShowNewFrmReport(false), DialogResult.OK);
			return report;
		}

		[Fact]
		public void Quick_order_template_created_and_saved_opens_a_ticket_of_its_strategy()
		{
			var client = TheProgram.LogIn();
			// As the menu item "Ordens rápidas" opens it (a dialog), on a template of the first group.
			var frm = ShowQuickOrders(client.Context);
			FrmOrder ticket = null;
			var errors = new LorraLin.Logging.MemoryLog { LogLevel = LorraLin.Logging.Log.Level.Error };
			LorraLin.Logging.Log.AddListener(errors);
			var template = TheProgram.OnUi(() =>
			{
				var tree = Field<TreeView>(frm, "treeView");
				// The first click lands on the root: a group, with no ticket to preview.
				tree.SelectedNode = tree.Nodes[0];
				var all = new System.Collections.Generic.List<TreeNode>();
				frm.GetRecursiveNodes(tree.Nodes[0], all);
				tree.SelectedNode = all.First(n => n.Nodes.Count == 0 && n.Tag != null);
				return (VoQuickOrderNode)tree.SelectedNode.Tag;
			});
			TheProgram.Main.BeginInvoke(new System.Action(() => Field<Button>(frm, "btnNew").PerformClick()));
			Answer("FrmLineInput2", f => { f.GetType().GetProperty("TextValue").SetValue(f, "Minha ordem"); f.DialogResult = DialogResult.OK; });
			Assert.True(TheProgram.WaitFor(() => Field<TreeView>(frm, "treeView").SelectedNode?.Text == "Minha ordem"), "new node");
			TheProgram.Main.BeginInvoke(new System.Action(() => Field<Button>(frm, "btnSave").PerformClick()));
			Answer("MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
			// Salvar closes the window, and closing asks nothing more about what was saved.
			bool askedAgain = false;
			Assert.True(TheProgram.WaitFor(() =>
			{
				var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
				if (box != null)
				{
					askedAgain = true;
					box.DialogResult = DialogResult.No;
				}
				return !frm.Visible;
			}), "saved");
			Assert.False(askedAgain, "asked again on close");
			LorraLin.Logging.Log.Flush();
			LorraLin.Logging.Log.RemoveListener(errors);
			lock (errors.LogItems)
				Assert.DoesNotContain(errors.LogItems, e => e.Message.Contains("quick order preview"));

			var saved = TheProgram.OnUi(() => Config.User.QuickOrderPrefs.ChildrenRecursive.FirstOrDefault(n => n.Name == "Minha ordem"));
			Assert.NotNull(saved);
			Assert.Equal(template.UiStrategy, saved.UiStrategy);
			// Stored where the tree showed it: right after the template it was made on.
			var names = TheProgram.OnUi(() => saved.Parent.Children.Select(n => n.Name).ToList());
			Assert.Equal(names.IndexOf(template.Name) + 1, names.IndexOf("Minha ordem"));
			// As the robot order list's buy menu opens it (a dialog of the list's window).
			TheProgram.Main.BeginInvoke(new System.Action(() => OrderFormBuilder.ShowDialogUsingQuickOrderTemplate(saved, global::IxnoZa.Structures.OrderSide.Buy, client.Context, TheProgram.Main)));
			Answer("FrmOrder", f =>
			{
				ticket = (FrmOrder)f;
				// Ended as a dialog, not closed: closing a ticket here also takes the shared main window down.
				f.DialogResult = DialogResult.Cancel;
			});
			Assert.True(TheProgram.WaitFor(() => ticket != null && !ticket.Visible));
			Assert.Equal(saved.UiStrategy, ticket.Strategy);
			Assert.Contains("Minha ordem", ticket.Text);
		}

		/// <summary>Ordens rápidas, shown as the menu item shows it: a dialog over the main window.</summary>
		/// <summary>Ordens rápidas shown with Iceberg moved under TWAP and TWAP restored (a default template with a child).</summary>
		static FrmQuickOrders ShowQuickOrdersWithIcebergUnderTwap(LorraLin.Common.Utils.IRegistry context)
		{
			var frm = ShowQuickOrders(context);
			var tree = Field<TreeView>(frm, "treeView");
			TheProgram.OnUi(() =>
			{
				tree.SelectedNode = QuickOrderNode(tree, UiStrategy.Iceberg);
				Field<Button>(frm, "btnMoveRight").PerformClick();
				tree.SelectedNode = QuickOrderNode(tree, UiStrategy.Twap);
			});
			TheProgram.Main.BeginInvoke(new System.Action(() => Field<Button>(frm, "btnResetToFactory").PerformClick()));
			Answer("MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
			Assert.True(TheProgram.WaitFor(() => ((VoQuickOrderNode)QuickOrderNode(tree, UiStrategy.Twap).Tag).FromFactory && QuickOrderNode(tree, UiStrategy.Twap).Nodes.Count == 1), "restored");
			return frm;
		}

		static TreeNode QuickOrderNode(TreeView tree, UiStrategy strategy) =>
			tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Tag != null && ((VoQuickOrderNode)n.Tag).UiStrategy == strategy);

		static FrmQuickOrders ShowQuickOrders(LorraLin.Common.Utils.IRegistry context)
		{
			FrmQuickOrders frm = null;
			TheProgram.Main.BeginInvoke(new System.Action(() => { frm = new FrmQuickOrders(context); frm.ShowDialog(TheProgram.Main); }));
			Assert.True(TheProgram.WaitFor(() => frm != null && frm.Visible), "shown");
			return frm;
		}

		/// <summary>Ordens rápidas closed, answering No to saving a change.</summary>
		static void CloseNotSaving(FrmQuickOrders frm)
		{
			TheProgram.Main.BeginInvoke(new System.Action(() => frm.Close()));
			Assert.True(TheProgram.WaitFor(() =>
			{
				var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
				if (box != null)
					box.DialogResult = DialogResult.No;
				return !frm.Visible;
			}), "closed");
		}

		/// <summary>
		/// Ordens rápidas: TWAP chosen, its quantity changed to 700 and the change not kept, then the root, a group with
		/// no ticket: no preview is left that a next click would offer to save as the root.
		/// </summary>
		[Fact]
		public void Quick_order_root_chosen_after_a_changed_template_leaves_no_preview()
		{
			var client = TheProgram.LogIn();
			var frm = ShowQuickOrders(client.Context);
			var tree = Field<TreeView>(frm, "treeView");
			var panel = Field<SplitContainer>(frm, "spl").Panel2;
			Assert.Equal(262, TheProgram.OnUi(() => Field<SplitContainer>(frm, "spl").Panel1.Width));
			TheProgram.OnUi(() =>
			{
				tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => ((VoQuickOrderNode)n.Tag).UiStrategy == UiStrategy.Twap);
				panel.Controls.Find("txtOrderQty", true).First().Text = "700";
			});
			TheProgram.Main.BeginInvoke(new System.Action(() => tree.SelectedNode = tree.Nodes[0]));
			Answer("MessageBoxForm", f => f.DialogResult = DialogResult.No);
			Assert.True(TheProgram.WaitFor(() => tree.SelectedNode == tree.Nodes[0] && !Application.OpenForms.Cast<Form>().Any(f => f.Modal && f != frm)), "root");
			Assert.Equal(0, TheProgram.OnUi(() => panel.Controls.Count));
			CloseNotSaving(frm);
		}

		/// <summary>
		/// Ordens rápidas: TWAP's quantity changed to 700, then the window closed and Cancel answered to saving TWAP: the
		/// window stays open (a box asked after the Cancel is answered No), and the next close asks about TWAP again.
		/// </summary>
		[Fact]
		public void Quick_orders_closed_with_Cancel_at_saving_a_changed_template_stay_open()
		{
			var client = TheProgram.LogIn();
			var frm = ShowQuickOrders(client.Context);
			var tree = Field<TreeView>(frm, "treeView");
			TheProgram.OnUi(() =>
			{
				tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => ((VoQuickOrderNode)n.Tag).UiStrategy == UiStrategy.Twap);
				Field<SplitContainer>(frm, "spl").Panel2.Controls.Find("txtOrderQty", true).First().Text = "700";
			});
			bool closeDone = false;
			TheProgram.Main.BeginInvoke(new System.Action(() => { frm.Close(); closeDone = true; }));
			Answer("MessageBoxForm", f => f.DialogResult = DialogResult.Cancel);
			Assert.True(TheProgram.WaitFor(() =>
			{
				var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.DialogResult == DialogResult.None);
				if (box != null)
					box.DialogResult = DialogResult.No;
				return closeDone;
			}), "close done");
			Assert.True(TheProgram.OnUi(() => frm.Visible), "open");
			// Closed again, it still asks about TWAP's change first.
			var asked = new List<string>();
			TheProgram.Main.BeginInvoke(new System.Action(() => frm.Close()));
			Assert.True(TheProgram.WaitFor(() =>
			{
				var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.DialogResult == DialogResult.None);
				if (box != null)
				{
					asked.Add(Field<string>(box, "msgbox_text"));
					box.DialogResult = DialogResult.No;
				}
				return !frm.Visible;
			}), "closed");
			Assert.StartsWith("Salvar as alterações em", asked[0]);
		}

		/// <summary>
		/// Ordens rápidas: Iceberg moved under TWAP and TWAP restored (a default template with a child), then, for a user
		/// without TWAP (TWAP only the header of Iceberg), Ordem Agendada hidden: the rebuilt tree keeps it chosen.
		/// </summary>
		[Fact]
		public void Quick_order_hidden_below_a_group_without_permission_stays_chosen()
		{
			var client = TheProgram.LogIn();
			var context = new LorraLin.Common.Utils.DictionaryRegistry { ChainedRegistry = client.Context };
			var frm = ShowQuickOrdersWithIcebergUnderTwap(context);
			var tree = Field<TreeView>(frm, "treeView");
			TreeNode Node(UiStrategy strategy) => QuickOrderNode(tree, strategy);
			TheProgram.OnUi(() =>
			{
				context.Set(new PermissionSet(client.Context.Get<PermissionSet>().GetPermissionsStartingWith("")
					.Where(p => p != global::IxnoZa.Structures.RobotPermissions.StrategyTWAP)));
				tree.SelectedNode = Node(UiStrategy.OnSchedule);
			});
			TheProgram.Main.BeginInvoke(new System.Action(() => Field<Button>(frm, "btnRemove").PerformClick()));
			Answer("MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
			Assert.True(TheProgram.WaitFor(() => Node(UiStrategy.OnSchedule).Text.Contains("(ordem oculta)")), "hidden");
			// Chosen in the rebuilt tree (Mono keeps a node removed by the rebuild as its selection).
			bool chosen = TheProgram.OnUi(() =>
			{
				var shown = new List<TreeNode>();
				frm.GetRecursiveNodes(tree.Nodes[0], shown);
				return shown.Contains(tree.SelectedNode) && ((VoQuickOrderNode)tree.SelectedNode.Tag).UiStrategy == UiStrategy.OnSchedule;
			});
			CloseNotSaving(frm);
			Assert.True(chosen, "Ordem Agendada chosen");
		}

		/// <summary>
		/// Ordens rápidas: Iceberg moved under TWAP and TWAP restored, then, for a user without TWAP, VWAP moved up (the
		/// tree is rebuilt with TWAP only the header of Iceberg), VWAP moved right into that header and the header moved down.
		/// </summary>
		[Fact]
		public void Quick_order_moved_into_a_group_without_permission_and_the_group_moved_down()
		{
			var client = TheProgram.LogIn();
			var context = new LorraLin.Common.Utils.DictionaryRegistry { ChainedRegistry = client.Context };
			var frm = ShowQuickOrdersWithIcebergUnderTwap(context);
			var tree = Field<TreeView>(frm, "treeView");
			TreeNode Node(UiStrategy strategy) => QuickOrderNode(tree, strategy);
			var order = TheProgram.OnUi(() =>
			{
				context.Set(new PermissionSet(client.Context.Get<PermissionSet>().GetPermissionsStartingWith("")
					.Where(p => p != global::IxnoZa.Structures.RobotPermissions.StrategyTWAP)));
				tree.SelectedNode = Node(UiStrategy.Vwap);
				Field<Button>(frm, "btnMoveUp").PerformClick();
				tree.SelectedNode = Node(UiStrategy.Vwap);
				Field<Button>(frm, "btnMoveRight").PerformClick();
				tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Tag == null);
				Field<Button>(frm, "btnMoveDown").PerformClick();
				return Field<VoQuickOrderNode>(frm, "_quickOrdersTree").ChildrenRecursive.Select(n => n.UiStrategy).ToList();
			});
			CloseNotSaving(frm);
			Assert.Equal(new[] { UiStrategy.OnSchedule, UiStrategy.Twap, UiStrategy.Iceberg, UiStrategy.Vwap }, order.SkipWhile(s => s != UiStrategy.OnSchedule).Take(4).ToArray());
		}

		/// <summary>Ordens rápidas: the arrows clicked with nothing chosen (as it opens), then with the root chosen, move nothing.</summary>
		[Fact]
		public void Quick_order_arrows_without_a_template_chosen_move_nothing()
		{
			var client = TheProgram.LogIn();
			var frm = ShowQuickOrders(client.Context);
			var tree = Field<TreeView>(frm, "treeView");
			System.Func<List<string>> shown = () => tree.Nodes.Cast<TreeNode>().Concat(tree.Nodes[0].Nodes.Cast<TreeNode>()).Select(n => n.Text).ToList();
			var before = TheProgram.OnUi(shown);
			TheProgram.OnUi(() =>
			{
				foreach (var chosen in new[] { null, tree.Nodes[0] })
				{
					tree.SelectedNode = chosen;
					foreach (var arrow in new[] { "btnMoveUp", "btnMoveDown", "btnMoveRight" })
						Field<Button>(frm, arrow).PerformClick();
				}
			});
			Assert.Equal(before, TheProgram.OnUi(shown));
			CloseNotSaving(frm);
		}

		/// <summary>Ordens rápidas with Iceberg (between TWAP and Ordem Agendada) not offered: Ordem Agendada moved up goes before TWAP.</summary>
		[Fact]
		public void Quick_order_moved_up_past_a_template_left_out_goes_before_the_one_shown_above()
		{
			var client = TheProgram.LogIn();
			TheProgram.OnUi(() => Config.Application.SetStrategyDisabled(UiStrategy.Iceberg));
			var frm = ShowQuickOrders(client.Context);
			var tree = Field<TreeView>(frm, "treeView");
			var shown = TheProgram.OnUi(() =>
			{
				tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => ((VoQuickOrderNode)n.Tag).UiStrategy == UiStrategy.OnSchedule);
				Field<Button>(frm, "btnMoveUp").PerformClick();
				Config.Application.SetStrategyEnabled(UiStrategy.Iceberg);
				return tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => ((VoQuickOrderNode)n.Tag).UiStrategy).ToList();
			});
			CloseNotSaving(frm);
			Assert.True(shown.IndexOf(UiStrategy.OnSchedule) < shown.IndexOf(UiStrategy.Twap), string.Join(", ", shown));
		}

		/// <summary>
		/// Ordens in a tab of its own (as Posições iniciais lays it out), then another tab (Ordens robô), then a click on
		/// the Ordens tab: its groups grid is bound again and shows its rows.
		/// </summary>
		[Fact]
		public void Order_list_shown_again_in_its_tab_shows_its_rows()
		{
			TheProgram.LogIn();
			var tabs = TheProgram.Main.TabContainer;
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmOrderList(true));
			var grid = list.ParentOrders.DataGrid;
			Assert.True(TheProgram.WaitFor(() => grid.Rows.Count > 0), "rows");
			var other = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmVirtualOrderList(true, false));
			try
			{
				TheProgram.OnUi(() => tabs.ActiveTab = Enumerable.Range(0, tabs.NumTabs).First(i => tabs.GetControl(i) == list));
				Assert.True(TheProgram.WaitFor(() => grid.Rows.Count > 0), "rows again");
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					foreach (Form f in new Form[] { list, other })
					{
						int i = Enumerable.Range(0, tabs.NumTabs).First(k => tabs.GetControl(k) == f);
						tabs.ActiveTab = i;
						f.Close();
						if (i < tabs.NumTabs && tabs.GetControl(i) == f)
							tabs.RemoveTab(i, false);
					}
				});
			}
		}

		/// <summary>
		/// New tab (the tab strip's shortcut), Relatório on the toolbar, new tab again, Ordens on the toolbar: Ordens goes in
		/// the new tab and Relatório keeps its tab before it.
		/// </summary>
		[Fact]
		public void Orders_opened_in_a_new_tab_keep_the_tab_before_it()
		{
			TheProgram.LogIn();
			var tabs = TheProgram.Main.TabContainer;
			var before = TheProgram.OnUi(() => Enumerable.Range(0, tabs.NumTabs).Select(tabs.GetControl).ToList());
			System.Action<string> click = item => TheProgram.OnUi(() => Field<ToolStripItem>(TheProgram.Main, item).PerformClick());
			try
			{
				ClickNewTab(tabs);
				// Relatório asks the server for the executions of orders an earlier test left, and says so in a box.
				OrdersImportTests.WithBoxes(() => Field<ToolStripItem>(TheProgram.Main, "tbtReport").PerformClick(), DialogResult.OK);
				var report = TheProgram.OnUi(() => tabs.GetControl(tabs.ActiveTab));
				ClickNewTab(tabs);
				click("tbtOrders");
				var shown = TheProgram.OnUi(() => Enumerable.Range(0, tabs.NumTabs).Select(tabs.GetControl).ToList());
				int at = shown.IndexOf(report);
				Assert.True(report is FrmReport && at >= 0, "Relatório's tab");
				Assert.IsType<LorraLin.Interface.Core.Orders.FrmOrderList>(shown[at + 1]);
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					for (int i = tabs.NumTabs - 1; i >= 0; i--)
					{
						if (tabs.GetControl(i) is Form f && !before.Contains(f))
						{
							tabs.ActiveTab = i;
							f.Close();
							if (i < tabs.NumTabs && tabs.GetControl(i) == f)
								tabs.RemoveTab(i, false);
						}
					}
				});
			}
		}

		/// <summary>New tab (the tab strip's shortcut): the tab it opens is the one marked blank, not the shortcut after it.</summary>
		[Fact]
		public void New_tab_shortcut_marks_the_tab_it_opens_as_blank()
		{
			TheProgram.LogIn();
			var tabs = TheProgram.Main.TabContainer;
			ClickNewTab(tabs);
			var blank = TheProgram.OnUi(() => (Form)tabs.GetControl(tabs.ActiveTab));
			try
			{
				Assert.Equal(new[] { true, false }, TheProgram.OnUi(() => new[] { tabs.IsBlank(tabs.ActiveTab), tabs.IsBlank(tabs.NumTabs - 1) }));
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					int i = tabs.GetControlIndex(blank);
					blank.Close();
					if (i >= 0 && i < tabs.NumTabs && tabs.GetControl(i) == blank)
						tabs.RemoveTab(i, false);
				});
			}
		}

		/// <summary>A left click on the tab strip's last tab (the new-tab shortcut), as the window system gives it to the strip.</summary>
		static void ClickNewTab(welterix.Common.UI.Controls.TabContainer tabs)
		{
			TheProgram.OnUi(() =>
			{
				// Painted first: the paint measures the tabs.
				tabs.Refresh();
				var last = ((System.Collections.IList)Field<object>(tabs, "_tabs"))[tabs.NumTabs - 1];
				var at = (System.IntPtr)(10 << 16 | ((int)last.GetType().GetProperty("Left").GetValue(last) + 10));
				var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
				foreach (var (msg, button) in new[] { (0x201, 1), (0x202, 0) })
					wndProc.Invoke(tabs, new object[] { Message.Create(tabs.Handle, msg, (System.IntPtr)button, at) });
			});
		}

		/// <summary>
		/// A PETR4 buy and a VALE3 sell, each in a group of its own (G n), then Ordens opened from the toolbar, and again
		/// in its place: VALE3's group chosen in the groups grid (a click clears the selection and selects its row) leaves
		/// only that group's orders in the orders grid.
		/// </summary>
		[Fact]
		public void Group_chosen_in_an_order_list_opened_after_the_orders_leaves_only_its_orders()
		{
			var client = TheProgram.LogIn();
			OrdersTests.Ticket(client, LorraLin.Fix.Side.BUY, "PETR4", 100, 27.25);
			OrdersTests.Ticket(client, LorraLin.Fix.Side.SELL, "VALE3", 200, 61.40);
			var sent = LorraLin.Interface.Core.Orders.DirOrdDataManager.ChildOrderSync;
			string group = null;
			Assert.True(TheProgram.WaitFor(() => sent.Data.Any(o => o.Symbol == "PETR4" && o.Price == 27.25)
				&& (group = sent.Data.FirstOrDefault(o => o.Symbol == "VALE3" && o.Price == 61.40 && o.CumQty == 200)?.ParentOrderID) != null), "sent");
			IEnumerable<LorraLin.Interface.Core.Orders.IUiOrder> Rows(DataGridView grid) => grid.Rows.Cast<DataGridViewRow>().Select(r => (LorraLin.Interface.Core.Orders.IUiOrder)r.DataBoundItem);
			LorraLin.Interface.Core.Orders.FrmOrderList list = null;
			for (int n = 0; n < 2; n++)
			{
				list = OrdensFromToolbar();
				Assert.True(TheProgram.WaitFor(() => Rows(list.ParentOrders.DataGrid).Any(o => o.OrderID == group)), "group row");
			}
			var groups = list.ParentOrders.DataGrid;
			var orders = Field<LorraLin.Interface.Core.Orders.FrmOrderTypeList>(list, "_childOrders").DataGrid;
			try
			{
				TheProgram.OnUi(() =>
				{
					groups.ClearSelection();
					groups.Rows.Cast<DataGridViewRow>().First(r => ((LorraLin.Interface.Core.Orders.IUiOrder)r.DataBoundItem).OrderID == group).Selected = true;
				});
				Assert.True(TheProgram.WaitFor(() => Rows(orders).Any() && Rows(orders).All(o => o.ParentOrderID == group)), "only the group's orders");
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					var tabs = TheProgram.Main.TabContainer;
					int i = Enumerable.Range(0, tabs.NumTabs).First(k => tabs.GetControl(k) == list);
					tabs.ActiveTab = i;
					list.Close();
					if (i < tabs.NumTabs && tabs.GetControl(i) == list)
						tabs.RemoveTab(i, false);
				});
			}
		}

		[Fact]
		public void Bi_auto_exec_rule_with_a_robot_template_is_kept_in_the_user_config()
		{
			var client = TheProgram.LogIn();
			// As the BI ticket panel's rules button opens it.
			var frm = TheProgram.OnUi(() =>
			{
				var f = LorraLin.Interface.Core.Orders.FrmBiAutoExec.Instance(client.Context);
				WindowManager.AddNewFloattingWindow(f);
				f.Show();
				return f;
			});
			try
			{
				TheProgram.OnUi(() =>
				{
					Field<Button>(frm, "btnCreate").PerformClick();
					// The rule's robot order, picked from the template menu of its robot order button.
					var vwap = Config.User.QuickOrderPrefs.ChildrenRecursive.First(n => n.UiStrategy == UiStrategy.Vwap);
					frm.GetType().GetMethod("QuickOrderNodeMenu_Clicked", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(frm, new object[] { new ToolStripMenuItem { Tag = vwap }, System.EventArgs.Empty });
				});
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
			var rules = TheProgram.OnUi(() => Config.User.BiFilterExecutors);
			Assert.Contains(rules, r => ((LorraLin.Interface.Core.Orders.VoBiOrderExecutor)r.Executor).QuickOrder?.UiStrategy == UiStrategy.Vwap);
			Assert.True(TheProgram.OnUi(() => TheProgram.Main.Visible));
			// No rule left to execute the other tests' orders.
			TheProgram.OnUi(() =>
			{
				LorraLin.Interface.Core.Orders.DirOrdDataManager.BiExecutors.Clear();
				Config.User.BiFilterExecutors = LorraLin.Interface.Core.Orders.DirOrdDataManager.BiExecutors;
			});
		}

		[Fact]
		public void Bi_ticket_panel_keeps_a_robot_shortcut_for_the_bi_ticket()
		{
			TheProgram.LogIn();
			TheProgram.OnUi(() =>
			{
				string was = Config.User.BiRobotShortcuts;
				FrmConfigTree tree = FrmConfigTree.Instance;
				tree.Context = TheProgram.Main.UserContext;
				tree.ShowAndActivate();
				try
				{
					tree.ConfigItem = FrmConfigTree.ConfigItems.BiTicket;
					var panel = (FrmConfigBiTicket)tree.Controls.Find("lstRobotShortcuts", true).Single().Parent;
					// Picked from the template menu of the panel's add button.
					var vwap = Config.User.QuickOrderPrefs.ChildrenRecursive.First(n => n.UiStrategy == UiStrategy.Vwap);
					typeof(FrmConfigBiTicket).GetMethod("OnRobotShortcutItemClick", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(panel, new object[] { new ToolStripMenuItem { Tag = vwap }, System.EventArgs.Empty });
					Assert.Contains(Config.User.BiOrderShortcutNodes, n => n.Id == vwap.Id && n.UiStrategy == UiStrategy.Vwap);
				}
				finally
				{
					tree.Close();
					Config.User.BiRobotShortcuts = was;
				}
			});
		}

		[Fact]
		public void Right_click_on_a_robot_order_row_opens_the_robot_order_list_menu()
		{
			var client = TheProgram.LogIn();
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(OrdersTests.NewRobotOrder("VALE3", 2300))));
			// A floating list has its window's menu too, which the click must not show along.
			var list = TheProgram.OnUi(() => { var l = TheProgram.Main.CreateNewFrmVirtualOrderList(false); new FrmDetached().Detach(l); return l; });
			var grid = Field<DataGridView>(list, "dtgVo");
			DataGridViewRow row = null;
			Assert.True(TheProgram.WaitFor(() => (row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem is VirtualOrderItem i && i.Symbol == "VALE3"
				&& i.VirtualOrder.OrderQtys.FirstOrDefault() == 2300)) != null), "row");
			var menu = Field<ContextMenuStrip>(list, "ctxVoList");
			TheProgram.OnUi(() => grid.FirstDisplayedScrollingRowIndex = row.Index);
			RightClick(grid, TheProgram.OnUi(() => grid.FirstDisplayedScrollingColumnIndex), row.Index);
			Assert.True(TheProgram.OnUi(() => menu.Visible && row.Selected && !list.TopLevelControl.ContextMenuStrip.Visible), "menu");
			TheProgram.OnUi(() => { menu.Close(); ((Form)list.TopLevelControl).Close(); });
		}

		/// <summary>The right button pressed and released on a grid's shown cell (row -1: its column header), as the window system gives it to the grid.</summary>
		internal static void RightClick(DataGridView grid, int column, int row)
		{
			TheProgram.OnUi(() =>
			{
				var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
				// The cell's place is read again for the release: an unpainted grid lays its rows out anew on the press.
				foreach (var (msg, button) in new[] { (0x204, 2), (0x205, 0) })
				{
					var cell = grid.GetCellDisplayRectangle(column, row, false);
					var at = (System.IntPtr)((cell.Y + cell.Height / 2) << 16 | (cell.X + cell.Width / 2));
					wndProc.Invoke(grid, new object[] { Message.Create(grid.Handle, msg, (System.IntPtr)button, at) });
				}
			});
		}

		/// <summary>
		/// Relatório: a right click on a number cell gives the menu's decimal places item the cell's column (Mono's grid
		/// never asks for the menu), and the places chosen there are the column's.
		/// </summary>
		[Fact]
		public void Decimal_places_chosen_from_a_report_cells_menu_are_its_columns()
		{
			TheProgram.LogIn();
			var report = OpenReport();
			var grid = Field<DataGridView>(report, "dtg");
			Assert.True(TheProgram.WaitFor(() => TheProgram.OnUi(() => grid.Rows.Count > 0)), "total row");
			var column = TheProgram.OnUi(() => grid.Columns.Cast<DataGridViewColumn>().First(c => c.Visible
				&& Field<System.Data.DataTable>(report, "_dataTable").Columns[c.DataPropertyName]?.DataType == typeof(double)));
			RightClick(grid, column.Index, 0);
			var places = Field<ToolStripComboBox>(report, "tsiCmbMaxDecimalPlaces");
			try
			{
				TheProgram.OnUi(() => places.Text = "2");
				Assert.Equal(2, TheProgram.OnUi(() => Field<Dictionary<string, int>>(report, "_maxDecimalPlaces")[column.DataPropertyName]));
				// The next session reads them back from the user config, as the report's Load does.
				Assert.Contains(new KeyValuePair<string, int>(column.DataPropertyName, 2), TheProgram.OnUi(() => Config.User.ReportMaxDecimalPlaces.ToList()));
			}
			finally
			{
				TheProgram.OnUi(() => { places.Text = ""; Field<ContextMenuStrip>(report, "ctxReport").Close(); report.Close(); });
			}
		}

		/// <summary>
		/// Ordens in its tab, then the main window made 300 px tall, shorter than its groups list: its two lists keep a size
		/// (a list sized 0 is shown again and again under Mono until the stack runs out).
		/// </summary>
		[Fact]
		public void Order_list_in_a_short_main_window_keeps_its_lists_sized()
		{
			TheProgram.LogIn();
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmOrderList(true));
			var bounds = TheProgram.OnUi(() => TheProgram.Main.Bounds);
			try
			{
				// Hidden while short, so that a list sized 0 fails here rather than ending the test run.
				TheProgram.OnUi(() => { list.Hide(); TheProgram.Main.Height = 300; });
				Assert.True(TheProgram.OnUi(() => new[] { list.ParentOrders, Field<LorraLin.Interface.Core.Orders.FrmOrderTypeList>(list, "_childOrders") }
					.All(f => f.Width > 0 && f.Height > 0)));
				TheProgram.OnUi(() => list.Show());
			}
			finally
			{
				TheProgram.OnUi(() => { TheProgram.Main.Bounds = bounds; list.Close(); });
			}
		}

		/// <summary>
		/// Ordens opened from the toolbar, then Execuções opened by a click on its title: the three groups share the height
		/// alike (Grupos and Ordens are not squeezed to their headers, the collapsed Execuções having been given their weight
		/// while the panel was shorter than its headers).
		/// </summary>
		[Fact]
		public void Executions_opened_in_the_order_list_share_the_height_with_the_other_groups()
		{
			TheProgram.LogIn();
			var list = OrdensFromToolbar();
			var panel = Field<welterix.Common.UI.Controls.CollapsePanel>(list, "collapsePanel");
			try
			{
				TheProgram.OnUi(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel.GetItem(2).TitleLabel, new object[] { System.EventArgs.Empty }));
				int[] heights = TheProgram.OnUi(() => Enumerable.Range(0, 3).Select(i => panel.GetItem(i).Height).ToArray());
				Assert.True(heights.Distinct().Count() == 1, string.Join(" ", heights));
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>
		/// Ordens opened from the toolbar, then a saved state whose panel holds one group more than the list has (Grupos
		/// closed, "only child" unticked) loaded into it: the groups it has take their state and the rest of it loads too.
		/// </summary>
		[Fact]
		public void Order_list_state_with_more_groups_than_the_list_has_still_loads()
		{
			TheProgram.LogIn();
			var list = OrdensFromToolbar();
			var panel = Field<welterix.Common.UI.Controls.CollapsePanel>(list, "collapsePanel");
			var doc = new System.Xml.XmlDocument();
			var elem = (System.Xml.XmlElement)doc.AppendChild(doc.CreateElement("Window"));
			try
			{
				TheProgram.OnUi(() =>
				{
					// The list's own saved state, with Grupos closed, "only child" unticked and one group more.
					list.SaveState(doc, elem);
					var items = elem["CollapsePanel"];
					((System.Xml.XmlElement)items.FirstChild).SetAttribute("Collapsed", "True");
					items.AppendChild(items.LastChild.CloneNode(true));
					elem["ShowOnlyChild"].InnerText = "False";
					list.LoadState(doc, elem);
				});
				Assert.Equal(new[] { true, false }, TheProgram.OnUi(() => new[] { panel.GetItem(0).Collapsed, Field<CheckBox>(list, "chkShowOnlyChild").Checked }));
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>
		/// Ordens opened from the toolbar, the border between Grupos and Ordens dragged until Ordens has under 0.05 of the
		/// weight, so the panel rescales the weights: Ordens stays the small one and does not take Grupos' height.
		/// </summary>
		[Fact]
		public void Order_list_group_dragged_small_stays_small_when_the_weights_are_rescaled()
		{
			TheProgram.LogIn();
			var list = OrdensFromToolbar();
			var panel = Field<welterix.Common.UI.Controls.CollapsePanel>(list, "collapsePanel");
			try
			{
				int[] heights = TheProgram.OnUi(() =>
				{
					// The weights as the drag leaves them, then the rescale the drag runs (CollapsePanel_MouseMove).
					panel.GetItem(0).HeightWeight = 1.97;
					panel.GetItem(1).HeightWeight = 0.03;
					typeof(welterix.Common.UI.Controls.CollapsePanel).GetMethod("NormalizeWeights", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, null);
					panel.UpdateSizes();
					return new[] { panel.GetItem(0).Height, panel.GetItem(1).Height };
				});
				Assert.True(heights[1] < heights[0], string.Join(" ", heights));
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>
		/// Ordens opened from the toolbar, the mouse on the border between Grupos and Ordens, Grupos closed by a click on
		/// its title, then the same border (now with no open group above) dragged down: the closed Grupos gets none of
		/// the weight Ordens gives up.
		/// </summary>
		[Fact]
		public void Order_list_border_dragged_with_no_open_group_above_gives_no_weight_to_the_closed_group()
		{
			TheProgram.LogIn();
			var list = OrdensFromToolbar();
			var panel = Field<welterix.Common.UI.Controls.CollapsePanel>(list, "collapsePanel");
			var click = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
			var buttons = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MouseState", BindingFlags.NonPublic | BindingFlags.Static);
			void Move(int dy) => typeof(welterix.Common.UI.Controls.CollapsePanel).GetMethod("CollapsePanel_MouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(panel, new object[] { panel, new MouseEventArgs(MouseButtons.None, 0, 0, panel.GetItem(1).Top + 3 + dy, 0) });
			try
			{
				double[] weights = TheProgram.OnUi(() =>
				{
					Move(0);
					click.Invoke(panel.GetItem(0).TitleLabel, new object[] { System.EventArgs.Empty });
					Move(0);
					double before = panel.GetItem(0).HeightWeight;
					// The left button held, as Control.MouseButtons reads it under Mono.
					buttons.SetValue(null, MouseButtons.Left);
					try { Move(20); } finally { buttons.SetValue(null, MouseButtons.None); }
					return new[] { before, panel.GetItem(0).HeightWeight };
				});
				Assert.Equal(weights[0], weights[1]);
			}
			finally
			{
				TheProgram.OnUi(() => { if (panel.GetItem(0).Collapsed) click.Invoke(panel.GetItem(0).TitleLabel, new object[] { System.EventArgs.Empty }); list.Close(); });
			}
		}

		/// <summary>
		/// A PETR4 buy, then Ordens opened from the toolbar: its groups grid has the Total row selected (no group chosen)
		/// and its orders grid lists every order, the buy among them.
		/// </summary>
		[Fact]
		public void Order_list_opened_with_the_total_row_selected_lists_the_orders()
		{
			var client = TheProgram.LogIn();
			OrdersTests.Ticket(client, LorraLin.Fix.Side.BUY, "PETR4", 100, 27.25);
			var sent = LorraLin.Interface.Core.Orders.DirOrdDataManager.ChildOrderSync;
			string group = null;
			Assert.True(TheProgram.WaitFor(() => (group = sent.Data.LastOrDefault(o => o.Symbol == "PETR4" && o.Price == 27.25)?.ParentOrderID) != null), "sent");
			var list = OrdensFromToolbar();
			var orders = Field<LorraLin.Interface.Core.Orders.FrmOrderTypeList>(list, "_childOrders").DataGrid;
			try
			{
				Assert.True(TheProgram.WaitFor(() => list.ParentOrders.DataGrid.SelectedRows.Count > 0 && !list.ParentOrders.SelectedOrders.Any()), "Total");
				Assert.True(TheProgram.WaitFor(() => orders.Rows.Cast<DataGridViewRow>().Any(r => ((LorraLin.Interface.Core.Orders.IUiOrder)r.DataBoundItem).ParentOrderID == group)), "the buy");
			}
			finally
			{
				TheProgram.OnUi(() => list.Close());
			}
		}

		/// <summary>
		/// Ordens → Compra: the new ticket keeps its book, empty, while Ativo is empty and while PETR4 is typed (PET, a pause:
		/// the symbol box then reports its text), and the book shows PETR4's offers once it is typed in full.
		/// </summary>
		[Fact]
		public void Ticket_from_the_order_list_keeps_its_book_while_its_symbol_is_typed()
		{
			TheProgram.LogIn();
			// After a login, new requests wait for a first accepted one (a window's quotes bring it) when another went out in
			// the last 10 s, as an earlier test's may have: as that acceptance does.
			TheProgram.OnUi(() => LorraLin.Interface.Core.Feeding.FeedDataMngr.SubscriptionManager.EnableSendRequests());
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmOrderList(true));
			var ticket = TheProgram.OnUi(() =>
			{
				var before = Application.OpenForms.OfType<LorraLin.Interface.Core.Orders.FrmOrder>().ToList();
				Field<Button>(list, "btBuy").PerformClick();
				return Application.OpenForms.OfType<LorraLin.Interface.Core.Orders.FrmOrder>().Except(before).Single();
			});
			LorraLin.Interface.Core.Feeding.FrmBook Book() => TheProgram.OnUi(() => Field<LorraLin.Interface.Core.Feeding.FrmBook>(ticket, "_frmBook"));
			try
			{
				foreach (string typed in new[] { "", "PET" })
				{
					TheProgram.OnUi(() => Field<ComboBox>(ticket, "cmbSymbol").Text = typed);
					System.Threading.Thread.Sleep(1500);
					Assert.True(Book() != null && Book().BuyOffers == null, "book at '" + typed + "'");
				}
				TheProgram.OnUi(() => Field<ComboBox>(ticket, "cmbSymbol").Text = "PETR4");
				Assert.True(TheProgram.WaitFor(() => Book()?.BuyOffers?.Count > 0 && Book().Security.Symbol == "PETR4"), "PETR4's offers");
			}
			finally
			{
				TheProgram.OnUi(() => { ticket.Close(); list.Close(); });
			}
		}

		/// <summary>
		/// Relatório with a filled order, "Agrupar por" Ativo, then Atualizar: the report is built on a worker thread,
		/// which sets the progress box's title and count; the box changes its controls on the window thread (there the
		/// paint is), and the report completes with the order's symbol.
		/// </summary>
		[Fact]
		public void Report_regrouped_by_symbol_with_a_filled_order_updates_its_progress_on_the_window_thread()
		{
			var client = TheProgram.LogIn();
			OrdersTests.Ticket(client, LorraLin.Fix.Side.SELL, "VALE3", 200, 61.40);
			Assert.True(TheProgram.WaitFor(() => LorraLin.Interface.Core.Orders.DirOrdDataManager.ChildOrderSync.Data.Any(o => o.Symbol == "VALE3" && o.CumQty == 200)), "filled");
			var report = OpenReport();
			var progress = Field<UcProgress>(report, "ucProgress");
			var changes = new List<bool>();
			try
			{
				Assert.True(TheProgram.WaitFor(() => !progress.Visible && Field<System.Data.DataTable>(report, "_dataTable") != null), "first report");
				TheProgram.OnUi(() =>
				{
					foreach (Control c in progress.Controls)
						c.TextChanged += (s, e) => { lock (changes) changes.Add(c.InvokeRequired); };
					Field<ComboBox>(report, "cmbGroupBy").SelectedItem = FrmReport.GROUPBY_SYMBOL;
					Field<Button>(report, "btnRefresh").PerformClick();
				});
				Assert.True(TheProgram.WaitFor(() => changes.Count > 0 && !progress.Visible && Field<System.Data.DataTable>(report, "_dataTable").Rows
					.Cast<System.Data.DataRow>().Any(r => r["Symbol"] as string == "VALE3")), "regrouped report");
				lock (changes)
					Assert.DoesNotContain(true, changes);
			}
			finally
			{
				TheProgram.OnUi(() => report.Close());
			}
		}

		/// <summary>
		/// Ordens opened from the toolbar, then "Destacar aba": the window it is moved to shows its groups grid's rows.
		/// </summary>
		[Fact]
		public void Order_list_detached_from_its_tab_shows_its_rows()
		{
			TheProgram.LogIn();
			var list = TheProgram.OnUi(() => TheProgram.Main.CreateAndShowNewFrmOrderList(true));
			var grid = list.ParentOrders.DataGrid;
			Assert.True(TheProgram.WaitFor(() => grid.Rows.Count > 0), "rows");
			TheProgram.OnUi(() => Field<ToolStripItem>(TheProgram.Main, "tsiDetachWindow").PerformClick());
			try
			{
				Assert.True(TheProgram.WaitFor(() => list.TopLevelControl is FrmDetached && grid.Rows.Count > 0), "rows detached");
			}
			finally
			{
				TheProgram.OnUi(() => ((Form)list.TopLevelControl).Close());
			}
		}

		/// <summary>Order grid with row 1 highlighted: a row inserted above moves the highlight to row 2, with its row.</summary>
		[Fact]
		public void Row_highlight_follows_its_row_when_a_row_is_inserted_above()
		{
			var dtg = new DataGridView();
			dtg.Columns.Add("a", "a");
			dtg.Rows.Add(3);
			var highlight = new DataGridViewHighlight(dtg);
			highlight.AddSolid(-1, 1, System.Drawing.Color.Red, 60);
			dtg.Rows.Insert(0, 1);
			Assert.Equal(new[] { 2 }, Field<Dictionary<int, List<DataGridViewHighlight.IHighlight>>>(highlight, "_fullRowHighlights").Keys);
		}
	}
}
