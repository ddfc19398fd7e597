using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EFMsgs;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class SessionTests
	{
		[Fact]
		public void Logon_gives_the_permissions_of_the_stand_in()
		{
			RobotClient client = TheProgram.LogIn();
			Assert.Contains("Interface.Orders.Robot", client.LogonResp.Permissions);
			Assert.True(TheProgram.WaitFor(() =>
			{
				PermissionSet permissions = FrmMain.Instance.UserContext.Get<PermissionSet>();
				return permissions != null && permissions.Has("Interface.MarketData");
			}));
		}

		[Fact]
		public void Wrong_password_is_refused_with_a_reset_offer()
		{
			TheProgram.Main.ToString();
			var client = new RobotClient();
			client.ServerAddress = TheProgram.Server.Address;
			client.Login = "trader";
			client.TextPassword = "errada1";
			client.Connect();
			for (int i = 0; i < 100 && client.LastLogonResp == null; i++)
				Thread.Sleep(100);
			client.Disconnect();
			Assert.False(client.LastLogonResp.Accepted);
			Assert.Equal(global::IxnoZa.Structures.SessionRejectReason.WrongPassword, client.LastLogonResp.SessionRejectReason);
			Assert.True(client.LastLogonResp.PasswordResetAvailable);
		}

		/// <summary>
		/// The tools menu's configuration dialog: a setting changed on its General page is in the
		/// user config a new load reads after the save.
		/// </summary>
		[Fact]
		public void Config_dialog_change_is_read_by_a_new_load()
		{
			TheProgram.LogIn();
			TheProgram.OnUi(() =>
			{
				bool was = Config.User.ShowSymbolStatusChanges;
				FrmConfigTree tree = FrmConfigTree.Instance;
				tree.ShowAndActivate();
				try
				{
					Assert.NotNull(tree.Controls.Find("treeView", true).OfType<TreeView>().Single().Nodes["nodRoot"].Nodes["nodGeneral"]);
					tree.ConfigItem = FrmConfigTree.ConfigItems.General;
					var chk = (CheckBox)tree.Controls.Find("chkSymbolStatusChanges", true).Single();
					chk.Checked = !was;
				}
				finally
				{
					tree.Close();
				}
				Config.SaveUserConfig();
				Config.LoadOrCreateUserConfig("trader");
				bool reloaded = Config.User.ShowSymbolStatusChanges;
				Config.User.ShowSymbolStatusChanges = was;
				Config.SaveUserConfig();
				Assert.Equal(!was, reloaded);
			});
		}
	}
}
