using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core.Orders
{
	/// <summary>
	/// Keeps the IVisibleInControl mark of a grid's items: the rows the grid shows on screen are
	/// visible in it, the others are not. The marks follow scrolling, resizing, list changes and the
	/// window being shown or hidden, and all are cleared when the grid goes away.
	/// </summary>
	internal class DtgVisibilityTracking<T> where T : class, IVisibleInControl
	{
		private readonly Control _owner;
		private readonly DataGridView _dtg;
		private HashSet<T> _shown = new HashSet<T>();

		public DtgVisibilityTracking(Control owner, DataGridView dtg, IList<T> list)
		{
			_owner = owner;
			_dtg = dtg;
			dtg.Scroll += (s, e) => Update();
			dtg.SizeChanged += (s, e) => Update();
			dtg.VisibleChanged += (s, e) => Update();
			dtg.Disposed += (s, e) => SetShown(new HashSet<T>());
			if (owner != null)
				owner.VisibleChanged += (s, e) => Update();
			var bindingList = list as IBindingList;
			if (bindingList != null)
				bindingList.ListChanged += (s, e) => Update();
		}

		private void Update()
		{
			var now = new HashSet<T>();
			bool visible = _dtg.Visible && (_owner == null || _owner.Visible);
			int first = _dtg.FirstDisplayedScrollingRowIndex;
			if (visible && first >= 0)
			{
				int end = System.Math.Min(_dtg.Rows.Count, first + _dtg.DisplayedRowCount(true));
				for (int i = first; i < end; i++)
				{
					T item = _dtg.Rows[i].DataBoundItem as T;
					if (item != null)
						now.Add(item);
				}
			}
			SetShown(now);
		}

		private void SetShown(HashSet<T> now)
		{
			foreach (T item in _shown)
				if (!now.Contains(item))
					item.SetVisibleInControl(_dtg, false);
			foreach (T item in now)
				if (!_shown.Contains(item))
					item.SetVisibleInControl(_dtg, true);
			_shown = now;
		}
	}
}
