using System.Collections.Generic;
using System.Collections.ObjectModel;
using IxnoZa.Structures;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Node of the robot quick order tree: a group, or a leaf holding an order template (a robot
	/// order, its strategy, symbol types and ticket parameters). Factory nodes come with the
	/// program; CategoryDefault marks the template a strategy starts from. Id int.MinValue means
	/// unset.
	/// </summary>
	public class VoQuickOrderNode : IQuickOrderNode
	{
		public enum CopyOptions
		{
			/// <summary>
			/// The copy takes the node's own data, not its children.
			/// </summary>
			None
		}

		readonly List<IQuickOrderNode> _children = new List<IQuickOrderNode>();

		public VoQuickOrderNode()
			: this(null, null, default(UiStrategy))
		{
		}

		public VoQuickOrderNode(string name, VirtualOrder virtualOrder, UiStrategy uiStrategy)
		{
			Id = int.MinValue;
			Name = name;
			VirtualOrder = virtualOrder;
			UiStrategy = uiStrategy;
			Visible = true;
			SymbolTypes = new List<SymbolType>();
			TicketParams = new Dictionary<string, string>();
			// The quick order window compares it as a set, which takes no null.
			HiddenSpreadMethods = new List<SpreadMethod>();
			PositionAfterIds = new List<int>();
			PositionBeforeIds = new List<int>();
		}

		public VoQuickOrderNode(VoQuickOrderNode other, CopyOptions options)
			: this(other.Name, other.VirtualOrder == null ? null : new VirtualOrder(other.VirtualOrder), other.UiStrategy)
		{
			Id = other.Id;
			Visible = other.Visible;
			FromFactory = other.FromFactory;
			CategoryDefault = other.CategoryDefault;
			if (other.SymbolTypes != null)
				SymbolTypes = new List<SymbolType>(other.SymbolTypes);
			if (other.TicketParams != null)
				TicketParams = new Dictionary<string, string>(other.TicketParams);
			if (other.HiddenSpreadMethods != null)
				HiddenSpreadMethods = new List<SpreadMethod>(other.HiddenSpreadMethods);
			PositionAfterIds = new List<int>(other.PositionAfterIds);
			PositionBeforeIds = new List<int>(other.PositionBeforeIds);
		}

		public int Id { get; set; }
		public string Name { get; set; }
		public bool Visible { get; set; }
		public bool FromFactory { get; set; }

		/// <summary>
		/// The template a strategy's tickets start from.
		/// </summary>
		public bool CategoryDefault { get; set; }

		public UiStrategy UiStrategy { get; set; }
		public VirtualOrder VirtualOrder { get; set; }
		public List<SymbolType> SymbolTypes { get; set; }
		public Dictionary<string, string> TicketParams { get; set; }
		public List<SpreadMethod> HiddenSpreadMethods { get; set; }

		public IQuickOrderNode Parent { get; set; }
		public List<int> PositionAfterIds { get; set; }
		public List<int> PositionBeforeIds { get; set; }

		public ReadOnlyCollection<IQuickOrderNode> Children
		{
			get { return _children.AsReadOnly(); }
		}

		/// <summary>
		/// Parent, grandparent and so on up to the root.
		/// </summary>
		public IEnumerable<IQuickOrderNode> Ancestors
		{
			get
			{
				for (IQuickOrderNode n = Parent; n != null; n = n.Parent)
					yield return n;
			}
		}

		/// <summary>
		/// Every node below this one, depth first.
		/// </summary>
		public IList<IQuickOrderNode> ChildrenRecursive
		{
			get
			{
				var result = new List<IQuickOrderNode>();
				foreach (IQuickOrderNode child in _children)
				{
					result.Add(child);
					result.AddRange(child.ChildrenRecursive);
				}
				return result;
			}
		}

		/// <summary>
		/// Deep copy, children included.
		/// </summary>
		public object Clone()
		{
			var copy = new VoQuickOrderNode(this, CopyOptions.None);
			foreach (IQuickOrderNode child in _children)
				copy.AddChild((IQuickOrderNode)child.Clone());
			return copy;
		}

		public void AddChild(IQuickOrderNode child)
		{
			child.Parent = this;
			_children.Add(child);
		}

		public void InsertChild(int index, IQuickOrderNode child)
		{
			child.Parent = this;
			_children.Insert(index, child);
		}

		public bool RemoveChild(IQuickOrderNode child)
		{
			if (!_children.Remove(child))
				return false;
			child.Parent = null;
			return true;
		}

		public void ReplaceChild(IQuickOrderNode oldChild, IQuickOrderNode newChild)
		{
			int index = _children.IndexOf(oldChild);
			if (index < 0)
				return;
			oldChild.Parent = null;
			newChild.Parent = this;
			_children[index] = newChild;
		}

		public void SwapChildren(int i, int j)
		{
			IQuickOrderNode a = _children[i];
			_children[i] = _children[j];
			_children[j] = a;
		}

		/// <summary>
		/// Moves the child at index from to index to.
		/// </summary>
		public void MoveChildToIndex(int from, int to)
		{
			IQuickOrderNode child = _children[from];
			_children.RemoveAt(from);
			_children.Insert(to, child);
		}

		/// <summary>
		/// The default template of a strategy in this tree (this node or below), or null.
		/// </summary>
		public IQuickOrderNode FindCategoryDefault(UiStrategy strat)
		{
			if (CategoryDefault && UiStrategy == strat)
				return this;
			foreach (IQuickOrderNode node in ChildrenRecursive)
			{
				var vo = node as VoQuickOrderNode;
				if (vo != null && vo.CategoryDefault && vo.UiStrategy == strat)
					return vo;
			}
			return null;
		}

		/// <summary>
		/// The default template of the first of these strategies that has one, or null.
		/// </summary>
		public VoQuickOrderNode FindCategoryDefaultForStrategies(params UiStrategy[] strategies)
		{
			foreach (UiStrategy strat in strategies)
			{
				var node = FindCategoryDefault(strat) as VoQuickOrderNode;
				if (node != null)
					return node;
			}
			return null;
		}

		/// <summary>
		/// Refreshes this node's neighbour ids among its siblings.
		/// </summary>
		public void UpdatePositionIds(int nodesAboveToUpdate, int nodesBelowToUpdate)
		{
			if (Parent != null)
				Parent.UpdateChildPositionIds(this, nodesAboveToUpdate, nodesBelowToUpdate);
		}

		/// <summary>
		/// Sets the child's PositionAfterIds to the ids of up to nodesAboveToUpdate siblings above
		/// it (nearest first) and its PositionBeforeIds to those of up to nodesBelowToUpdate
		/// siblings below it, so a merge can put it back in place.
		/// </summary>
		public void UpdateChildPositionIds(IQuickOrderNode child, int nodesAboveToUpdate, int nodesBelowToUpdate)
		{
			int index = _children.IndexOf(child);
			if (index < 0)
				return;
			var after = new List<int>();
			for (int i = index - 1; i >= 0 && after.Count < nodesAboveToUpdate; --i)
				after.Add(_children[i].Id);
			var before = new List<int>();
			for (int i = index + 1; i < _children.Count && before.Count < nodesBelowToUpdate; ++i)
				before.Add(_children[i].Id);
			child.PositionAfterIds = after;
			child.PositionBeforeIds = before;
		}

		/// <summary>
		/// Transformations applied to an order built from a quick order before it is sent. None
		/// is known from the code, so the order is left as it is.
		/// </summary>
		public static void Filter(VirtualOrder vo)
		{
		}
	}
}
