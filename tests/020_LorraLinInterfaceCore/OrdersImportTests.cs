using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>Importar ordens (Ferramentas): a tab-separated file of robot orders sent through "Configure e executar".</summary>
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
		public void Robot_orders_of_a_file_with_a_header_line_are_sent_by_configure_and_execute()
		{
			var client = TheProgram.LogIn();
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

				// Configure e executar offers the strategies; VWAP opens the ticket of both orders, which sends them.
				WithBoxes(() => OrdersWindowsTests.Field<Button>(import, "btnExecute").PerformClick(), DialogResult.OK);
				var importer = OrdersWindowsTests.Field<object>(import, "_activeImporter") as VirtualOrderImporter;
				Assert.NotNull(importer);
				FrmOrder ticket = TheProgram.OnUi(() =>
				{
					Items(importer.BuildContextMenu().Items).First(i => i.Text == "VWAP").PerformClick();
					return Application.OpenForms.OfType<FrmOrder>().Last();
				});
				WithBoxes(() => OrdersWindowsTests.Field<Button>(ticket, "btnExecute").PerformClick(), DialogResult.Yes);
				Assert.True(TheProgram.WaitFor(() => new[] { ("PETR4", 1100L, 28.0), ("VALE3", 700L, 60.0) }.All(o => DataManager.VirtualOrderMapper.BaseData.Data.Any(i =>
					i.Symbol == o.Item1 && i.VirtualOrder?.TargetStrategy == StrategyAlgorithm.VWAP && i.VirtualOrder.OrderQtys.FirstOrDefault() == o.Item2 && i.VirtualOrder.PriceLimit == o.Item3))),
					"both robot orders at the stand-in");
			}
			finally
			{
				TheProgram.OnUi(() => import.Close());
			}
		}
	}
}
