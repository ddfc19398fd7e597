/*
 * Groups several instrument rows into one subtotal row. The subtotal keeps its own quantities and
 * cash, inherited from InstrumentPosition. ChildPositions lists the member rows, and Contains
 * matches them by UniqueName rather than by reference.
 */
using System.Collections.Generic;

namespace LorraLin.Interface.Core.Orders
{
	internal class CompositeInstrumentPosition : InstrumentPosition
	{
		private List<InstrumentPosition> _childPositions;

		public CompositeInstrumentPosition() { }

		public CompositeInstrumentPosition(CompositeInstrumentPosition other)
		{
			this.CopyFrom(other);
			// Makes a new list that holds the same child objects, so later adds or removes on
			// either list leave the other unchanged.
			this._childPositions = new List<InstrumentPosition>(other._childPositions);
		}

		public CompositeInstrumentPosition(List<InstrumentPosition> childPositions)
		{
			_childPositions = childPositions;
		}

		internal List<InstrumentPosition> ChildPositions
		{
			get { return _childPositions; }
			set { _childPositions = value; }
		}

		public bool Contains(InstrumentPosition pos)
		{
			foreach (var inst in _childPositions)
			{
				if (inst.UniqueName == pos.UniqueName) return true;
			}

			return false;
		}
	}
}
