/*
 * A WinForms user control that shows option chains for one selected underlying, with one grid per
 * maturity date stacked in a collapsible panel under a filter bar and above a quotes panel for the
 * underlying. Changes to the underlying, put/call and maturity filters all call UpdateOptionsList.
 * That method rebuilds the grids from FeedDataMngr.AllSecuritiesSorted, pairs calls and puts in
 * side-by-side mode, binds each grid to a sorted list, and asks svr for strategy values. Each
 * incoming strategy value is handled in svr_StartergyValueUpdated under a fixed multi-lock: it
 * updates prices and tick directions in the _options cache and resets the matching row.
 * dtg_CellFormatting then computes volatility and greeks lazily through OptionsCalculator and
 * caches them. Load must run first, because it creates the PerDtgData for dtg0; until then
 * UpdateOptionsList finds _dtgs empty and returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorraLin.Interface.Core.Feeding;
using IxnoZa.Structures;
using LorraLin.Logging;
using LorraLin.ClientServer;
using LorraLin.Common.UI;
using LorraLin.Common;
using welterix.Common.UI.Controls;
using System.Xml;
using System.Xml.Linq;
using LorraLin.Common.Utils;


namespace LorraLin.Interface.Core
{
    public partial class UcOptionMonitor : UserControl
    {
        /// <summary>
        /// Upper bound for the work-day spinners created in AddWorkDaysControl. It matches the
        /// Maximum of 999 that InitializeComponent gives nudWorkDays, so cloned spinners accept the
        /// same range as the first one.
        /// </summary>
        const int NUD_MAXIMUM = 999;

        /// <summary>
        /// XPath of the saved column layout in the user configuration. Every
        /// DtgColumnManagerOptionMonitor is built with this path and LoadColumns reads it, so all
        /// maturity grids share one saved column state.
        /// </summary>
        private const string CONFIGURATION_PATH = "//Configuration/Interface/FrmOptionMonitor/UcOptionMonitor_DefaultColumns";

        /// <summary>
        /// Background of the strike column. dtg_CellFormatting reapplies it for strike cells,
        /// because that handler ends by overwriting every cell background with the value it
        /// computed.
        /// </summary>
        private Color STRIKE_BACK_COLOR = Color.FromArgb(224, 224, 224);
        /// <summary>
        /// Background given to the greek columns of dtg0 in InitControlsStyle.
        /// </summary>
        private Color GREEKS_BACK_COLOR = Color.FromArgb(240, 240, 240);
		
        /// <summary>
        /// Holds everything that belongs to one maturity grid: the grid, its fading highlighter,
        /// its collapse panel item, the bound list, the work-day controls and the column manager.
        /// The grid's Tag and its work-day button's Tag both point back to this object, which is
        /// how the paint, formatting and click handlers find it.
        /// </summary>
        private class PerDtgData
        {
            public DataGridView Dtg;
            public DataGridViewHighlight Highlight;
            public CollapsePanelItem PanelItem;
            public SortableBindingList<OptionLine> List;
            public NumericUpDown NudWorkDays;
            public Button BtnWorkDays;
            public Label LblWorkDays;
            public DtgColumnManagerOptionMonitor ColumnManager;
            /// <summary>
            /// Date used to match options to this grid in GerPerDtgData and to recompute greeks
            /// after a work-day override. DateTime.MinValue marks a grid with no maturity assigned;
            /// only dtg0 is reset to that state.
            /// </summary>
            public DateTime MaturityDate = DateTime.MinValue;
            /// <summary>
            /// The listed maturity. It stays fixed when WorkDays_Click shifts MaturityDate, and it
            /// is used for panel titles and as the reference work-day count.
            /// </summary>
            public DateTime OriginalMaturityDate = DateTime.MinValue;
        }

        /// <summary>
        /// One bound row, or one cached computation entry in _options; the two are separate
        /// instances for the same security. Grid columns bind by property name. In side-by-side
        /// mode a call line carries its put in SisterLine, and the properties ending in 2 read from
        /// that sister so one row shows both sides.
        /// </summary>
        private class OptionLine
        {
            /// <summary>
            /// The security this line represents. Symbol, StrikePrice and the traded-value getters
            /// all read through it, so it must be set before the line is bound.
            /// </summary>
            IUiSecurity _info;

            /// <summary>
            /// Numeric fields start as NaN, which the getters, dtg_CellFormatting and HasChanged
            /// read as no value yet. They are public so GetPerOptionWithGreeks can assign them
            /// directly and ComputeGreeks can receive _vol.
            /// </summary>
            public double _vol = double.NaN;
            public float _delta = float.NaN;
            public float _gamma = float.NaN;
            public float _vega = float.NaN;
            public float _rho = float.NaN;
            public float _theta = float.NaN;
            public float _sigma = float.NaN;
            public double _intrinsecPx = double.NaN;
            public double _extrinsecPx = double.NaN;
            public float _bid = float.NaN;
            public float _ask = float.NaN;
            /// <summary>
            /// Last price taken from the latest strategy value. svr_StartergyValueUpdated compares
            /// it with the new one to skip repeated updates.
            /// </summary>
            public float OptionPx = float.NaN;
            /// <summary>
            /// Grid this cached line was created for in GetPerOptionData. The strategy value
            /// handler ignores lines whose Dtg is null and uses it to find the owning PerDtgData.
            /// </summary>
            public DataGridView Dtg;


            /// <summary>
            /// Caching flags for the volatility and greeks. Reset clears them on each new strategy
            /// value, so the next paint of the row recomputes both.
            /// </summary>
            public bool VolCalculated;
            public bool DeltaCalculated;

            /// <summary>
            /// Most recent strategy value received for this security, stored by the strategy value
            /// handler and copied to the bound line by CopyFrom.
            /// </summary>
            public IxnoZa.Structures.StrategyValue StrategyValue;

            /// <summary>
            /// Direction of the last change of each value. ApplyTickDirectionStyle turns these into
            /// the buy or sell foreground colour.
            /// </summary>
            public TickDirection BidDirection;
            public TickDirection AskDirection;
            public TickDirection VolDirection;
            public TickDirection DeltaDirection;



            /// <summary>
            /// Symbol and StrikePrice read straight from the security. StrikePrice is the secondary
            /// sort key in CreateBindingList, and the strike-line search relies on rows being
            /// ascending by it.
            /// </summary>
            public string Symbol => Security.Symbol;
            public double? StrikePrice => Security.StrikePrice;

            /// <summary>
            /// Thin wrappers that expose the cached fields under the names the columns bind to. The
            /// text actually shown for these columns is produced in dtg_CellFormatting, not by
            /// these getters.
            /// </summary>
            public double Vol
            {
                get => _vol;
                set => _vol = value;
            }
            public float Delta
            {
                get => _delta;
                set => _delta = value;
            }
            public float Gamma
            {
                get => _gamma;
                set => _gamma = value;
            }
            public float Vega
            {
                get => _vega;
                set => _vega = value;
            }
            public float Rho
            {
                get => _rho;
                set => _rho = value;
            }
            public float Theta
            {
                get => _theta;
                set => _theta = value;
            }
            public float Sigma
            {
                get => _sigma;
                set => _sigma = value;
            }
            public double IntrinsecPx
            {
                get => _intrinsecPx;
                set => _intrinsecPx = value;
            }
            public double ExtrinsecPx
            {
                get => _extrinsecPx;
                set => _extrinsecPx = value;
            }

            /// <summary>
            /// These return empty strings only so that the sister columns have a bindable property.
            /// dtg_CellFormatting redirects these columns to SisterLine, strips the trailing 2 and
            /// formats the sister's own value.
            /// </summary>
            public string Vol2 => "";
            public string Delta2 => "";
            public string Gamma2 => "";
            public string Vega2 => "";
            public string Rho2 => "";
            public string Theta2 => "";
            public string Sigma2 => "";
            public string IntrinsecPx2 => "";
            public string ExtrinsecPx2 => "";

            /// <summary>
            /// Traded quantity in full precision, or empty when the security reports NaN.
            /// </summary>
            public string TradedQty
            {
                get
                {
                    double val = _info.TradedQty;
                    if (!double.IsNaN(val))
                    {
                        return Utils.PrintFullPrecision(val);
                    }
                    else
                    {
                        return "";
                    }
                }
            }

            /// <summary>
            /// Traded quantity of the paired put, or empty when this row has no sister.
            /// </summary>
            public string TradedQty2
            {
                get
                {
                    if (_sisterLine == null)
                    {
                        return "";
                    }

                    return _sisterLine.TradedQty;
                }
            }

            /// <summary>
            /// Cash volume, available only when the security is a concrete UiSecurity. Any other
            /// IUiSecurity implementation, or a NaN volume, yields an empty cell.
            /// </summary>
            public string TradedVolume
            {
                get
                {
                    UiSecurity sec = _info as UiSecurity;
                    if (sec == null)
                    {
                        return "";
                    }
                    double val = sec.VolumeCashQty;
                    if (!double.IsNaN(val))
                    {
                        return Utils.PrintFullPrecision(val);
                    }
                    else
                    {
                        return "";
                    }
                }
            }

            /// <summary>
            /// Cash volume of the paired put, or empty without a sister.
            /// </summary>
            public string TradedVolume2
            {
                get
                {
                    if (_sisterLine == null)
                    {
                        return "";
                    }

                    return _sisterLine.TradedVolume;
                }
            }

            /// <summary>
            /// Number of trades, again only for a UiSecurity, converted from its double value and
            /// printed in full precision.
            /// </summary>
            public string NumTrades
            {
                get
                {
                    UiSecurity sec = _info as UiSecurity;
                    if (sec == null)
                    {
                        return "";
                    }
                    double val = sec.NumTrades;
                    if (!double.IsNaN(val))
                    {
                        return Utils.PrintFullPrecision(val);
                    }
                    else
                    {
                        return "";
                    }
                }
            }

            /// <summary>
            /// Number of trades of the paired put, empty when unpaired.
            /// </summary>
            public string NumTrades2
            {
                get
                {
                    if (_sisterLine != null)
                    {
                        return _sisterLine.NumTrades;
                    }
                    return "";
                }
            }

            /// <summary>
            /// Bid printed through Utils.PrintPrice with the row's security. It is NaN both before
            /// the first quote and after a zero bid, because the strategy value handler stores zero
            /// as NaN; dtg_CellFormatting may then replace the empty text with an ellipsis.
            /// </summary>
            public string Bid
            {
                get
                {
                    if (!float.IsNaN(_bid))
                        return Utils.PrintPrice(_info, _bid);
                    return "";
                }
            }
            /// <summary>
            /// Ask, formatted the same way as Bid.
            /// </summary>
            public string Ask
            {
                get
                {
                    if (!float.IsNaN(_ask))
                        return Utils.PrintPrice(_info, _ask);
                    return "";
                }
            }

            /// <summary>
            /// Bid of the paired put, taken from the sister's formatted Bid.
            /// </summary>
            public string Bid2
            {
                get
                {
                    if (_sisterLine == null)
                    {
                        return "";
                    }
                    return _sisterLine.Bid;
                }
            }

            /// <summary>
            /// Ask of the paired put, taken from the sister's formatted Ask.
            /// </summary>
            public string Ask2
            {
                get
                {
                    if (_sisterLine == null)
                    {
                        return "";
                    }
                    return _sisterLine.Ask;
                }
            }

            /// <summary>
            /// Raw bid as a float, used for change detection and by CopyFrom; Bid is its formatted
            /// view.
            /// </summary>
            public float BidValue
            {
                get => _bid;
                set => _bid = value;
            }

            /// <summary>
            /// Raw ask as a float, the counterpart of BidValue.
            /// </summary>
            public float AskValue
            {
                get => _ask;
                set => _ask = value;
            }

            public IUiSecurity Security
            {
                get => _info;
                set => _info = value;
            }

            /// <summary>
            /// Pairing is kept symmetric: UpdateOptionsList always sets both lines' SisterLine to
            /// each other.
            /// </summary>
            private OptionLine _sisterLine;
            public OptionLine SisterLine
            {
                get => _sisterLine;
                set => _sisterLine = value;
            }

            /// <summary>
            /// Clears only the flags and keeps the old Vol and Delta values. The next computation
            /// can then compare old with new and set VolDirection and DeltaDirection.
            /// </summary>
            internal void Reset()
            {
                VolCalculated = false;
                DeltaCalculated = false;
            }

            /// <summary>
            /// Uses the security symbol, so a line reads as its symbol in logs and debug views.
            /// </summary>
            public override string ToString()
            {
                return _info.Symbol;
            }

            /// <summary>
            /// Moves market-data fields from the cached _options line to the bound row line after a
            /// strategy value arrives. The computed greeks and flags are not copied, because cell
            /// formatting reads those from the _options entry.
            /// </summary>
            internal void CopyFrom(OptionLine line)
            {
                StrategyValue = line.StrategyValue;
                OptionPx = line.OptionPx;

                BidValue = line.BidValue;
                AskValue = line.AskValue;
                BidDirection = line.BidDirection;
                AskDirection = line.AskDirection;
                VolDirection = line.VolDirection;
                DeltaDirection = line.DeltaDirection;
            }
        }

        /// <summary>
        /// Put and Call list a single side. PutCallMixed lists both sides as separate rows.
        /// PutCallSideBySide pairs a call and a put with the same maturity and scaled strike in one
        /// row, using the sister columns.
        /// </summary>
        enum PutCallMode
        {
            Put,
            Call,
            PutCallMixed,
            PutCallSideBySide
        }

        /// <summary>
        /// Format provider from the registry, passed to UiSecurity.CellFormatting for the Variation
        /// column.
        /// </summary>
        private IFormatProvider _formatProv;
        /// <summary>
        /// One entry per displayed maturity. Index 0 is always the PerDtgData of dtg0, which
        /// RemoveDtg refuses to remove, and UpdateOptionsList keeps the entries in ascending
        /// MaturityDate order by swapping their data.
        /// </summary>
        List<PerDtgData> _dtgs = new List<PerDtgData>();
        /// <summary>
        /// Every underlying symbol seen on option securities, built lazily by EnumerateUnderlyings.
        /// OnSecurityAdded adds new symbols to it.
        /// </summary>
        private HashSet<string> _allUnderlyingSymbolsSet;
        /// <summary>
        /// Cached filter items built from the set. OnSecurityAdded sets it to null when a new
        /// underlying appears, so EnumerateUnderlyings rebuilds it.
        /// </summary>
        private List<tuple<string, string>> _allUnderlyingSymbolsList;
        /// <summary>
        /// Current underlying selection. OnUnderlyingChanged replaces it as a whole under the
        /// _options lock; ValidOption and the strike-line code read it.
        /// </summary>
        private HashSet<string> _selectedUnderlyingSymbols = new HashSet<string>();
        /// <summary>
        /// Dates from the last maturity filter change, or null when there are none.
        /// UpdateOptionsList reads SelectedMaturityDates instead.
        /// </summary>
        private HashSet<DateTime> _selectedMaturityDates;
        /// <summary>
        /// Registry supplied to the constructor, used for the format provider, the time source and
        /// the quotes control.
        /// </summary>
        private IRegistry _context;
        /// <summary>
        /// Cache of OptionLine per security Id, holding the latest prices, volatility and greeks.
        /// It doubles as a lock object, ordered after svr.SyncRoot by the constructor.
        /// </summary>
        Dictionary<int, OptionLine> _options = new Dictionary<int, OptionLine>();
        /// <summary>
        /// False while UpdateOptionsList rebuilds, so CreatePerDtgData leaves new grids unbound
        /// until the ordering loop binds them.
        /// </summary>
        bool _dtgsBound;
        PutCallMode _putCallMode = PutCallMode.PutCallSideBySide;
        /// <summary>
        /// Row index, per grid, of the first strike above the underlying's last price;
        /// DrawStrikeLine draws in that row.
        /// </summary>
        Dictionary<PerDtgData, int> _strikeIndexDic = new Dictionary<PerDtgData, int>();
        /// <summary>
        /// Per grid, the strike of that row and the strike of the row before it (0 for the first
        /// row); DrawStrikeLine interpolates between them.
        /// </summary>
        Dictionary<PerDtgData, tuple<double, double>> _strikePositionLineDic = new Dictionary<PerDtgData, tuple<double, double>>();
        /// <summary>
        /// Underlying price the strike line was last placed for. Zero means unknown;
        /// OnUnderlyingChanged resets it and GetStrikeLineIndexByData then reads it from the feed.
        /// </summary>
        double _lastPxSymbol;
        /// <summary>
        /// Single cell template shared by all columns created in code by CreateAndAddColumn.
        /// </summary>
        private DataGridViewTextBoxCell _textCellTemplate = new DataGridViewTextBoxCell();
        /// <summary>
        /// -1 until UniqueId allocates an id, after which SaveState writes it.
        /// </summary>
        private int _uniqueId = -1;
        protected bool _topMostDefault;
        protected bool _showTopMostMenuItem = true;
        private Form _parentForm;

        /// <summary>
        /// Raised with the text for the hosting tab: the selected underlyings, a prompt, or the
        /// underlying symbol with its last price.
        /// </summary>
        public event Action<string> UpdateTabTitle;

        /// <summary>
        /// The three filter classes, built in the IRegistry constructor, whose EnabledItemsChanged
        /// events drive every rebuild.
        /// </summary>
        CallbackFilterClass<string> _underlyingFc;
        CallbackFilterClass<DateTime> _maturityDateFc;
        StaticFilterClass<PutCallMode> _putCallFc;
        /// <summary>
        /// Set up in the constructor with a 500 interval and timer reset on signal. It calls
        /// OnSecurityAddedSignal, which rebuilds the lists, instead of rebuilding on every feed
        /// notification.
        /// </summary>
        TimerUiSignal _securityUpdatedSignal;
        OrderFormUtils _utils;
        /// <summary>
        /// Last bid or ask cell the mouse entered, set by dtg_CellMouseEnter.
        /// </summary>
        DataGridViewCell _lastCell;
        /// <summary>
        /// Market data subscriptions for the displayed symbols, created in Load and updated by
        /// CheckStrategyValueRequest.
        /// </summary>
        SubscriptionSet _subscriptionSet;
        /// <summary>
        /// Quotes control for the underlying, created in Load and placed in pnlUnderlyingQuotes.
        /// </summary>
        UiControls.UcSecurityQuotes _secQuotes;

        private string _titleOverride;

        /// <summary>
        /// Runs only InitializeComponent, so _context, the filter classes and the update signal
        /// stay null. Load and the filter handlers use these fields.
        /// </summary>
        public UcOptionMonitor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Full setup. It reads the format provider, configures the rebuild signal and creates the
        /// three filters: a single-select put/call mode, a single-select underlying combo that
        /// accepts no selection, and a multi-select maturity filter. Each filter's change event
        /// leads to UpdateOptionsList.
        /// </summary>
        public UcOptionMonitor(IRegistry context)
        {
            InitializeComponent();

            _context = context;

            _formatProv = context.Get<IFormatProvider>();

            _securityUpdatedSignal = new TimerUiSignal(this, "SecurityUpdatedSignal");
            _securityUpdatedSignal.ResetTimerOnSignal = true;
            _securityUpdatedSignal.MinSignalInterval = 500;
            _securityUpdatedSignal.Callback += OnSecurityAddedSignal;

            // Overrides the value of 30 set by InitializeComponent.
            this.ucFilter.MaxItemsOnDropDown = 15;
            this._underlyingFc =
                new CallbackFilterClass<string>("UnderlingSymbol", Properties.Resources.UnderlyingSecurityAbrev4, EnumerateUnderlyings);
            this._putCallFc = new StaticFilterClass<PutCallMode>("PutCallMode", Properties.Resources.ViewMode12);
            // Label shared by the two modes that show both calls and puts; each mode then appends
            // its own suffix.
            var tmp = string.Format(Properties.Resources.X0AndX1, Properties.Resources.CallsRefOptions, Properties.Resources.PutsRefOptions);
            this._putCallFc.AddItem(PutCallMode.Call, Properties.Resources.CallsRefOptions);
            this._putCallFc.AddItem(PutCallMode.Put, Properties.Resources.PutsRefOptions);
            this._putCallFc.AddItem(PutCallMode.PutCallSideBySide, tmp+ " ("+ Properties.Resources.SideBySide + ")");
            this._putCallFc.AddItem(PutCallMode.PutCallMixed, tmp + " ("+ Properties.Resources.Mixed + ")");
            // OnPutCallChanged expects exactly one mode and logs an error otherwise, so this
            // filter is single-select.
            this._putCallFc.MultiSelect = false;
            this._putCallFc.EnabledItemsChanged += OnPutCallChanged;
            this.ucFilter.AddFilterClass(_putCallFc);

            this._underlyingFc.MultiSelect = false;
            this._underlyingFc.ShowWhenAllItemsEnabled = true;
            this._underlyingFc.EnabledItemsChanged += OnUnderlyingChanged;
            // Allows an empty underlying selection, which UpdateOptionsList answers by showing the
            // symbol input again.
            this._underlyingFc.SetAcceptNone();
            this._underlyingFc.CustomToolstripItemType = BaseFilterClass.CustomToolstripItemTypes.ComboBox;
            this._underlyingFc.BuildCustomToolStripItem();
            this._underlyingFc.StringParseCallback = BaseFilterClass.SingleStringParse;
            this.ucFilter.AddFilterClass(_underlyingFc);
            
            this._maturityDateFc = new CallbackFilterClass<DateTime>("ExpireDate", Properties.Resources.Date, EnumerateExpireDates);
            this._maturityDateFc.MultiSelect = true;
            this._maturityDateFc.ShowWhenAllItemsEnabled = true;
            this._maturityDateFc.EnabledItemsChanged += OnMaturityDateChanged;
            this._maturityDateFc.SetAcceptNone();

            // Lays out the filter bar, svr and collapse panel once before Load;
            // CheckStrategyValueRequest and svr_VisibleChanged repeat this later.
            UpdateControlsSize(dtg0);
            UpdateControlPositions();

            this._utils = new OrderFormUtils();

            this.ucFilter.AddFilterClass(_maturityDateFc);

            // Declares svr.SyncRoot to be taken before _options. Every LockMulti in this control
            // lists them in that order.
            LorraLin.Common.Utils.DebugLock.SetLockOrder(svr.SyncRoot, _options);
            DebugLock.SetLockName(_options, "FrmOptionMonitor._options");
        }

        /// <summary>
        /// Centres headers and cells in dtg0 and in the underlying quotes grid, and sets their
        /// header height to 36. It must run after Load creates _secQuotes; grids created later copy
        /// alignment from dtg0's columns.
        /// </summary>
        void SetColumnsAligment()
        {
            this.dtg0.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dtg0.ColumnHeadersHeight = 36;
            foreach (DataGridViewColumn dtgCol in this.dtg0.Columns)
            {
                dtgCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            this._secQuotes.Dtg.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this._secQuotes.Dtg.ColumnHeadersHeight = 36;
            foreach (DataGridViewColumn dtgCol in this._secQuotes.Dtg.Columns)
            {
                dtgCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
        }

        /// <summary>
        /// Detaches the feed handler added in Load once the control is hidden, so a hidden monitor
        /// stops signalling list rebuilds.
        /// </summary>
        private void UcOptionMonitor_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                FeedDataMngr.SecurityAddedOrUpdated -= OnSecurityAdded;
            }
        }

        /// <summary>
        /// The control itself serves as its lock object.
        /// </summary>
        public object SyncRoot
        {
            get { return this; }
        }

        /// <summary>
        /// Fading duration passed to DataGridViewHighlight.AddFading for bid and ask changes.
        /// </summary>
        public double HighlightTimeout
        {
            get { return 20; }
        }

        /// <summary>
        /// True when the parent is not a Form, or is a Form that is not top-level. SaveState
        /// additionally treats a FrmDetached top-level form as detached.
        /// </summary>
        public bool Attached
        {
            get
            {
                Form parentForm = this.Parent as Form;
                return parentForm == null || !parentForm.TopLevel;
            }
        }

        /// <summary>
        /// Allocated once through WindowManager on first read. Values of 0 or below count as
        /// unallocated, so the initial -1 triggers allocation.
        /// </summary>
        public int UniqueId
        {
            get
            {
                int id = _uniqueId;
                if (id > 0)
                {
                    return id;
                }
                id = WindowManager.AllocateUniqueId();
                _uniqueId = id;
                return id;
            }
        }

        /// <summary>
        /// Override text when one is set, otherwise the control's Text.
        /// </summary>
        public string Title
        {
            get
            {
                if (_titleOverride != null)
                {
                    return _titleOverride;
                }
                return this.Text;
            }
        }

        /// <summary>
        /// Three cases. When the filter accepts all and an underlying is selected, every filter
        /// date not in the past is returned. When the enabled list exists but is empty and an
        /// underlying is selected, only the first two non-past dates in item order are returned;
        /// with items for the 10th, 20th, 30th and 40th and today the 15th, that gives the 20th and
        /// 30th. Otherwise the enabled items are returned as they are, and null yields an empty
        /// set.
        /// </summary>
        public HashSet<DateTime> SelectedMaturityDates
        {
            get
            {
                HashSet<DateTime> result = new HashSet<DateTime>();
                if (_maturityDateFc == null)
                {
                    return result;
                }

                IEnumerable<DateTime> selected;
                if (_maturityDateFc.IsAcceptAll && _selectedUnderlyingSymbols.Count != 0)
                {
                    List<DateTime> allDates = new List<DateTime>();
                    foreach (tuple<DateTime, string> item in _maturityDateFc.Items)
                    {
                        if (!(item.First.Date < DateTime.Now.Date))
                        {
                            allDates.Add(item.First);
                        }
                    }
                    selected = allDates;
                }
                else if (_maturityDateFc.EnabledItems != null && _maturityDateFc.EnabledItems.Count() == 0 && _selectedUnderlyingSymbols.Count != 0)
                {
                    List<DateTime> nearestDates = new List<DateTime>();
                    foreach (tuple<DateTime, string> item in _maturityDateFc.Items)
                    {
                        if (!(item.First.Date < DateTime.Now.Date))
                        {
                            // Checked before adding, so no more than two dates are collected.
                            if (nearestDates.Count >= 2)
                            {
                                break;
                            }
                            nearestDates.Add(item.First);
                        }
                    }
                    selected = nearestDates;
                }
                else
                {
                    // The else case. A null EnabledItems also ends here, and the null check below
                    // then leaves the result empty.
                    selected = _maturityDateFc.EnabledItems;
                }

                if (selected != null)
                {
                    foreach (DateTime date in selected)
                    {
                        result.Add(date);
                    }
                }
                return result;
            }
        }

        #region ISerailizable Members
        /// <summary>
        /// Returns without writing anything unless the direct parent is a Form. Size and position
        /// are written only for a floating window in normal state, the id only once allocated. The
        /// enabled underlyings go into the Symbol attribute joined with ';', which LoadState
        /// splits.
        /// </summary>
        public virtual void SaveState(XmlDocument doc, XmlElement elem)
        {
            Form topForm = this.Parent as Form;
            if (topForm == null)
            { return; }

            if (!this.Attached && topForm.WindowState == FormWindowState.Normal)
            {
                XmlElement width = doc.CreateElement("Width");
                width.InnerText = this.Width.ToString();
                elem.AppendChild(width);

                XmlElement height = doc.CreateElement("Height");
                height.InnerText = this.Height.ToString();
                elem.AppendChild(height);

                XmlElement left = doc.CreateElement("Left");
                left.InnerText = this.Left.ToString();
                elem.AppendChild(left);

                XmlElement top = doc.CreateElement("Top");
                top.InnerText = this.Top.ToString();
                elem.AppendChild(top);
            }
            if (_uniqueId != -1)
            {
                LorraLin.Common.Utils.Xml.SetElementText(elem, "UniqueId", _uniqueId.ToString());
            }

            if (!string.IsNullOrEmpty(_titleOverride))
            {
                var xel = LorraLin.Common.Utils.Xml.GetOrCreateElement(elem, "TitleOverride");
                xel.InnerText = _titleOverride;
            }

            if (topForm != null)
            {
                LorraLin.Common.Utils.Xml.SetAttributeBool(elem, "TopMost", topForm.TopMost);
            }

            // Attached alone reports true inside a FrmDetached window, so the top-level form is
            // checked as well.
            bool attached = Attached;
            if(attached)
            {
                Form myForm = LorraLin.Common.Utils.ControlUtils.GetTopLevelForm(this);
                if (myForm != null && myForm is FrmDetached)
                    attached = false;
            }

            {
	            XmlElement xel = doc.CreateElement("Attached");
	            xel.InnerText = attached.ToString();
	            elem.AppendChild(xel);
            }

            // Joined with ';' so LoadState can restore several underlyings.
            LorraLin.Common.Utils.Xml.SetAttributeText(elem, "Symbol", LorraLin.Common.Print.PrintEnumerable(_underlyingFc.EnabledItems, ";"));
        }

        /// <summary>
        /// Restores the underlying selection, then rebuilds the lists and title and hides the
        /// symbol input. It then applies the ViewMode attribute, defaulting to side-by-side, and
        /// shows dtg0's mirrored columns for that mode. If this runs before Load, UpdateOptionsList
        /// returns early and Load rebuilds instead.
        /// </summary>
        public virtual void LoadState(XmlDocument doc, XmlElement elem)
        {
            string value = LorraLin.Common.Utils.Xml.GetAttributeText(elem, "Symbol");
            if (!string.IsNullOrEmpty(value))
            {
                this._underlyingFc.SetEnabledItems(value.Split(';'));
                UpdateOptionsList();
                UpdateTitle();
                ucSymbolInput.Visible = false;
            }
            PutCallMode pcm = LorraLin.Common.Utils.Xml.GetAttributeEnum<PutCallMode>(elem, "ViewMode", PutCallMode.PutCallSideBySide);
            this._putCallFc.SetItemEnabled(pcm, true, true);
            if (pcm == PutCallMode.PutCallSideBySide)
                ShowMirroredColumns(dtg0);
        }

        /// <summary>
        /// Raises UpdateTabTitle with the selected underlyings joined by ", ", or a prompt when
        /// none is selected.
        /// </summary>
        private void UpdateTitle()
        {
            var items = _underlyingFc.EnabledItems;
            string text;
            if (items == null || LorraLin.Common.Utils.Collections.IsEmpty(items))
            {
                text = Properties.Resources.TypeASymbol + "...";
            }
            else
            {
                text = LorraLin.Common.Print.PrintEnumerable(items, ", ");
            }
            UpdateTabTitle?.Invoke(text);
        }

        /// <summary>
        /// Re-reads the last price under the feed, subscription, strategy and svr locks, and skips
        /// the update when it is within 0.00001 of _lastPxSymbol. The strategy value handler calls
        /// this before GetStrikeLineIndex, so the comparison is still against the previous price.
        /// BeginInvoke runs the title handler on the control's UI thread.
        /// </summary>
        private void UpdateTitleWithLastPrice(UiSecurity sec)
        {
            if (sec == null || string.IsNullOrEmpty(sec.Symbol))
                return;

            double? lastPx = sec.LastPrice;
            if (!lastPx.HasValue)
                return;

            double val;
            using (Safe.LockMulti(FeedDataMngr.SecuritiesSyncRoot, FeedDataMngr.SubscriptionManager.SyncRoot, StrategyValueManager.Instance.SyncRoot, svr.SyncRoot))
            {
                lastPx = sec.LastPrice;
                val = lastPx.Value;
            }

            if (Math.Abs(_lastPxSymbol - val) < 0.00001)
                return;

            var updateTabTitle = UpdateTabTitle;
            if (updateTabTitle != null)
                BeginInvoke(updateTabTitle, $"{sec.Symbol} - { Utils.PrintPrice(sec, val) }");
        }


        #endregion


        #region Event Handlers
        /// <summary>
        /// Order matters here. It subscribes to the feed, wires svr and hides it except on errors,
        /// and hides bid and ask when the feed is down. It then builds the column manager, adds the
        /// quotes item and dtg0's panel item, and registers dtg0's PerDtgData with its Tags.
        /// Alignment must come after _secQuotes exists. The lists are rebuilt only if an underlying
        /// was already set, for example by LoadState, and the method ensures one put/call mode is
        /// enabled before loading saved columns.
        /// </summary>
        private void UcOptionMonitor_Load(object sender, EventArgs e)
        {
            FeedDataMngr.SecurityAddedOrUpdated += OnSecurityAdded;

            svr.StrategyValueUpdated += svr_StartergyValueUpdated;
            svr.MessageReceiver = ClientManager.RobotClient.EfFixClient.Receiver;
            svr.Visible = false;
            svr.ShowOnlyOnError = true;
            if (!ClientManager.RobotClient.FeedActive)
            {
                colBid.Visible = false;
                colAsk.Visible = false;
                string toolTip = Properties.Resources.NotConnectedToMd + " " + Properties.Resources.MostValuesWillBeBlank;
                colBid.CellTemplate.ToolTipText = toolTip;
                colAsk.CellTemplate.ToolTipText = toolTip;
            }
            _subscriptionSet = new SubscriptionSet();

            dtg0.AutoGenerateColumns = false;

            // Looks for the hosting form three levels up; when there is none, the column manager
            // is built without a form.
            _parentForm = this.Parent?.Parent?.Parent as Form;
            DtgColumnManagerOptionMonitor columnManager;
            if (_parentForm != null)
            {
                columnManager = new DtgColumnManagerOptionMonitor(_parentForm, dtg0, CONFIGURATION_PATH);
            }
            else
            {
                columnManager = new DtgColumnManagerOptionMonitor(dtg0, CONFIGURATION_PATH);
            }

            _secQuotes = new UiControls.UcSecurityQuotes(_context);

            pnlUnderlyingQuotes.Controls.Add(_secQuotes);
            _secQuotes.Dock = DockStyle.Fill;

            // Quotes panel first, so it sits above the option grids, with a small height weight
            // and a 50 pixel minimum.
            CollapsePanelItem quotesItem = new CollapsePanelItem(pnlUnderlyingQuotes, "Cotação do ativo objeto:", false);
            quotesItem.HeightWeight = 0.1;
            quotesItem.MinhHeight = 50;
            collapsePanelOptionMonitor.AddItem(quotesItem);

            CollapsePanelItem item = new CollapsePanelItem(pnlDtgParent, "", false);
            collapsePanelOptionMonitor.AddItem(item);

            SortableBindingList<OptionLine> list = CreateBindingList();

            dtg0.RowsDefaultCellStyle.BackColor = Config.User.DtgRowBackColor;
            dtg0.AlternatingRowsDefaultCellStyle.BackColor = Config.User.DtgAltRowBackColor;

            dtg0.ColumnStateChanged += dtg_ColumnStateChanged;

            dtg0.Paint += DrawStrikeLine;

            btnWorkDays.Click += WorkDays_Click;

            PerDtgData firstDtgData = new PerDtgData();
            firstDtgData.Dtg = dtg0;
            firstDtgData.List = list;
            firstDtgData.PanelItem = item;
            firstDtgData.NudWorkDays = nudWorkDays;
            firstDtgData.BtnWorkDays = btnWorkDays;
            firstDtgData.LblWorkDays = lblWorkDays;
            firstDtgData.ColumnManager = columnManager;
            // GetPerOptionWithGreeks casts this Tag to bool, so it must be set before any greek
            // cell is formatted. WorkDays_Click sets it to true.
            nudWorkDays.Tag = false;
            dtg0.Tag = firstDtgData;
            btnWorkDays.Tag = firstDtgData;
            firstDtgData.Highlight = new DataGridViewHighlight(dtg0);
            _dtgs.Add(firstDtgData);

            SetColumnsAligment();

            if (!LorraLin.Common.Utils.Collections.IsEmpty(_underlyingFc.EnabledItems))
            {
                UpdateOptionsList();
            }

            InitControlsStyle();
            InitControlNames();

            UpdateTitle();

            // Forces side-by-side unless exactly one mode is enabled. With none, the first
            // MoveNext fails; with {Call}, the first succeeds and the second fails, so it is kept;
            // with {Call, Put}, the second succeeds and side-by-side is forced.
            bool fillPutCallMode = false;
            var pcmItems = _putCallFc.EnabledItems;
            if (pcmItems != null)
            {
                IEnumerator<PutCallMode> en = pcmItems.GetEnumerator();
                if (!en.MoveNext() || en.MoveNext())
                //more than one
                {
                    fillPutCallMode = true;    
                }
            }
            else
            {
                fillPutCallMode = true;
            }

            if (fillPutCallMode)
            {
                _putCallFc.SetItemEnabled(PutCallMode.PutCallSideBySide, true, true);
            }

            // Loaded after the mode is settled, because LoadColumns sets sister visibility from
            // _putCallMode.
            LoadColumns(columnManager, dtg0);

            this.ucSymbolInput.FocusMainControl();
        }

        /// <summary>
        /// Called for the underlying's strategy values; it skips missing or unchanged prices. Per
        /// grid it finds the first row whose strike exceeds the price and records that strike with
        /// the previous one. With strikes 10, 12 and 14 and a price of 13, the index is 2 and the
        /// pair is (14, 12). When no strike is higher, the index becomes the last row and the pair
        /// keeps its earlier value; an empty list stores -1.
        /// </summary>
        void GetStrikeLineIndex(IUiSecurity sec)
        {
            if (!sec.LastPrice.HasValue || _lastPxSymbol == sec.LastPrice)
                return;

            foreach (var item in _dtgs)
		    {
                int index = 0;

                for (; index < item.List.Count; index++)
                {
                    OptionLine optionLine = item.List[index];

                    if (optionLine.StrikePrice > sec.LastPrice)
                    {
                        if (index != 0)
                        {
                            OptionLine optionLineBefore = item.List[index - 1];

                            _strikePositionLineDic[item] = tuple.Make(optionLine.StrikePrice.Value, optionLineBefore.StrikePrice.Value);
                            break;
                        }

                        _strikePositionLineDic[item] = tuple.Make(optionLine.StrikePrice.Value, 0d);
                        break;

                    }
                }

                if (index == item.List.Count)
                {
                    index--;
                }

                _strikeIndexDic[item] = index;
		    }

            // Stored after the loop, so the unchanged-price check above compares against the price
            // used for the previous placement.
            _lastPxSymbol = (double)sec.LastPrice;
        }

        /// <summary>
        /// Places the strike line for one freshly bound grid with the same search as
        /// GetStrikeLineIndex. When no price is known yet, it takes the last price of the first
        /// selected underlying from the feed, and it gives up when there is none.
        /// </summary>
        void GetStrikeLineIndexByData(PerDtgData dtg)
        {
            if (_lastPxSymbol < 0.00001)
            {
                if (_selectedUnderlyingSymbols.Count == 0)
                    return;

                var underlyingSecuritySymbol = _selectedUnderlyingSymbols.First();
                var sec = FeedDataMngr.GetUiSecurity(underlyingSecuritySymbol);
                if (sec == null)
                    return;
                if (sec.LastPrice != null)
                    _lastPxSymbol = (double)sec.LastPrice;
            }
         
            int index = 0;
            for (; index < dtg.List.Count; index++)
            {
                OptionLine optionLine = dtg.List[index];

                if (optionLine.StrikePrice > _lastPxSymbol)
                {
                    if (index != 0)
                    {
                        OptionLine optionLineBefore = dtg.List[index - 1];

                        _strikePositionLineDic[dtg] = tuple.Make(optionLine.StrikePrice.Value, optionLineBefore.StrikePrice.Value);
                        break;
                    }

                    _strikePositionLineDic[dtg] = tuple.Make(optionLine.StrikePrice.Value, 0d);
                    break;

                }
            }
            if (index == dtg.List.Count)
            {
                index--;
            }
            _strikeIndexDic[dtg] = index;
        }

        /// <summary>
        /// Scrolls so the strike row sits near the middle of the visible rows: strike index 20 with
        /// 10 rows displayed makes row 15 the first visible, and Math.Max keeps it at 0 or above. A
        /// grid with no visible rows yet is left alone.
        /// </summary>
        private void GetFirstPositionDtg(PerDtgData dtgData)
        {
            int strikeIndex;
            _strikeIndexDic.TryGetValue(dtgData, out strikeIndex);

            int displayedRowCount = dtgData.Dtg.DisplayedRowCount(false);
            int firstDisplayedScrollingRowIndex = Math.Max(0, strikeIndex - (displayedRowCount / 2));

            if (displayedRowCount > 0)
            {
                dtgData.Dtg.FirstDisplayedScrollingRowIndex = firstDisplayedScrollingRowIndex;
            }
        }

        /// <summary>
        /// Paint handler shared by all grids. It draws a blue line across the strike cell of the
        /// stored row, at a height interpolated between the two stored strikes. For strikes (14,
        /// 12) and a price of 13, percent is (14-13)*100/(14-12) = 50; with a 20 pixel cell,
        /// valueInCell = 20 - 20*50/100 = 10, so the line is 10 pixels above the cell bottom. When
        /// the lower strike is 0, the range runs from 0 to the higher strike.
        /// </summary>
        private void DrawStrikeLine(object sender, PaintEventArgs e)
        {
            if (_selectedUnderlyingSymbols.Count == 0)
                return;
            if (_strikeIndexDic.Count == 0)
                return;

            DataGridView dtgSender = sender as DataGridView;
            tuple<double, double> lineValues;
            _strikePositionLineDic.TryGetValue(dtgSender.Tag as PerDtgData, out lineValues);
            if (lineValues == null)
                return;
            var lowerValue = lineValues.First;
            var upperValue = lineValues.Second;
            double percent = (lowerValue - _lastPxSymbol) * 100 / (lowerValue - upperValue);

            int rowIndex;
            _strikeIndexDic.TryGetValue(dtgSender.Tag as PerDtgData, out rowIndex);

            Rectangle rect = dtgSender.GetCellDisplayRectangle(colStrikePrice.Index, rowIndex, false);

            int valueInCell = (int)(rect.Bottom - rect.Top - (rect.Bottom - rect.Top) * (100 - percent) / 100);

            using (Pen myPen = new Pen(Color.Blue, 1))
            {
                e.Graphics.DrawLine(myPen, rect.Left, rect.Bottom - valueInCell, rect.Right, rect.Bottom - valueInCell);
            }
        }

        /// <summary>
        /// Applies the saved column layout from the user XML configuration when present. It then
        /// forces sister column visibility to match the current put/call mode.
        /// </summary>
        private void LoadColumns(DtgColumnManager dtgColManager, DataGridView dtg)
        {
            var cfg = Config.User;
            if (cfg != null)
            {
                var source = (LorraLin.Common.Config.XmlConfig)cfg.ConfigSource;
                XmlElement xelm = source.GetXmlElement(CONFIGURATION_PATH, true);
                if (xelm != null)
                {
                    dtgColManager.LoadState(xelm);
                    ChangeSisterColumnsVisibility(dtg, _putCallMode == PutCallMode.PutCallSideBySide);
                }
            }
        }

        /// <summary>
        /// Colours dtg0's strike and greek columns. The designer sets no back colours, so these are
        /// the only defaults.
        /// </summary>
        private void InitControlsStyle()
        {
            Color greeksBackColor = GREEKS_BACK_COLOR;
            colStrikePrice.DefaultCellStyle.BackColor = STRIKE_BACK_COLOR;
            colVol.DefaultCellStyle.BackColor = greeksBackColor;
            colDelta.DefaultCellStyle.BackColor = greeksBackColor;
            colRho.DefaultCellStyle.BackColor = greeksBackColor;
            colThetaPerc.DefaultCellStyle.BackColor = greeksBackColor;
            colThetaPx.DefaultCellStyle.BackColor = greeksBackColor;
            colGamma.DefaultCellStyle.BackColor = greeksBackColor;
            colVega.DefaultCellStyle.BackColor = greeksBackColor;
        }

        /// <summary>
        /// Shared by every grid. For sister columns it first switches line and security to the
        /// sister and strips the trailing 2, so the second switch formats the put with the call's
        /// rules; with no sister the name keeps its 2 and the bound empty text stays. It finally
        /// overwrites the cell background with the alternating row colour, or the strike colour for
        /// the strike column.
        /// </summary>
        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            var senderDtg = (DataGridView)sender;
            var dtgColumn = senderDtg.Columns[e.ColumnIndex];
            var dtgRow = senderDtg.Rows[e.RowIndex];
            var cellStyle = e.CellStyle;
            var property = dtgColumn.DataPropertyName;
            var line = (OptionLine)dtgRow.DataBoundItem;
            var sec = line.Security;

            // The put-side delta column negates a positive delta, and it does so in the cached
            // _options entry, so that entry keeps the negative value afterwards.
            bool reverse = property == nameof(OptionLine.Delta2);

            switch (property)
            {
                case nameof(OptionLine.Bid2):
                case nameof(OptionLine.Ask2):
                case nameof(OptionLine.Vol2):
                case nameof(OptionLine.Rho2):
                case nameof(OptionLine.Vega2):
                case nameof(OptionLine.Delta2):
                case nameof(OptionLine.Gamma2):
                case "ThetaPx2":
                case "ThetaPerc2":
                case "PutOrCall2":
                case "Variation2":
                case nameof(OptionLine.NumTrades2):
                case nameof(OptionLine.TradedQty2):
                case "LastPx2":
                case "Symbol2":
                case "Region2":
                case nameof(OptionLine.IntrinsecPx2):
                case nameof(OptionLine.ExtrinsecPx2):
                case nameof(OptionLine.TradedVolume2):
                    {
                        if (line.SisterLine != null)
                        {
                            sec = line.SisterLine.Security;
                            line = line.SisterLine;
                            property = property.Substring(0, property.Length - 1);
                        }
                        break;
                    }

                default:
                    break;
            }

            Color backColor;
            // Even row indexes get the alternating colour and odd ones the plain row colour.
            if (e.RowIndex % 2 == 0)
            {
                backColor = Config.User.DtgAltRowBackColor;
            }
            else
            {
                backColor = Config.User.DtgRowBackColor;
            }

            switch (property)
            {
                case nameof(OptionLine.Symbol):
                    e.Value = sec.Symbol;
                    break;

                case "PutOrCall":
                    if (!sec.IsPut)
                        e.Value = "Call";
                    else
                        e.Value = "Put";
                    break;

                case nameof(OptionLine.StrikePrice):
                    backColor = STRIKE_BACK_COLOR;
                    break;

                case "Region":
                    {
                        StockInfo info = DataManager.GetInfo(sec.Symbol);
                        if (info == null)
                        {
                            e.Value = "";
                            break;
                        }
                        switch (info.ExerciseStyle)
                        {
                            case ExerciseStyle.Europeu:
                                e.Value = Properties.Resources.euro_flag;
                                break;

                            case ExerciseStyle.Americano:
                                e.Value = Properties.Resources.usa_flag;
                                break;

                            default:
                                e.Value = "";
                                break;
                        }

                        break;
                    }

                // Shows the remaining work days from _utils.CalcAutoWorkDays rather than the date;
                // a result of -1 means not available and leaves the cell blank.
                case "MaturityDate":
                    {
                        var mdate = sec.MaturityDate.Value;
                        int dtRef = _utils.CalcAutoWorkDays(sec.Symbol, DateTime.Now);
                        if (dtRef != -1)
                        {
                            e.Value = dtRef.ToString();
                        }
                        else
                        {
                            e.Value = "";
                        }
                        break;
                    }

                // Colours by the row line's bid direction. When no bid is stored and svr has not
                // accepted bid entries for the symbol, it shows "..." as a waiting marker;
                // otherwise the bound Bid text stays.
                case nameof(OptionLine.Bid):
                    {
                        ApplyTickDirectionStyle(line.BidDirection, cellStyle);
                        if (!float.IsNaN(line.BidValue) || svr.IsAccepted(line.Symbol, LorraLin.Fix.MDEntryType.Bid))
                        {
                            break;
                        }
                        e.Value = "...";
                        break;
                    }
                // Same rule as Bid, using the Offer entry type and the ask direction.
                case nameof(OptionLine.Ask):
                    {
                        ApplyTickDirectionStyle(line.AskDirection, cellStyle);
                        if (!float.IsNaN(line.AskValue) || svr.IsAccepted(line.Symbol, LorraLin.Fix.MDEntryType.Offer))
                        {
                            break;
                        }
                        e.Value = "...";
                        break;
                    }
                // Implied volatility from the _options cache as a percentage with one decimal, so
                // 0.2345 shows as 23.5. FormattingApplied tells the grid the value is final text.
                case nameof(OptionLine.Vol):
                    {
                        OptionLine opt = GetPerOptionWithVol(senderDtg, sec);
                        string txt;
                        if (opt.VolCalculated)
                        {
                            double val = opt.Vol * 100;
                            txt = val.ToString("N1");
                        }
                        else
                            txt = "";

                        ApplyTickDirectionStyle(line.VolDirection,cellStyle);

                        e.Value = txt;
                        e.FormattingApplied = true;
                        break;
                    }

                // Delta to four decimals once computed. The colour comes from the row line's
                // DeltaDirection, which CopyFrom fills from the cached entry.
                case nameof(OptionLine.Delta):
                    {
                        var opt = GetPerOptionWithGreeks(senderDtg, sec);
                        if (reverse && opt.Delta > 0)
                        {
                            opt.Delta = -opt.Delta;
                        }

                        ApplyTickDirectionStyle(line.DeltaDirection, cellStyle);

                        if (opt.DeltaCalculated)
                            e.Value = opt.Delta.ToString("N4");
                        else
                            e.Value = "";
                        break;
                    }

                // Gamma, Rho and Vega below show the cached value to four decimals, or blank while
                // it is NaN.
                case nameof(OptionLine.Gamma):
                    {
                        OptionLine opt = GetPerOptionWithGreeks(senderDtg, sec);
                        if (!float.IsNaN(opt.Gamma))
                            e.Value = opt.Gamma.ToString("N4");
                        else
                            e.Value = "";
                        break;
                    }

                case nameof(OptionLine.Rho):
                    {
                        var opt = GetPerOptionWithGreeks(senderDtg, sec);
                        if (!float.IsNaN(opt.Rho))
                            e.Value = opt.Rho.ToString("N4");
                        else
                            e.Value = "";
                        break;
                    }

                case nameof(OptionLine.Vega):
                    {
                        var opt = GetPerOptionWithGreeks(senderDtg, sec);
                        if (!float.IsNaN(opt.Vega))
                            e.Value = opt.Vega.ToString("N4");
                        else
                            e.Value = "";
                        break;
                    }

                // Theta in price units with two decimals.
                case "ThetaPx":
                    {
                        OptionLine opt = GetPerOptionWithGreeks(senderDtg, sec);
                        if (!float.IsNaN(opt.Theta))
                            e.Value = opt.Theta.ToString("N2");
                        else
                            e.Value = "";
                        break;
                    }
                // Intrinsic value from GetIntrinsecPx with two decimals, or blank when NaN.
                case nameof(OptionLine.IntrinsecPx):
                    {
                        double px = GetIntrinsecPx(sec);
                        if (!double.IsNaN(px))
                            e.Value = px.ToString("N2");
                        else
                            e.Value = "";
                        break;
                    }
                // Extrinsic value from GetExtrinsecPx with two decimals, or blank when NaN.
                case nameof(OptionLine.ExtrinsecPx):
                    {
                        double px = GetExtrinsecPx(sec);
                        if (!double.IsNaN(px))
                            e.Value = px.ToString("N2");
                        else
                            e.Value = "";
                        break;
                    }

                // Converts the nullable price through its string form. A missing price fails to
                // parse, leaves 0, and is shown as 0.00.
                case "LastPx":
                    {
                        double? lastPx = sec.LastPrice;
                        double lastPriceToParse;
                        double.TryParse(lastPx.ToString(), out lastPriceToParse);

                        if (!double.IsNaN(lastPriceToParse))
                            e.Value = lastPriceToParse.ToString("N2");
                        else
                            e.Value = "";
                        break;
                    }

                // Variation formatting is delegated to UiSecurity with the control's format
                // provider.
                case "Variation":
                    UiSecurity.CellFormatting(sec, e, property, _formatProv);
                    break;
                default:
                    break;
            }

            // Assigning only on a difference avoids touching the style when it already has the
            // right colour.
            if (cellStyle.BackColor != backColor)
                cellStyle.BackColor = backColor;
        }

        /// <summary>
        /// Handling the event keeps the grid from showing its default error dialog. It logs the
        /// row, the column's bound property ("?" when there is no column) and the exception
        /// instead.
        /// </summary>
        private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            DataGridView senderDtg = (DataGridView)sender;
            string cellId = "?";
            if (e.ColumnIndex != -1)
                cellId = senderDtg.Columns[e.ColumnIndex].DataPropertyName;

            Log.Exception(
                "OptionMonitor - Error in row #{0}, column {1}", e.Exception, e.RowIndex, cellId);
        }

        private void dtg_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs under all five locks, in the same order as elsewhere. For the underlying it updates
        /// the title and strike line. For a cached option it skips updates where last, bid and ask
        /// are unchanged, then finds the owning grid and row: either the row's own security or its
        /// sister, in which case fading uses the colBid2 and colAsk2 columns. It then stores the
        /// prices, copies them to the bound line and resets that row.
        /// </summary>
        private void svr_StartergyValueUpdated(object sender, StrategyValue sv)
        {
            using (Safe.LockMulti(FeedDataMngr.SecuritiesSyncRoot, FeedDataMngr.SubscriptionManager.SyncRoot, StrategyValueManager.Instance.SyncRoot, svr.SyncRoot, _options))
            {
                var sec = FeedDataMngr.GetUiSecurity(sv.securitySymbol);
                if (sec == null)
                    return;

                if (_selectedUnderlyingSymbols.Contains(sec.Symbol))
                {
                    UpdateTitleWithLastPrice((UiSecurity)sec);
                    GetStrikeLineIndex(sec);
                }
                OptionLine opt;
                if (!this._options.TryGetValue(sec.Id, out opt))
                    return;
                if (opt.Dtg == null)
                    return;

                // Last price of the option from this strategy value, compared with OptionPx below.
                float optionPx = Utils.GetLastPrice(sv);
                // HasChanged treats NaN as changed only against a non-zero value, so a first zero
                // quote does not trigger a refresh.
                if (!HasChanged(opt.OptionPx, optionPx) &&
                    !HasChanged(opt.BidValue, sv.bidPrice) &&
                    !HasChanged(opt.AskValue, sv.askPrice))
                {
                    return;
                }

                // Found by grid reference, because the cached line stores only its Dtg.
                SortableBindingList<OptionLine> list = null;
                PerDtgData dtgData = null;
                foreach (var item in _dtgs)
                {
                    if (item.Dtg == opt.Dtg)
                    {
                        list = item.List;
                        dtgData = item;
                        break;
                    }
                }


                // Stays at list.Count when no row matches; mirrorOpt is then null and the row
                // refresh below is skipped.
                int index = 0;
                OptionLine mirrorOpt = null;
                string colNameBid = "colBid";
                string colNameBidSis = "colBid2";
                string colNameAsk = "colAsk";
                string colNameAskSis = "colAsk2";

                if (list != null)
                {
                    for (; index < list.Count; index++)
                    {
                        OptionLine opt_i = list[index];
                        mirrorOpt = opt_i;

                        if (opt_i.Security.Id == sec.Id)
                        {
                            break;
                        }

                        if (opt_i.SisterLine != null && opt_i.SisterLine.Security.Id == sec.Id)
                        {
                            mirrorOpt = opt_i.SisterLine;
                            colNameBid = colNameBidSis;
                            colNameAsk = colNameAskSis;
                            break;
                        }
                    }
                    if (index == list.Count)
                    {
                        mirrorOpt = null;
                    }
                }

                #region Data Bound
                // Clearing the flags makes the next paint recompute volatility and greeks from the
                // new prices.
                opt.Reset();
                opt.StrategyValue = sv;
                opt.OptionPx = optionPx;

                // Must run before BidValue and AskValue are overwritten, because it compares the
                // new price with the stored one to pick the fading colour.
                ApplyTickDirectionAndFading(dtgData, index, colNameBid, sv.bidPrice, opt.BidValue, ref opt.BidDirection, opt.Symbol);
                ApplyTickDirectionAndFading(dtgData, index, colNameAsk, sv.askPrice, opt.AskValue, ref opt.AskDirection, opt.Symbol);

                // Sets the ask direction again with the same tolerance. One difference: for a zero
                // ask, a previous positive ask gives Down here, while ApplyTickDirectionAndFading
                // had set None.
                if (opt.AskValue < sv.askPrice - 0.00001)
                {
                    opt.AskDirection = TickDirection.Up;
                }

                else if (opt.AskValue > sv.askPrice + 0.00001)
                {
                    opt.AskDirection = TickDirection.Down;
                }

                // A zero price is stored as NaN, so the Bid text is blank and formatting can show
                // the waiting marker.
                if (Math.Abs(sv.bidPrice) > 0.00001)
                {
                    opt.BidValue = sv.bidPrice;
                }
                else
                {
                    opt.BidValue = float.NaN;
                }

                if (Math.Abs(sv.askPrice) > 0.00001)
                {
                    opt.AskValue = sv.askPrice;
                }
                else
                {
                    opt.AskValue = float.NaN;
                }

                // Pushes the new prices and directions onto the bound row line, or its sister,
                // that the grid paints.
                if (mirrorOpt != null)
                {
                    mirrorOpt.CopyFrom(opt);
                }
                if (list != null)
                {
                    if (index >= list.Count)
                    {
                        return;
                    }

                    // Raises a change for this row only, so the grid repaints it and
                    // dtg_CellFormatting runs again for its cells.
                    list.ResetItem(index);
                }
                #endregion
            }
        }

        /// <summary>
        /// A zero price clears the direction with no fading. A rise or fall beyond 0.00001 sets Up
        /// or Down and, when the grid is known, fades the named column's cell in the buy or sell
        /// colour for HighlightTimeout. A NaN previous price fails both comparisons, so the first
        /// quote only logs and leaves the direction unchanged.
        /// </summary>
        private void ApplyTickDirectionAndFading(PerDtgData dtgData, int row, string colName, float px, float prevPx, ref TickDirection tickDirection, string symbol)
        {
            if (Math.Abs(px) < 0.00001)
            {
                tickDirection = TickDirection.None;
                return;
            }

            Color backColor = Color.Transparent;
            if (prevPx < px - 0.00001)
            {
                tickDirection = TickDirection.Up;
                if (dtgData == null)
                    return;
                backColor = Config.User.OrderSideBuyBackColor;
            }

            else if (prevPx > px + 0.00001)
            {
                tickDirection = TickDirection.Down;
                if (dtgData == null)
                    return;
                backColor = Config.User.OrderSideSellBackColor;
            }

            else
            {
                Log.Info("SV received: Symbol: {0}  Bid Price: {1} No Fading added",symbol, px.ToString("N2"));
             
                return;
            }

            Log.Info("SV received: Symbol: {0}  Bid Price: {1} Fading added: {2}", symbol, px.ToString("N2"),tickDirection);
           
            // The column is looked up by name; the sister columns made by ShowMirroredColumns are
            // named col plus property, such as colBid2, which is what the handler passes.
            var col = dtgData.Dtg.Columns[colName];
            if (col != null)
            {
                dtgData.Highlight.AddFading(col.Index, row, backColor, HighlightTimeout);
            }
        }

        /// <summary>
        /// Changes only the foreground. None leaves the style's colour as it is.
        /// </summary>
        private void ApplyTickDirectionStyle(TickDirection dir, DataGridViewCellStyle cellStyle)
        {
            switch (dir)
            {
                case TickDirection.Up:
                    cellStyle.ForeColor = Config.User.OrderSideBuyForeColor;
                    break;
                case TickDirection.Down:
                    cellStyle.ForeColor = Config.User.OrderSideSellForeColor;
                    break;
                case TickDirection.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// Example: NaN against 0 is no change; NaN against 1.2 is a change; 1.50 against 1.50001
        /// differs by 0.00001, which is not above the tolerance, so no change.
        /// </summary>
        private bool HasChanged(float a, float b)
        {
            if (float.IsNaN(a))
            {
                return Math.Abs(b) > 0.00001;
            }
            return Math.Abs(a - b) > 0.00001;
        }

        /// <summary>
        /// Showing or hiding svr changes the space left for the grids, so the layout is recomputed.
        /// </summary>
        private void svr_VisibleChanged(object sender, EventArgs e)
        {
            UpdateControlsSize(dtg0);
            UpdateControlPositions();
        }

        /// <summary>
        /// New lists sort by MaturityDate, then ascending StrikePrice. The strike-line search
        /// depends on this ascending strike order within a grid.
        /// </summary>
        private SortableBindingList<OptionLine> CreateBindingList()
        {
            SortableBindingList<OptionLine> list = new SortableBindingList<OptionLine>();
            list.ApplySortCore("MaturityDate", ListSortDirection.Ascending);
            list.AddSecondarySort("StrikePrice", ListSortDirection.Ascending);

            return list;
        }

        /// <summary>
        /// Called when the user picks a symbol. It enables it in the single-select underlying
        /// filter, hides the input, enables dtg0's work-day controls and updates the title.
        /// </summary>
        private void ucSymbolInput_SecuritySet(object sender, ISecurity sec)
        {
            this._underlyingFc.SetItemEnabled(sec.Symbol, true, true);
            ucSymbolInput.Visible = false;
            SetWorkDaysControlEnabled(true, _dtgs[0]);
            UpdateTitle();
        }

        /// <summary>
        /// Collects every row symbol, every sister symbol and the selected underlyings, and returns
        /// without requesting anything when no underlying is enabled. It hands the set to svr and
        /// requests strategy values, then subscribes to market data for the set, adding the
        /// previous settlement entry type and dropping symbols no longer listed.
        /// </summary>
        private void CheckStrategyValueRequest()
        {
            HashSet<string> symbols = new HashSet<string>();
            foreach (PerDtgData item in _dtgs)
            {
                if (item.List != null)
                {
                    foreach (OptionLine opt in item.List)
                    {
                        symbols.Add(opt.Symbol);
                        if (opt.SisterLine != null)
                        {
                            symbols.Add(opt.SisterLine.Symbol);
                        }
                    }
                }
            }
			if(this._underlyingFc.EnabledItems == null)
				return;
			foreach (var sym in this._underlyingFc.EnabledItems)
			{
				symbols.Add(sym);
			}
            svr.SetSymbols(symbols);
            svr.RequestStrategyValues();

            _subscriptionSet.AddType(LorraLin.Fix.MDEntryType.PrevSettlePx);
            _subscriptionSet.UnsubscribeNotInList(symbols);
            _subscriptionSet.Subscribe(symbols);

            UpdateControlsSize(dtg0);
            UpdateControlPositions();
        }

        /// <summary>
        /// Localised headers for dtg0's columns. Grids created later copy dtg0's header texts.
        /// </summary>
        private void InitControlNames()
        {
            colSymbol.HeaderText = Properties.Resources.Symbol;
            colPutOrCall.HeaderText = Properties.Resources.Type;
            colLastPx.HeaderText = Properties.Resources.LastPxAbrev6;
            colMaturityDate.HeaderText = Properties.Resources.Maturity;
            colExtrinsecPx.HeaderText = Properties.Resources.ExtrinsecPx;
            colIntrinsecPx.HeaderText = Properties.Resources.IntrisecPx;
            colVariation.HeaderText = Properties.Resources.Variation;
            colTradedQty.HeaderText = Properties.Resources.TradedQtyLabel;
            colNumTrades.HeaderText = Properties.Resources.NumTradesLabel;
            colRegion.HeaderText = Properties.Resources.RegionLabel;
        }

        /// <summary>
        /// Index 0 is dtg0 and is never removed. Other grids are dropped by removing their panel
        /// item from the collapse panel and their entry from _dtgs.
        /// </summary>
        private void RemoveDtg(int i)
        {
            if (i == 0)
            {
                Log.Error("OptionMonitor - Can't remove dtg0");
                return;
            }
            PerDtgData data = _dtgs[i];
            collapsePanelOptionMonitor.RemoveItem(data.PanelItem);

            _dtgs.RemoveAt(i);
        }
        /// <summary>
        /// Swaps the data of two entries (dates, work-day values, titles and lists) while the grids
        /// and panel items stay in place, so a list moves to another grid only when DataSource is
        /// assigned again later. A warning is logged if either grid still has a DataSource, because
        /// that grid keeps showing the list it had before the swap.
        /// </summary>
        private void SwapDtgs(int i, int j)
        {
            PerDtgData a = _dtgs[i];
            PerDtgData b = _dtgs[j];

            DateTime tmp0 = a.MaturityDate;
            a.MaturityDate = b.MaturityDate;
            b.MaturityDate = tmp0;

            DateTime tmp1 = a.OriginalMaturityDate;
            a.OriginalMaturityDate = b.OriginalMaturityDate;
            b.OriginalMaturityDate = tmp1;

            int tmp2 = (int)a.NudWorkDays.Value;
            a.NudWorkDays.Value = b.NudWorkDays.Value;
            b.NudWorkDays.Value = tmp2;

            a.PanelItem.Title = Utils.PrintMaturityDateWithWorkDays(a.OriginalMaturityDate);
            b.PanelItem.Title = Utils.PrintMaturityDateWithWorkDays(b.OriginalMaturityDate);

            var tmp3 = a.List;
            a.List = b.List;
            b.List = tmp3;

            collapsePanelOptionMonitor.UpdateItemAppearance(a.PanelItem);
            collapsePanelOptionMonitor.UpdateItemAppearance(b.PanelItem);


            if (_dtgs[i].Dtg.DataSource != null)
            {
                Log.Warning("D: OptionMonitor -  DataGridView[{0}] has an assigned DataSource", i);
            }
            if (_dtgs[j].Dtg.DataSource != null)
            {
                Log.Warning("D: OptionMonitor -  DataGridView[{0}] has an assigned DataSource", j);
            }
        }

        /// <summary>
        /// Main rebuild. It unbinds every grid, collects valid non-expired options for the selected
        /// dates, and falls back to the nearest maturity when none match. Under lock it tears down
        /// grids whose date is no longer selected and creates grids for new dates, keeping dates
        /// ascending. It then builds rows, pairing calls and puts in side-by-side mode, drops empty
        /// grids, sorts, binds and places the strike line, and finally renews the strategy value
        /// request.
        /// </summary>
        private void UpdateOptionsList()
        {
            List<IUiSecurity> options = new List<IUiSecurity>();
            HashSet<DateTime> dates = SelectedMaturityDates;
 
            if (_dtgs == null||_dtgs.Count ==0)
            {
                return;
            }

            // Unbinding first means list changes during the rebuild do not reach the grids; the
            // ordering loop at the end binds them again.
            _dtgsBound = false;
            foreach (PerDtgData item in _dtgs)
            {
                item.Dtg.DataSource = null;
            }

            DateTime nearestDate2 = DateTime.MaxValue;
            PutCallMode putCallMode = _putCallMode;
            // The expiry cutoff comes from the registry's time source, compared by date only, so
            // options expiring today are kept.
            DateTime dateTimeNow = _context.Get<ITimeSource>().GetCurrentDateTime();
            DateTime dateTimeNowWithoutHours = dateTimeNow.Date;
            foreach (IUiSecurity security in FeedDataMngr.AllSecuritiesSorted)
            {
                if (!ValidOption(security))
                {
                    continue;
                }
                DateTime? maturityDate = security.MaturityDate;
                if (maturityDate < dateTimeNowWithoutHours)
                {
                    continue;
                }

                maturityDate = security.MaturityDate;
                // Tracks the nearest non-expired maturity among valid options, used by the
                // fallback below.
                if (maturityDate < nearestDate2)
                {
                    maturityDate = security.MaturityDate;
                    nearestDate2 = maturityDate.Value;
                }

                HashSet<DateTime> datesRef = dates;
                maturityDate = security.MaturityDate;
                if (datesRef.Contains(maturityDate.Value))
                {
                    options.Add(security);
                }
            }

            // No valid option in the selected dates but some future maturity exists: the options
            // of the nearest maturity are used instead, and that date is enabled in the filter.
            if (options.Count ==0 && nearestDate2 != DateTime.MaxValue)
            {
                //select the nearest date:
                foreach (IUiSecurity security in FeedDataMngr.AllSecuritiesSorted)
                {
                    if (!ValidOption(security))
                    {
                        continue;
                    }
                    DateTime? maturityDate = security.MaturityDate;
                    if (maturityDate.HasValue)
                    {
                        maturityDate = security.MaturityDate;
                        if (maturityDate.Value == nearestDate2)
                        {
                            options.Add(security);
                        }
                    }

                }
                this._maturityDateFc.SetItemEnabled(nearestDate2, true, true);
                // SelectedMaturityDates returns a new set on each call, so this only adds the date
                // for the grid creation below.
                dates.Add(nearestDate2);
            }

            // Feed securities and the _options cache are locked while the grids are torn down and
            // cached lines removed.
            using (Safe.LockMulti(FeedDataMngr.SecuritiesSyncRoot, _options))
            {
                // Walks from the last grid to the first. Grids whose date is still selected are
                // only cleared and keep their cached lines. Others lose their _options entries and
                // are removed. dtg0 instead goes back to MinValue and, when a kept grid remains,
                // swaps data with index 1 before index 1 is removed. Example: [A dropped, B kept,
                // C dropped] becomes [dtg0 showing B].
                for (int i = _dtgs.Count - 1; i >= 0; i--)
                {
                    PerDtgData dtgData = _dtgs[i];
                    
                    if (dtgData.MaturityDate != DateTime.MinValue && dates.Contains(dtgData.MaturityDate))
                    {
                        dtgData.List.Clear();
                        continue;
                    }
                    if (dtgData.List != null)
                    {
                        foreach (OptionLine optLine in dtgData.List)
                        {
                            _options.Remove(optLine.Security.Id);
                        }

                        dtgData.List.Clear();
                    }

                    if (i == 0)
                    {
                        dtgData.MaturityDate = DateTime.MinValue;
                        if (_dtgs.Count <= 1)
                            break;
                        SwapDtgs(0, 1);
                        RemoveDtg(1);
                        break;
                    }

                    RemoveDtg(i);
                }
            }

            // No underlying enabled: dtg0 gets an empty title, the symbol input is shown again and
            // the tab title returns to the prompt.
            if (_underlyingFc.EnabledItems == null)
            {
                SetWorkDaysControlEnabled(false, _dtgs[0]);
                _dtgs[0].PanelItem.Title = "";
                _dtgs[0].PanelItem.TitleLabel.Text = "";
                ucSymbolInput.Visible = true;
                UpdateTitle();
            }

            // Gives each selected date a grid. A free dtg0 takes the date first, with its spinner
            // set to the work days until that date, and 0 when the count is negative. Otherwise a
            // new grid is appended and bubbled left until dates ascend: [10th, 30th] plus the 20th
            // becomes [10th, 30th, 20th], then one swap gives [10th, 20th, 30th].
            foreach (DateTime maturityDate in dates)
            {
                //check if exist some window
                bool exist = false;
                for (int i = 0; i < _dtgs.Count; i++)
                {
                    PerDtgData dtgData = _dtgs[i];
                    if (dtgData.MaturityDate == maturityDate)
                    {
                        exist = true;
                        break;
                    }

                }

                if (!exist)
                {
                    if (_dtgs[0].MaturityDate == DateTime.MinValue)
                    {
                        int newDataWorkDays = OrderFormUtils.CalcAutoWorkDays(DateTime.Now, maturityDate);
                        if (newDataWorkDays >= 0)
                        {
                            _dtgs[0].NudWorkDays.Value = newDataWorkDays;
                        }
                        else
                        {
                            _dtgs[0].NudWorkDays.Value = 0;
                        }
                        _dtgs[0].MaturityDate = maturityDate;
                        _dtgs[0].OriginalMaturityDate = maturityDate;
                        SetWorkDaysControlEnabled(true, _dtgs[0]);

                        ucSymbolInput.Visible = false;
                        UpdatePanelItemTitle(_dtgs[0].PanelItem, maturityDate);
                    }
                    else
                    {
                        PerDtgData data = CreatePerDtgData(maturityDate);
                        if (data != null)
                        {
                            UpdatePanelItemTitle(data.PanelItem, maturityDate);
                        }
                        for (int i = _dtgs.Count - 1; i > 0; i--)
                        {
                            if (_dtgs[i].MaturityDate >= _dtgs[i - 1].MaturityDate)
                                break;
                            SwapDtgs(i, i - 1);
                        }
                    }
                }
            }

            // Side-by-side helpers keyed by (maturity, scaled strike): dttmPutAuxDic receives call
            // lines, and dttmCallsAux collects put lines that found no call yet.
            Dictionary<tuple<DateTime, int>, OptionLine> dttmPutAuxDic = null;
            List<OptionLine> dttmCallsAux = null;
            if (putCallMode == PutCallMode.PutCallSideBySide)
            {
                dttmPutAuxDic = new Dictionary<tuple<DateTime, int>, OptionLine>();
                dttmCallsAux = new List<OptionLine>();
            }

            // A grid is chosen by exact maturity. In side-by-side mode an option whose key already
            // holds a call is linked to it both ways, and a put linked this way gets no row of its
            // own. An unmatched call is stored under its key; an unmatched put is deferred. A line
            // already holding a sister is logged and then re-linked.
            foreach (IUiSecurity security2 in options)
            {
                DateTime? maturityDate = security2.MaturityDate;

                PerDtgData dtgData = GerPerDtgData(maturityDate.GetValueOrDefault(DateTime.MinValue));
                if (dtgData == null)
                {
                    Log.Error("OptionMonitor - Could not find DTG for: " + security2.Security);
                    continue;
                }
                OptionLine option = new OptionLine();
                option.Security = security2;

                if (putCallMode == PutCallMode.PutCallSideBySide)
                {
                    tuple<DateTime, int> tuple = GetMaturityStrikeTuple(security2);
                    OptionLine sisterOptionLine;
                    if (dttmPutAuxDic.TryGetValue(tuple, out sisterOptionLine))
                    {
                        if (sisterOptionLine.SisterLine != null)
                        {
                            Log.Error("D: OptionMonitir - Found SisterLine '{0}' for '{1}' had another SisterLine assigned '{2}'", sisterOptionLine.Symbol, sisterOptionLine.SisterLine.Symbol, option.Symbol);
                        }

                        sisterOptionLine.SisterLine = option;
                        option.SisterLine = sisterOptionLine;
                        if (security2.IsPut)
                            continue;
                    }
                    else if (!security2.IsPut)
                        dttmPutAuxDic[tuple] = option;
                    else
                        dttmCallsAux.Add(option);
                }

                dtgData.List.Add(option);
                // Creates the _options cache entry for this security tied to this grid. Puts shown
                // only in sister columns get their entry later, when their cells are first
                // formatted.
                GetPerOptionData(dtgData.Dtg, security2);
            }
            // Links puts seen before their call in sorted order; these puts were already added
            // above as rows of their own.
            if (dttmCallsAux != null)
            {
                foreach (OptionLine optionPut in dttmCallsAux)
                {
                    tuple<DateTime, int> tuple = GetMaturityStrikeTuple(optionPut.Security);

                    OptionLine optionCall;
                    if (dttmPutAuxDic.TryGetValue(tuple, out optionCall))
                    {
                        optionCall.SisterLine = optionPut;
                        optionPut.SisterLine = optionCall;
                    }
                }
            }

            //order the options:
            for (int i = 0; i < _dtgs.Count; i++)
            {
                // Empty grids are swapped to the end and removed, and i is decremented so the same
                // position is checked again. A lone grid stays even when empty. Filled grids are
                // sorted, titled if untitled, bound, and scrolled to their strike line.
                PerDtgData dtgData = _dtgs[i];

                // An empty grid is moved to the end and removed, unless it is the only grid.
                if (dtgData.List.Count == 0)
                {
                    if (i < _dtgs.Count - 1)
                    {
                        for (int j = i; j < _dtgs.Count - 1; j++)
                            SwapDtgs(j, j + 1);
                        RemoveDtg(_dtgs.Count - 1);
                        i--;
                    }
                    else if (_dtgs.Count > 1)
                        RemoveDtg(i);
                    continue;
                }

                dtgData.List.Sort();
                if (String.IsNullOrEmpty(dtgData.PanelItem.Title))
                {
                    UpdatePanelItemTitle(dtgData.PanelItem, dtgData.OriginalMaturityDate);
                }
                dtgData.Dtg.DataSource = dtgData.List;
                GetStrikeLineIndexByData(dtgData);
                GetFirstPositionDtg(dtgData);
            }

            // From here on, grids created by CreatePerDtgData are bound immediately.
            _dtgsBound = true;
            CheckStrategyValueRequest();
        }

        /// <summary>
        /// Enables or disables the work-day spinner and its apply button together.
        /// </summary>
        private void SetWorkDaysControlEnabled(bool enable, PerDtgData data)
        {
            data.NudWorkDays.Enabled = enable;
            data.BtnWorkDays.Enabled = enable;
        }

        /// <summary>
        /// A valid option has at least one underlying in the current selection, has a maturity
        /// date, and matches the Put or Call mode. Both combined modes accept either side.
        /// </summary>
        private bool ValidOption(IUiSecurity sec)
        {
            if (!sec.Security.IsOption)
            {
                return false;
            }

            bool match = false;
            foreach (string underlyingSymbol in sec.Security.UnderlyingSymbols)
            {
                if (_selectedUnderlyingSymbols.Contains(underlyingSymbol))
                {
                    match = true;
                    break;
                }
            }
            if (!match)
            {
                return false;
            }

            DateTime? maturityDate = sec.MaturityDate;
            if (!maturityDate.HasValue)
            {
                return false;
            }

            switch (_putCallMode)
            {
                case PutCallMode.Call:
                    {
                        if (sec.IsPut)
                        {
                            return false;
                        }
                        break;
                    }

                case PutCallMode.Put:
                    {
                        if (!sec.IsPut)
                        {
                            return false;
                        }
                        break;
                    }
            }

            return true;
        }

        /// <summary>
        /// Exact match on MaturityDate, which WorkDays_Click can shift away from
        /// OriginalMaturityDate. Returns null when no grid matches.
        /// </summary>
        private PerDtgData GerPerDtgData(DateTime maturityDate)
        {
            foreach (PerDtgData item in _dtgs)
            {
                if (item.MaturityDate == maturityDate)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the grid for the date, creating and appending one when none exists.
        /// </summary>
        private PerDtgData GerOrCreatePerDtgData(DateTime maturityDate)
        {
            PerDtgData dtgData = GerPerDtgData(maturityDate);
            if (dtgData != null)
            {
                return dtgData;
            }

            return CreatePerDtgData(maturityDate);
        }

        /// <summary>
        /// Builds a grid through CreateDtg, then binds this list only when no rebuild is running.
        /// During a rebuild the ordering loop binds it after sorting. The entry is appended to
        /// _dtgs, so callers that need date order must reorder it.
        /// </summary>
        private PerDtgData CreatePerDtgData(DateTime maturityDate)
        {
            SortableBindingList<OptionLine> list = CreateBindingList();
            DataGridView dtg;
            CollapsePanelItem panelItem;
            DtgColumnManagerOptionMonitor dtgColManager;
            CreateDtg(Utils.PrintMaturityDateWithWorkDays(maturityDate) , out dtg, out panelItem, out dtgColManager);
     
            if (_dtgsBound)
            {
                dtg.DataSource = list;
            }

            dtg.Paint += DrawStrikeLine;

            PerDtgData data = new PerDtgData();
            data.Dtg = dtg;
            data.List = list;
            data.PanelItem = panelItem;
            data.MaturityDate = maturityDate;
            data.OriginalMaturityDate = maturityDate;
            data.ColumnManager = dtgColManager;

            AddWorkDaysControl(data);

            data.Highlight = new DataGridViewHighlight(dtg);

            _dtgs.Add(data);
            return data;
        }

        /// <summary>
        /// Clones dtg0's current columns, including any sister columns, using image columns for
        /// those bound to a Region property. It copies display order, appearance and handlers,
        /// loads the saved column state, binds a fresh empty list, wraps the grid in a new panel
        /// and collapse item, and sizes it like dtg0.
        /// </summary>
        private void CreateDtg(string title, out DataGridView dtg, 
            out CollapsePanelItem item, out DtgColumnManagerOptionMonitor dtgColManager)
        {
            dtg = new DataGridView();
            foreach (DataGridViewColumn sisColumn in this.dtg0.Columns)
            {
                if (sisColumn.DataPropertyName.Contains(colRegion.DataPropertyName))
                {
                    CreateAndAddImageColumn(dtg, sisColumn);
                }
                else
                {
                    CreateAndAddColumn(dtg, sisColumn);
                }
            }

            // Display indexes are copied by position, which lines up because columns were added in
            // dtg0's column order.
            for (int count = Math.Min(dtg.Columns.Count, dtg0.Columns.Count), i = 0; i < count; i++)
            {
                dtg.Columns[i].DisplayIndex = dtg0.Columns[i].DisplayIndex;
            }

            dtg.Anchor = dtg0.Anchor;
            dtg.DataSource = null;
            dtg.AutoGenerateColumns = false;

            dtg.RowHeadersVisible = false;
            dtg.AllowUserToAddRows = false;
            dtg.AllowUserToDeleteRows = false;
            dtg.AllowUserToResizeRows = dtg0.AllowUserToResizeRows;
            // dtg0's style objects are assigned, not rebuilt, so appearance follows dtg0's
            // settings at creation time.
            dtg.DefaultCellStyle = dtg0.DefaultCellStyle;
            dtg.RowsDefaultCellStyle = dtg0.RowsDefaultCellStyle;
            dtg.ColumnHeadersDefaultCellStyle.Alignment = dtg0.ColumnHeadersDefaultCellStyle.Alignment;
            dtg.ColumnHeadersHeight = dtg0.ColumnHeadersHeight;
            dtg.RowTemplate = dtg0.RowTemplate;
            dtg.ScrollBars = dtg0.ScrollBars;
            dtg.BorderStyle = dtg0.BorderStyle;
            dtg.CellBorderStyle = dtg0.CellBorderStyle;
            dtg.EditMode = dtg0.EditMode;

            dtg.RowsDefaultCellStyle.BackColor = Config.User.DtgRowBackColor;
            dtg.AlternatingRowsDefaultCellStyle.BackColor = Config.User.DtgAltRowBackColor;

            // The same handlers as dtg0, so formatting, error logging and the mouse tracking
            // behave alike on every grid.
            dtg.CellFormatting += dtg_CellFormatting;
            dtg.DataError += dtg_DataError;
            dtg.ColumnStateChanged += dtg_ColumnStateChanged;

            dtg.CellMouseDoubleClick += dtg_CellMouseDoubleClick;
            dtg.CellMouseEnter += dtg_CellMouseEnter;
            dtg.CellMouseLeave += dtg_CellMouseLeave;

            if (_parentForm != null)
            {
                dtgColManager = new DtgColumnManagerOptionMonitor(_parentForm, dtg, CONFIGURATION_PATH);
            }
            else
            {
                dtgColManager = new DtgColumnManagerOptionMonitor(dtg, CONFIGURATION_PATH);
            }
            LoadColumns(dtgColManager, dtg);
            SortableBindingList<OptionLine> list = CreateBindingList();
            dtg.DataSource = list;

            Panel pnl = new Panel();
            item = new CollapsePanelItem(pnl, title, false);
            pnl.Controls.Add(dtg);
            collapsePanelOptionMonitor.AddItem(item);

            dtg.Width = dtg0.Width; dtg.Left = dtg0.Left; dtg.Height = dtg0.Height;
            UpdateControlPositions();
            UpdateControlsSize(dtg);
        }

        /// <summary>
        /// Clones dtg0's work-day label, spinner and button into the new grid's panel at the same
        /// positions. The spinner starts at the work days to maturity, clamped at 0, with its Tag
        /// false. The button's Tag and the grid's Tag both point at data for the click and
        /// formatting handlers.
        /// </summary>
        private void AddWorkDaysControl(PerDtgData data)
        {
            var date = data.MaturityDate;
            var item = data.PanelItem;
            Panel panel = (Panel)item.ChildControl;

            Label newLblWorkDays = new Label();
            newLblWorkDays.Text = lblWorkDays.Text;
            newLblWorkDays.Location = lblWorkDays.Location;
            newLblWorkDays.Anchor = lblWorkDays.Anchor;
            newLblWorkDays.AutoSize = true;

            NumericUpDown newNudWorkDays = new NumericUpDown();
            newNudWorkDays.Maximum = NUD_MAXIMUM;
            newNudWorkDays.Location = nudWorkDays.Location;
            newNudWorkDays.Anchor = nudWorkDays.Anchor;
            newNudWorkDays.Size = nudWorkDays.Size;

            int newDataWorkDays = OrderFormUtils.CalcAutoWorkDays(DateTime.Now, date);

            //nud.Tag //Indicates if the control has changed
            if (newDataWorkDays >= 0)
            {
                newNudWorkDays.Value = newDataWorkDays;
            }
            else
            {
                newNudWorkDays.Value = 0;
            }
            newNudWorkDays.Tag = false;

            Button newBtnWorkDays = new Button();
            newBtnWorkDays.Text = btnWorkDays.Text;
            newBtnWorkDays.Click += WorkDays_Click;
            newBtnWorkDays.Location = btnWorkDays.Location;
            newBtnWorkDays.Anchor = btnWorkDays.Anchor;
            newBtnWorkDays.Size = btnWorkDays.Size;
            newBtnWorkDays.Tag = data;

            data.Dtg.Tag = data;

            panel.Controls.Add(newLblWorkDays);
            panel.Controls.Add(newNudWorkDays);
            panel.Controls.Add(newBtnWorkDays);

            data.BtnWorkDays = newBtnWorkDays;
            data.NudWorkDays = newNudWorkDays;
            data.LblWorkDays = newLblWorkDays;
        }

        /// <summary>
        /// Pairing key for side-by-side mode. The strike is scaled by 10 to the power of the
        /// decimal digits (4 when unknown) and rounded, so float noise does not split a pair.
        /// Example: 12.5 with 2 digits gives 1250.5, truncated to 1250; 12.499999 gives 1250.4999,
        /// also 1250. A missing strike with 4 digits gives -9999.
        /// </summary>
        private tuple<DateTime, int> GetMaturityStrikeTuple(IUiSecurity option)
        {
            return new tuple<DateTime, int>(
                option.MaturityDate.GetValueOrDefault(DateTime.MinValue),
                (int)(option.StrikePrice.GetValueOrDefault(-1) * Math.Pow(10, option.Security.DecimalDigits.GetValueOrDefault(4)) + 0.5)); //make the param int
        }

        /// <summary>
        /// Titles the panel with the maturity and work days, and redraws the item. A null item
        /// raises NullReferenceException.
        /// </summary>
        private void UpdatePanelItemTitle(CollapsePanelItem panelItem, DateTime date)
        {
            if (panelItem == null)
            {
                throw new NullReferenceException("FrmOptionMonitor.UpdatePanelItemTitle() can't have a null panelItem");
            }

            panelItem.Title = Utils.PrintMaturityDateWithWorkDays(date);
            collapsePanelOptionMonitor.UpdateItemAppearance(panelItem);
        }

        /// <summary>
        /// Get-or-create on the _options cache under its lock. The grid given by the first caller
        /// is the one recorded in Dtg.
        /// </summary>
        private OptionLine GetPerOptionData(DataGridView dtg, IUiSecurity sec)
        {
            using (Safe.Lock(_options))
            {
                OptionLine opt;
                if (_options.TryGetValue(sec.Id, out opt))
                {
                    return opt;
                }

                opt = new OptionLine();
                opt.Security = sec;
                opt.Dtg = dtg;
                _options[sec.Id] = opt;

                return opt;
            }
        }

        /// <summary>
        /// Callers must already hold the locks. It returns the cached value when present. It also
        /// returns unchanged when no calculator can be built, so the next paint retries. A computed
        /// volatility is stored only when above 1e-10, and compared with the previous value to set
        /// VolDirection.
        /// </summary>
        private OptionLine GetPerOptionWithVolLocked(DataGridView dtg, IUiSecurity sec)
        {
            OptionLine opt = GetPerOptionData(dtg, sec);
            if (opt.VolCalculated)
            {
                return opt;
            }

            OptionsCalculator calc = GetOptionCalc(sec);
            if (calc == null)
            {
                return opt;
            }


            double vol = calc.ComputeVolatility();
            if (vol > 0.0000000001)
            {
                if (!double.IsNaN(opt.Vol))
                {
                    if (opt.Vol < vol - 0.00001)
                    {
                        opt.VolDirection = TickDirection.Up;
                    }

                    else if (opt.Vol > vol + 0.00001)
                    {
                        opt.VolDirection = TickDirection.Down;
                    }
                }

                opt.Vol = vol;
                opt.VolCalculated = true;
            }
            return opt;
        }

        /// <summary>
        /// Takes the same five locks as the strategy value handler before computing the volatility.
        /// </summary>
        private OptionLine GetPerOptionWithVol(DataGridView dtg, IUiSecurity sec)
        {
            using (Safe.LockMulti(FeedDataMngr.SecuritiesSyncRoot, FeedDataMngr.SubscriptionManager.SyncRoot, StrategyValueManager.Instance.SyncRoot, svr.SyncRoot, _options))
            {
                return GetPerOptionWithVolLocked(dtg, sec);
            }

        }

        /// <summary>
        /// After the volatility step, it reuses cached greeks unless the grid's work-day override
        /// flag is set, in which case greeks are recomputed on every call using the shifted
        /// MaturityDate. It returns without greeks when no calculator exists or the volatility is
        /// NaN. A new delta is compared with the old one to set DeltaDirection.
        /// </summary>
        private OptionLine GetPerOptionWithGreeks(DataGridView dtg, IUiSecurity sec)
        {
            OptionLine opt = GetPerOptionWithVolLocked(dtg, sec);
            PerDtgData upDownMgr = null;
            bool upDownChanged = false;
            if (dtg.Tag != null)
            {
                upDownMgr = (PerDtgData)dtg.Tag;
                upDownChanged = (bool)upDownMgr.NudWorkDays.Tag;
            }

            if (opt.DeltaCalculated || double.IsNaN(opt.Vol))
            {
                if (!upDownChanged)
                    return opt;
            }

            OptionsCalculator calc = GetOptionCalc(sec);
            if (calc == null || double.IsNaN(opt.Vol))
            {
                return opt;
            }

            if (upDownChanged)
            {
                calc.WorkDaysToMaturity = OrderFormUtils.CalcAutoWorkDays(DateTime.Now, upDownMgr.MaturityDate);
            }
            float delta, gamma, vega, rho, theta;
            if (!calc.ComputeGreeks(out delta, out gamma, out vega, out rho, out theta, (float)opt._vol))
            {
                return opt;
            }

            if (!float.IsNaN(opt.Delta))
            {
                if (opt.Delta < delta - 0.00001)
                {
                    opt.DeltaDirection = TickDirection.Up;
                }

                else if (opt.Delta > delta + 0.00001)
                {
                    opt.DeltaDirection = TickDirection.Down;
                }
            }

            opt.DeltaCalculated = true;
            opt._delta = delta; opt._gamma = gamma; opt._vega = vega; opt._rho = rho; opt._theta = theta;

            return opt;
        }

	    /// <summary>
	    /// Needs svr strategy values for both the underlying and the option, with non-zero last
	    /// prices. It fills an OptionsCalculator with prices, option info, the current time and the
	    /// rate for the calculator's work days. It returns null whenever one of these is missing.
	    /// </summary>
	    private OptionsCalculator GetOptionCalc(IUiSecurity sec)
        {
            StrategyValue svrFut = this.svr.GetStrategyValue(sec.UnderlyingSymbol);
            StrategyValue svrOpt = this.svr.GetStrategyValue(sec.Symbol);

            if (svrFut == null || svrOpt == null)
            {
                return null;
            }

            float stockPx = Utils.GetLastPrice(svrFut);
            float optionPx = Utils.GetLastPrice(svrOpt);

            if (Math.Abs(stockPx) < 0.0000000001 || Math.Abs(optionPx) < 0.0000000001)
            {
                return null;
            }

            OptionsCalculator calc = new OptionsCalculator();
            calc.OptionInfo = DataManager.GetInfo(sec.Symbol);
            calc.OptionPrice = optionPx;
            calc.StockPrice = stockPx;
            calc.CurrentDateTime = _context.Get<ITimeSource>().GetCurrentDateTime();
            float? rate = DataManager.GetRate(calc.WorkDaysToMaturity);
            if (!rate.HasValue)
                return null;
            calc.DiscreetRate = rate.Value;

            return calc;
        }

        /// <summary>
        /// If colSymbol2 already exists it just shows the sisters. Otherwise it creates one sister
        /// per base column, named col plus property, copying the base layout. They are created from
        /// Vol back to Symbol, so the put side mirrors the call side. Headers are relabelled Call
        /// and Put, and the strike column moves just before Vol2, between the two halves.
        /// </summary>
        private void ShowMirroredColumns(DataGridView dtg)
        {
            DataGridViewColumn mirroredSymbol = dtg.Columns["colSymbol2"];

            DataGridViewColumn dgvColumn;
            if (mirroredSymbol != null)
            //immirroredSymbol exists, simple show all columns
            {
                ChangeSisterColumnsVisibility(dtg, true);
                dgvColumn = GetSisterColumn(dtg.Columns["colVol"]);
            }
            else
            {
                dgvColumn = CreateAndAddColumn(dtg, "colVol", "Vol2", "VOL (%)");
                DataGridViewColumn newColDelta = CreateAndAddColumn(dtg, "colDelta", "Delta2", "Delta");
                CreateAndAddColumn(dtg, "colGamma", "Gamma2", Properties.Resources.Gamma);
                CreateAndAddColumn(dtg, "colVega", "Vega2", "Vega");
                CreateAndAddColumn(dtg, "colRho", "Rho2", "Rho");
                CreateAndAddColumn(dtg, "colThetaPerc", "ThetaPerc2", Properties.Resources.Theta + " (%)");
                CreateAndAddColumn(dtg, "colThetaPx", "ThetaPx2", Properties.Resources.Theta + " ($)");
                CreateAndAddColumn(dtg, "colNumTrades", "NumTrades2", colNumTrades.HeaderText);
                CreateAndAddColumn(dtg, "colTradedVolume", "TradedVolume2", colTradedVolume.HeaderText);
                CreateAndAddColumn(dtg, "colTradedQty", "TradedQty2", colTradedQty.HeaderText);
                CreateAndAddColumn(dtg, "colVariation", "Variation2", Properties.Resources.Variation);
                CreateAndAddColumn(dtg, "colLastPx", "LastPx2", colLastPx.HeaderText);
                CreateAndAddColumn(dtg, "colBid", "Bid2", "Bid");
                CreateAndAddColumn(dtg, "colAsk", "Ask2", "Ask");
                CreateAndAddColumn(dtg, "colPutOrCall", "PutOrCall2", Properties.Resources.Type);
                CreateAndAddColumn(dtg, "colExtrinsecPx", "ExtrinsecPx2", Properties.Resources.ExtrinsecPx);
                CreateAndAddColumn(dtg, "colIntrinsecPx", "IntrinsecPx2", Properties.Resources.IntrisecPx);
                CreateAndAddImageColumn(dtg, "colRegion", "Region2", Properties.Resources.RegionLabel);
                mirroredSymbol = CreateAndAddColumn(dtg, "colSymbol", "Symbol2", Properties.Resources.Symbol);

                dgvColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                newColDelta.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            
            DataGridViewColumn fstColSym = dtg.Columns["colSymbol"];
            fstColSym.HeaderText = Properties.Resources.Option + "(" + Properties.Resources.OptionCall + ")";
            mirroredSymbol.HeaderText = Properties.Resources.Option + "(" + Properties.Resources.OptionPut + ")";
            DataGridViewColumn colStrike = dtg.Columns["colStrikePrice"];
            int volSisterDisplayIndex = dgvColumn.DisplayIndex;
            colStrike.DisplayIndex = volSisterDisplayIndex - 1;
        }

        /// <summary>
        /// Applies the side-by-side layout to every grid.
        /// </summary>
        private void ShowMirroredColumns()
        {
            foreach (var imgData in _dtgs)
            {
                ShowMirroredColumns (imgData.Dtg);
            }
        }

        /// <summary>
        /// Builds a text column bound to propertyName, copying width, sizing, fill weight, style,
        /// alignment and visibility from the given column.
        /// </summary>
        private DataGridViewColumn CreateAndAddColumn(DataGridView dtg, DataGridViewColumn sisColumn, string propertyName, string headerText)
        {
            var newDtgColumn = new DataGridViewColumn();
            newDtgColumn.CellTemplate = _textCellTemplate;

            newDtgColumn.HeaderText = headerText;
            newDtgColumn.Name = "col" + propertyName;
            newDtgColumn.DataPropertyName = propertyName;
            newDtgColumn.DefaultCellStyle = sisColumn.DefaultCellStyle;
            newDtgColumn.Width = sisColumn.Width;
            newDtgColumn.AutoSizeMode = sisColumn.AutoSizeMode;
            newDtgColumn.MinimumWidth = sisColumn.MinimumWidth;
            newDtgColumn.FillWeight = sisColumn.FillWeight;
            newDtgColumn.DefaultCellStyle.Alignment = sisColumn.DefaultCellStyle.Alignment;
            newDtgColumn.Visible = sisColumn.IsVisible();

            dtg.Columns.Add(newDtgColumn);
            return newDtgColumn;
        }

        /// <summary>
        /// Image-column counterpart, used for the Region columns that show exercise-style flags.
        /// </summary>
        private DataGridViewImageColumn CreateAndAddImageColumn(DataGridView dtg, DataGridViewColumn sisColumn, string propertyName, string headerText)
        {
            var newDtgColumn = new DataGridViewImageColumn();

            newDtgColumn.HeaderText = headerText;
            newDtgColumn.Name = "col" + propertyName;
            newDtgColumn.DataPropertyName = propertyName;
            newDtgColumn.DefaultCellStyle = sisColumn.DefaultCellStyle;
            newDtgColumn.Width = sisColumn.Width;
            newDtgColumn.AutoSizeMode = sisColumn.AutoSizeMode;
            newDtgColumn.MinimumWidth = sisColumn.MinimumWidth;
            newDtgColumn.FillWeight = sisColumn.FillWeight;
            newDtgColumn.DefaultCellStyle.Alignment = sisColumn.DefaultCellStyle.Alignment;
            newDtgColumn.Visible = sisColumn.IsVisible();

            dtg.Columns.Add(newDtgColumn);
            return newDtgColumn;
        }

        /// <summary>
        /// Copy that keeps the source column's property and header, used by CreateDtg.
        /// </summary>
        private DataGridViewColumn CreateAndAddColumn(DataGridView dtg, DataGridViewColumn sisColumn)
        {
            var newDtgColumn = CreateAndAddColumn(dtg, sisColumn,
                sisColumn.DataPropertyName, sisColumn.HeaderText);
                
            return newDtgColumn;
        }

        /// <summary>
        /// Image-column copy that keeps the source's property and header.
        /// </summary>
        private DataGridViewColumn CreateAndAddImageColumn(DataGridView dtg, DataGridViewColumn sisColumn)
        {
            var newDtgColumn = CreateAndAddImageColumn(dtg, sisColumn,
                sisColumn.DataPropertyName, sisColumn.HeaderText);

            return newDtgColumn;
        }

        /// <summary>
        /// The source column is looked up by name in the target grid itself.
        /// </summary>
        private DataGridViewColumn CreateAndAddColumn(DataGridView dtg, string sisterColumnName, string propertyName, string headerText)
        {
            DataGridViewColumn sisColumn = dtg.Columns[sisterColumnName];

            var newDtgColumn = CreateAndAddColumn(dtg, sisColumn, propertyName, headerText);

            return newDtgColumn;
        }

        /// <summary>
        /// Image variant of the same lookup, used for Region2.
        /// </summary>
        private DataGridViewImageColumn CreateAndAddImageColumn(DataGridView dtg, string sisterColumnName, string propertyName, string headerText)
        {
            DataGridViewColumn sisColumn = dtg.Columns[sisterColumnName];

            var newDtgColumn = CreateAndAddImageColumn(dtg, sisColumn, propertyName, headerText);

            return newDtgColumn;
        }

        /// <summary>
        /// Hides the sister columns, restores the single Option header and moves the strike column
        /// right after the symbol column.
        /// </summary>
        private void HideMirroredColumns(DataGridView dtg)
        {
            ChangeSisterColumnsVisibility(dtg, false);
            DataGridViewColumn colSymbol = dtg.Columns["colSymbol"];
            colSymbol.HeaderText = Properties.Resources.Option;
            dtg.Columns["colStrikePrice"].DisplayIndex = dtg.Columns["colSymbol"].DisplayIndex+1;
        }

        /// <summary>
        /// Shows the sister column only when its base column is visible, or always when there is no
        /// base. Returns null when the named column does not exist.
        /// </summary>
        private DataGridViewColumn ShowColumn(DataGridView dtg, string sisterName, string name)
        {
            DataGridViewColumn col = dtg.Columns[name];
            if (col == null)
                return null;
            DataGridViewColumn sister = dtg.Columns[sisterName];
            col.Visible = sister == null ? true : sister.IsVisible();
            return col;
        }

        /// <summary>
        /// Hides the named column if it exists.
        /// </summary>
        private void HideColumn(DataGridView dtg,  string name)
        {
            DataGridViewColumn col = dtg.Columns[name];
            if (col != null)
                col.Visible = false;
        }
        /// <summary>
        /// Applies the single-side layout to every grid.
        /// </summary>
        private void HideMirroredColumns()
        {
            foreach (var imgData in _dtgs)
            {
                HideMirroredColumns(imgData.Dtg);
            }
        }

        /// <summary>
        /// Timer callback of _securityUpdatedSignal.
        /// </summary>
        void OnSecurityAddedSignal()
        {
            UpdateOptionsList();
        }

        /// <summary>
        /// Feed callback. It records any new underlying and clears the cached filter list so
        /// EnumerateUnderlyings rebuilds it. It signals a rebuild only when the security's own
        /// symbol is a selected underlying. The _options lock guards the read, because
        /// OnUnderlyingChanged swaps the selection under it.
        /// </summary>
        private void OnSecurityAdded(IUiSecurity sec)
        {
            string undSym = sec.Security.UnderlyingSymbol;
            if(String.IsNullOrEmpty(undSym))
                return;

            var tmp = _allUnderlyingSymbolsSet;
            if (tmp != null && tmp.Add(undSym))
            {
                _allUnderlyingSymbolsList = null;
            }

            using (Safe.Lock(_options))
            {
                if (_selectedUnderlyingSymbols.Contains(sec.Symbol))
                {
                    _securityUpdatedSignal.Signal();
                }
            }
        }

        /// <summary>
        /// Applies the user's work-day override. The title shows the original work days, plus the
        /// chosen value when they differ. MaturityDate is shifted until its work-day count equals
        /// the spinner value. The Tag is set true so greeks are recomputed with the shifted date,
        /// and the final Refresh triggers that through cell formatting.
        /// </summary>
        private void WorkDays_Click(object sender, EventArgs e)
        {

            Button senderBtn = sender as Button;
            if (senderBtn.Tag == null)
                return;
            PerDtgData data = senderBtn.Tag as PerDtgData;

            DateTime lastMaturityDate = data.MaturityDate;

            int lastDataDatetime = OrderFormUtils.CalcAutoWorkDays(DateTime.Now, data.OriginalMaturityDate);
            NumericUpDown numUpDown = data.NudWorkDays;

            string title = String.Format(Properties.Resources.PrintWorkDays, lastDataDatetime);
            if (lastDataDatetime != (int)numUpDown.Value)
            {
                title = String.Format(Properties.Resources.PrintWorkDaysWithWorkDaysChanged, lastDataDatetime, numUpDown.Value);
            }
            data.PanelItem.TitleLabel.Text = Utils.PrintMaturityDate(data.OriginalMaturityDate) + title;
            data.PanelItem.Title = Utils.PrintMaturityDate(data.OriginalMaturityDate) + title;

            data.MaturityDate = CalcDateTimeByWorkDays(data.MaturityDate, (int)numUpDown.Value);

            data.NudWorkDays.Tag = true;
            Log.Trace(String.Format("D: OptionMonitor - WorkDays_Click() - NewMaturityDate: {0}, NewWorkDays: {1}, LastMaturityDate: {2}, LastWorkDays: {3}",
                Utils.PrintMaturityDate(data.MaturityDate), data.NudWorkDays.Value, Utils.PrintMaturityDate(lastMaturityDate), OrderFormUtils.CalcAutoWorkDays(DateTime.Now, lastMaturityDate)));


            data.PanelItem.TitleLabel.Refresh();
            data.Dtg.Refresh();
        }

        /// <summary>
        /// Steps one calendar day at a time, forward when more work days are wanted and backward
        /// when fewer, until CalcAutoWorkDays from now matches. Example: a date 10 work days away
        /// with a target of 12 moves forward day by day, through whatever days that count skips,
        /// until the count reads 12.
        /// </summary>
        private DateTime CalcDateTimeByWorkDays(DateTime oldDateTime, int newWorkDays)
        {
            DateTime newDateTime = oldDateTime;
            int datetimeRef = OrderFormUtils.CalcAutoWorkDays(DateTime.Now, oldDateTime);
            int difference = newWorkDays - datetimeRef;
            int unitDayDiff = 1;
            if (difference < 0)
            {
                unitDayDiff = -1;
            }

            while (newWorkDays != OrderFormUtils.CalcAutoWorkDays(DateTime.Now, newDateTime))
            {
                newDateTime = newDateTime.AddDays(unitDayDiff);
            }
            return newDateTime;
        }

        /// <summary>
        /// Puts the collapse panel under the filter bar and svr near the bottom, and stretches
        /// lblSelected over the given grid's height.
        /// </summary>
        private void UpdateControlsSize(DataGridView dtg)
        {
            if (ucFilter.Visible)
            {
                collapsePanelOptionMonitor.Top = ucFilter.Bottom;
                dtg.Top = 2;
            }

            int delta = 2;
            if (svr.Visible)
            {
                delta += svr.Height + svr.Margin.Vertical - 1;
                svr.Top = this.Height - delta + svr.Margin.Top + 2;
            }

            lblSelected.Top = dtg.Top;
            lblSelected.Height = dtg.Height;
        }

        /// <summary>
        /// Puts svr at the bottom, spanning the width, and gives the collapse panel the full width
        /// and the height above svr. The full client height is used when svr is disabled, and svr's
        /// height plus 6 is taken off when it is visible.
        /// </summary>
        private void UpdateControlPositions()
        {
            Rectangle crect = this.ClientRectangle;
            svr.Top = crect.Height - svr.Height - svr.Margin.Vertical;
            int svrMaxTop;
            if (svr.Enabled)
            {
                svrMaxTop = svr.Top - svr.Margin.Top;
            }
            else
            {
                svrMaxTop = crect.Height;
            }

            int bottom = svrMaxTop;
            svr.Left = svr.Margin.Left;
            svr.Width = crect.Width - svr.Margin.Horizontal;

            collapsePanelOptionMonitor.Left = 0;
            collapsePanelOptionMonitor.Width = crect.Width;

            collapsePanelOptionMonitor.Height = bottom;

            if (svr.Visible)
            {
                collapsePanelOptionMonitor.Height -= svr.Height + 6;
            }
        }

        /// <summary>
        /// Uses the last price of the first selected underlying. A call gives underlying minus
        /// strike, a put strike minus underlying, both floored at 0: strike 20 and underlying 23
        /// give 3 for the call and 0 for the put. Missing values parse to 0, and a zero strike or
        /// price leaves NaN.
        /// </summary>
        private double GetIntrinsecPx(IUiSecurity sec)
        {
            double intrinsecPx = double.NaN;

            var underlyingSecuritySymbol = _selectedUnderlyingSymbols.First();

            bool isPut = sec.IsPut;

            if (sec == null || string.IsNullOrEmpty(underlyingSecuritySymbol))
            {
                return intrinsecPx;
            }
            var UndVal = FeedDataMngr.GetUiSecurity(underlyingSecuritySymbol);

            double strike;
            double und;
            double.TryParse(sec.StrikePrice.ToString(), out strike);
            double.TryParse(UndVal.LastPrice.ToString(), out und);

            if (!double.IsNaN(und) && !double.IsNaN(strike) && strike != 0 && und != 0)
            {
                if (isPut)
                {
                    intrinsecPx = strike - und;

                }
                else intrinsecPx = und - strike;
            }

            if (intrinsecPx < 0)
            {
                intrinsecPx = 0;
            }
            return intrinsecPx;
        }

        /// <summary>
        /// Option last price minus intrinsic value. The put branch's (intrinsic - last) * -1 works
        /// out the same: last 4 with intrinsic 3 gives 1 either way. NaN when there is no intrinsic
        /// value or no last price.
        /// </summary>
        private double GetExtrinsecPx(IUiSecurity sec)
        {
            double extrinsecPx = double.NaN;
            var intrinsecPx = GetIntrinsecPx(sec);

            bool isPut = sec.IsPut;

            if (sec == null || double.IsNaN(intrinsecPx))
            {
                return extrinsecPx;
            }

            double? lastPx = sec.LastPrice;
            double lastPriceToParse;
            double.TryParse(lastPx.ToString(), out lastPriceToParse); // prem received.

                if (!double.IsNaN(lastPriceToParse) && lastPriceToParse != 0)
                {
                    if (isPut)
                    {
                        extrinsecPx = (intrinsecPx - lastPriceToParse) * -1;

                    }
                    else extrinsecPx = lastPriceToParse - intrinsecPx;
                }
            return extrinsecPx;
        }

        #endregion

	    #region Filter callbacks

        /// <summary>
        /// Returns the cached list when present. Otherwise, under the securities lock, it builds
        /// the underlying set once from all option securities if needed, and turns it into (value,
        /// label) pairs that both hold the symbol.
        /// </summary>
        private IEnumerable<tuple<string, string>> EnumerateUnderlyings()
        {
            var lst = _allUnderlyingSymbolsList;
            if (lst != null)
                return lst;
            using (Safe.LockInternal(FeedDataMngr.SecuritiesSyncRoot))
            {
                var set = _allUnderlyingSymbolsSet;
                if (set == null)
                {
                    set =  new HashSet<string>();

                    foreach (var sec in FeedDataMngr.AllSecuritiesSorted)
                    {

                        if (sec.Security.IsOption)
                        {
                            foreach (string underlyingSymbol in sec.Security.UnderlyingSymbols)
                            {
                                set.Add(underlyingSymbol);
                            }
                        }
                    }
                    _allUnderlyingSymbolsSet = set;
                }

                lst = new List<tuple<string, string>>(set.Count);
                foreach (string s in set)
                {
                    lst.Add(tuple.Make(s, s));
                }
                _allUnderlyingSymbolsList = lst;
                return lst;
            }
        }

        /// <summary>
        /// Collects the maturities of non-expired options on the enabled underlyings, or on every
        /// underlying listed in the filter when none is enabled, skipping MinValue and MaxValue.
        /// They are returned as (date, short date text) pairs sorted with List.Sort.
        /// </summary>
        private IEnumerable<tuple<DateTime, string>> EnumerateExpireDates()
        {
            HashSet<DateTime> dates = new HashSet<DateTime>();
            using (Safe.LockInternal(FeedDataMngr.SecuritiesSyncRoot))
            {
                HashSet<string> selSecs = new HashSet<string>();
                if (_underlyingFc.EnabledItems != null)
                    foreach (var s in _underlyingFc.EnabledItems)
                        selSecs.Add(s);
                if (selSecs.Count == 0)
                {
                    foreach (var s in _underlyingFc.Items)
                        selSecs.Add(s.First);
                }
                foreach (var sec in FeedDataMngr.AllSecuritiesSorted)
                {
                    var s = sec.Security;
                    if (s.IsOption)
                    {
                        bool match = false;
                        foreach (string underlyingSymbol in sec.Security.UnderlyingSymbols)
                        {
                            if (selSecs.Contains(underlyingSymbol))
                            {
                                match = true;
                                break;
                            }
                        }
                        if (match
                            && s.MaturityDate != DateTime.MinValue  
                            && s.MaturityDate != DateTime.MaxValue
                            && s.MaturityDate.Date >= DateTime.Today.Date)
                        {
                            dates.Add(s.MaturityDate);
                        }

                    }
                }
            }

            List<tuple<DateTime, string>> lst = new List<tuple<DateTime, string>>(dates.Count);
            foreach (DateTime s in dates)
                lst.Add(tuple.Make(s, s.ToShortDateString()));

            lst.Sort();

            return lst;
        }

        /// <summary>
        /// Requires exactly one mode and logs the set otherwise. It stores the mode, shows or hides
        /// the sister columns on every grid and tells each column manager. It then rebuilds,
        /// because option validity and pairing depend on the mode.
        /// </summary>
        private void OnPutCallChanged(object sender, IEnumerable<PutCallMode> modes)
        {
            if (modes == null)
                return;

            PutCallMode first;
            if (!LorraLin.Common.Utils.Collections.TryGetSingle(modes, out first))
            {
                Log.Error("Single selected put/call mode expected. Found: " + Print.PrintEnumerable(modes, ", "));
                return;
            }

            this._putCallMode = first;

            if (first == PutCallMode.PutCallSideBySide)
            {
                ShowMirroredColumns();
                foreach (var imgData in _dtgs)
                {
                    imgData.ColumnManager.ShowSisterColumns = true;
                }
            }
            else
            {
                HideMirroredColumns();
                foreach (var imgData in _dtgs)
                {
                    imgData.ColumnManager.ShowSisterColumns = false;
                }
            }

            UpdateOptionsList();
        }

        /// <summary>
        /// Clears the quotes and resets the strike price so the line is placed again for the new
        /// underlying. The selection is replaced under the _options lock before the rebuild, and
        /// the quotes panel then shows the first selected symbol.
        /// </summary>
        private void OnUnderlyingChanged(object sender, IEnumerable<string> underlyings)
        {
            HashSet<string> symbols = new HashSet<string>();
            if (_secQuotes != null)
            {
                _secQuotes.Clear();
                _lastPxSymbol = 0;
            }

            if (underlyings != null)
            {
                foreach (string symbol in underlyings)
                {
                    symbols.Add(symbol);
                }
            }

            using (Safe.Lock(_options))
            {
                _selectedUnderlyingSymbols = symbols;
            }

            UpdateOptionsList();

            if (symbols.Count != 0)
            {
                _secQuotes?.AddSymbols(symbols.First());
                UpdateTitle();
            }
        }

        /// <summary>
        /// Stores the chosen dates. A null event argument with the accept-all state means every
        /// listed date, and an empty set is stored as null.
        /// </summary>
        private void OnMaturityDateChanged(object sender, IEnumerable<DateTime> expireDates)
        {
            HashSet<DateTime> dates = new HashSet<DateTime>();
            if (expireDates != null)
            {
                foreach (DateTime date in expireDates)
                {
                    dates.Add(date);
                }
            }
            else if (_maturityDateFc.IsAcceptAll)
            {
                foreach (tuple<DateTime, string> item in _maturityDateFc.Items)
                {
                    dates.Add(item.First);
                }
            }

            if (dates.Count == 0)
            {
                dates = null;
            }

            _selectedMaturityDates = dates;
            UpdateOptionsList();
        }
        #endregion

        #region Filter Utils

        /// <summary>
        /// A sister column is named after its base column with a 2 appended, as created in
        /// ShowMirroredColumns; null when there is none.
        /// </summary>
        DataGridViewColumn GetSisterColumn(DataGridViewColumn col)
        {
            string sisterName = col.Name + "2";
            return col.DataGridView.Columns[sisterName];
        }

        /// <summary>
        /// Skips columns whose property already ends in 2, which are the sisters themselves.
        /// Showing copies each base column's visibility; hiding hides the sister regardless.
        /// </summary>
        void ChangeSisterColumnsVisibility(DataGridView dtg, bool visible)
        {
            foreach (DataGridViewColumn col in dtg.Columns)
            {
                if (col.DataPropertyName.EndsWith("2"))
                    continue;
                var sisCol = GetSisterColumn(col);
                if (sisCol != null)
                {
                    if (visible)
                        ShowColumn(dtg, col.Name, sisCol.Name);
                    else
                        HideColumn(dtg, sisCol.Name);
                }
            }
        }

        #endregion

        /// <summary>
        /// Remembers the bid or ask cell under the mouse in _lastCell, for rows with a security.
        /// Headers and row headers are ignored.
        /// </summary>
        private void dtg_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            var senderDtg = (DataGridView)sender;
            var dtgColumn = senderDtg.Columns[e.ColumnIndex];
            var dtgRow = senderDtg.Rows[e.RowIndex];
            var property = dtgColumn.DataPropertyName;
            var line = (OptionLine)dtgRow.DataBoundItem;
            var sec = line.Security;
            DataGridViewCell sel = senderDtg.Rows[e.RowIndex].Cells[e.ColumnIndex];
            switch (property)
            {
                case nameof(OptionLine.Bid):
                    if (sec == null)
                    {
                        break;
                    }
                    _lastCell = sel;
                    break;

                case nameof(OptionLine.Ask):
                    if (sec == null)
                    {
                        break;
                    }
                    _lastCell = sel;
                    break;
            }
        }

        private void dtg_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dtg_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }



        /// <summary>
        /// Switching the auto-size mode off and back to Fill makes every grid spread its columns
        /// again over the new width.
        /// </summary>
        private void UcOptionMonitor_SizeChanged(object sender, EventArgs e)
        {
            foreach (var item in _dtgs)
		    {
                item.Dtg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                item.Dtg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		    }
        }
    }
}
