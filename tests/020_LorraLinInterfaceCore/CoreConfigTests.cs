using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Config;
using LorraLin.Interface.Core;
using LorraLin.Interface.Core.Orders;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class CoreConfigTests
	{
		[Fact]
		public void Application_config_reads_the_shipped_file_and_keeps_a_saved_change()
		{
			TheProgram.Main.ToString();
			string file = Path.Combine(TheProgram.Root, "cfg/algotrading_interface.config");
			TheProgram.OnUi(() =>
			{
				// The shipped file turns the update check off (its default is on).
				Assert.False(Config.Application.UpdateAutoCheckEnabled);
				Config.Application.SaveConfigFileOnOpen = true;
				Config.SaveApplicationConfig(false);
			});
			try
			{
				var doc = new XmlDocument();
				doc.Load(file);
				var reloaded = new ApplicationConfigSet();
				reloaded.Load(new XmlConfig(doc));
				Assert.True(reloaded.SaveConfigFileOnOpen);
				Assert.False(reloaded.UpdateAutoCheckEnabled);
			}
			finally
			{
				TheProgram.OnUi(() =>
				{
					Config.Application.SaveConfigFileOnOpen = false;
					Config.SaveApplicationConfig(false);
				});
			}
		}

		/// <summary>A book broker's colour lives in the user config's memory until it is saved.</summary>
		[Fact]
		public void User_config_keeps_a_saved_change_after_reload()
		{
			TheProgram.OnUi(() =>
			{
				Config.LoadOrCreateUserConfigIfNotAlreadyLoaded("trader");
				Config.User.SetBookBrokerColor("72", Color.Red);
				Config.SaveUserConfig();
				Config.LoadOrCreateUserConfig("trader");
				Color reloaded = Config.User.GetBookBrokerColor("72", Color.Empty);
				Config.User.SetBookBrokerColor("72", Color.Empty);
				Config.SaveUserConfig();
				Assert.Equal(Color.Red.ToArgb(), reloaded.ToArgb());
			});
		}

		/// <summary>
		/// Ordens Robô → Estratégias: "Usar o coeficiente de execução local" ticked is shown ticked when the page opens
		/// again and kept in the saved user config.
		/// </summary>
		[Fact]
		public void Strategies_page_keeps_the_local_exec_coefficient_ticked()
		{
			TheProgram.LogIn();
			bool shownAgain = false, reloaded = false;
			OrdersImportTests.WithBoxes(() =>
			{
				FrmConfigTree tree = FrmConfigTree.Instance;
				tree.Context = TheProgram.Main.UserContext;
				tree.ShowAndActivate();
				tree.ConfigItem = FrmConfigTree.ConfigItems.Strategies;
				((CheckBox)tree.Controls.Find("chkUseLocalExecCoef", true).Single()).Checked = true;
				tree.ConfigItem = FrmConfigTree.ConfigItems.General;
				tree.ConfigItem = FrmConfigTree.ConfigItems.Strategies;
				shownAgain = ((CheckBox)tree.Controls.Find("chkUseLocalExecCoef", true).Single()).Checked;
				tree.Close();
				Config.SaveUserConfig();
				Config.LoadOrCreateUserConfig("trader");
				reloaded = Config.User.UseLocalExecCoef;
				Config.User.UseLocalExecCoef = false;
				Config.SaveUserConfig();
			}, DialogResult.No);
			Assert.True(shownAgain, "shown again");
			Assert.True(reloaded, "saved");
		}

		/// <summary>Lista de ordens BI opened and left with nothing changed (another page, then Fechar): no save is asked.</summary>
		[Fact]
		public void Bi_orders_list_page_left_unchanged_asks_nothing()
		{
			TheProgram.LogIn();
			string asked = OrdersImportTests.WithBoxes(() =>
			{
				FrmConfigTree tree = FrmConfigTree.Instance;
				tree.Context = TheProgram.Main.UserContext;
				tree.ShowAndActivate();
				tree.ConfigItem = FrmConfigTree.ConfigItems.BiOrdersList;
				tree.ConfigItem = FrmConfigTree.ConfigItems.General;
				tree.ConfigItem = FrmConfigTree.ConfigItems.BiOrdersList;
				tree.Close();
			}, DialogResult.No);
			Assert.Equal("", asked);
		}

		/// <summary>Lista de ordens BI with no rule set saved: symbols added to a default rule and applied (twice) are kept in it, once.</summary>
		[Fact]
		public void Bi_orders_list_default_rule_keeps_the_symbols_applied()
		{
			TheProgram.LogIn();
			var symbols = new List<string>();
			OrdersImportTests.WithBoxes(() =>
			{
				var page = OpenBiOrdersListPage(out FrmConfigTree tree);
				ListViewItem rule = OrdersWindowsTests.Field<ListView>(page, "lstRules").Items[0];
				rule.Selected = true;
				foreach (string symbol in new[] { "PETR4", "VALE3" })
				{
					OrdersWindowsTests.Field<Control>(page, "cmbSymbol").Text = symbol;
					OrdersWindowsTests.Field<Button>(page, "btnAddSymbols").PerformClick();
				}
				OrdersWindowsTests.Field<Button>(page, "btnApplyChanges").PerformClick();
				page.ApplyChanges(rule);
				tree.Close();
				foreach (UiOrderColorUpdater u in DirOrdDataManager.GetCompositeSymbolSideColorUpdater()?.Updaters ?? new IUiOrderUpdater[0])
					symbols.AddRange(u.Symbols);
				DirOrdDataManager.GetCompositeSymbolSideColorUpdater()?.Updaters.Clear();
				DirOrdDataManager.CheckRemoveCompositeSymbolSideColorUpdater();
			}, DialogResult.No);
			Assert.Equal(new[] { "PETR4", "VALE3" }, symbols.OrderBy(s => s));
		}

		/// <summary>Lista de ordens BI: "PETR4; VALE3; PETR4" typed and added applies PETR4 and VALE3, once each; "VALE3; PETR4" removes both.</summary>
		[Fact]
		public void Bi_orders_list_symbols_typed_with_spaces_after_semicolons_are_added_and_removed()
		{
			TheProgram.LogIn();
			var symbols = new List<string>();
			int left = -1;
			OrdersImportTests.WithBoxes(() =>
			{
				var page = OpenBiOrdersListPage(out FrmConfigTree tree);
				ListViewItem rule = OrdersWindowsTests.Field<ListView>(page, "lstRules").Items[0];
				rule.Selected = true;
				var typed = OrdersWindowsTests.Field<Control>(page, "cmbSymbol");
				typed.Text = "PETR4; VALE3; PETR4";
				OrdersWindowsTests.Field<Button>(page, "btnAddSymbols").PerformClick();
				page.ApplyChanges(rule);
				foreach (UiOrderColorUpdater u in DirOrdDataManager.GetCompositeSymbolSideColorUpdater()?.Updaters ?? new IUiOrderUpdater[0])
					symbols.AddRange(u.Symbols);
				typed.Text = "VALE3; PETR4";
				OrdersWindowsTests.Field<Button>(page, "btnRemoveSymbol").PerformClick();
				left = OrdersWindowsTests.Field<ListBox>(page, "lstSymbols").Items.Count;
				tree.Close();
				DirOrdDataManager.GetCompositeSymbolSideColorUpdater()?.Updaters.Clear();
				DirOrdDataManager.CheckRemoveCompositeSymbolSideColorUpdater();
			}, DialogResult.No);
			Assert.Equal(new[] { "PETR4", "VALE3" }, symbols.OrderBy(s => s));
			Assert.Equal(0, left);
		}

		/// <summary>Lista de ordens BI: Adicionar with the colour of a rule already listed adds nothing, and choosing another rule then asks nothing and keeps every rule.</summary>
		[Fact]
		public void Bi_orders_list_add_with_a_used_colour_leaves_the_rules_as_they_were()
		{
			TheProgram.LogIn();
			int rules = 0;
			string asked = OrdersImportTests.WithBoxes(() =>
			{
				var page = OpenBiOrdersListPage(out FrmConfigTree tree);
				ListView list = OrdersWindowsTests.Field<ListView>(page, "lstRules");
				list.Items[0].Selected = true;
				OrdersWindowsTests.Field<Button>(page, "btnAddRule").PerformClick();
				list.Items[1].Selected = true;
				rules = list.Items.Count;
				tree.Close();
			}, DialogResult.No);
			Assert.Equal("", asked);
			Assert.Equal(3, rules);
		}

		/// <summary>Configurações, Lista de ordens BI, with no colour updater left from another test.</summary>
		static FrmConfigBiOrdersList OpenBiOrdersListPage(out FrmConfigTree tree)
		{
			DirOrdDataManager.GetCompositeSymbolSideColorUpdater()?.Updaters.Clear();
			DirOrdDataManager.CheckRemoveCompositeSymbolSideColorUpdater();
			tree = FrmConfigTree.Instance;
			tree.Context = TheProgram.Main.UserContext;
			tree.ShowAndActivate();
			tree.ConfigItem = FrmConfigTree.ConfigItems.BiOrdersList;
			return (FrmConfigBiOrdersList)tree.Controls.Find("lstRules", true).Single().FindForm();
		}
	}
}
