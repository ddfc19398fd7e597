/*
 * Order-entry ticket window: it collects symbol, client account, side, price, quantity, cash
 * volume, max show, time in force and an optional parent order, validates them, and sends a new
 * order or a replacement through the current broker. Callers build the form, then call NewOrder
 * for a fresh ticket or LoadOrder for a replacement, and may call ImportOrder to copy fields from
 * an existing order. Price, quantity and cash volume are kept in step by UpdateVolume and
 * UpdateQtyFromVolume, and the _selfUpdate lock stops their change events from feeding back into
 * each other. Choosing a parent order recomputes the remaining quantity and price limit, swaps the
 * broker, and drives the quantity and price warnings. Parent and child order updates from
 * DirOrdDataManager are moved onto the UI thread and handed to UiSignal callbacks that re-run
 * those info updates.
 */
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using HandlInst = LorraLin.Fix.HandlInst;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using LorraLin.Interface.Core.Feeding;
using IxnoZa.Structures;
using LorraLin.Fix;
using LorraLin.Interface.Core.Properties;
using LorraLin.Broker;
using IOrder = LorraLin.Broker.IOrder;


namespace LorraLin.Interface.Core.Orders {
	public partial class FrmOrder : System.Windows.Forms.Form {
		/// <summary>
		/// Picked by nudVolume_ValueChanged from whether the cash volume rose or fell, so the
		/// quantity derived from it rounds to a lot in the same direction.
		/// </summary>
		private enum RoundingDirection { Down, None, Up }

		/// <summary>
		/// Leading zeros are stripped from order IDs when labelling parent-order items, so "000123"
		/// is shown as "#123".
		/// </summary>
		private readonly char[] NUMBER_TRIM_CHARS = new char[] { '0' };

		/// <summary>
		/// Broker used by Execute to send or replace orders. UpdateParentOrderInfo replaces it on
		/// every parent refresh with either the registry broker or a BiBroker wrapping it.
		/// </summary>
		private LorraLin.Broker.IBroker _broker;
		/// <summary>
		/// Registry the form pulls brokers, the server and the format provider from.
		/// </summary>
		LorraLin.Common.Utils.IRegistry _context;
		/// <summary>
		/// Lot size of the current security, 100 when the security is unknown (ResetSecurityInfo).
		/// It is the divisor in UpdateQtyFromVolume, so it must stay non-zero.
		/// </summary>
		private int _roundLot;
		/// <summary>
		/// Decimal places of the current security's price, 2 by default; sets the cash box
		/// precision and the smallest price step.
		/// </summary>
		private int _priceDecimalPlaces;
		/// <summary>
		/// Null for a new ticket. LoadOrder sets it to the order being replaced, and Execute keeps
		/// the order it sends here. Its presence switches the title, the accept button, the
		/// execution button and the "Já exec" quantity note.
		/// </summary>
		private LorraLin.Broker.IOrder _curOrder;
		/// <summary>
		/// Draws the coloured frame around the parameter table; BuySellUpdated sets its colour by
		/// side.
		/// </summary>
		private BorderPainter _borderPainter;
        private Validator _validator;
        /// <summary>
        /// Signals raised from the order-sync handlers; their callbacks re-run
        /// UpdateParentOrderInfo, UpdateChildOrderInfo and ValidateQty.
        /// </summary>
        private UiSignal _updateParentOrderInfoSignal;
		private UiSignal _updateChildOrderInfoSignal;
		private UiSignal _validateQtySignal;
		/// <summary>
		/// Held while the form writes values itself. Handlers that check Locked skip their
		/// cross-updates, so a quantity set from the volume does not recompute the volume, and
		/// resize and book highlighting skip while it is held.
		/// </summary>
		private BoolLock _selfUpdate = new BoolLock();
		/// <summary>
		/// Cash volume seen on the previous change, updated even when the lock skips recalculation,
		/// so the next user change is compared against the value actually shown.
		/// </summary>
		private decimal _lastVolume;
		/// <summary>
		/// Embedded book; null while hidden. _priceArrow is created together with it in ShowBook.
		/// </summary>
		private FrmBook _frmBook;
		private FrmBook.Arrow _priceArrow;
		/// <summary>
		/// Open quantity of the selected parent; ValidateQty adds it to the ticket quantity to
		/// decide on the over-commitment warning.
		/// </summary>
		private double _openQty;
        private OrderFormUtils _utils;
        private LorraLin.Common.Utils.MultilevelStopwatch _stopwatch;
        /// <summary>
        /// Parent OrderQty minus CumQty, truncated to int. int.MaxValue means no parent limit, so
        /// the quantity checks in ValidateQty can never trip.
        /// </summary>
        private int _remainingQty = int.MaxValue;
		/// <summary>
		/// Price of the selected parent; double.MinValue means no limit, which hides the apply
		/// button and skips the price warning.
		/// </summary>
		private double _priceLimit = double.MinValue;
		/// <summary>
		/// Controls whose errorProvider message blocks Execute through ValidateControls; filled in
		/// FrmOrder_Load.
		/// </summary>
		private List<Control> _validatedControls = new List<Control>();
		/// <summary>
		/// Account ID fixed by SetAccountByAccountId, or -1 for none. It is cleared when the user
		/// picks a client lacking that account, and AssignFormParameters writes it over the
		/// AccountID chosen by exchange.
		/// </summary>
		private int _accountId = -1;

		private IUiOrder _parentOrder;
		/// <summary>
		/// When true, the parent drop-down lists only the current parent, or for an algo parent the
		/// order above it.
		/// </summary>
		private bool _restrictParentOrderListToParentOrder = false;

		/// <summary>
		/// Builds the designer controls first, because every later step configures them. The
		/// Validator reports through errorProvider, so the same icons carry both utility validation
		/// and this form's checks. BuySellUpdated runs before _borderPainter exists, which is why
		/// it null-checks the painter. The order-sync events are subscribed here and can fire from
		/// other threads, so their handlers test Created and marshal with BeginInvoke.
		/// </summary>
		public FrmOrder(LorraLin.Common.Utils.IRegistry context, LorraLin.Common.Utils.MultilevelStopwatch stopwatch) {
			InitializeComponent();

			_stopwatch = stopwatch;
			_broker = context.Get<LorraLin.Broker.IBroker>();
			_validator = new Validator(new ErrorProviderValidatorResult(errorProvider));
            _utils = new OrderFormUtils();
			_utils.Init(context, errorProvider, _validator);

			// Validation runs when focus leaves a control, but a failed Validating does not keep
			// focus there; Execute calls ValidateChildren to run every check before sending.
			AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;

			BuySellUpdated();

			_context = context;

			_borderPainter = new BorderPainter(tlpParams);
			_borderPainter.Width = 4;

			// Blanks the shown text of the numeric boxes so a new ticket opens empty, while each
			// Value stays at its minimum.
			Utils.GetNumericUpDownTextBox(nudOrderQty).Text = "";
			Utils.GetNumericUpDownTextBox(nudCashQty).Text = "";
			Utils.GetNumericUpDownTextBox(nudMaxShow).Text = "";

			_utils.ConfigureSymbolCtrl(cmbSymbol);
			_utils.ConfigurePriceCtrl(txtPrice, cmbSymbol, OrderFormUtils.ValidationOptions.AllowEmptyText);
			_utils.ConfigureQtyCtrl(nudOrderQty);
			_utils.ConfigureQtyCtrl(nudMaxShow);

			// Removes the designer cap on quantity; the minimum of 0 means setting OrderQty to a
			// negative number throws.
			nudOrderQty.Minimum = 0;
			nudOrderQty.Maximum = decimal.MaxValue;

			// The list always holds these six entries; NewOrder selects Day when nothing else was
			// chosen, and selecting GoodUntilDate shows the expiry picker.
			cmbTimeInForce.Items.Add(DataItem.Make(TimeInForce.Day, Utils.PrintTimeInForce(TimeInForce.Day)));
			cmbTimeInForce.Items.Add(DataItem.Make(TimeInForce.FAK, Utils.PrintTimeInForce(TimeInForce.FAK)));
			cmbTimeInForce.Items.Add(DataItem.Make(TimeInForce.FOX, Utils.PrintTimeInForce(TimeInForce.FOX)));
			cmbTimeInForce.Items.Add(DataItem.Make(TimeInForce.GTC, Utils.PrintTimeInForce(TimeInForce.GTC)));
			cmbTimeInForce.Items.Add(DataItem.Make(TimeInForce.GoodUntilDate, Utils.PrintTimeInForce(TimeInForce.GoodUntilDate)));
			cmbTimeInForce.Items.Add(DataItem.Make(TimeInForce.OnClose, Utils.PrintTimeInForce(TimeInForce.OnClose)));

			UpdateTitle();
			ResetSecurityInfo();
			tlpButtons.Width = 1;

			// The book opens automatically only with an active feed and the user preference on;
			// without a feed the menu item is disabled and its text is tagged.
			if (ClientManager.FeedActive) {
				if (Config.User.ShowBookOnNewOrderDialogs)
					ShowBook(true);
			} else {
				tsiShowBook.Enabled = false;
				tsiShowBook.Text = tsiShowBook.Text + " (" + Resources.NoMarketDataAbrev5 + ")";
			}

            // Guarantees the "<Nenhuma>" entry at index 0 is selected, so AssignFormParameters can
            // read SelectedItem without a null check.
            UpdateParentOrderDropDownFirstItem();
            CreateNavigator();

			DirOrdDataManager.ParentOrderSync.ItemAddedOrUpdated += OnParentOrderUpdated;
			DirOrdDataManager.ChildOrderSync.ItemAddedOrUpdated += OnChildOrderUpdated;

			cmbClient.ListGroups = true;

			// Each signal is tied to this form; the callbacks are attached right after, before any
			// sync event can reach them through Signal.
			_updateParentOrderInfoSignal = new UiSignal(this, "updateParentOrderInfo");
			_updateChildOrderInfoSignal = new UiSignal(this, "updateChildOrderInfo");
			_validateQtySignal = new UiSignal(this, "validateQty");
			_updateParentOrderInfoSignal.Callback += UpdateParentOrderInfo;
			_updateChildOrderInfoSignal.Callback += UpdateChildOrderInfo;
			_validateQtySignal.Callback += ValidateQtyVoid;

            CmbSymbolDropdown customDropdown = new CmbSymbolDropdown();

            // Sets the Buy/Sell button and radio captions for the current manual-fill state.
            UpdateBuySellButtons();
        }

		public string Symbol { get { return cmbSymbol.Text; } set { cmbSymbol.Text = value; } }

        /// <summary>
        /// Returns Undefined when neither radio is checked. Setting Undefined unchecks both, which
        /// disables both execution buttons through BuySellUpdated.
        /// </summary>
        public Side Side {
			get {
				if (rbtBuy.Checked)
					return Side.Buy;
				if (rbtSell.Checked)
					return Side.Sell;
				return Side.Undefined;
			}
			set {
				rbtBuy.Checked = value == Side.Buy;
				rbtSell.Checked = value == Side.Sell;
			}
		}

		/// <summary>
		/// Reads Value rather than the shown text; nudOrderQty_Validating brings Value in line with
		/// typed text. The setter throws for values below Minimum (0).
		/// </summary>
		public double OrderQty {
			get {
				return (double)nudOrderQty.Value;
			}
			set {
				nudOrderQty.Value = (decimal)value;
			}
		}

		/// <summary>
		/// Writes only the text box; nudOrderQty_Validating later parses it into Value, so OrderQty
		/// can lag behind until validation.
		/// </summary>
		public string OrderQtyText {
			get {
				return Utils.GetNumericUpDownTextBox(nudOrderQty).Text;
			}
			set {
				Utils.GetNumericUpDownTextBox(nudOrderQty).Text = value;
			}
		}

		/// <summary>
		/// Parsed from the shown text with current-culture thousands separators, e.g. "1.000" under
		/// a culture using "." for grouping gives 1000. Blank or unparsable text gives 0, which
		/// AssignFormParameters treats as no max show.
		/// </summary>
		public int MaxShow {
			get {
				int value;
				if (int.TryParse(MaxShowText, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value))
					return value;
				return 0;
			}
			set {
				nudMaxShow.Value = value;
			}
		}

		public string MaxShowText {
			get {
				return Utils.GetNumericUpDownTextBox(nudMaxShow).Text;
			}
			set {
				Utils.GetNumericUpDownTextBox(nudMaxShow).Text = value;
			}
		}

		/// <summary>
		/// A NaN from the getter is what ValidatePrice treats as an empty price. Setting NaN clears
		/// the box; other values are printed with the symbol's formatting, and either write fires
		/// txtPrice_TextChanged.
		/// </summary>
		public double Price {
			get {
				return _utils.ParseDouble(txtPrice.Text);
			}
			set {
				if (!double.IsNaN(value))
					txtPrice.Text = _utils.PrintPrice(cmbSymbol.Text, value);
				else
					txtPrice.Text = "";
			}
		}

		public string PriceText {
			get {
				return txtPrice.Text.Trim();
			}
		}

		public double Volume {
			get {
				return (double)nudCashQty.Value;
			}
			set {
				nudCashQty.Value = (decimal)value;
			}
		}

		/// <summary>
		/// Rebuilds the drop-down, syncs its selection, then copies symbol, client, side, time in
		/// force and expiry from the new parent. Symbol, client and side are locked when the
		/// parent's Category is AlgoOrder. Ends by recomputing parent limits, broker and quantity
		/// info.
		/// </summary>
		internal IUiOrder ParentOrder {
			get {
				return _parentOrder;
			}
			set {
				using (_stopwatch.StartGuardian("FrmOrder.ParentOrder.set")) {
					_parentOrder = value;
					UpdateParentOrderDropDown();
					// Reselects only when the drop-down shows another item;
					// cmbParentOrder_SelectedIndexChanged also compares before assigning, so the
					// two do not loop.
					if (cmbParentOrder.SelectedItem == null || ((DataItem<IUiOrder>)cmbParentOrder.SelectedItem).Value != value) {
						DataItem<IUiOrder>.SetSelectedItem(cmbParentOrder, value);
					}

					// Side radios are re-enabled first, then disabled below only when the parent
					// has a defined side and is an algo order.
					rbtBuy.Enabled = true;
					rbtSell.Enabled = true;

					if (_parentOrder != null) {
						cmbSymbol.Text = _parentOrder.Symbol;
						TradingClient client = _parentOrder.Client as TradingClient;
						if (client != null)
							cmbClient.SelectedClient = client;
						else
							cmbClient.Text = _parentOrder.ClientAccount;

						// Bloquear "Client", "Symbol" e "BuySell" dependendo de "_parentOrder"
						bool parentIsAlgoOrderFilho = true;
						// Despite the name, the flag stays true for every parent except AlgoOrder
						// ones; an algo-order parent disables symbol, client and side.
						if (_parentOrder.Category == UiOrderCategory.AlgoOrder) {
							parentIsAlgoOrderFilho = false;
						}
						// Alterar Buy/Sell, se é um BI

						Side parentSide = OrderUtils.ConvertBiSide(_parentOrder.SideValue);
						// A ticket with no side yet is left as is; only a conflicting chosen side
						// is overwritten, after telling the user.
						if (parentSide != Side.Undefined) {
							if (Side != Side.Undefined && Side != parentSide) {
								MessageBox.Show(this, "A boleta foi modificada para " + OrderUtils.Convert(parentSide) + " para ficar conforme esta Ordem Pai", "Compra/Venda modificada", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								Side = parentSide;
							}
							rbtBuy.Enabled = parentIsAlgoOrderFilho;
							rbtSell.Enabled = parentIsAlgoOrderFilho;
						}
						lblSymbol.Enabled = parentIsAlgoOrderFilho;
						cmbSymbol.Enabled = parentIsAlgoOrderFilho;
						// TextChanged fires only when the text changes, so the handler is run
						// directly to refresh book, accounts and lot info for the locked symbol.
						if (!parentIsAlgoOrderFilho)
							cmbSymbol_TextChanged(cmbSymbol, EventArgs.Empty);
						lblClient.Enabled = parentIsAlgoOrderFilho;
						cmbClient.Enabled = parentIsAlgoOrderFilho;

						// copiar algumas propriedades do parentOrder para a boleta filha
						var order = value.BrokerOrder;
						if (order != null) {
							IFixOrder fixOrder = order as IFixOrder;
							if (fixOrder != null) {
								DataItem<TimeInForce>.SetSelectedItem(cmbTimeInForce, fixOrder.TimeInForce);
								DateTime expDate = fixOrder.ExpireDate;
								// DateTime.MinValue marks an order without an expiry date, so the
								// picker keeps its current value.
								if (expDate != DateTime.MinValue) {
									dtpExpireDate.Value = expDate;
								}
							}
						}
					} else {
						// Clearing the parent re-enables the client controls.
						lblClient.Enabled = true;
						cmbClient.Enabled = true;
					}

					UpdateParentOrderInfo();
					UpdateChildOrderInfo();
				}
			}
		}

		public bool RestrictParentOrderListToParentOrder {
			get {
				return _restrictParentOrderListToParentOrder;
			}
			set {
				_restrictParentOrderListToParentOrder = value;
			}
		}

		public string ParentOrderID {
			get {
				IUiOrder parent = ParentOrder;
				if (parent != null)
					return parent.OrderID;
				return null;

			}
		}

		public TradingClient Client { get { return cmbClient.SelectedClient; } }

		/// <summary>
		/// With a selected client, the account comes from the symbol's exchange; with typed text
		/// that is not a group it is the raw text; a group gives null.
		/// </summary>
		public string ClientAccount {
			get {
				TradingClient client = cmbClient.SelectedClient;
				if (client != null)
					return client.GetAccountBySymbol(cmbSymbol.Text.Trim());
				else if (cmbClient.SelectedIsGroup == false)
					return cmbClient.Text;
				return null;
			}
		}

        public bool BiManual { 
			get => chkBiManualFill.Checked;
			set => chkBiManualFill.Checked = value;
        }

		public bool BiManualEnabled 
		{ 
			get => chkBiManualFill.Enabled; 
			set => chkBiManualFill.Enabled = value; 
		}


		/// <summary>
		/// UpdateParentOrderInfo overwrites this, so a broker assigned here lasts only until the
		/// next parent refresh.
		/// </summary>
		public IBroker Broker {
			get {
				return _broker;
			}
			set {
				_broker = value;
			}
		}

		/// <summary>
		/// Returns false only when no client owns the ID. If the client is found but the ID matches
		/// neither its Bvsp nor its Bmf account, the error is logged, nothing is selected and true
		/// is still returned.
		/// </summary>
		public bool SetAccountByAccountId(int id) {
			TradingClient client = DataManager.GetClientByAccountId(id);
			if (client == null)
				return false;

			if (client.BvspAccountId == id || client.BmfAccountId == id) {
				cmbClient.SelectedClient = client;
				_accountId = id;
			} else {
				Log.Error("Erro atribuindo conta (#{0}/{1}) para a ordem '{2}'", id, client.Name, this.Text);
			}

			return true;
		}

		public void SetAccountByNumberAndSymbol(string account, string symbol) {
			TradingClient client = DataManager.GetOrCreateClientByAccountNumber(account, Utils.GetExchange(symbol));
			cmbClient.SelectedClient = client;
		}

		/// <summary>
		/// Only "XBSP" (Bovespa) and "XBMF" (BMF) are mapped; any other string is logged and the
		/// client selection is left unchanged.
		/// </summary>
		public void SetAccountByNumberAndExchange(string account, string exchange) {
			IxnoZa.Structures.Exchange exchangeEnum;
			switch (exchange) {
				case "XBSP":
					exchangeEnum = IxnoZa.Structures.Exchange.Bovespa;
					break;
				case "XBMF":
					exchangeEnum = IxnoZa.Structures.Exchange.BMF;
					break;
				default:
					Log.Error("Invalid exchange ({0}) when assigning Account to Order form", exchange);
					return;

			}

			TradingClient client = DataManager.GetOrCreateClientByAccountNumber(account, exchangeEnum);
			cmbClient.SelectedClient = client;
		}

		/// <summary>
		/// Idempotent in both directions: showing an existing book or hiding a missing one returns
		/// at once. Showing embeds the book as a non-top-level form placed in row 2, below the
		/// parameters (row 0) and buttons (row 1), then resizes the ticket to fit.
		/// </summary>
		public void ShowBook(bool value) {
			using (_stopwatch.StartGuardian("FrmOrder.ShowBook")) {
				tsiShowBook.Checked = value;
				if (value) {
					if (_frmBook != null)
						return;

					_stopwatch.Start("new FrmBook");
					FrmBook frmBook = new FrmBook(_context, _stopwatch);
					_frmBook = frmBook;
					_stopwatch.End();

					_priceArrow = new FrmBook.Arrow(_frmBook);
					frmBook.Arrows.Add(_priceArrow);

					// A Form must stop being top-level before its control can sit inside another
					// control.
					frmBook.TopLevel = false;
					tlpParamsButtonsAndBook.Controls.Add(frmBook.SingleControl);
					tlpParamsButtonsAndBook.SetCellPosition(frmBook.SingleControl, new TableLayoutPanelCellPosition(0, 2));

					frmBook.LockSymbol = true;
					frmBook.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
					frmBook.Left = -1;
					frmBook.Height = 100;
					frmBook.ShowOrderFormOnClick = false;
					frmBook.Width = 1;
					frmBook.TitleColor = SystemColors.Control;
					frmBook.Border = false;
					frmBook.ButtonsVisible = false;
					frmBook.AutoSizeMode = AutoSizeMode.GrowAndShrink;
					frmBook.PriceClicked += OnPriceClicked;
					frmBook.QtyClicked += OnQtyClicked;
					frmBook.SecurityRejected += OnBookSecurityRejected;

					_stopwatch.Start("FrmOrder Resize and Anchor");
					frmBook.Dock = System.Windows.Forms.DockStyle.Fill; // Faz o FrmBook ter o tamanho "certo", assim sendo, podemos calcular o tamanho do FrmOrder agora
					UpdateFormSizeFromControls();
					_stopwatch.End();
					_stopwatch.Start("FrmBook.Show");
					frmBook.StartPosition = FormStartPosition.CenterScreen;
					frmBook.Show();
					_stopwatch.End();
					_stopwatch.Start("FrmBook.SetSecurity()");
					// The book is pointed at a symbol only when one is typed; later symbol edits
					// reach it through cmbSymbol_TextChanged.
					if (cmbSymbol.Text.Length > 0) {
						frmBook.SetSecurity(cmbSymbol.Text.Trim(), true);
					}
					_stopwatch.End();
				} else {
					if (_frmBook == null)
						return;

					// The control is removed before closing the book, then the form shrinks back
					// to the parameter and button rows.
					tlpParamsButtonsAndBook.Controls.Remove(_frmBook.SingleControl);

					_frmBook.Close();
					_frmBook = null;

					UpdateFormSizeFromControls();
				}
			}
		}

		// É pra acontecer somente em um NOVA ordem
		public void NewOrder() {
			// The user's default client is applied only without a parent, because the ParentOrder
			// setter already chose the parent's client.
			if (ParentOrder == null) {
				TradingClient client = Config.User.DefaultClient;
				if (client != null) {
					cmbClient.SelectedClient = client;
				}
			}

			if (cmbTimeInForce.SelectedIndex == -1) {
				DataItem<TimeInForce>.SetSelectedItem(cmbTimeInForce, TimeInForce.Day);
			}
		}

		// É pra acontecer somente em uma ordem que já existia e está sendo aberta para substituição
		public void LoadOrder(IOrder order) {
			// Replacement tickets offer only the replace button; side is fixed by ImportOrder.
			btnBuy.Hide();
			rbtBuy.Hide();
			btnSell.Hide();
			rbtSell.Hide();
			btnReplace.Show();

			// Set before ImportOrder so the title, accept button and "Já exec" quantity note
			// already treat the ticket as a replacement.
			_curOrder = order;
			cmbParentOrder.Enabled = false;
			cmbClient.Enabled = false;
			ImportOrder(order);

			// não permite que um filho seja transformado em um BI.
			chkBiManualFill.Enabled = false;
		}

		// É pra acontecer em qualquer instância do FRMORDER, após "LoadOrder" ou "NewOrder", para
		// carregar parâmetros desejados, mas que não precisam ter nenhuma relação com uma ordem
		// original
		public void ImportOrder(IOrder order) {
			// Antes de mais nada, vamos ver se é um filho, pois pode ser uma substituição de ordem
			InterfaceServer.Core.IOrder intOrder = order as InterfaceServer.Core.IOrder;
			if (intOrder != null) {
				string parentOrderID = intOrder.ParentOrderID;
				if (parentOrderID != null) {
					this.ParentOrder = (UiOrder)DirOrdDataManager.GetParentOrder(parentOrderID);
				}
			}

			// Antes de tudo, configurar Client pois isso afeta "Price" e "Qty"
			cmbSymbol.Text = order.Symbol;
			// Refreshes the client list so the account lookup below can find the client.
			cmbClient.ForceUpdateList();
			if (order.SecurityExchangeString != null)
				SetAccountByNumberAndExchange(order.Account, order.SecurityExchangeString);
			else
				SetAccountByNumberAndSymbol(order.Account, order.Symbol);
			if (order.OrderQty.HasValue)
				nudOrderQty.Value = (decimal)order.OrderQty.Value;
			if (order.Price.HasValue)
				Price = order.Price.Value;
			if (order.MaxShow.HasValue)
				nudMaxShow.Value = (decimal)order.MaxShow.Value;

			IFixOrder fixOrder = order as IFixOrder;
			if (fixOrder != null) {
				DataItem<TimeInForce>.SetSelectedItem(cmbTimeInForce, fixOrder.TimeInForce);
				DateTime expDate = fixOrder.ExpireDate;
				if (expDate != DateTime.MinValue) {
					dtpExpireDate.Value = expDate;
					// An imported expiry date shows the picker, so AssignFormParameters will send
					// the date back.
					DtpExpireDateVisible = true;
				}
			}

			switch (order.Side) {
				case Side.Buy:
					rbtBuy.Checked = true;
					break;
				case Side.Sell:
					rbtSell.Checked = true;
					break;
			}
			UpdateChildOrderInfo();
		}

		/// <summary>
		/// Centers the cursor under the execution button
		/// </summary>
		public void CenterCursorOnExecButton() {
			// Handle creation makes control bounds valid before the cursor is positioned.
			CreateControl(); // força Window.Handle
			Control execButton = null;
			// A new ticket centres on the button of the chosen side, or does nothing when no side
			// is chosen; a replacement always uses the replace button.
			if (_curOrder == null) {
				if (Side == Side.Buy)
					execButton = btnBuy;
				else if (Side == Side.Sell)
					execButton = btnSell;
			} else {
				execButton = btnReplace;
			}

			if (execButton != null)
				Utils.CenterCursorUnderControl(this, execButton);
		}

		/// <summary>
		/// Centers the execution button under the cursor
		/// </summary>
		public void CenterExecButtonOnCursor() {
			// Same button choice as CenterCursorOnExecButton, but the form moves instead of the
			// cursor.
			CreateControl(); // força Window.Handle
			Control execButton = null;
			if (_curOrder == null) {
				if (Side == Side.Buy)
					execButton = btnBuy;
				else if (Side == Side.Sell)
					execButton = btnSell;
			} else {
				execButton = btnReplace;
			}

			if (execButton != null)
				Utils.CenterControlUnderCursor(this, execButton);
		}

		private void txtPrice_TextChanged(object sender, EventArgs e) {
			OnPriceChanged();
		}

		/// <summary>
		/// Cancels focus change when the price is required but empty or is an invalid manual-fill
		/// price; limit breaches are only warnings.
		/// </summary>
		private void txtPrice_Validating(object sender, CancelEventArgs e) {
			e.Cancel = !ValidatePrice();
		}

		/// <summary>
		/// The apply button is visible only when a parent price limit exists, so _priceLimit is a
		/// real price here.
		/// </summary>
		private void btnApplyPriceLimit_Click(object sender, EventArgs e) {
			Price = _priceLimit;
			ValidatePrice();
			OnPriceChanged();
		}

		/// <summary>
		/// Clicking the label toggles between limit and market, unless manual fill has hidden the
		/// checkbox.
		/// </summary>
		private void lblPrice_Click(object sender, EventArgs e) {
			if (chkPrice.Visible) {
				chkPrice.Checked = !chkPrice.Checked;
			}
		}

		/// <summary>
		/// An empty price (NaN) is an error only when chkPrice marks a limit order. A breached
		/// parent limit sets a warning on lblPriceInfo, not an error, so it never blocks sending:
		/// with a buy and limit 10.50, a price of 10.60 warns. Under manual fill a non-positive
		/// price is an error unless the security allows negative prices; an unknown security
		/// passes.
		/// </summary>
		private bool ValidatePrice(double px) {
			errorProvider.SetError(lblPriceInfo, null);
			warningProvider.SetError(lblPriceInfo, null);
			if (double.IsNaN(px)) {
				if (chkPrice.Checked) {
					errorProvider.SetError(txtPrice, string.Format(Resources.FieldXMustBeFilled, Utils.FromControlText(Resources.Price)));
					return false;
				}
				else {
					errorProvider.SetError(txtPrice, null);
					return true;
				}
			} else {
				errorProvider.SetError(txtPrice, null);
				if (_priceLimit != double.MinValue) {
					switch (Side) {
						case Side.Buy:
							if (px > _priceLimit) {
								warningProvider.SetError(lblPriceInfo, string.Format(Resources.ValueOfControlMustBeLessOrEqualThan, Utils.FromControlText(Resources.Price), _priceLimit));
							}
							break;
						case Side.Sell:
							if (px < _priceLimit) {
								warningProvider.SetError(lblPriceInfo, string.Format(Resources.ValueOfControlMustBeMoreOrEqualThan, Utils.FromControlText(Resources.Price), _priceLimit));
							}
							break;
					}
				}

                if (chkBiManualFill.Checked && Price <= 0) {
                    var security = FeedDataMngr.GetSecurityBySymbol(Symbol);
                    if (security != null) {
                        if (!security.AllowNegativePx) {
                            errorProvider.SetError(txtPrice, string.Format(Resources.ZeroOrNegativePriceNotAllowedForX, Symbol));
                            return false;
                        } else {
                            return true;
                        }
                    }
                }

				return true;
			}
		}

		private bool ValidatePrice() {
			return ValidatePrice(Price);
		}

		/// <summary>
		/// Unchecked means a market order: the price box is disabled and cleared, and clearing it
		/// runs OnPriceChanged, which blanks the cash volume.
		/// </summary>
		private void chkPrice_CheckedChanged(object sender, EventArgs e) {
			bool priceEnabled = chkPrice.Checked;
			txtPrice.Enabled = priceEnabled;
			if (priceEnabled) {
				lblPrice.ForeColor = Color.Black;
			} else {
				lblPrice.ForeColor = Color.Gray;
			}
			if (!priceEnabled) {
				txtPrice.Text = "";
			}

			UpdatePriceControlName();

			ValidatePrice();
		}

		private void nudPrice_KeyPress(object sender, KeyPressEventArgs e) {
			System.Globalization.CultureInfo info = (CultureInfo)_context.Get<IFormatProvider>();
			if (info.NumberFormat.NumberGroupSeparator == e.KeyChar.ToString()) {
				e.KeyChar = info.NumberFormat.NumberDecimalSeparator[0];
				return;
			}
		}

		/// <summary>
		/// The label names the market order type when the price checkbox is off.
		/// </summary>
		private void UpdatePriceControlName() {
			if (chkPrice.Checked)
				lblPrice.Text = Resources.Price;
			else
				lblPrice.Text = Resources.Price + " (" + Resources.OrdTypeMarket + ")";
		}

        /// <summary>
        /// Keeps title, volume, quantity checks and book highlight in step with the quantity.
        /// </summary>
        private void nudOrderQty_ValueChanged(object sender, EventArgs e) {
			UpdateTitle();

			if (Math.Abs(((double)nudOrderQty.Value) - OrderQty) > 0.00001) {
				OrderQtyText = nudOrderQty.Value.ToString();
			}

			// When UpdateQtyFromVolume set the value it already holds the lock, so the volume the
			// user typed is not recomputed from the rounded quantity.
			if (_selfUpdate.Locked == false) {
				using (_selfUpdate.CreateLock())
					UpdateVolume();
			}

			ValidateQty();
			UpdateChildOrderInfo();

			UpdateBookHighlight();
		}

		private void nudOrderQty_Validating(object sender, CancelEventArgs e) {
			// Under Mono, a key typed just after the box's text was read as its value is not taken as
			// an edit, so the value can lag behind the quantity shown. The shown quantity wins here.
			decimal shownQty;
			// Only thousands separators are accepted, so text with a decimal part leaves Value
			// untouched.
			if (decimal.TryParse(OrderQtyText, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out shownQty) && shownQty != nudOrderQty.Value)
				nudOrderQty.Value = shownQty;
			// ValidateQty reports through the providers and returns true, so this never holds
			// focus; the quantity error still blocks Execute through ValidateControls.
			e.Cancel = !ValidateQty();
		}

		private void OnPriceChanged() {
			UpdateTitle();

			// A price change recomputes volume unless a programmatic update is already in
			// progress.
			if (_selfUpdate.Locked == false) {
				using (_selfUpdate.CreateLock())
					UpdateVolume();
			}

			ValidatePrice();

			UpdateBookHighlight();
		}

		/// <summary>
		/// The direction follows the user's change: with lot 100, price 12.50 and a new volume of
		/// 3800 the raw quantity is 304, giving 400 when the volume rose and 300 when it fell.
		/// </summary>
		private void nudVolume_ValueChanged(object sender, EventArgs e) {
			if (!_selfUpdate.Locked) {
				if (nudCashQty.Value > _lastVolume) {
					UpdateQtyFromVolume(RoundingDirection.Up);
				} else if (nudCashQty.Value < _lastVolume) {
					UpdateQtyFromVolume(RoundingDirection.Down);
				} else {
					UpdateQtyFromVolume(RoundingDirection.None);
				}
			}
			_lastVolume = nudCashQty.Value;
		}

		private void nudVolume_KeyUp(object sender, KeyEventArgs e) {
		}

		/// <summary>
		/// Volume is price times quantity, e.g. 12.34 × 300 = 3702. A missing price, zero quantity
		/// or the MinValue price blanks the box. The maximum is raised first because setting a
		/// Value above Maximum throws.
		/// </summary>
		private void UpdateVolume() {
			double px = Price;
			double qty = OrderQty;
			if (double.IsNaN(px) || qty == 0 || px == double.MinValue) {
				nudCashQty.Value = 0;
				Utils.GetNumericUpDownTextBox(nudCashQty).Text = "";
			} else {
				double volume = px * qty;
				// The lock makes nudVolume_ValueChanged skip, so the quantity is not rederived
				// from this volume.
				using (_selfUpdate.CreateLock()) {
					decimal volumeDecimal = (decimal)volume;
					if (volumeDecimal > nudCashQty.Maximum) {
						nudCashQty.Maximum = volumeDecimal;
					}
					nudCashQty.Value = volumeDecimal;
				}
			}
		}

		private void UpdateQtyFromVolume(RoundingDirection dir) {
			double px = Price;
			double vol = Volume;
			// A zero price or volume leaves the quantity untouched, which also avoids dividing by
			// zero.
			if (px == 0 || vol == 0)
				return;

			double qty = vol / px;
			double roundedQty;
			switch (dir) {
				case RoundingDirection.Up:
					roundedQty = Math.Ceiling(qty / _roundLot) * _roundLot;
					break;
				case RoundingDirection.Down:
					roundedQty = Math.Floor(qty / _roundLot) * _roundLot;
					break;
				default:
					roundedQty = Math.Round(qty / _roundLot) * _roundLot;
					break;
			}
			// Holding the lock stops nudOrderQty_ValueChanged from rewriting the volume the user
			// just typed.
			using (_selfUpdate.CreateLock()) {
				nudOrderQty.Value = (decimal)roundedQty;
			}
		}

		private void cmbClient_TextChanged(object sender, EventArgs e) {
			UpdateTitle();

			// A fixed account ID survives only while the selected client still owns it.
			if (_accountId != -1) {
				if (cmbClient.SelectedItem != null) {
					var client = cmbClient.SelectedClient;
					if (!client.HasAccountId(_accountId)) {
						// se o cara clicou em um cliente que não tem a conta da ordem, desmarcar SetAccount
						_accountId = -1;
					}
				}
			}
			// The group checkbox applies only to client groups, which ExecuteGroup sends one order
			// per member.
			chkCreateGroup.Visible = cmbClient.SelectedIsGroup;
		}

		private void cmbClient_Validating(object sender, CancelEventArgs e) {
			if (!cmbClient.Validate(errorProvider)) {
				e.Cancel = true;
			}
		}

		private void btnBuy_Click(object sender, EventArgs e) {
			Execute();
		}

		private void btnSell_Click(object sender, EventArgs e) {
			Execute();
		}

		private void btnReplace_Click(object sender, EventArgs e) {
			Execute();
		}

		/// <summary>
		/// Steps run in order: client check, Validating handlers, then any error still shown on the
		/// validated controls. Group selections go to ExecuteGroup; otherwise a new order comes
		/// from the broker, or a clone of the loaded order is filled for replacement. Any
		/// fractional remainder is sent as its own order first. The main order is sent only above
		/// 0.00001, and the form closes either way.
		/// </summary>
		private void Execute() {
			cmbClient_Validating(null, new CancelEventArgs()); // o cmbClient não valida sozinho
			if (!ValidateChildren()) {
				return;
			}

            string error = ValidateControls();
            if (!string.IsNullOrEmpty(error)) {
                Log.Error($"Could not validate Simple Order field: {error}");
                return;
            }

            if (_context == null)
				throw new NullReferenceException("_context can't be null in FrmOrder.Execute()");
			if (_broker == null)
				throw new NullReferenceException("_broker can't be null in FrmOrder.Execute()");

			if (cmbClient.SelectedIsGroup) {
				ExecuteGroup();
				return;
			}

			bool edit;
			if (_curOrder == null) {
				edit = false;
				_curOrder = _broker.NewOrder(); // Aplica se for nova ordem
			} else {
				edit = true;
				_curOrder = (IOrder)_curOrder.Clone();
			}

			// Tratamento da parte fracionária
			double oldOrderQty = OrderQty;
			string symbol = cmbSymbol.Text.Trim();
			AssignFormParameters(_curOrder);
			// With lot 100 and quantity 250, this sends a 50-unit order on the fractional symbol
			// and trims this order to 200.
			CheckSendFracOrder(_curOrder);
			Log.Info("Executing OMS Order - Symbol:{0} Side:{1} Price:{2} Qty:{3}", _curOrder.Symbol, _curOrder.Side, _curOrder.Price, _curOrder.OrderQty);

			// After trimming, a quantity below one lot leaves nothing here, so only the fractional
			// order goes out.
			if (_curOrder.OrderQty > 0.00001) {
				if (!edit) {
					_broker.SendNewOrder(_curOrder);

					DirOrdDataManager.SetRecentSymbol(_curOrder.Symbol);
				} else {
					_broker.ReplaceOrder(_curOrder);
				}
			}

			Close();
		}

		/// <summary>
		/// Only new orders can go to a group. Each member gets its own order with the form's
		/// parameters and that member's account; a failure for one member is logged and the rest
		/// still go. With chkCreateGroup checked, all share one generated basket ID as
		/// ParentOrderID.
		/// </summary>
		private void ExecuteGroup() {
			if (_curOrder != null)
				throw new InvalidOperationException("Não é possível alterar uma ordem para executar para um grupo de clientes. _curOrder deveria ser nulo.");


			string symbol = Symbol;
			// The exchange comes from the feed; an unknown symbol leaves it null, so AssignAccount
			// cannot set an AccountID.
			ISecurity sec = FeedDataMngr.GetSecurityBySymbol(symbol);
			string secExchange = null;
			if (sec != null)
				secExchange = sec.ExchangeString;

			TradingGroup group = cmbClient.SelectedGroup;

			string parentOrderId = null;
			if (chkCreateGroup.Checked)
				parentOrderId = BasketSender.GenerateNextBasketOrderId();
			foreach (ITradingClient itc in group.Clients) {
				TradingClient client = itc as TradingClient;
				try {
					if (client == null) {
						Log.CriticalError("Não foi possível converter {0} em {1} para TradingClient no envio de ordens para grupo de clientes", itc.GetType(), itc);
						continue;
					}

					InterfaceServer.Core.IOrder order = (InterfaceServer.Core.IOrder)_broker.NewOrder();
					order.SecurityExchangeString = secExchange;
					if (parentOrderId != null) {
						order.Symbol = symbol;
						order.ParentOrderID = parentOrderId;
					}

					AssignFormParameters(order); // Windows Form paramenters
					// Runs after AssignFormParameters so the member's account replaces the one
					// taken from the form's selection.
					AssignAccount(order, client, secExchange);

					CheckSendFracOrder(order);

					if (order.OrderQty > 0.00001)
						_broker.SendNewOrder(order);
				} catch (Exception ex) {
					Log.Exception("Error executing group order's item for '{0}'.", ex, client);
				}
			}

			DirOrdDataManager.SetRecentSymbol(symbol);

			Close();
		}

        /// <summary>
        /// Splits using the form's quantity and symbol, not the order's. The second order copies
        /// the form parameters, the account, AccountID and ParentOrderID of the first, takes the
        /// fractional security's symbol and the remainder as quantity, and is sent immediately.
        /// </summary>
        private void CheckSendFracOrder(IOrder order) {
            double orderQty = OrderQty;
            string symbol = Symbol;
            double remainder;
            IUiSecurity fractionalSec;
            bool hasFractionalPart = HasFractionalPart(symbol, orderQty, out remainder, out fractionalSec);
			if (hasFractionalPart && fractionalSec != null) {
					order.OrderQty = orderQty - remainder;
					var secondOrder = (InterfaceServer.Core.IOrder)_broker.NewOrder();
					AssignFormParameters(secondOrder);
					secondOrder.Account = order.Account;
					InterfaceServer.Core.Order fromIntOrder = order as InterfaceServer.Core.Order;
					InterfaceServer.Core.Order toIntOrder = secondOrder as InterfaceServer.Core.Order;
					if (fromIntOrder != null && toIntOrder != null)
						toIntOrder.AccountID = fromIntOrder.AccountID;
					InterfaceServer.Core.IOrder fromOrder = order as InterfaceServer.Core.IOrder;
					if (fromOrder != null && fromOrder.ParentOrderID != null)
						secondOrder.ParentOrderID = fromOrder.ParentOrderID;
					secondOrder.Symbol = fractionalSec.Symbol;
					secondOrder.OrderQty = remainder;
					_broker.SendNewOrder(secondOrder);
			}
		}

		/// <summary>
		/// Copies every form field onto the order. Max show is set only when non-zero; the expiry
		/// date (date part only) only when the picker is visible. A blank price box leaves Price
		/// unset, which is how market orders are sent. The exchange string is filled only if the
		/// order lacks one, from the security or else the parent's broker order.
		/// </summary>
		private void AssignFormParameters(IOrder order) {
			string symbol = cmbSymbol.Text.Trim();

			order.Symbol = symbol;
			order.OrderQty = OrderQty;
			int maxShow = MaxShow;
			if (maxShow != 0 && maxShow != int.MinValue)
				order.MaxShow = maxShow;
			IFixOrder fixOrder = order as IFixOrder;
			order.Side = Side;
			order.HandlInst = HandlInst.AutomatedNoIntervention;
			if (fixOrder != null) {
				fixOrder.TimeInForce = DataItem<TimeInForce>.GetSelectedItem(cmbTimeInForce);
				if (dtpExpireDate.Visible) {
					fixOrder.ExpireDate = dtpExpireDate.Value.Date;
				}
			}

			IUiSecurity sec = cmbSymbol.SelectedSecurity;
			if (sec == null) {
				sec = FeedDataMngr.GetUiSecurity(symbol);
			}
			string secExchangeString = null;
			if (order.SecurityExchangeString == null) {
				if (sec != null && sec.Security != null) {
					secExchangeString = sec.Security.ExchangeString;
					order.SecurityExchangeString = secExchangeString;
				} else if (_parentOrder != null && _parentOrder.BrokerOrder.SecurityExchangeString != null) {
					secExchangeString = _parentOrder.BrokerOrder.SecurityExchangeString;
					order.SecurityExchangeString = secExchangeString;
				}
			}
			if (sec != null && sec.Security != null) {
				if (!String.IsNullOrEmpty(sec.SecurityID)) {
					order.SecurityID = sec.SecurityID;
					string secIDSourceString = sec.SecurityIDSourceFixCode;
					if (fixOrder != null && secIDSourceString != null) {
						fixOrder.SecurityIDSourceString = secIDSourceString;
					}
					Log.Trace("FrmOrder.AssignFormParameters() - Assigning SecurityID={0} SecurityIDSource={1} - ClOrdID={2} OrderID={3}", sec.SecurityID, sec.SecurityIDSource, order.ClOrdID, order.OrderID);
				} else {
					Log.Trace("FrmOrder.AssignFormParameters() - UISecurity has no SecurityID - ClOrdID={0} OrderID={1}", order.ClOrdID, order.OrderID);
				}
			} else {
				Log.Trace("FrmOrder.AssignFormParameters() - UISecurity not found - ClOrdID={0} OrderID={1}", order.ClOrdID, order.OrderID);
			}

			if (txtPrice.Text.Trim().Length > 0)
				order.Price = Price;

			AssignAccount(order, cmbClient.SelectedClient, secExchangeString);

			InterfaceServer.Core.Order intOrder = order as InterfaceServer.Core.Order;
			if (intOrder != null) {
				// The cast relies on the "<Nenhuma>" entry keeping a selection; that entry yields
				// a null parent.
				IUiOrder parent = ((DataItem<IUiOrder>)cmbParentOrder.SelectedItem).Value;
				if (parent != null) {
					intOrder.BiParentOrderID = parent.OrderID;
				}

				// Runs after AssignAccount, so an ID fixed by SetAccountByAccountId wins over the
				// one looked up by exchange.
				if (_accountId != -1)
					intOrder.AccountID = _accountId;

				var isBiManualFill = chkBiManualFill.Checked;
				intOrder.IsBiManualFill = chkBiManualFill.Checked;
				// Override of checks is sent only together with manual fill.
				if (isBiManualFill && chkOverrideChecks.Checked) {
					intOrder.OverrideBiManualFillChecks = true;
				}
			}
		}

		/// <summary>
		/// AccountID is set only when both exchange and client are known and the client has an
		/// account there (-1 means none). The account string is chosen from the order's symbol.
		/// </summary>
		private void AssignAccount(IOrder order, TradingClient client, string secExchange) {
			if (secExchange != null && client != null) {
				int accountId = client.GetAccountId(secExchange);
				if (accountId != -1) {
					InterfaceServer.Core.Order intOrder = order as InterfaceServer.Core.Order;
					if (intOrder != null) {
						intOrder.AccountID = accountId;
					}
				}
			}
			if (client != null)
				order.Account = client.GetAccountBySymbol(order.Symbol);
		}

		/// <summary>
		/// Uses the feed security's RoundLot: 250 % 100 leaves 50, above the 0.00001 tolerance, so
		/// it returns true. Unknown securities or those without a lot give false. fractionalSec can
		/// still be null on true when no fractional security exists, so callers test both.
		/// </summary>
		private bool HasFractionalPart(string symbol, double orderQty, out double remainder, out IUiSecurity fractionalSec) {
			IUiSecurity wholeSec = FeedDataMngr.GetUiSecurity(symbol);
			if (wholeSec != null) {
				if (wholeSec.RoundLot.HasValue) {
					remainder = orderQty % wholeSec.RoundLot.Value;
					if (remainder > 0.00001) {
						fractionalSec = FeedDataMngr.GetFractionalUiSecurity(wholeSec.Symbol);
						return true;
					}
				}
			}

			remainder = 0;
			fractionalSec = null;
			return false;
		}

		private void FrmOrder_Load(object sender, EventArgs e) {
			Log.Trace("FrmOrder.FrmOrder_Load");
			using (_stopwatch.StartGuardian("FrmOrder_Load")) {
				// Volume is recomputed for price and quantity set before the form was shown.
				UpdateVolume();
                tsiShowBookOnNewDialogs.Checked = Config.User.ShowBookOnNewOrderDialogs;
				InitControlNames();
				UpdateParentOrderInfo();
				// Para esconder caso a boleta já tenha sido aberta com alguma mensagem de erro
				errorProvider.SetError(nudOrderQty, null);
				errorProvider.SetError(txtPrice, null);
				errorProvider.SetError(lblQtyInfo, null);
				errorProvider.SetError(lblPriceInfo, null);
				warningProvider.SetError(lblPriceInfo, null);
				chkCreateGroup.Checked = Config.User.CreateOrderGroupForAccountGroup;

				// The list order sets which message ValidateControls reports first: symbol,
				// quantity, cash volume, price, max show.
				_validatedControls.Add(cmbSymbol);
				_validatedControls.Add(nudOrderQty);
				_validatedControls.Add(nudCashQty);
				_validatedControls.Add(txtPrice);
				_validatedControls.Add(nudMaxShow);
			}
		}

		private void InitControlNames() {
			UpdatePriceControlName();
		}

		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);
			if (Visible)
				Log.Trace("Orders.FrmOrder - Shown - Location={0} Size={1}", Location, Size);
		}

		/// <summary>
		/// Builds e.g. "Nova Ordem - XYZ - Compra de 1,000 a 12.34 p/ Client"; a replacement starts
		/// with "Substituição (#id) - ". Parts for empty fields are left out, and Text is assigned
		/// only when it differs.
		/// </summary>
		private void UpdateTitle() {
			StringBuilder title = new StringBuilder(16);
			if (_curOrder != null) {
				title.Append("Substituição");
				if (_curOrder.OrderID != null) {
					title.Append(" (#");
					title.Append(_curOrder.OrderID);
					title.Append(") - ");
				}
			} else {
				title.Append("Nova Ordem - ");
			}

			if (!string.IsNullOrEmpty(cmbSymbol.Text)) {
				title.Append(cmbSymbol.Text);
				title.Append(" - ");
			}

			if (rbtBuy.Checked)
				title.Append("Compra");
			else if (rbtSell.Checked)
				title.Append("Venda");
			else
				title.Append("Ordem");

			if (OrderQty != 0) {
				title.Append(" de ");
				title.Append(OrderQty.ToString("N0"));
			}

			string txt = PriceText;
			if (txt.Length > 0) {
				title.Append(" a ");
				title.Append(txt);
			}

			if (!string.IsNullOrEmpty(cmbClient.Text)) {
				title.Append(" p/ ");
				title.Append(cmbClient.Text);
			}

			string titleStr = title.ToString();
			if (titleStr != Text)
				Text = titleStr;
		}

		/// <summary>
		/// Side changes recolour the ticket, retitle it and re-check the limit warning, whose
		/// direction depends on side.
		/// </summary>
		private void rbtBuy_CheckedChanged(object sender, EventArgs e) {
			BuySellUpdated();
			UpdateTitle();
			ValidatePrice();
		}

		private void rbtSell_CheckedChanged(object sender, EventArgs e) {
			BuySellUpdated();
			UpdateTitle();
			ValidatePrice();
		}

		/// <summary>
		/// Only the checked side's button is enabled, and Enter triggers it, or the replace button
		/// when editing. With no side both buttons are off, Enter does nothing and the spread
		/// colours are used.
		/// </summary>
		private void BuySellUpdated() {
			btnBuy.Enabled = rbtBuy.Checked;
			btnSell.Enabled = rbtSell.Checked;

			Color border;
			Color back;
			if (rbtBuy.Checked) {
				border = Config.User.TicketBuyBorder;
				back = Config.User.TicketBuyBackground;
				if (_curOrder == null)
					AcceptButton = btnBuy;
				else
					AcceptButton = btnReplace;
			} else if (rbtSell.Checked) {
				border = Config.User.TicketSellBorder;
				back = Config.User.TicketSellBackground;
				if (_curOrder == null)
					AcceptButton = btnSell;
				else
					AcceptButton = btnReplace;
			} else {
				border = Config.User.TicketSpreadBorder;
				back = Config.User.TicketSpreadBackground;
				AcceptButton = null;
			}

			if (_borderPainter != null)
				_borderPainter.Color = border;

			pnlBiProperties.BackColor = back;
			tlpParamsButtonsAndBook.BackColor = back;
			tlpParamsButtonsAndBook.Refresh();
			UpdateBookHighlight();
		}

		private void btnClose_Click(object sender, EventArgs e) {
			Close();
		}

		/// <summary>
		/// Assigning ParentOrder only when the selection differs avoids rerunning the whole parent
		/// setup.
		/// </summary>
		private void cmbParentOrder_SelectedIndexChanged(object sender, EventArgs e) {
			// Nothing is selected while UpdateParentOrderDropDown removes the selected item; it
			// reselects it after the rebuild.
			if (cmbParentOrder.SelectedItem == null)
				return;
			IUiOrder newSelectedParentOrder = ((DataItem<IUiOrder>)cmbParentOrder.SelectedItem).Value;
			if (this.ParentOrder != newSelectedParentOrder) {
				this.ParentOrder = newSelectedParentOrder;
			}
		}

		/// <summary>
		/// Limits the client combo to accounts on the symbol's exchange; an unknown symbol allows
		/// both.
		/// </summary>
		private void UpdateClientAccounts() {
			LorraLin.Fix.Exchange symbolExch = LorraLin.Fix.Exchange.Undefined;
			if (cmbSymbol.Text != null) {
				var symbolSec = FeedDataMngr.GetUiSecurity(cmbSymbol.Text.Trim());
				if (symbolSec != null) {
					symbolExch = symbolSec.Exchange;
				}
			}
			switch (symbolExch) {
				case LorraLin.Fix.Exchange.BMF:
					cmbClient.HasBvsp = false;
					cmbClient.HasBmf = true;
					break;
				case LorraLin.Fix.Exchange.Bovespa:
					cmbClient.HasBvsp = true;
					cmbClient.HasBmf = false;
					break;
				default:
					cmbClient.HasBvsp = true;
					cmbClient.HasBmf = true;
					break;
			}
		}

		/// <summary>
		/// Refreshes the book, accounts, quantity info and security details. An unknown symbol
		/// resets lot and decimals to their defaults.
		/// </summary>
		private void cmbSymbol_TextChanged(object sender, EventArgs e) {
			UpdateTitle();

			if (_frmBook != null) {
				_frmBook.SetSecurity(cmbSymbol.Text.Trim(), true);
			}

			UpdateClientAccounts();
			UpdateChildOrderInfo();

			UiSecurity sec = FeedDataMngr.GetUiSecurity(cmbSymbol.Text) as UiSecurity;
			if (sec == null) {
				cmbClient.Exchange = LorraLin.Fix.Exchange.Undefined;
				ResetSecurityInfo();
				return;
			}

			cmbClient.Exchange = sec.Exchange;

			_priceDecimalPlaces = sec.Security.DecimalDigits ?? 2;
			_roundLot = sec.Security.RoundLot ?? 100;

			// The step is the larger of one unit in the last decimal and the security's minimum
			// increment: 2 digits give 0.01, and a minimum of 0.05 replaces it.
			decimal pxIncrement = (decimal)Math.Pow(10, -_priceDecimalPlaces);
			if (sec.MinPriceIncrement.HasValue) {
				if (sec.MinPriceIncrement.Value > (double)pxIncrement) {
					pxIncrement = (decimal)sec.MinPriceIncrement.Value;
				}
			}
			// The quantity spinner steps by the security's lot, or by 1 when none is defined.
			nudOrderQty.Increment = sec.Security.RoundLot ?? 1;
			nudCashQty.DecimalPlaces = _priceDecimalPlaces;
			nudCashQty.Increment = pxIncrement;
			// Negative cash volumes are allowed only for securities that allow negative prices.
			if (sec.Security.AllowNegativePx) {
				nudCashQty.Minimum = decimal.MinValue;
			}
			else {
				nudCashQty.Minimum = 0;
			}
		}

		private void cmbSymbol_Validating(object sender, CancelEventArgs e) {
			if (cmbSymbol.Text.Length > 0) {
				errorProvider.SetError(cmbSymbol, "");
			} else {
				errorProvider.SetError(cmbSymbol, "Ativo deve ser informado");
				e.Cancel = true;
			}
		}

		private void ResetSecurityInfo() {
			_roundLot = 100;
			_priceDecimalPlaces = 2;
		}

		private void btnTools_Click(object sender, EventArgs e) {
			ctxTools.Show(btnTools, 0, btnTools.Bottom);
		}

		/// <summary>
		/// CheckOnClick has already flipped Checked, so it holds the wanted state.
		/// </summary>
		private void tsiShowBook_Click(object sender, EventArgs e) {
			ShowBook(tsiShowBook.Checked);
		}

        private void tsiShowBookOnNewDialogs_Click(object sender, EventArgs e) {
            // Affects only tickets opened later, through the constructor.
            Config.User.ShowBookOnNewOrderDialogs = tsiShowBookOnNewDialogs.Checked;
        }

        private void cmbParentOrder_DropDown(object sender, EventArgs e) {
			UpdateParentOrderDropDown();
		}

		private void UpdateParentOrderDropDownFirstItem() {
			if (cmbParentOrder.Items.Count == 0) {
				cmbParentOrder.Items.Add(new DataItem<IUiOrder>(null, "<Nenhuma>"));
				cmbParentOrder.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Remembers the selection, removes every entry but "&lt;Nenhuma&gt;", then relists parents
		/// while holding both sync roots. Groups, terminal orders and, when restricted, orders
		/// other than the filtered parent are skipped. Each parent is labelled like "BI #123 - XYZ
		/// - Client - 200/1000" and followed by its matching virtual order items. The remembered
		/// order is reselected at the end.
		/// </summary>
		private void UpdateParentOrderDropDown() {
			IUiOrder selected = null;
			if (cmbParentOrder.SelectedItem != null)
				selected = ((DataItem<IUiOrder>)cmbParentOrder.SelectedItem).Value;

			UpdateParentOrderDropDownFirstItem();

			while (cmbParentOrder.Items.Count > 1) {
				cmbParentOrder.Items.RemoveAt(cmbParentOrder.Items.Count - 1);
			}

			List<VirtualOrderItem> allVoItems = DataManager.GetAllBaseVirtualOrderItems();

			using (Safe.LockMulti(DataManager.VirtualOrders.SyncRoot, DirOrdDataManager.ParentOrderSync.SyncRoot)) {
				IUiOrder filteredParentOrder;
				if (_parentOrder == null || _parentOrder.Category != UiOrderCategory.AlgoOrder) {
					filteredParentOrder = _parentOrder;
				} else {
					// For an algo parent the restriction keeps the order above it, so the list
					// still shows the parent it belongs to.
					filteredParentOrder = DirOrdDataManager.GetParentOrder(_parentOrder.ParentOrderID);
				}

				foreach (UiOrder order in DirOrdDataManager.ParentOrderSync.Data) {
					if (order.IsGroup)
						continue;

					if (_restrictParentOrderListToParentOrder && filteredParentOrder != null && ((object)order != filteredParentOrder)) {
						continue;
					}

					switch (order.BrokerOrder.OrdStatus) {
						case OrdStatus.Canceled:
						case OrdStatus.Stopped:
						case OrdStatus.Expired:
						case OrdStatus.Rejected:
							continue;
					}

					InterfaceServer.Core.IOrder intOrder = (InterfaceServer.Core.IOrder)order.BrokerOrder;

					StringBuilder itemName = new StringBuilder();
					if (intOrder.IsBI) {
						itemName.Append("BI ");
					}
					itemName.Append("#" + order.OrderID.TrimStart(NUMBER_TRIM_CHARS));
					itemName.Append(" - " + order.BrokerOrder.Symbol);
					// Unknown accounts are shown as "cli:" plus the raw account number.
					TradingClient foundClient = DataManager.GetClientByAccountNumber(order.BrokerOrder.Account, order.BrokerOrder.Symbol);
					if (foundClient == null) {
						itemName.Append(" - cli:" + order.BrokerOrder.Account);
					} else {
						itemName.Append(" - " + foundClient.Name);
					}
					itemName.Append(" - " + order.BrokerOrder.CumQty.ToString() + "/" + order.BrokerOrder.OrderQty.ToString());
					cmbParentOrder.Items.Add(new DataItem<IUiOrder>(order, itemName.ToString()));
					// IDs are compared trimmed, so "  00123" and "123" match.
					List<VirtualOrderItem> childVoItems = allVoItems.Where(voItem => TrimOrderId(voItem.OrderID) == TrimOrderId(order.OrderID)).ToList();
					if (childVoItems.Count > 0) {
						foreach (VirtualOrderItem childVoItem in childVoItems) {
							DataItem<IUiOrder> item = new DataItem<IUiOrder>(childVoItem, string.Format("  - Robô: {0}", childVoItem.OrderDesc));
							cmbParentOrder.Items.Add(item);
						}
					}
				}
			}

			if (selected != null) {
				DataItem<IUiOrder>.SetSelectedItem(cmbParentOrder, selected);
			}
		}

		/// <summary>
		/// Trims spaces from both ends, then leading zeros: " 00450 " gives "450".
		/// </summary>
		private string TrimOrderId(string orderId) {
			return orderId.Trim(new char[] { ' ' }).TrimStart(new char[] { '0' });
		}

		/// <summary>
		/// A zero price is ignored; double.MinValue from the book clears the price instead of
		/// setting it.
		/// </summary>
		private void OnPriceClicked(object sender, FrmBook.BookEntryArgs args) {
			if (args.Price != 0) {
				Log.Info("User clicked book price at row #{2} and ticket price was updated: {0}->{1}", args.Price, txtPrice.Text, args.RowIndex);
				if (args.Price != double.MinValue)
					Price = args.Price;
				else
					Price = double.NaN;
				txtPrice.Focus();
				UpdateVolume();
				UpdateBookHighlight();
				UpdateTitle();
			}
		}

		/// <summary>
		/// Sets the quantity to the accumulated quantity at the clicked row, so the order would
		/// take the book down to that level.
		/// </summary>
		private void OnQtyClicked(object sender, FrmBook.BookEntryArgs args) {
			if (args.AccumQty != 0) {
				Log.Info("User clicked book qty at row #{2} and ticket qty was updated: {0}->{1}", args.AccumQty, nudOrderQty.Value, args.RowIndex);
				nudOrderQty.Value = (decimal)args.AccumQty;
				nudOrderQty.Focus();
				UpdateVolume();
				UpdateBookHighlight();
				UpdateTitle();
			}
		}

		/// <summary>
		/// Unchecks the menu item and runs its handler, which hides the book.
		/// </summary>
		private void OnBookSecurityRejected(object sender, IUiSecurity sec) {
			tsiShowBook.Checked = false;
			tsiShowBook_Click(null, null);
		}

		/// <summary>
		/// The embedded book is closed with the ticket, and the form is removed from the window
		/// manager after closing.
		/// </summary>
		protected override void OnClosed(EventArgs e) {
			if (_frmBook != null)
				_frmBook.Close();
			base.OnClosed(e);

			WindowManager.RemoveWindow(this);
		}

		private void FrmOrder_FormClosing(object sender, FormClosingEventArgs e) {
			Log.Trace("FrmOrder_FormClosing()");
			e.Cancel = false;
		}

		private void FrmOrder_FormClosed(object sender, FormClosedEventArgs e) {
			Log.Trace("FrmOrder_FormClosed()");
		}

		/// <summary>
		/// Recomputes everything that depends on the parent. A UiBiOrder parent forces the BI
		/// fields on and locks that choice. Limits reset, then are read from the selected item:
		/// with OrderQty 1000 and CumQty 300 the remaining quantity is 700. A BI parent, or a
		/// virtual item under one, gets a BiBroker; otherwise the registry broker is used. Price
		/// and quantity are revalidated at the end.
		/// </summary>
		private void UpdateParentOrderInfo() {
			lblParentOrderInfo.Text = "";

			IUiOrder parentOrder = ParentOrder;
			UiBiOrder biParent = parentOrder as UiBiOrder;
			if (biParent != null || tsiBiOrderFields.Checked) {
				// Checking the item re-enters this method through its CheckedChanged handler once;
				// the inner call finds it already checked, so it does not recurse further.
				tsiBiOrderFields.Checked = true;
				tsiBiOrderFields.Enabled = biParent == null;
				UpdateFormSizeFromControls();
            } else {
                pnlBiProperties.Visible = false;
				tsiBiOrderFields.Enabled = true;
				UpdateFormSizeFromControls();
			}

			_priceLimit = double.MinValue;
			_remainingQty = int.MaxValue;
			IUiOrder selectedParentOrder = null;
			if (cmbParentOrder.SelectedItem != null)
				selectedParentOrder = ((DataItem<IUiOrder>)cmbParentOrder.SelectedItem).Value;

			if (selectedParentOrder != null) {
				double? parentOrderQty = selectedParentOrder.OrderQty;
				double? cumQty = selectedParentOrder.CumQty;

				if (!parentOrderQty.HasValue)
					return; // Ainda não chegou nada do robo do cara

				if (!cumQty.HasValue)
					cumQty = 0;
				double remainingQty = parentOrderQty.Value - cumQty.Value;
				_remainingQty = (int)remainingQty;
				_openQty = selectedParentOrder.OpenQty;

				if (selectedParentOrder.Price.HasValue)
					_priceLimit = selectedParentOrder.Price.Value;
			}

			if (_priceLimit != double.MinValue) {
				// _priceLimit is set only when a parent was selected, so selectedParentOrder is
				// non-null here.
				lblPriceInfo.Text = "Limite: " + Utils.PrintPrice(selectedParentOrder.Symbol, _priceLimit);
				btnApplyPriceLimit.Visible = true;
			} else {
				lblPriceInfo.Text = "";
				btnApplyPriceLimit.Visible = false;
			}

			string filterOrderId = null;
			IBroker newBroker;
			// The broker to wrap is chosen before the virtual-item lookup, so a virtual item whose
			// parent is BI wraps the plain IBroker, while a direct BI parent wraps
			// InterfaceBroker.
			if (biParent != null) {
				filterOrderId = ParentOrder.OrderID;
				newBroker = _context.Get<InterfaceBroker>();
			} else {
				newBroker = _context.Get<IBroker>();
			}

			VirtualOrderItem parentVirtualItem = parentOrder as VirtualOrderItem;
			if (parentVirtualItem != null) {
				biParent = DirOrdDataManager.GetParentOrder(parentVirtualItem.OrderID) as UiBiOrder;
			}

            RealOrderItem parentRealItem = parentOrder as RealOrderItem;

            BiBroker newBiBroker = null;
			if (biParent != null) {
				newBiBroker = new BiBroker(newBroker);
				newBiBroker.Server = _context.Get<IServer>();
				newBiBroker.BiOrder = (IFixOrder)biParent.BrokerOrder;
				if (parentVirtualItem != null) {
					newBiBroker.PreferedVoItem = parentVirtualItem;
				}
				this.Broker = newBiBroker;
			} else {
				this.Broker = newBroker;
			}

			IUiOrder orderForOrderQty = parentOrder;
			if (biParent != null) {
				// With a BI parent, the remaining-quantity text is based on the BI order itself,
				// found by the BiBroker's order ID.
				orderForOrderQty = DirOrdDataManager.GetParentOrder(newBiBroker.BiOrder.OrderID);
			}
			OrderQtys oq = null;
			if (orderForOrderQty != null) {
				oq = orderForOrderQty.GetOrderQtys();
				if (oq != null) {
					if (_remainingQty != int.MaxValue) {
						lblParentOrderInfo.Text = string.Format("Faltam {0:N0}", _remainingQty);
						if (selectedParentOrder != null && selectedParentOrder.Category == UiOrderCategory.AlgoOrder) {
							lblParentOrderInfo.Text += " (Robô)";
						}
					} else {
						lblParentOrderInfo.Text = "";
					}
				} else {
                    Log.Error("Unexpected error: Order '{0}' returned null for IUIOrder.GetOrderQtys()", orderForOrderQty);
                }
			}

			ValidateQty();
			ValidatePrice();
		}

		/// <summary>
		/// Wraps ValidateQty so a failure during a sync-driven refresh is logged instead of
		/// escaping.
		/// </summary>
		private void UpdateChildOrderInfo() {
			try {
				ValidateQty();
			} catch (Exception ex) {
				Log.Exception("Erro atualizando informação da Ordem Enviada", ex);
			}
		}

		/// <summary>
		/// Void adapter so ValidateQty can be a signal callback.
		/// </summary>
		private void ValidateQtyVoid() {
			ValidateQty();
		}

		/// <summary>
		/// Builds one message: quantity must exceed 0; unless the parent is a BI in cash, the
		/// quantity may not exceed the parent's remainder, and quantity plus open quantity above it
		/// only warns (remainder 700, open 200, quantity 600 gives 800 and a warning). A fractional
		/// remainder and, when replacing, the executed quantity are noted. Every path returns true;
		/// errors reach Execute through the providers.
		/// </summary>
		private bool ValidateQty() {
			bool isError = false;
			bool isWarning = false;
			SeparatorStringBuilder errorStr = new SeparatorStringBuilder();
			string errorMessage = null;

			try {
				if (OrderQty <= 0) {
					isError = true;
					errorStr.Append("Valor deve ser maior que 0");
				}

				bool restrictToParent = true;
				IUiOrder parent = ParentOrder;
				if (parent != null && parent.Category == UiOrderCategory.Bi) {
					UiBiOrder biParent = parent as UiBiOrder;
					if (biParent != null && biParent.CashQty.HasValue) {
						if (biParent.CashQty.Value > 0.00000000001) {
							// A ordem pai é em dinheiro, não pode restringir a quantidade individual do filho como se fosse uma fração com o pai
							restrictToParent = false;
						}
					}
				}
				if (restrictToParent) {
					// Truncated to whole units before comparing with the integer remainder.
					int intOrderQty = (int)OrderQty;
					if (intOrderQty > _remainingQty) {
						isError = true;
						errorStr.AppendFormat(Resources.QtyExceedsOrderTotal, _remainingQty);
					} else if (intOrderQty + _openQty > _remainingQty) {
						isWarning = true;
						errorStr.AppendFormat(Resources.OpenQtyExceedTotal, _openQty, intOrderQty, _remainingQty);
					}
				} 

				double remainder;
				IUiSecurity fractionalSec;
				bool hasFractionalPart = HasFractionalPart(cmbSymbol.Text.Trim(), OrderQty, out remainder, out fractionalSec);
				if (hasFractionalPart && fractionalSec != null) {
					errorStr.AppendFormat("{0:N0} de {1}", remainder, fractionalSec.Symbol);
					picFractionary.Visible = true;
				} else {
					picFractionary.Visible = false;
				}

				if (_curOrder != null) {
					double curCumQty = 0;
					if (_curOrder.CumQty.HasValue)
						curCumQty = _curOrder.CumQty.Value;
					errorStr.AppendFormat("Já exec: {0:N0}", Utils.PrintQuantity(curCumQty, _context.Get<IFormatProvider>()));
				}

				errorMessage = errorStr.ToString();
				lblQtyInfo.Text = errorMessage;

				if (isError == false)
					errorProvider.SetError(nudOrderQty, null);
				else
					errorProvider.SetError(nudOrderQty, errorMessage);

				// The warning icon is cleared whenever an error is shown, so only one of the two
				// appears.
				if (isWarning == false || isError == true)
					warningProvider.SetError(nudOrderQty, null);
				else
					warningProvider.SetError(nudOrderQty, errorMessage);

			} catch (Exception ex) {
				Log.Exception("Error updating/validating Qty in Orders.FrmOrder ({0})", ex, errorStr);
				if (errorMessage == null)
					errorMessage = ex.Message;

				// Apenas para visualização
				errorProvider.SetError(nudOrderQty, errorMessage);
			}

			return true;
		}

		/// <summary>
		/// Skips forms not yet created or already disposed, moves the call to the UI thread, and
		/// refreshes only for the current parent.
		/// </summary>
		private void OnParentOrderUpdated(IDataSync<long, IUiOrder> sync, IUiOrder order) {
			if (!Created || IsDisposed)
				return;

			if (InvokeRequired) {
				BeginInvoke(new Deleg<IDataSync<long, IUiOrder>, IUiOrder>(OnParentOrderUpdated), sync, order);
			} else {
				if (order == ParentOrder)
					_updateParentOrderInfoSignal.Signal();
			}
		}

		/// <summary>
		/// A child of the current parent changes the parent's remaining quantity; an update to the
		/// order being replaced refreshes its executed-quantity note.
		/// </summary>
		private void OnChildOrderUpdated(IDataSync<long, IUiOrder> sync, IUiOrder order) {
			if (!Created)
				return;

			if (InvokeRequired) {
				BeginInvoke(new Deleg<IDataSync<long, IUiOrder>, IUiOrder>(OnChildOrderUpdated), sync, order);
			} else {
				if (this.ParentOrder != null && order.ParentOrderID == this.ParentOrder.OrderID)
					_updateParentOrderInfoSignal.Signal();
				if (_curOrder != null && _curOrder.OrderID == order.OrderID) {
					_updateChildOrderInfoSignal.Signal();
					_validateQtySignal.Signal();
				}
			}
		}

        /// <summary>
        /// Registers the controls keyboard navigation moves between, in this order.
        /// </summary>
        private void CreateNavigator() {
            AutoKeyboardNavigator navigator = new AutoKeyboardNavigator();
            navigator.ParentForm = this;
            navigator.AddControl(cmbParentOrder);
            navigator.AddControl(cmbClient);
            navigator.AddControl(cmbSymbol);
            navigator.AddControl(txtPrice);
			navigator.AddControl(nudOrderQty);
			navigator.AddControl(nudMaxShow);
            navigator.AddControl(nudCashQty);
            navigator.AddControl(rbtBuy);
            navigator.AddControl(rbtSell);
        }

		/// <summary>
		/// While Alt is held the labels show their mnemonics. G, C, S, P, Q and F focus parent,
		/// client, symbol, price, quantity and cash volume; D, E and R are let through with no
		/// action here.
		/// </summary>
		private void FrmOrder_KeyDown(object sender, KeyEventArgs e) {
			if (e.Alt) {
				e.Handled = true; // Impede de funcionar o KeyPress
				lblParentOrder.Text = "Ordem Pai (&G)";
				lblSymbol.Text = "Ativo (&S)";
				switch (e.KeyValue) {
					case 71: // <G>
						e.SuppressKeyPress = true;
						cmbParentOrder.Focus();
						break;
					case 68: // <D>
					case 69: // <E>
					case 82: // <R>
						break;
					case 67: // <C>
						e.SuppressKeyPress = true;
						cmbClient.Focus();
						break;
					case 83: // <S>
						e.SuppressKeyPress = true;
						cmbSymbol.Focus();
						break;
					case 80: // <P>
						e.SuppressKeyPress = true;
						txtPrice.Focus();
						break;
					case 81: // <Q>
						e.SuppressKeyPress = true;
						nudOrderQty.Focus();
						break;
					case 70: // <F>
						e.SuppressKeyPress = true;
						nudCashQty.Focus();
						break;
				}
			}
		}

		private void FrmOrder_KeyUp(object sender, KeyEventArgs e) {
			// Releasing Alt restores the plain label text.
			if (!e.Alt) {
				lblParentOrder.Text = "Ordem Pai";
				lblSymbol.Text = "Ativo";
			}
		}

		private void OnEspacePressed() {
			// Se foi um ESC, mas a combo está aberta, não deveria fechar a boleta - apenas a combo
			ComboBox focused = ((Control)this.ActiveControl) as ComboBox;
			if (focused != null && focused.DroppedDown == true)
				return;

			Close();
		}

		protected override bool ProcessKeyPreview(ref Message m) {
			return base.ProcessKeyPreview(ref m);
		}

		/// <summary>
		/// Fills the quantity with what the parent still needs beyond its working quantity:
		/// OrderQty 1000, CumQty 300 and LeavesQty 200 give "500". Only the text changes;
		/// validation copies it into Value.
		/// </summary>
		private void lblParentOrderInfo_Click(object sender, EventArgs e) {
			IUiOrder order = ParentOrder;
			if (order == null)
				return;

			double leaveQty = 0;
			if (order.LeavesQty.HasValue)
				leaveQty = order.LeavesQty.Value;

			double missingQty = order.OrderQty.Value - (order.CumQty ?? 0);
			double missingWithLeave = missingQty - leaveQty;

			OrderQtyText = missingWithLeave.ToString("N0");
		}

		/// <summary>
		/// Splits the leftover button-row width between Buy and Sell, capped at 94 each. With a
		/// 500-pixel row, 60 for Sell, 30 for tools, 80 for close and 24 of margins,
		/// 500-75-60-30-80-24 = 231, halved to 115 and capped to 94.
		/// </summary>
		private void FrmOrder_Resize(object sender, EventArgs e) {
			if (_selfUpdate.Locked)
				return;

			int remainingButtonsWidth = tlpButtons.Width - 75 - rbtSell.Width - btnTools.Width - btnClose.Width;
			remainingButtonsWidth -= btnTools.Margin.Horizontal;
			remainingButtonsWidth -= btnClose.Margin.Horizontal;
			remainingButtonsWidth -= rbtBuy.Margin.Horizontal;
			remainingButtonsWidth -= rbtSell.Margin.Horizontal;
			if (btnReplace.Visible) {
				remainingButtonsWidth -= (btnReplace.Width + btnReplace.Margin.Horizontal);
			}
			remainingButtonsWidth /= 2;

			const int MAX = 94;
			if (remainingButtonsWidth > MAX) {
				remainingButtonsWidth = MAX;
			}
			btnBuy.Width = remainingButtonsWidth;
			btnSell.Width = remainingButtonsWidth;
		}

		/// <summary>
		/// Height is the parameter and button rows plus, when shown, the book and the table margin;
		/// width follows the parameter table.
		/// </summary>
		private void UpdateFormSizeFromControls() {
			int[] heights = tlpParamsButtonsAndBook.GetRowHeights();
			int height = heights[0] + heights[1];
			if (_frmBook != null) {
				height += _frmBook.Height + tlpParamsButtonsAndBook.Margin.Vertical;
			}
			int width = tlpParams.Width;

			this.ClientSize = new Size(width, height);
		}

		/// <summary>
		/// Walks the opposite side of the book, taking off each level's quantity until an offer is
		/// out at the ticket price (row = previous level) or covers what is left (row = that
		/// level). With quantity 500 and levels of 200 and 400 not out, 300 remains after the first
		/// and the second covers it, so row 1 is highlighted. A walk that ends without either
		/// result highlights the last level. The lock makes nested calls return at once.
		/// </summary>
		private void UpdateBookHighlight() {
			if (_selfUpdate.Locked || _frmBook == null)
				return;

			using (_selfUpdate.CreateLock()) {
				IList<UiOffer> oppOffers = null;
				IList<UiOffer> sameOffers = null;
				Side side = Side;
				switch (side) {
					case Side.Buy:
						oppOffers = _frmBook.SellOffers;
						sameOffers = _frmBook.BuyOffers;
						break;
					case Side.Sell:
						oppOffers = _frmBook.BuyOffers;
						sameOffers = _frmBook.SellOffers;
						break;
				}

				IUiSecurity security = _frmBook != null ? _frmBook.Security : null;

				double pxTolerance = 0.00001;
				if (security != null) {
					// Isso aqui é por causa de imprecisão do C# quando faz as contas com decimal
					pxTolerance = (security.MinPriceIncrement ?? 0.01) * 0.5;
				}

				double qty = OrderQty;
				double px = Price;
				// With no side chosen or a zero price there is nothing to match, so the highlight
				// is cleared.
				if (oppOffers == null || px == 0) {
					if (_frmBook != null)
						_frmBook.SetHighlight(Side.Undefined, -1);

					return;
				}

				int row = -2;
				for (int i = 0; i < oppOffers.Count; ++i) {
					UiOffer o = oppOffers[i];
					if (o.IsOut(px, pxTolerance)) {
						row = i - 1;
						break;
					} else if (o.Qty >= qty - pxTolerance) {
						row = i;
						break;
					}
					qty -= o.Qty;
				}
				if (row == -2)
					row = oppOffers.Count - 1;

				_frmBook.SetHighlight(Utils.Inv(Side), row);
				_frmBook.PartialLastLineHighlight = false;

				// PRICE ARROW
				IList<UiOffer> arrowOffers;
				// When nothing would cross, the arrow marks the price on the ticket's own side;
				// otherwise it marks it among the opposite offers.
				if (row < 0) {
					_priceArrow.Side = Side;
					arrowOffers = sameOffers;
				} else {
					_priceArrow.Side = Utils.Inv(Side);
					arrowOffers = oppOffers;
				}
				switch (Side) {
					case Side.Buy:
						_priceArrow.FillColor = Color.FromArgb(11 /*BUY*/, 101, 224 /*BUY*/);
						break;
					case Side.Sell:
						_priceArrow.FillColor = Color.FromArgb(255 /*SELL*/, 84 /*SELL*/, 61 /*SELL*/);
						break;
				}
				bool priceFound = false;
				for (int i = 0; i < arrowOffers.Count; ++i) {
					if (arrowOffers[i].IsOut(px, pxTolerance)) {
						_priceArrow.Index = i - 1;
						priceFound = true;
						break;
					}
				}
				if (!priceFound)
					_priceArrow.Index = sameOffers.Count - 1;

				// The arrow shows on the own side, or on the opposite side only past the
				// highlighted rows.
				_priceArrow.Visible = (_priceArrow.Side == Side) || (_priceArrow.Index > row);

			}
		}

		private void OnBookCombinerAfterRefresh(object sender) {
			UpdateBookHighlight();
		}

		/// <summary>
		/// Manual fill disables max show, forces a limit price and hides the market checkbox so a
		/// price must be given.
		/// </summary>
		private void chkBiManualOrder_CheckedChanged(object sender, EventArgs e) {
            UpdateBuySellButtons();

			var isNormal = !chkBiManualFill.Checked;
			nudMaxShow.Enabled = isNormal;
			lblMaxShow.Enabled = isNormal;

			if (chkBiManualFill.Checked)
			{
				chkPrice.Checked = true;
			}
			chkPrice.Visible = !chkBiManualFill.Checked;
		}

		/// <summary>
		/// Manual fill renames the execution buttons; the radio captions keep their last text.
		/// </summary>
		private void UpdateBuySellButtons() {
            if (!chkBiManualFill.Checked) {
                btnBuy.Text = Resources.BuyAction;
                btnSell.Text = Resources.SellAction;

                rbtBuy.Text = Resources.Buy;
                rbtSell.Text = Resources.Sell;
            } else {
                btnBuy.Text = $"{Resources.BiManualFill8} ({Resources.Buy1})";
                btnSell.Text = $"{Resources.BiManualFill8} ({Resources.Sell1})";
            }
        }

		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			// When a parent locked the symbol, focus starts on quantity.
			if (cmbSymbol.Enabled) {
				cmbSymbol.Focus();
			}
			else {
				nudOrderQty.Focus();
			}
		}

		private void tsiBiOrderFields_CheckedChanged(object sender, EventArgs e) {
			UpdateParentOrderInfo();
		}

		/// <summary>
		/// Returns the first non-empty error message in the list order, or null when none of the
		/// controls shows an error.
		/// </summary>
		private string ValidateControls() {
			foreach (var control in _validatedControls) {
				string err = errorProvider.GetError(control);
				if (!string.IsNullOrEmpty(err))
					return err;
			}

			return null;
		}

        private void cmbTimeInForce_SelectedIndexChanged(object sender, EventArgs e) {
			TimeInForce value = DataItem<TimeInForce>.GetSelectedItem(cmbTimeInForce);
			// Only GoodUntilDate shows the picker, and its visibility decides whether
			// AssignFormParameters sends an expiry date.
			bool isDay = value == TimeInForce.GoodUntilDate;
			DtpExpireDateVisible = isDay;
        }

		private bool DtpExpireDateVisible {
			get {
				return dtpExpireDate.Visible;
			}
			set {
				dtpExpireDate.Visible = value;
			}
		}
	}
}
