using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using LorraLin.Common.Config;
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

		/// <summary>
		/// A ticket's strategy values ask for fast heartbeats while open: when the last such request ends, the robot
		/// connection goes back to the heartbeat it had after the logon (the config's seconds, in ms), not to a few ms
		/// nor to none.
		/// </summary>
		[Fact]
		public void Heartbeat_goes_back_to_the_logon_interval_when_the_last_fast_request_ends()
		{
			RobotClient client = TheProgram.LogIn();
			TheProgram.OnUi(() => HighFreqUpdateRequest.Request().Dispose());
			Assert.Equal(Config.Application.HeartbeatSendIntervalConnectedToIs * 1000d, client.EfFixClient.HeartbeatSendInterval);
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
				var doc = new XmlDocument();
				doc.Load(Path.Combine(TheProgram.Root, "cfg/user_trader.config"));
				var reloaded = new UserConfigSet { InternalConfig = new XmlConfig(doc) };
				Config.User.ShowSymbolStatusChanges = was;
				Config.SaveUserConfig();
				Assert.Equal(!was, reloaded.ShowSymbolStatusChanges);
			});
		}

		/// <summary>
		/// Each page of the configuration dialog shows a text on its labels (the 1-pixel rules and
		/// the colour boxes aside), and a page taller than the dialog's panel scrolls to the rest.
		/// </summary>
		[Fact]
		public void Config_pages_show_their_captions_and_scroll_to_what_the_panel_hides()
		{
			TheProgram.LogIn();
			TheProgram.OnUi(() =>
			{
				FrmConfigTree tree = FrmConfigTree.Instance;
				tree.ShowAndActivate();
				try
				{
					var panel = tree.Controls.Find("splitContainer", true).OfType<SplitContainer>().Single().Panel2;
					// Message labels, which the pages fill only when there is something to report.
					var messages = new[] { "lblPathMessage", "lblMakeCommoditiesLongMinusShort", "lblSymbolMsg", "lblRuleMessage" };
					foreach (var item in new[] { FrmConfigTree.ConfigItems.General, FrmConfigTree.ConfigItems.Orders, FrmConfigTree.ConfigItems.Sound,
						FrmConfigTree.ConfigItems.Update, FrmConfigTree.ConfigItems.MarketData, FrmConfigTree.ConfigItems.Ticket, FrmConfigTree.ConfigItems.Strategies,
						FrmConfigTree.ConfigItems.RobotAlerts, FrmConfigTree.ConfigItems.Times, FrmConfigTree.ConfigItems.BiTicket })
					{
						tree.ConfigItem = item;
						var page = (ScrollableControl)panel.Controls[0];
						foreach (var label in Descendants(page).OfType<Label>())
							if (label.Visible && label.Height > 1 && label.BorderStyle == BorderStyle.None && !messages.Contains(label.Name))
								Assert.True(label.Text.Trim().Length > 0, item + ": " + label.Name + " has no text");
						if (page.Controls.Cast<Control>().Max(c => c.Bottom) > panel.ClientSize.Height)
							Assert.True(page.VerticalScroll.Visible, item + " does not scroll");
					}
				}
				finally
				{
					tree.Close();
				}
			});
		}

		/// <summary>
		/// Horários de início e fim: a row added with Adicionar linha and its commodity and two times
		/// typed in its cells, each left with Enter, is in the user config; a time not yet typed shows
		/// blank, and a time that is not one is refused with the page's message.
		/// </summary>
		[Fact]
		public void Config_times_row_added_and_typed_is_saved_and_a_wrong_time_is_refused()
		{
			TheProgram.LogIn();
			FrmConfigTree tree = TheProgram.OnUi(() => { FrmConfigTree.Instance.ShowAndActivate(); FrmConfigTree.Instance.ConfigItem = FrmConfigTree.ConfigItems.Times; return FrmConfigTree.Instance; });
			var grid = TheProgram.OnUi(() => (DataGridView)tree.Controls.Find("dtgTimes", true).Single());
			object unset = null;
			try
			{
				string boxes = OrdersImportTests.WithBoxes(() =>
				{
					((Button)tree.Controls.Find("btnAddRow", true).Single()).PerformClick();
					int row = grid.Rows.Count - 1;
					unset = grid.Rows[row].Cells[2].FormattedValue;
					foreach (var typed in new[] { (0, "DI1"), (1, "25:99"), (1, "09:30:00"), (2, "16:00:00") })
					{
						grid.CurrentCell = grid.Rows[row].Cells[typed.Item1];
						grid.BeginEdit(true);
						grid.EditingControl.Text = typed.Item2;
						typeof(DataGridView).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { Keys.Enter });
					}
				}, DialogResult.OK);
				Assert.Equal("", unset);
				Assert.Equal(string.Format(LorraLin.Interface.Core.Properties.Resources.ValueCantBeConvertedToTime, "25:99") + "\n", boxes);
				var saved = TheProgram.OnUi(() => Config.User.TimeConfigs.Single());
				Assert.Equal((global::IxnoZa.Structures.Commodity.DI1, "09:30:00", "16:00:00"), (saved.Commodity, saved.SafeStartTime.ToString(), saved.SafeEndTime.ToString()));
			}
			finally
			{
				TheProgram.OnUi(() => { Config.User.TimeConfigs = new System.Collections.Generic.List<SecurityInfoTimeConfig>(); tree.Close(); });
			}
		}

		/// <summary>
		/// Horários: Apagar linha answered Sim on the FRC row takes it out of the user config.
		/// </summary>
		[Fact]
		public void Config_times_row_erased_leaves_the_user_config()
		{
			TheProgram.LogIn();
			FrmConfigTree tree = TheProgram.OnUi(() =>
			{
				Config.User.TimeConfigs = new[] { new SecurityInfoTimeConfig(global::IxnoZa.Structures.Commodity.FRC, System.TimeSpan.FromHours(16)), new SecurityInfoTimeConfig(global::IxnoZa.Structures.Commodity.DI1, System.TimeSpan.FromHours(16)) };
				FrmConfigTree.Instance.ShowAndActivate(); FrmConfigTree.Instance.ConfigItem = FrmConfigTree.ConfigItems.Times; return FrmConfigTree.Instance;
			});
			var grid = TheProgram.OnUi(() => (DataGridView)tree.Controls.Find("dtgTimes", true).Single());
			try
			{
				OrdersImportTests.WithBoxes(() => { grid.CurrentCell = grid.Rows[0].Cells[0]; ((Button)tree.Controls.Find("btnEraseRow", true).Single()).PerformClick(); }, DialogResult.Yes);
				Assert.Equal(new[] { global::IxnoZa.Structures.Commodity.DI1 }, TheProgram.OnUi(() => Config.User.TimeConfigs.Select(c => c.Commodity).ToArray()));
			}
			finally
			{
				TheProgram.OnUi(() => { Config.User.TimeConfigs = new System.Collections.Generic.List<SecurityInfoTimeConfig>(); tree.Close(); });
			}
		}

		/// <summary>
		/// Horários: a commodity not in the list typed in Mercadoria is refused with the page's
		/// message, which lists the valid values.
		/// </summary>
		[Fact]
		public void Config_times_wrong_commodity_is_refused_with_the_valid_values()
		{
			TheProgram.LogIn();
			FrmConfigTree tree = TheProgram.OnUi(() => { FrmConfigTree.Instance.ShowAndActivate(); FrmConfigTree.Instance.ConfigItem = FrmConfigTree.ConfigItems.Times; return FrmConfigTree.Instance; });
			var grid = TheProgram.OnUi(() => (DataGridView)tree.Controls.Find("dtgTimes", true).Single());
			try
			{
				string boxes = OrdersImportTests.WithBoxes(() =>
				{
					((Button)tree.Controls.Find("btnAddRow", true).Single()).PerformClick();
					grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells[0];
					grid.BeginEdit(true);
					grid.EditingControl.Text = "WIN";
					typeof(DataGridView).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { Keys.Enter });
					grid.CancelEdit();
				}, DialogResult.OK);
				Assert.StartsWith(string.Format(LorraLin.Interface.Core.Properties.Resources.ValueCantBeConverted, "WIN") + ". " + LorraLin.Interface.Core.Properties.Resources.ValidValues + ": ", boxes);
			}
			finally
			{
				TheProgram.OnUi(() => { Config.User.TimeConfigs = new System.Collections.Generic.List<SecurityInfoTimeConfig>(); tree.Close(); });
			}
		}

		static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}
	}
}
