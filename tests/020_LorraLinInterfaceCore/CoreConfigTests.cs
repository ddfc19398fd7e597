using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Config;
using LorraLin.Interface.Core;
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
	}
}
