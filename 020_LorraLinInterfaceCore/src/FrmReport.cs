/*
 * Holds the state, the combo-box-backed properties, the constructor wiring and the XML persistence
 * of a report form. Group-by and subtotal choices are semicolon-joined strings stored as values of
 * DataItem entries in combo boxes, and the *Parts properties split them into column names. The
 * constructor builds a local DictionaryRegistry chained to the caller's registry, initializes svr
 * against it, and connects a UiSignal to UpdateReport_UI. It then fills the combo boxes while
 * _selfUpdate is true, and registers four filter classes with ucFilter. LoadState and SaveState
 * persist group-by, subtotal, the two checkboxes, client, columns and filters before handing off
 * to the base form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.IO;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Logging;
using LorraLin.Common;
using LorraLin.App.Fix;

namespace LorraLin.Interface.Core
{
    public partial class FrmReport : FrmBase, IForm
    {
        HashSet<long> _filteredVoIds = new HashSet<long>();
        Dictionary<string, int> _maxDecimalPlaces = new Dictionary<string, int>();
        CancellationTokenSource _cts = new CancellationTokenSource();

        const double LARGE_NEGATIVE_PX = -1E-20;

        DtgColumnManager _dtgColumnManager;
        DictionaryRegistry _context;
        DataTable _dataTable;
        DataRow _totalRow;
        bool _selfUpdate;
        /// <summary>
        /// Declared volatile, so a read on any thread sees the latest written value rather than a
        /// cached one.
        /// </summary>
        volatile bool _stopProcessing;
        string _defaultSort;

        /// <summary>
        /// These are static, so each group-by option is a single DataItem shared by every report
        /// form.
        /// </summary>
        public static DataItem<string> GROUPBY_NONE;
        public static DataItem<string> GROUPBY_SYMBOL;
        public static DataItem<string> GROUPBY_SYMBOL_BS;
        public static DataItem<string> GROUPBY_SYMBOL_USERTEXT;
        public static DataItem<string> GROUPBY_SYMBOL_ORDERREASON;
        public static DataItem<string> GROUPBY_SYMBOL_VirtOrdID;
        public static DataItem<string> GROUPBY_SIDE_SYMBOL;
        public static DataItem<string> GROUPBY_SIDE_SYMBOL_USERTEXT;
        public static DataItem<string> GROUPBY_PRICE;
        public static DataItem<string> GROUPBY_PRICE_ORDERREASON;
        public static DataItem<string> GROUPBY_PRICE_USERTEXT;
        public static DataItem<string> GROUPBY_ORDER;
        public static DataItem<string> GROUPBY_VirtOrdID;
        public static DataItem<string> GROUPBY_PRICE_ORDER;
        public static DataItem<string> GROUPBY_PRICE_ORDER_USERTEXT;
        public static DataItem<string> GROUPBY_TRADERID;
        public static DataItem<string> GROUPBY_TRADERID_CLIENT;
        public static DataItem<string> GROUPBY_CLIENT;
        public static DataItem<string> GROUPBY_CLIENT_SYMBOL;
        public static DataItem<string> GROUPBY_CLIENT_SYMBOL_BS;
        public static DataItem<string> GROUPBY_DATE;
        public static DataItem<string> GROUPBY_DATE_STRATEGY;
        public static DataItem<string> GROUPBY_DATE_TRADERID;
        public static DataItem<string> GROUPBY_DATE_EXCHANGE;
        public static DataItem<string> GROUPBY_DATEWEEK_STRATEGY;
        public static DataItem<string> GROUPBY_DATEWEEK_TRADERID;
        public static DataItem<string> GROUPBY_DATEWEEK_EXCHANGE;
        public static DataItem<string> GROUPBY_DATEWEEK_TRADERID_EXCHANGE;
        public static DataItem<string> GROUPBY_DATEWEEK_STRATEGY_TRADERID;
        public static DataItem<string> GROUPBY_DATEWEEK_STRATEGY_TRADERID_EXCHANGE;
        public static DataItem<string> GROUPBY_STRATEGY;
        public static DataItem<string> GROUPBY_STRATEGY_SYMBOL;
        public static DataItem<string> GROUPBY_STRATEGY_SYMBOL_BS;
        public static DataItem<string> GROUPBY_STRATEGY_CLIENT_SYMBOL;
        public static DataItem<string> GROUPBY_STRATEGY_CLIENT_SYMBOL_BS;
        public static DataItem<string> GROUPBY_STRATEGY_TRADERID;
        public static DataItem<string> GROUPBY_STRATEGY_TRADERID_EXCHANGE;
        public static DataItem<string> GROUPBY_STRATEGY_ROLE;
        public static DataItem<string> GROUPBY_STRATEGY_EXCHANGE;
        public static DataItem<string> GROUPBY_STRATEGY_HANDLINST;
        public static DataItem<string> GROUPBY_EXCHANGE;

        // Working with part-lists to be able to join them easly. Concatenating intern strings means that they still allow ==
        public string GroupBy
        {
            // Returns the Value of the selected DataItem, or null when nothing is selected;
            // GroupByParts turns that null into an empty array.
            get
            {
                var item = cmbGroupBy.SelectedItem;
                if (item != null)
                {
                    var diGroupBy = (DataItem<string>)item;
                    return diGroupBy.Value;
                }
                else
                {
                    return null;
                }
            }
            // Scans the items and selects the first whose Value equals the given string (C# string
            // == compares contents). If none matches, the old selection stays and an error is
            // logged. UpdateDefaultSort runs in both cases.
            set
            {
                bool found = false;
                for (int i = 0; i < cmbGroupBy.Items.Count; i++)
                {
                    DataItem<string> diGroupBy = (DataItem<string>)cmbGroupBy.Items[i];
                    if (diGroupBy.Value == value)
                    {
                        found = true;
                        cmbGroupBy.SelectedIndex = i;
                        break;
                    }
                }
                if (!found)
                {
                    Log.Error("FrmReport.GroupBy = {0} not found", value);
                }
                UpdateDefaultSort();
            }
        }

        /// <summary>
        /// Splits on ';', so a GroupBy of "Symbol;Side" yields { "Symbol", "Side" }; with no
        /// selection it yields an empty array, never null.
        /// </summary>
        public string[] GroupByParts
        {
            get
            {
                string gb = GroupBy;
                if (gb != null)
                {
                    return gb.Split(';');
                }
                else
                {
                    return new string[0];
                }
            }
        }

        /// <summary>
        /// True when GroupByContains reports "ConfAveragePrice" as part of the current group-by.
        /// </summary>
        public bool GroupByHasIntraOrder
        {
            get
            {
                return GroupByContains("ConfAveragePrice");
            }
        }

        /// <summary>
        /// True when GroupByContains reports "OrderId" as part of the current group-by.
        /// </summary>
        public bool GroupByHasSentOrder
        {
            get
            {
                return GroupByContains("OrderId");
            }
        }

        string _totalColumnPropName;

        public string SubTotal
        {
            get
            {
                var item = cmbSubTotal.SelectedItem;
                if (item != null)
                {
                    var diSubTotal = (DataItem<string>)item;
                    return diSubTotal.Value;
                }
                else
                {
                    return null;
                }
            }
            // Same first-match scan as the GroupBy setter, but an unmatched value is silently
            // ignored and the default sort is not touched.
            set
            {
                for (int i = 0; i < cmbSubTotal.Items.Count; i++)
                {
                    DataItem<string> diSubTotal = (DataItem<string>)cmbSubTotal.Items[i];
                    if (diSubTotal.Value == value)
                    {
                        cmbSubTotal.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same splitting as GroupByParts: ';'-separated parts, or an empty array when nothing is
        /// selected.
        /// </summary>
        public string[] SubTotalParts
        {
            get
            {
                string gb = SubTotal;
                if (gb != null)
                {
                    return gb.Split(';');
                }
                else
                {
                    return new string[0];
                }
            }
        }

        /// <summary>
        /// Thin wrapper over chkTotalLine; LoadState and SaveState read and write the checkbox
        /// directly instead of this property.
        /// </summary>
        public bool ShowTotalLine
        {
            get
            {
                return chkTotalLine.Checked;
            }

            set
            {
                chkTotalLine.Checked = value;
            }
        }

        public VirtualOrder VirtualOrder
        {
            get
            {
                // A direct cast of a null SelectedItem yields null, and the "all orders" entry
                // added in the constructor carries a null VirtualOrder, so both cases return null.
                var diVoId = (DataItem<VirtualOrder>)cmbVirtualOrder.SelectedItem;
                if (diVoId != null)
                {
                    return diVoId.Value;
                }
                else
                {
                    return null;
                }

            }
            set
            {
                // Forces the item list to be filled before scanning; otherwise only the "all
                // orders" entry might be present and no match could be found.
                cmbVirtualOrder.ForceFillItems();

                int n = cmbVirtualOrder.Items.Count;
                for (int i = 0; i < n; i++)
                {
                    DataItem<VirtualOrder> diVoId = (DataItem<VirtualOrder>)cmbVirtualOrder.Items[i];
                    // Items with a null Value (the "all orders" entry) are skipped. A null value
                    // would throw here as soon as any item holds a real order.
                    if (diVoId.Value != null && diVoId.Value.VirtualOrderID == value.VirtualOrderID)
                    {
                        cmbVirtualOrder.SelectedIndex = i;
                        return;
                    }
                }
                // When no order matches, this falls back to the "all items" entry if the box has
                // one, otherwise it clears the selection.
                if (cmbVirtualOrder.FirstItemIsAllItems)
                {
                    cmbVirtualOrder.SelectedIndex = 0;
                }
                else
                {
                    cmbVirtualOrder.SelectedIndex = -1;
                }
            }
        }

        public string VirtualOrderIds
        {
            // Clears the selection first so the typed id text stands on its own rather than
            // alongside a selected item.
            set
            {
                cmbVirtualOrder.SelectedIndex = -1;
                cmbVirtualOrder.Text = value;
            }
        }

        public string DefaultSort
        {
            get
            {
                return _defaultSort;
            }

            set
            {
                _defaultSort = value;
            }
        }

        public TradingClient TradingClient
        {
            get
            {
                // Index 0 means "all clients" only when the box treats its first item that way,
                // and then the shared AllClients instance is returned.
                if (cmbClient.SelectedIndex == 0 && cmbClient.FirstItemIsAllItems)
                {
                    return TradingClient.AllClients;
                }
                // The box holds its clients as DataItem<ITradingClient>.
                TradingClient tc = DataItem<ITradingClient>.GetSelectedItemOrDefault(cmbClient, null) as TradingClient;
                if (tc != null)
                {
                    return tc;
                }
                else
                {
                    // No TradingClient is selected, so one is built from the trimmed typed text,
                    // passed as both the second and third constructor arguments.
                    string acc = cmbClient.Text.Trim();
                    tc = new TradingClient(null, acc, acc, false);
                    return tc;
                }
            }
            set
            {
                // When SetSelectedItem returns false, the client's SeparatedAccounts string is
                // written as free text instead.
                bool isInt = DataItem<TradingClient>.SetSelectedItem(cmbClient, value);
                if (!isInt)
                {
                    cmbClient.Text = value.SeparatedAccounts;
                }
            }
        }

        public UiStrategy Strategy
        {
            get
            {
                // Walks the filter's items and returns UiStrategy.None when there are none. The
                // first non-None strategy wins. Example: [None, A, A] returns A; [A, B] logs an
                // error on reaching B and returns A.
                var enumer = _strategyFilter.Items.GetEnumerator();
                if (!enumer.MoveNext())
                {
                    return UiStrategy.None;
                }
                UiStrategy first = enumer.Current.First;
                while (enumer.MoveNext())
                {
                    UiStrategy strat = enumer.Current.First;
                    if (strat != UiStrategy.None)
                    {
                        if (first == UiStrategy.None)
                        {
                            first = strat;
                        }
                        if (first != strat)
                        {
                            Log.Error("Multiple Strategies assigned, FrmReport.Strategy.get will return the first permission: {0}, {1}, ...", first, strat);
                            return first;
                        }
                    }
                }
                return first;
            }
            set
            {
                // Passes the strategy filter a one-element sequence holding value.
                _strategyFilter.SetEnabledItems(SingleEnumerable.Create(value));
            }
        }
        StrategyValueRequest svr;
        int _numRows;
        int _numTotalRows;

        UiSignal _updateReportSignal;
        int _updateCount; // UpdateReport_UI runs; one run within another's message box is the newer

        StringCallbackFilterClass _symbolFilter;
        CallbackFilterClass<Exchange> _exchangeFilter;
        CallbackFilterClass<UiStrategy> _strategyFilter;
        CallbackFilterClass<string> _traderFilter;


        Dictionary<string, LorraLin.Interface.Core.StrategyValueManager.Registration> _registrations = new Dictionary<string, StrategyValueManager.Registration>();

        public FrmReport(IRegistry context)
        {
            InitializeComponent();
            _context = new DictionaryRegistry();
            _context.ChainedRegistry = context;

            // svr is initialized with the local wrapper registry, not with the passed context
            // directly.
            svr.Init(_context);
            svr.AutoUpdate = false;

            // Requests for "updateReport" on this form end up in UpdateReport_UI through the
            // signal's Callback.
            _updateReportSignal = new UiSignal(this, "updateReport");
            _updateReportSignal.Callback += UpdateReport_UI;

            // _selfUpdate stays true from here until the combo boxes and the virtual-order list
            // are set up, and is reset further down.
            _selfUpdate = true;
            _dtgColumnManager = new DtgColumnManager(this, dtg);
            UpdateGroupByComboBox();
            UpdateSubTotalComboBox();

            dtg.AutoGenerateColumns = false;

            cmbClient.FirstItemIsAllItems = true;
            cmbClient.ShowBlankClient = true;
            cmbClient.DefaultSelectedIndex = 0;
            cmbClient.SelectedIndex = 0;
            cmbClient.CreateVirtualClientForTypedAccount = true;

            // The context chain must supply an IServer, whose MessageReceiver svr uses.
            svr.MessageReceiver = _context.Get<IServer>().MessageReceiver;

#region strategy value
            svr.AllStrategyValuesUpdated += OnStrategyValuesUpdated;
            #endregion

            cmbVirtualOrder.AllItemsText = string.Format("<{0}>", Properties.Resources.ComboBoxAllItems_Orders);
            cmbVirtualOrder.FillItemsCallback = OnFillAlgoOrders;
            // This entry has a null VirtualOrder; the VirtualOrder getter and setter rely on that
            // to recognise "all orders".
            cmbVirtualOrder.Items.Add(new DataItem<VirtualOrder>(null, cmbVirtualOrder.AllItemsText));
            cmbVirtualOrder.SelectedIndex = 0;

            _selfUpdate = false;

            _dtgColumnManager.ExtraColumnsContextMenu = ctxColumnsExtra;


            UpdateCmbFormat();

            ucFilter.FillEmptySpaceWithFilters = true;

            // Subscribes first, then calls the handler once so the current history days apply at
            // once. A failure of that first call is logged instead of propagating, so the form is
            // still built.
            HistoryManager.AvailableHistoryDaysUpdated += OnAvailableHistoryDaysUpdated;
            try
            {
                OnAvailableHistoryDaysUpdated();
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Level.Error, "History Update bound failed", ex);
            }

            // Symbol filter shown as a combo box; typed text goes through ParseSymbolOrPart, and
            // choices come from EnumerateSymbols.
            _symbolFilter = new StringCallbackFilterClass("Symbol", Properties.Resources.Symbol, EnumerateSymbols) { CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox, AcceptAllName = Properties.Resources.AllMasculine, StringParseCallback = ParseSymbolOrPart };
            ucFilter.AddFilterClass(_symbolFilter);

            // Each filter class gets an enumerate callback that supplies its choices; they are
            // added to ucFilter in the order symbol, strategy, trader, exchange.
            _strategyFilter = new CallbackFilterClass<UiStrategy>("UiStrategy", Properties.Resources.Strategy, EnumerateStrategies) { AcceptAllName = Properties.Resources.AllFeminine };
            ucFilter.AddFilterClass(_strategyFilter);

            _traderFilter = new CallbackFilterClass<string>("Trader", Properties.Resources.Broker, EnumerateTraders) { AcceptAllName = Properties.Resources.AllMasculine };
            ucFilter.AddFilterClass(_traderFilter);

            _exchangeFilter = new CallbackFilterClass<IxnoZa.Structures.Exchange>("Exchange", Properties.Resources.Exchange, EnumerateExchanges) { AcceptAllName = Properties.Resources.AllFeminine };
            ucFilter.AddFilterClass(_exchangeFilter);
            // Subscribed only after all four filter classes have been added.
            ucFilter.EnabledItemsChanged += OnFilterItemsChanged;
        }

        public override void LoadState(XmlDocument doc, XmlElement elem)
        {
            // Assigning through the GroupBy property means an unknown stored value is logged and
            // the default sort is recomputed.
            this.GroupBy = Xml.GetAttributeText(elem, "GroupBy");
            this.SubTotal = Xml.GetAttributeText(elem, "SubTotal");
            this.chkNetTotal.Checked = Xml.GetElementBool(elem, "NetTotal", false);
            this.chkTotalLine.Checked = Xml.GetElementBool(elem, "TotalLine", false);
            XmlElement element = Xml.GetElement(elem, "Client");
            cmbClient.Load(element);
            _dtgColumnManager.LoadState(Xml.GetElement(elem, "Columns"));
            // Columns and filters are restored after group-by, subtotal, checkboxes and client,
            // and the base state is loaded last.
            ucFilter.LoadState(Xml.GetElement(elem, "Filter"));
            base.LoadState(doc, elem);
        }

        public override void SaveState(XmlDocument doc, XmlElement elem)
        {
            Xml.SetAttributeText(elem, "GroupBy", this.GroupBy);
            Xml.SetAttributeText(elem, "SubTotal", this.SubTotal);
            Xml.SetElementBool(elem, "NetTotal", this.chkNetTotal.Checked);
            Xml.SetElementBool(elem, "TotalLine", this.chkTotalLine.Checked);
            TradingClient tc = cmbClient.SelectedClient;
            // The casts to object force a reference comparison, so only the shared AllClients
            // instance itself counts as "all clients".
            if (tc != null && (object)tc != (object)TradingClient.AllClients)
            {
                cmbClient.SelectedClient.Save(doc, Xml.GetOrCreateElement(elem, "Client"));
            }
            else
            {
                // Removing the element ensures LoadState does not bring back a previously saved
                // client when none or all clients is selected now.
                Xml.RemoveElement(elem, "Client");
            }
            _dtgColumnManager.SaveState(Xml.GetOrCreateElement(elem, "Columns"));
            ucFilter.SaveState(Xml.GetOrCreateElement(elem, "Filter"));
            base.SaveState(doc, elem);
        }
    }
}
