using System;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class LocalServerChartTests
	{
		/// <summary>
		/// The chart page needs WebView2, which Mono lacks: the chart window opens and a message says
		/// the page can't be shown, instead of the program failing.
		/// </summary>
		[Fact]
		public void Chart_window_opens_and_says_its_page_cant_be_shown()
		{
			TheProgram.LogIn();
			FrmMain main = TheProgram.Main;
			// As the Gráfico button does; the message box it raises is modal, so this is posted.
			main.BeginInvoke(new Action(() => new FrmGraph(main.UserContext).Show()));
			Form box = null;
			Assert.True(TheProgram.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == main.Text && f != main)) != null));
			TheProgram.OnUi(() => box.Close());
			Assert.True(TheProgram.WaitFor(() => Application.OpenForms.OfType<FrmGraph>().Any(f => f.Visible)));
			TheProgram.OnUi(() => Application.OpenForms.OfType<FrmGraph>().ToList().ForEach(f => f.Close()));
		}
	}
}
