/*
 * Supplies a date filter whose list starts with today (labelled "Hoje"), then earlier days up to
 * the default count, then any enabled dates not already shown. That list passes through the base
 * class's AddEnabledItems. Custom dates come from a multi-select dialog, and dates at most one
 * calendar day apart count as adjacent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorraLin.Common.Utils;

namespace LorraLin.App.Fix.UI
{
    public class DateFilterClass : BaseFilterClass<DateTime>
    {
        /// <summary>
        /// Counts today as well, so with 1 the loop below adds no D-n entries.
        /// </summary>
        private int _numDefaultDates = 1;
        /// <summary>
        /// MinValue means no fixed date, so Today follows the clock.
        /// </summary>
        private DateTime _today = DateTime.MinValue;

        public DateFilterClass( string internalName, string name, Deleg<object, IEnumerable<DateTime>> enabledItemsChangedCallback ) : base( internalName, name )
        {
            this.EnabledItemsChanged += enabledItemsChangedCallback;
        }

        public override IEnumerable<tuple<DateTime, string>> Items
        {
            get {
                List<tuple<DateTime, string>> items = new List<tuple<DateTime, string>>();

                // Records dates already listed, so an enabled date equal to a default entry is not
                // added twice.
                var defaultItems = new Dictionary<DateTime, bool>();

                var today = this.Today;
                var NP = new tuple<DateTime, string>( today, "Hoje" );
                items.Add( NP );
                defaultItems.Add( NP.First, true );

                for (int i = 1; i < _numDefaultDates; i++)
                {
                    var ND = new tuple<DateTime, string>(today.AddDays(-i), "D-" + i );
                    items.Add( ND );
                    defaultItems.Add( ND.First, true );
                }

                if (_enabledItems != null) {
                    var now = DateTime.Now;

                    foreach (DateTime date in _enabledItems.Keys) {
                        if (!defaultItems.ContainsKey(date)) {
                            string name;
                            // Dates outside the current year get a label with the year. Dates in
                            // the current year show only day and month.
                            if (date.Year != now.Year) {
                                name = date.ToString("d-MM-yyyy");
                            } else {
                                name = date.ToString("d/MM");
                            }

                            var newItem = new tuple<DateTime, string> (date, name);
                            items.Add(newItem);
                            defaultItems.Add(newItem.First, true);
                        }
                    }
                }
                return AddEnabledItems( items );
            }
        }

        public override bool HasCustomForm
        {
            get {
                return true;
            }
        }

        public DateTime Today
        {
            // Reads the clock on each call unless a date was assigned.
            get { return _today != DateTime.MinValue ? _today : DateTime.Now.Date; }
            // Strips the time so default entries compare as midnight values.
            set { _today = value.Date; }
        }

        public override bool ShowCustomForm(IWin32Window owner, out IEnumerable<object> items)
        {
            var form = new FrmDateInput();
            form.Text = "Selecione a data";
            form.MultiSelect = true;
            form.TotalDaysVisible = false;
            form.MarkDays = false;
            // The last second of today, so the whole of today can be picked but no later day.
            form.MaxDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

            if (form.ShowDialog(owner) != DialogResult.OK)
            {
                // On cancel the caller gets null and false.
                items = null;
                return false;
            }

            var lst = new List<object>();

            foreach (var dt in form.SelectedDates)
                lst.Add(dt);

            items = lst;
            return true;
        }

        public override bool IsAdjascent(object a, object b)
        {
            DateTime aA = (DateTime)a;
            DateTime bA = (DateTime)b;

            var diff = Math.Abs( aA.Date.Subtract(bA.Date).TotalDays );
            // This is true for a difference of 0 or 1 day, e.g. 2 days gives 1, which fails.
            return diff - 1 < 0.00001;
        }
    }
}
