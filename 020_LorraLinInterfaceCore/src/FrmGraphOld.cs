/*
 * Shows a chart window for one typed symbol. A tree of graph sources is rebuilt whenever the
 * symbol text changes and serves as the drop-down of the source combo. The chosen source is turned
 * into an IGraphItem, drawn through a GraphManager that owns the graph, title bar and horizontal
 * scroll bar, and recorded in a title entry whose userData points back to the item. Zoom comes
 * from buttons, the mouse wheel or a trackbar on a log scale, and the scroll bar pans.
 * Strategy-value items need a StrategyValueManager registration for the current symbol, which is
 * released on closing, on application exit or in the finalizer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using welterix.Common.UI.Graph;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using LorraLin.Interface.Core.Feeding;

namespace LorraLin.Interface.Core
{
    public class FrmGraphOld : FrmBase, IForm
    {
        /// <summary>
        /// Trackbar positions are the natural log of the visible width in seconds, times 100 and
        /// negated, so one step changes the width by about 1%. For example, a width of 28800 gives
        /// ln ≈ 10.27, which maps to position -1027.
        /// </summary>
        const double TRBZOOM_FACTOR = 100;

        /// <summary>
        /// GetColor hands out these colours in order, skipping any already shown in the title bar;
        /// once all ten are in use it falls back to gray.
        /// </summary>
        readonly Color[] GRAPH_DEFAULT_COLORS = { Color.Black, Color.Blue, Color.Red, Color.Green, Color.Violet, Color.Cyan, Color.Orange, Color.SteelBlue, Color.Salmon, Color.PaleGreen };

        GraphManager _graphManager;
        Validator _validator;
        IRegistry _context;
        OrderFormUtils _utils;
        /// <summary>
        /// Holds only items whose AddToGraph succeeded; it is the list used for rate changes,
        /// X-range updates, the rate panel's visibility and removal on Reset.
        /// </summary>
        List<IGraphItem> _activeGraphItems = new List<IGraphItem>();

        String _activeSymbol;

        /// <summary>
        /// At most one registration is held at a time. AddToGraph replaces it when a strategy-value
        /// item is added for a different symbol, and Unregister or FormClosing release it and set
        /// it to null.
        /// </summary>
        StrategyValueManager.Registration _strategyValueRegistration;

        /// <summary>
        /// Held while the trackbar drives the zoom, so UpdateZoomSlider returns early instead of
        /// rewriting the trackbar value that is being dragged, if GraphManager raises ZoomUpdated
        /// during that change.
        /// </summary>
        BoolLock _selfUpdate = new BoolLock();

        /// <summary>
        /// Kept in a field so the adapter linking the tree view to the combo stays referenced for
        /// the form's lifetime.
        /// </summary>
        TreeViewComboBoxAdapter _trvCmbAdapter;

        #region WinForms Designer
        #pragma warning disable 1591
        IContainer components;
        System.Windows.Forms.Button btnZoomIn;
        private System.Windows.Forms.Button btnZoomOut;
        private System.Windows.Forms.TrackBar trbZoom;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private LorraLin.Interface.Core.CmbSymbol2 cmbSymbol;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.CheckBox chkRealtime;
        private welterix.Common.UI.Graph.Graph graph;
        private System.Windows.Forms.Label label7;
        private CustomComboBox cmbGraphSources;
        private System.Windows.Forms.Button btnAddGraphItem;
        private System.Windows.Forms.ContextMenuStrip ctxGraphTitle;
        private System.Windows.Forms.ToolStripMenuItem tsiRemove;
        private GraphTitle graphTitle;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.Panel pnlStrategyValues;
        private ErrorProvider errorProvider;
        private System.Windows.Forms.Panel pnlToolbar;
        private Timer tmUpdateSymbols;
        private Label label1;
        private Panel pnlRate;
        private NumericUpDown nudRate;
        private Button btnRefreshRate;
        private TreeView trvGraphSources;
        private Button btnOptions;
        private ToolTip toolTip;
        #pragma warning restore 1591
        #endregion

        #region Inicialização

        public FrmGraphOld(IRegistry context)
        {
            InitializeComponent();

            _context = context;

            // The X axis is measured in seconds after the base date of today; 36000 and 64800
            // seconds are 10 and 18 hours, so the first visible window spans that part of the day.
            graph.XScaleDrawer = new TimeXScaleDrawer();

            LinearDateTimeScale xScale = new LinearDateTimeScale(DateTime.Today);
            xScale.SrcMin = 36000;
            xScale.SrcMax = 64800;
            graph.XScale = xScale;

            // GraphManager works on the designer's graph, title and scroll bar; both events are
            // wired before the scroll bar is synced, so later range changes reach the zoom slider
            // and the title bar.
            _graphManager = new GraphManager(graph, graphTitle, hScrollBar, this);
            _graphManager.DrawerRemoved += OnDrawerRemoved;
            _graphManager.ZoomUpdated += UpdateZoomSlider;

            _graphManager.UpdateHScrollFromGraphRange();

            _utils = new OrderFormUtils();
            _validator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            // The validator formats numbers with the IFormatProvider from the registry, so a
            // missing registration there would surface here at construction.
            _validator.FormatProvider = _context.Get<IFormatProvider>();
            _utils.Init(_context, errorProvider, _validator, null);
            _utils.ParentFrm = this;

            // Setting this raises chkRealtime_CheckedChanged if the state changes, which turns on
            // AutoScrollRight in the manager.
            chkRealtime.Checked = true;

            MouseWheel += graph_MouseWheel;
            // ApplicationExit and SecurityListUpdated are static events that would keep this form
            // referenced; FrmGraph_FormClosed removes both handlers.
            Application.ApplicationExit += OnApplicationExit;

            FeedDataMngr.SecurityListUpdated += OnItemAddedOrUpdated;

            // The tree view is shown as the combo's drop-down; the node picked there is read back
            // as cmbGraphSources.SelectedItem in btnAddGraphItem_Click.
            cmbGraphSources.DropDownControl = trvGraphSources;

            _trvCmbAdapter = new TreeViewComboBoxAdapter(trvGraphSources, cmbGraphSources);
        }

        /// <summary>
        /// Releases the strategy-value registration if the form is collected without FormClosing
        /// having run; Unregister does nothing when it is already null.
        /// </summary>
        ~FrmGraphOld()
        {
            Unregister();
        }
        #endregion

        #region IForm

        string IForm.Title
        {
            get { return LorraLin.Interface.Core.Properties.Resources.GraphTitle; }
        }
        #endregion

        #region Proridades
        internal GraphManager GraphManager
        {
            get { return _graphManager; }
            set { _graphManager = value; }
        }

        internal Boolean HasData
        {
            // True once a non-blank symbol has been stored in _activeSymbol; null and "" both
            // count as no data.
            get { return !string.IsNullOrEmpty(_activeSymbol); }
        }
        #endregion

        #region Operações Graph
        /// <summary>
        /// Walks the palette in order and compares each colour against every title item's colour.
        /// For example, with Black and Blue already used, Red is returned. The cost is palette size
        /// times the number of title items.
        /// </summary>
        public Color GetColor()
        {
            // Retorna a proxima cor padrão não usada no gráfico.
            for (Int32 i = 0; i < GRAPH_DEFAULT_COLORS.Length; i++)
            {
                Color col = GRAPH_DEFAULT_COLORS[i];
                Boolean used = false;
                foreach (GraphTitle.Item item in graphTitle.TitleItems)
                {
                    if (col.Equals(item.color))
                    {
                        used = true;
                        break;
                    }
                }
                if (!used)
                {
                    return col;
                }
            }

            return Color.Gray;
        }

        /// <summary>
        /// The end date is inclusive: the maximum is set to midnight after endDate. Start 3 Jan and
        /// end 5 Jan give the range [3 Jan 00:00, 6 Jan 00:00). ShowGraphOptions reverses this when
        /// it fills the dialog.
        /// </summary>
        public void SetXRange(DateTime startDate, DateTime endDate)
        {
            welterix.Common.UI.Graph.IDateTimeScale xScale = _graphManager.XScale;
            xScale.SrcDateTimeMin = startDate;
            xScale.SrcDateTimeMax = endDate.AddDays(1);

            // Each active item is told the range changed before the slider and scroll bar are
            // recomputed, so both reflect the new span.
            foreach (IGraphItem item in _activeGraphItems)
            {
                item.XRangeUpdated(_graphManager);
            }
            UpdateZoomSlider();
            _graphManager.UpdateHScrollFromGraphRange();

            graph.Invalidate();
        }
        #endregion

        #region Manipuladores de Eventos

        void btnZoomIn_Click(object sender, EventArgs e)
        {
            // Each click shrinks the visible time to 75%; zoom out multiplies by 1.333333, so an
            // in-then-out pair returns to within a millionth of the original width.
            _graphManager.VisibleTime *= 0.75;
            UpdateZoomSlider();
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            _graphManager.VisibleTime *= 1.333333;
            UpdateZoomSlider();
        }

        /// <summary>
        /// Sets the trackbar range from ln of _graphManager.XScale's span down to ln(10), negated
        /// so moving right narrows the view. For example, a span of 28800 gives Minimum -1027,
        /// Maximum is -230, and a visible span of 7200 gives -888. The value is clamped because
        /// TrackBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum.
        /// </summary>
        void UpdateZoomSlider()
        {
            if (_selfUpdate.Locked)
            {
                return;
            }
            Log.Trace("FrmGraph.UpdateZoomSlider()");
            welterix.Common.UI.Graph.IScale xScale = _graphManager.XScale;
            // The lower limit uses the manager's scale, while the current position below uses
            // graph.XScale.
            double min = Math.Log(xScale.SrcMax - xScale.SrcMin);
            double max = Math.Log(10);

            double value = Math.Log(graph.XScale.SrcMax - graph.XScale.SrcMin);
            trbZoom.Minimum = -(Int32)(min * TRBZOOM_FACTOR + 0.5);
            trbZoom.Maximum = -(Int32)(max * TRBZOOM_FACTOR + 0.5);

            Int32 valueInt = -(Int32)(value * TRBZOOM_FACTOR + 0.5);
            if (valueInt < trbZoom.Minimum)
            {
                trbZoom.Value = trbZoom.Minimum;
            }
            else if (valueInt > trbZoom.Maximum)
            {
                trbZoom.Value = trbZoom.Maximum;
            }
            else
            {
                trbZoom.Value = valueInt;
            }
        }

        private void trbZoom_Scroll(object sender, EventArgs e)
        {
            using (_selfUpdate.CreateLock())
            {
                // Inverse of UpdateZoomSlider's mapping: position -888 gives exp(8.88), about 7186
                // seconds of visible time.
                double newWidth = Math.Exp(-trbZoom.Value / TRBZOOM_FACTOR);
                _graphManager.VisibleTime = newWidth;
            }
        }

        /// <summary>
        /// Hooked to the form's MouseWheel. Marking the event handled keeps the wheel from also
        /// scrolling a parent. Wheel up zooms in by 0.75, wheel down zooms out, and a zero delta
        /// does nothing.
        /// </summary>
        private void graph_MouseWheel(object sender, MouseEventArgs e)
        {
            HandledMouseEventArgs hmea = e as HandledMouseEventArgs;
            if (hmea != null)
            {
                hmea.Handled = true;
            }

            if (e.Delta > 0)
            {
                _graphManager.VisibleTime *= 0.75;
            }
            else if (e.Delta < 0)
            {
                _graphManager.VisibleTime *= 1.333333;
            }
        }

        /// <summary>
        /// Safe to call repeatedly: the field is cleared after the first release, so the finalizer,
        /// ApplicationExit and FormClosing paths can overlap.
        /// </summary>
        void Unregister()
        {
            if (_strategyValueRegistration != null)
            {
                _strategyValueRegistration.Unregister();
                _strategyValueRegistration = null;
            }
        }

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The scroll position is the only input; GraphManager turns it into a new visible
            // range.
            _graphManager.UpdateGraphRangeFromHScroll(e.NewValue);
        }

        void Reset()
        {
            // The manager is reset first, and then every active item is removed; the loop runs
            // over a copy because RemoveFromGraph removes from _activeGraphItems.
            _graphManager.Reset();
            if (_activeGraphItems.Count != 0)
            {
                foreach (IGraphItem item in (new List<IGraphItem>(_activeGraphItems)))
                {
                    RemoveFromGraph(item);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole source tree for the trimmed symbol text. Market data comes first when
        /// the feed is active, then the robot group of strategy values, with the sent-orders group
        /// inserted at its top. Every call creates new StrategyValueGraphItem instances for the
        /// nodes; items already on the chart are not touched.
        /// </summary>
        void UpdateCmbGraphSources()
        {
            string symbol = cmbSymbol.Text.Trim();
            cmbGraphSources.Items.Clear();

            var strValueTypes = Enum.GetValues(typeof(StrategyValueType));

            trvGraphSources.Nodes.Clear();
            UpdateMdGraphSources(trvGraphSources.Nodes);
            UpdateLorralinMdGraphSources(trvGraphSources.Nodes);

            // Each leaf's Tag holds what btnAddGraphItem_Click will receive: a new
            // StrategyValueGraphItem for the given StrategyValueType. Group nodes have no Tag and
            // add nothing.
            var robotNode = trvGraphSources.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Robot);

            TreeNode priceNode = robotNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Price);
            TreeNode lastTrade = priceNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.LastTrade12);
            lastTrade.Tag = BuildGraphSource(StrategyValueType.tradePrice);
            priceNode.Nodes.Add("Bid").Tag = BuildGraphSource(StrategyValueType.bidPrice);
            priceNode.Nodes.Add("Ask").Tag = BuildGraphSource(StrategyValueType.askPrice);
            priceNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Average).Tag = BuildGraphSource(StrategyValueType.med_);
            priceNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Average + " 1 min.").Tag = BuildGraphSource(StrategyValueType.price1Min);
            priceNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Average + " 3 min.").Tag = BuildGraphSource(StrategyValueType.price3Min);
            priceNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Average + " 5 min.").Tag = BuildGraphSource(StrategyValueType.price5Min);
            priceNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Average + " 1 min. exp.").Tag = BuildGraphSource(StrategyValueType.price1MinExp);
            priceNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Average + " 3 min. exp.").Tag = BuildGraphSource(StrategyValueType.price3MinExp);
            priceNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Average + " 5 min. exp.").Tag = BuildGraphSource(StrategyValueType.price5MinExp);

            TreeNode vWapNode = robotNode.Nodes.Add("VWAP");
            vWapNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.ShortPeriod).Tag = BuildGraphSource(StrategyValueType.vWapShort);
            vWapNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.MediumPeriod).Tag = BuildGraphSource(StrategyValueType.vWapMid);
            vWapNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.LongPeriod).Tag = BuildGraphSource(StrategyValueType.vWapLong);
            vWapNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Day).Tag = BuildGraphSource(StrategyValueType.vWapDay);

            TreeNode tWapNode = robotNode.Nodes.Add("TWAP");
            tWapNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.ShortPeriod).Tag = BuildGraphSource(StrategyValueType.tWapShort);
            tWapNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.MediumPeriod).Tag = BuildGraphSource(StrategyValueType.tWapMid);
            tWapNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.LongPeriod).Tag = BuildGraphSource(StrategyValueType.tWapLong);
            tWapNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Day).Tag = BuildGraphSource(StrategyValueType.tWapDay);

            TreeNode volNode = robotNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Volume);
            volNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.ShortPeriod).Tag = BuildGraphSource(StrategyValueType.volShort);
            volNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.MediumPeriod).Tag = BuildGraphSource(StrategyValueType.volMid);
            volNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.LongPeriod).Tag = BuildGraphSource(StrategyValueType.volLong);

            TreeNode volatilityNode = robotNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Volatility);
            volatilityNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.ShortPeriod).Tag = BuildGraphSource(StrategyValueType.volatilityShort);
            volatilityNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.MediumPeriod).Tag = BuildGraphSource(StrategyValueType.volatilityMid);
            volatilityNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.LongPeriod).Tag = BuildGraphSource(StrategyValueType.volatilityLong);
            volatilityNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Day).Tag = BuildGraphSource(StrategyValueType.volatilityDay);

            TreeNode deviationNode = robotNode.Nodes.Add(LorraLin.Interface.Core.Properties.Resources.Deviation);
            // StdDeviationOf is a format string taking the period label; the labels after the
            // first carry a leading space.
            deviationNode.Nodes.Add(String.Format(LorraLin.Interface.Core.Properties.Resources.StdDeviationOf, "1 min.")).Tag = BuildGraphSource(StrategyValueType.desv1Min);
            deviationNode.Nodes.Add(String.Format(LorraLin.Interface.Core.Properties.Resources.StdDeviationOf, " 3 min.")).Tag = BuildGraphSource(StrategyValueType.desv3Min);
            deviationNode.Nodes.Add(String.Format(LorraLin.Interface.Core.Properties.Resources.StdDeviationOf, " 5 min.")).Tag = BuildGraphSource(StrategyValueType.desv5Min);
            deviationNode.Nodes.Add(String.Format(LorraLin.Interface.Core.Properties.Resources.StdDeviationOf, " 1 min. exp.")).Tag = BuildGraphSource(StrategyValueType.desv1MinExp);
            deviationNode.Nodes.Add(String.Format(LorraLin.Interface.Core.Properties.Resources.StdDeviationOf, " 3 min. exp.")).Tag = BuildGraphSource(StrategyValueType.desv3MinExp);
            deviationNode.Nodes.Add(String.Format(LorraLin.Interface.Core.Properties.Resources.StdDeviationOf, " 5 min. exp.")).Tag = BuildGraphSource(StrategyValueType.desv5MinExp);

            TreeNode minMaxNode = robotNode.Nodes.Add("Min/max");
            minMaxNode.Nodes.Add("Min. " + LorraLin.Interface.Core.Properties.Resources.ShortPeriod).Tag = BuildGraphSource(StrategyValueType.minShort);
            minMaxNode.Nodes.Add("Min. " + LorraLin.Interface.Core.Properties.Resources.MediumPeriod).Tag = BuildGraphSource(StrategyValueType.minMid);
            minMaxNode.Nodes.Add("Min. " + LorraLin.Interface.Core.Properties.Resources.LongPeriod).Tag = BuildGraphSource(StrategyValueType.minLong);
            minMaxNode.Nodes.Add("Max. " + LorraLin.Interface.Core.Properties.Resources.ShortPeriod).Tag = BuildGraphSource(StrategyValueType.maxShort);
            minMaxNode.Nodes.Add("Max. " + LorraLin.Interface.Core.Properties.Resources.MediumPeriod).Tag = BuildGraphSource(StrategyValueType.maxMid);
            minMaxNode.Nodes.Add("Max. " + LorraLin.Interface.Core.Properties.Resources.LongPeriod).Tag = BuildGraphSource(StrategyValueType.maxLong);

            // Adiciona itens das ordens
            lock (DataManager.VirtualOrderMapper.Data)
            {
                // Created only when at least one order matches the symbol, and inserted at index 0
                // so sent orders appear first under the robot node.
                TreeNode vBaseNodes = null;
                // Enumerated while holding the mapper's data lock, so the order collection is not
                // changed by other code holding the same lock during the walk.
                foreach (VirtualOrderItem item in DataManager.GetAllBaseVirtualOrderItems())
                {
                    // Plain string equality with the trimmed combo text, so the match is
                    // case-sensitive and must be exact.
                    if (item.Symbol == symbol)
                    {
                        Int64 vOrderId = item.VirtualOrderIdValue.Value;
                        IconGraphItem gItem = new IconGraphItem(vOrderId, item.Symbol, item.OrderDesc);
                        if (vBaseNodes == null)
                        {
                            vBaseNodes = new TreeNode(LorraLin.Interface.Core.Properties.Resources.SentOrders);
                            robotNode.Nodes.Insert(0, vBaseNodes);
                        }
                        TreeNode node = new TreeNode(gItem.Name);
                        node.Tag = gItem;
                        vBaseNodes.Nodes.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the market-data group only while ClientManager.FeedActive is true. Only "Tick line"
        /// gets a usable tag; the other two are grayed and tagged "DISABLED", which
        /// btnAddGraphItem_Click ignores.
        /// </summary>
        void UpdateMdGraphSources(TreeNodeCollection nodes)
        {
            if (!ClientManager.FeedActive)
            {
                return;
            }

            var menuItem = nodes.Add("MarketData");
            var priceMenu = menuItem.Nodes.Add("Tick line");
            var candlestickMenu = menuItem.Nodes.Add("Candlestricks");
            var aggressorMenu = menuItem.Nodes.Add("Agressor chart");
            priceMenu.Tag = "TradeTickLine";
            candlestickMenu.ForeColor = Color.Gray;
            aggressorMenu.ForeColor = Color.Gray;
            candlestickMenu.Tag = "DISABLED";
            aggressorMenu.Tag = "DISABLED";
        }

        void UpdateLorralinMdGraphSources(TreeNodeCollection nodes)
        {
        }

        private IGraphItem BuildGraphSource( StrategyValueType type)
        {
            var graphItem = new StrategyValueGraphItem( type);
            return graphItem;
        }

        /// <summary>
        /// The colour is picked before dispatching on the selection. A null selection warns the
        /// user. String tags "DISABLED" and "TradeTickLine" are handled here, and anything else is
        /// added only if it is an IGraphItem. Any other string tag falls through and is ignored.
        /// </summary>
        private void btnAddGraphItem_Click(object sender, EventArgs e)
        {
            var item = cmbGraphSources.SelectedItem;
            if (item == null)
            {
                MessageBox.Show(this, LorraLin.Interface.Core.Properties.Resources.SelectGraphValue, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Color color = GetColor();

            string s = item as string;
            if (s != null)
            {
                switch (s)
                {
                    case "DISABLED":
                        {
                            return;
                        }
                    case "TradeTickLine":
                        {
                            // Prefers the security selected in the combo, and otherwise looks it
                            // up by the typed text; only a UiSecurity result is charted.
                            IUiSecurity has = cmbSymbol.SelectedSecurity;
                            if (has == null)
                            {
                                has = FeedDataMngr.GetUiSecurity(cmbSymbol.Text);
                            }
                            var s2 = has as UiSecurity;
                            if (s2 != null)
                            {
                                Point2dSeries tl = new Point2dSeries();
                                SortedDictionary<double, UiTrade> trds = s2.TradesSorted;
                                // The sorted trade dictionary is locked while it is copied into
                                // the series; an early return inside the using block still
                                // releases the lock.
                                using (Safe.Lock(trds))
                                {
                                    // With no trades, only an error is logged; nothing is added to
                                    // the chart or to _activeGraphItems.
                                    if (trds.Count == 0)
                                    {
                                        Log.Error("No trades found for '{0}'", s2.ShortDesc);
                                        return;
                                    }

                                    foreach (var trd in trds)
                                    {
                                        // X is seconds since midnight of the trade's own date,
                                        // matching the X scale's seconds-after-base-date units; a
                                        // trade at 14:30:15 gives 52215. Trades from different
                                        // days therefore share the same 0 to 86400 range.
                                        DateTime dt = trd.Value.TransactTime.Date;
                                        tl.AddPoint(trd.Value.TransactTime.Subtract(dt).TotalSeconds, trd.Value.Price);
                                    }
                                }

                                Point2dSeriesGrapthItem point2dSeriesItem = new Point2dSeriesGrapthItem();
                                point2dSeriesItem.Name = "Tick trades '" + s2.ShortDesc + "'";
                                point2dSeriesItem.ShortName = point2dSeriesItem.Name;
                                point2dSeriesItem.TimeSeries = tl;
                                AddToGraph(point2dSeriesItem, color);
                            }
                            return;
                        }
                }
            }

            IGraphItem graphItem = item as IGraphItem;
            if (graphItem != null)
            {
                AddToGraph(graphItem, color);
            }
        }

        /// <summary>
        /// Uses the next unused palette colour, for callers that do not choose one.
        /// </summary>
        internal void AddToGraph(IGraphItem item)
        {
            Color col = GetColor();
            AddToGraph(item, col);
        }

        /// <summary>
        /// Strategy-value items first get a registration and value set for the current combo
        /// symbol. The item's own AddToGraph may change the colour through ref and may refuse, and
        /// only an accepted item is recorded and given a title entry. The user is warned when its
        /// data lies outside the visible range.
        /// </summary>
        internal void AddToGraph(IGraphItem item, Color color)
        {
            StrategyValueGraphItem sir = item as StrategyValueGraphItem;
            if (sir != null)
            {
                string symbol = cmbSymbol.Text;
                // Caso o símbolo alterado, atualiza o registro aberto.
                StrategyValueManager.Registration oldRegistration = _strategyValueRegistration;
                // The new registration is taken before the old one is released, so there is never
                // a moment with no registration while the symbol changes.
                if (oldRegistration == null || oldRegistration.Symbol != symbol)
                {
                    _strategyValueRegistration = StrategyValueManager.Instance.Register(symbol, true);
                    if (oldRegistration != null)
                    {
                        oldRegistration.Unregister();
                    }
                }

                StrategyValueSet o2gTable = StrategyValueManager.Instance.GetOrCreateStrategyValueSet(symbol);
                _graphManager.StrategyValueSet = o2gTable;
            }

            // A false result leaves no trace in the list or the title bar.
            bool result = item.AddToGraph(_graphManager, ref color);
            if (!result)
            {
                return;
            }

            _activeGraphItems.Add(item);

            welterix.Common.UI.Graph.IDateTimeScale xScale = _graphManager.XScale;

            // Datas da figura "item"
            Double drawStart, drawEnd;
            item.GetAvailableXRange(_graphManager.XScale, out drawStart, out drawEnd);
            // The ranges are disjoint when the data starts after the visible end or ends before
            // the visible start. For example, a view of 36000 to 64800 with data from 0 to 30000
            // triggers the prompt.
            if (drawStart > xScale.SrcMax || drawEnd < xScale.SrcMin)
            {
                var result2 = MessageBox.Show(this, String.Format(
                    "O item gráfico '{0}' não tem dados no intervalo que está sendo exibido. Gostaria de mudar o intervalo?" + Environment.NewLine +
                    Environment.NewLine +
                    "Intervalo exibido: {1} a {2}" + Environment.NewLine +
                    "Intervalo de dados: {3} a {4}", item.Name,
                    _graphManager.XScale.SrcDateTimeMin.ToShortDateString(), _graphManager.XScale.SrcDateTimeMax.ToShortDateString(),
                    xScale.ToDateTime(drawStart).ToShortDateString(), xScale.ToDateTime(drawEnd).ToShortDateString()),
                    "Dados fora do intervalo exibido", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result2 == DialogResult.Yes)
                {
                    // Opens the date-range dialog; the item stays added whether or not the user
                    // changes the range.
                    ShowGraphOptions();
                }
            }

            // The title entry uses the colour as returned by item.AddToGraph, and userData links
            // it back to the item for removal and for OnDrawerRemoved.
            GraphTitle.Item graphTitleitem = new GraphTitle.Item(color, item.Name);
            graphTitleitem.userData = item;
            graphTitle.AddItem(graphTitleitem);
            GraphItemsUpdated();
        }

        /// <summary>
        /// The title entry is not removed here; OnDrawerRemoved does that when the manager reports
        /// a drawer whose UserData is the same object.
        /// </summary>
        private void RemoveFromGraph(IGraphItem item)
        {
            _activeGraphItems.Remove(item);
            item.RemoveFromGraph(_graphManager);
            _graphManager.OnDataUpdated();
            GraphItemsUpdated();
        }

        /// <summary>
        /// Only right-clicks on an actual item open the menu. The item is parked in the menu's Tag
        /// so tsiRemove_Click knows which one to remove.
        /// </summary>
        private void graphTitle_ItemClicked(object sender, MouseEventArgs e, GraphTitle.Item item)
        {
            if (e.Button == MouseButtons.Right && item != null)
            {
                ctxGraphTitle.Tag = item;
                ctxGraphTitle.Show(Cursor.Position);
            }
        }

        private void tsiRemove_Click(object sender, EventArgs e)
        {
            // Reads back the title item stored by graphTitle_ItemClicked; its userData is the
            // IGraphItem set in AddToGraph.
            GraphTitle.Item item = ctxGraphTitle.Tag as GraphTitle.Item;
            IGraphItem gItem = item.userData as IGraphItem;
            RemoveFromGraph(gItem);
        }

        private void chkRealtime_CheckedChanged(object sender, EventArgs e)
        {
            _graphManager.AutoScrollRight = chkRealtime.Checked;
        }

        private void FrmGraph_Load(object sender, EventArgs e)
        {
            UpdateZoomSlider();
        }

        private void cmbSymbol_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckSymbol();
        }

        void cmbSymbol_TextUpdate(object sender, EventArgs e)
        {
            CheckSymbol();
        }

        /// <summary>
        /// Runs on both selection and typing. The source panel is enabled only for a non-blank
        /// symbol, Enter triggers the add button, and the source tree is rebuilt for every change.
        /// </summary>
        void CheckSymbol()
        {
            pnlStrategyValues.Enabled = cmbSymbol.Text.Trim().Length > 0;
            AcceptButton = btnAddGraphItem;
            UpdateCmbGraphSources();
        }

        private void graph_Resize(object sender, EventArgs e)
        {
            // Keeps the manager's drawing areas in step with the graph control's new size.
            _graphManager.UpdateGraphAreaSizes();
        }

        private void FrmGraph_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribes the static events so the closed form is no longer reachable from them.
            Application.ApplicationExit -= OnApplicationExit;
            FeedDataMngr.SecurityListUpdated -= OnItemAddedOrUpdated;
        }

        private void FrmGraph_FormClosing(object sender, FormClosingEventArgs e)
        {
            // All chart items are removed before the registration is released.
            Reset();

            if (_strategyValueRegistration != null)
            {
                _strategyValueRegistration.Unregister();
                _strategyValueRegistration = null;
            }
        }

        void OnApplicationExit(object sender, EventArgs e)
        {
            Unregister();
        }

        /// <summary>
        /// Matches by reference between the title entry's userData and the drawer's UserData, and
        /// removes only the first match; stopping there also avoids continuing to enumerate a
        /// collection that was just changed.
        /// </summary>
        void OnDrawerRemoved(GraphArea area, IDrawer drawer)
        {
            foreach (GraphTitle.Item item in graphTitle.TitleItems)
            {
                if (item.userData == drawer.UserData)
                {
                    graphTitle.RemoveItem(item);
                    break;
                }
            }
        }

        void OnItemAddedOrUpdated()
        {
            // The security list event may arrive off the UI thread, so the call is re-posted with
            // BeginInvoke before the timer is touched.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(OnItemAddedOrUpdated));
                return;
            }

            // Starts the 1000 ms tmUpdateSymbols timer.
            tmUpdateSymbols.Start();
        }

        void GraphItemsUpdated()
        {
            bool requiresRate = false;

            // The rate panel is shown if any active item needs a rate; with no items it is hidden.
            foreach (IGraphItem item in _activeGraphItems)
            {
                requiresRate |= (item.RequiresRate);
            }
            pnlRate.Visible = requiresRate;
        }

        private void nudRate_ValueChanged(object sender, EventArgs e)
        {
            OnRateUpdated();
        }

        void btnRefreshRate_Click(object sender, EventArgs e)
        {
            OnRateUpdated();
        }

        void nudRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing in the rate box shows the refresh button and makes Enter press it;
            // OnRateUpdated hides it again once the rate is applied.
            AcceptButton = btnRefreshRate;
            btnRefreshRate.Visible = true;
        }

        void OnRateUpdated()
        {
            // The designer limits nudRate to 0 to 10000 with three decimals and steps of 0.1; the
            // value is pushed unchanged to every active item.
            double rate = (double)nudRate.Value;
            foreach (IGraphItem item in _activeGraphItems)
            {
                item.Rate = rate;
            }
            btnRefreshRate.Visible = false;
        }

        /// <summary>
        /// Fills the dialog with the current range, showing the end as the last included day: a
        /// maximum of 6 Jan 00:00 minus one tick gives 5 Jan. Only OK applies the dates through
        /// SetXRange, and the return value reports whether that happened.
        /// </summary>
        bool ShowGraphOptions()
        {
            FrmGraphOptionsOld frmGraphOptions = new FrmGraphOptionsOld();
            ITimeSource timeSource = _context.Get<ITimeSource>();
            DateTime now = timeSource.GetCurrentDateTime();
            DateTime today = now.Date;
            IDateTimeScale scale = _graphManager.XScale;
            frmGraphOptions.StartDate = scale.SrcDateTimeMin;
            frmGraphOptions.EndDate = scale.SrcDateTimeMax.AddTicks(-1).Date;
            DialogResult result = frmGraphOptions.ShowDialog(this);
            if (result != DialogResult.OK)
            {
                return false;
            }

            SetXRange(frmGraphOptions.StartDate, frmGraphOptions.EndDate);

            return true;
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            ShowGraphOptions();
        }
        #endregion

        #region WinForms Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's component container, and only on explicit disposal;
            // finalization skips it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGraphOld));
            this.trbZoom = new System.Windows.Forms.TrackBar();
            this.label10 = new System.Windows.Forms.Label();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.ctxGraphTitle = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsiRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.graph = new welterix.Common.UI.Graph.Graph();
            this.graphTitle = new GraphTitle();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.btnOptions = new System.Windows.Forms.Button();
            this.pnlRate = new System.Windows.Forms.Panel();
            this.btnRefreshRate = new System.Windows.Forms.Button();
            this.nudRate = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.chkRealtime = new System.Windows.Forms.CheckBox();
            this.pnlStrategyValues = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbGraphSources = new CustomComboBox();
            this.btnAddGraphItem = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbSymbol = new LorraLin.Interface.Core.CmbSymbol2();
            this.btnZoomIn = new System.Windows.Forms.Button();
            this.btnZoomOut = new System.Windows.Forms.Button();
            this.trvGraphSources = new System.Windows.Forms.TreeView();
            this.tmUpdateSymbols = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.trbZoom)).BeginInit();
            this.ctxGraphTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlToolbar.SuspendLayout();
            this.pnlRate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRate)).BeginInit();
            this.pnlStrategyValues.SuspendLayout();
            this.SuspendLayout();
            // 
            // trbZoom
            // 
            resources.ApplyResources(this.trbZoom, "trbZoom");
            this.errorProvider.SetError(this.trbZoom, resources.GetString("trbZoom.Error"));
            this.errorProvider.SetIconAlignment(this.trbZoom, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("trbZoom.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.trbZoom, ((int)(resources.GetObject("trbZoom.IconPadding"))));
            this.trbZoom.LargeChange = 30;
            this.trbZoom.Name = "trbZoom";
            this.trbZoom.TickFrequency = 30;
            this.trbZoom.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.toolTip.SetToolTip(this.trbZoom, resources.GetString("trbZoom.ToolTip"));
            this.trbZoom.Value = 10;
            this.trbZoom.Scroll += new System.EventHandler(this.trbZoom_Scroll);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.errorProvider.SetError(this.label10, resources.GetString("label10.Error"));
            this.errorProvider.SetIconAlignment(this.label10, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label10.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.label10, ((int)(resources.GetObject("label10.IconPadding"))));
            this.label10.Name = "label10";
            this.toolTip.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // hScrollBar
            // 
            resources.ApplyResources(this.hScrollBar, "hScrollBar");
            this.errorProvider.SetError(this.hScrollBar, resources.GetString("hScrollBar.Error"));
            this.errorProvider.SetIconAlignment(this.hScrollBar, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("hScrollBar.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.hScrollBar, ((int)(resources.GetObject("hScrollBar.IconPadding"))));
            this.hScrollBar.Name = "hScrollBar";
            this.toolTip.SetToolTip(this.hScrollBar, resources.GetString("hScrollBar.ToolTip"));
            this.hScrollBar.Value = 100;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // ctxGraphTitle
            // 
            resources.ApplyResources(this.ctxGraphTitle, "ctxGraphTitle");
            this.errorProvider.SetError(this.ctxGraphTitle, resources.GetString("ctxGraphTitle.Error"));
            this.errorProvider.SetIconAlignment(this.ctxGraphTitle, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ctxGraphTitle.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.ctxGraphTitle, ((int)(resources.GetObject("ctxGraphTitle.IconPadding"))));
            this.ctxGraphTitle.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsiRemove,
            this.toolStripMenuItem1});
            this.ctxGraphTitle.Name = "ctxGraphTitle";
            this.toolTip.SetToolTip(this.ctxGraphTitle, resources.GetString("ctxGraphTitle.ToolTip"));
            // 
            // tsiRemove
            // 
            resources.ApplyResources(this.tsiRemove, "tsiRemove");
            this.tsiRemove.Name = "tsiRemove";
            this.tsiRemove.Click += new System.EventHandler(this.tsiRemove_Click);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // graph
            // 
            resources.ApplyResources(this.graph, "graph");
            this.errorProvider.SetError(this.graph, resources.GetString("graph.Error"));
            this.errorProvider.SetIconAlignment(this.graph, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("graph.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.graph, ((int)(resources.GetObject("graph.IconPadding"))));
            this.graph.ForcedDataMaxTime = null;
            this.graph.ForcedDataMinTime = null;
            this.graph.Name = "graph";
            this.graph.ScaleFont = new System.Drawing.Font("Arial", 10F);
            this.graph.ScaleYWidth = 100;
            this.toolTip.SetToolTip(this.graph, resources.GetString("graph.ToolTip"));
            this.graph.XScale = null;
            this.graph.XScaleDrawer = null;
            this.graph.Resize += new System.EventHandler(this.graph_Resize);
            // 
            // graphTitle
            // 
            resources.ApplyResources(this.graphTitle, "graphTitle");
            this.errorProvider.SetError(this.graphTitle, resources.GetString("graphTitle.Error"));
            this.errorProvider.SetIconAlignment(this.graphTitle, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("graphTitle.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.graphTitle, ((int)(resources.GetObject("graphTitle.IconPadding"))));
            this.graphTitle.Name = "graphTitle";
            this.toolTip.SetToolTip(this.graphTitle, resources.GetString("graphTitle.ToolTip"));
            this.graphTitle.ItemClicked += new LorraLin.Interface.Core.GraphTitle.ItemClickedEventHandler(this.graphTitle_ItemClicked);
            // 
            // pnlToolbar
            // 
            resources.ApplyResources(this.pnlToolbar, "pnlToolbar");
            this.pnlToolbar.BackgroundImage = global::LorraLin.Interface.Core.Properties.Resources.ch_toolbar_up;
            this.pnlToolbar.Controls.Add(this.btnOptions);
            this.pnlToolbar.Controls.Add(this.pnlRate);
            this.pnlToolbar.Controls.Add(this.chkRealtime);
            this.pnlToolbar.Controls.Add(this.pnlStrategyValues);
            this.pnlToolbar.Controls.Add(this.label11);
            this.pnlToolbar.Controls.Add(this.cmbSymbol);
            this.pnlToolbar.Controls.Add(this.btnZoomIn);
            this.pnlToolbar.Controls.Add(this.btnZoomOut);
            this.errorProvider.SetError(this.pnlToolbar, resources.GetString("pnlToolbar.Error"));
            this.errorProvider.SetIconAlignment(this.pnlToolbar, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlToolbar.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.pnlToolbar, ((int)(resources.GetObject("pnlToolbar.IconPadding"))));
            this.pnlToolbar.MaximumSize = new System.Drawing.Size(2000000000, 32);
            this.pnlToolbar.Name = "pnlToolbar";
            this.toolTip.SetToolTip(this.pnlToolbar, resources.GetString("pnlToolbar.ToolTip"));
            // 
            // btnOptions
            // 
            resources.ApplyResources(this.btnOptions, "btnOptions");
            this.errorProvider.SetError(this.btnOptions, resources.GetString("btnOptions.Error"));
            this.errorProvider.SetIconAlignment(this.btnOptions, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnOptions.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnOptions, ((int)(resources.GetObject("btnOptions.IconPadding"))));
            this.btnOptions.Image = global::LorraLin.Interface.Core.Properties.Resources.tools_icon_2;
            this.btnOptions.Name = "btnOptions";
            this.toolTip.SetToolTip(this.btnOptions, resources.GetString("btnOptions.ToolTip"));
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // pnlRate
            // 
            resources.ApplyResources(this.pnlRate, "pnlRate");
            this.pnlRate.BackColor = System.Drawing.Color.Transparent;
            this.pnlRate.Controls.Add(this.btnRefreshRate);
            this.pnlRate.Controls.Add(this.nudRate);
            this.pnlRate.Controls.Add(this.label1);
            this.errorProvider.SetError(this.pnlRate, resources.GetString("pnlRate.Error"));
            this.errorProvider.SetIconAlignment(this.pnlRate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlRate.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.pnlRate, ((int)(resources.GetObject("pnlRate.IconPadding"))));
            this.pnlRate.Name = "pnlRate";
            this.toolTip.SetToolTip(this.pnlRate, resources.GetString("pnlRate.ToolTip"));
            // 
            // btnRefreshRate
            // 
            resources.ApplyResources(this.btnRefreshRate, "btnRefreshRate");
            this.errorProvider.SetError(this.btnRefreshRate, resources.GetString("btnRefreshRate.Error"));
            this.errorProvider.SetIconAlignment(this.btnRefreshRate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnRefreshRate.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnRefreshRate, ((int)(resources.GetObject("btnRefreshRate.IconPadding"))));
            this.btnRefreshRate.Image = global::LorraLin.Interface.Core.Properties.Resources.refresh;
            this.btnRefreshRate.Name = "btnRefreshRate";
            this.toolTip.SetToolTip(this.btnRefreshRate, resources.GetString("btnRefreshRate.ToolTip"));
            this.btnRefreshRate.UseVisualStyleBackColor = true;
            this.btnRefreshRate.Click += new System.EventHandler(this.btnRefreshRate_Click);
            // 
            // nudRate
            // 
            resources.ApplyResources(this.nudRate, "nudRate");
            this.nudRate.DecimalPlaces = 3;
            this.errorProvider.SetError(this.nudRate, resources.GetString("nudRate.Error"));
            this.errorProvider.SetIconAlignment(this.nudRate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudRate.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.nudRate, ((int)(resources.GetObject("nudRate.IconPadding"))));
            this.nudRate.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudRate.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudRate.Name = "nudRate";
            this.toolTip.SetToolTip(this.nudRate, resources.GetString("nudRate.ToolTip"));
            this.nudRate.ValueChanged += new System.EventHandler(this.nudRate_ValueChanged);
            this.nudRate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudRate_KeyPress);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.errorProvider.SetError(this.label1, resources.GetString("label1.Error"));
            this.errorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
            this.label1.Name = "label1";
            this.toolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // chkRealtime
            // 
            resources.ApplyResources(this.chkRealtime, "chkRealtime");
            this.chkRealtime.BackColor = System.Drawing.Color.Transparent;
            this.errorProvider.SetError(this.chkRealtime, resources.GetString("chkRealtime.Error"));
            this.errorProvider.SetIconAlignment(this.chkRealtime, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkRealtime.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkRealtime, ((int)(resources.GetObject("chkRealtime.IconPadding"))));
            this.chkRealtime.Name = "chkRealtime";
            this.toolTip.SetToolTip(this.chkRealtime, resources.GetString("chkRealtime.ToolTip"));
            this.chkRealtime.UseVisualStyleBackColor = false;
            this.chkRealtime.CheckedChanged += new System.EventHandler(this.chkRealtime_CheckedChanged);
            // 
            // pnlStrategyValues
            // 
            resources.ApplyResources(this.pnlStrategyValues, "pnlStrategyValues");
            this.pnlStrategyValues.BackColor = System.Drawing.Color.Transparent;
            this.pnlStrategyValues.Controls.Add(this.label7);
            this.pnlStrategyValues.Controls.Add(this.cmbGraphSources);
            this.pnlStrategyValues.Controls.Add(this.btnAddGraphItem);
            this.errorProvider.SetError(this.pnlStrategyValues, resources.GetString("pnlStrategyValues.Error"));
            this.errorProvider.SetIconAlignment(this.pnlStrategyValues, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlStrategyValues.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.pnlStrategyValues, ((int)(resources.GetObject("pnlStrategyValues.IconPadding"))));
            this.pnlStrategyValues.Name = "pnlStrategyValues";
            this.toolTip.SetToolTip(this.pnlStrategyValues, resources.GetString("pnlStrategyValues.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.errorProvider.SetError(this.label7, resources.GetString("label7.Error"));
            this.errorProvider.SetIconAlignment(this.label7, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label7.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.label7, ((int)(resources.GetObject("label7.IconPadding"))));
            this.label7.Name = "label7";
            this.toolTip.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // cmbGraphSources
            // 
            resources.ApplyResources(this.cmbGraphSources, "cmbGraphSources");
            this.cmbGraphSources.AllowResizeDropDown = false;
            this.cmbGraphSources.ControlSize = new System.Drawing.Size(1, 1);
            this.cmbGraphSources.DropDownControl = null;
            this.cmbGraphSources.DropDownSizeMode = CustomComboBox.SizeMode.UseDropDownSize;
            this.cmbGraphSources.DropSize = new System.Drawing.Size(220, 160);
            this.errorProvider.SetError(this.cmbGraphSources, resources.GetString("cmbGraphSources.Error"));
            this.cmbGraphSources.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbGraphSources, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbGraphSources.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.cmbGraphSources, ((int)(resources.GetObject("cmbGraphSources.IconPadding"))));
            this.cmbGraphSources.Name = "cmbGraphSources";
            this.toolTip.SetToolTip(this.cmbGraphSources, resources.GetString("cmbGraphSources.ToolTip"));
            // 
            // btnAddGraphItem
            // 
            resources.ApplyResources(this.btnAddGraphItem, "btnAddGraphItem");
            this.errorProvider.SetError(this.btnAddGraphItem, resources.GetString("btnAddGraphItem.Error"));
            this.errorProvider.SetIconAlignment(this.btnAddGraphItem, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnAddGraphItem.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnAddGraphItem, ((int)(resources.GetObject("btnAddGraphItem.IconPadding"))));
            this.btnAddGraphItem.Image = global::LorraLin.Interface.Core.Properties.Resources.order_speed_plus_2;
            this.btnAddGraphItem.Name = "btnAddGraphItem";
            this.toolTip.SetToolTip(this.btnAddGraphItem, resources.GetString("btnAddGraphItem.ToolTip"));
            this.btnAddGraphItem.UseVisualStyleBackColor = true;
            this.btnAddGraphItem.Click += new System.EventHandler(this.btnAddGraphItem_Click);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.errorProvider.SetError(this.label11, resources.GetString("label11.Error"));
            this.errorProvider.SetIconAlignment(this.label11, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label11.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.label11, ((int)(resources.GetObject("label11.IconPadding"))));
            this.label11.Name = "label11";
            this.toolTip.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // cmbSymbol
            // 
            resources.ApplyResources(this.cmbSymbol, "cmbSymbol");
            this.cmbSymbol.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbSymbol.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.errorProvider.SetError(this.cmbSymbol, resources.GetString("cmbSymbol.Error"));
            this.cmbSymbol.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbSymbol, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbSymbol.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.cmbSymbol, ((int)(resources.GetObject("cmbSymbol.IconPadding"))));
            this.cmbSymbol.Name = "cmbSymbol";
            this.toolTip.SetToolTip(this.cmbSymbol, resources.GetString("cmbSymbol.ToolTip"));
            this.cmbSymbol.TextUpdate += new System.EventHandler(this.cmbSymbol_TextUpdate);
            this.cmbSymbol.SelectedIndexChanged += new System.EventHandler(this.cmbSymbol_SelectedIndexChanged);
            // 
            // btnZoomIn
            // 
            resources.ApplyResources(this.btnZoomIn, "btnZoomIn");
            this.errorProvider.SetError(this.btnZoomIn, resources.GetString("btnZoomIn.Error"));
            this.errorProvider.SetIconAlignment(this.btnZoomIn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnZoomIn.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnZoomIn, ((int)(resources.GetObject("btnZoomIn.IconPadding"))));
            this.btnZoomIn.Name = "btnZoomIn";
            this.toolTip.SetToolTip(this.btnZoomIn, resources.GetString("btnZoomIn.ToolTip"));
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            resources.ApplyResources(this.btnZoomOut, "btnZoomOut");
            this.errorProvider.SetError(this.btnZoomOut, resources.GetString("btnZoomOut.Error"));
            this.errorProvider.SetIconAlignment(this.btnZoomOut, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnZoomOut.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnZoomOut, ((int)(resources.GetObject("btnZoomOut.IconPadding"))));
            this.btnZoomOut.Name = "btnZoomOut";
            this.toolTip.SetToolTip(this.btnZoomOut, resources.GetString("btnZoomOut.ToolTip"));
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // trvGraphSources
            // 
            resources.ApplyResources(this.trvGraphSources, "trvGraphSources");
            this.errorProvider.SetError(this.trvGraphSources, resources.GetString("trvGraphSources.Error"));
            this.errorProvider.SetIconAlignment(this.trvGraphSources, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("trvGraphSources.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.trvGraphSources, ((int)(resources.GetObject("trvGraphSources.IconPadding"))));
            this.trvGraphSources.Name = "trvGraphSources";
            this.toolTip.SetToolTip(this.trvGraphSources, resources.GetString("trvGraphSources.ToolTip"));
            // 
            // tmUpdateSymbols
            // 
            this.tmUpdateSymbols.Interval = 1000;
            // 
            // FrmGraph
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.graphTitle);
            this.Controls.Add(this.trvGraphSources);
            this.Controls.Add(this.pnlToolbar);
            this.Controls.Add(this.graph);
            this.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.trbZoom);
            this.Name = "FrmGraph";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.FrmGraph_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmGraph_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmGraph_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.trbZoom)).EndInit();
            this.ctxGraphTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlToolbar.ResumeLayout(false);
            this.pnlToolbar.PerformLayout();
            this.pnlRate.ResumeLayout(false);
            this.pnlRate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRate)).EndInit();
            this.pnlStrategyValues.ResumeLayout(false);
            this.pnlStrategyValues.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
#pragma warning restore 1591
        #endregion

        private class StrategyCoefficientOverlay
        {
        }
    }
}
