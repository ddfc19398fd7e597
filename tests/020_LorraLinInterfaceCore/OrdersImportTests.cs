using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>Importar ordens (Ferramentas): a tab-separated file of robot orders taken by "Configure e executar".</summary>
	public class OrdersImportTests
	{
		/// <summary>Runs the action on the window thread and answers the message boxes it shows meanwhile; their texts.</summary>
		static string WithBoxes(Action action, DialogResult answer)
		{
			IAsyncResult run = TheProgram.Main.BeginInvoke(action);
			string texts = "";
			for (int i = 0; i < 100 && !(run.IsCompleted && i > 10); i++)
			{
				System.Threading.Thread.Sleep(100);
				texts += TheProgram.OnUi(() =>
				{
					var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
					if (box == null) return "";
					box.DialogResult = answer;
					return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) + "\n";
				});
			}
			return texts;
		}

		static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
		{
			return items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripMenuItem m ? Items(m.DropDownItems) : new ToolStripItem[0]));
		}

		[Fact]
		public void Robot_orders_of_a_file_with_a_header_line_go_to_configure_and_execute()
		{
			TheProgram.LogIn();
			FrmImport import = TheProgram.OnUi(() =>
			{
				OrdersWindowsTests.Field<ToolStripMenuItem>(TheProgram.Main, "tmiImportOrders").PerformClick();
				var frm = Application.OpenForms.OfType<FrmImport>().Last();
				frm.SetCurrentOrderType(FrmImport.OrderType.Directional);
				return frm;
			});
			var grid = OrdersWindowsTests.Field<DataGridView>(import, "dtg");
			try
			{
				string[] Shown() => TheProgram.OnUi(() => grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name).ToArray());
				// Only the ticked columns: symbol, side and quantity.
				Assert.Equal(new[] { "colSymbol0", "colSide0", "colOrderQty0" }, Shown());
				TheProgram.OnUi(() =>
				{
					OrdersWindowsTests.Field<CheckBox>(import, "chkPriceLimit0").Checked = true;
					OrdersWindowsTests.Field<CheckBox>(import, "chkClientAccount").Checked = true;
				});
				string header = string.Join("\t", TheProgram.OnUi(() => grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText).ToArray()));
				string refused = WithBoxes(() => import.PasteDataIntoGrid(header + "\nPETR4\tC\t1100\t28\t12345\nVALE3\tC\t700\t60\t12345\n"), DialogResult.OK);
				Assert.Equal("", refused);
				Assert.Equal(new[] { "PETR4 1100 28", "VALE3 700 60" }, TheProgram.OnUi(() => import.ImportedValues.Rows.Cast<System.Data.DataRow>()
					.Select(r => r["Symbol0"] + " " + r["OrderQty0"] + " " + r["PriceLimit0"]).ToArray()));

				// Configure e executar: the robot order importer takes the rows and offers the strategies to send them as.
				WithBoxes(() => OrdersWindowsTests.Field<Button>(import, "btnExecute").PerformClick(), DialogResult.Yes);
				var importer = OrdersWindowsTests.Field<object>(import, "_activeImporter") as VirtualOrderImporter;
				Assert.NotNull(importer);
				Assert.True(TheProgram.OnUi(() => Items(importer.BuildContextMenu().Items).Any(i => i.Text == "VWAP" && i.Enabled)), "VWAP offered");
			}
			finally
			{
				TheProgram.OnUi(() => import.Close());
			}
		}
	}
}
