/*
 * Shows a grid of live market quotes for symbols and formula rows, keeps feed subscriptions in
 * step with the rows and visible columns, and opens order, robot and trigger screens from the
 * selection. Rows enter through the symbol input box or through LoadState, and go through
 * AddSecurity or AddFormula into the data sync that feeds the bound list. The subscription set and
 * the formula subscription map are changed under a lock on the subscription set, and each visible
 * column group adds a market data entry type to that set. Showing the form connects it to the
 * shared security list and subscribes; hiding or closing it disconnects and unsubscribes
 * everything. When saved state arrives before symbol data is complete, its symbols wait in a
 * pending list until the symbols-up-to-date event replays them.
 */
namespace LorraLin.Interface.Core.Feeding
{
    using EFMsgs;
    using IxnoZa.Structures;
    using LorraLin.ClientServer;
    using LorraLin.Common;
    using LorraLin.Common.Containers;
    using LorraLin.Common.UI;
    using LorraLin.Common.Utils;
    using LorraLin.Fix;
    using LorraLin.InterfaceServer.Core;
    using LorraLin.InterfaceServer.Core.Md;
    using LorraLin.Interface.Core.Feeding.Condition;
    using LorraLin.Interface.Core.Orders;
    using LorraLin.Interface.Core.Properties;
    using LorraLin.Logging;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    // The interface's key shortcut, not the Windows Forms enum of the same name.
    using Shortcut = LorraLin.Interface.Core.Shortcut;
    using Exchange = LorraLin.Fix.Exchange;
    using Utils = LorraLin.Interface.Core.Utils;

    public partial class FrmSecuriyQuotes : FrmBase, IForm, IGroupableWindow<ISecurity>, IGroupable<ISecurity>
    {
        /// <summary>
        /// Formula names are taken up to the first space or '(' before they are compared, so
        /// "=FUTDIF(" yields "=FUTDIF" and never matches this shorter prefix.
        /// </summary>
        private const string FUT_FORMULA_PREFIX = "=FUT";
        private const string FUTDIF_FORMULA_PREFIX = "=FUTDIF";
        /// <summary>
        /// Grid data source; rows are added, updated and removed through _dataSync rather than
        /// directly.
        /// </summary>
        private SortableBindingList<IUiSecurity> _list = new SortableBindingList<IUiSecurity>();
        private LorraLin.Common.Utils.IRegistry _context;
        private IFormatProvider _formatProv;
        /// <summary>
        /// One live subscription per formula row, keyed by the formula object; the key doubles as
        /// the guard that keeps a formula from being subscribed twice until UnsubscribeAll clears
        /// the map.
        /// </summary>
        private Dictionary<IFormulaUiSecurity, ISubscription> _formulaSubscriptions = new Dictionary<IFormulaUiSecurity, ISubscription>();
        /// <summary>
        /// Keyed by UiSecurity.GetKey, so adding a security whose key is already present updates
        /// that row in place.
        /// </summary>
        private ListDataSync<int, IUiSecurity> _dataSync;
        private DtgColumnManager _columnManager;
        /// <summary>
        /// Number of symbols counted by ctxSecurity_Opening, read later by
        /// tsiRobot_DropDownOpening; it stays at -1 until the context menu has opened once.
        /// </summary>
        private int _selectedSymbolCount = -1;
        /// <summary>
        /// The first one or two symbols and the order sides picked when the robot menu opens, used
        /// by OnRobotItemClicked to fill the order form.
        /// </summary>
        private string _symbol0;
        private string _symbol1;
        private OrderSide _side0;
        private OrderSide _side1;
        /// <summary>
        /// Market data subscription set of this screen; its entry types are the fixed base types
        /// plus those switched on by visible column groups.
        /// </summary>
        private SubscriptionSet _subscriptions;
        /// <summary>
        /// Symbols and formulas from saved state that wait for symbol information; null means
        /// nothing is pending, and a non-null list also keeps the symbol input box hidden.
        /// </summary>
        private List<string> _pendingLoadSymbols;
        /// <summary>
        /// Window group this form's selection is synced with, or null when it is not grouped.
        /// </summary>
        private IWindowGroup<ISecurity> _groupedTo;
        private ShortcutHandler _shortcutHandler;
        private IContainer components;
        private DataGridView dtg;
        private Button btnRemove;
        private Button btnAdd;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private ContextMenuStrip ctxSecurity;
        private ToolStripMenuItem tsiBuy;
        private ToolStripMenuItem tsiSell;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem tsiCreateTrigger;
        private ToolTip toolTip;
        private Panel pnlAlert;
        private Label lblCloseAlertMsg;
        private Label lblAlertMsg;
        private Label lblAlertTitle;
        private UcFilter ucFilter;
        private TableLayoutPanel tlpBottom;
        private UcSymbolInput ucSymbolInput;
        private DataGridViewTextBoxColumn colSymbol;
        private DataGridViewTextBoxColumn colLastPrice;
        private DataGridViewTextBoxColumn colBidPrice;
        private DataGridViewTextBoxColumn colAskPrice;
        private DataGridViewTextBoxColumn colBidFirstQty;
        private DataGridViewTextBoxColumn colAskFirstQty;
        private DataGridViewTextBoxColumn colBidPxSumQty;
        private DataGridViewTextBoxColumn colAskPxSumQty;
        private DataGridViewImageColumn colDirection;
        private DataGridViewTextBoxColumn colVariation;
        private DataGridViewTextBoxColumn colYesterdayClosePrice;
        private DataGridViewTextBoxColumn colImbalance;
        private DataGridViewTextBoxColumn colVolume;
        private DataGridViewTextBoxColumn colTradedQty;
        private DataGridViewTextBoxColumn colNumTrades;
        private DataGridViewTextBoxColumn colSettlementDMinus1;
        private DataGridViewTextBoxColumn colSessionHighPx;
        private DataGridViewTextBoxColumn colSessionLowPx;
        private DataGridViewTextBoxColumn colUpdatedSettlementDMinus1;
        private DataGridViewTextBoxColumn colSettlementD0;
        private DataGridViewTextBoxColumn colUpdatedSettlementD0;
        private DataGridViewTextBoxColumn colLastTradeDateTime;
        private DataGridViewTextBoxColumn colStatus;
        private DataGridViewTextBoxColumn colAuctionBandLow;
        private DataGridViewTextBoxColumn colAuctionBandHigh;
        private Button btnOptions;
        private ContextMenuStrip ctxOptions;
        private ToolStripMenuItem tsiSyncWith;
        private ToolStripMenuItem dummyItemToolStripMenuItem;
        private ToolStripMenuItem tsiRobot1;
        private ToolStripMenuItem tsiRobotDummyItem2;
        private ToolStripMenuItem tsiRobot2;
        private ToolStripMenuItem toolStripMenuItem3;

        public FrmSecuriyQuotes(LorraLin.Common.Utils.IRegistry context)
        {
            // Controls must exist before the grid, column manager and symbol input are configured
            // below.
            this.InitializeComponent();
            // The set is created after InitializeComponent, so column events raised while the
            // designer builds the grid find it null and are ignored by dtg_ColumnStateChanged; the
            // visible-column loop below replays them once the set exists.
            this._subscriptions = new SubscriptionSet();
            this._subscriptions.Source = SubscriptionSource.Screen_Quotes;
            this._subscriptions.SubscribeReason = "Sec Quotes";
            this._context = context;
            this._formatProv = context.Get<IFormatProvider>(null);
            this._topMostDefault = true;
            // ManualAdd is set so that updates coming from the shared security list do not append
            // rows on their own; rows are only added through AddSecurity and AddFormula.
            this._dataSync = new ListDataSync<int, IUiSecurity>(new KeyRetriever<int, IUiSecurity>(UiSecurity.GetKey), this._list, this);
            this.dtg.AutoGenerateColumns = false;
            this.dtg.DataSource = this._list;
            this._dataSync.ManualAdd = true;
            this._columnManager = new DtgColumnManager(this, this.dtg);
            // The revision may already be known when the form is built, so besides listening for
            // later changes the handler is applied once now; -1 means no revision has been
            // received yet.
            ClientManager.RobotClient.VersionRevisionUpdated += new Action<object, int>(this.OnServerVersionRevisionUpdated);
            if (ClientManager.RobotClient.VersionRevision != -1)
            {
                this.OnServerVersionRevisionUpdated(null, ClientManager.RobotClient.VersionRevision);
            }
            // Double buffering is only turned on outside remote desktop sessions.
            if (!SystemInformation.TerminalServerSession)
            {
                this.DoubleBuffered = true;
                base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            }
            this.ucSymbolInput.AcceptMultipleSymbols = true;
            this.ucSymbolInput.RemoveInvalidSymbols = true;
            this.ucSymbolInput.WarnOfInvalidSymbols = true;
            // The symbol input reports each confirmed entry to OnSymbolConfirmed, whose bool
            // result tells the input whether the entry was accepted.
            this.ucSymbolInput.SymbolSet += new RetDeleg<bool, object, string>(this.OnSymbolConfirmed);
            // Base entry types requested for every subscribed security no matter which columns are
            // shown.
            this._subscriptions.AddType(new MDEntryType[] { MDEntryType.LastPrice, MDEntryType.TradeInfo, MDEntryType.TradeSummary, MDEntryType.SettlementPrice, MDEntryType.IndexValue, MDEntryType.OpeningPrice });
            // Replays a visibility change for each column already visible, so the entry types its
            // column group needs join the base types.
            foreach (DataGridViewColumn column in this.dtg.Columns)
            {
                if (column.Visible)
                {
                    DataGridViewColumnStateChangedEventArgs e = new DataGridViewColumnStateChangedEventArgs(column, DataGridViewElementStates.Visible);
                    this.dtg_ColumnStateChanged(this.dtg, e);
                }
            }
            // Picks the even month at or after the current one: (Month-1)/2*2+2 turns January or
            // February into February, March into April, and November or December into December.
            // That month and the two that follow every two months become the maturity codes shown
            // in the FUT formula hint.
            DateTime date = this._context.Get<ITimeSource>(null).GetCurrentDateTime().Date;
            int month = ((date.Month - 1) / 2) * 2;
            month += 2;
            int year = date.Year;
            if (month > 12)
            {
                month = 2;
                year++;
            }
            DateTime mes0 = new DateTime(year, month, 1);
            // For a current date in March the hint reads J, M and Q, each followed by the year
            // modulo 100 from PrintIndMaturityCode.
            string str = this.PrintIndMaturityCode(mes0) + " or " + this.PrintIndMaturityCode(mes0.AddMonths(2)) + " or " + this.PrintIndMaturityCode(mes0.AddMonths(4));
            // Each formula hint here is handled by a matching case in AddFormula.
            this.ucSymbolInput.AddSupportedFormula("=FRA( sym1; sym2; ... )", new object());
            this.ucSymbolInput.AddSupportedFormula("=DIF( sym1; sym2 )", new object());
            this.ucSymbolInput.AddSupportedFormula("=RATIO( sym1; sym2 )", new object());
            this.ucSymbolInput.AddSupportedFormula("=FUT( sym; " + str + " )", new object());
            this.ucSymbolInput.AddSupportedFormula("=FUTDIF( sym; futSym )", new object());
            // F5 and F9 open a multileg order form from the selected DIF or FRA formula row for
            // buying and selling; F6 and F10 do the same with the cross multileg quick order.
            this._shortcutHandler = new ShortcutHandler();
            this._shortcutHandler.AddHandledForm(this);
            Shortcut multilegBuyShortcut = new Shortcut(Keys.F5);
            multilegBuyShortcut.Handled += new DelegVoid(this.OpenMultilegBuyByFormula);
            this._shortcutHandler.Shortcuts.Add(multilegBuyShortcut);
            Shortcut multilegSellShortcut = new Shortcut(Keys.F9);
            multilegSellShortcut.Handled += new DelegVoid(this.OpenMultilegSellByFormula);
            this._shortcutHandler.Shortcuts.Add(multilegSellShortcut);
            Shortcut crossMultilegBuyShortcut = new Shortcut(Keys.F6);
            crossMultilegBuyShortcut.Handled += new DelegVoid(this.OpenCrossMultilegBuyByFormula);
            this._shortcutHandler.Shortcuts.Add(crossMultilegBuyShortcut);
            Shortcut crossMultilegSellShortcut = new Shortcut(Keys.F10);
            crossMultilegSellShortcut.Handled += new DelegVoid(this.OpenCrossMultilegSellByFormula);
            this._shortcutHandler.Shortcuts.Add(crossMultilegSellShortcut);
        }

        /// <summary>
        /// Below a fixed server revision the trade count, volume and traded quantity columns are
        /// suppressed by the column manager; at or above it nothing is changed here.
        /// </summary>
        private void OnServerVersionRevisionUpdated(object sender, int revision)
        {
            if (revision < 0x2d6c)
            {
                this._columnManager.SupressedColumns.Set(new string[] { this.colNumTrades.Name, this.colVolume.Name, this.colTradedQty.Name });
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // ORs one extended window style flag into the ones the base form requests.
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 0x2000000;
                return createParams;
            }
        }

        public string Description
        {
            get
            {
                return this.Text;
            }
        }

        /// <summary>
        /// Text describing the selection: null for no selection, the symbol for one row (null if
        /// that row has no security), and for several rows the distinct non-blank symbols of rows
        /// with a security joined by ", ", so rows A, B, A give A and B once each.
        /// </summary>
        public string ItemsDescription
        {
            get
            {
                switch (this.dtg.SelectedRows.Count)
                {
                    case 0:
                        return null;

                    case 1:
                    {
                        IUiSecurity dataBoundItem = (IUiSecurity) this.dtg.SelectedRows[0].DataBoundItem;
                        if (dataBoundItem.Security == null)
                        {
                            return null;
                        }
                        return dataBoundItem.Security.Symbol;
                    }
                }
                HashSet<string> syms = new HashSet<string>(this.dtg.SelectedRows.Count);
                foreach (DataGridViewRow row in this.dtg.SelectedRows)
                {
                    IUiSecurity dataBoundItem = (IUiSecurity) row.DataBoundItem;
                    if ((dataBoundItem.Security != null) && !dataBoundItem.Symbol.IsNullOrWhiteSpace())
                    {
                        syms.Add(dataBoundItem.Symbol);
                    }
                }
                return Print.PrintEnumerable(syms, ", ");
            }
        }

        public string GroupableDescription
        {
            get
            {
                return this.Text;
            }
        }

        public IWindowGroup<ISecurity> GroupedTo
        {
            get
            {
                return this._groupedTo;
            }
            set
            {
                this._groupedTo = value;
            }
        }

        /// <summary>
        /// Only a single selected row yields a security; none or several give null.
        /// </summary>
        public ISecurity Value
        {
            get
            {
                if (this.dtg.SelectedRows.Count != 1)
                {
                    return null;
                }
                IUiSecurity dataBoundItem = (IUiSecurity) this.dtg.SelectedRows[0].DataBoundItem;
                return dataBoundItem.Security;
            }
        }

        /// <summary>
        /// Calls coming from this form itself are ignored, since dtg_SelectionChanged passes this
        /// form as sender to the group and the group may echo the call back.
        /// </summary>
        public void Apply(object sender, ISecurity sec)
        {
            if (sender != this)
            {
                this.SelectSecurity(sec);
            }
        }

        /// <summary>
        /// Marks the form as the active member of its window group by making the column header font
        /// bold.
        /// </summary>
        public void Highlight(object sender, bool active)
        {
            this.dtg.ColumnHeadersDefaultCellStyle.Font = FontUtils.SetBold(this.dtg.ColumnHeadersDefaultCellStyle.Font, active, false);
        }

        /// <summary>
        /// Writes one Security element per grid row in grid order, holding the formula text for
        /// formula rows and the symbol otherwise; LoadState tells the two apart by a leading '='.
        /// </summary>
        public override void SaveState(XmlDocument doc, XmlElement elem)
        {
            XmlElement node = doc.CreateElement("Securities");
            elem.AppendChild(node);
            foreach (DataGridViewRow row in (IEnumerable) this.dtg.Rows)
            {
                IUiSecurity dataBoundItem = (IUiSecurity) row.DataBoundItem;
                XmlElement securityElement = doc.CreateElement("Security");
                if (dataBoundItem is FormulaUiSecurity)
                {
                    securityElement.InnerText = ((FormulaUiSecurity) dataBoundItem).Formula;
                }
                else
                {
                    securityElement.InnerText = dataBoundItem.Symbol;
                }
                node.AppendChild(securityElement);
            }
            XmlElement parentNode = doc.CreateElement("Columns");
            elem.AppendChild(parentNode);
            this._columnManager.SaveState(parentNode);
            base.SaveState(doc, elem);
        }

        public override void LoadState(XmlDocument doc, XmlElement elem)
        {
            // Each child element is handled inside its own try, so a malformed element is skipped
            // and the rest still load.
            foreach (XmlElement element in elem.ChildNodes)
            {
                try
                {
                    string name = element.Name;
                    if (name == "Securities")
                    {
                        // Entries are added right away only when symbol data is complete and no
                        // earlier load is still waiting; plain symbols go in with
                        // createRefSecurity true so an unknown symbol becomes a placeholder row
                        // instead of a dialog.
                        if ((this._pendingLoadSymbols == null) && DataManager.SymbolsUpToDate)
                        {
                            foreach (XmlNode securityNode in element.ChildNodes)
                            {
                                XmlElement securityElement = (XmlElement) securityNode;
                                if (!securityElement.InnerText.StartsWith("="))
                                {
                                    this.AddSecurity(securityElement.InnerText, true);
                                }
                                else if (DataManager.SymbolsUpToDate)
                                {
                                    this.AddFormula(securityElement.InnerText, false);
                                }
                            }
                            continue;
                        }
                        // The first deferred load creates the pending list and shows the waiting
                        // alert with its close label disabled until OnSymbolsUpToDate_UI hides the
                        // panel.
                        if (this._pendingLoadSymbols == null)
                        {
                            this._pendingLoadSymbols = new List<string>();
                            this.lblAlertTitle.Text = Resources.WaitingForSymbolInformation;
                            this.lblAlertMsg.Text = Resources.ScreenDataWillBeLoadedAfterSymbolInformationIsFullyReceived;
                            this.pnlAlert.Visible = true;
                            this.lblCloseAlertMsg.Enabled = false;
                        }
                        foreach (XmlNode pendingNode in element.ChildNodes)
                        {
                            XmlElement pendingElement = (XmlElement) pendingNode;
                            this._pendingLoadSymbols.Add(pendingElement.InnerText);
                        }
                        // OnSymbolsUpToDate is called once symbol data is complete and replays the
                        // pending entries.
                        DataManager.SymbolsUpToDateActivated += new DelegVoid(this.OnSymbolsUpToDate);
                    }
                    else if (name == "Columns")
                    {
                        this._columnManager.LoadState(element);
                    }
                }
                catch (Exception)
                {
                }
            }
            // The base state is loaded after the securities and columns.
            base.LoadState(doc, elem);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.ucSymbolInput.ShowAndFocus();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Collects the bound items first, because removing rows while enumerating SelectedRows
            // would change that collection.
            List<IUiSecurity> uiSecs = new List<IUiSecurity>(this.dtg.SelectedRows.Count);
            foreach (DataGridViewRow row in this.dtg.SelectedRows)
            {
                IUiSecurity dataBoundItem = (IUiSecurity) row.DataBoundItem;
                uiSecs.Add(dataBoundItem);
            }
            this.RemoveSecurities(uiSecs);
        }

        /// <summary>
        /// Rows leave the data sync first; then, under the subscription lock, the plain securities
        /// are unsubscribed together and each formula row drops its own subscription if it has one.
        /// </summary>
        private void RemoveSecurities(ICollection<IUiSecurity> uiSecs)
        {
            List<ISecurity> secs = new List<ISecurity>(uiSecs.Count);
            foreach (IUiSecurity security in uiSecs)
            {
                this._dataSync.Remove(UiSecurity.GetKey(security));
                secs.Add(security.Security);
            }
            using (Safe.Lock(this._subscriptions))
            {
                this._subscriptions.Unsubscribe(secs);
                foreach (IUiSecurity uiSecurity in uiSecs)
                {
                    ISubscription subscription;
                    IFormulaUiSecurity key = uiSecurity as IFormulaUiSecurity;
                    if ((key != null) && this._formulaSubscriptions.TryGetValue(key, out subscription))
                    {
                        subscription.Unsubscribe();
                    }
                }
            }
        }

        /// <summary>
        /// createRefSecurity is true on the saved-state path and false for typed input. With true,
        /// a known symbol gets a real UiSecurity and an unknown one gets a placeholder that fires
        /// RefSecurityChanged when resolved; with false, an unknown symbol is refused with a dialog
        /// and nothing is added.
        /// </summary>
        private void AddSecurity(string symbol, bool createRefSecurity)
        {
            if (Log.HasTrace)
            {
                Log.Trace("FrmSecurities.AddSecurity( '{0}', createRefSecurity={1} )", new object[] { symbol, createRefSecurity });
            }
            IUiSecurity sec = null;
            if (createRefSecurity)
            {
                StockInfo info = DataManager.GetInfo(symbol);
                if (info != null)
                {
                    sec = FeedDataMngr.GetUiSecurityOrCreateNonRef(info, true);
                }
                else
                {
                    sec = FeedDataMngr.GetUiSecurityOrCreateRef(symbol);
                }
                UiRefSecurity refSecurity = sec as UiRefSecurity;
                if (refSecurity != null)
                {
                    // When the placeholder resolves, OnUiRefSecurityChanged puts the real security
                    // in its row and subscribes to it.
                    refSecurity.RefSecurityChanged += new Deleg<UiRefSecurity, IUiSecurity, IUiSecurity>(this.OnUiRefSecurityChanged);
                }
            }
            else
            {
                sec = FeedDataMngr.GetUiSecurity(symbol);
                // A placeholder with no target (a symbol only a condition names) is unknown too.
                if (sec == null || sec.Security == null)
                {
                    MessageBox.Show(this, Resources.SecurityNotFound + " (" + symbol + ")", Resources.SecurityNotFound, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            // BMF and BOVESPA quotes each need their own permission; securities on other exchanges
            // skip the check.
            string permSymbol = null;
            switch (sec.Exchange)
            {
                case Exchange.BMF:
                    permSymbol = "Interface.Quotes.Prices.BMF";
                    break;

                case Exchange.BOVESPA:
                    permSymbol = "Interface.Quotes.Prices.BVSP";
                    break;
            }
            if (permSymbol != null)
            {
                PermissionSet permissions = this._context.Get<PermissionSet>(null);
                // A missing permission set means no check is made. When the check fails, the
                // saved-state path only logs, while typed input shows a dialog; in both cases the
                // security is not added.
                if ((permissions != null) && !permissions.Has(permSymbol))
                {
                    string errorMsg = string.Format(Resources.PermissionX0RequiredNotAssignedToYourUserX1, permSymbol, Config.User.TraderId) + string.Format(Resources.WhenLoadingX, symbol);
                    if (createRefSecurity)
                    {
                        Log.Error(errorMsg);
                    }
                    else
                    {
                        MessageBox.Show(FrmMain.Instance, errorMsg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    return;
                }
            }
            // The data source is assigned again after the add, then AddMissingSubscriptions
            // subscribes the new row along with any row that lacks a subscription.
            this._dataSync.AddOrUpdate(sec, true);
            this.dtg.DataSource = this._list;
            this.AddMissingSubscriptions();
        }

        /// <summary>
        /// Collects parse errors from the three-argument overload; on failure the errors are logged
        /// and shown in a dialog and false is returned. The inner overload only returns true when
        /// it recorded no error, so true here means the formula row was added.
        /// </summary>
        private bool AddFormula(string formula, bool createRefSecurity)
        {
            SeparatorStringBuilder sbError = new SeparatorStringBuilder(Environment.NewLine);
            bool added = this.AddFormula(formula, createRefSecurity, sbError);
            if (sbError.Length != 0)
            {
                string errorMsg = string.Format("Could not parse formula '{0}':", formula) + Environment.NewLine + Environment.NewLine + sbError;
                Log.Error(errorMsg);
                if (!added)
                {
                    MessageBox.Show(this, errorMsg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Parses a formula of the form =NAME( p1; p2; ... ), builds the matching formula security
        /// and, only if no error was recorded, subscribes it and adds it as a row. Every failure,
        /// including exceptions caught at the end, is appended to sbErrors, and the result is true
        /// only when sbErrors stayed empty.
        /// </summary>
        private bool AddFormula(string formula, bool createRefSecurity, SeparatorStringBuilder sbErrors)
        {
            IFormulaUiSecurity security = null;
            try
            {
                // The name ends at the first space or '(': "=dif( A; B )" gives "=DIF" after
                // ToUpper, so formula names are matched case-insensitively.
                int startIndex = formula.IndexOfAny(new char[] { ' ', '(' });
                if (startIndex == -1)
                {
                    sbErrors.AppendFormat(Resources.CouldNotParseFormulaX0, formula);
                    return false;
                }
                string formulaName = formula.Substring(0, startIndex).ToUpper();
                switch (formulaName)
                {
                    case "=FRA":
                    {
                        // A missing parenthesis makes ExtractFormulaParams return null; FRA then
                        // goes on with no legs and the recorded error keeps it from being added.
                        string[] symbols = this.ExtractFormulaParams(formula.Substring("=FRA".Length), sbErrors);
                        if (symbols == null)
                        {
                            symbols = new string[0];
                        }
                        bool hasFrc = false;
                        bool hasDi1 = false;
                        FraUiSecurity fraSecurity = new FraUiSecurity {
                            Symbol = formula,
                            Formula = formula
                        };
                        security = fraSecurity;
                        foreach (string symbol in symbols)
                        {
                            // With createRefSecurity false an unknown leg is recorded as an error
                            // and skipped; with true it becomes a placeholder leg.
                            IUiSecurity uiSecurity = FeedDataMngr.GetUiSecurity(symbol);
                            if (uiSecurity == null)
                            {
                                if (!createRefSecurity)
                                {
                                    sbErrors.AppendFormat("Security '{0}' not found.", symbol);
                                    continue;
                                }
                                uiSecurity = FeedDataMngr.GetUiSecurityOrCreateRef(symbol);
                            }
                            // The leg commodities decide the rate mode: only FRC legs set IsFrc,
                            // any other mix without FRC clears it, and legs of both FRC and DI1
                            // are an error.
                            switch (uiSecurity.CommodityString)
                            {
                                case "FRC":
                                    hasFrc = true;
                                    break;

                                case "DI1":
                                    hasDi1 = true;
                                    break;
                            }
                            // Each leg is added together with the current time from the time
                            // source.
                            fraSecurity.AddSecurity(uiSecurity, this._context.Get<ITimeSource>(null).GetCurrentDateTime());
                        }
                        if (hasFrc && hasDi1)
                        {
                            sbErrors.Append("Securities mixing DI1 and FRC commodities found, unable to calculate FRA Rate.");
                        }
                        else if (hasFrc)
                        {
                            fraSecurity.IsFrc = true;
                        }
                        else
                        {
                            fraSecurity.IsFrc = false;
                        }
                        break;
                    }

                    case "=RATIO":
                    {
                        // RATIO and DIF add each parameter as a leg, looked up by symbol, or as a
                        // placeholder when createRefSecurity is true.
                        string[] symbols = this.ExtractFormulaParams(formula.Substring("=RATIO".Length), sbErrors);
                        RatioUiSecurity ratioSecurity = new RatioUiSecurity {
                            Formula = formula
                        };
                        security = ratioSecurity;
                        foreach (string symbol in symbols)
                        {
                            IUiSecurity uiSecurity;
                            if (createRefSecurity)
                            {
                                uiSecurity = FeedDataMngr.GetUiSecurityOrCreateRef(symbol);
                            }
                            else
                            {
                                uiSecurity = FeedDataMngr.GetUiSecurity(symbol);
                            }
                            ratioSecurity.AddSecurity(uiSecurity);
                        }
                        break;
                    }

                    case "=DIF":
                    {
                        string[] symbols = this.ExtractFormulaParams(formula.Substring("=DIF".Length), sbErrors);
                        DifUiSecurity difSecurity = new DifUiSecurity {
                            Formula = formula
                        };
                        security = difSecurity;
                        foreach (string symbol in symbols)
                        {
                            IUiSecurity uiSecurity;
                            if (createRefSecurity)
                            {
                                uiSecurity = FeedDataMngr.GetUiSecurityOrCreateRef(symbol);
                            }
                            else
                            {
                                uiSecurity = FeedDataMngr.GetUiSecurity(symbol);
                            }
                            difSecurity.AddSecurity(uiSecurity);
                        }
                        break;
                    }

                    case FUT_FORMULA_PREFIX:
                    {
                        // FUT needs exactly two parameters, a symbol and a maturity code; e.g.
                        // "=FUT( X; J25 )" yields ["X", "J25"].
                        string[] parameters = this.ExtractFormulaParams(formula.Substring(FUT_FORMULA_PREFIX.Length), sbErrors);
                        if (parameters == null)
                        {
                            parameters = new string[0];
                        }
                        if (parameters.Length != 2)
                        {
                            sbErrors.AppendFormat("A total of 2 parameters expected, found {0}: '{1}'", new object[] { parameters.Length, formula });
                            return false;
                        }
                        IUiSecurity refSecurity = FeedDataMngr.GetUiSecurity(parameters[0]);
                        if (refSecurity == null)
                        {
                            sbErrors.AppendFormat("Parameter #1 '{0}' is not a known symbol: '{1}'", new object[] { parameters[0], formula });
                        }
                        // GetExpirationDate returns DateTime.MinValue and records an error when
                        // the maturity code matches no contract, and then no row is built.
                        DateTime expirationDate = this.GetExpirationDate(parameters[1], sbErrors);
                        if (expirationDate != DateTime.MinValue)
                        {
                            DateTime date = this._context.Get<ITimeSource>(null).GetCurrentDateTime().Date;
                            // The conversion multiplier for the period from today to the maturity
                            // date scales the reference security's quotes in the resulting
                            // MultUiSecurity row.
                            double futureConversionMultiplier = Utils.GetFutureConversionMultiplier(refSecurity.ShortDesc, date, expirationDate, sbErrors);
                            MultUiSecurity multSecurity = new MultUiSecurity {
                                RefSec = refSecurity,
                                Multiplier = futureConversionMultiplier,
                                Symbol = formula,
                                Formula = formula
                            };
                            security = multSecurity;
                        }
                        break;
                    }

                    case FUTDIF_FORMULA_PREFIX:
                    {
                        // FUTDIF needs a spot symbol with no maturity date and a future symbol
                        // with one; any failed check leaves an error and the row is not built.
                        string[] parameters = this.ExtractFormulaParams(formula.Substring(FUTDIF_FORMULA_PREFIX.Length), sbErrors);
                        if (parameters == null)
                        {
                            parameters = new string[0];
                        }
                        if (parameters.Length != 2)
                        {
                            sbErrors.AppendFormat("A total of 2 parameters expected, found {0}: '{1}'", new object[] { parameters.Length, formula });
                            return false;
                        }
                        IUiSecurity spotSecurity = FeedDataMngr.GetUiSecurity(parameters[0]);
                        if (spotSecurity == null)
                        {
                            sbErrors.AppendFormat("Parameter #1 '{0}' is not a known symbol: '{1}'", new object[] { parameters[0], formula });
                        }
                        else if (spotSecurity.MaturityDate.HasValue && (spotSecurity.MaturityDate.Value != DateTime.MinValue))
                        {
                            sbErrors.AppendFormat("Parameter #1 '{0}' is a future symbol or has an assigned MaturityDate '{1}': {2}", new object[] { parameters[0], formula, spotSecurity.MaturityDate, spotSecurity });
                        }
                        IUiSecurity futureSecurity = FeedDataMngr.GetUiSecurity(parameters[1]);
                        if (futureSecurity == null)
                        {
                            sbErrors.AppendFormat("Parameter #2 '{0}' is not a known symbol: '{1}'", new object[] { parameters[1], formula });
                        }
                        else if (!futureSecurity.MaturityDate.HasValue || (futureSecurity.MaturityDate.Value == DateTime.MinValue))
                        {
                            sbErrors.AppendFormat("Parameter #2 '{0}' is not a future symbol or has no assigned MaturityDate: {1}", new object[] { parameters[1], formula, futureSecurity });
                        }
                        if (sbErrors.Length != 0)
                        {
                            break;
                        }
                        // The row is future minus multiplier times spot: the spot leg gets weight
                        // -multiplier, the future leg weight 1.0, and bid and ask are inverted for
                        // leg index 1, which by insertion order is the spot leg.
                        DateTime currTime = this._context.Get<ITimeSource>(null).GetCurrentDateTime().Date;
                        string shortDesc = spotSecurity.ShortDesc;
                        DateTime toDate = futureSecurity.MaturityDate.GetValueOrDefault();
                        double multiplier = Utils.GetFutureConversionMultiplier(shortDesc, currTime, toDate, sbErrors);
                        WeightedSumUiSecurity weightedSumSecurity = new WeightedSumUiSecurity {
                            Symbol = formula,
                            Formula = formula
                        };
                        weightedSumSecurity.SetInvertBidAsk(1, true);
                        weightedSumSecurity.AddSecurity(futureSecurity, 1.0);
                        weightedSumSecurity.AddSecurity(spotSecurity, -multiplier);
                        security = weightedSumSecurity;
                        break;
                    }

                    default:
                        sbErrors.AppendFormat(Resources.CouldNotParseFormulaX0, formula);
                        break;
                }
                // A formula is subscribed before it is added so that its row starts with a live
                // subscription.
                if ((security != null) && (sbErrors.Length == 0))
                {
                    this.SubscribeFormulaSecurity(security);
                    this._dataSync.AddOrUpdate(security, true);
                }
            }
            catch (Exception exception)
            {
                sbErrors.Append(exception.Message);
            }
            return (sbErrors.Length == 0);
        }

        /// <summary>
        /// Builds a plain row from a clone of the default security with the formula text as its
        /// symbol, without parsing the formula.
        /// </summary>
        private void AddUnparsedFormula(string formula)
        {
            ISecurity sec = (ISecurity) DataManager.DefaultSecurity.Clone();
            sec.Symbol = formula;
            UiSecurity security = new UiSecurity(sec);
            IUiSecurity item = security;
            this._dataSync.AddOrUpdate(item);
        }

        /// <summary>
        /// Returns the trimmed ';'-separated text between the first '(' and the last ')', or null
        /// after recording an error. For "( A ; B )" it returns ["A", "B"]; for "()" it returns one
        /// empty string.
        /// </summary>
        private string[] ExtractFormulaParams(string formulaPart, SeparatorStringBuilder sbError)
        {
            int index = formulaPart.IndexOf('(');
            if (index == -1)
            {
                sbError.Append("Open parens '(' not found.");
                return null;
            }
            int closeIndex = formulaPart.LastIndexOf(')');
            if (closeIndex == -1)
            {
                sbError.Append("Close parens ')' not found.");
                return null;
            }
            if (index > closeIndex)
            {
                sbError.Append("Close parens ')' found before open parens '('.");
                return null;
            }
            formulaPart = formulaPart.Substring(index + 1, (closeIndex - index) - 1);
            string[] parameters = formulaPart.Split(new char[] { ';' });
            for (int i = 0; i < parameters.Length; i++)
            {
                parameters[i] = parameters[i].Trim();
            }
            return parameters;
        }

        /// <summary>
        /// Walks every grid row under the subscription lock. Formula rows go through
        /// SubscribeFormulaSecurity; a plain row whose security is already in the set is skipped,
        /// and any other row is subscribed by security, or by symbol when it has none, and gets its
        /// trade, book and previous-close handlers so its row is refreshed.
        /// </summary>
        private void AddMissingSubscriptions()
        {
            using (Safe.Lock(this._subscriptions))
            {
                foreach (DataGridViewRow row in (IEnumerable) this.dtg.Rows)
                {
                    IUiSecurity dataBoundItem = (IUiSecurity) row.DataBoundItem;
                    IFormulaUiSecurity formulaSec = dataBoundItem as IFormulaUiSecurity;
                    if (formulaSec != null)
                    {
                        this.SubscribeFormulaSecurity(formulaSec);
                    }
                    else if ((dataBoundItem.Security == null) || !this._subscriptions.HasSecurity(dataBoundItem.Security))
                    {
                        if (dataBoundItem.Security != null)
                        {
                            this._subscriptions.Subscribe(dataBoundItem.Security);
                        }
                        else
                        {
                            this._subscriptions.Subscribe(dataBoundItem.Symbol);
                        }
                        dataBoundItem.Trade += new Deleg<IUiSecurity, UiTrade>(this.OnUiSecTrade);
                        dataBoundItem.BidsOrAsksUpdated += new Deleg<IUiSecurity, BindingList<UiOffer>, BindingList<UiOffer>>(this.OnUiSecBidOrAsksUpdated);
                        dataBoundItem.YesterdayClosePriceUpdated += new Action<IUiSecurity, double?>(this.OnUiSecYesterdayClosePxUpdated);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes with a copy of the set's current entry types; later type changes made by
        /// dtg_ColumnStateChanged are not passed to this subscription here.
        /// </summary>
        private void SubscribeFormulaSecurity(IFormulaUiSecurity formulaSec)
        {
            if (!this._formulaSubscriptions.ContainsKey(formulaSec))
            {
                ISubscription subscription = formulaSec.Subscribe(SubscriptionSource.FrmSecurities_InternalSubscription, this._subscriptions.Types.ToArray());
                this._formulaSubscriptions[formulaSec] = subscription;
                formulaSec.Trade += new Deleg<IUiSecurity, UiTrade>(this.OnUiSecTrade);
                formulaSec.BidsOrAsksUpdated += new Deleg<IUiSecurity, BindingList<UiOffer>, BindingList<UiOffer>>(this.OnUiSecBidOrAsksUpdated);
            }
        }

        /// <summary>
        /// Clears the formula map after unsubscribing, so the next AddMissingSubscriptions
        /// subscribes every formula row again.
        /// </summary>
        private void UnsubscribeAll()
        {
            using (Safe.Lock(this._subscriptions))
            {
                this._subscriptions.UnsubscribeAll();
                foreach (ISubscription subscription in this._formulaSubscriptions.Values)
                {
                    subscription.Unsubscribe();
                }
                this._formulaSubscriptions.Clear();
            }
        }

        private void FrmSecurityQuotes_VisibleChanged(object sender, EventArgs e)
        {
            // Becoming visible joins the shared security list and resubscribes; becoming hidden
            // leaves it and drops every subscription, so a hidden form has no feed.
            if (base.Visible)
            {
                FeedDataMngr.UiSecurities.AddSync(this._dataSync);
                this.AddMissingSubscriptions();
                this.dtg.RowsDefaultCellStyle.BackColor = Config.User.QuotesDtgRowBackColor;
                this.dtg.AlternatingRowsDefaultCellStyle.BackColor = Config.User.QuotesDtgAltRowBackColor;
                // The symbol input stays hidden when there are rows or when saved rows are
                // pending; an empty form opens the input through a timer signal instead of calling
                // ShowAndFocus at once.
                if ((this._dataSync.Count != 0) || (this._pendingLoadSymbols != null))
                {
                    this.ucSymbolInput.Hide();
                }
                else
                {
                    TimerUiSignal showSignal = new TimerUiSignal(this, "Quotes ShowAndFocus");
                    showSignal.MinSignalInterval = 0.5;
                    showSignal.Callback += new DelegVoid(this.ShowAndFocus);
                    showSignal.Signal();
                }
            }
            else
            {
                this.Disconnect();
                this.UnsubscribeAll();
            }
        }

        private void FrmSecurityQuotes_FormClosed(object sender, FormClosedEventArgs e)
        {
            WindowManager.RemoveWindow(this);
            this.UnsubscribeAll();
            this.Disconnect();
        }

        /// <summary>
        /// Tries to add a trigger for each selected row to the condition list. Rows without a
        /// trigger statement and rows refused by CheckAddTrigger count as failures; e.g. three rows
        /// with one refused give a dialog saying 1 of the 3 requested triggers failed, with that
        /// row's reason.
        /// </summary>
        private void tsiCreateTrigger_Click(object sender, EventArgs e)
        {
            FrmConditionList conditionList = FrmConditionList.NewOrOpenInstance();
            conditionList.Show();
            conditionList.Activate();
            int createdCount = 0;
            int failedCount = 0;
            SeparatorStringBuilder sb = new SeparatorStringBuilder(Environment.NewLine);
            foreach (DataGridViewRow row in this.dtg.SelectedRows)
            {
                IUiSecurity dataBoundItem = (IUiSecurity) row.DataBoundItem;
                IStatement statement = dataBoundItem.BuildTriggerStatement();
                if (statement == null)
                {
                    sb.AppendFormat("- {0} - '{1}'", new object[] { dataBoundItem.Symbol, Resources.QuoteExposesNoTrigger });
                }
                else
                {
                    string error = conditionList.CheckAddTrigger(statement);
                    if (!string.IsNullOrEmpty(error))
                    {
                        sb.AppendFormat("- {0} - '{1}'", new object[] { dataBoundItem.Symbol, error });
                    }
                    else
                    {
                        createdCount++;
                        continue;
                    }
                }
                failedCount++;
            }
            if (failedCount != 0)
            {
                string errorMsg = string.Format(Resources.CouldNotCreateX0OfTheX1TriggersRequested, failedCount, createdCount + failedCount) + Environment.NewLine + Environment.NewLine + sb;
                MessageBox.Show(this, errorMsg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Log.Error("Error shown to user (Trigger creation): " + errorMsg);
            }
        }

        private void tsiBuy_Click(object sender, EventArgs e)
        {
            this.ShowOrderForm(Side.Buy);
        }

        private void tsiSell_Click(object sender, EventArgs e)
        {
            this.ShowOrderForm(Side.Sell);
        }

        private void FrmSecuriyQuotes_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the alert when the feed is inactive, adds an underlying-symbol filter class to a
        /// filter that stays hidden and disabled, and replays pending saved symbols when symbol
        /// data is already complete, since OnSymbolsUpToDate ignores calls made before the form is
        /// created.
        /// </summary>
        private void FrmSecuriyQuotes_Load(object sender, EventArgs e)
        {
            bool feedActive = ClientManager.RobotClient.FeedActive;
            if (!feedActive)
            {
                this.pnlAlert.Visible = true;
            }
            this.ucFilter.Visible = false;
            this.ucFilter.Enabled = false;
            StringCallbackFilterClass filterClass = new StringCallbackFilterClass("UnderlyingSymbol", Resources.UnderlyingSecurityAbrev4 , new RetDeleg<IEnumerable<tuple<string, string>>>(this.FillUnderlyingSecurities));
            filterClass.AllowTyping = true;
            this.ucFilter.AddFilterClass(filterClass);
            this.InitControlNames();
            this.tsiSyncWith.Visible = false;
            if (DataManager.SymbolsUpToDate)
            {
                this.OnSymbolsUpToDate_UI();
            }
        }

        private void tsiSyncWith_DropDownOpening(object sender, EventArgs e)
        {
            WindowManager.GroupableWindowLister.DropDownOpening(this, this._groupedTo, this.tsiSyncWith);
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            this.ctxOptions.Show(this.btnOptions, new Point(0, this.btnOptions.Height), ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Counts the symbols behind the selection and keeps the first two. A multi-leg row adds
        /// its SecurityCount and supplies its first one or two leg symbols depending on the count
        /// so far; any other row adds one. Selecting a DIF with legs A and B gives count 2 and the
        /// items "Buy A / Sell B" and "Sell A / Buy B".
        /// </summary>
        private void ctxSecurity_Opening(object sender, CancelEventArgs e)
        {
            int count = 0;
            string symbol0 = null;
            string symbol1 = null;
            foreach (DataGridViewRow row in this.dtg.SelectedRows)
            {
                IUiSecurity dataBoundItem = (IUiSecurity) row.DataBoundItem;
                IMultiUiSecurity security = dataBoundItem as IMultiUiSecurity;
                if (security != null)
                {
                    ICollection<IUiSecurity> securities = security.Securities;
                    if (securities.Count >= 1)
                    {
                        using (IEnumerator<IUiSecurity> enumerator = securities.GetEnumerator())
                        {
                            switch (count)
                            {
                                case 0:
                                    if (enumerator.MoveNext())
                                    {
                                        symbol0 = enumerator.Current.Symbol;
                                    }
                                    if (enumerator.MoveNext())
                                    {
                                        symbol1 = enumerator.Current.Symbol;
                                    }
                                    break;

                                case 1:
                                    if (enumerator.MoveNext())
                                    {
                                        symbol1 = enumerator.Current.Symbol;
                                    }
                                    break;
                            }
                        }
                    }
                    count += security.SecurityCount;
                }
                else
                {
                    switch (count)
                    {
                        case 0:
                            symbol0 = dataBoundItem.Symbol;
                            break;

                        case 1:
                            symbol1 = dataBoundItem.Symbol;
                            break;
                    }
                    count++;
                }
            }
            this._selectedSymbolCount = count;
            // With more than two symbols the second robot item is hidden and the first shows only
            // the plain robot label.
            bool atMostTwoSymbols = count <= 2;
            this.tsiRobot2.Visible = atMostTwoSymbols;
            if (!atMostTwoSymbols)
            {
                this.tsiRobot1.Text = Resources.Robot;
            }
            else if (count < 2)
            {
                this.tsiRobot1.Text = Resources.Robot + " - " + Resources.Buy1 + " " + symbol0;
                this.tsiRobot2.Text = Resources.Robot + " - " + Resources.Sell1 + " " + symbol0;
            }
            else
            {
                this.tsiRobot1.Text = Resources.Robot + " - " + Resources.Buy1 + " " + symbol0 + " / " + Resources.Sell1 + " " + symbol1;
                this.tsiRobot2.Text = Resources.Robot + " - " + Resources.Sell1 + " " + symbol0 + " / " + Resources.Buy1 + " " + symbol1;
            }
            this._symbol0 = symbol0;
            this._symbol1 = symbol1;
        }

        /// <summary>
        /// Chooses sides by which robot item opened, using the count stored by ctxSecurity_Opening:
        /// up to one symbol gives directional strategies with one side, two give two-symbol
        /// strategies with opposite sides, more give multileg strategies with unknown sides.
        /// </summary>
        private void tsiRobot_DropDownOpening(object sender, EventArgs e)
        {
            int selectedSymbolCount = this._selectedSymbolCount;
            ContextMenuStrip newDropDown;
            if (selectedSymbolCount <= 1)
            {
                if (sender == this.tsiRobot1)
                {
                    this._side0 = OrderSide.Buy;
                }
                else
                {
                    this._side0 = OrderSide.Sell;
                }
                newDropDown = AlgorithmOrderMenu.BuildAlgorithmMenu(new EventHandler(this.OnRobotItemClicked), new DictionarySet<UiStrategy>(Utils.GetDirectionalStrategies()));
            }
            else if (selectedSymbolCount == 2)
            {
                if (sender == this.tsiRobot1)
                {
                    this._side0 = OrderSide.Buy;
                    this._side1 = OrderSide.Sell;
                }
                else
                {
                    this._side0 = OrderSide.Sell;
                    this._side1 = OrderSide.Buy;
                }
                newDropDown = AlgorithmOrderMenu.BuildAlgorithmMenu(new EventHandler(this.OnRobotItemClicked), new DictionarySet<UiStrategy>(Utils.GetTwoSymbolStrategies()));
            }
            else
            {
                this._side1 = this._side0 = OrderSide.Unknown;
                newDropDown = AlgorithmOrderMenu.BuildAlgorithmMenu(new EventHandler(this.OnRobotItemClicked), new DictionarySet<UiStrategy>(Utils.GetMultilegStrategies()));
            }
            ToolStripMenuItem item = (ToolStripMenuItem) sender;
            item.DropDown = newDropDown;
        }

        /// <summary>
        /// Prices use the security's price format; double.MinValue and double.MaxValue are sentinel
        /// prices shown as the opening-price text.
        /// </summary>
        private void dtg_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            IUiSecurity dataBoundItem = (IUiSecurity) this.dtg.Rows[e.RowIndex].DataBoundItem;
            DataGridViewColumn column = this.dtg.Columns[e.ColumnIndex];
            switch (column.DataPropertyName)
            {
                case "AskPrice":
                case "BidPrice":
                case "LastPrice":
                case "YesterdayClosePrice":
                    if ((e.Value != null) && (e.Value is double))
                    {
                        double price = (double) e.Value;
                        if ((price != double.MinValue) && (price != double.MaxValue))
                        {
                            e.Value = Utils.PrintPrice(dataBoundItem.Security, (double) e.Value);
                        }
                        else
                        {
                            e.Value = Resources.OpenPx4;
                        }
                        e.FormattingApplied = true;
                    }
                    break;

                case "LastTradeDateTime":
                    if (e.Value != null)
                    {
                        DateTime? nullable = (DateTime?) e.Value;
                        DateTime dateTime = nullable.Value;
                        DateTime localTime = dateTime.ToLocalTime();
                        // Milliseconds are only printed when non-zero: 10:15:30.000 shows as
                        // "10:15:30" and 10:15:30.250 as "10:15:30.250".
                        if (localTime.Millisecond == 0)
                        {
                            e.Value = localTime.ToString("HH:mm:ss");
                        }
                        else
                        {
                            e.Value = localTime.ToString("HH:mm:ss.fff");
                        }
                    }
                    else
                    {
                        e.Value = "";
                    }
                    e.FormattingApplied = true;
                    break;

                case "SessionLowPx":
                case "SessionHighPx":
                {
                    double price = (double) e.Value;
                    // A session high or low of double.MinValue means no value yet and shows as
                    // blank.
                    if (price == double.MinValue)
                    {
                        e.Value = "";
                    }
                    else
                    {
                        e.Value = Utils.PrintPrice(dataBoundItem.Security, price);
                    }
                    e.FormattingApplied = true;
                    break;
                }

                case "AuctionBandLow":
                case "AuctionBandHigh":
                {
                    if ((e.Value is double) && ((double) e.Value == double.MinValue))
                    {
                        e.Value = "";
                    }
                    // Bands are only recomputed for UiSecurity rows whose current-day band is a
                    // percentage over a reference; other rows keep the value as it stands.
                    UiSecurity security = dataBoundItem as UiSecurity;
                    if (security == null)
                    {
                        break;
                    }
                    UiSecurity.PriceBand priceBand = security.GetPriceBand(PriceBandType.CurrentDay);
                    if ((priceBand == null) || (priceBand.PxLimType != PriceLimitType.PercentageOverRef))
                    {
                        break;
                    }
                    // A percentage band is turned into a price from the last price: a 5 band with
                    // last price 20 shows 1.05 × 20 = 21 followed by "(5%)"; without a last price
                    // only the percent is shown.
                    if ((e.Value is double) && ((double) e.Value != double.MinValue) && dataBoundItem.LastPrice.HasValue)
                    {
                        e.Value = Utils.PrintPrice(dataBoundItem.Security, ((1.0 + (((double) e.Value) * 0.01)) * dataBoundItem.LastPrice.Value)) + " (" + e.Value.ToString() + "%)";
                    }
                    else
                    {
                        e.Value = e.Value.ToString() + " %";
                    }
                    break;
                }

                default:
                    // Every other column is formatted by UiSecurity.CellFormatting with the form's
                    // format provider.
                    UiSecurity.CellFormatting(dataBoundItem, e, column.DataPropertyName, this._formatProv);
                    break;
            }
        }

        /// <summary>
        /// Clicking a row outside the selection makes it the only selected row, so context menu
        /// actions apply to the row under the mouse; clicking inside a multi-row selection keeps
        /// it.
        /// </summary>
        private void dtg_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            this.EnsureRowIsSelected(e.RowIndex);
        }

        private void dtg_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected rows the same way as the remove button.
            switch (e.KeyCode)
            {
                case Keys.Delete:
                {
                    List<IUiSecurity> uiSecs = new List<IUiSecurity>(this.dtg.SelectedRows.Count);
                    foreach (DataGridViewRow row in this.dtg.SelectedRows)
                    {
                        IUiSecurity dataBoundItem = (IUiSecurity) row.DataBoundItem;
                        uiSecs.Add(dataBoundItem);
                    }
                    this.RemoveSecurities(uiSecs);
                    break;
                }
            }
        }

        /// <summary>
        /// Handling this event keeps the grid from showing its default error dialog; the error is
        /// logged with the column's data property name when the index is in range.
        /// </summary>
        private void dtg_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            int columnIndex = e.ColumnIndex;
            string columnDescription = columnIndex.ToString();
            if ((e.ColumnIndex >= 0) && (e.ColumnIndex < this.dtg.Columns.Count))
            {
                columnDescription = this.dtg.Columns[e.ColumnIndex].DataPropertyName + " (index=" + columnDescription + ")";
            }
            Log.Exception("Error in Security Quotes DataGrid: row={0} column={1}", e.Exception, new object[] { e.RowIndex, columnDescription });
        }

        /// <summary>
        /// The symbol tooltip shows the runtime type of the row object and its string form, which
        /// tells formula rows, placeholders and plain securities apart.
        /// </summary>
        private void dtg_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if ((e.RowIndex != -1) && (e.ColumnIndex != -1))
            {
                DataGridViewColumn column = this.dtg.Columns[e.ColumnIndex];
                if (column.DataPropertyName == "Symbol")
                {
                    IUiSecurity security = this._list[e.RowIndex];
                    e.ToolTipText = security.GetType().Name + ": " + security;
                }
            }
        }

        /// <summary>
        /// Maps the changed column to the entry type it needs and keeps that type while any column
        /// of its group is visible: hiding the bid price while the bid quantity is visible keeps
        /// Bid. Since LastPrice is also a base type, hiding all three last-price columns removes it
        /// from the set.
        /// </summary>
        private void dtg_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            if (this._subscriptions != null)
            {
                DataGridViewElementStates stateChanged = e.StateChanged;
                if (stateChanged == DataGridViewElementStates.Visible)
                {
                    bool visible = e.Column.Visible;
                    MDEntryType? entryType = null;
                    string dataPropertyName = e.Column.DataPropertyName;
                    if (dataPropertyName != null)
                    {
                        if (!(dataPropertyName == "BidPrice") && !(dataPropertyName == "BidFirstQty") && !(dataPropertyName == "BidFirstPxQty"))
                        {
                            if ((dataPropertyName == "AskPrice") || (dataPropertyName == "AskFirstQty") || (dataPropertyName == "AskFirstPxQty"))
                            {
                                entryType = MDEntryType.Offer;
                                visible = this.colAskPrice.Visible || this.colAskFirstQty.Visible;
                            }
                            else if (dataPropertyName == "SessionHighPx")
                            {
                                entryType = MDEntryType.SessionHigh;
                            }
                            else if (dataPropertyName == "SessionLowPx")
                            {
                                entryType = MDEntryType.SessionLow;
                            }
                            else if ((dataPropertyName == "AuctionBandLow") || (dataPropertyName == "AuctionBandHigh"))
                            {
                                entryType = MDEntryType.LowerAuctionBand;
                                visible = this.colAuctionBandLow.Visible || this.colAuctionBandHigh.Visible;
                            }
                            else if (dataPropertyName == "Imbalance")
                            {
                                entryType = MDEntryType.Imbalance;
                                visible = this.colImbalance.Visible;
                            }
                            else if ((dataPropertyName == "TradedQty") || (dataPropertyName == "NumTrades") || (dataPropertyName == "Volume"))
                            {
                                entryType = MDEntryType.TradeVolume;
                                visible = ((this.colVolume.Visible || this.colNumTrades.Visible) || this.colTradedQty.Visible);
                            }
                            else if ((dataPropertyName == "Direction") || (dataPropertyName == "Variation") || (dataPropertyName == "LastPrice"))
                            {
                                entryType = MDEntryType.LastPrice;
                                visible = ((this.colDirection.Visible || this.colVariation.Visible) || this.colLastPrice.Visible);
                            }
                        }
                        else
                        {
                            entryType = MDEntryType.Bid;
                            visible = (this.colBidPrice.Visible || this.colBidFirstQty.Visible);
                        }
                        if (entryType.HasValue)
                        {
                            if (visible)
                            {
                                if (!this._subscriptions.HasType(entryType.Value))
                                {
                                    this._subscriptions.AddType(entryType.Value);
                                }
                            }
                            else
                            {
                                this._subscriptions.RemoveType(entryType.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The second argument is the id of the quick order whose virtual order is used as
        /// template.
        /// </summary>
        private void OpenMultilegBuyByFormula()
        {
            this.OpenFormByFormula(OrderSide.Buy, 0x15);
        }

        private void OpenMultilegSellByFormula()
        {
            this.OpenFormByFormula(OrderSide.Sell, 0x15);
        }

        private void OpenCrossMultilegBuyByFormula()
        {
            this.OpenFormByFormula(OrderSide.Buy, 0x2f);
        }

        private void OpenCrossMultilegSellByFormula()
        {
            this.OpenFormByFormula(OrderSide.Sell, 0x2f);
        }

        /// <summary>
        /// Opens a multileg order form from the selected DIF or FRA formula row. With no selection
        /// or a non-formula row the cast throws and only a trace is logged; other formula names are
        /// also only traced.
        /// </summary>
        private void OpenFormByFormula(OrderSide side, int orderId)
        {
            SeparatorStringBuilder builder = new SeparatorStringBuilder();
            string text = string.Empty;
            try
            {
                FormulaUiSecurity dataBoundItem = (FormulaUiSecurity) this.dtg.SelectedRows[0].DataBoundItem;
                text = dataBoundItem.Formula;
            }
            catch (Exception exception)
            {
                Log.Trace("Could not open Multileg by shortcut, because of {0}", new object[] { exception.Message });
                return;
            }
            int startIndex = text.IndexOfAny(new char[] { ' ', '(' });
            if (startIndex == -1)
            {
                Log.Trace("Could not parse formula: {0}", new object[] { text });
            }
            else
            {
                string formulaName = text.Substring(0, startIndex).ToUpper();
                SpreadMethod spreadMethod = SpreadMethod.None;
                string[] symbols;
                if (formulaName == "=DIF")
                {
                    spreadMethod = SpreadMethod.DifMethod;
                    symbols = this.ExtractFormulaParams(text.Substring("=DIF".Length), builder);
                    if (symbols == null)
                    {
                        symbols = new string[0];
                    }
                }
                else if (formulaName == "=FRA")
                {
                    spreadMethod = SpreadMethod.FraMethod;
                    symbols = this.ExtractFormulaParams(text.Substring("=FRA".Length), builder);
                    if (symbols == null)
                    {
                        symbols = new string[0];
                    }
                }
                else
                {
                    Log.Trace("Could not parse formula: {0}", new object[] { text });
                    return;
                }
                VoQuickOrderNode quickOrderNode = Config.User.FindQuickOrder(orderId);
                VirtualOrder virtualOrder = new VirtualOrder(quickOrderNode.VirtualOrder);
                var order = OrderFormBuilder.BuildFrmOrder((VirtualOrder) null, this._context, OrderFormBuilder.Options.None);
                if (order != null)
                {
                    virtualOrder.Symbols.AddRange(symbols);
                    virtualOrder.SpreadMethod = spreadMethod;
                    // Sides alternate by leg starting with the requested side: Sell over three
                    // legs gives Sell, Buy, Sell.
                    for (int i = 0; i < virtualOrder.Symbols.Count; i++)
                    {
                        if (side == OrderSide.Sell)
                        {
                            if ((i % 2) == 0)
                            {
                                virtualOrder.OrderSides.Add(OrderSide.Sell);
                            }
                            else
                            {
                                virtualOrder.OrderSides.Add(OrderSide.Buy);
                            }
                        }
                        else if ((i % 2) == 0)
                        {
                            virtualOrder.OrderSides.Add(OrderSide.Buy);
                        }
                        else
                        {
                            virtualOrder.OrderSides.Add(OrderSide.Sell);
                        }
                    }
                    order.ImportVirtualOrder(virtualOrder, false);
                    order.NewVirtualOrder();
                    if (order.ActiveOrderForm != null)
                    {
                        order.ActiveOrderForm.LoadInterfaceInvisibleControls();
                        order.ForceUpdateSize();
                        order.ActiveOrderForm.Visible = true;
                    }
                    order.Show();
                    WindowManager.Show(order.GetTopLevelForm());
                }
            }
        }

        private void ShowAndFocus()
        {
            this.ucSymbolInput.ShowAndFocus();
            this.ucSymbolInput.Focus();
        }

        private void Disconnect()
        {
            FeedDataMngr.UiSecurities.RemoveSync(this._dataSync);
        }

        /// <summary>
        /// Opens a plain order form for the single selected row; any other selection only logs an
        /// error.
        /// </summary>
        private void ShowOrderForm(Side side)
        {
            if (this.dtg.SelectedRows.Count != 1)
            {
                Log.Error(Resources.OnlyASingleLineShouldBeSelectedToStartTrade);
            }
            else
            {
                IUiSecurity dataBoundItem = (IUiSecurity) this.dtg.SelectedRows[0].DataBoundItem;
                FrmOrder order = new FrmOrder(this._context, null);
                order.Symbol = dataBoundItem.Symbol;
                order.Side = side;
                order.NewOrder();
                order.StartPosition = FormStartPosition.CenterScreen;
                order.Show();
            }
        }

        /// <summary>
        /// Text starting with '=' is parsed as a formula, anything else as a symbol; a symbol
        /// always reports success because AddSecurity shows its own dialogs.
        /// </summary>
        private bool OnSymbolConfirmed(object sender, string symbol)
        {
            if (!symbol.StartsWith("="))
            {
                this.AddSecurity(symbol, false);
                return true;
            }
            return this.AddFormula(symbol, false);
        }

        private void InitControlNames()
        {
            this.tsiBuy.Text = Resources.Buy;
            this.tsiSell.Text = Resources.Sell;
            this.colImbalance.HeaderText = Resources.ImbalanceQty;
            this.tsiSyncWith.Text = Resources.SyncSymbolWith;
        }

        private void lblCloseAlertMsg_Click(object sender, EventArgs e)
        {
            this.pnlAlert.Visible = false;
        }

        /// <summary>
        /// Runs when a placeholder row resolves: the resolved security replaces the row through the
        /// data sync and is subscribed under the same lock that guards other subscription changes.
        /// </summary>
        private void OnUiRefSecurityChanged(IUiSecurity refSec, IUiSecurity oldSec, IUiSecurity newSec)
        {
            using (Safe.Lock(this._subscriptions))
            {
                int index = this._list.IndexOf(refSec);
                if (index == -1)
                {
                    Log.Error("UiRefSecurity '{0}' not found in security quotes form", new object[] { refSec.Symbol });
                }
                else
                {
                    this._dataSync.AddOrUpdate(newSec, true);
                    this._subscriptions.Subscribe(newSec.Security);
                }
            }
        }

        private void EnsureRowIsSelected(int rowIndex)
        {
            if (rowIndex != -1)
            {
                foreach (DataGridViewRow row in this.dtg.SelectedRows)
                {
                    if (row.Index == rowIndex)
                    {
                        return;
                    }
                }
                this.dtg.ClearSelection();
                this.dtg.Rows[rowIndex].Cells[0].Selected = true;
            }
        }

        /// <summary>
        /// Feed events from a row's security push that security through the data sync so its row is
        /// redrawn.
        /// </summary>
        private void OnUiSecTrade(IUiSecurity sec, UiTrade trade)
        {
            this._dataSync.AddOrUpdate(sec);
        }

        private void OnUiSecBidOrAsksUpdated(IUiSecurity sec, BindingList<UiOffer> bids, BindingList<UiOffer> asks)
        {
            this._dataSync.AddOrUpdate(sec);
        }

        private void OnUiSecYesterdayClosePxUpdated(IUiSecurity sec, double? px)
        {
            this._dataSync.AddOrUpdate(sec);
        }

        /// <summary>
        /// Create trigger is enabled when any selected row can build a trigger; a single selection
        /// is sent to the window group with this form as sender, which Apply on this form ignores.
        /// </summary>
        private void dtg_SelectionChanged(object sender, EventArgs e)
        {
            bool canBuildTrigger = false;
            foreach (DataGridViewRow row in this.dtg.SelectedRows)
            {
                IUiSecurity dataBoundItem = (IUiSecurity) row.DataBoundItem;
                if (dataBoundItem.CanBuildTriggerStatement)
                {
                    canBuildTrigger = true;
                }
            }
            if ((this._groupedTo != null) && (this.dtg.SelectedRows.Count == 1))
            {
                this._groupedTo.Apply(this, this.Value);
            }
            this.tsiCreateTrigger.Enabled = canBuildTrigger;
        }

        private DateTime GetExpirationDate(string expDateStr, SeparatorStringBuilder sbErrors)
        {
            // Tries the IND contract for the given maturity code first, then the WIN contract, and
            // returns that contract's maturity date. When neither exists it records an error and
            // returns DateTime.MinValue.
            ISecurity securityBySymbol = FeedDataMngr.GetSecurityBySymbol("IND" + expDateStr);
            if (securityBySymbol == null)
            {
                securityBySymbol = FeedDataMngr.GetSecurityBySymbol("WIN" + expDateStr);
            }
            if (securityBySymbol != null)
            {
                return securityBySymbol.MaturityDate;
            }
            sbErrors.AppendFormat("Código de vencimento '{0}' não corresponde a nenhum contrato conhecido.", expDateStr);
            return DateTime.MinValue;
        }

        /// <summary>
        /// Matches rows by reference to the security; a row that is already selected is left alone,
        /// and other selected rows are only cleared when a different row takes the selection.
        /// </summary>
        private void SelectSecurity(ISecurity sec)
        {
            foreach (DataGridViewRow row in (IEnumerable) this.dtg.Rows)
            {
                IUiSecurity dataBoundItem = (IUiSecurity) row.DataBoundItem;
                if (dataBoundItem.Security == sec)
                {
                    if (row.Selected)
                    {
                        return;
                    }
                    this.dtg.ClearSelection();
                    row.Selected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns a month letter followed by the year modulo 100 without zero padding, so April of
        /// a year ending in 25 gives "J25" and months outside 1 to 12 give '?'.
        /// </summary>
        private string PrintIndMaturityCode(DateTime date)
        {
            char ch;
            switch (date.Month)
            {
                case 1:
                    ch = 'F';
                    break;

                case 2:
                    ch = 'G';
                    break;

                case 3:
                    ch = 'H';
                    break;

                case 4:
                    ch = 'J';
                    break;

                case 5:
                    ch = 'K';
                    break;

                case 6:
                    ch = 'M';
                    break;

                case 7:
                    ch = 'N';
                    break;

                case 8:
                    ch = 'Q';
                    break;

                case 9:
                    ch = 'U';
                    break;

                case 10:
                    ch = 'V';
                    break;

                case 11:
                    ch = 'X';
                    break;

                case 12:
                    ch = 'Z';
                    break;

                default:
                    ch = '?';
                    break;
            }
            return ch.ToString() + (date.Year % 100).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Symbol data may finish on another thread, so the work is posted to the UI thread; before
        /// the form is created the call is ignored and FrmSeciriyQuotes_Load catches up instead.
        /// </summary>
        private void OnSymbolsUpToDate()
        {
            if (base.Created)
            {
                if (base.InvokeRequired)
                {
                    base.BeginInvoke(new Action(this.OnSymbolsUpToDate_UI));
                }
                else
                {
                    this.OnSymbolsUpToDate_UI();
                }
            }
        }

        /// <summary>
        /// Replays pending entries as typed input, so an unknown symbol brings up a dialog, then
        /// clears the list, hides the alert and opens the symbol input if no row was added.
        /// </summary>
        private void OnSymbolsUpToDate_UI()
        {
            if (this._pendingLoadSymbols != null)
            {
                SeparatorStringBuilder sbErrors = new SeparatorStringBuilder("; ");
                foreach (string str in this._pendingLoadSymbols)
                {
                    if (!str.StartsWith("="))
                    {
                        this.AddSecurity(str, false);
                    }
                    else
                    {
                        this.AddFormula(str, false, sbErrors);
                    }
                }
                this._pendingLoadSymbols = null;
                this.pnlAlert.Visible = false;
                if (this._dataSync.Count == 0)
                {
                    this.ucSymbolInput.ShowAndFocus();
                }
            }
        }

        /// <summary>
        /// Gathers the distinct underlying symbols of all securities, each given as a pair of
        /// identical strings for the filter drop-down.
        /// </summary>
        private IEnumerable<tuple<string, string>> FillUnderlyingSecurities()
        {
            HashSet<string> hashSet = new HashSet<string>();
            List<IUiSecurity> list = FeedDataMngr.AllSecuritiesSorted;
            foreach (IUiSecurity uiSecurity in list)
            {
                foreach (string underlyingSymbol in uiSecurity.Security.UnderlyingSymbols)
                {
                    hashSet.Add(underlyingSymbol);
                }
            }
            return from s in hashSet
                select tuple.Make<string, string>(s, s);
        }

        /// <summary>
        /// The clicked item's tag is the chosen quick order node, which is opened with the side
        /// picked when the robot menu opened. A spread maker form opened for buying gets the two
        /// symbols swapped, so tsiRobot1 with A and B passes [B, A].
        /// </summary>
        private void OnRobotItemClicked(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem) sender;
            VoQuickOrderNode tag = (VoQuickOrderNode) item.Tag;
            var form = OrderFormBuilder.BuildFrmOrder((IQuickOrderNode) tag, this._side0, this._context, OrderFormBuilder.Options.None);
            if (form != null)
            {
                if (this._symbol0 != null)
                {
                    if (this._symbol1 != null)
                    {
                        string firstSymbol = this._symbol0;
                        string secondSymbol = this._symbol1;
                        if (form.ActiveOrderForm is FrmSpreadMaker && (this._side0 == OrderSide.Buy))
                        {
                            Utils.Swap<string>(ref firstSymbol, ref secondSymbol);
                        }
                        form.ActiveOrderForm.Symbols = new string[] { firstSymbol, secondSymbol };
                    }
                    else
                    {
                        form.ActiveOrderForm.Symbols = new string[] { this._symbol0 };
                    }
                }
                form.NewVirtualOrder();
                OrderFormBuilder.Show(form, null);
            }
        }
    }
}
