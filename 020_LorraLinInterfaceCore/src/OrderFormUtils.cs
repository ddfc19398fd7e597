/*
 * Keeps the shared state behind an order form: its symbol combo boxes, client-account combo boxes,
 * validators, error and warning providers, and the time and strategy-value helpers. Setting
 * ParentFrmOrder or ParentFrm creates the UI signal whose callback is UpdateClientAccounts, so
 * ScheduleUpdateClientAccounts does nothing until one of them is set. UpdateClientAccounts reads
 * which exchanges the chosen symbols need and refills each registered account combo through
 * FillClientAccounts. The AssignClientAccount overloads take account text in several shapes and
 * narrow it down to the static matcher, which selects an item or falls back to plain text.
 * GetClientAccount copies the chosen accounts into a VirtualOrder, and AddRolloverLegs adds its
 * future legs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

using IxnoZa.Structures;

using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Properties;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
    public partial class OrderFormUtils
    {
        private const float RATE_PRECISION = 0.0000001f;

        /// <summary>
        /// Fixed keys for warnings; they are held as instance fields and are not const.
        /// </summary>
        private readonly string QTY_ROUNDLOT_WARNING = "Qty Roundlot Warning";
        private readonly string FATFINGER_SV_NOT_AVAILABLE_WARNING = "FatFinger SV Not Available Warning";

        private IRegistry _context;

        private FrmOrder _parentFrmOrder;
        private Form _parentFrm;

        /// <summary>
        /// While true, cmbClient_TextChanged returns before validating, so text set by the form's
        /// own updates does not trigger validation. UiSelfUpdates writes it.
        /// </summary>
        private bool _selfUpdate;
        private bool _checkTypedAccount;
        private bool _forceUnrestrictedAccount;
        private bool _forceHasBvsp;
        private bool _forceHasBmf;
        private bool _symbolsNeedUpdate;

        private bool _updateStrategyVakuesOnSymbolUpdate;

        private Validator _errorValidator;
        private Validator _warningValidator;

        private ErrorProvider _errorProvider;
        private ErrorProvider _warningProvider;

        private IFormatProvider _formatProvider;
        private ThousandsSepInputMaskHandler _thousandsSepInputMaskHandler;

        private ToolTip _toolTip;

        private bool _autoValidateJumpQtys = true;
        private bool _validateJumpQtyTooSmall = true;

        private SymbolTypeListOptions _symbolTypeList = new SymbolTypeListOptions();

        private string _lastSymbol;
        /// <summary>
        /// One entry per symbol combo on the form. ValidSecurities and StockInfosOrDefault walk it
        /// in order.
        /// </summary>
        private List<SymbolData> _symbols = new List<SymbolData>();
        /// <summary>
        /// Securities remembered from basket-import or multi-edit mode. ValidSecurities returns
        /// them when a symbol box shows the multiple-symbols tag.
        /// </summary>
        private List<ISecurity> _symbolBasketImport = new List<ISecurity>();

        private List<Control> _validatedControls = new List<Control>();
        private List<NumericUpDown> _nudJumpQtys = new List<NumericUpDown>();
        private List<ComboBox> _cmbSymbolTypes = new List<ComboBox>();
        /// <summary>
        /// Every account combo registered through ConfigureClientAccountsCtrl, with its label and
        /// client index. UpdateClientAccounts and UiSelfUpdates iterate it.
        /// </summary>
        private List<ClientAccountData> _cmbAccounts = new List<ClientAccountData>();
        private List<DataItem<tuple<string, string>>> _artificiallyAddedClients = new List<DataItem<tuple<string, string>>>();

        /// <summary>
        /// Created by the ParentFrmOrder and ParentFrm setters with UpdateClientAccounts as its
        /// callback. It stays null until one of them is set.
        /// </summary>
        private UiSignal _updateAccountsSignal;

        private ErrorIconAlignment? _defaultIconAlignment = ErrorIconAlignment.MiddleLeft;

        private TimeUpdate _timeUpdate;

        private IStrategyValueRequest _strategyValueRequest;
        private UiSignal _validateJumpQtysSignal;
        /// <summary>
        /// Indicates the client that was selected the last combobox that's selected for accounts
        /// </summary>
        private DataItem<tuple<string, string>> _lastSelectedClient = null;

        public Deleg<object, SymbolData> SymbolChanged;

        public OrderFormUtils() { }

        #region Private Members

        internal IRegistry Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Assigning this also runs UpdateTimeUpdate. UiSelfUpdates dereferences the stored value,
        /// so it must be set before UiSelfUpdates is written.
        /// </summary>
        internal TimeUpdate TimeUpdate
        {
            get { return _timeUpdate; }
            set
            {
                _timeUpdate = value;
                UpdateTimeUpdate();
            }
        }

        #endregion

        public List<SymbolData> Symbols
        {
            get { return _symbols; }
            set { _symbols = value; }
        }

        public bool AutoValidateJumpQtys
        {
            get { return _autoValidateJumpQtys; }
            set { _autoValidateJumpQtys = value; }
        }

        public bool ValidateJumpQtyTooSmall
        {
            get { return _validateJumpQtyTooSmall; }
            set { _validateJumpQtyTooSmall = value; }
        }

        public ErrorProvider ErrorProvider
        {
            get { return _errorProvider; }
        }

        public Validator ErrorValidator
        {
            get { return _errorValidator; }
        }

        public ErrorProvider WarningProvider
        {
            get { return _warningProvider; }
            set { _warningProvider = value; }
        }

        public Validator WarningValidator
        {
            get { return _warningValidator; }
            set { _warningValidator = value; }
        }

        public FrmOrder ParentFrmOrder
        {
            get
            { return _parentFrmOrder; }
            // Builds both UI signals on the form, wires the account callback and the form's
            // VisibleChanged handler, then refreshes the time update. Assigning null throws on the
            // VisibleChanged subscription.
            set
            {
                _parentFrmOrder = value;
                _updateAccountsSignal = new UiSignal(_parentFrmOrder, "OrderFormUtils.UpdateAccountsSignal");
                _validateJumpQtysSignal = new UiSignal(_parentFrmOrder, "OrderFormUtils.ValidateJumpQtysSignal");
                _updateAccountsSignal.Callback += UpdateClientAccounts;
                _parentFrmOrder.VisibleChanged += OnFrmOrderVisibleChanged;
                UpdateTimeUpdate();
            }
        }

        public Form ParentFrm
        {
            // Falls back to the order form when no separate parent form was given.
            get
            { return _parentFrm ?? _parentFrmOrder; }
            // Replaces only the account signal, under a different name. The jump-quantity signal
            // keeps whatever ParentFrmOrder created.
            set
            {
                _parentFrm = value;
                _updateAccountsSignal = new UiSignal(_parentFrm, "OrderFormUtils.UpdateAccounts");
                _updateAccountsSignal.Callback += UpdateClientAccounts;
            }
        }

        public bool ForceHasBvsp
        {
            get { return _forceHasBvsp; }
            // Changing the forced exchange flag refreshes the time update straight away.
            set
            {
                _forceHasBvsp = value;
                UpdateTimeUpdate();
            }
        }

        public bool ForceHasBmf
        {
            get { return _forceHasBmf; }
            set
            {
                _forceHasBmf = value;
                UpdateTimeUpdate();
            }
        }


        public SymbolTypeListOptions SymbolTypeOptions
        {
            get { return _symbolTypeList; }
        }

        public ToolTip ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        public string FrmTitle
        {
            get { return _parentFrmOrder != null ? _parentFrmOrder.Text : null; }
        }

        public IStrategyValueRequest StrategyValueRequest
        {
            get { return _strategyValueRequest; }
            // Detaches both handlers from the previous request before attaching to the new one, so
            // events are not delivered twice. The new value is subscribed directly and must not be
            // null.
            set
            {
                if (_strategyValueRequest != null)
                {
                    _strategyValueRequest.AllStrategyValuesUpdated -= OnAllStrategyValuesReceived_NonUI;
                    _strategyValueRequest.StrategyValueUpdated -= OnStrategyValueUpdated_NonUI;
                }
                _strategyValueRequest = value;
                value.AllStrategyValuesUpdated += OnAllStrategyValuesReceived_NonUI;
                value.StrategyValueUpdated += OnStrategyValueUpdated_NonUI;
            }
        }

        /// <summary>
        /// Resolves each symbol combo's text to a security. In basket-import or multi-edit mode
        /// hidden combos count as well, and the growing list is stored for later lookups. If any
        /// combo shows the multiple-symbols tag in its given form or upper case, the stored list is
        /// returned at once and nothing after it is checked.
        /// </summary>
        protected IEnumerable<ISecurity> ValidSecurities
        {
            get
            {
                List<ISecurity> validSecurities = new List<ISecurity>();

                string multipleText = "<" + Resources.Multiple + ">";

                foreach (SymbolData symbolData in _symbols)
                {
                    var cb = symbolData.CmbSymbol;

                    // Discard basket tag.
                    string symbol = cb.Text.Trim();
                    // Hitting the tag on the first combo returns _symbolBasketImport as it is,
                    // which may be the list saved by an earlier call or still empty.
                    if (symbol == multipleText || symbol == multipleText.ToUpper())
                    {
                        return _symbolBasketImport;
                    }

                    // If the form is in multiedit or basket import mode, assume the symbols are valid.
                    bool ignoreSymbolValidity = ParentFrmOrder.IsBasketImport || ParentFrmOrder.IsMultiEdit;

                    var security = FeedDataMngr.GetSecurityBySymbol(symbol);
                    if (security != null && (cb.Visible || ignoreSymbolValidity))
                    {
                        validSecurities.Add(security);
                        if (ignoreSymbolValidity)
                        {
                            // This stores the same list object that is still being filled, so
                            // securities added later in this loop also show up in
                            // _symbolBasketImport.
                            _symbolBasketImport = validSecurities;
                        }
                    }
                }

                return validSecurities;
            }
        }

        /// <summary>
        /// Yields one StockInfo per visible symbol combo, using DataManager.DefaultInfo for unknown
        /// symbols so positions match the visible combos. With three visible boxes and one unknown
        /// symbol, three entries come back, one of them the default.
        /// </summary>
        protected IEnumerable<StockInfo> StockInfosOrDefault
        {
            get
            {
                List<StockInfo> stockInfos = new List<StockInfo>();

                foreach (var symbolData in _symbols)
                {
                    ComboBox cb = symbolData.CmbSymbol;

                    // Don't bother looking up invisible control
                    if (cb.Visible)
                    {
                        string symbol = cb.Text.Trim();
                        StockInfo stockInfo = DataManager.GetInfo(symbol);
                        if (stockInfo != null)
                        {
                            stockInfos.Add(stockInfo);
                        }
                        else
                        {
                            stockInfos.Add(DataManager.DefaultInfo);
                        }
                    }
                }

                return stockInfos;
            }
        }

        public ErrorIconAlignment? DefaultIconAlignment
        {
            get { return _defaultIconAlignment; }
            set { _defaultIconAlignment = value; }
        }

        internal ThousandsSepInputMaskHandler ThousandsSepInputMaskHandler
        {
            get { return _thousandsSepInputMaskHandler; }
        }

        public bool UiSelfUpdates
        {
            get { return _selfUpdate; }
            // Turns list updates on or off for each DynamicComboBox account combo, asks each one
            // to re-check its list, and passes the same flag to the time update.
            set
            {
                _selfUpdate = value;
                foreach (var item in _cmbAccounts)
                {
                    DynamicComboBox dcb = item.Cmb as DynamicComboBox;
                    if (dcb != null)
                    {
                        dcb.AllowListUpdates = value;
                        dcb.CheckUpdateList();
                    }
                }
                _timeUpdate.UiSelfUpdates = value;
            }
        }

        public bool ForceUnrestrictedAccount
        {
            get
            {
                return _forceUnrestrictedAccount;
            }
            // Re-styles every registered account combo so the new restriction state shows at once.
            set
            {
                _forceUnrestrictedAccount = value;
                UpdateAllClientAccountStyles();
            }
        }

        public bool CheckTypedAccount
        {
            get { return _checkTypedAccount; }
            set { _checkTypedAccount = value; }
        }

        public bool UpdateStrategyVakuesOnSymbolUpdate
        {
            get { return _updateStrategyVakuesOnSymbolUpdate; }
            set { _updateStrategyVakuesOnSymbolUpdate = value; }
        }

        #region Validation

        /// <summary>
        /// Registers a plain ComboBox as an account selector. Tag holds its ClientAccountData,
        /// which the handlers read back. Sorting is turned off so items keep the order
        /// FillClientAccounts adds them in, and autocomplete suggests from those list items. A fill
        /// is scheduled, and it only happens once a parent form has set up the signal.
        /// </summary>
        public void ConfigureClientAccountsCtrl(ComboBox cmb, Label lbl, int clientIndex = 0)
        {
            var clientData = new ClientAccountData(cmb, lbl, clientIndex);

            this._cmbAccounts.Add(clientData);

            cmb.TextChanged += cmbClient_TextChanged;
            cmb.KeyDown += cmbClient_KeyDown;
            cmb.Validating += cmbClient_Validating;
            cmb.SelectedIndexChanged += cmbClient_SelectedIndexChanged;
            cmb.Tag = clientData;
            cmb.DropDownWidth = 290;
            cmb.Sorted = false;
            cmb.AutoCompleteMode = AutoCompleteMode.Suggest;
            cmb.AutoCompleteSource = AutoCompleteSource.ListItems;

            UpdateClientAccountStyle(cmb);

            ScheduleUpdateClientAccounts();

            Log.Trace("Accounts - OrderFormUtils.ConfigureClientAccountsCtrl CmbClient.Enabled = '{0}', Default client registered = '{1}'", cmb.Enabled, Config.User.DefaultClient);
        }

        /// <summary>
        /// Unlike the plain ComboBox overload, this adds no KeyDown handler and schedules no fill.
        /// It listens to SelectedIndexChanged.
        /// </summary>
        public void ConfigureClientAccountsCtrl(CmbClientAccount cmb, Label lbl, int clientIndex = 0)
        {
            // Uses cmbClientAccount_Validating rather than the plain combo's validating handler.
            var clientData = new ClientAccountData(cmb, lbl, clientIndex);

            this._cmbAccounts.Add(clientData);

            cmb.Tag = clientData;
            cmb.Validating += cmbClientAccount_Validating;
            cmb.TextChanged += cmbClient_TextChanged;
            cmb.SelectedIndexChanged += cmbClient_SelectedIndexChanged;

            UpdateClientAccountStyle(cmb);
        }

        #endregion

        /// <summary>
        /// Rebuilds the combo's items from the visible clients, one item per client whose value is
        /// the (BVSP, BMF) account pair. The text is chosen by the bvsp and bmf flags and shaped by
        /// the user's display mode. The current selection is read before clearing and restored by
        /// account afterwards. A null client list leaves the combo untouched.
        /// </summary>
        public static void FillClientAccounts(ComboBox cmb, IEnumerable<TradingClient> clientList, bool clear, bool bvsp, bool bmf)
        {
            // Dependencies
            if (clientList == null) { return; }

            // Locks the client collection so it is not changed while being enumerated.
            lock (clientList)
            {
                var savedSelection = GetClientAccount(cmb, bvsp, bmf);

                if (clear) cmb.Items.Clear();

                UserConfigSet.AccountDisplayModes userAccountDisplayMode = Config.User.AccountDisplayMode;
                // In NoListing mode the combo ends up empty when clear is set, and the saved
                // selection is not restored.
                if (userAccountDisplayMode == UserConfigSet.AccountDisplayModes.NoListing)
                {
                    Log.Trace("Accounts - [{0}].FillClientAccounts() - mode=NoListing", cmb.Name);
                    return;
                }

                var itemList = new List<DataItem<tuple<string, string>>>();

                foreach (TradingClient client in clientList) {
                    if (client.Visible)
                    {
                        DataItem<tuple<string, string>> item = new DataItem<tuple<string, string>>();
                        item.Value = new tuple<string, string>(client.BvspAccount, client.BmfAccount);

                        string accountText;
                        // With both flags set a client shows as "bvsp / bmf". With neither set the
                        // text is "?", so no client is dropped.
                        if (bvsp && bmf)
                            accountText = client.BvspAccount + " / " + client.BmfAccount;
                        else if (bvsp)
                            accountText = client.BvspAccount;
                        else if (bmf)
                            accountText = client.BmfAccount;
                        else
                            accountText = "?";

                        // Drops clients that lack the one account being shown. For example, with
                        // only bmf set, a client whose BmfAccount is null or empty gets no entry.
                        // When both flags are set the " / " keeps the text non-empty.
                        if (!string.IsNullOrEmpty(accountText))
                        {
                            item.Description = FormatAccountDesc(userAccountDisplayMode, client.Name, accountText);
                            itemList.Add(item);
                        }
                    }
                }

                cmb.Items.AddRange(itemList.ToArray());

                // Above 500 entries the style becomes DropDown. This also changes how
                // AssignClientAccount falls back for unmatched text.
                if (itemList.Count > 500)
                {
                    // Force a dropdown combobox to render more smoothly
                    cmb.DropDownStyle = ComboBoxStyle.DropDown;
                }

                // Restore a possible former selection
                if (!string.IsNullOrEmpty(savedSelection.First) || !string.IsNullOrEmpty(savedSelection.Second))
                    AssignClientAccount(cmb, savedSelection.First, savedSelection.Second, bvsp, bmf);
                else
                    cmb.SelectedIndex = -1;

                Log.Trace("Accounts - [{0}].FillClientAccounts() - Selection restored to '{1}' Text={2}", cmb.Name, savedSelection, cmb.Text);
            }
        }

        /// <summary>
        /// Reads the exchange flags from the current symbols and pushes them to each registered
        /// combo. CmbClientAccount combos get HasBvsp and HasBmf and are filled only while empty.
        /// Plain combos are cleared and refilled on every call.
        /// </summary>
        public void UpdateClientAccounts()
        {
            using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "OrderFormUtils.UpdateClientAccounts()")) {
                bool bvsp, bmf;
                GetSymbolTypesExchanges(out bvsp, out bmf);

                // In case no symbols were yet assigned, we show all accounts.
                if (!bvsp && !bmf) bvsp = true;

                foreach (var item in _cmbAccounts)
                {
                    CmbClientAccount cmb = item.Cmb as CmbClientAccount;
                    if (cmb != null)
                    {
                        cmb.HasBvsp = bvsp;
                        cmb.HasBmf = bmf;

                        if (cmb.Items.Count == 0)
                        {
                            FillClientAccounts(item.Cmb, DataManager.Clients, true, bvsp, bmf);
                        }
                    }
                    else
                    {
                        FillClientAccounts(item.Cmb, DataManager.Clients, true, bvsp, bmf);
                    }
                }
            }
        }

        /// <summary>
        /// Fills are batched through the UI signal instead of running at once. Nothing happens
        /// before ParentFrmOrder or ParentFrm has been set.
        /// </summary>
        public void ScheduleUpdateClientAccounts()
        {
            if (_updateAccountsSignal != null)
                _updateAccountsSignal.Signal();
        }

        public void ScheduleUpdateClientAccounts(object sender)
        {
            ScheduleUpdateClientAccounts();
        }

        /// <summary>
        /// Selects the first item whose accounts match. An empty or null argument matches any value
        /// on that side, so bvsp "123" with bmf null selects the first item whose BVSP account is
        /// "123". Items may hold an ITradingClient or a (BVSP, BMF) tuple, and both are checked.
        /// With no match, the combo shows the account text: DropDown combos keep no selection, and
        /// other styles get a new item added and selected.
        /// </summary>
        public static void AssignClientAccount(ComboBox cmb, string bvspAccount, string bmfAccount, bool hasBvsp, bool hasBmf)
        {
            // Nothing to check
            if (string.IsNullOrEmpty(bvspAccount) && string.IsNullOrEmpty(bmfAccount)) {
                cmb.Text = "";
                return;
            }

            // Typing had resulted in only one account getting passed
            if (bvspAccount != null && bvspAccount.Contains(" / ") && bmfAccount == null) {
                var split = bvspAccount.Split('/');
                bvspAccount = split[0].Trim();
                bmfAccount = split[1].Trim();
            }

            // Typing had resulted in only one account getting passed
            if (bmfAccount != null && bmfAccount.Contains(" / ") && bvspAccount == null) {
                var split = bmfAccount.Split('/');
                bvspAccount = split[0].Trim();
                bmfAccount = split[1].Trim();
            }

            if (bmfAccount != null)
                bmfAccount = bmfAccount.Trim();
            if (bvspAccount != null)
                bvspAccount = bvspAccount.Trim();

            // Each index is tried first as an ITradingClient item and then as a tuple item, so
            // combos filled either way can be matched.
            for (int i = 0; i < cmb.Items.Count; i++)
            {
                // Known issue: different accounts from same client may exist - on the other hand, by service default, they'll both have the same name. We'll return the first, at least for now.
                {
                    var availableAccount = (cmb.Items[i] as DataItem<ITradingClient>);
                    if (availableAccount != null)
                    {
                        if ((availableAccount.Value.BvspAccount == bvspAccount || string.IsNullOrEmpty(bvspAccount)) && (availableAccount.Value.BmfAccount == bmfAccount || string.IsNullOrEmpty(bmfAccount)))
                        {
                            if (cmb.SelectedIndex != i)
                            {
                                Log.Trace("Accounts - OrderFormUtils.AssignClientAccount( bvsp:'{0}', bmf:'{1}', hasBvsp: {2}, hasBmf: {3} ): ITradingClient: {4}", bvspAccount, bmfAccount, hasBvsp, hasBmf, availableAccount.Value);
                            }
                            cmb.SelectedIndex = i;
                            return;
                        }
                    }
                }
                {
                    var availableAccount = (cmb.Items[i] as DataItem<tuple<string, string>>);
                    if (availableAccount != null)
                    {
                        if ((availableAccount.Value.First == bvspAccount || string.IsNullOrEmpty(bvspAccount)) && (availableAccount.Value.Second == bmfAccount || string.IsNullOrEmpty(bmfAccount)))
                        {
                            if (cmb.SelectedIndex != i)
                            {
                                Log.Trace("Accounts - OrderFormUtils.AssignClientAccount( bvsp:'{0}', bmf:'{1}', hasBvsp: {2}, hasBmf: {3} ): tuple: {4}", bvspAccount, bmfAccount, hasBvsp, hasBmf, availableAccount);
                            }
                            cmb.SelectedIndex = i;
                            return;
                        }
                    }
                }
            }

            // Rebuilds display text in the "bvsp / bmf" shape used by FillClientAccounts, or with
            // just the one account given.
            string text;
            if (!string.IsNullOrEmpty(bvspAccount) && !string.IsNullOrEmpty(bmfAccount))
                text = bvspAccount + " / " + bmfAccount;
            else if (!string.IsNullOrEmpty(bvspAccount))
                text = bvspAccount;
            else if (!string.IsNullOrEmpty(bmfAccount))
                text = bmfAccount;
            else
                text = "";

            if (cmb.DropDownStyle == ComboBoxStyle.DropDown)
            {
                if (cmb.Text != text)
                {
                    Log.Trace("Accounts - OrderFormUtils.AssignClientAccount( bvsp:'{0}', bmf:'{1}', hasBvsp: {2}, hasBmf: {3} ): Text: {4}", bvspAccount, bmfAccount, hasBvsp, hasBmf, text);
                }
                //setting cmb.Text alone doesn't work
                cmb.SelectedIndex = -1;
                cmb.Text = text;
            }
            else
            {
                if (cmb.Text != text)
                {
                    Log.Trace("Accounts - OrderFormUtils.AssignClientAccount( bvsp:'{0}', bmf:'{1}', hasBvsp: {2}, hasBmf: {3} ): Text, item created: {4}", bvspAccount, bmfAccount, hasBvsp, hasBmf, text);
                }
                // The new item's type follows the combo type: CmbClientAccount takes an
                // ITradingClient item, and any other combo takes a tuple item like those from
                // FillClientAccounts.
                var customcmb = cmb as CmbClientAccount;
                if (customcmb != null)
                {
                    customcmb.Items.Add(new DataItem<ITradingClient>(new TradingClient(text, bvspAccount, bmfAccount, false), text));
                }
                else {
                    cmb.Items.Add(new DataItem<tuple<string, string>>(tuple.Make(bvspAccount, bmfAccount), text));
                }

                // The item just added is last, so selecting Count - 1 shows it.
                cmb.SelectedIndex = cmb.Items.Count - 1;
                cmb.Text = text;
            }
        }

        public void AssignClientAccount(ComboBox cmb, TradingClient client, string assignedBy)
        {
            AssignClientAccount(cmb, client.BvspAccount, client.BmfAccount, assignedBy);
        }

        /// <summary>
        /// Reads one typed string as an account and routes it by the symbols' exchanges. An empty
        /// combo is filled first so there are items to match.
        /// </summary>
        public void AssignClientAccount(ComboBox cmb, string bvspOrBmfAccount)
        {

            bool bvsp, bmf;
            GetSymbolTypesExchanges(out bvsp, out bmf);

            if (cmb.Items.Count == 0)
            {
                this.UpdateClientAccounts();
            }

            // With a single exchange the whole string is that exchange's account.
            if (bvsp && !bmf)
            {

                    AssignClientAccount(cmb, bvspOrBmfAccount, null, bvsp, bmf);
            }
            else if (!bvsp && bmf)
            {
                AssignClientAccount(cmb, null, bvspOrBmfAccount, bvsp, bmf);
            }
            else
            {
                //otherwise, apply logic
                string[] split = bvspOrBmfAccount.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (split.Length != 2)
                {
                    if (split.Length == 1){
                        AssignClientAccount(cmb, bvspOrBmfAccount, bvspOrBmfAccount,  bvsp, bmf);
                    }
                    return;
                }

                AssignClientAccount(cmb, split[0], split[1], bvsp, bmf);
            }
        }

        /// <summary>
        /// CmbClientAccount combos are refreshed and then left to select the client through
        /// SetClient, returning before the last trace. Plain combos go through the static matcher.
        /// Unlike UpdateClientAccounts, they treat an unknown exchange as both exchanges.
        /// </summary>
        public void AssignClientAccount(ComboBox cmb, string bvspAccount, string bmfAccount, string assignedBy)
        {
            Log.Trace("Accounts - OrderFormUtils.AssignClientAccount CmbClient.Enabled = '{0}', Default client registered = '{1}' - Assigned by '{2}'", cmb.Enabled, Config.User.DefaultClient, assignedBy);

            var cmbCA = cmb as CmbClientAccount;
            if (cmbCA != null)
            {
                UpdateClientAccounts();
                cmbCA.ForceUpdateList();
                cmbCA.SetClient(bvspAccount, bmfAccount, "OrderFormUtils.AssignClientAccount");
                return;
            }
            else
            {
                bool bvsp, bmf;
                GetSymbolTypesExchanges(out bvsp, out bmf);

                if (!bvsp && !bmf)
                {
                    bvsp = bmf = true;
                }
                AssignClientAccount(cmb, bvspAccount, bmfAccount, bvsp, bmf);
            }

            Log.Trace("Accounts - OrderFormUtils.AssignClientAccount DropwDownStyle = '{0}'", cmb.DropDownStyle);
        }

        /// <summary>
        /// Multi-edit assignment: a combo in DropDownList style, or any combo given text containing
        /// '/', goes through account matching. A CmbClientAccount first gets the current exchange
        /// flags, with both set when none are known. All other controls just receive the text.
        /// </summary>
        public void AssignClient(Control control, MultiEditTextAssignArgs e)
        {
            {
                var combo = control as ComboBox;
                if (combo != null) {
                    if (combo.DropDownStyle == ComboBoxStyle.DropDownList || e.Text.Contains('/')) {
                        var cmbca = combo as CmbClientAccount;
                        if (cmbca != null) {
                            bool bvsp, bmf;
                            GetSymbolTypesExchanges(out bvsp, out bmf);
                            if (!bvsp && !bmf) {
                                bvsp = true;
                                bmf = true;
                            }
                            cmbca.HasBvsp = bvsp;
                            cmbca.HasBmf = bmf;
                            cmbca.ForceUpdateList();
                        }
                        AssignClientAccount(combo, e.Text);
                        return;
                    }
                }
            }

            control.Text = e.Text;
        }

        /// <summary>
        /// Copies the combo's account pair into the order, keeping only the sides whose exchange
        /// the symbols use. The other side is set to null, so a BMF-only order carries no BVSP
        /// account.
        /// </summary>
        public void GetClientAccount(ComboBox cmb, ref VirtualOrder vo)
        {
            bool bvsp, bmf;
            GetSymbolTypesExchanges(out bvsp, out bmf);

            var result = GetClientAccount(cmb);

            if (bvsp)
                vo.BVSPAccount = result.First;
            else
                vo.BVSPAccount = null;

            if (bmf)
                vo.BMFAccount = result.Second;
            else
                vo.BMFAccount = null;
        }

        /// <summary>
        /// Same as GetClientAccount, but fills the order's second pair of account fields.
        /// </summary>
        public void GetClientAccount2(ComboBox cmb, ref VirtualOrder vo)
        {
            bool bvsp, bmf;
            GetSymbolTypesExchanges(out bvsp, out bmf);

            var result = GetClientAccount(cmb);

            if (bvsp)
                vo.BVSPAccount2 = result.First;
            else
                vo.BVSPAccount2 = null;

            if (bmf)
                vo.BMFAccount2 = result.Second;
            else
                vo.BMFAccount2 = null;
        }

        /// <summary>
        /// Adds the symbol's future legs in list order, each with its own side. A buy buys
        /// FutureLong and sells FutureShort, and a sell does the opposite. Unknown symbols, empty
        /// future fields and other sides add nothing.
        /// </summary>
        public void AddRolloverLegs(string symbol, OrderSide side, ref VirtualOrder vo)
        {
            StockInfo si = DataManager.GetInfo(symbol);
            if (si != null)
            {
                switch (side)
                {
                    case OrderSide.Buy:
                        if (!string.IsNullOrEmpty(si.FutureLong))
                        {
                            vo.LegSymbols.Add(si.FutureLong);
                            vo.LegSides.Add(OrderSide.Buy);
                        }
                        if (!string.IsNullOrEmpty(si.FutureShort))
                        {
                            vo.LegSymbols.Add(si.FutureShort);
                            vo.LegSides.Add(OrderSide.Sell);
                        }
                        break;
                    case OrderSide.Sell:
                        if (!string.IsNullOrEmpty(si.FutureLong))
                        {
                            vo.LegSymbols.Add(si.FutureLong);
                            vo.LegSides.Add(OrderSide.Sell);
                        }
                        if (!string.IsNullOrEmpty(si.FutureShort))
                        {
                            vo.LegSymbols.Add(si.FutureShort);
                            vo.LegSides.Add(OrderSide.Buy);
                        }
                        break;
                }
            }
        }

        #region Formatting

        /// <summary>
        /// When a digit, Delete or Backspace is pressed on a selected item, the combo text is cut
        /// down to just the account part, so the keystroke edits the account and not the client
        /// name. The caret and selection are moved to match. NameOnly mode, or text without the
        /// expected parentheses, is left alone.
        /// </summary>
        public static void cmbClient_KeyDown(object sender, KeyEventArgs e)
        {
            var cmbClient = (ComboBox)sender;

            bool isEditKey = (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9)
                || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)
                || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back;

            if (isEditKey)
            {
                if (cmbClient.SelectedItem != null)
                {
                    string textSelected = cmbClient.Text;

                    int accountDisplayBeginIndex;
                    int accountDisplayEndIndex;

                    UserConfigSet.AccountDisplayModes userAccountDisplayMode = Config.User.AccountDisplayMode;
                    switch (userAccountDisplayMode)
                    {
                        case UserConfigSet.AccountDisplayModes.NameBeforeAccount:
                            // Account in the last parentheses. For "ACME (123)", '(' is at 5 and
                            // ')' at 9, so the account starts at 6.
                            accountDisplayBeginIndex = textSelected.LastIndexOf('(');
                            accountDisplayEndIndex = textSelected.LastIndexOf(')');
                            if (accountDisplayBeginIndex == -1 || accountDisplayEndIndex == -1) return;
                            accountDisplayBeginIndex++;
                            break;
                        case UserConfigSet.AccountDisplayModes.AccountBeforeName:
                            accountDisplayBeginIndex = 0;
                            // Account before the last '('. For "123 (ACME)", '(' is at 4, so the
                            // end becomes 3 and leaves out the space.
                            accountDisplayEndIndex = textSelected.LastIndexOf('(');
                            if (accountDisplayEndIndex == -1) return;
                            accountDisplayEndIndex--;
                            break;
                        case UserConfigSet.AccountDisplayModes.AccountOnly:
                            accountDisplayBeginIndex = 0;
                            accountDisplayEndIndex = textSelected.Length;
                            break;
                        case UserConfigSet.AccountDisplayModes.NameOnly:
                            return;
                        default:
                            return;
                    }

                    // Turns the end index into a length. For the first example 9 - 6 = 3
                    // characters, giving "123".
                    accountDisplayEndIndex -= accountDisplayBeginIndex;

                    int selectionStart = cmbClient.SelectionStart;
                    int selectionLength = cmbClient.SelectionLength;

                    textSelected = textSelected.Substring(accountDisplayBeginIndex, accountDisplayEndIndex);

                    // Shifts the old selection into the cut-down text. A caret at 8 in "ACME
                    // (123)" becomes 2. A selection starting before the account is clipped to
                    // begin at 0.
                    selectionStart -= accountDisplayBeginIndex;
                    if (selectionStart < 0)
                    {
                        selectionLength = Math.Max(0, selectionLength + selectionStart);
                        selectionStart = 0;
                    }
                    else if (selectionStart > textSelected.Length)
                    {
                        selectionStart = textSelected.Length - 1;
                        selectionLength = 0;
                    }
                    else if (selectionStart + selectionLength > textSelected.Length)
                    {
                        selectionLength = textSelected.Length - selectionStart;
                    }

                    cmbClient.Text = textSelected;
                    cmbClient.SelectionStart = selectionStart;
                    cmbClient.SelectionLength = selectionLength;
                }
            }
        }

        /// <summary>
        /// Logs each change, then skips the rest while the form is updating itself. Otherwise it
        /// refreshes the issuer list for the combo and runs the account validation with null event
        /// arguments.
        /// </summary>
        public void cmbClient_TextChanged(object sender, EventArgs e)
        {
            var cmb = (ComboBox)sender;
            Log.Trace("Accounts - {0}_TextChanged() - Text='{1}'", cmb.Name, cmb.Text);
            if (_selfUpdate) return; // cancel if text changed due to self update

            ClientAccountData data = (ClientAccountData)cmb.Tag;
            CheckUpdateIssuerList(cmb);
            cmbClient_Validating(sender, null);
        }

        #endregion
    }
}
