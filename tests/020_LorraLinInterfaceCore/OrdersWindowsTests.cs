using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>The order windows opened from the main menu and the order lists, used as a user does.</summary>
	public class OrdersWindowsTests
	{
		static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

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
			TheProgram.OnUi(() => Field<RadioButton>(frm, "rbtMainLeft").Checked = true);
			Assert.True(TheProgram.OnUi(() => HasTab<FrmVirtualOrderList>() && frm.FrmQuotes.Visible
				&& TheProgram.Main.Location == Screen.FromControl(frm).WorkingArea.Location));

			TheProgram.OnUi(() => Field<RadioButton>(frm, "rbtMainNone").Checked = true);
			Assert.Equal(before, TheProgram.OnUi(() => TheProgram.Main.Bounds));
			TheProgram.OnUi(() => frm.Close());
			Assert.Equal(hadRobotOrders, TheProgram.OnUi(() => HasTab<FrmVirtualOrderList>()));
			Assert.True(TheProgram.OnUi(() => TheProgram.Main.Visible));
		}
	}
}
