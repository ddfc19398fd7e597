/*
 * Checks how merged actions become buttons and menu items. `ActionListsMerger` collects each
 * target's actions and joins those that share an id into one action for all of its targets.
 * `ActionListControlFactory` replaces the buttons from its previous build and keeps controls it
 * did not create. `ActionListMenuFactory` puts its items before the menu's existing ones, and
 * `New` removes only its own items. `ContextMenuStripActionBuilder` ties each menu it builds to
 * the target given for that menu.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.App.Action;
using LorraLin.Common.Interfaces;
using Xunit;

namespace LorraLin.Tests.LorraLinApp
{
	public class ActionListFactoryTests
	{
		// Two selected orders offer the same cancel action (one id) and one of them an alter
		// action: the buttons are one per action, the count only on the action that asks for it.
		private static IList<IAction> MergedActions(List<object> cancelled)
		{
			var merger = new ActionListsMerger();
			// Both cancel actions use this one id object, which is what lets the merger join them.
			object cancelId = new object();
			foreach (var order in new[] { "A", "B" })
			{
				// The lambda records the target it runs for; `IncludeCountForMultiple` asks for
				// the target count in the caption.
				var cancel = new StaticAction("&Cancelar", null, cancelId, (a, target) => cancelled.Add(target), ActionProp.IncludeCountForMultiple);
				var actions = new List<IAction> { cancel };
				if (order == "A")
					actions.Add(new StaticAction("&Alterar...", (a, target) => { }));
				// Each order string is the target its action list is merged under.
				merger.Merge(order, actions);
			}
			return merger.Actions;
		}

		[Fact]
		public void ButtonsReplaceThePreviousOnesAndRunTheActionForEachTarget()
		{
			var cancelled = new List<object>();
			var panel = new FlowLayoutPanel();
			var fixedButton = new Button();
			panel.Controls.Add(fixedButton);
			var factory = new ActionListControlFactory(panel.Controls) { AppendTargetCountFormat = " ({0})" };

			factory.Build(MergedActions(cancelled));
			// Building twice must not double the buttons, because the second build removes the
			// first build's buttons.
			factory.Build(MergedActions(cancelled));

			// The panel holds the fixed button plus one button per merged action.
			Assert.Equal(3, panel.Controls.Count);
			Assert.Same(fixedButton, panel.Controls[0]);
			// The format " ({0})" with two targets appends " (2)"; the alter action, offered only
			// for "A", gets no count.
			Assert.Equal("&Cancelar (2)", panel.Controls[1].Text);
			Assert.Equal("&Alterar...", panel.Controls[2].Text);

			((Button)panel.Controls[1]).PerformClick();
			// One click runs the merged cancel once for each target, in merge order.
			Assert.Equal(new object[] { "A", "B" }, cancelled);

			// An empty build removes the generated buttons and leaves the fixed one.
			factory.Build(new List<IAction>());
			Assert.Single(panel.Controls);
		}

		[Fact]
		public void MenuItemsGoFirstAndNewRemovesOnlyThem()
		{
			var menu = new ContextMenuStrip();
			menu.Items.Add("Detalhes");
			var factory = new ActionListMenuFactory { ContextMenuStrip = menu, AppendTargetCountFormat = " ({0})" };

			factory.Build(MergedActions(new List<object>()));
			// Generated items are inserted ahead of the item that was already in the menu.
			Assert.Equal(new[] { "&Cancelar (2)", "&Alterar...", "Detalhes" }, Texts(menu));

			// `New` removes the generated items and keeps "Detalhes".
			factory.New();
			Assert.Equal(new[] { "Detalhes" }, Texts(menu));
		}

		private static string[] Texts(ContextMenuStrip menu)
		{
			var texts = new List<string>();
			foreach (ToolStripItem item in menu.Items)
				texts.Add(item.Text);
			return texts.ToArray();
		}

		[Fact]
		public void AMenuItemRunsWithTheContextOfItsOwnMenu()
		{
			var ran = new List<object>();
			var actions = new List<IAction> { new StaticAction("&Cancelar", (a, target) => ran.Add(target)) };
			var builder = new LorraLin.App.ContextMenuStripActionBuilder();
			ContextMenuStrip first = builder.Build(actions, "A");
			// A second menu is built for "B" from the same actions, but the first menu keeps "A"
			// as its target.
			builder.Build(actions, "B");

			first.Items[0].PerformClick();
			Assert.Equal(new object[] { "A" }, ran);
		}
	}
}
