/*
 * Builds trees and lists through the view-model classes and checks what the WinForms controls end
 * up showing. The tree tests put `StaticNode` or `EnumerableNode` roots into a `TreeViewModel`
 * bound to a `TreeView`, then read the node texts back. The tree is filled lazily: children appear
 * only after a node is expanded, and hiding the root puts its children at the top level. The list
 * test binds a `BindingList` through `ListViewModel` and checks that a later insert shows up in
 * place.
 */
using System.Linq;
using System.Windows.Forms;
using LorraLin.DataView;
using Xunit;

namespace LorraLin.Tests.LorraLinDataView
{
	public class DataViewTests
	{
		/// <summary>
		/// Flattens one level of a node collection into its display texts, in control order, so a
		/// whole level can be compared with one array.
		/// </summary>
		private static string[] Texts(TreeNodeCollection nodes)
		{
			return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
		}

		[Fact]
		public void TreeShowsRootAndItsChildrenWhenExpanded()
		{
			StaticNode root = new StaticNode("Raiz");
			StaticNode child = new StaticNode("Filho");
			// The grandchild is added before `child` goes under the root, so `child` already has
			// children when the tree first shows it.
			child.GetChildren(null).Add(new StaticNode("Neto"));
			root.GetChildren(null).Add(child);
			root.GetChildren(null).Add(new StaticNode("Folha"));

			TreeView tree = new TreeView();
			TreeViewModel model = new TreeViewModel(tree);
			model.RootNode = root;
			// Before any expand, only the root itself is in the control.
			Assert.Equal(new[] { "Raiz" }, Texts(tree.Nodes));

			// Expanding is what fills the root's real children into the tree.
			tree.Nodes[0].Expand();
			Assert.Equal(new[] { "Filho", "Folha" }, Texts(tree.Nodes[0].Nodes));
			// A child with children of its own shows an expand glyph (a placeholder), a leaf none.
			Assert.Single(tree.Nodes[0].Nodes[0].Nodes);
			Assert.Empty(tree.Nodes[0].Nodes[1].Nodes);
			// The model keeps the data node as the tree node's `Tag`, and `GetTreeNodeFor` maps
			// from data node back to that tree node.
			Assert.Same(child, model.GetTreeNodeFor(child).Tag);
		}

		[Fact]
		public void HiddenRootShowsEnumerableChildrenSorted()
		{
			string[] items = { "b", "9", "11", "A" };
			// The factory lambda turns each string into a `StaticNode` with that text, which gives
			// the tree one node per item.
			EnumerableNode<string> root = new EnumerableNode<string>("Itens", items, null, (all, s) => new StaticNode(s));

			TreeView tree = new TreeView();
			TreeViewModel model = new TreeViewModel(tree);
			// The flag is set before the root is assigned, so the root's children are placed at
			// the top level of `tree.Nodes`.
			model.HideRootNode = true;
			model.RootNode = root;
			// Names starting with digits compare as text ("11" before "9"), others ignoring case.
			Assert.Equal(new[] { "11", "9", "A", "b" }, Texts(tree.Nodes));
		}

		[Fact]
		public void ListViewFollowsAnInsertInTheMiddleOfTheList()
		{
			var list = new System.ComponentModel.BindingList<string> { "a", "c" };
			ListView view = new ListView();
			new ListViewModel(view).BindingList = list;
			// The insert goes in at index 1, between the two items already shown, so the view must
			// place it mid-list rather than append it.
			list.Insert(1, "b");
			Assert.Equal(new[] { "a", "b", "c" }, view.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
		}
	}
}
