/*
 * Shows a grid of quotes for securities the caller adds by symbol. Each symbol is looked up in
 * FeedDataMngr, and the result is added through a ListDataSync into the sortable binding list
 * bound to the grid. The sync is registered with FeedDataMngr.UiSecurities in the constructor and
 * removed when the control is disposed. CellFormatting turns sentinel values into blanks or
 * resource text, prices into per-security strings, times into local clock time and percentage
 * price bands into prices.
 */
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.InterfaceServer.Core.Md;
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using static LorraLin.Interface.Core.Feeding.UiSecurity;

namespace LorraLin.Interface.Core.UiControls
{
    public partial class UcSecurityQuotes : UserControl
    {
        private IRegistry _context;
        private IFormatProvider _formatProv;
        private DtgColumnManager _columnManager;
        /// <summary>
        /// Backing list bound to the grid; _dataSync adds, updates and clears its rows, keyed by
        /// UiSecurity.GetKey.
        /// </summary>
        private SortableBindingList<IUiSecurity> _list = new SortableBindingList<IUiSecurity>();
        private ListDataSync<int, IUiSecurity> _dataSync;

        public DataGridView Dtg
        {
            get
            {
                return dtg;
            }
        }

        /// <summary>
        /// Adds or refreshes the row for one symbol; a symbol that FeedDataMngr returns null for is
        /// ignored. DataSource is set again after each change.
        /// </summary>
        public void AddSymbols(string symbol)
        {
            var g = FeedDataMngr.GetUiSecurity(symbol);
            if (g != null)
            {
                _dataSync.AddOrUpdate(g, true);
                dtg.DataSource = _list;
            }

        }

        public void Clear()
        {
            _dataSync.Clear();
            dtg.DataSource = _list;
        }

        public UcSecurityQuotes(IRegistry context)
        {
            InitializeComponent();
            _context = context;

            _formatProv = context.Get<System.IFormatProvider>();

            _dataSync = new ListDataSync<int, IUiSecurity>(UiSecurity.GetKey, _list, this);
            _dataSync.ManualAdd = true;
            // The rows follow the securities' updates while the control lives, as the quotes window's do.
            FeedDataMngr.UiSecurities.AddSync(_dataSync);
            // Unregistering on Dispose stops the feed from pushing updates into this control's
            // list.
            Disposed += (s, e) => FeedDataMngr.UiSecurities.RemoveSync(_dataSync);

            dtg.AutoGenerateColumns = false; // In order to use DisplayedIndex property.

            dtg.DataSource = _list;

            _columnManager = new DtgColumnManager(ParentForm, dtg);
        }

        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            IUiSecurity uiSec = (IUiSecurity)dtg.Rows[e.RowIndex].DataBoundItem;
            DataGridViewColumn col = dtg.Columns[e.ColumnIndex];
            string prop = col.DataPropertyName;

            switch (prop)
            {
                case "AskPrice":
                case "BidPrice":
                case "LastPrice":
                case "YesterdayClosePrice":
                    {
                        // A value that is not a double falls through to break and keeps the grid's
                        // default formatting. double.MinValue and double.MaxValue are shown as the
                        // OpenPx4 resource instead of a price.
                        if (e.Value != null && e.Value is double)
                        {
                            double val = (double)e.Value;
                            if (val == double.MinValue || val == double.MaxValue)
                                e.Value = LorraLin.Interface.Core.Properties.Resources.OpenPx4;
                            else
                                e.Value = Utils.PrintPrice(uiSec.Security, (double)e.Value);
                            e.FormattingApplied = true;
                            return;
                        }
                    }
                    break;

                case "LastTradeDateTime":
                    {
                        if (e.Value != null)
                        {
                            // The value is converted to local time; whole-second times show as
                            // 14:03:07, others as 14:03:07.250.
                            DateTime dt = ((DateTime?)e.Value).Value.ToLocalTime();
                            if (dt.Millisecond == 0)
                                e.Value = dt.ToString("HH:mm:ss");
                            else
                                e.Value = dt.ToString("HH:mm:ss.fff");
                        }
                        else
                        {
                            e.Value = "";
                        }

                        e.FormattingApplied = true;
                        return;
                    }

                case "SessionLowPx":
                case "SessionHighPx":
                    {
                        // double.MinValue is shown blank; any other value goes through PrintPrice
                        // for the row's security.
                        double val = (double)e.Value;
                        if (val == double.MinValue)
                            e.Value = "";
                        else
                            e.Value = Utils.PrintPrice(uiSec.Security, val);

                        e.FormattingApplied = true;
                        return;
                    }
                case "AuctionBandLow":
                case "AuctionBandHigh":
                    {
                        // A MinValue band is blanked first. The value is then left as it stands
                        // unless the security is a UiSecurity whose lifetime price band is a
                        // percentage from the last price.
                        if (e.Value is double val && val == double.MinValue)
                            e.Value = "";
                        var uiSecWithPriceBands = uiSec as UiSecurity;
                        if (uiSecWithPriceBands == null)
                            break;

                        var band = uiSecWithPriceBands.GetPriceBand(PriceBandType.LifetimePxBand);
                        if (band == null || band.PxLimType != PriceLimitType.PercFromLastPx)
                            break;
                        if (e.Value is double && (double)e.Value != double.MinValue)
                        {
                            if (uiSec.LastPrice.HasValue)
                            {
                                // The percentage becomes a price relative to LastPrice: 5 with
                                // LastPrice 100 gives (1 + 5 × 0.01) × 100 = 105. This is printed
                                // through PrintPrice and followed by " (5%)".
                                e.Value = Utils.PrintPrice(uiSec.Security, (1.0 + ((double)e.Value) * 0.01) * uiSec.LastPrice.Value) + " (" + e.Value?.ToString() + "%)";
                                return;
                            }
                        }
                        // Without a LastPrice the percentage is shown as it stands, e.g. "5 %".
                        e.Value = e.Value.ToString() + " %";

                        return;
                    }
                default:
                    {
                        // Every other column is formatted by UiSecurity.CellFormatting, given the
                        // column's property name and the format provider taken from the context.
                        UiSecurity.CellFormatting(uiSec, e, col.DataPropertyName, _formatProv);
                    }
                    break;
            }
        }
    }
}
