using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	/// <summary>
	/// The layouts the strategy forms read from their .resx: shown in the ticket, every visible field lies
	/// inside the form and none covers another (without a layout they all pile up at 0,0).
	/// </summary>
	public class StrategyLayoutTests
	{
		/// <summary>Visible fields with their bounds in the form; panels are walked into, other controls are fields.</summary>
		static void Fields(Control parent, Point offset, List<KeyValuePair<Control, Rectangle>> list)
		{
			foreach (Control c in parent.Controls)
			{
				if (!c.Visible)
					continue;
				var r = new Rectangle(offset.X + c.Left, offset.Y + c.Top, c.Width, c.Height);
				if (c is Panel)
					Fields(c, r.Location, list);
				else if (c.Name != "")
					list.Add(new KeyValuePair<Control, Rectangle>(c, r));
			}
		}

		[Theory]
		[InlineData(UiStrategy.Vwap)]
		[InlineData(UiStrategy.Iceberg)]
		[InlineData(UiStrategy.MarketMakerTrade)]
		[InlineData(UiStrategy.LinearGradient)]
		[InlineData(UiStrategy.SniperSymbolIndexer)]
		public void Shown_fields_lie_in_the_form_apart(UiStrategy strategy)
		{
			var problems = StrategyTicketTests.OnTicket(strategy, OrderSide.Buy, new string[0], (f, o) =>
			{
				var form = (Form)o;
				Application.DoEvents();
				var fields = new List<KeyValuePair<Control, Rectangle>>();
				Fields(form, Point.Empty, fields);
				var found = new List<string>();
				foreach (var x in fields)
					if (!form.ClientRectangle.Contains(x.Value))
						found.Add(x.Key.Name + " outside " + form.ClientSize);
				for (int i = 0; i < fields.Count; i++)
					for (int j = i + 1; j < fields.Count; j++)
						if (fields[i].Value.IntersectsWith(fields[j].Value))
							found.Add(fields[i].Key.Name + " over " + fields[j].Key.Name);
				return found;
			}, OrderFormBuilder.Options.QuickOrderEditing);
			Assert.Empty(problems);
		}
	}
}
