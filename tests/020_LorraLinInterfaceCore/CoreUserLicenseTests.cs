using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The user licence the stand-in sends at logon (its data file: package Basico, whose On Schedule orders
	/// for the month are all placed): the packages window lists it and a new order past it is refused, by the
	/// program and, sent anyway, by the server.
	/// </summary>
	public class CoreUserLicenseTests
	{
		/// <summary>Runs the action on the window thread and returns the packages window it opens, once shown.</summary>
		static Form PackagesWindow(System.Action action)
		{
			TheProgram.Main.BeginInvoke(action);
			Assert.True(TheProgram.WaitFor(() => Application.OpenForms.OfType<FrmLicensePackages>().Any()), "packages window");
			return TheProgram.OnUi(() => Application.OpenForms.OfType<FrmLicensePackages>().Last());
		}

		[Fact]
		public void Packages_of_the_logon_are_listed_and_limit_new_orders()
		{
			var client = TheProgram.LogIn();
			// A new logon, so the licence is the one the stand-in sends.
			TheProgram.OnUi(() => client.Disconnect());
			var counts = DataManager.UserLicenseStrategyCount;
			client = TheProgram.LogIn();
			// The month counts are the last licence notice of the logon; the others still hold the first logon's values.
			Assert.True(TheProgram.WaitFor(() => DataManager.UserLicenseStrategyCount != counts && DataManager.UserLicenseId == "basico" && DataManager.UserLicense != null), "licence notices");

			// Ferramentas -> Pacotes de licença...
			var tools = OrdersWindowsTests.Field<ToolStripButton>(TheProgram.Main, "tbtTools");
			var packagesItem = OrdersWindowsTests.Field<ToolStripMenuItem>(TheProgram.Main, "tsiLicensePackages");
			Assert.True(TheProgram.OnUi(() =>
			{
				tools.PerformClick();
				OrdersWindowsTests.Field<ContextMenuStrip>(TheProgram.Main, "ctxTools").Hide();
				return packagesItem.Enabled;
			}), "menu item enabled");
			Form window = PackagesWindow(() => packagesItem.PerformClick());
			var list = OrdersWindowsTests.Field<ListView>(window, "lvwPackages");
			Assert.Equal(new[] { "Basico|Ativo", "Profissional|" }, TheProgram.OnUi(() => list.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[2].Text).ToArray()));
			TheProgram.OnUi(() => window.Close());

			// A new On Schedule order, as a ticket sends it: the window names the package it needs, and closed
			// without an upgrade the order is refused.
			var order = new VirtualOrder { TraderID = "trader", TargetStrategy = StrategyAlgorithm.OnSchedule, Status = VirtualOrderStatus.ActiveAlone };
			order.Symbols.Add("PETR4");
			order.OrderQtys.Add(100);
			order.OrderSides.Add(OrderSide.Buy);
			string refusal = null;
			window = PackagesWindow(() => refusal = DataManager.ValidateNewOrder(order, TheProgram.Main));
			Assert.Contains("Profissional", TheProgram.OnUi(() => OrdersWindowsTests.Field<Label>(window, "lblMessage").Text));
			TheProgram.OnUi(() => window.Close());
			Assert.True(TheProgram.WaitFor(() => refusal != null), "refused");

			// Sent anyway, as the ticket's "Continuar mesmo assim" does: the server rejects it.
			TheProgram.OnUi(() => client.Context.Get<IServer>().Send(new EFVirtualOrderMsg(order)));
			Assert.True(TheProgram.WaitFor(() => OrdersTests.ItemsOf("PETR4", 100).Any(i => i.VirtualOrder.TargetStrategy == StrategyAlgorithm.OnSchedule && i.StatusValue == VirtualOrderStatus.Rejected)), "rejected by the server");
		}
	}
}
