using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// The date filter of the order lists: today first, then the other dates enabled (day/month,
	/// with the year for another year); its custom form picks dates up to today.
	/// </summary>
	public class DateFilterClass : BaseFilterClass<DateTime>
	{
		public DateFilterClass(string internalName, string name, Deleg<object, IEnumerable<DateTime>> enabledItemsChangedCallback)
			: base(internalName, name)
		{
			EnabledItemsChanged += enabledItemsChangedCallback;
		}

		public override IEnumerable<tuple<DateTime, string>> Items
		{
			get
			{
				var today = DateTime.Now.Date;
				var items = new List<tuple<DateTime, string>> { new tuple<DateTime, string>(today, "Hoje") };
				if (_enabledItems != null)
				{
					foreach (DateTime date in _enabledItems)
					{
						if (date != today)
							items.Add(new tuple<DateTime, string>(date, date.ToString(date.Year != today.Year ? "d-MM-yyyy" : "d/MM")));
					}
				}
				return items;
			}
		}

		public override bool HasCustomForm
		{
			get { return true; }
		}

		public override bool ShowCustomForm(IWin32Window owner, out IEnumerable<object> items)
		{
			var form = new FrmDateInput();
			form.MultiSelect = true;
			form.TotalDaysVisible = false;
			form.MarkDays = false;
			form.MaxDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
			items = null;
			if (form.ShowDialog(owner) != DialogResult.OK)
				return false;
			var list = new List<object>();
			foreach (var date in form.SelectedDates)
				list.Add(date);
			items = list;
			return true;
		}

		/// <summary>The same day or one day apart.</summary>
		public override bool IsAdjascent(object a, object b)
		{
			return Math.Abs(((DateTime)a).Date.Subtract(((DateTime)b).Date).TotalDays) - 1 < 0.00001;
		}
	}
}
