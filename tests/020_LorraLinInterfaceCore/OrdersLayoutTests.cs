using System.Linq;
using System.Windows.Forms;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>The order windows' layouts (.resx) and what their users do in them.</summary>
	public class OrdersLayoutTests
	{
		/// <summary>Names of the visible children of the container whose bounds overlap another's.</summary>
		static string[] Overlapping(Control container)
		{
			var shown = container.Controls.Cast<Control>().Where(c => c.Visible).ToList();
			return shown.Where(a => shown.Any(b => b != a && a.Bounds.IntersectsWith(b.Bounds))).Select(c => c.Name).ToArray();
		}

		[Fact]
		public void Direct_ticket_shows_its_fields_apart_and_its_side_buttons()
		{
			var client = TheProgram.LogIn();
			// As the exchange order list's buy button opens it.
			var frm = TheProgram.OnUi(() => { var f = new LorraLin.Interface.Core.Orders.FrmOrder(client.Context, null); f.Show(); return f; });
			try
			{
				Assert.Empty(TheProgram.OnUi(() => Overlapping(OrdersWindowsTests.Field<Panel>(frm, "pnlMain"))));
				Assert.True(TheProgram.OnUi(() => new[] { "btnBuy", "btnSell", "rbtBuy", "rbtSell", "btnClose" }
					.All(n => OrdersWindowsTests.Field<Control>(frm, n).Visible && OrdersWindowsTests.Field<Control>(frm, n).Width > 20)));
			}
			finally
			{
				TheProgram.OnUi(() => frm.Close());
			}
		}
	}
}
