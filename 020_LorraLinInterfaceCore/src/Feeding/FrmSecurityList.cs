/*
 * Shows the securities held in FeedDataMngr.UiSecurities in a read-only grid, narrowed by a
 * UiSecurityFilter that is fed by the filter bar (underlying symbol, exchange, segment, expiry)
 * and by the symbol input box. Each refresh copies the matching securities under the shared
 * SyncRoot lock into a new list, binds it to the grid and restores sorting. It then rebuilds the
 * expiry choices from the same filtered set. Changes to the filter raise FilterUpdated, which
 * routes back into UpdateData. The taskbar option and the filter bar state are kept in the form's
 * saved XML.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Linq;
using LorraLin.Common.Utils;
using System.Data;
using System.Diagnostics;
using LorraLin.Common.UI;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using LorraLin.Logging;
using LorraLin.Interface.Core.Feeding.Condition;

namespace LorraLin.Interface.Core.Feeding
{
    public partial class FrmSecurityList : FrmBase
    {
        #region Data

        SortableBindingList<IUiSecurity> _list = new SortableBindingList<IUiSecurity>();

        private DtgColumnManager _columnManager;
        private UiSecurityFilter _filter;
        private IRegistry _context;
        /// <summary>
        /// Becomes true after the first expiry list build, so later builds clear the old items
        /// before adding new ones.
        /// </summary>
        private bool _createdExpireFilter;
        /// <summary>
        /// Built once here and kept in a field, because UpdateExpireFilter refills its items on
        /// every refresh.
        /// </summary>
        StringStaticFilterClass _lastExpireDateFc = new StringStaticFilterClass("ExpireDate", "Vencimento");

        #endregion

        public FrmSecurityList(IRegistry context)
        {
            using (MultilevelStopwatch.StartGuardian(Interface.Core.Utils.Stopwatch, "FrmSecurityList.FrmSecurityList()"))
            {
                InitializeComponent();
                _context = context;
                // Sets a field of the base form, so this window does not default to staying on
                // top.
                _topMostDefault = false;
                _filter = new UiSecurityFilter();
                // From here on, any change to the filter criteria triggers a grid refresh.
                _filter.FilterUpdated += UpdateData;
                _columnManager = new DtgColumnManager(this, dtg);
                // Only the columns defined in the designer appear; properties of IUiSecurity
                // without a column stay hidden.
                dtg.AutoGenerateColumns = false;

                StringStaticFilterClass fc = new StringStaticFilterClass("UnderlyingSymbol", Interface.Core.Properties.Resources.UnderlyingSecurityAbrev8);
                fc.AcceptAllName = Interface.Core.Properties.Resources.AllMasculine;
                fc.AlwaysShowName = true;
                fc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.TextBox;

                // Each change to the enabled items is copied into the matching criterion of
                // _filter, which then reports FilterUpdated.
                fc.EnabledItemsChanged += _filter.UnderlyingSymbol.SetValues;
                ucFilter.AddFilterClass(fc);

                // The first callback supplies the choices, built from the live securities. The
                // second receives the user's selection.
                var fcExchange = new CallbackFilterClass<Fix.Exchange>("Exchange", 
                    Interface.Core.Properties.Resources.Exchange, UpdateExchangeFilter, _filter.Exchange.SetValues);
                ucFilter.AddFilterClass(fcExchange);

                var fcSegment = new CallbackFilterClass<SecurityType>("Segment",
                    Interface.Core.Properties.Resources.SegmentRefMarket, UpdateSegmentFilter, _filter.Segment.SetValues);
                ucFilter.AddFilterClass(fcSegment);

                _lastExpireDateFc.AcceptAllName = Interface.Core.Properties.Resources.AllFeminine;
                _lastExpireDateFc.AlwaysShowName = true;
                _lastExpireDateFc.EnabledItemsChanged += _filter.ExpireDate.SetValues;
                ucFilter.AddFilterClass(_lastExpireDateFc);

                // Overrides the designer value of true for this form.
                ucSymbolInput.OkButtonEnabled = false;
                tsiCreateCondition.Visible = false;
            }
        }

        public override void SaveState(XmlDocument doc, XmlElement elem)
        {
            base.SaveState(doc, elem);

            Xml.SetAttributeBool(elem, "ShowInTaskbar", ShowInTaskbar);
            ucFilter.SaveState(Xml.GetOrCreateElement(elem, "Filter"));
        }

        /// <summary>
        /// Reads in the reverse order of SaveState, applying this form's values before the base
        /// state. ShowInTaskbar defaults to true when the attribute is absent.
        /// </summary>
        public override void LoadState(XmlDocument doc, XmlElement elem)
        {
            ShowInTaskbar = Xml.GetAttributeBool(elem, "ShowInTaskbar", true);
            ucFilter.LoadState(Xml.GetOrCreateElement(elem, "Filter"));
            base.LoadState(doc, elem);
        }

        private void FrmSecurityList_Activated(object sender, EventArgs e)
        {
        }

        private void FrmSecurityList_VisibleChanged(object sender, EventArgs e)
        {
            using (MultilevelStopwatch.StartGuardian(Interface.Core.Utils.Stopwatch, "FrmSecurityList.FrmSecurityList_VisibleChanged()"))
            {
                if (Visible)
                {
                    // Passing true sorts the first load by symbol instead of relying on a grid
                    // sort.
                    UpdateData(true);
                    UpdateExpireFilter();
                    ActiveControl = ucSymbolInput;
                    ucSymbolInput.ShowAndFocus();
                }
            }
        }

        /// <summary>
        /// Reapplies the column and direction the grid reports as current. When SortOrder is None,
        /// nothing happens.
        /// </summary>
        private void SortDtg()
        {
            switch (dtg.SortOrder)
            {
                case SortOrder.Ascending:
                    dtg.Sort(dtg.SortedColumn, System.ComponentModel.ListSortDirection.Ascending);
                    break;
                case SortOrder.Descending:
                    dtg.Sort(dtg.SortedColumn, System.ComponentModel.ListSortDirection.Descending);
                    break;
            }
        }

        private void dtg_MouseMove(object sender, MouseEventArgs e)
        {
            // A move with the left button held starts a drag of the bound IUiSecurity of the
            // current row. That row is not necessarily the one under the cursor.
            if (e.Button == MouseButtons.Left)
            {
                var row = dtg.CurrentRow;

                if (row != null)
                {
                    dtg.DoDragDrop(row.DataBoundItem, DragDropEffects.All);
                }
            }
        }

        private IEnumerable<tuple<SecurityType, string>> UpdateSegmentFilter()
        {
            lock (FeedDataMngr.UiSecurities.SyncRoot)
            {
                // The SortedSet both orders the pairs and drops duplicates. Many securities
                // sharing one type and segment give one choice.
                var list = new System.Collections.Generic.SortedSet<tuple<SecurityType, string>>();

                foreach (var s in FeedDataMngr.UiSecurities.Data)
                {
                    list.Add(tuple.Make(s.Security.SecurityType, s.MarketSegmentString));
                }

                return list;
            }
        }

        private IEnumerable<tuple<Fix.Exchange, string>> UpdateExchangeFilter()
        {
            lock (FeedDataMngr.UiSecurities.SyncRoot)
            {
                var list = FeedDataMngr.UiSecurities.Data
                    .Select(s => new tuple<Fix.Exchange, string>(s.Security.Exchange, Utils.GetExchangeName(s.Security.Exchange)))
                    .ToList();

                // Sorting comes before Distinct, and the list is a local copy, so the lazy result
                // is read safely after the lock is released.
                list.Sort();

                return list.Distinct();
            }
        }

        private IEnumerable<tuple<string, string>> UpdateUnderlyingSymbolFilter()
        {
            List<tuple<string, string>> list;

            // The lock is held only while copying. Sorting and duplicate removal then run on the
            // local list.
            lock (FeedDataMngr.UiSecurities.SyncRoot)
            {
                list = new List<tuple<string, string>>(FeedDataMngr.UiSecurities.Count);

                foreach (var s in FeedDataMngr.UiSecurities.Data)
                {
                    var sec = s.Security;

                    foreach (var sym in sec.UnderlyingSymbols)
                    {
                        list.Add(tuple.Make(sym, sym));
                    }
                }
            }

            list.Sort();
            return list.Distinct();
        }

        /// <summary>
        /// Refresh without pre-sort, which keeps the user's column sort. The expiry choices are
        /// then rebuilt to match the new filter.
        /// </summary>
        void UpdateData()
        {
            UpdateData(false);
            UpdateExpireFilter();
        }

        void UpdateData(bool manualPreSort)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            
            using (MultilevelStopwatch.StartGuardian(Interface.Core.Utils.Stopwatch, "FrmSecurityList.UpdateFilter()"))
            {
                // A new list each time, so the grid never sees a list that is changing while it is
                // being filled.
                var list = new SortableBindingList<IUiSecurity>();

                using (Safe.Lock(FeedDataMngr.UiSecurities.SyncRoot))
                {
                    foreach (var s in FeedDataMngr.UiSecurities.Data)
                    {
                        if (_filter.Filter(s))
                        {
                            list.Add(s);
                        }
                    }
                }

                // With manualPreSort, rows are ordered by symbol before binding. Otherwise the
                // grid's current sort is reapplied after binding.
                if (manualPreSort)
                {
                    list.Sort((a, b) => CompareSecuritySymbol(a, b));
                }

                dtg.DataSource = list;

                if (!manualPreSort)
                {
                    SortDtg();
                }

                // The time logged covers filtering, binding and sorting, measured from the
                // stopwatch start.
                if (Log.HasTrace)
                {
                    Log.Trace("Assets - Processed and sorted {0} stock exchange assets in {1}", list.Count, 
                        LorraLin.Common.Print.PrintTime(stopwatch));
                }
            }
        }

        private int CompareSecuritySymbol(IUiSecurity a, IUiSecurity b)
        {
            // Culture-sensitive comparison; a null symbol sorts before any string.
            return String.Compare(a.Symbol, b.Symbol);
        }

        private void ucSymbolInput_SymbolTextChanged(object sender, string symbol)
        {
            // Sets the criterion directly, then refreshes explicitly.
            _filter.SymbolPart = symbol;
            UpdateData();
        }

        private void tsiCreateCondition_Click(object sender, EventArgs e)
        {
            // Each click opens a new, non-modal condition window.
            var frmSecurityCond = new FrmCondition();
            frmSecurityCond.Show();
        }

        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var column = dtg.Columns[e.ColumnIndex];

            switch (column.Name)
            {
                case "colPut":

                    bool isPut = true;

                    // Boxed bool equality matches only a bool value. True shows "Put", false shows
                    // "Call", and null or any other type is left to default formatting.
                    if (isPut.Equals(e.Value))
                    {
                        e.Value = "Put";
                        e.FormattingApplied = true;
                    }
                    else
                    {
                        isPut = false;

                        if (isPut.Equals(e.Value))
                        {
                            e.Value = "Call";
                            e.FormattingApplied = true;
                        }
                    }

                    break;

                case "colUnderlyingSymbols":
                    // A list of symbols such as A and B is shown as "A, B" instead of the
                    // collection's type name.
                    var enumerable = e.Value as IEnumerable<string>;

                    if (enumerable != null)
                    {
                        e.Value = LorraLin.Common.Print.PrintEnumerable(enumerable, ", ");
                        e.FormattingApplied = true;
                    }

                    break;
            }
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            Interface.Core.Utils.ShowContextMenu(btnOptions, ctxOptions);
        }

        private void tsiShowInTaskbar_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled the item before Click runs, so Checked holds the
            // new choice.
            ShowInTaskbar = tsiShowInTaskbar.Checked;
        }

        private void ctxOptions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Syncs the check mark with the current property each time the menu opens.
            tsiShowInTaskbar.Checked = ShowInTaskbar;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            UpdateData();
        }

        private void UpdateExpireFilter()
        {
            // Collects the distinct maturity dates of the securities that pass the current filter.
            List<DateTime> dates = new List<DateTime>();

            using (Safe.Lock(FeedDataMngr.UiSecurities.SyncRoot))
            {
                foreach (var s in FeedDataMngr.UiSecurities.Data)
                {
                    if (_filter.Filter(s))
                    {
                        // Compares against the current time of day, so a maturity dated today at
                        // midnight is already earlier and is skipped.
                        if (s.Security.MaturityDate < DateTime.Now)
                        {
                            continue;
                        }

                        // Dates within one day of DateTime.MaxValue are left out of the choices.
                        if (s.Security.MaturityDate < DateTime.MaxValue.AddDays(-1))
                        {
                            if (!dates.Contains(s.Security.MaturityDate))
                            {
                                dates.Add(s.Security.MaturityDate);
                            }
                        }
                    }
                }

                if (_createdExpireFilter)
                {
                    // Cleared only after the first build; the first call starts from an empty
                    // filter class.
                    _lastExpireDateFc.EraseAllItems();
                }

                dates.Sort((a, b) => a.CompareTo(b));

                foreach (var date in dates)
                {
                    // The pt-BR short date format gives, for example, 15/03/2025. The same string
                    // serves as both item key and display text.
                    var item = date.ToString("d", CultureInfo.GetCultureInfo("pt-BR"));
                    _lastExpireDateFc.AddItem(item, item);
                }

                _createdExpireFilter = true;
            }
        }
    }
}
