/*
 * Part of an order form for cash-and-carry strategies. It switches parts of the form's look, says
 * which strategies the form serves, and hosts an index-stocks grid that can also be opened as a
 * modal copy. It also compares the robot's index composition with one downloaded from a web API.
 * UpdateIndexFromSymbol takes the symbol's underlying index and loads the robot composition, and
 * CheckIndexComp refreshes the totals. Work is then queued on the thread pool to download the site
 * composition, and the download callbacks build it and hand it to CheckIndexFromSite, which lists
 * the differences and may offer to switch. The methods share _indexComp, _robotIndexComp,
 * _siteIndexComp, _siteIndexCompRemarks and _indexLoadUrl, whose non-null value marks a download
 * in progress. BuildAttachedFrmIndexStock must run before anything that reads _frmIndexStocks.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace LorraLin.Interface.Core
{
    internal partial class FrmCashCarry : FrmStrategyBase, IOrderForm
    {
        #region - Properties -
        /// <summary>
        /// With no parent order form this is just the checkbox state. Otherwise it is true when the
        /// checkbox state differs from "side is Entry": on Entry an unchecked box gives true, and
        /// on Exit a checked box gives true. The setter stores value != isEntry, so a value that is
        /// set reads back unchanged.
        /// </summary>
        internal bool InvertedToRobot
        {
            get
            {
                if (ParentFrmOrder == null)
                    return chkInvert.Checked;
                return !(chkInvert.Checked == (ParentFrmOrder.OrderSide == IxnoZa.Structures.OrderSide.Entry));
            }
            set
            {
                // Reads ParentFrmOrder.OrderSide, so a parent form must be set before this setter
                // is used.
                chkInvert.Checked = !(value == (ParentFrmOrder.OrderSide == IxnoZa.Structures.OrderSide.Entry));
            }
        }

        /// <summary>
        /// While the modal copy is open it is stored in _detachedFrmIndexStocks, so reads go to
        /// that copy; once it closes the field is null and reads fall back to the embedded grid.
        /// </summary>
        protected FrmIndexStocks IndexStocksForm
        {
            get
            {
                if (_detachedFrmIndexStocks != null)
                    return _detachedFrmIndexStocks;
                return _frmIndexStocks;
            }
        }

        protected bool MustCalculateIndexPriceByIndividualStocks
        {
            get
            {
                var indexStocksForm = IndexStocksForm;
                // && binds tighter than ||, so this is Edit || EditEffectiveQty || (excluded
                // stocks exist && DistributeWeight). For example, with both edit flags off and two
                // excluded stocks, the result is true only when DistributeWeight is on.
                bool result = indexStocksForm.Edit ||
                    indexStocksForm.EditEffectiveQty ||
                    ((IReadonlySet<string>)indexStocksForm.ExcludedStocks).Count != 0 && indexStocksForm.DistributeWeight;
                return result;
            }
        }

        /// <summary>
        /// The error state is stored only as the visibility of the warning picture. The setter also
        /// makes the date label bold black for an error and regular dark gray otherwise, building a
        /// new Font from the current one each time.
        /// </summary>
        protected bool IndexCompError
        {
            get { return picIndexCompDate.Visible; }
            set
            {
                picIndexCompDate.Visible = value;
                if (value)
                {
                    lblIndexCompDate.ForeColor = Color.Black;
                    lblIndexCompDate.Font = new Font(lblIndexCompDate.Font, FontStyle.Bold);
                }
                else
                {
                    lblIndexCompDate.ForeColor = Color.DarkGray;
                    lblIndexCompDate.Font = new Font(lblIndexCompDate.Font, FontStyle.Regular);
                }
            }
        }

        public override bool ShowBordersAndPanels
        {
            // The getter reads only the checkbox panel's border style, while the setter below
            // changes background colors.
            get { return flpCheckboxes.BorderStyle == BorderStyle.FixedSingle; }
            set
            {
                // True gives each layout region its own light color so the panel bounds can be
                // seen on screen. flpCheckboxes and tlpFormula are assigned twice, so the later
                // colors (LightCoral, LightGoldenrodYellow) are the ones that stay.
                if (value)
                {
                    tlpFormula.BackColor = Color.LightBlue;
                    flpCheckboxes.BackColor = Color.LightCyan;
                    pnlIndexStocks.BackColor = Color.LightGoldenrodYellow;
                    pnlSymbol.BackColor = Color.LightGray;
                    pnlRate.BackColor = Color.LightGreen;
                    pnlClient.BackColor = Color.LightPink;
                    pnlOrderQty.BackColor = Color.LightSalmon;
                    pnlPartialQty.BackColor = Color.LightSeaGreen;
                    pnlWorkDays.BackColor = Color.LightSkyBlue;
                    pnlMaxReplacement.BackColor = Color.LightSlateGray;
                    pnlDifference.BackColor = Color.LightSteelBlue;
                    flpCoef2.BackColor = Color.LightYellow;
                    pnlBookDepth.BackColor = Color.LightBlue;
                    pnlExecutionOption.BackColor = Color.LightCoral;
                    pnlChangeInterval.BackColor = Color.LightCyan;
                    pnlLastPricePercentLimit.BackColor = Color.LightGoldenrodYellow;
                    pnlMaxJumpPercent.BackColor = Color.LightGray;
                    pnlMaxJumpPercent2.BackColor = Color.LightGreen;
                    pnlMaxLostPoints.BackColor = Color.LightPink;
                    pnlMaxLeftPercent.BackColor = Color.LightSalmon;
                    pnlIntervalAdder.BackColor = Color.LightSeaGreen;
                    pnlStartTime.BackColor = Color.LightSkyBlue;
                    pnlSuspendTime.BackColor = Color.LightSlateGray;
                    pnlEndTime.BackColor = Color.LightSteelBlue;
                    pnlEndDate.BackColor = Color.LightYellow;
                    pnlTimeSpan.BackColor = Color.LightBlue;
                    flpCheckboxes.BackColor = Color.LightCoral;
                    tlpIndexCompDate.BackColor = Color.LightCyan;
                    tlpFormula.BackColor = Color.LightGoldenrodYellow;
                    flpHedgeRatio.BackColor = Color.LightPink;
                }
                else
                {
                    // Resets every region to Transparent; tlpIndexCompDate is included here as
                    // well.
                    tlpFormula.BackColor = Color.Transparent;
                    tlpIndexCompDate.BackColor = Color.Transparent;
                    flpCheckboxes.BackColor = Color.Transparent;
                    pnlIndexStocks.BackColor = Color.Transparent;
                    pnlSymbol.BackColor = Color.Transparent;
                    pnlRate.BackColor = Color.Transparent;
                    pnlClient.BackColor = Color.Transparent;
                    pnlOrderQty.BackColor = Color.Transparent;
                    pnlPartialQty.BackColor = Color.Transparent;
                    pnlWorkDays.BackColor = Color.Transparent;
                    pnlMaxReplacement.BackColor = Color.Transparent;
                    pnlDifference.BackColor = Color.Transparent;
                    flpCoef2.BackColor = Color.Transparent;
                    pnlBookDepth.BackColor = Color.Transparent;
                    pnlExecutionOption.BackColor = Color.Transparent;
                    pnlChangeInterval.BackColor = Color.Transparent;
                    pnlLastPricePercentLimit.BackColor = Color.Transparent;
                    pnlMaxJumpPercent.BackColor = Color.Transparent;
                    pnlMaxJumpPercent2.BackColor = Color.Transparent;
                    pnlMaxLostPoints.BackColor = Color.Transparent;
                    pnlMaxLeftPercent.BackColor = Color.Transparent;
                    pnlIntervalAdder.BackColor = Color.Transparent;
                    pnlStartTime.BackColor = Color.Transparent;
                    pnlSuspendTime.BackColor = Color.Transparent;
                    pnlEndTime.BackColor = Color.Transparent;
                    pnlEndDate.BackColor = Color.Transparent;
                    pnlTimeSpan.BackColor = Color.Transparent;
                    flpCheckboxes.BackColor = Color.Transparent;
                    tlpFormula.BackColor = Color.Transparent;
                    flpHedgeRatio.BackColor = Color.Transparent;
                }

            }
        }
        #endregion



        #region - Methods -
        /// <summary>
        /// True for the four cash-and-carry variants (index, TWAP, and their market-on-open forms)
        /// and false for any other strategy value.
        /// </summary>
        public static bool Handles(UiStrategy strategy)
        {
            switch (strategy)
            {
                case UiStrategy.CashCarryIndex:
                case UiStrategy.CashCarryTwap:
                case UiStrategy.CashCarryIndexMarketOnOpen:
                case UiStrategy.CashCarryTwapMarketOnOpen:
                    return true;
                default:
                    break;
            }
            return false;
        }

        public override string GetCustomSideString()
        {
            // Returns null when there is no parent form, when the side is Unknown, or when the
            // side is neither Entry nor Exit; only Entry and Exit map to the financing resource
            // strings.
            if (ParentFrmOrder != null && ParentFrmOrder.Side != IxnoZa.Structures.OrderSide.Unknown)
                switch (ParentFrmOrder.Side)
                {
                    case IxnoZa.Structures.OrderSide.Entry:
                        return Properties.Resources.Financiate;
                    case IxnoZa.Structures.OrderSide.Exit:
                        return Properties.Resources.FinanciateReversion;
                    default:
                        break;
                }
            return null;
        }
        #endregion


        #region - IndexStocks - 
        private void BuildAttachedFrmIndexStock()
        {
            // The guardian stopwatch is disposed when the using block ends, so it times the whole
            // grid setup under the given label.
            using (Utils.Stopwatch.StartGuardian("FrmCashCarry.Strategy.set"))
            {
                var strategyValueRequest = im.Get<IStrategyValueRequest>();
                _frmIndexStocks = new FrmIndexStocks();
                _frmIndexStocks.IndexFromRobot = true;
                // A Form can be added to another control's Controls collection only when TopLevel
                // is false; the border is removed so it looks like part of the panel.
                _frmIndexStocks.TopLevel = false;
                _frmIndexStocks.FormBorderStyle = FormBorderStyle.None;
                _frmIndexStocks.BottomControlsVisible = false;
                _frmIndexStocks.StrategyValueRequest = strategyValueRequest;
                // Both extra-dialog visibility events go to the same handler, so the form reacts
                // the same way when either the paste-options or the remove-stock area appears.
                _frmIndexStocks.PasteOptionsVisibleChanged += OnStocksExtraDialogsVisibleChanged;
                _frmIndexStocks.RemoveStockVisibleChanged += OnStocksExtraDialogsVisibleChanged;
                _frmIndexStocks.EditOrderQtysEnabled = false;
                pnlIndexStocks.Controls.Add(_frmIndexStocks);
                _frmIndexStocks.Left = 0;
                _frmIndexStocks.Top = 0;
                _frmIndexStocks.Width = pnlIndexStocks.Width;
                _frmIndexStocks.Height = pnlIndexStocks.Height;
                // Anchoring on all four sides keeps the grid sized to pnlIndexStocks after the
                // panel is resized, because the starting size is copied only once here.
                _frmIndexStocks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                // some padding so stock qty does not stick to the border
                Utils.SetPadingBottom(_frmIndexStocks, 10);


                // The same four handlers are attached to the detached copy, so edits, stock
                // inclusion changes, symbol changes and price updates from either instance reach
                // this form.
                _frmIndexStocks.EditModeUpdated += OnEditModeUpdated;
                _frmIndexStocks.StockInclusionUpdated += OnStockInclusionUpdated;
                _frmIndexStocks.StockSymbolsUpdated += OnStockSymbolsUpdated;
                _frmIndexStocks.CalculatedIndexPriceUpdated += OnCalculatedIndexPriceUpdated;

                // A child form added this way stays hidden until Show is called.
                _frmIndexStocks.Show();
                _frmIndexStocks.Refresh();
            }
        }
        /// <summary>
        /// Opens a modal copy of the grid seeded with the embedded grid's index, flags and stocks.
        /// It writes the results back only when the dialog ends with OK.
        /// </summary>
        private void lblDetachIndexStocks_Click(object sender, EventArgs e)
        {
            var strategyValueRequest = im.Get<IStrategyValueRequest>();
            // The field is assigned before the dialog opens, so IndexStocksForm and
            // MustCalculateIndexPriceByIndividualStocks read the copy during UpdateStrategyValues
            // and while the dialog is up.
            var frmStocks = _detachedFrmIndexStocks = new FrmIndexStocks();
            frmStocks.StrategyValueRequest = strategyValueRequest;
            frmStocks.IndexFromRobot = true;
            frmStocks.QtyMultiplier = _frmIndexStocks.QtyMultiplier;
            frmStocks.Index = _frmIndexStocks.Index;
            frmStocks.IncludedReadOnly = _frmIndexStocks.IncludedReadOnly;
            frmStocks.ExecuteReadOnly = _frmIndexStocks.ExecuteReadOnly;
            frmStocks.Edit = _frmIndexStocks.Edit;
            frmStocks.EditEffectiveQty = _frmIndexStocks.EditEffectiveQty;
            frmStocks.DistributeWeight = _frmIndexStocks.DistributeWeight;
            frmStocks.ParentFrmOrder = ParentFrmOrder;
            frmStocks.Stocks = _frmIndexStocks.Stocks;
            frmStocks.SizeGripStyle = SizeGripStyle.Show;
            frmStocks.IndexSide = ParentFrmOrder.Side;
            // The adder column is shown only when the protocol version is 96 or higher.
            frmStocks.AdderColumnVisible = ProtocolVersion >= 96;
            frmStocks.EditOrderQtysEnabled = false;
            frmStocks.Refresh();
            frmStocks.EditModeUpdated += OnEditModeUpdated;
            frmStocks.StockInclusionUpdated += OnStockInclusionUpdated;
            frmStocks.StockSymbolsUpdated += OnStockSymbolsUpdated;
            frmStocks.CalculatedIndexPriceUpdated += OnCalculatedIndexPriceUpdated;
            UpdateStrategyValues();

            // ShowDialog blocks until the copy closes; the handlers attached above run meanwhile.
            var result = frmStocks.ShowDialog(this);
            frmStocks.StockSymbolsUpdated -= OnStockSymbolsUpdated;
            // Clearing the field makes IndexStocksForm point back to the embedded grid for every
            // later step.
            _detachedFrmIndexStocks = null;
            // Any result other than OK leaves the embedded grid's flags and stocks as they were
            // before the dialog opened.
            if (result != DialogResult.OK)
                return;

            // Flags and stocks are copied first, and only then are strategy values, grid
            // calculations and the formula refreshed, so each step sees the edited stock list.
            _frmIndexStocks.Edit = frmStocks.Edit;
            _frmIndexStocks.EditEffectiveQty = frmStocks.EditEffectiveQty;
            _frmIndexStocks.DistributeWeight = frmStocks.DistributeWeight;
            _frmIndexStocks.Stocks = frmStocks.Stocks;
            UpdateStrategyValues();
            _frmIndexStocks.UpdateCalculations();
            UpdateFormula();
        }
        #endregion

        #region - Index Comp - 
        /// <summary>
        /// Refreshes the index composition after a symbol change. The symbol is looked up; if it
        /// has an underlying index, the robot composition becomes both the current and the robot
        /// composition. Resetting _indexLoadUrl clears the in-progress mark so a new site download
        /// is not blocked. A symbol without an underlying index leaves _indexComp unchanged.
        /// </summary>
        private void UpdateIndexFromSymbol()
        {
            var symbol = cmbSymbol.Text.Trim();
            var stockInfo = DataManager.GetInfo(symbol);

            if (stockInfo != null && !String.IsNullOrEmpty(stockInfo.UnderlyingIndex))
            {
                _indexComp = DataManager.GetRobotIndexComposition(stockInfo.UnderlyingIndex);
                _robotIndexComp = _indexComp;
                _indexLoadUrl = null;
            }

            // Updates label if compositions already present
            if (Config.User.SiteIndexComposition != null && Config.User.SiteIndexComposition.IndexStocks != null)
            {
                // The site composition cached in the user config is reused only when its index
                // code equals the robot composition's code; otherwise _siteIndexComp keeps its
                // previous value.
                if (_indexComp != null)
                {
                    var maxDif = Config.User.MaxDifIndex;
                    var robotCode = _indexComp.IndexCode;
                    // Recall that both are local configurables.
                    if (robotCode == Config.User.SiteIndexComposition.IndexCode)
                    {
                        _siteIndexComp = Config.User.SiteIndexComposition;
                        UpdateIndexLabel(maxDif, true);
                    }
                }
            }

            // For an unknown symbol the label shows the not-found text and the method returns
            // before CheckIndexComp and before any site download is queued.
            if (stockInfo == null)
            {
                lblIndexCompDate.Text = string.Format("{0}: '{1}'",
                    Properties.Resources.IndexUpdateDateSymbolNotFound, symbol);
                return;
            }

            CheckIndexComp();
            // A download is queued only when a composition exists and no virtual order is loaded;
            // the object-taking overload used as the thread-pool callback catches and logs
            // exceptions.
            if (_indexComp != null && _loadedVirtualOrder == null)
                System.Threading.ThreadPool.QueueUserWorkItem(LoadIndexFromSite);
        }

        /// <summary>
        /// Updates the composition status label and the theoretical quantity total, and passes the
        /// current index code to the embedded grid.
        /// </summary>
        private void CheckIndexComp()
        {
            using (Utils.Stopwatch.StartGuardian("FrmCashCarry.CheckIndexComp()"))
            {
                // Pasted stocks are checked first, so their message wins over the edited
                // virtual-order message; both clear the error mark because no date check applies.
                if (_frmIndexStocks.StocksPasted)
                {
                    IndexCompError = false;
                    lblIndexCompDate.Text = Properties.Resources.PastedIndexStocksDateWontBeChecked;
                }
                else if (ParentFrmOrder != null && ParentFrmOrder.LoadedVirtualOrder != null && _frmIndexStocks.Edit)
                {
                    IndexCompError = false;
                    lblIndexCompDate.Text = Properties.Resources.EditedIndexStocksDateWontBeChecked;
                }

                if (_indexComp != null)
                {
                    // Updates Composition Theoretical Qty
                    double totalQty = 0;
                    // Sums the robot's theoretical quantities. For example, 1.5, 2.25 and 0.25 add
                    // up to 4, shown as "4.000000" with six decimals using the current culture's
                    // group and decimal symbols.
                    foreach (IxnoZa.Structures.IndexStock stock in _indexComp.IndexStocks)
                    {
                        totalQty += stock.TheoricalQty;
                    }
                    lblTheoreticalQtyBvsp.Text = totalQty.ToString("N6");

                    _frmIndexStocks.Index = _indexComp.IndexCode;
                }
                else
                {
                    // With no composition, the total is blanked and the grid's index is set to
                    // null.
                    lblTheoreticalQtyBvsp.Text = "";
                    _frmIndexStocks.Index = null;
                }
            }
        }

        /// <summary>
        /// Runs a manual reload on the thread pool and hides the old response-time label.
        /// LoadIndexFromSite still returns at once if a download is already marked in progress.
        /// </summary>
        private void lnkLoadFromSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lblApiResponseTime.Visible = false;
            System.Threading.ThreadPool.QueueUserWorkItem(LoadIndexFromSite);
        }

        private void lnkUseFromSiteOrRobot_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Compares references: when the current composition is any object other than the site
            // one, it switches to the site composition; otherwise it goes back to the robot one.
            // CheckIndexComp then recalculates the total for the composition now in use.
            if (_indexComp != _siteIndexComp)
            {
                UseIndexFromSite();
            }
            else
            {
                UseIndexFromRobot();
            }
            CheckIndexComp();
            lblApiResponseTime.Visible = false;
        }

        /// <summary>
        /// Fits the WaitCallback signature for the thread pool. The catch keeps exceptions from
        /// escaping a pool thread, where an unhandled exception would end the process.
        /// </summary>
        private void LoadIndexFromSite(object state)
        {
            try
            {
                LoadIndexFromSite();
            }
            catch (Exception exc)
            {
                Logging.Log.Exception("Unexpected error", exc);
            }
        }
        
        /// <summary>
        /// Maps the three supported index codes to their API URL constants and returns null for any
        /// other code. The string match is case-sensitive, so only the exact spellings shown match.
        /// </summary>
        private string GetIndexCodeUrl(string code)
        {
            var indexLoadUrl = string.Empty;
            switch (code)
            {
                case "IBOV":
                    indexLoadUrl = IbovApiUrl;
                    break;
                case "IBrA":
                    indexLoadUrl = IBrAApiUrl;
                    break;
                case "IBXL":
                    indexLoadUrl = IbxlApiUrl;
                    break;
                default:
                    return null;
            }
            return indexLoadUrl;
        }
        /// <summary>
        /// Starts a site download for the current composition's index code. A non-null
        /// _indexLoadUrl marks a download in progress, so a second call returns until that mark is
        /// cleared by a callback or by UpdateIndexFromSymbol.
        /// </summary>
        private void LoadIndexFromSite()
        {
            _stopWatch = System.Diagnostics.Stopwatch.StartNew();

            if (_indexComp == null || _indexLoadUrl != null)
                return;

            var code = _indexComp.IndexCode;
            string indexLoadUrl = GetIndexCodeUrl(code);

            // A site composition for a different index is cleared first, so it is never compared
            // against this index.
            if (_siteIndexComp != null && _siteIndexComp.IndexCode != code)
                ClearIndexFromSite();

            // For an unsupported code this stores null, so no download is marked in progress and
            // nothing is started.
            _indexLoadUrl = indexLoadUrl;

            if (!String.IsNullOrEmpty(indexLoadUrl))
            {
                UpdateIndexFromSiteControls();
                var downloader = new WebDownloader();
                downloader.DownloadSucceded += OnDownloadIndexFromSiteSucceded;
                downloader.DownloadError += OnDownloadIndexFromSiteError;
                // The index code is passed as user data, and the success handler uses it as the
                // code of the built composition.
                downloader.DownloadAsync(indexLoadUrl, code);
            }
        }

        /// <summary>
        /// Turns the downloaded data into an IndexComposition, stores it as the site composition
        /// and runs the comparison. It returns early once the form is disposed. Each exit path
        /// clears _indexLoadUrl so a later load can start.
        /// </summary>
        private void OnDownloadIndexFromSiteSucceded(object sender, string data, object userData)
        {
            try
            {
                if (this.IsDisposed)
                    return;

                Logging.Log.Trace("FrmCashCarry.OnDownloadIndexFromSiteSucceded(): " + data);
                var watch = Stopwatch.StartNew();
                var apiIndex = new ApiIndexResults();
                apiIndex = apiIndex.ConvertToJObject(data);
                Logging.Log.Trace("FrmCashCarry.OnDownloadIndexFromSiteSucceded():  - API Response time: {0}",
                    Common.Print.PrintTime(watch));

                // A payload that does not convert clears the in-progress mark and restores the
                // link text, with no comparison.
                if (apiIndex == null)
                {
                    _indexLoadUrl = null;
                    UpdateIndexFromSiteControls();
                    return;
                }
                var indexStocks = apiIndex.IbovIndexResults;
                var indexType = (string)userData;
                var indexComp = new IxnoZa.Structures.IndexComposition();
                indexComp.IndexCode = indexType;
                indexComp.UpdateDate = apiIndex.ValidDate;
                // Each key/value pair becomes one stock: the key is used as both Symbol and Code,
                // and the value becomes the theoretical quantity. The update date comes from the
                // response's ValidDate.
                foreach (var comp in indexStocks)
                {
                    var indexStock = new IxnoZa.Structures.IndexStock();
                    indexStock.Symbol = comp.Key;
                    indexStock.Code = comp.Key;
                    indexStock.TheoricalQty = comp.Value;
                    indexComp.IndexStocks.Add(indexStock);
                }
                _siteIndexComp = indexComp;
                _indexLoadUrl = null;
                UpdateIndexFromSiteControls();

                // With a loaded virtual order the comparison still runs and fills the remarks, but
                // no switch is offered.
                var suggestBetterComp = true;
                if (_loadedVirtualOrder != null)
                    suggestBetterComp = false;
                CheckIndexFromSite(suggestBetterComp, data);

            }
            catch (Exception exc)
            {
                _indexLoadUrl = null;
                Logging.Log.Exception("Error processing downloaded index composition", exc);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It clears the in-progress mark, restores the link text and shows
        /// the formatted error message.
        /// </summary>
        private void OnDownloadIndexFromSiteError_UI(object sender, Exception ex, object userData)
        {
            _indexLoadUrl = null;
            UpdateIndexFromSiteControls();
            lblIndexLoadedFromSite.Text = String.Format(Properties.Resources.ErrorDownloadingIndexCompFromSite,
                ex.Message);
            lblIndexLoadedFromSite.Visible = true;
            lblUpdateSite.Visible = true;
            var wexc = ex as WebException;
            // If the web error carries a response body with JSON "title" and "message" fields,
            // they are appended to the label. A body that is not JSON throws JsonException, which
            // is caught, so the label keeps only the base message. A JSON array becomes a JArray,
            // so the "as JObject" cast gives null and nothing is appended.
            if (wexc != null && wexc.Response != null)
            {
                var response = wexc.Response.GetResponseStream();
                StreamReader reader = new StreamReader(response);
                string result = reader.ReadToEnd();
                try
                {
                    JObject v = JsonConvert.DeserializeObject(result) as JObject;
                    if (v != null && v["title"] != null && v["message"] != null)
                    {
                        lblIndexLoadedFromSite.Text += " \'" + v["title"].ToString()+Environment.NewLine
                            + v["message"].ToString() + "\' ";
                    }
                }
                catch (JsonException)
                {
                }
            }
            // The log gets the final label text, including any server title and message.
            Logging.Log.Error(lblIndexLoadedFromSite.Text);
        }
        /// <summary>
        /// The downloader may call this off the UI thread, so the work is posted to the UI thread
        /// with BeginInvoke. It is skipped once the form is disposed, because BeginInvoke would
        /// fail there.
        /// </summary>
        private void OnDownloadIndexFromSiteError(object sender, Exception ex, object userData)
        {
            if (this.IsDisposed)
                return;

            this.BeginInvoke(new Action<object, Exception, object>(
                OnDownloadIndexFromSiteError_UI),
                sender, ex, userData);
        }

        /// <summary>
        /// Posts itself to the UI thread when needed, so it can be called from pool threads and
        /// callbacks.
        /// </summary>
        private void UpdateIndexFromSiteControls()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DelegVoid(UpdateIndexFromSiteControls));
                return;
            }

            var loading = _indexLoadUrl != null;
            var loaded = _siteIndexComp != null;
            lnkLoadFromSite.Enabled = true;
            // Not loading: the link offers "load" when no site composition exists and "load again"
            // when one does, and the loading label is left as it is.
            if (!loading)
            {
                if (!loaded)
                    lnkLoadFromSite.Text = Properties.Resources.LoadFromSite_Shortcut;
                else
                    lnkLoadFromSite.Text = Properties.Resources.LoadAgainFromSite_Shortcut;
                return;
            }

            // Loading: the link reads Reload and the label names the index being fetched, or an
            // empty code when no composition exists.
            var urlCode = _indexComp != null ? _indexComp.IndexCode : "";
            lnkLoadFromSite.Text = Properties.Resources.Reload;
            lblIndexLoadedFromSite.Text = String.Format(Properties.Resources.LoadingItemFromSite,
                urlCode);
            lblIndexLoadedFromSite.Visible = true;
        }
        /// <summary>
        /// Compares the site composition with the grid's stocks, builds the remark text and may
        /// offer to switch to the site composition. It does nothing before the form's handle is
        /// created, and it posts itself to the UI thread when called from another thread.
        /// </summary>
        private void CheckIndexFromSite(bool suggestUseIfDiff, string downloadedData)
        {
            if (!this.Created)
                return;

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Deleg<bool, string>(CheckIndexFromSite), suggestUseIfDiff, null);
                return;
            }

            // Difference between site and frm list of stocks
            var maxDiff = 0.0;

            bool difExists = false;
            bool siteAvailable = _siteIndexComp != null;
            // The comparison runs only when a site composition exists and it is a different object
            // from the one cached in the user config; otherwise maxDiff stays 0 and only the
            // labels are refreshed.
            if (siteAvailable && _siteIndexComp != Config.User.SiteIndexComposition)
            {
                if (_indexComp != null)
                {
                    // Check Index Stocks in Frm not in website
                    var notInWeb = new HashSet<string>();
                    var notInFrm = new HashSet<string>();
                    var qtyDifs = new System.Collections.Generic.List<KeyValuePair<tuple<double, double>, string>>();
                    // First pass: each site stock is matched by symbol against the grid rows,
                    // skipping the "_RESULT" row. Site symbols with no matching row are collected
                    // in notInWeb.
                    foreach (IxnoZa.Structures.IndexStock stock in _siteIndexComp.IndexStocks)
                    {
                        var found = false;
                        foreach (var uiStock in _frmIndexStocks.Stocks)
                        {
                            if (stock.Symbol == uiStock.Symbol && uiStock.Symbol != "_RESULT")
                            {
                                var dif = stock.TheoricalQty - uiStock.TheoreticalQty;
                                var difAbs = Math.Abs(dif);
                                // maxDiff counts a difference only if it is above 0.001 after
                                // rounding to three decimals. A difference of 0.0012 rounds to
                                // 0.001 and is ignored; 0.0016 rounds to 0.002 and counts.
                                if (Math.Round(Math.Abs(stock.TheoricalQty - uiStock.TheoreticalQty), 3) > 0.001 && difAbs > maxDiff)
                                    maxDiff = difAbs;
                                // Independently of maxDiff, any difference above IndexDifEpsilon
                                // marks a difference and records the site and grid quantities with
                                // the symbol.
                                if (difAbs > FrmCashCarry.IndexDifEpsilon)
                                {
                                    difExists = true;
                                    qtyDifs.Add(new KeyValuePair<tuple<double, double>, string>(
                                        tuple.Make(stock.TheoricalQty, uiStock.TheoreticalQty),
                                        stock.Symbol));
                                }

                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            difExists = true;
                            notInWeb.Add(stock.Symbol);
                        }
                    }


                    // comparer dos dois lados: procurar na comp do frmIndexes comparando com a site comp
                    // e procurar na site comp, comparando com a frmIndexes. isso, pois, caso a config esteja
                    // desatualizada, pode ser que o frmiindexes > siteindexes
                    if (_siteIndexComp != Config.User.SiteIndexComposition)
                    {
                        // Second pass: grid stocks other than "_RESULT" that have no site match
                        // are collected in notInFrm.
                        foreach (var frmCompStock in _frmIndexStocks.Stocks)
                        {
                            if (frmCompStock.Symbol == "_RESULT")
                                continue;

                            bool found = false;
                            foreach (IxnoZa.Structures.IndexStock siteStock in _siteIndexComp.IndexStocks)
                            {
                                if (siteStock.Symbol != frmCompStock.Symbol)
                                    continue;

                                found = true;
                                break;
                            }

                            if (!found)
                            {
                                difExists = true;
                                notInFrm.Add(frmCompStock.Symbol);
                            }
                        }
                    }
                    // Only the date parts are compared, using the injected time source; a site
                    // composition dated any other day adds a wrong-date remark.
                    var date_ = im.Get<ITimeSource>().GetCurrentDateTime();
                    var today_ = date_.Date;
                    var indexCompRemarks = new StringBuilder();
                    if (_siteIndexComp.UpdateDate.Date != today_)
                    {
                        indexCompRemarks.AppendFormat(Properties.Resources.IndexFromSiteWrongDate,
                            _siteIndexComp.UpdateDate.ToShortDateString());
                        indexCompRemarks.Append(Environment.NewLine + Environment.NewLine);
                    }

                    // The branches exclude each other. An empty site list reports the raw
                    // downloaded data and hides both missing-symbol lists. If both sets have
                    // entries, only the notInWeb list is reported.
                    if (_siteIndexComp.IndexStocks.Count == 0)
                    {
                        indexCompRemarks.AppendFormat(Properties.Resources.NoStocksFoundOnSiteIndex,
                            downloadedData);
                        indexCompRemarks.Append(Environment.NewLine + Environment.NewLine);

                    }
                    else if (notInWeb.Count != 0)
                    {
                        indexCompRemarks.Append(Common.Print.PluralFormat(Properties.Resources.IndexMissingSymbols,
                            notInWeb.Count, Common.Print.PrintEnumerable(notInWeb, ", ")));
                        indexCompRemarks.Append(Environment.NewLine + Environment.NewLine);
                    }
                    else if (notInFrm.Count != 0)
                    {
                        indexCompRemarks.Append(Common.Print.PluralFormat(Properties.Resources.IndexSiteMissingSymbols,
                            notInFrm.Count, Common.Print.PrintEnumerable(notInFrm, ", ")));
                        indexCompRemarks.Append(Environment.NewLine + Environment.NewLine);
                    }

                    if (qtyDifs.Count != 0)
                    {
                        // Differences are ordered with CompareIndexDifInv before they are listed.
                        qtyDifs.Sort(CompareIndexDifInv);
                        indexCompRemarks.Append(Properties.Resources.IndexDiferentQtys);
                        for (int i = 0; i < qtyDifs.Count; i++)
                        {

                            if (i != 0)
                                indexCompRemarks.Append("    ");
                            var dif = qtyDifs[i];

                            string theoreticalStr = null;
                            string robotStr = null;
                            // Adds decimals until the two values print differently, up to 13. For
                            // 0.5012 vs 0.5047, N1 and N2 match ("0.5", "0.50"), so N3 gives
                            // "0.501≠0.505". Values that still match at 13 decimals are shown with
                            // 13.
                            for (int fixedPrecision = 1; fixedPrecision < 14; fixedPrecision++)
                            {
                                theoreticalStr = dif.Key.First.ToString("N" + fixedPrecision.ToString());
                                robotStr = dif.Key.Second.ToString("N" + fixedPrecision.ToString());
                                if (theoreticalStr != robotStr)
                                    break;
                            }
                            indexCompRemarks.AppendFormat("{0}: {1}≠{2}",
                                dif.Value, theoreticalStr, robotStr);
                        }
                        indexCompRemarks.Append(Environment.NewLine + Environment.NewLine);
                        // The signed differences are summed and then made absolute, so opposite
                        // differences cancel: +0.3 and -0.2 give 0.1.
                        indexCompRemarks.AppendFormat(Properties.Resources.IndexTotalSummedDiff,
                            Math.Abs(qtyDifs.Sum(d => d.Key.First - d.Key.Second)));

                        indexCompRemarks.Append(" - " + Properties.Resources.MaxDiffAbrev8);
                        indexCompRemarks.Append(": ");
                        // maxDiff is appended with the default double formatting, not the
                        // N-precision used above.
                        indexCompRemarks.Append(maxDiff);
                    }

                    // The remarks are kept in a field so the prompt below can reuse them after a
                    // later call that skips the comparison.
                    _siteIndexCompRemarks = indexCompRemarks.ToString();
                }

                // The switch is offered only when the current composition is not the site one,
                // differences exist, suggestions are allowed, the remarks are not empty and the
                // site list is not empty. Answering Yes switches to the site composition.
                if (_indexComp != _siteIndexComp && difExists && suggestUseIfDiff &&
                    !string.IsNullOrEmpty(_siteIndexCompRemarks) && _siteIndexComp.IndexStocks.Count != 0)
                {
                    var suggestChangeMsg = Properties.Resources.UseIndexLoadedFromSite + Environment.NewLine +
                        Environment.NewLine +
                        _siteIndexCompRemarks;
                    var useSite = MessageBox.Show(this, suggestChangeMsg, FrmMain.Instance.Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    Logging.Log.Trace("FrmCashCarry - User selected '{0}' to dialog reporting that comp from site for '{1}' has differences: {2}",
                        useSite, _indexComp.IndexCode, suggestChangeMsg);
                    if (useSite == DialogResult.Yes)
                        UseIndexFromSite();

                }
            }


            // This runs on every path past the guards; maxDiff is 0 when no comparison ran, and
            // siteAvailable says whether any site composition existed.
            lblUpdateSite.Visible = true;
            UpdateIndexLabel(maxDiff, siteAvailable);
        }
        #endregion
    }
}
