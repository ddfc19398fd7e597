/*
 * Backs a Windows Forms editor for the stocks of an index composition. A grid bound to _stocks
 * shows each stock's inclusion, execution flag, theoretical and effective quantities and
 * participations, with a synthetic total row kept at index 0. Loading runs from the Index setter
 * through GetIndexComposition and LoadIndex, then UpdateCalculations derives effective values and
 * UpdateTotalAndParticipations refreshes the total row. Clipboard import and stock removal with
 * redistribution both snapshot the rows in _stocksBeforePasteOrRemove before changing anything, so
 * their undo buttons can restore them. _selfUpdate guards recalculation against re-entry from grid
 * events, and delegate fields notify the hosting order form of changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using IxnoZa.Structures;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;
using System.Globalization;
using LorraLin.Common.UI;

namespace LorraLin.Interface.Core
{
    public partial class FrmIndexStocks : Form
    {
        #region Private Members

        /// <summary>
        /// Chooses which source GetIndexComposition reads the composition from, so it has to be set
        /// before Index to affect a load.
        /// </summary>
        private bool _indexFromRobot = false;

        /// <summary>
        /// When false, assigning Index records the composition but does not rebuild the grid rows
        /// through LoadIndex.
        /// </summary>
        private Boolean _loadIndexFromSignal = true;

        /// <summary>
        /// Set by a paste and cleared by RestoreStocks, or when leaving edit mode through chkEdit
        /// while it is enabled.
        /// </summary>
        private Boolean _stocksPasted = false;

        /// <summary>
        /// Rows bound to dtg. Besides the index stocks it holds _totalIndexStock, which
        /// UpdateTotalAndParticipations inserts at index 0 and OnAfterItemsOrderChanged moves back
        /// there after a sort.
        /// </summary>
        private SortableBindingList<UiIndexStock> _stocks;

        /// <summary>
        /// Work list for the removal panel. It holds one entry per stock chosen to absorb the
        /// participation of removed stocks and is bound to dtgStocksToReceivePart.
        /// </summary>
        private SortableBindingList<StockToReceivePart> _stocksToReceivePart;

        /// <summary>
        /// Snapshot taken before a paste or a removal; a non-null value means one of those
        /// workflows is pending. The undo handlers restore from it, and ProcessPaste and
        /// RedistributeStocksToReceivePart compute against it rather than against the edited rows.
        /// EndImport sets it back to null.
        /// </summary>
        private IList<UiIndexStock> _stocksBeforePasteOrRemove;

        /// <summary>
        /// Designer texts of the checkbox and the title label, read in OnLoad from the form
        /// resources, because ProcessPaste and UpdateTitle overwrite the controls' Text with counts
        /// appended.
        /// </summary>
        private string _chkRemoveNonImportedSymbolsOriginalText;
        private string _lblIndexStocksText;
        /// <summary>
        /// Clipboard text kept so that ProcessPaste can run again from the same input whenever an
        /// import option changes.
        /// </summary>
        private string _pastedText = "";

        /// <summary>
        /// Re-entry guard. UpdateCalculations and UpdateTotalAndParticipations hold it while they
        /// write to the bound list, and UpdateCalculations and dtgIndexStocks_CellEndEdit return at
        /// once while it is held, so grid events raised by those writes do not recurse.
        /// </summary>
        private BoolLock _selfUpdate = new BoolLock();

        /// <summary>
        /// Composition loaded through Index. It supplies the original theoretical quantities and
        /// the prices summed by RefOrigIndexClosePx.
        /// </summary>
        private IndexComposition _originalIndexComp = null;
        /// <summary>
        /// Factor applied to each theoretical quantity to get its effective quantity in
        /// UpdateCalculations and LoadIndex.
        /// </summary>
        private double _qtyMultiplier = 1;

        /// <summary>
        /// Background colors for editable cells on even and odd rows, alternating like the grid's
        /// own row style.
        /// </summary>
        private static readonly Color EDIT_YELLOW = Color.FromArgb(255, 255, 215);
        private static readonly Color EDIT_YELLOW_ALT = Color.FromArgb(255, 255, 200);

        /// <summary>
        /// Lot rounding applied to effective quantities. NoRounding leaves them as theoretical
        /// quantity times _qtyMultiplier.
        /// </summary>
        RoundingOptions _roundOption = RoundingOptions.NoRounding;

        UiIndexStock _dummyIndexStock;
        UiIndexStock _totalIndexStock;

        /// <summary>
        /// Signals whose callbacks run UpdateCalculations and UpdateTotalAndParticipations. Grid
        /// handlers call Signal on them instead of calling those methods inline.
        /// </summary>
        UiSignal _updateCalculationsSignal;
        UiSignal _updateTotalSignal;

        /// <summary>
        /// Hosting order form. dtgIndexStocks_CellBeginEdit requires it to be set and switches its
        /// EscapeClosesForm off for the duration of each cell edit.
        /// </summary>
        IEscapeCloseableForm _parentFrmOrder;
        IStrategyValueRequest _strategyValueRequest;
        OrderSide _indexSide;

        /// <summary>
        /// Limits the missing close price log in RefIndexClosePrice to one entry per form, since
        /// nothing in this class sets it back to false.
        /// </summary>
        bool _closePriceNotFoundErrorPrinted = false;

        /// <summary>
        /// When true, UpdateCalculations raises any effective quantity that would be zero to one
        /// round lot, or to 1 without rounding. It counts those stocks into
        /// _numStocksIncreasedFromZero.
        /// </summary>
        bool _increazeZeroQty = false;
        int _numStocksIncreasedFromZero = 0;

        #endregion Private Members

        #region Constructors

        public FrmIndexStocks()
        {
            InitializeComponent();

            // Sorting the list fires these events, which unfreeze the rows before the sort and put
            // the total row back at the top after it.
            _stocks = new SortableBindingList<UiIndexStock>();
            _stocks.BeforeItemsOrderChanged += OnBeforeItemsOrderChanged;
            _stocks.AfterItemsOrderChanged += OnAfterItemsOrderChanged;

            // Both symbol combos list the current grid symbols, sorted and without the total row.
            cmbStockToRemove.EnumerateSymbolsCallback += EnumerateIndexStockSymbols;
            cmbStockToReceivePart.EnumerateSymbolsCallback += EnumerateIndexStockSymbols;

            _stocksToReceivePart = new SortableBindingList<StockToReceivePart>();
            dtgStocksToReceivePart.AutoGenerateColumns = false;
            dtgStocksToReceivePart.DataSource = _stocksToReceivePart;

            dtg.AutoGenerateColumns = false;

            _updateTotalSignal = new UiSignal(this);
            _updateTotalSignal.Callback += UpdateTotalAndParticipations;

            _updateCalculationsSignal = new UiSignal(this);
            _updateCalculationsSignal.Callback += UpdateCalculations;

            _dummyIndexStock = new UiIndexStock("", 0, 0, true);

            // Read only for its side effect: the getter writes the initial text of the removal
            // label.
            Double d = RemovedPartic;

            // Older robot protocols get no edit, effective quantity or distribution checkboxes,
            // and below version 74 the execute column is read-only as well.
            if (ClientManager.RobotClient.ProtocolVersion < 44)
            {
                chkEdit.Enabled = false;
                chkEditEffectiveQty.Enabled = false;
                chkDistributeWeight.Enabled = false;
            }

            if (ClientManager.RobotClient.ProtocolVersion < 74)
                colExecute.ReadOnly = true;
        }
        #endregion Constructors


        #region Public Members

        public Boolean StocksPasted { get { return _stocksPasted; } }

        public Boolean PasteOptionsVisible
        {
            get { return flpImportOptions.Visible; }
            set { flpImportOptions.Visible = value; } 
        }

        /// <summary>
        /// Raised from dtgIndexStocks_CellMouseUp with the grid and the clicked row index, after an
        /// Included checkbox value is committed.
        /// </summary>
        public LorraLin.Common.Utils.Deleg<object, int> StockInclusionUpdated;
        /// <summary>
        /// Raised after changes that can alter the set of symbols: pastes, restores, symbol cell
        /// edits and toggling weight distribution.
        /// </summary>
        public LorraLin.Common.Utils.DelegVoid StockSymbolsUpdated;
        public LorraLin.Common.Utils.DelegVoid EditModeUpdated;

        /// <summary>
        /// Initialized with empty lambdas so they can be invoked without a null check.
        /// CalculatedIndexPriceUpdated fires only when the total effective participation changes.
        /// </summary>
        public LorraLin.Common.Utils.DelegVoid CalculationsUpdated = () => { };
        public LorraLin.Common.Utils.DelegVoid CalculatedIndexPriceUpdated = () => { };

        public LorraLin.Common.Utils.Deleg<object> PasteOptionsVisibleChanged;
        public LorraLin.Common.Utils.Deleg<object> RemoveStockVisibleChanged;

        public Boolean RemoveStockVisible { get { return pnlRemoveStock.Visible; } }

        public bool IndexFromRobot
        {
            get { return _indexFromRobot; }
            set { _indexFromRobot = value; }
        }

        public bool LoadIndexFromSignal
        {
            get { return _loadIndexFromSignal; }
            set { _loadIndexFromSignal = value; }
        }

        public bool Edit
        {
            get
            {
                return chkEdit.Checked;
            }

            set
            {
                chkEdit.Checked = value;
            }
        }

        public bool EditEffectiveQty
        {
            get
            {
                return chkEditEffectiveQty.Checked;
            }

            set
            {
                chkEditEffectiveQty.Checked = value;
            }
        }

        public bool EditSelectorsVisible
        {
            get
            {
                return flpEditSelectors.Visible;
            }

            set
            {
                flpEditSelectors.Visible = value;
            }
        }

        public bool DistributeWeightVisible
        {
            get
            {
                return chkDistributeWeight.Visible && btnDistributeWeight.Visible;
            }

            set
            {
                chkDistributeWeight.Visible = value;
                btnDistributeWeight.Visible = value;
            }
        }

        public bool BtnDistributeWeightVisible
        {
            get
            {
                return btnDistributeWeight.Visible;
            }

            set
            {
                btnDistributeWeight.Visible = value;
            }
        }

        public bool EditVisible
        {
            get
            {
                return chkEdit.Visible;
            }

            set
            {
                chkEdit.Visible = value;
            }
        }

        /// <summary>
        /// Distribution applies only outside edit mode. With chkEdit checked this reads false even
        /// if the distribute checkbox is ticked, and DistributeWeights then returns without work.
        /// </summary>
        public bool DistributeWeight
        {
            get { return chkDistributeWeight.Checked && !chkEdit.Checked; }
            set { chkDistributeWeight.Checked = value; }
        }

        /// <summary>
        /// Resizing tlp lets the grid take the space of the hidden bottom panel, or stop at the
        /// panel's top edge when it is shown.
        /// </summary>
        public Boolean BottomControlsVisible
        {
            get { return pnlBottomControls.Visible; }
            set
            {
                pnlBottomControls.Visible = value;
                if (value)
                    tlp.Height = pnlBottomControls.Top;
                else
                    tlp.Height = ClientRectangle.Height;
            }
        }

        public bool IncludedReadOnly
        {
            get
            {
                return dtg.Columns["colInclude"].ReadOnly;
            }
            set
            {
                dtg.Columns["colInclude"].ReadOnly = value;
            }
        }
        public bool IncludedVisible
        {
            get
            {
                return dtg.Columns["colInclude"].Visible;
            }
            set
            {
                dtg.Columns["colInclude"].Visible = value;
            }
        }


        public bool ExecuteReadOnly
        {
            get
            {
                return dtg.Columns["colExecute"].ReadOnly;
            }
            set
            {
                dtg.Columns["colExecute"].ReadOnly = value;
            }
        }

        /// <summary>
        /// Changing Enabled does not raise CheckedChanged, so the handler is called directly to
        /// refresh editability and reload the index. Disabling also disables the paste, remove and
        /// distribute controls and the new-row line; enabling does not re-enable them here.
        /// </summary>
        public bool EditEnabled
        {
            get
            {
                return chkEdit.Enabled;
            }

            set
            {
                if (chkEdit.Enabled != value)
                {
                    chkEdit.Enabled = value;
                    chkEdit_CheckedChanged(null, null);
                }

                if (!value)
                {
                    chkDistributeWeight.Enabled = value;
                    btnPaste.Enabled = value;
                    btnRemoveStocks.Enabled = value;
                    btnDistributeWeight.Enabled = value;
                }
                if (!value)
                    dtg.AllowUserToAddRows = false;
            }
        }

        public bool EditOrderQtysEnabled
        {
            get
            {
                return chkEditEffectiveQty.Enabled;
            }

            set
            {
                chkEditEffectiveQty.Enabled = value;
            }
        }

        public bool EffectiveParticipationVisible
        {
            get
            {
                return colEffectiveParticipation.Visible;
            }
            set
            {
                colEffectiveParticipation.Visible = value;
            }
        }

        /// <summary>
        /// Detaching the data source lets callers rebuild _stocks without the grid reacting to each
        /// individual change.
        /// </summary>
        public Boolean DtgConnected
        {
            get { return dtg.DataSource != null; }
            set
            {
                if (value)
                    dtg.DataSource = _stocks;
                else
                    dtg.DataSource = null;
            }
        }

        public string Index
        {
            get { return _originalIndexComp == null ? null : _originalIndexComp.IndexCode; }
            // A null value clears the composition but leaves the rows as they are. A code that
            // resolves to the composition object already loaded returns early, so nothing is
            // reloaded or recalculated.
            set
            {
                if (value == null)
                {
                    _originalIndexComp = null;
                    return;
                }

                IndexComposition x = GetIndexComposition(value);
                if (x == _originalIndexComp)
                    return;


                _originalIndexComp = x;

                // LoadIndex keeps each row's Included and Execute flags while editing is disabled,
                // and resets both to true while it is enabled.
                if (_loadIndexFromSignal )
                    LoadIndex(!chkEdit.Enabled);

                if (_originalIndexComp != null)
                {
                    UpdateCalculations();
                    UpdateTotalAndParticipations();
                }

                // Rows are sorted only when no edit is under way and at least one participation
                // exceeds 0.00001. With all participations at zero the current order is kept, and
                // CompParticipation keeps the total row first.
                if (!dtg.IsCurrentCellInEditMode && !chkEdit.Checked && !chkEditEffectiveQty.Checked)
                {
                    Boolean sortByParticipation = false;

                    foreach (UiIndexStock stock in _stocks)
                    {
                        if (stock.Participation > 0.00001)
                        {
                            sortByParticipation = true;
                            break;
                        }
                    }

                    if (sortByParticipation)
                        _stocks.Sort(CompParticipation);
                }

                // A pending paste or removal takes a new snapshot of the reloaded rows as copies,
                // so its undo returns to the reloaded values; the removal label is then
                // recomputed.
                if (_stocksBeforePasteOrRemove != null)
                {
                    SaveStocks(true);
                    Double d = RemovedPartic;
                }
            }
        }

        public IndexComposition OriginalIndexComp
        {
            get { return _originalIndexComp; }
            set { _originalIndexComp = value; }
        }

        /// <summary>
        /// Sums close price times theoretical quantity. With no rows it uses the composition;
        /// otherwise it uses the included rows. Example: two included stocks with closes 10 and 20
        /// and quantities 100 and 50 give 10 x 100 + 20 x 50 = 2000. Symbols without price info are
        /// skipped and reported in a single log entry, only the first time.
        /// </summary>
        public double RefIndexClosePrice
        {
            get
            {
                var error = new List<string>();
                double result = 0;
                if (_stocks == null || _stocks.Count == 0)
                {
                    if (_originalIndexComp == null)
                        return result;

                    foreach (IndexStock stock in _originalIndexComp.IndexStocks)
                    {
                        var priceInfo = DataManager.GetPriceInfo(stock.Symbol);
                        if (priceInfo == null)
                        {
                            error.Add(stock.Symbol);
                            continue;
                        }
                        result += priceInfo.ClosePrice * stock.TheoricalQty;
                    }
                    
                    if (error.Any() && !_closePriceNotFoundErrorPrinted)
                    {
                        Log.CriticalError(Print.PluralFormat(Resources.ClosePxNotFoundWhenCalculatingIndex,
                                                             error.Count, 
                                                             Print.PrintEnumerable(error, ","),
                                                             _originalIndexComp.IndexCode,
                                                             _originalIndexComp.IndexStocks.Count));

                        _closePriceNotFoundErrorPrinted = true;
                    }

                    return result;
                }
                
                foreach (UiIndexStock stock in _stocks)
                {
                    if (!stock.Included)
                        continue;

                    var priceInfo = DataManager.GetPriceInfo(stock.Symbol);
                    if (priceInfo == null)
                    {
                        error.Add(stock.Symbol);
                        continue;
                    }

                    result += priceInfo.ClosePrice * stock.TheoreticalQty;
                }

                if (error.Any() && !_closePriceNotFoundErrorPrinted)
                {
                    Log.CriticalError(Print.PluralFormat("Close prices for {0} / {2} symbols not found when calculating index: {1}", 
                                                         error.Count, Print.PrintEnumerable(error, ","), _stocks.Count));
                    
                    _closePriceNotFoundErrorPrinted = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Reference index price taken from the original composition only, ignoring grid edits and
        /// exclusions. Stocks without a nonzero close are left out of the sum and logged on every
        /// call. It is the denominator of the participations in UpdateTotalAndParticipations and
        /// the base of UpdateTheoreticalQtyFromParticipation.
        /// </summary>
        public double RefOrigIndexClosePx
        {
            get
            {
                double result = 0;

                if (_originalIndexComp == null)
                    return 0;

                foreach (IndexStock stock in _originalIndexComp.IndexStocks)
                {
                    PriceInfo priceInfo = DataManager.GetPriceInfo(stock.Symbol);
                    if (priceInfo == null || priceInfo.ClosePrice == 0)
                        Log.Error("Close price for '{0}' not found when calculating original '{1}' index price",
                                  stock.Symbol, _originalIndexComp.IndexCode);
                    else
                        result += priceInfo.ClosePrice * stock.TheoricalQty;
                }

                return result;
            }
        }

        /// <summary>
        /// Index prices built from strategy values rather than close prices, through
        /// GetCalculatedIndexPrice. The first one uses the side set through IndexSide.
        /// </summary>
        public double CalculatedIndexBuyOrSellPrice { get { return GetCalculatedIndexPrice(_indexSide); } }
        public double CalculatedIndexTradePrice { get { return GetCalculatedIndexPrice(OrderSide.Trade); } }

        /// <summary>
        /// Symbols of the rows that are not included, skipping the total row and rows without a
        /// symbol. A fresh set is built on each read.
        /// </summary>
        public LorraLin.Common.Containers.ISet<String> ExcludedStocks
        {
            get
            {
                var result = new DictionarySet<string>();
                foreach (var s in _stocks)
                {
                    if (s == _totalIndexStock || s.Included)
                        continue;

                    if (s.Symbol == null)
                        continue;

                    result.Set(s.Symbol);
                }
                return result;
            }
        }
        public LorraLin.Common.Containers.ISet<String> NoExecuteStocks
        {
            get
            {
                var result = new DictionarySet<string>();
                foreach (var s in _stocks)
                {
                    if (s == _totalIndexStock || s.Execute)
                        continue;

                    if (s.Symbol == null)
                        continue;

                    result.Set(s.Symbol);
                }
                return result;
            }
            // Starts at 1 to pass over the total row, which UpdateTotalAndParticipations keeps at
            // index 0. A row's Execute becomes true exactly when its symbol is absent from value,
            // and only rows that change are reset in the binding.
            set
            {
                for (Int32 i = 1; i < _stocks.Count; i ++)
                {
                    UiIndexStock s = _stocks[i];
                    Boolean execute = !value.Contains(s.Symbol); 
                    if (s.Execute != execute)
                    {
                        s.Execute = execute;
                        _stocks.ResetItem(i);
                    }
                }
            }
        }

        public IList<UiIndexStock> Stocks
        {
            get
            {
                // EndEdit commits any value still open in a grid editor before the rows are
                // copied. The returned list holds the row objects themselves, without the total
                // row.
                dtg.EndEdit();
                var result = new List<UiIndexStock>();
                foreach (UiIndexStock s in _stocks)
                {
                    if (s != _totalIndexStock)
                        result.Add(s);
                }
                return result;
            }
            set
            {
                // The grid is detached while the list is refilled with copies of the given stocks,
                // so later edits here do not touch the caller's objects. The total row is cleared
                // with the rest and put back by UpdateTotalAndParticipations.
                dtg.DataSource = null;
                _stocks.Clear();

                foreach (UiIndexStock s in value)
                    _stocks.Add(new UiIndexStock(s));

                Log.Trace("Stocks added: {0}", _stocks);

                dtg.DataSource = _stocks;
                _stocks.ResetBindings();

                UpdateCalculations();
                UpdateTotalAndParticipations();

                // A pending paste or removal takes a new snapshot of these rows, so its undo
                // returns to them.
                if (_stocksBeforePasteOrRemove != null)
                {
                    SaveStocks(true);
                }

                Double d = RemovedPartic;
            }
        }

        public double QtyMultiplier
        {
            get
            {
                return _qtyMultiplier;
            }
            set
            {
                _qtyMultiplier = value;
                UpdateCalculations();
            }
        }

        public IEscapeCloseableForm ParentFrmOrder
        {
            get
            {
                return _parentFrmOrder;
            }
            set
            {
                _parentFrmOrder = value;
            }
        }

        public IStrategyValueRequest StrategyValueRequest
        {
            get
            {
                return _strategyValueRequest;
            }
            set
            {
                _strategyValueRequest = value;
                // FrmIndexStocks_FormClosed removes this handler from whichever request is current
                // when the form closes.
                _strategyValueRequest.AllStrategyValuesUpdated += OnStrategyValuesUpdated;
            }
        }
        public OrderSide IndexSide
        {
            get
            {
                return _indexSide;
            }
            set
            {
                _indexSide = value;
                // Effective quantities are recalculated before the header changes. Buy and any
                // unlisted side label the adder column as a subtraction, and Sell labels it as an
                // addition.
                UpdateCalculations();

                switch (value)
                {
                    case OrderSide.Buy:
                    default:
                        colAdder.HeaderText = Resources.SubtractPxAbrev6;
                        break;
                    case OrderSide.Sell:
                        colAdder.HeaderText = Resources.AddToPxAbrev8;
                        break;
                }
            }
        }
        public bool AdderColumnVisible
        {
            get
            {
                return colAdder.Visible;
            }
            set
            {
                colAdder.Visible = value;
            }
        }

        public RoundingOptions RoundOption
        {
            get
            {
                return _roundOption;
            }

            set
            {
                _roundOption = value;
                UpdateCalculations();
            }
        }

        public Boolean IncreazeZeroQty
        {
            get
            {
                return _increazeZeroQty;
            }
            set
            {
                _increazeZeroQty = value;
            }
        }

        public int NumStocksIncreasedFromZero
        {
            get
            {
                return _numStocksIncreasedFromZero;
            }

            set
            {
                _numStocksIncreasedFromZero = value;
            }
        }

        /// <summary>
        /// Sets the flag on every non-total row whose symbol is exactly equal, without refreshing
        /// the bindings or the calculations.
        /// </summary>
        public void SetStockIncluded(string symbol, bool included)
        {
            foreach (UiIndexStock s in _stocks)
                if (s != _totalIndexStock && s.Symbol == symbol)
                    s.Included = included;
        }

        /// <summary>
        /// Recomputes the derived values of every row, then the total row, then refreshes the
        /// bindings and the frozen rows and raises CalculationsUpdated. It returns at once when
        /// _selfUpdate is already held, which happens when grid events fire during its own writes
        /// or those of UpdateTotalAndParticipations.
        /// </summary>
        public void UpdateCalculations()
        {
            if (_selfUpdate.Locked)
                return;

            int qtyBecomeMin = 0;
            using (_selfUpdate.CreateLock())
            {
                // Distribution can rewrite theoretical quantities and participations, so it runs
                // before the effective values are derived from them.
                var distributeWeight = false;
                if (DistributeWeight)
                {
                    distributeWeight = DistributeWeights();
                }


                // Row values are left alone while a cell editor is open, so the value being typed
                // is not overwritten. The total row and the notifications below still update.
                if (!dtg.IsCurrentCellInEditMode)
                {
                    // The index close is read once before the loop, so rows written in the loop do
                    // not change it within this pass.
                    Double closePx = RefIndexClosePrice;

                    for (Int32 i = 0; i < _stocks.Count; i++)
                    {
                        UiIndexStock s = _stocks[i];
                        if (s == _totalIndexStock)
                            continue;

                        if (s == null)
                        {
                            Log.Error("Null stock on item #{0} of FrmIndexStocks", i);
                            continue;
                        }

                        // Effective quantities are derived unless the user is editing them. A row
                        // whose EffectiveQty is Double.MinValue is derived even in that mode.
                        if (!chkEditEffectiveQty.Checked || s.EffectiveQty == Double.MinValue)
                        {
                            Double effectiveQty = s.TheoreticalQty * _qtyMultiplier;

                            // Rounding example with a round lot of 100 and a quantity of 130 x 1:
                            // nearest gives 100, up gives 200 and down gives 100. A stock with no
                            // StockInfo keeps the unrounded value and is not raised from zero.
                            if (_roundOption != RoundingOptions.NoRounding)
                            {
                                StockInfo info = DataManager.GetInfo(s.Symbol);
                                if (info != null)
                                {
                                    switch (_roundOption)
                                    {
                                        case RoundingOptions.RoundToNearest:
                                            effectiveQty = Math.Round(effectiveQty / info.RoundLot) * info.RoundLot;
                                            break;
                                        case RoundingOptions.RoundUp:
                                            effectiveQty = Math.Ceiling(effectiveQty / info.RoundLot) * info.RoundLot;
                                            break;
                                        case RoundingOptions.RoundDown:
                                            effectiveQty = Math.Floor(effectiveQty / info.RoundLot) * info.RoundLot;
                                            break;
                                        default:
                                            {
                                                Log.Error("Invalid _roundOption in FrmIndexStocks: " + _roundOption.ToString());
                                                break;
                                            }
                                    }

                                    // With rounding down, 40 becomes 0 and is then raised to one
                                    // lot, 100, which counts the row in qtyBecomeMin.
                                    if (_increazeZeroQty && effectiveQty < 0.00001)
                                    {
                                        effectiveQty += info.RoundLot;
                                        qtyBecomeMin++;
                                    }
                                }
                            }
                            else
                            {
                                // Without rounding the floor is one unit, so an effective quantity
                                // of 0.4 becomes 1.
                                if (_increazeZeroQty && effectiveQty < 1)
                                {
                                    effectiveQty = 1;
                                    qtyBecomeMin++;
                                }
                            }

                            s.EffectiveQty = effectiveQty;
                        }

                        // In edit mode, or with distribution shown and ticked, effective
                        // participation is close times the current theoretical quantity, for
                        // example 25 x 20 = 500. Without a nonzero close both participations are
                        // set to zero.
                        if (chkEdit.Checked || (chkDistributeWeight.Visible && chkDistributeWeight.Checked))
                        {
                            var priceInfo = DataManager.GetPriceInfo(s.Symbol);
                            if (priceInfo != null && priceInfo.ClosePrice != 0)
                            {
                                s.ClosePx = priceInfo.ClosePrice;
                                s.EffectiveParticipation = priceInfo.ClosePrice * s.TheoreticalQty;
                                s.EffectiveParticipationTooltip = String.Format("{0:N2} x {1:N2} = ClosePx x TheorQty", priceInfo.ClosePrice, s.TheoreticalQty);
                            }
                            else
                            {
                                s.EffectiveParticipation = 0;
                                s.Participation = 0;

                                s.EffectiveParticipationTooltip = "<no close px>";
                                s.ParticipationTooltip = "<no close px>";
                            }
                        }
                        else
                        {
                            // In the plain view theoretical quantities go back to the
                            // composition's values, and effective participation is the
                            // participation percent of the index close: 10 % of 5000 gives 500.
                            s.TheoreticalQty = GetOriginalTheoreticalQty(s.Symbol);

                            s.EffectiveParticipation = s.Participation * 0.01 * closePx;
                            s.EffectiveParticipationTooltip = String.Format("{0:N4} x {1:N2} = Part (%) x IndexPx",
                                                                           s.Participation, closePx);
                        }
                    }
                }

                // Number of rows raised from zero in this pass, readable through
                // NumStocksIncreasedFromZero.
                _numStocksIncreasedFromZero = qtyBecomeMin;

                UpdateTotalAndParticipations();
                
                // Bindings are reset only when the grid lacks focus. dtg_Leave signals another
                // recalculation when focus leaves the grid.
                if (!dtg.Focused)
                    _stocks.ResetBindings();

                UpdateFrozenRows();
                CalculationsUpdated();
            }
        }

        /// <summary>
        /// Moves the weight of excluded stocks onto the included ones through the external
        /// DistributeIndexWeight routine, recomputing theoretical quantities and weights. Returns
        /// true when rows changed, when the composition was reloaded, or when an exception was
        /// caught. Returns false when distribution is off, when the routine fails, or when nothing
        /// changed.
        /// </summary>
        private Boolean DistributeWeights()
        {
            if (!DistributeWeight)
                return false;

            try
            {
                List<String> symbols = new List<String>();
                List<Double> theoreticalQtys = new List<Double>();
                List<String> excSymbols = new List<String>();
                List<Double> closePrices = new List<Double>();

                List<Double> newWeights = new List<Double>();
                List<Double> newTheoreticalQtys = new List<Double>();

                Double closingIndex = 0;
                Double excIndex = 0;

                Boolean allExecute = false;

                foreach (UiIndexStock s in _stocks)
                {
                    if (s == _totalIndexStock)
                        continue;

                    symbols.Add(s.Symbol);
                    // Inputs use the composition's theoretical quantities, not the current grid
                    // values, so repeated runs start from the same base.
                    theoreticalQtys.Add(GetIndexCompStockTheorethicalQty(s.Symbol));

                    PriceInfo priceInfo = DataManager.GetPriceInfo(s.Symbol);
                    if (priceInfo != null)
                        closePrices.Add(priceInfo.ClosePrice);
                    else
                    {
                        // A missing price enters the calculation as 0 instead of dropping the
                        // symbol, which keeps the parallel lists aligned.
                        closePrices.Add(0);
                        Log.CriticalError(Resources.SecurityClosePxNotFound, s.Symbol);
                    }

                    if (!s.Included)
                        excSymbols.Add(s.Symbol);

                    // allExecute is set true as soon as any row has Execute false, and in that
                    // case the reload in the else branch below is skipped.
                    if (!s.Execute)
                        allExecute = true;
                }

                if (excSymbols.Count != 0)
                {
                    // The routine gets copies of the input lists and fills newWeights and
                    // newTheoreticalQtys, closingIndex and excIndex.
                    bool ok = WELTERIX.Common.Util.EFMath.DistributeIndexWeight(new List<string>(symbols), new List<double>(theoreticalQtys), new List<double>(closePrices), 
                                                                          new List<string>(excSymbols), 
                                                                          newWeights, ref closingIndex, ref excIndex, newTheoreticalQtys);

                    Log.Trace("EFMath.DistributeIndexWeight( [symbols,theoreticalQtys,closePrices]={0}  excSymbols={1}  OUT newWeights={2}  OUT closingIndex={3}  OUT excIndex={4}  OUT newTheoreticalQtys={5} ) = {6}",
                             Print.PrintInterleavedEnumerable(",", ";", "", symbols, theoreticalQtys, closePrices),
                             Print.PrintEnumerable(excSymbols, ","), newWeights, closingIndex, excIndex, Print.PrintEnumerable(newTheoreticalQtys, ","),
                             ok);

                    if (!ok)
                    {
                        Log.Error(Resources.ErrorDistributingWeights);
                        return false;
                    }

                    Boolean updated = false;

                    try
                    {
                        // Results are consumed in order, one entry per included row, so this loop
                        // relies on the routine returning values for the included symbols in grid
                        // order. An exception partway through is caught and logged, and the rows
                        // before it keep their new values.
                        Int32 i = 0;
                        foreach (UiIndexStock stock in _stocks)
                        {
                            if (stock != _totalIndexStock && stock.Included)
                            {
                                if (stock.TheoreticalQty != newTheoreticalQtys[i] ||
                                    stock.Participation != newWeights[i])
                                    updated = true;
                                
                                stock.TheoreticalQty = newTheoreticalQtys[i];
                                stock.Participation = newWeights[i];
                                i++;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Exception(Resources.ErrorDistributingWeights, ex);
                    }
                    
                    if (updated)
                        _stocks.ResetBindings();

                    return updated;
                }
                else
                {
                    // With nothing excluded and every row executing, the composition is reloaded,
                    // which restores its original quantities and weights.
                    if (!allExecute)
                    {
                        LoadIndex(false);
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Exception(Resources.ErrorDistributingWeights, ex);
                return true;
            }
        }

        /// <summary>
        /// Sort order puts the total row first, then descending participation, with ties broken by
        /// descending effective quantity. Example: participations 5, 8 and 8 with effective
        /// quantities 100, 50 and 200 sort as (8, 200), (8, 50), (5, 100).
        /// </summary>
        public int CompParticipation(UiIndexStock a, UiIndexStock b)
        {
            if (a == _totalIndexStock)
            {
                if (b != _totalIndexStock)
                    return -1;
                return 0;
            }
            if (b == _totalIndexStock)
                return 1;

            if (a.Participation < b.Participation)
                return 1;
            if (a.Participation > b.Participation)
                return -1;
            if (a.EffectiveQty < b.EffectiveQty)
                return 1;
            if (a.EffectiveQty > b.EffectiveQty)
                return -1;
            return 0;

        }

        public void SortByParticipation()
        {
            dtg.Sort(colParticipation, ListSortDirection.Descending);
        }

        /// <summary>
        /// Uses an exact, case-sensitive match, and returns the total row if its label text is
        /// passed.
        /// </summary>
        public UiIndexStock GetStockBySymbol(string symbol)
        {
            foreach (UiIndexStock s in _stocks)
                if (s.Symbol == symbol)
                    return s;

            return null;
        }

        #endregion Public Members

        #region Private Methods

        /// <summary>
        /// Rebuilds the rows from _pastedText using the current import options, so it can run again
        /// whenever an option changes. Each run compares against _stocksBeforePasteOrRemove to find
        /// added and missing symbols. Each line must be a symbol and a number separated by a single
        /// tab. Format errors abort before any row changes; number and price errors are collected,
        /// the rows are still built, and all errors are shown at the end.
        /// </summary>
        private void ProcessPaste()
        {
            // Import works in edit mode, where participations are derived from quantities and
            // prices.
            chkEdit.Checked = true;

            SeparatorStringBuilder errsb = new SeparatorStringBuilder(Environment.NewLine);

            CultureInfo currentCulture = DataItem<CultureInfo>.GetSelectedItem(cmbNumberFormat);
            List<tuple<string, string>> newStocks =
                new List<tuple<string, string>>();

            // Splitting on '\n' and trimming '\r' and trailing spaces accepts both Windows and
            // Unix line ends; blank lines are ignored.
            string[] lines = _pastedText.Split('\n');
            for (int index = 0; index < lines.Length; index++)
            {
                string ln = lines[index].TrimEnd('\r', ' ');

                if (ln.Length == 0)
                    continue;

                string[] columns = ln.Split('\t');
                // A line with three tab-separated fields is reported with its 1-based line number,
                // its column count and the expected count of 2.
                if (columns.Length != 2)
                {
                    errsb.Append(Print.PluralFormat(Resources.InvalidColumnCountInLine, (Int32)index + 1, columns.Length, 2, ln));
                    continue;
                }

                try
                {
                    string symbol = columns[0];
                    string text = columns[1];
                    newStocks.Add(tuple.Make(symbol, text));
                }
                catch (Exception ex)
                {
                    Log.Exception("Unexpected error processing pasted line '{0}'", ex, ln);
                }

            }

            // Any malformed line stops the import here, before the grid is cleared.
            if (errsb.Length != 0)
            {
                MessageBox.Show(this, errsb.ToString(), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            var lostSymbols = new List<string>();
            var newSymbols = new List<string>();
            // Lost symbols are saved stocks absent from the paste, and new symbols are pasted ones
            // absent from the saved list. Both comparisons are case-sensitive.
            foreach (var oldStock in _stocksBeforePasteOrRemove)
            {
                if (oldStock == _totalIndexStock)
                    continue;

                var found = newStocks.Any(t => t.First == oldStock.Symbol);
                if (!found)
                {
                    lostSymbols.Add(oldStock.Symbol);
                }
            }

            foreach (var t in newStocks)
            {
                var symbol = t.First;
                var found = _stocksBeforePasteOrRemove.Any(s => s.Symbol == symbol);
                if (!found)
                {
                    newSymbols.Add(symbol);
                }
            }

            // The checkbox is one line tall by default and grows to two lines when its text, with
            // the lost symbols appended, is wider than the control.
            chkRemoveNonImportedSymbols.Height = 18;
            if (lostSymbols.Count != 0)
            {
                lostSymbols.Sort();
                chkRemoveNonImportedSymbols.Height = 18;
                chkRemoveNonImportedSymbols.Text = Print.PluralFormat("{0} ({1} {PLURAL:1:" + Resources.StockSingularPlural + "}: {2})", _chkRemoveNonImportedSymbolsOriginalText, lostSymbols.Count, Print.PrintEnumerable(lostSymbols, ", "));

                Size sz = chkRemoveNonImportedSymbols.PreferredSize;
                if (sz.Width > chkRemoveNonImportedSymbols.Width)
                    chkRemoveNonImportedSymbols.Height = 30;
            }
            else
            {
                chkRemoveNonImportedSymbols.Text = string.Format("{0} (0 {1})", _chkRemoveNonImportedSymbolsOriginalText, Resources.StockSingular);
            }

            // When nothing is new, the added-symbols label collapses to zero height so it takes no
            // space in the flow panel.
            if (newSymbols.Count != 0)
            {
                newSymbols.Sort();
                lblAddedSymbols.Height = 13;
                lblAddedSymbols.Visible = true;
                lblAddedSymbols.Text = Print.PluralFormat(Resources.NumberOfNewStocks + ": {1}", newSymbols.Count, Print.PrintEnumerable(newSymbols, ", "));
            }
            else
            {
                lblAddedSymbols.Height = 0;
                lblAddedSymbols.Visible = false;
            }

            // Clearing also removes the total row, and UpdateCalculations puts it back through
            // UpdateTotalAndParticipations.
            _stocks.Clear();

            for (int index = 0; index < newStocks.Count; index++)
            {
                var t = newStocks[index];
                string symbol = t.First;

                // Group separators are stripped before parsing. Under en-US, 1,234.5 becomes
                // 1234.5; under pt-BR, 1.234,5 becomes 1234,5, which is read as 1234.5.
                string groupSep = currentCulture.NumberFormat.NumberGroupSeparator;
                t.Second = t.Second.Replace(groupSep, "");

                double value;
                // A failed parse leaves value at 0 and records an error, but the row is still
                // added.
                if (!Double.TryParse(t.Second, NumberStyles.Float, currentCulture, out value))
                {
                    errsb.AppendFormat(Resources.ParsedStringIsNotValidFloatUseSeparators, t.Second, currentCulture.NumberFormat.NumberDecimalSeparator, groupSep);
                }

                double theoQty = 0;
                double participation = 0;
                // The selected radio button decides whether the number is a theoretical quantity
                // or a participation percent, and the other field starts at 0.
                bool imporetedAsTheoQty = rbtTheoreticalQty.Checked;
                if (imporetedAsTheoQty)
                    theoQty = value;

                var sas = new UiIndexStock(symbol, theoQty, participation, true);

                double bb = DataManager.GetClosePrice(symbol);

                // A close of Double.MinValue from GetClosePrice marks an unknown symbol or a
                // missing close. The row is kept, with that value as its ClosePx.
                if (bb == Double.MinValue)
                {
                    errsb.AppendFormat(Resources.InvalidSymbolOrClosePxNotFoundInLine, symbol, index + 1);
                }

                if (!imporetedAsTheoQty)
                    sas.Participation = value;

                sas.ClosePx = bb;
                _stocks.Add(sas);

                Log.Trace("ProcessPaste.Stocks added: {0}", _stocks);

                // Rows imported as participation have no quantity yet, so it is derived: 10 % of
                // an index close of 5000, at a stock close of 25, gives 20.
                if (sas.TheoreticalQty == 0)
                    UpdateTheoreticalQtyFromParticipation(sas);
            }

            // When they are kept, non-imported stocks are appended after the pasted ones, reusing
            // the saved objects.
            if (!chkRemoveNonImportedSymbols.Checked)
            {
                for (Int32 i = 0; i < _stocksBeforePasteOrRemove.Count; i++)
                {
                    var ins = _stocksBeforePasteOrRemove[i];
                    if (lostSymbols.Contains(ins.Symbol))
                        _stocks.Add(ins);

                    Log.Trace("ProcessPaste.notImportedStocks Stocks added: {0}", _stocks);
                }
            }

            UpdateCalculations();

            DistributeWeights();

            if (StockSymbolsUpdated != null)
                StockSymbolsUpdated();

            if (errsb.Length != 0)
            {
                MessageBox.Show(this, errsb.ToString(), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        #endregion Private Members

        #region Control Callbacks

        private void btnPaste_Click(object sender, EventArgs e)
        {
            // Non-text clipboard content is reported with the data object's description, and
            // nothing else changes.
            if (!Clipboard.ContainsText())
            {
                MessageBox.Show(this, Resources.InvalidClipboardData + ":" +
                                      Environment.NewLine +
                                      Clipboard.GetDataObject().ToString(),
                                FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // Paste and remove stay locked until the import is confirmed or undone.
            _stocksPasted = true;
            btnPaste.Enabled = false;
            btnRemoveStocks.Enabled = false;
            flpImportOptions.Visible = true;

            _pastedText = Clipboard.GetText();

            // The snapshot is taken only once per import, so pasting again before confirming keeps
            // the original rows as the base. It stores references to the rows, not copies.
            if (_stocksBeforePasteOrRemove == null)
                SaveStocks(false);

            ProcessPaste();

            Log.Trace("FrmIndexStock - btnPaste.Clicked");
        }

        /// <summary>
        /// With clone false the snapshot shares the row objects, so later edits to those rows show
        /// in it. With clone true it holds independent copies.
        /// </summary>
        private void SaveStocks(bool clone)
        {
            var stocks = new List<UiIndexStock>(_stocks.Count);
            foreach (var s in _stocks)
            {
                if (!clone)
                    stocks.Add(s);
                else
                    stocks.Add(new UiIndexStock(s));
            }
            _stocksBeforePasteOrRemove = stocks;
        }

        /// <summary>
        /// Makes _stocks match the snapshot position by position: extra rows are trimmed, the rest
        /// are overwritten, and missing ones are appended. Each restored row is a fresh copy, so
        /// the snapshot stays unchanged for another undo. Example: 5 current rows against 3 saved
        /// ones drop 2 rows and replace the other 3.
        /// </summary>
        private void RestoreStocks()
        {
            _stocksPasted = false;

            while (_stocks.Count > _stocksBeforePasteOrRemove.Count)
                _stocks.RemoveAt(_stocks.Count - 1);

            for (Int32 i = 0; i < _stocks.Count; i++)
                _stocks[i] = Clone(_stocksBeforePasteOrRemove[i]);

            while (_stocksBeforePasteOrRemove.Count > _stocks.Count)
                _stocks.Add(Clone(_stocksBeforePasteOrRemove[_stocks.Count]));

            Log.Trace("RestoreStocks - Stocks added: {0}", _stocks);

            if (StockSymbolsUpdated != null)
                StockSymbolsUpdated();
        }

        /// <summary>
        /// The total row is returned as the same object, so _totalIndexStock still identifies it
        /// after a restore.
        /// </summary>
        UiIndexStock Clone(UiIndexStock s)
        {
            if (s == _totalIndexStock)
                return s;
            return new UiIndexStock(s);
        }

        private void flpPasteOptions_VisibleChanged(object sender, EventArgs e)
        {
            if (PasteOptionsVisibleChanged != null)
                PasteOptionsVisibleChanged(this);
        }


        /// <summary>
        /// Grid editability depends on this panel, because UpdateDtgEdit turns off symbol, quantity
        /// and participation editing while it is shown.
        /// </summary>
        private void pnlRemoveStock_VisibleChanged(object sender, EventArgs e)
        {
            if (RemoveStockVisibleChanged != null)
                RemoveStockVisibleChanged(this);

            UpdateDtgEdit();
            dtg.Refresh();
        }

        /// <summary>
        /// These option handlers run the import again only while its panel is shown. OnLoad changes
        /// the same controls while the panel is hidden, so the handlers do nothing then.
        /// </summary>
        private void cmbNumberFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (flpImportOptions.Visible)
                ProcessPaste();
        }

        private void rbtTheoreticalQty_CheckedChanged(object sender, EventArgs e)
        {
            if (flpImportOptions.Visible)
                ProcessPaste();
        }

        private void rbtParticipation_CheckedChanged(object sender, EventArgs e)
        {
            if (flpImportOptions.Visible)
                ProcessPaste();

        }

        private void chkRemoveNonImportedSymbols_CheckedChanged(object sender, EventArgs e)
        {
            if (flpImportOptions.Visible)
                ProcessPaste();
        }

        private void btnConfirmImport_Click(object sender, EventArgs e)
        {
            // Confirming keeps the imported rows and drops the snapshot.
            EndImport();
            Log.Trace("FrmIndexStock - btnConfirmImport.Clicked");
        }

        private void btnUndoImport_Click(object sender, EventArgs e)
        {
            // The restore has to run before EndImport, which clears the snapshot.
            RestoreStocks();
            EndImport();
            Log.Trace("FrmIndexStock - btnUndoImport.Clicked");
        }

        /// <summary>
        /// Clears any pending snapshot, whether it comes from a paste or a removal. LoadIndex calls
        /// this as well.
        /// </summary>
        private void EndImport()
        {
            _pastedText = null;
            _stocksBeforePasteOrRemove = null;
            flpImportOptions.Visible = false;

            btnPaste.Enabled = true;
            btnRemoveStocks.Enabled = true;
        }

        /// <summary>
        /// Sums the participation of every row whose symbol matches a listed removed symbol,
        /// ignoring case, and writes the sum into the removal label; sums below 0.00001 show the
        /// bare caption. Example: removed stocks at 3.2 and 1.8 give 5, shown as Part=5.0000 under
        /// en-US. Several callers read it only for this label update.
        /// </summary>
        Double RemovedPartic
        {
            get
            {
                Double result = 0;
                foreach (String s in lstStocksToRemove.Items)
                {
                    Boolean found = false;
                    foreach (UiIndexStock stock in _stocks)
                    {
                        if (String.Compare(s, stock.Symbol, true) == 0)
                        {
                            result += stock.Participation;
                            found = true;
                        }
                    }
                    if (!found)
                        Log.Error("Removed stock '{0}' was not found on current index", s);
                }

                if (result < 0.00001)
                    lblRemoveStocks.Text = Resources.RemoveStocks;
                else
                    lblRemoveStocks.Text = Resources.RemoveStocks+" (Part=" + result.ToString("N4") + ")";

                return result;
            }
        }


        private void btnConfirmRedist_Click(object sender, EventArgs e)
        {
            // Confirming keeps the redistributed values, and only the panel and its work lists are
            // cleared.
            btnPaste.Enabled = true;
            btnRemoveStocks.Enabled = true;
            pnlRemoveStock.Visible = false;
            _stocksToReceivePart.Clear();
            lstStocksToRemove.Items.Clear();

            Log.Trace("FrmIndexStock - btnConfirmRedist.Clicked");
        }

        private void btnUndoRedist_Click(object sender, EventArgs e)
        {
            btnPaste.Enabled = true;
            btnRemoveStocks.Enabled = true;
            pnlRemoveStock.Visible = false;

            // Undo copies the flags, participation and theoretical quantity from the snapshot back
            // onto the rows at the same positions.
            Copy(_stocksBeforePasteOrRemove, _stocks);
            _stocks.ResetBindings();

            _stocksToReceivePart.Clear();
            lstStocksToRemove.Items.Clear();

            Log.Trace("FrmIndexStock - btnUndoRedist.Clicked");
        }

        /// <summary>
        /// Copies field by field over the shorter of the two lengths, leaving rows beyond it
        /// untouched. Effective values are left for the next recalculation.
        /// </summary>
        void Copy(IList<UiIndexStock> fromList, SortableBindingList<UiIndexStock> toList)
        {
            Int32 count = Math.Min(fromList.Count, toList.Count);

            for (Int32 i = 0; i < count; i++)
            {
                UiIndexStock f = fromList[i];
                UiIndexStock t = toList[i];

                t.Included = f.Included;
                t.Execute = f.Execute;
                t.Participation = f.Participation;
                t.TheoreticalQty = f.TheoreticalQty;
            }
        }

        private void btnRemoveStocks_Click(object sender, EventArgs e)
        {
            // The snapshot is a copy, so edits made during removal do not alter it. Edit mode is
            // turned on before the panel is shown.
            SaveStocks(true);

            chkEdit.Checked = true;

            btnPaste.Enabled = false;
            btnRemoveStocks.Enabled = false;
            pnlRemoveStock.Visible = true;
            cmbStockToRemove.ForceFillItems();
            cmbStockToReceivePart.ForceFillItems();

            Log.Trace("FrmIndexStock - btnRemoveStocks.Clicked");
        }

        private void btnAddStockToRemove_Click(object sender, EventArgs e)
        {
            // Matches the typed symbol against the rows ignoring case. The first match is marked
            // excluded and not executed and is listed once; an unknown symbol shows a message.
            String symbol = cmbStockToRemove.Text;
            for (Int32 i = 0; i  < _stocks.Count; i ++)
            {
                UiIndexStock s = _stocks[i];
                if (String.Compare(s.Symbol, symbol, true) == 0)
                {
                    s.Included = false;
                    if (!lstStocksToRemove.Items.Contains(s.Symbol))
                        lstStocksToRemove.Items.Add(s.Symbol);

                    s.Included = false;
                    s.Execute = false;
                    _stocks.ResetItem(i);

                    UpdateTotalAndParticipations();

                    Double d = RemovedPartic;
                    return;
                }
            }
            MessageBox.Show(this, String.Format(Resources.SymbolXNotFound, symbol), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Question);

            Log.Trace("FrmIndexStock - btnAddStockToRemove.Clicked");
        }

        private void btnAddStockToReceivePart_Click(object sender, EventArgs e)
        {
            // Only symbols present in the grid can receive participation, each of them once. A new
            // entry starts with weight 1 and a share computed from that weight.
            String sym = cmbStockToReceivePart.Text;
            foreach (UiIndexStock s in _stocks)
            {
                if (String.Compare(s.Symbol, sym, true) == 0)
                {
                    if (_stocksToReceivePart.Any(p => String.Compare(p.Symbol, sym, true) == 0))
                    {
                        MessageBox.Show(this, String.Format( Resources.SymbolXAlreadyAdded, sym), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    StockToReceivePart part = new StockToReceivePart();
                    part.Symbol = sym;
                    _stocksToReceivePart.Add(part);

                    RedistributeStocksToReceivePart();

                    return;
                }
            }
            MessageBox.Show(this, String.Format(Resources.SymbolXNotFound, sym), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            Log.Trace("FrmIndexStock - btnAddStockToReceive.Clicked");
        }


        /// <summary>
        /// Spreads the removed participation over the receiving stocks in proportion to their
        /// weights, on top of each stock's saved participation, and resets every other row to its
        /// saved participation. Example: with 5 removed and receivers A and B weighted 1 and 3, A
        /// gets 5 x 1 / 4 = 1.25 and B gets 5 x 3 / 4 = 3.75.
        /// </summary>
        void RedistributeStocksToReceivePart()
        {
            Double totalPartToReceive = 0;

            Double remPart = RemovedPartic;

            // First, sum the weights of all stocks that receive participation
            // and subtract the participations entered manually
            for (Int32 i = 0; i < _stocksToReceivePart.Count; i++)
            {
                StockToReceivePart p = _stocksToReceivePart[i];
                totalPartToReceive += p.ParticWeight;
                if ( !p.CalculateParticFromWeight )
                {
                    remPart -= p.ParticToAdd;
                }
            }

            // Manual amounts larger than the removed total leave nothing to spread, rather than a
            // negative amount.
            if (remPart < 0)
                remPart = 0;

            // Rows are matched to the snapshot by position, so the snapshot must exist and keep
            // the same order as the current rows.
            if (_stocksBeforePasteOrRemove == null)
            {
                Log.CriticalError("Saved stocks list is null ({0} stocks)", _stocks.Count);
                return;
            }
            for (Int32 i = 0; i < _stocks.Count; i++)
            {
                // then, set the new participation for every stock
                Boolean edited = false;
                
                UiIndexStock s = _stocks[i];
                for (Int32 j = 0; j < _stocksToReceivePart.Count; j++)
                {
                    StockToReceivePart p = _stocksToReceivePart[j];

                    if (String.Compare(p.Symbol, s.Symbol, true) == 0 && p.CalculateParticFromWeight)
                    {
                        // The sum of weights counts every receiver, including those whose amount
                        // was entered manually.
                        Double part = remPart * p.ParticWeight / totalPartToReceive;
                        // The share is stored rounded to 4 decimals, and only when it moved by
                        // more than 0.00001, which avoids resetting unchanged rows.
                        if (Math.Abs(part - p.ParticToAdd) > 0.00001)
                        {
                            p.ParticToAdd = Math.Round(part, 4);
                            _stocksToReceivePart.ResetItem(j);
                        }

                        if (_stocksBeforePasteOrRemove.Count <= i)
                        { 
                            Log.CriticalError("Stocks list has more elements than saved stocks list {0} > {1}", _stocks.Count, _stocksBeforePasteOrRemove.Count);
                        }
                        else if ( String.Compare(_stocksBeforePasteOrRemove[i].Symbol, s.Symbol, true) != 0 )
                        {
                            Log.CriticalError("Stocks list element is different than saved stocks list at element #{0}: {1} is different than {2}", j, s.Symbol, _stocksBeforePasteOrRemove[i].Symbol);
                        }
                        else
                        {
                            // The new participation is the saved participation plus the share, and
                            // the theoretical quantity is derived from it.
                            s.Participation = _stocksBeforePasteOrRemove[i].Participation + p.ParticToAdd;
                            UpdateTheoreticalQtyFromParticipation(i);

                            _stocks.ResetItem(i);
                            edited = true;
                        }
                    }
                }
                // A row that no longer receives, for example after its receiver entry was deleted,
                // goes back to its saved participation.
                if (!edited && _stocksBeforePasteOrRemove != null && i < _stocksBeforePasteOrRemove.Count && Math.Abs(s.Participation - _stocksBeforePasteOrRemove[i].Participation) > 0.00001)
                {
                    s.Participation = _stocksBeforePasteOrRemove[i].Participation;
                    UpdateTheoreticalQtyFromParticipation(i);

                    _stocks.ResetItem(i);
                }
            }

            UpdateTotalAndParticipations();
        }

        /// <summary>
        /// Parses with the current culture, and unparseable text changes nothing here. A valid
        /// amount or weight is stored and the redistribution runs again at once.
        /// </summary>
        private void dtgStocksToReceivePart_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            DataGridViewRow row = dtgStocksToReceivePart.Rows[e.RowIndex];
            DataGridViewColumn col = dtgStocksToReceivePart.Columns[e.ColumnIndex];

            StockToReceivePart item = (StockToReceivePart)row.DataBoundItem;

            switch (col.DataPropertyName)
            {
                case "ParticToAdd":
                    Double partic;
                    if (Double.TryParse(e.Value.ToString(), out partic))
                    {
                        item.ParticToAdd = partic;
                        RedistributeStocksToReceivePart();
                    }
                    break;

                case "ParticWeight":
                    Double weight;
                    if (Double.TryParse(e.Value.ToString(), out weight))
                    {
                        item.ParticWeight = weight;
                        RedistributeStocksToReceivePart();
                    }
                    break;
            }

        }

        private void lstStocksToRemove_KeyDown(object sender, KeyEventArgs e)
        {
            switch(e.KeyCode)
            {
                case Keys.Delete:
                    if (lstStocksToRemove.SelectedIndex != -1 )
                    {
                        // Removing a symbol from the list recomputes the removal label and the
                        // totals.
                        lstStocksToRemove.Items.RemoveAt(lstStocksToRemove.SelectedIndex);
                        Double d = RemovedPartic;
                        UpdateTotalAndParticipations();
                    }
                    break;
            }
        }

        private void dtgStocksToReceivePart_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    if (dtgStocksToReceivePart.SelectedCells.Count != 0 && !dtgStocksToReceivePart.CurrentCell.IsInEditMode)
                    {
                        // Selected cells are reduced to distinct rows, which are removed from the
                        // highest index down so earlier removals do not shift later ones: cells in
                        // rows 1, 3 and 3 remove row 3, then row 1. Nothing happens while a cell
                        // is being edited.
                        List<int> rows = new List<int>(dtgStocksToReceivePart.SelectedCells.Count);
                        foreach (DataGridViewCell cell in dtgStocksToReceivePart.SelectedCells )
                            rows.Add(cell.RowIndex);

                        rows.Sort();
                        foreach(int rowIndex in rows.Distinct().Reverse())
                        {
                            _stocksToReceivePart.RemoveAt(rowIndex);
                        }

                        RedistributeStocksToReceivePart();
                    }
                    break;
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Supplies the symbol combos with the current grid symbols, sorted, without the total row.
        /// </summary>
        ICollection<string> EnumerateIndexStockSymbols(object userData)
        {
            var list = new List<string>(_stocks.Count);
            foreach (UiIndexStock s in _stocks)
            {
                if (s == _totalIndexStock)
                    continue;
                list.Add(s.Symbol);
            }
            list.Sort();
            return list;
        }

        /// <summary>
        /// Fills the number format list with a pt-BR and an en-US entry, each paired with a sample
        /// number formatted in that culture, and selects the first. It reads the designer texts,
        /// sets the title, and ticks the import target whose radio button Tag equals the value
        /// saved in the user configuration.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);


            var cultures = new List<CultureInfo>();
            cultures.Add(CultureInfo.GetCultureInfo("pt-BR"));
            cultures.Add(CultureInfo.GetCultureInfo("en-US"));

            foreach (CultureInfo c in cultures)
                cmbNumberFormat.Items.Add(new DataItem<CultureInfo>(c, 2000.56.ToString("N2", c)));

            cmbNumberFormat.SelectedIndex = 0;


            ResourceManager r = new ResourceManager(typeof(FrmIndexStocks));
            _chkRemoveNonImportedSymbolsOriginalText = r.GetString("chkRemoveNonImportedSymbols.Text");
            _lblIndexStocksText = r.GetString("lblIndexStocks.Text");



            UpdateTitle();

            // load selected target column
            string attribute = Config.User.CashCarryImportTarget;
            foreach (Control ctrl in this.flpImportTarget.Controls)
            {
                var btn = ctrl as RadioButton;
                if (btn != null && attribute == btn.Tag as string)
                    btn.Checked = true;
            }
        }

        /// <summary>
        /// Logs an error and returns null when no composition is loaded. It also returns null for
        /// an unknown symbol.
        /// </summary>
        IndexStock GetIndexCompStock(string symbol)
        {
            if (_originalIndexComp == null)
            {
                Log.Error("Index composition was not yet assigned.");
                return null;
            }

            foreach (IndexStock s in _originalIndexComp.IndexStocks)
                if (s.Symbol == symbol)
                    return s;

            return null;
        }

        /// <summary>
        /// Gives the composition's quantity for a symbol, or 0 when the symbol is unknown or no
        /// composition is loaded.
        /// </summary>
        double GetIndexCompStockTheorethicalQty(string symbol)
        {
            IndexStock s = GetIndexCompStock(symbol);

            if (s != null)
                return s.TheoricalQty;

            return 0;
        }

        IndexComposition GetIndexComposition(string symbol)
        {
            if (!_indexFromRobot)
                return DataManager.GetIndexComposition(symbol);
            else
                return DataManager.GetRobotIndexComposition(symbol);
        }

        /// <summary>
        /// Rebuilds the rows from the composition in place: matching rows are replaced by fresh
        /// objects, new symbols are appended, and rows whose symbol is not in the composition are
        /// removed. Fresh rows start included and executing unless keepIncludedAndExecute carries
        /// over the old flags; a nonzero Adder is always carried over. Any pending paste or removal
        /// is ended first, even when no composition is loaded.
        /// </summary>
        void LoadIndex(Boolean keepIncludedAndExecute)
        {
            // Read before the rebuild, so effective participations use the index close computed
            // from the rows as they were.
            Double closePx = RefIndexClosePrice;

            EndImport();

            StockInfo info = DataManager.GetInfoOrDefault(Index);

            if (_originalIndexComp == null)
                return;

            foreach (IndexStock s in _originalIndexComp.IndexStocks)
            {
                UiIndexStock direct = new UiIndexStock();
                direct.Execute = true;
                direct.Included = true;
                direct.Symbol = s.Symbol;
                direct.TheoreticalQty = s.TheoricalQty;

                direct.EffectiveQty = s.TheoricalQty * _qtyMultiplier;

                direct.Participation = s.Weight;

                // Example: a weight of 10, an index close of 5000 and a contract multiplier of 1
                // give 10 x 0.01 x 5000 x 1 = 500.
                direct.EffectiveParticipation = s.Weight * 0.01 * closePx * info.ContractMultiplier;
                direct.ParticipationTooltip = String.Format("Index weight: {0} %", s.Weight);
                direct.EffectiveParticipationTooltip = String.Format("{0:N4} x {1:N2} x {2}",
                                                                     s.Weight, closePx, info.ContractMultiplier);

                Boolean exists = false;
                for (int i = 0; i < _stocks.Count; i++)
                {
                    UiIndexStock current = _stocks[i];
                    if (current.Symbol == direct.Symbol)
                    {
                        if (Math.Abs(current.Adder) > 0.00001)
                            direct.Adder = current.Adder;

                        exists = true;

                        if (keepIncludedAndExecute)
                        {
                            direct.Included = current.Included;
                            direct.Execute = current.Execute;
                        }

                        _stocks[i] = direct;

                        break;
                    }
                }

                if (!exists)
                    _stocks.Add(direct);
            }

            // The removal pass runs backwards so deleting a row does not skip the next one. It
            // also removes the total row unless a composition symbol equals its label, and
            // UpdateTotalAndParticipations adds the total row back.
            for (int i = _stocks.Count - 1; i >= 0; i--)
            {
                UiIndexStock current = _stocks[i];
                Boolean removeit = true;

                foreach (IndexStock s in _originalIndexComp.IndexStocks)
                    if (current.Symbol == s.Symbol)
                    {
                        removeit = false;
                        break;
                    }
                if (removeit)
                    _stocks.RemoveAt(i);
            }

        }

        /// <summary>
        /// Only the total row is frozen. It is kept at index 0, where frozen rows stay in view when
        /// the grid scrolls.
        /// </summary>
        void UpdateFrozenRows()
        {
            try
            {
                foreach (DataGridViewRow row in dtg.Rows)
                    row.Frozen = (row.DataBoundItem == _totalIndexStock);
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Level.Error, "Error updating Frozen Rows", ex);
            }
        }

        /// <summary>
        /// Called before each reordering of _stocks, and UpdateFrozenRows freezes the total row
        /// again afterwards.
        /// </summary>
        void ClearFrozenRows()
        {
            try
            {
                foreach (DataGridViewRow row in dtg.Rows)
                    row.Frozen = false;
            }
            catch (Exception ex)
            {
                Log.Exception(Log.Level.Error, "Error clearing Frozen Rows", ex);
            }

        }
        #endregion Inherited Methods

        #region DtgEvents
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();

            Log.Trace("FrmIndexStock - btnCancel.Clicked");
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // EndEdit commits any open cell before the dialog result is set.
            dtg.EndEdit();

            this.DialogResult = DialogResult.OK;
            this.Close();

            Log.Trace("FrmIndexStock - btnOk.Clicked");
        }

        /// <summary>
        /// Checkbox cells are committed on mouse up instead of waiting for the cell to lose focus.
        /// An Included change also notifies listeners and signals a recalculation.
        /// </summary>
        private void dtgIndexStocks_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == -1)
                return;

            switch (dtg.Columns[e.ColumnIndex].DataPropertyName)
            {
                case "Included":
                    dtg.EndEdit();
                    if (StockInclusionUpdated != null)
                        StockInclusionUpdated(dtg, e.RowIndex);

                    _updateCalculationsSignal.Signal();
                    return;

                case "Execute":
                    dtg.EndEdit();
                    return;
            }
        }
        private void chkDistributeWeight_CheckedChanged(object sender, EventArgs e)
        {
            // Turning distribution off outside both edit modes reloads the composition, which
            // undoes the distributed quantities.
            if (!DistributeWeight && !chkEdit.Checked && !chkEditEffectiveQty.Checked)
                LoadIndex(false);

            if (StockSymbolsUpdated != null)
                StockSymbolsUpdated();

            UpdateCalculations();

        }


        /// <summary>
        /// Leaving edit mode reloads the composition and clears the pasted flag, but only while the
        /// checkbox is enabled. Entering edit mode marks every row included and executing. Rows can
        /// be added only while edit is both checked and enabled.
        /// </summary>
        private void chkEdit_CheckedChanged(object sender, EventArgs e)
        {
            UpdateDtgEdit();

            if (!chkEdit.Checked)
            {
                if (chkEdit.Enabled)
                {
                    LoadIndex(false);
                    _stocksPasted = false;
                }
            }
            else
            {
                Boolean hadInactive = false;
                foreach (UiIndexStock stock in _stocks)
                {
                    if (!stock.Included || !stock.Execute)
                    {
                        hadInactive = true;
                        stock.Included = true;
                        stock.Execute = true;
                    }
                }
            }

            UpdateCalculations();

            Boolean allowAddRows = chkEdit.Checked;
            if (!chkEdit.Enabled)
                allowAddRows = false;

            dtg.AllowUserToAddRows = allowAddRows;

            if (EditModeUpdated != null)
                EditModeUpdated();

            dtg.Refresh();
        }

        private void chkEditEffectiveQty_CheckedChanged(object sender, EventArgs e)
        {
            // The column and each row's cell are set separately. The total row's cell stays
            // writable, though dtgIndexStocks_CellFormatting shows its value blank. Leaving this
            // mode recalculates effective quantities from the theoretical ones.
            colEffectiveQty.ReadOnly = !chkEditEffectiveQty.Checked;
            for (Int32 i = 0; i < dtg.Rows.Count; i++)
            {
                Boolean readOnly = !chkEditEffectiveQty.Checked;
                if (dtg.Rows[i].DataBoundItem == _totalIndexStock)
                    readOnly = false;

                dtg["colEffectiveQty", i].ReadOnly = readOnly;
            }

            if (EditModeUpdated != null)
                EditModeUpdated();

            if (!chkEditEffectiveQty.Checked)
                UpdateCalculations();

            dtg.Refresh();
        }

        /// <summary>
        /// Applies the edit state to columns and cells. Symbol, theoretical quantity and
        /// participation are editable only when edit is checked and enabled and the removal panel
        /// is hidden, and never on the total row. Include and Execute cells follow their columns'
        /// ReadOnly settings.
        /// </summary>
        private void UpdateDtgEdit()
        {
            Boolean edit = chkEdit.Checked;
            if (!chkEdit.Enabled)
                edit = false;

            if (pnlRemoveStock.Visible)
                edit = false;

            colSymbol.ReadOnly = !edit;
            colTheoreticalQty.ReadOnly = !edit;
            colParticipation.ReadOnly = !edit;

            if (_parentFrmOrder != null)
            {
                btnDistributeWeight.Visible = true;
            }

            // The distribute button is offered in edit mode, and the distribute checkbox outside
            // it.
            btnDistributeWeight.Visible = chkEdit.Checked && BtnDistributeWeightVisible;
            chkDistributeWeight.Visible = !chkEdit.Checked && EditVisible;

            for (Int32 i = 0; i < dtg.Rows.Count; i++)
            {
                Boolean included = !IncludedReadOnly;
                Boolean execute = !ExecuteReadOnly;

                Boolean editRow = edit;

                if (dtg.Rows[i].DataBoundItem == _totalIndexStock)
                    editRow = false;

                dtg["colInclude", i].ReadOnly = !included;
                dtg["colExecute", i].ReadOnly = !execute;
                dtg["colSymbol", i].ReadOnly = !editRow;
                dtg["colParticipation", i].ReadOnly = !editRow;
                dtg["colTheoreticalQty", i].ReadOnly = !editRow;
            }
        }

        /// <summary>
        /// Sums participation, effective participation and theoretical quantity over the included
        /// non-total rows into the total row, creating it or reinserting it at index 0 when it is
        /// missing. In edit mode, outside a cell edit, each row's participation becomes its share
        /// of the original index close. CalculatedIndexPriceUpdated fires after the lock is
        /// released, when the total effective participation changed.
        /// </summary>
        void UpdateTotalAndParticipations()
        {
            Boolean changed = false;
            using (_selfUpdate.CreateLock())
            {
                Double sumPartic = 0;
                Double sumEffectivePartic = 0;
                Double sumTheoQty = 0;
                foreach (UiIndexStock s in _stocks)
                {
                    if (s == _totalIndexStock || !s.Included)
                        continue;

                    sumPartic += s.Participation;
                    sumEffectivePartic += s.EffectiveParticipation;
                    sumTheoQty += s.TheoreticalQty;
                }

                if (_totalIndexStock == null)
                {
                    UiIndexStock total = new UiIndexStock();
                    total.Symbol = Resources.Total;
                    total.Included = true;
                    total.Execute = true;
                    _stocks.Insert(0, total);
                    _totalIndexStock = total;
                }
                else if (!_stocks.Contains(_totalIndexStock))
                {
                    _stocks.Insert(0, _totalIndexStock);
                }

                if (_totalIndexStock.EffectiveParticipation != sumEffectivePartic)
                {
                    _totalIndexStock.EffectiveParticipation = sumEffectivePartic;
                    changed = true;
                }

                _totalIndexStock.Participation = sumPartic;
                _totalIndexStock.TheoreticalQty = sumTheoQty;

                _stocks.ResetItem(_stocks.IndexOf(_totalIndexStock));

                Double closePxRef = RefOrigIndexClosePx;

                if (chkEdit.Checked && !dtg.IsCurrentCellInEditMode)
                {
                    // Example: an effective participation of 500 against an index close of 5000
                    // gives 100 x 500 / 5000 = 10. The loop covers the total row too, which gives
                    // it the summed share.
                    for (Int32 i = 0; i < _stocks.Count; i++)
                    {
                        UiIndexStock stock = _stocks[i];
                        if (closePxRef != 0)
                        {
                            stock.Participation = 100 * stock.EffectiveParticipation / closePxRef;
                            stock.ParticipationTooltip = String.Format("100 x {0:N2} / {1:N2} = 100 x EffPartic / CloseIndexPx\r\n\r\nIndexPx = Sum of all stocks close prices weighted by their participation", 
                                                                       stock.EffectiveParticipation, closePxRef);
                        }
                        else
                        {
                            stock.Participation = 0;
                            stock.ParticipationTooltip = "<no index px>";
                        }
                    }
                    _stocks.ResetBindings();
                }

            }
            if (changed)
                CalculatedIndexPriceUpdated();
        }

        /// <summary>
        /// Styles each cell: bold for the total row, gray text for excluded rows, and yellow
        /// backgrounds on editable quantity, symbol and participation cells, alternating by row
        /// parity. The include column is always yellow, and the total row's effective quantity is
        /// shown blank.
        /// </summary>
        private void dtgIndexStocks_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridViewRow row = dtg.Rows[e.RowIndex];
            DataGridViewColumn col = dtg.Columns[e.ColumnIndex];
            DataGridViewCell cell = dtg.Rows[e.RowIndex].Cells[e.ColumnIndex];
            UiIndexStock stock = (UiIndexStock)row.DataBoundItem;
            // Rows without a bound item, such as the new-row placeholder, are styled as the dummy
            // row.
            if (stock == null)
                stock = _dummyIndexStock;

            bool bIsTotal = false;
            FontStyle style = FontStyle.Regular;
            if (stock == _totalIndexStock)
            {
                bIsTotal = true;
                style |= FontStyle.Bold;
            }

            if (stock.Included)
                e.CellStyle.ForeColor = Color.Black;
            else
                e.CellStyle.ForeColor = Color.Gray;

            Font f = e.CellStyle.Font;
            e.CellStyle.Font = new Font(f.FontFamily, f.Size, style);

            if (col.Name == "colTheoreticalQty" ||
                col.Name == "colEffectiveQty" ||
                col.Name == "colSymbol" ||
                col.Name == "colParticipation")
            {
                if (!cell.ReadOnly && !bIsTotal)
                {
                    if (e.RowIndex % 2 == 0)
                        e.CellStyle.BackColor = EDIT_YELLOW;
                    else
                        e.CellStyle.BackColor = EDIT_YELLOW_ALT;
                }
                else
                {
                    if (e.RowIndex % 2 == 0)
                        e.CellStyle.BackColor = Color.White;
                    else
                        e.CellStyle.BackColor = Color.WhiteSmoke;
                }
            }

            switch (col.Name)
            {
                case "colInclude":
                    if (e.RowIndex % 2 == 0)
                        e.CellStyle.BackColor = EDIT_YELLOW;
                    else
                        e.CellStyle.BackColor = EDIT_YELLOW_ALT;
                    break;

                case "colEffectiveQty":
                    if (bIsTotal)
                    {
                        e.Value = "";
                        e.FormattingApplied = true;
                    }
                    break;
            }

        }

        private void dtgIndexStocks_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling the event logs the error and keeps the grid from showing its default error
            // dialog.
            Log.Exception("Error formating data in FrmIndexStocks.dtgIndexStocks", e.Exception);
        }

        private void dtgIndexStocks_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updateTotalSignal != null)
                _updateTotalSignal.Signal();

            if (e.RowIndex != -1)
            {
                dtg.InvalidateRow(e.RowIndex);
                // The grid row index is used as the list index, which holds while the grid is
                // bound to _stocks.
                UiIndexStock stock = _stocks[e.RowIndex];

                string columnName = "";
                if (e.ColumnIndex != -1)
                    columnName = dtg.Columns[e.ColumnIndex].DataPropertyName;

                // Outside edit mode, ticking or clearing the total row's Included or Execute asks
                // whether to apply the change to all rows. Answering Yes copies the total row's
                // value to every row.
                if (!chkEdit.Checked && stock == _totalIndexStock && e.ColumnIndex != -1)
                {
                    bool update = false;
                    bool value = false;
                    switch (columnName)
                    {
                        case "Included":
                            {
                                update = true;
                                value = stock.Included;
                                break;
                            }
                        case "Execute":
                            {
                                update = true;
                                value = stock.Execute;
                                break;
                            }
                    }

                    if (update)
                    {
                        string result;
                        if (value)
                            result = Resources.MarkAllItemsQuestion;
                        else
                            result = Resources.UnmarkAllXItemsQuestion;

                        DialogResult r = MessageBox.Show(this, result,
                                                         FrmMain.Instance.Text, MessageBoxButtons.YesNo,
                                                         MessageBoxIcon.Question);
                        if (r == DialogResult.Yes)
                        {
                            switch (columnName)
                            {
                                case "Included":
                                    {
                                        foreach (UiIndexStock s in _stocks)
                                        {
                                            s.Included = value;
                                        }
                                        break;
                                    }
                                case "Execute":
                                    {
                                        foreach (UiIndexStock s in _stocks)
                                        {
                                            s.Execute = value;
                                        }
                                        break;
                                    }
                            }
                            _stocks.ResetBindings();
                        }
                    }
                }
            }

        }

        private void dtgIndexStocks_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
        }


        private void dtgIndexStocks_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // ParentFrmOrder must be set before any cell is edited, or this throws. Escape is kept
            // from closing the parent while a cell is being edited, and CellEndEdit turns it back
            // on.
            if (_parentFrmOrder == null)
                throw new NullReferenceException("_parentFrmOrder is null in dtgIndexStocks_CellBeginEdit()");

            _parentFrmOrder.EscapeClosesForm = false;
        }

        private void dtgIndexStocks_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Skipped while _selfUpdate is held, so programmatic writes do not loop back. A
            // participation edit recalculates that row's theoretical quantity at once; everything
            // else waits for the signal.
            if (_selfUpdate.Locked)
                return;

            if (colParticipation.Index == e.ColumnIndex)
            {
                UpdateTheoreticalQtyFromParticipation(e.RowIndex);
            }
            if (_parentFrmOrder != null)
                _parentFrmOrder.EscapeClosesForm = true;

            _updateCalculationsSignal.Signal();

            if (StockSymbolsUpdated != null && dtg.Columns[e.ColumnIndex].Name == "colSymbol")
                StockSymbolsUpdated();
        }

        private void dtg_Leave(object sender, EventArgs e)
        {
            // Leaving the grid triggers a recalculation, and UpdateCalculations resets the
            // bindings only when the grid is not focused.
            _updateCalculationsSignal.Signal();
        }

        void UpdateTheoreticalQtyFromParticipation(int rowIndex)
        {
            UiIndexStock stock = (UiIndexStock)dtg.Rows[rowIndex].DataBoundItem;
            UpdateTheoreticalQtyFromParticipation(stock);
        }

        /// <summary>
        /// Theoretical quantity = participation % x original index close / stock close: 10 x 0.01 x
        /// 5000 / 25 = 20. Effective participation then becomes 20 x 25 = 500, written only when it
        /// differs by more than 0.00001. A ClosePx of 0 makes the quantity infinite or NaN.
        /// </summary>
        void UpdateTheoreticalQtyFromParticipation(UiIndexStock stock)
        {
            stock.TheoreticalQty = stock.Participation * 0.01 * RefOrigIndexClosePx / stock.ClosePx;

            var eff = stock.TheoreticalQty * stock.ClosePx;
            if (Math.Abs(eff - stock.EffectiveParticipation) > 0.00001)
            {
                stock.EffectiveParticipation = eff;
                stock.EffectiveParticipationTooltip = String.Format("ThQty x ClosePx = {0} x {1}", stock.TheoreticalQty, stock.ClosePx);
            }
        }

        /// <summary>
        /// Without a composition it falls back to the row's current quantity, and logs an error if
        /// the symbol is not in the grid either.
        /// </summary>
        double GetOriginalTheoreticalQty(string symbol)
        {
            if (_originalIndexComp == null)
            {
                foreach (UiIndexStock c in _stocks)
                {
                    if (c.Symbol == symbol)
                        return c.TheoreticalQty;
                }
                Log.Error("Null _originalIndexComp on FrmIndexStocks when retrieving Theoretical Qty for '{0}'", symbol);
                return 0;
            }

            foreach (IndexStock c in _originalIndexComp.IndexStocks)
            {
                if (c.Symbol == symbol)
                    return c.TheoricalQty;
            }

            return 0;
        }

        /// <summary>
        /// Scales the included theoretical quantities so their summed effective participation
        /// equals the original index close. Example: an index close of 1000 and a summed effective
        /// participation of 800 give a factor of 1.25, so a quantity of 20 becomes 25. Rows without
        /// a close are left as they are, and the method stops with a critical log when the index
        /// close is 0.
        /// </summary>
        void btnDistributeWeight_Click(object sender, EventArgs e)
        {
            Double closePx = RefOrigIndexClosePx;

            if (closePx == 0)
            {
                Log.CriticalError(Resources.ErrorDistributingWeightIndexPxNotAvailable);
                return;
            }

            // Recalculating first makes the effective participations current before they are
            // summed.
            UpdateCalculations();
            UpdateTotalAndParticipations();

            Double originalIndexClosePrice = 0;

            foreach (UiIndexStock s in _stocks)
            {
                if (s == _totalIndexStock || !s.Included)
                    continue;

                originalIndexClosePrice += s.EffectiveParticipation;
            }

            Double factor = closePx / originalIndexClosePrice;

            for (Int32 i = 0; i < _stocks.Count; i++)
            {
                UiIndexStock s = _stocks[i];
                if (s == _totalIndexStock || !s.Included || s.ClosePx == 0)
                    continue;

                s.TheoreticalQty *= factor;
                _stocks.ResetItem(i);
            }

            UpdateCalculations();
            UpdateTotalAndParticipations();

            Log.Trace("FrmIndexStock - btnDistribuiteWeight.Clicked");
        }

        #endregion DtgEvents

        private void OnStrategyValuesUpdated()
        {
            // When raised off the UI thread, the recalculation is queued onto it with BeginInvoke.
            if (InvokeRequired)
                this.BeginInvoke(new DelegVoid(UpdateCalculations));
            else
                UpdateCalculations();
        }
        private void FrmIndexStocks_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_strategyValueRequest != null)
                _strategyValueRequest.AllStrategyValuesUpdated -= OnStrategyValuesUpdated;
        }


        /// <summary>
        /// Frozen rows are cleared before the list reorders, and restored after it.
        /// </summary>
        void OnBeforeItemsOrderChanged(Object sender, ref PropertyDescriptor prop, ref ListSortDirection direction)
        {
            ClearFrozenRows();
        }


        void OnAfterItemsOrderChanged()
        {
            // After a sort the total row is moved back to index 0, then frozen again.
            for (Int32 i = 0; i < _stocks.Count; i++)
            {
                UiIndexStock current = _stocks[i];
                if (current == _totalIndexStock)
                {
                    if (i == 0)
                        break;
                    _stocks.RemoveAt(i);
                    _stocks.Insert(0, current);
                    break;
                }
            }

            UpdateFrozenRows();
        }

        private void dtgIndexStocks_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            DataGridViewRow row = e.Row;

            // Rows added by the user start included.
            row.Cells["colInclude"].Value = true;
        }

        private void dtg_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            UpdateTitle();
        }

        private void dtg_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            UpdateTitle();
        }

        /// <summary>
        /// Counts the stock rows, leaving out the total row when it sits at index 0.
        /// </summary>
        private void UpdateTitle()
        {
            Int32 count = _stocks.Count;

            if (_stocks.Count != 0 && _stocks[0] == _totalIndexStock)
                count -= 1;

            lblIndexStocks.Text = String.Format("{0} ({1})", _lblIndexStocksText, count);
        }

        /// <summary>
        /// Sums theoretical quantity times the strategy value for the given side over the included
        /// rows. A single symbol without a strategy value makes the whole result 0.
        /// StrategyValueRequest must be set.
        /// </summary>
        Double GetCalculatedIndexPrice(OrderSide side)
        {
            Double result = 0;

            foreach (UiIndexStock s in _stocks)
            {
                if (!s.Included || s == _totalIndexStock)
                    continue;

                StrategyValue strategyValue = _strategyValueRequest.GetStrategyValue(s.Symbol.Trim());

                if (strategyValue == null)
                    return 0;

                Double close = Utils.GetStrategyValue(strategyValue, side);

                result += s.TheoreticalQty * close;
            }

            return result;
        }

        /// <summary>
        /// Shows the calculation note stored on the row for the quantity and participation columns,
        /// when one exists.
        /// </summary>
        private void dtg_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.RowIndex == -1)
                return;

            DataGridViewColumn col = dtg.Columns[e.ColumnIndex];
            DataGridViewRow row = dtg.Rows[e.RowIndex];

            UiIndexStock stock = (UiIndexStock)row.DataBoundItem;

            switch(col.DataPropertyName)
            {
                case "TheoreticalQty":
                    if (stock != null && stock.TheoreticalQtyTooltip != null)
                        e.ToolTipText = stock.TheoreticalQtyTooltip;
                    break;

                case "Participation":
                    if (stock != null && stock.ParticipationTooltip != null)
                        e.ToolTipText = stock.ParticipationTooltip;
                    break;

                case "EffectiveParticipation":
                    if (stock != null && stock.EffectiveParticipationTooltip != null)
                        e.ToolTipText = stock.EffectiveParticipationTooltip;
                    break;
            }

        }

        private void chkParticUseOrigIndex_CheckedChanged(object sender, EventArgs e)
        {
            UpdateTotalAndParticipations();
        }

        /// <summary>
        /// Enter in either symbol combo acts as its add button.
        /// </summary>
        private void cmbStockToRemove_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    btnAddStockToRemove_Click(null, null);
                    break;
            }
        }

        private void cmbStockToReceivePart_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    btnAddStockToReceivePart_Click(null, null);
                    break;
            }
        }

        #region UiIndexStock
        /// <summary>
        /// Row object bound to the grid, whose property names match the columns' DataPropertyName
        /// values. It has no change notification, so edits appear after ResetItem or ResetBindings
        /// on the list.
        /// </summary>
        public class UiIndexStock
        {
            #region Private Members
            String _symbol;
            Double _theoreticalQty;
            Double _effectiveQty;
            Boolean _included;
            Boolean _execute;
            Double _participation;
            Double _effectiveParticipation;
            Double _closePx;
            Double _adder;

            String _participationTooltip;
            String _effectiveParticipationTooltip;
            String _theoreticalQtyTooltip;


            #endregion

            #region Constructors
            public UiIndexStock()
            {
            }

            /// <summary>
            /// Copies every value field; the tooltips are not copied.
            /// </summary>
            public UiIndexStock(UiIndexStock other)
            {
                _symbol = other._symbol;
                _theoreticalQty = other._theoreticalQty;
                _effectiveQty = other._effectiveQty;
                _included = other._included;
                _execute = other._execute;
                _participation = other._participation;
                _effectiveParticipation = other._effectiveParticipation;
                _closePx = other._closePx;
                _adder = other._adder;
            }

            /// <summary>
            /// The third argument sets EffectiveQty.
            /// </summary>
            public UiIndexStock(String symbol, Double theoreticalQty,
                                Double effectiveQty, Boolean included)
            {
                _symbol = symbol;
                _theoreticalQty = theoreticalQty;
                _effectiveQty = effectiveQty;
                _included = included;
            }
            #endregion

            #region Public Members
            public String Symbol
            {
                get
                {
                    return _symbol;
                }
                set
                {
                    _symbol = value;
                }
            }

            public Double TheoreticalQty
            {
                get
                {
                    return _theoreticalQty;
                }
                set
                {
                    _theoreticalQty = value;
                }
            }

            public string TheoreticalQtyTooltip
            {
                get
                {
                    return _theoreticalQtyTooltip;
                }

                set
                {
                    _theoreticalQtyTooltip = value;
                }
            }

            public Double EffectiveQty
            {
                get
                {
                    return _effectiveQty;
                }
                set
                {
                    _effectiveQty = value;
                }
            }

            public Double Participation
            {
                get
                {
                    return _participation;
                }
                set
                {
                    _participation = value;
                }
            }

            public string ParticipationTooltip
            {
                get
                {
                    return _participationTooltip;
                }

                set
                {
                    _participationTooltip = value;
                }
            }

            public Double EffectiveParticipation
            {
                get
                {
                    return _effectiveParticipation;
                }
                set
                {
                    _effectiveParticipation = value;
                }
            }

            public string EffectiveParticipationTooltip
            {
                get
                {
                    return _effectiveParticipationTooltip;
                }

                set
                {
                    _effectiveParticipationTooltip = value;
                }
            }

   
            public Double Adder
            {
                get
                {
                    return _adder;
                }
                set
                {
                    _adder = value;
                }
            }

            public Double ClosePx
            {
                get { return _closePx; }
                set { _closePx = value; }
            }

            public Boolean Included
            {
                get
                {
                    return _included;
                }
                set
                {
                    _included = value;
                }
            }

            public Boolean Execute
            {
                get
                {
                    return _execute;
                }
                set
                {
                    _execute = value;
                }
            }

            /// <summary>
            /// Used by the Log.Trace calls that print the list.
            /// </summary>
            public override string ToString()
            {
                return _symbol + " " + _theoreticalQty;
            }
            #endregion
        }
        #endregion

        #region StockToReceivePart
        /// <summary>
        /// Row of dtgStocksToReceivePart: a receiving symbol, its share of the removed
        /// participation and a relative weight that starts at 1.
        /// </summary>
        private class StockToReceivePart
        {
            #region Private Members
            String _symbol;
            Double _particToAdd;

            Double _particWeight = 1;
            /// <summary>
            /// When true, RedistributeStocksToReceivePart computes ParticToAdd from the weight.
            /// When false, ParticToAdd is subtracted from the removed total as a fixed amount.
            /// </summary>
            Boolean _calculateParticFromWeight = true;
            #endregion

            #region Public Members
            public String Symbol
            {
                get { return _symbol; }
                set { _symbol = value; }
            }

            public Double ParticToAdd
            {
                get { return _particToAdd; }
                set { _particToAdd = value; }
            }

            public Double ParticWeight
            {
                get { return _particWeight; }
                set { _particWeight = value; }
            }

            public Boolean CalculateParticFromWeight
            {
                get { return _calculateParticFromWeight; }
                set { _calculateParticFromWeight = value; }
            }
            #endregion

        }
        #endregion
    }
}
