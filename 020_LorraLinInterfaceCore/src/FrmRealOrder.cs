/*
 * A Windows Forms dialog that creates a manual order, or replaces an existing one, under one of
 * the loaded virtual orders. The constructor fills the virtual-order list. Selecting a virtual
 * order fills the symbol list, the robot id and the allowed sides, and selecting a symbol sets the
 * quantity and price steps. Replace and CopyToResend preload the fields from an existing real
 * order item before the form is shown. Replace also stores the order ids, which put the form into
 * update mode. The Buy, Sell and Replace buttons all go through BuildAndSendRealOrder, which
 * re-checks the order status, validates quantity and price, builds a RealOrder and sends it
 * through the IServer from the registry, closing the form only on success.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.Binary;
using LorraLin.Common;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Logging;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using String = System.String;

namespace LorraLin.Interface.Core
{
	public partial class FrmRealOrder : Form
	{
		#region Types

		/// <summary>
		/// How the price field is filled: Manual leaves it to the user, CounterOffer copies the
		/// opposite side's quote, and FromLast2 moves the last trade price two percent against the
		/// chosen side.
		/// </summary>
		public enum PriceTypes
		{
			Manual = 0,
			CounterOffer = 1,
			FromLast2 = 2,
		}

		/// <summary>
		/// Leftover fills the quantity with what remains of the virtual order item for this symbol
		/// and side; Manual keeps whatever is typed.
		/// </summary>
		public enum QtyTypes
		{
			Manual = 0,
			Leftover = 1,
		}

		/// <summary>
		/// SendingOrder disables Buy, Sell and Close while the message is built; Ready enables them
		/// again after a failed send.
		/// </summary>
		public enum State
		{
			Ready = 0,
			SendingOrder = 1,
		}

		#endregion

		#region Static fields

		// ReSharper disable once InconsistentNaming
		private static readonly decimal PRICE_NEGATIVE_MIN = -1000000000;

		#endregion

		#region Fields

		/// <summary>
		/// -1 means no existing order; any other value in either field makes IsReplacing true.
		/// Replace stores the item's RealOrderId in the local id and its OrigRealOrderId in the
		/// robot id.
		/// </summary>
		long _localRoId = -1;
		long _robotRoId = -1;

		/// <summary>
		/// Sent as RobotID; it is overwritten whenever a virtual order is selected and set again by
		/// Replace and CopyToResend.
		/// </summary>
		private string _robotId;
		/// <summary>
		/// Set to true only in cmbVirtualOrder_SelectedIndexChanged for a cross strategy on a new
		/// order; nothing here sets it back to false.
		/// </summary>
		private bool _isCross;

		/// <summary>
		/// Quantity already executed by the order being replaced; TotalQty and TypedQty convert
		/// through it when RealOrderUseRemainingQty is on.
		/// </summary>
		int _origCumQty;

		/// <summary>
		/// Strategy value updates counted since the last SetSvrSymbol; the second one ends
		/// automatic pricing.
		/// </summary>
		int _numReceivedStrategyValues;
		/// <summary>
		/// Registry the IServer is taken from when an order is sent.
		/// </summary>
		IRegistry _context;
		Validator _validator;
		/// <summary>
		/// Last virtual order status recorded by UpdateChkInterruptAuto.
		/// </summary>
		VirtualOrderStatus _lastStatus;

		/// <summary>
		/// Both modes start as Manual, the zero value of each enum.
		/// </summary>
		QtyTypes _qtyType;
		PriceTypes _priceType;

		#endregion

		#region Constructors

		/// <summary>
		/// InitializeComponent must run first because UpdateVirtualOrders fills cmbVirtualOrder.
		/// The list is only filled here; a selection is made later through VirtualOrderId.
		/// </summary>
		public FrmRealOrder(IRegistry context)
		{
			this.InitializeComponent();
			this.UpdateVirtualOrders();

			_context = context;
			_validator = new Validator(new ErrorProviderValidatorResult(this.errorProvider));

			nudOrderQty.KeyPress += OrderFormUtils.nudAdd000_KeyPress;
			nudPrice.KeyPress += OrderFormUtils.nudPrice_KeyPress;

			// No radio is checked yet, so both side buttons end up disabled here.
			this.UpdateBuyOrSellButtons();
		}

		#endregion

		#region Destructors

		/// <summary>
		/// Detaches OnRealOrdersUpdated from the static RealOrders event.
		/// </summary>
		~FrmRealOrder()
		{
			DataManager.RealOrders.ItemAddedOrUpdated -= OnRealOrdersUpdated;
		}

		#endregion
	
		#region Public

		/// <summary>
		/// Get returns null when nothing is selected. Set selects the matching item, or for null
		/// the first item if the list has any. A change of selection runs
		/// cmbVirtualOrder_SelectedIndexChanged, which reloads symbols, robot id and sides.
		/// </summary>
		public long? VirtualOrderId
		{
			get => (this.cmbVirtualOrder.SelectedItem as DataItem<long>)?.Value;
			set
			{
				if(value != null)
				{
					DataItem<long>.SetSelectedItem(this.cmbVirtualOrder, (long)value);
				}
				else
				{
					if(this.cmbVirtualOrder.Items.Count > 0)
					{
						this.cmbVirtualOrder.SelectedIndex = 0;
					}
				}
			}
		}

		public string RobotId
		{
			get => _robotId;
			set => _robotId = value;
		}

		/// <summary>
		/// Setting Text raises cmbSymbol_TextChanged, which updates the title, the price minimum
		/// and the strategy value symbol.
		/// </summary>
		public string Symbol
		{
			get => this.cmbSymbol.Text;
			set => this.cmbSymbol.Text = value;	
		}

		/// <summary>
		/// Reads the displayed text rather than Value so that digits typed but not yet committed
		/// count, and returns 0 when the text does not parse; with en-US, "1,500" gives 1500. The
		/// setter goes through NumericUpDown.Value, which throws for values outside Minimum and
		/// Maximum, then refreshes the executed label and revalidates.
		/// </summary>
		public long TypedQty
		{
			get => (long.TryParse(this.nudOrderQty.Text, NumberStyles.Number, CultureInfo.CurrentUICulture, out var value) ? value : 0);
			set
			{
				nudOrderQty.Value = value;
				this.UpdateAlreadyExecuted();
				this.nudOrderQty_Validating(this.nudOrderQty, null);
			}
		}
		/// <summary>
		/// In remaining-quantity mode the user types only what is still to be executed. With
		/// OrigCumQty 300 and 700 typed, TotalQty is 1000, and setting TotalQty to 1000 puts 700
		/// back in the field. In the other mode the typed and total quantities are the same.
		/// </summary>
		public long TotalQty
		{
			get => Config.User.RealOrderUseRemainingQty ? this.OrigCumQty + this.TypedQty : this.TypedQty;
			set
			{
				if (Config.User.RealOrderUseRemainingQty)
				{
					this.TypedQty = (value - this.OrigCumQty);
				}
				else
				{
					this.TypedQty = value;
				}
			}
		}

		public int OrigCumQty
		{
			get => _origCumQty;
		    set => _origCumQty = value;
		}

		/// <summary>
		/// The setter validates at once so that the error icon matches a price assigned from code.
		/// </summary>
		public double Price
		{
			get => (double)this.nudPrice.Value;
			set
			{
				this.nudPrice.Value = (decimal)value;
				this.nudPrice_Validating(this.nudPrice, null);
			}
		}
		/// <summary>
		/// The cast drops any fractional part of the control's value.
		/// </summary>
		public long MaxShow
		{
			get => (long)this.nudMaxShow.Value;
			set => this.nudMaxShow.Value = value;
		}

		public bool IsReplacing
		{
			get => (_robotRoId != -1 || (_localRoId != -1));
		}
	
		/// <summary>
		/// Undefined when neither radio is checked. The setter maps every side other than Buy,
		/// Undefined included, to Sell.
		/// </summary>
		public OrderSide OrderSide
		{
			get =>
				this.rbtBuy.Checked ? OrderSide.Buy :
				this.rbtSell.Checked ? OrderSide.Sell :
				OrderSide.Undefined;

			set
			{
				if(value == OrderSide.Buy)
				{
					this.rbtBuy.Checked = true;
				}
				else
				{
					this.rbtSell.Checked = true;
				}
			}
		}

		/// <summary>
		/// The lookup runs under the collection lock. Orders that are Queued, RejectReceived,
		/// Filled or NotInFeeding are refused with a log entry and a warning box; every other
		/// status returns true.
		/// </summary>
		public static bool CheckRealOrderStatus(long realOrderId)
		{
			IRealOrderItem realOrderItem;
			using(Safe.Lock(DataManager.RealOrders.SyncRoot))
			{
				realOrderItem = DataManager.RealOrders.Get(realOrderId);
			}
			IxnoZa.Structures.RealOrderStatus status = realOrderItem.Status;

			switch(status)
			{
				case IxnoZa.Structures.RealOrderStatus.Queued:
				case IxnoZa.Structures.RealOrderStatus.RejectReceived:
				case IxnoZa.Structures.RealOrderStatus.Filled:
				case IxnoZa.Structures.RealOrderStatus.NotInFeeding:
				{
					string message = string.Format("{0} ({1})", Properties.Resources.OrderCantBeReplaced, Utils.GetRoStatusName(status));
					Log.Error(message);
					MessageBox.Show(FrmMain.Instance, message, Properties.Resources.InvalidStatus, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns false only when the status check refuses the order; otherwise it loads every
		/// field and returns true.
		/// </summary>
		internal bool Replace(IRealOrderItem item)
		{
			Log.Trace("FrmRealOrder - Replace( {0} )", item);
			if (!CheckRealOrderStatus(item.RealOrderId))
			{
				return false;
			}

			RealOrder realOrder = item.RealOrder;
			// Runs before the virtual order is selected, so update mode and the ids are already
			// set when the selection handlers run. With a local id set, UpdateBuyOrSellRadios
			// leaves both radios disabled and forces Sell, which is why OrderSide is assigned
			// last.
			this.SetRealOrderId(item.RealOrderId, item.OrigRealOrderId, item.RobotId);


			this.VirtualOrderId = item.VirtualOrderId;
			this.Symbol = item.Symbol;
			// Must be set before TotalQty, whose setter subtracts it: CumQty 200 and OrderQty 1000
			// give a typed 800 in remaining mode.
			this.OrigCumQty = (int)(item.CumQty ?? 0);
			this.TotalQty = item.OrderQty;
			this.MaxShow = item.MaxShow;
			this.OrderSide = item.OrderSide;

			// Four decimals are used when no StockInfo exists for the symbol; otherwise the
			// symbol's TickSizeDenominator sets the digits.
			int tickSize = 4;
			StockInfo stockInfo = DataManager.GetInfo(item.Symbol);
			if (stockInfo != null)
			{
				tickSize = stockInfo.TickSizeDenominator;
			}

			var newPrice = Math.Round(item.PriceLimit, tickSize);
			// A negative price with a non-negative minimum would make the Price setter throw, so
			// the user is warned and the minimum is lowered first.
			if (newPrice < 0 && this.nudPrice.Minimum >= 0)
			{
				var msgi = string.Format(Properties.Resources.PriceAdjustedToNegativePriceX0SymbolX1NotFlaggedWithAllowNegative,
				                        newPrice, item.Symbol);
				Log.Info(Properties.Resources.AlertShownToUser + ": " + msgi);
				MessageBox.Show(this, msgi, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.nudPrice.Minimum = PRICE_NEGATIVE_MIN;
			}
			this.Price = newPrice;

			Log.Trace("FrmRealOrder - Replace fields loaded: TypedQty:{0} OrigCumQty:{1} TotalQty:{2}", this.TypedQty, this.OrigCumQty, this.TotalQty);

			this.UpdateFieldsSelection();

			this.UpdateWindowTitle();

			VirtualOrder virtualOrder = DataManager.GetVirtualOrder(item.VirtualOrderId);
			// For TWAP and DMA strategies the quantity field is locked and its label notes it.
			// Because the field is disabled, nudOrderQty_Validating clears its error instead of
			// blocking the send.
			if (virtualOrder != null)
			{
				StrategyAlgorithm strategyAlgorithm = virtualOrder.TargetStrategy;
				if ((strategyAlgorithm == StrategyAlgorithm.TWAP) ||
				    (strategyAlgorithm == StrategyAlgorithm.DMA))
				{
					this.nudOrderQty.Enabled = false;
					this.lblOrderQty.Text = Properties.Resources.Quantity4 + " (" + Properties.Resources.CantReplaceFieldOnThisStrategy + ")";
				}
			}

			return true;
		}

		/// <summary>
		/// Loads the same fields as Replace but sets no order ids, so the form stays in new-order
		/// mode and sends a fresh order. A null item raises NullReferenceException rather than
		/// returning false.
		/// </summary>
		internal bool CopyToResend(IRealOrderItem item)
		{
			Log.Trace("FrmRealOrder.CopyToResend( {0} )", item);

			if (item == null)
				throw new NullReferenceException("Null item passed to FrmRealOrder.CopyToResend()");

			this.VirtualOrderId = item.VirtualOrderId;
			this.RobotId = item.RobotId;
			this.Symbol = item.Symbol;
			this.TotalQty = item.OrderQty;
			this.MaxShow = item.MaxShow;
			this.OrderSide = item.OrderSide;

			int tickSize = 4;
			StockInfo stockInfo = DataManager.GetInfo(item.Symbol);
			if (stockInfo != null)
			{
				tickSize = stockInfo.TickSizeDenominator;
			}
			this.Price = Math.Round(item.PriceLimit, tickSize);

			return true;
		}

		/// <summary>
		/// CreateControl forces the handles and layout to exist before a control is positioned.
		/// Replace is chosen when a robot order id is set, otherwise the button of the current
		/// side.
		/// </summary>
		public void CenterExecButtonOnCursor()
		{
			this.CreateControl();
			Control ctrl = null;
			if (_robotRoId != -1)
			{
				ctrl =  this.btnReplace;
			}
			else if (this.OrderSide == OrderSide.Buy)
			{	
				ctrl =  this.btnBuy;
			}
			else
			{
				ctrl =  this.btnSell;	
			}
			Utils.CenterControlUnderCursor(this, ctrl);
		}

		#endregion

		#region Order Qty

		/// <summary>
		/// Switching to Leftover recomputes the quantity at once; switching to Manual only relabels
		/// and keeps the current value.
		/// </summary>
		public QtyTypes QtyType
		{
			get => _qtyType;
		    set
			{
				_qtyType = value;
				switch(value)
				{
					case QtyTypes.Manual:
					this.lblOrderQty.Text = Properties.Resources.Quantity;
					break;

					case QtyTypes.Leftover:
					this.lblOrderQty.Text = Properties.Resources.Quantity + " - " + Properties.Resources.Leftover;
					this.AssignByQtyType();
					break;
				}
			}
		}

		/// <summary>
		/// Builds a new menu on each click with the current mode checked and opens it below the
		/// label; a click on the label runs the same handler.
		/// </summary>
		private void btnOrderQty_Click(object sender, EventArgs e)
		{
			var mnu = new ContextMenuStrip();
			var itm = new ToolStripMenuItem(Properties.Resources.Manual, null, this.OnOrderQtyManual);
			var itmL = new ToolStripMenuItem(Properties.Resources.Leftover, null, this.OnOrderQtyLeftover);

			switch(this.QtyType)
			{
				case QtyTypes.Manual:
				itm.Checked = true;
				break;

				case QtyTypes.Leftover:
				itmL.Checked = true;
				break;
			}

			mnu.Items.Add(itm);
			mnu.Items.Add(itmL);

			mnu.Show(this.lblOrderQty, 0, lblOrderQty.Height);
		}

		/// <summary>
		/// Sender and e are not read, so callers pass null. A disabled field never carries an
		/// error, an empty text is invalid, and zero or less must be greater than 0.
		/// </summary>
		private void nudOrderQty_Validating(object sender, CancelEventArgs e)
		{
			if(!this.nudOrderQty.Enabled) {
				this.errorProvider.SetError(this.nudOrderQty, null);
			}
			else if (StringUtils.IsNullOrWhiteSpace(this.nudOrderQty.Text))
			{
				this.errorProvider.SetError(this.nudOrderQty, Properties.Resources.InvalidValue);
			}
			else
			{
				decimal value = this.nudOrderQty.Value;
				if (value <= 0)
				{
					this.errorProvider.SetError(this.nudOrderQty, string.Format(Properties.Resources.ValueMustBeGreaterThan, 0));
				}
				else
				{
					this.errorProvider.SetError(this.nudOrderQty, null);
				}

				Log.Trace("FrmRealOrder - OrderQty validated: {0} - '{1}'", this.nudOrderQty.Value, errorProvider.GetError(nudOrderQty));
			}
		}

		/// <summary>
		/// Keeps the executed/remaining label in step with the typed quantity.
		/// </summary>
		private void txtOrderQty_TextChanged(object sender, EventArgs e)
		{
			this.UpdateAlreadyExecuted();
		}

		/// <summary>
		/// Validates when focus leaves the field.
		/// </summary>
		private void nudOrderQty_Leave(object sender, EventArgs e)
		{
			this.nudOrderQty_Validating(null, null);
		}

		private void OnOrderQtyManual(object sender, EventArgs e)
		{
			this.QtyType = QtyTypes.Manual;
		}
		private void OnOrderQtyLeftover(object sender, EventArgs e)
		{
			this.QtyType = QtyTypes.Leftover;
		}

		#endregion

		#region Price

		/// <summary>
		/// A non-manual mode applies any cached strategy value at once, then subscribes the symbol
		/// and requests fresh values. Manual mode clears the svr symbols. The form is resized
		/// afterwards because the svr row may have appeared.
		/// </summary>
		public PriceTypes PriceType
		{
			get => _priceType;
		    set
			{
				_priceType = value;
				switch(value)
				{
					case PriceTypes.Manual:
					this.lblPrice.Text = Properties.Resources.Price;
					break;

					case PriceTypes.CounterOffer:
					this.lblPrice.Text = Properties.Resources.Price + " - " + Properties.Resources.CounterOffer;
					break;

					case PriceTypes.FromLast2:
					this.lblPrice.Text = Properties.Resources.Price + " - 2" + Properties.Resources.PercFromLastTradeAbrev5;
					break;
				}

				if(value != PriceTypes.Manual)
				{
					string symbol = this.cmbSymbol.Text.Trim();
					StrategyValue sv = this.svr.GetStrategyValue(symbol);

					if(sv != null)
					{
						this.AssignByPriceType(sv);	
					}

					SetSvrSymbol();
					this.svr.Visible = true;
				}
				else
				{
					this.svr.ClearSymbols();
				}

				this.tlp_SizeChanged(null, null);
			}
		}

		/// <summary>
		/// Resets the counter, so a new symbol gets two more updates before pricing reverts to
		/// Manual.
		/// </summary>
		private void SetSvrSymbol()
		{
			string symbol = this.cmbSymbol.Text.Trim();
			this.svr.SetSymbol(symbol);
			this._numReceivedStrategyValues = 0;
			this.svr.RequestStrategyValues();
		}

		/// <summary>
		/// Each update reprices. On the second update since the last SetSvrSymbol the mode returns
		/// to Manual, which clears the svr symbols and leaves the last computed price in the field.
		/// </summary>
		private void OnStrategyValue()
		{
			this.AssignByPriceType();
			if(++this._numReceivedStrategyValues >= 2)
			{
				this.PriceType = PriceTypes.Manual;
			}
		}

		
		/// <summary>
		/// A zero quote counts as missing and leaves the price untouched. With a last trade of
		/// 10.00, FromLast2 gives 10.20 for a buy and 9.80 for a sell. An undefined side is logged
		/// and changes nothing.
		/// </summary>
		private void AssignByPriceType(StrategyValue sv)
		{
			if (this.PriceType == PriceTypes.Manual)
			{
				return;
			}
			float value1;
			switch(this.PriceType)
			{
				case PriceTypes.CounterOffer:
					// Utils.Inv gives the other side, so a buy takes the quote of the sellers and
					// a sell takes the quote of the buyers.
					value1 = Utils.GetPrice(sv, Utils.Inv(this.OrderSide));
					if(value1 == 0)
					{
						Log.Error("Specific quote not found when assigning Price by PriceType");
						return;
					}
					break;

				case PriceTypes.FromLast2:
					value1 = Utils.GetLastPrice(sv);
					if(value1 == 0)
					{
						Log.Error("Specific quote not found when assigning Price by PriceType");
						return;
					}
					switch(this.OrderSide)
					{
						case OrderSide.Buy:
				        value1 = value1 * 1.02f;
						break;

						case OrderSide.Sell:
				        value1 = value1 * 0.98f;
						break;

						default:
						Log.Error("Invalid Side {0} when assigning Price by PriceType", this.OrderSide);
						return;
					}
					break;

				default:
					Log.Error("Invalid PriceType {0} when assigning Price by PriceType", this.PriceType);
					return;
			}
			
			this.nudPrice.Value = (decimal)value1;
			this.nudPrice_Validating(null, null);
		}
		
		/// <summary>
		/// Does nothing when svr has no cached value for the trimmed symbol yet; OnStrategyValue
		/// calls it again once values arrive.
		/// </summary>
		private void AssignByPriceType()
		{
			string symbol = this.cmbSymbol.Text.Trim();
			StrategyValue sv = this.svr.GetStrategyValue(symbol);
		
			if(sv == null)
			{
				return;
			}
			this.AssignByPriceType(sv);
		}

		/// <summary>
		/// Same menu pattern as the quantity menu, with the current price mode checked; the label
		/// click runs it too.
		/// </summary>
		private void btnPrice_Click(object sender, EventArgs e)
		{
			var mnu = new ContextMenuStrip();
			var itm = new ToolStripMenuItem(Properties.Resources.Manual, null, this.OnPriceTypeManual);
			var itmC = new ToolStripMenuItem(Properties.Resources.CounterOffer, null, this.OnPriceTypeCounterOffer);
			var itmL = new ToolStripMenuItem("2" + Properties.Resources.PercFromLastTradeAbrev5, null, this.OnPriceTypeFromLast2);

			switch(this.PriceType)
			{
				case PriceTypes.Manual:
				itm.Checked = true;
				break;

				case PriceTypes.CounterOffer:
				itmC.Checked = true;
				break;

				case PriceTypes.FromLast2:
				itmL.Checked = true;
				break;
			}

			mnu.Items.Add(itm);
			mnu.Items.Add(itmC);
			mnu.Items.Add(itmL);

			mnu.Show(this.lblPrice, 0, lblPrice.Height);
		}

		private void OnPriceTypeManual(object sender, EventArgs e)
		{
			this.PriceType = PriceTypes.Manual;
		}

		private void OnPriceTypeCounterOffer(object sender, EventArgs e)
		{
			this.PriceType = PriceTypes.CounterOffer;
		}

		private void OnPriceTypeFromLast2(object sender, EventArgs e)
		{
			this.PriceType = PriceTypes.FromLast2;
		}
		#endregion

		/// <summary>
		/// Runs after any Replace or CopyToResend preload. Reapplying the Manual setters refreshes
		/// the labels and, for price, hides and clears svr. svr is then bound to this form and to
		/// the robot client's receiver, and its update event drives OnStrategyValue.
		/// </summary>
		private void FrmRealOrder_Load(object sender, EventArgs e)
		{	
			this.UpdateFieldsSelection();
			if(this._qtyType == QtyTypes.Manual)
			{
				this.QtyType = QtyTypes.Manual;
			}
		    if (this._priceType == PriceTypes.Manual)
		    {
			    this.svr.Visible = false;
			    this.PriceType = PriceTypes.Manual;
		    }
			this.svr.SyncControl = this;
			this.svr.MessageReceiver = ClientManager.RobotClient.EfFixClient.Receiver;
			this.svr.AllStrategyValuesUpdated += this.OnStrategyValue;
			new CheckBoxLabel(this.lblResetVolume, this.chkResetVolume, this);
		}
		
		/// <summary>
		/// Also switches the buttons to update mode and shows how much of the existing order has
		/// already executed.
		/// </summary>
		private void SetRealOrderId(long localRoId, long robotRoId, String robotId)
		{
			_localRoId = localRoId;
			_robotRoId = robotRoId;
			this.RobotId = robotId;
			this.SetUpdateMode(true);

			UpdateAlreadyExecuted();
		}

		/// <summary>
		/// Groups items by virtual order id into one entry per order, with text made from the
		/// original id, the strategy name and each symbol followed by a comma. Items in order 5
		/// with original id 17, strategy X and symbols AAA and BBB give "#17 - X (AAA,BBB,". Items
		/// without an id are skipped.
		/// </summary>
		private void UpdateVirtualOrders()
		{
			const string DELIMITER = ",";

			this.cmbVirtualOrder.Items.Clear();

			var voIdStrategySymbolsPair = new Dictionary<long, string>();
			using(Safe.Lock(DataManager.VirtualOrders.SyncRoot))
			{
				foreach(IVirtualOrderItem item in DataManager.VirtualOrders.Data)
				{
					if(item.VirtualOrderId == null)
						continue;
						
					long voId = (long)item.VirtualOrderIdValue;

					string symbolsOfStrategy;
					if (!voIdStrategySymbolsPair.TryGetValue(voId, out symbolsOfStrategy))
					{
						symbolsOfStrategy = "#" + item.OrigVirtualOrderIdValue.Value + " - " + item.StrategyName + " (";
					}
					
					symbolsOfStrategy += item.Symbol + DELIMITER;

					voIdStrategySymbolsPair[voId] = symbolsOfStrategy;
				}
			}

			foreach(var pair in voIdStrategySymbolsPair)
			{
				var dataItem = new DataItem<long>(pair.Key, pair.Value);

				this.cmbVirtualOrder.Items.Add(dataItem);
			}
		}

		/// <summary>
		/// Symbols are shown without a trailing "_" or " _". The result symbol and duplicates
		/// produced by that trimming are left out.
		/// </summary>
		private void UpdateSymbols()
		{
			this.cmbSymbol.Items.Clear();

			var voItens = DataManager.GetBaseVirtualOrderItemsFor(this.GetCurrentLocalVirtualOrderId());
			foreach(var item in voItens)
			{
				string symbol = item.Symbol;
				symbol = this.FilterSymbol(symbol);

				if ((symbol != VirtualOrderItem.RESULT_SYMBOL) && (!this.cmbSymbol.Items.Contains(symbol)))
				{
					this.cmbSymbol.Items.Add(symbol);
				}
			}
		}

		/// <summary>
		/// Selecting the first symbol raises the symbol handlers, so sides and increments follow.
		/// The robot id always comes from the newly selected virtual order. For a new cross order
		/// the side controls are hidden and only the Replace button remains, which then sends an
		/// undefined side.
		/// </summary>
		private void cmbVirtualOrder_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdateSymbols();

			if(this.cmbSymbol.Items.Count > 0)
			{
				this.cmbSymbol.SelectedIndex = 0;
			}

			var selItem = this.cmbVirtualOrder.SelectedItem as DataItem<long>;
			VirtualOrder vo = DataManager.GetVirtualOrder(selItem.Value);
			_robotId = vo.RobotID;

			this.UpdateChkInterruptAuto();

			this.UpdateBuyOrSellRadios();

			// Cross
			if(Utils.IsCross(vo.TargetStrategy) && !this.IsReplacing)
			{
				_isCross = true;
				this.btnBuy.Visible = false;
				this.btnSell.Visible = false;
				this.rbtSell.Visible = false;
				this.rbtBuy.Visible = false;
				this.btnReplace.Visible = true;
				this.btnReplace.Text = "Executar";
			}
		}

		/// <summary>
		/// The form closes only when the order was sent, so a failed validation leaves the inputs
		/// for correction.
		/// </summary>
		private void btnBuy_Click(object sender, EventArgs e)
		{
			if(this.BuildAndSendRealOrder(OrderSide.Buy))
			{
				this.Close();
			}
		}

		private void btnSell_Click(object sender, EventArgs e)
		{
			if(this.BuildAndSendRealOrder(OrderSide.Sell))
			{
				this.Close();
			}
		}

		/// <summary>
		/// For a replace, or any non-cross order, the side comes from the Buy radio: checked means
		/// Buy, anything else Sell. A new cross order is sent with OrderSide.Undefined.
		/// </summary>
		private void btnReplace_Click(object sender, EventArgs e)
		{
			bool result = false;
			if(!this._isCross || this.IsReplacing)
			{
				if(this.rbtBuy.Checked)
				{
					result = this.BuildAndSendRealOrder(OrderSide.Buy);
				}
				else
				{
					result = this.BuildAndSendRealOrder(OrderSide.Sell);
				}
			}
			else
			{	
				result = this.BuildAndSendRealOrder(OrderSide.Undefined);
			}
			
			if(result)
			{
				this.Close();
			}
		}
	        
		/// <summary>
		/// Steps run in order: status check, validation, trace, buttons disabled, message build and
		/// send. Any exception is logged and shown, the buttons are enabled again and false is
		/// returned. On success the state stays SendingOrder because the caller closes the form.
		/// </summary>
		private bool BuildAndSendRealOrder(OrderSide orderSide)
		{
			if(!this.CheckExistingOrderStatus())
			{
				return false;
			}

			if(!this.ValidateAll())
			{
				return false;
			}

			if(Log.HasTrace)
			{
				Log.Trace("FrmRealOrder.BuildAndSendRealOrder() - Symbol={0} TypedQty={1} OrigCumQty={2} TotalQty={3} Price={4} MaxShow={5}",
							     this.Symbol, this.TypedQty, this.OrigCumQty, this.TotalQty, this.Price, this.MaxShow);
			}

			this.ChangeState(State.SendingOrder);

			try
			{
				// The server-side (original) virtual order id is sent, or long.MinValue when the
				// selected order cannot be found.
				long moId = this.GetCurrentServerVirtualOrderId();
				string symbol = this.cmbSymbol.Text;

				var realOrder = new RealOrder();
				realOrder.Manual = true;
				realOrder.Symbol = symbol;
				realOrder.OrderSide = orderSide;
				realOrder.VirtualOrderID = moId;
				realOrder.RobotID = _robotId;
				realOrder.TraderID = Config.User.TraderId;

				// Older robot protocols get no reset-volume flag; a trader other than the order's
				// owner is recorded as modifier only from version 58.
				if (ClientManager.RobotClient.ProtocolVersion >= 71)
					realOrder.ResetVolume = this.chkResetVolume.Checked;

				// The status depends only on the robot order id: -1 queues a send, anything else
				// queues a replace.
				if(_robotRoId == -1)
					realOrder.OrderStatus = IxnoZa.Structures.RealOrderStatus.MessageQueuedRoSend;
				else
					realOrder.OrderStatus = IxnoZa.Structures.RealOrderStatus.MessageQueuedRoRep;

				if(this.IsReplacing)
				{
					realOrder.RealOrderID = _robotRoId;

					IRealOrderItem realOrderItem = DataManager.RealOrderMapper.Data.Get(_localRoId);
					if ((ClientManager.RobotClient.ProtocolVersion >= 58) && (realOrderItem.TraderID != Config.User.TraderId))
					{
						realOrder.ModifyingTraderID = Config.User.TraderId;
					}
				}

				// Parses the displayed text with the current culture, so a value still being typed
				// is the one that is sent.
				realOrder.PriceLimit = float.Parse(this.nudPrice.Text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands);
				realOrder.OrderQty = this.TotalQty;
				// An empty max-show text leaves MaxShow at the RealOrder default.
				if (this.nudMaxShow.Text.Length > 0)
				{
					realOrder.MaxShow = int.Parse(this.nudMaxShow.Text, NumberStyles.AllowThousands);
				}
				IServer server = _context.Get<IServer>();
			
				server.Send(new EFRealOrderMsg(realOrder));
			}
			catch(Exception ex)
			{
				string message = "Unexpected error sending manual order: " + LorraLin.Common.Print.PrintException(ex);

				Log.Error(message);
				MessageBox.Show(this, message, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

				this.ChangeState(State.Ready);

				return false;
			}

			return true;
		}

		/// <summary>
		/// Runs both validators again, then passes only when neither control carries an error text;
		/// max show takes no part.
		/// </summary>
		private bool ValidateAll()
		{
			this.nudOrderQty_Validating(null, null);
			this.nudPrice_Validating(null, null);
			return string.IsNullOrEmpty(errorProvider.GetError(nudOrderQty)) && 
			       string.IsNullOrEmpty(errorProvider.GetError(nudPrice));
		}

		/// <summary>
		/// Only a replace has an order to check. Its status can change while the dialog is open,
		/// for example to Filled.
		/// </summary>
		private bool CheckExistingOrderStatus()
		{
			if(_localRoId != -1)
			{
				if (!CheckRealOrderStatus(_localRoId))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The side buttons follow the radios, and UpdateBuyOrSellButtons may choose a different
		/// AcceptButton than the one set just before it.
		/// </summary>
		private void rbtBuy_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateWindowTitle();
			this.AcceptButton = this.btnBuy;
			this.UpdateBuyOrSellButtons();
		}

		private void rbtSell_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateWindowTitle();
			this.AcceptButton = this.btnSell;
			this.UpdateBuyOrSellButtons();
		}

		/// <summary>
		/// In update mode Buy and Sell are hidden and disabled, the symbol is locked and Replace is
		/// shown; false reverses each setting.
		/// </summary>
		private void SetUpdateMode(bool value)
		{
			this.btnBuy.Visible = !value;
			this.btnSell.Visible = !value;
			
			this.btnBuy.Enabled = !value;
			this.btnSell.Enabled = !value;
			
			this.cmbSymbol.Enabled = !value;
			this.btnReplace.Visible = value;

			this.UpdateBuyOrSellButtons();
		}

		private void ChangeState(State state)
		{
			switch(state)
			{
				case State.Ready:
				this.btnBuy.Enabled = true;
				this.btnSell.Enabled = true;
				this.btnClose.Enabled = true;
				break;

				case State.SendingOrder:
				this.btnBuy.Enabled = false;
				this.btnSell.Enabled = false;
				this.btnClose.Enabled = false;
				break;
			}
		}

		/// <summary>
		/// Throws when the selected virtual order has no base item. A Pending or Active status
		/// equal to the last one returns early; otherwise the status is stored, with Other stored
		/// as Cancelled, and lblUpdating is cleared.
		/// </summary>
		private void UpdateChkInterruptAuto()
		{
			long localVirtualOrderId = GetCurrentLocalVirtualOrderId();
			var voItem = DataManager.GetFirstBaseVirtualOrderItemFor(localVirtualOrderId);

			if (voItem == null)
			{
				throw new InvalidOperationException(string.Format("Could not find VirtualOrder for #{0}/{1}",
						       this.GetCurrentDisplayVirtualOrderId(), this.cmbSymbol.Text));
			}

			var newStatus = voItem.StatusValue;
			if((newStatus == VirtualOrderStatus.Pending) || (newStatus == VirtualOrderStatus.Active))
			{
				if (newStatus == _lastStatus)
					return;
			}

			if(newStatus != VirtualOrderStatus.Other)
			{
				_lastStatus = newStatus;
			}
			else
			{
				_lastStatus = VirtualOrderStatus.Cancelled;
			}
			this.lblUpdating.Text = "";
		}

		/// <summary>
		/// Maps the local list id to the original id used by the server; long.MinValue when nothing
		/// matches, including when nothing is selected.
		/// </summary>
		private long GetCurrentServerVirtualOrderId()
		{
			long localVoId = this.GetCurrentLocalVirtualOrderId();
			VirtualOrder virtualOrder = DataManager.GetVirtualOrder(localVoId);

			if (virtualOrder == null)
			{
				return long.MinValue;
			}
			return virtualOrder.OrigVirtualOrderID;
		}

		/// <summary>
		/// -1 when no virtual order is selected.
		/// </summary>
		private long GetCurrentLocalVirtualOrderId()
		{
			if(this.cmbVirtualOrder.SelectedItem == null)
			{
				return -1;
			}
			return ((DataItem<long>)cmbVirtualOrder.SelectedItem).Value;
		}

		/// <summary>
		/// The robot id prefix, as in "&lt;robot&gt;-17", is added only when several robot ids
		/// exist and one is known.
		/// </summary>
		private string GetCurrentDisplayVirtualOrderId()
		{
			long serverVoId = this.GetCurrentServerVirtualOrderId();
			if(DataManager.HasMultipleRobotIds && !string.IsNullOrEmpty(_robotId))
			{
				return string.Format("{0}-{1}", _robotId, serverVoId);
			}
			return serverVoId.ToString();
		}

		private void cmbSymbol_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdateBuyOrSellRadios();
			this.UpdateSymbolData();
		}

		/// <summary>
		/// Both radios start disabled. For a new order, each side enabled is one that an item of
		/// the selected symbol actually trades. If Buy is not enabled Sell is forced, else if Sell
		/// is not enabled Buy is forced; with both enabled the choice stays. The handlers are
		/// called directly because checking an already checked radio raises no CheckedChanged.
		/// </summary>
		private void UpdateBuyOrSellRadios()
		{
			var voItens = DataManager.GetBaseVirtualOrderItemsFor(this.GetCurrentLocalVirtualOrderId());

			this.rbtBuy.Enabled = false;
			this.rbtSell.Enabled = false;

			if(_localRoId == -1) // New order, not replace
			{
				foreach(var item in voItens)
				{
					if(this.FilterSymbol(item.Symbol) == this.cmbSymbol.Text)
					{
						if(item.OrderSideValue == OrderSide.Buy)
						{
							this.rbtBuy.Enabled = true;
						}
						if(item.OrderSideValue == OrderSide.Sell)
						{
							this.rbtSell.Enabled = true;
						}
					}
				}
			}

			if(!this.rbtBuy.Enabled)
			{
				this.rbtSell.Checked = true;
				this.rbtSell_CheckedChanged(null, null);
			}
			else if(!this.rbtSell.Enabled)
			{
				this.rbtBuy.Checked = true;
				this.rbtBuy_CheckedChanged(null, null);
			}
		}

		/// <summary>
		/// Control.Visible reads false until the form and its parents are shown, so before
		/// FrmRealOrder_Shown this picks btnReplace as AcceptButton.
		/// </summary>
		private void UpdateBuyOrSellButtons()
		{
			this.btnBuy.Enabled = rbtBuy.Checked;
			this.btnSell.Enabled = rbtSell.Checked;
			if(this.btnBuy.Visible && this.btnBuy.Enabled)
			{
				this.AcceptButton = this.btnBuy;
			}
			else if(this.btnSell.Visible && this.btnSell.Enabled)
			{
				this.AcceptButton = this.btnSell;
			}
			else
			{
				this.AcceptButton = this.btnReplace;
			}
		}

		/// <summary>
		/// Without StockInfo the quantities step by 100 and the price shows 2 decimals stepping by
		/// 0.01. Otherwise the round lot, TickSizeDenominator and MinPriceIncrement of the symbol
		/// apply.
		/// </summary>
		private void UpdateSymbolData()
		{
		    const int DEFAULT_TICK_SIZE_DENOMINATOR = 2;
            const decimal DEFAULT_MIN_PRICE_INCREMENT = .01m;
            const int DEFAULT_ROUND_LOT = 100;

			int tickSizeDenominator = DEFAULT_TICK_SIZE_DENOMINATOR;
			int roundLot = DEFAULT_ROUND_LOT;
			decimal minPriceIncrement = DEFAULT_MIN_PRICE_INCREMENT;

			StockInfo stockInfo = DataManager.GetInfo(this.cmbSymbol.Text.Trim());
			if (stockInfo != null)
			{
				roundLot = stockInfo.RoundLot;
				tickSizeDenominator = stockInfo.TickSizeDenominator;
				minPriceIncrement = (decimal)stockInfo.MinPriceIncrement;
			}

			this.nudOrderQty.Increment = roundLot;
			this.nudMaxShow.Increment = roundLot;
			this.nudPrice.DecimalPlaces = tickSizeDenominator;
			this.nudPrice.Increment = minPriceIncrement;
		}

		/// <summary>
		/// Leftover is OrderQty minus the larger of the fills counted from real orders and the
		/// confirmed accumulated quantity: 1000 - max(300, 250) = 700. A replace adds back the
		/// order's own CumQty, say 100, giving 800, because the new total must cover what it
		/// already filled. Errors, including a value the control rejects, are logged and not
		/// raised.
		/// </summary>
		private void AssignByQtyType()
		{
			try 
			{
				switch (this.QtyType)
				{
					case QtyTypes.Leftover:
						long localVoId = this.GetCurrentLocalVirtualOrderId();
						var mvoItem = DataManager.GetBaseVirtualOrderItemFor(localVoId, this.Symbol, this.OrderSide);
						if (mvoItem == null)
						{
							Log.Error("Could not find VoItem for Leftover Manual Order QtyType");
							return;
						}
	
						double leftover = mvoItem.OrderQtyValue - Math.Max(mvoItem.CumQtyFromRos, mvoItem.ConfAccumQtyValue ?? 0);
	
						if (_localRoId != -1)
						{
							var roItem = DataManager.RealOrderMapper.Data.Get(_localRoId);
							leftover += roItem.CumQty ?? 0;
						}

						this.nudOrderQty.Value = (decimal)leftover;
				        this.nudOrderQty_Validating(null, null);
				        break;
				}
			} catch (Exception e) 
			{
				Log.Exception("Unexpected error assigning quantity by QtyType ({0})", e, this.QtyType);
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Focus goes to the quantity field. Buttons are recomputed here because only now do their
		/// Visible values reflect the shown form.
		/// </summary>
		private void FrmRealOrder_Shown(object sender, EventArgs e)
		{
			Log.Trace("FrmRealOrder - Shown: Symbol={0} TypedQty={1} TotalQty={2} OrigCumQty={3} Price={4} MaxShow={5} OrderSide={6}", this.Symbol, this.TypedQty, this.TotalQty, this.OrigCumQty, this.Price, this.MaxShow, this.OrderSide);
			this.nudOrderQty.Focus();
			this.UpdateBuyOrSellButtons();
		}

		/// <summary>
		/// A security that does not allow negative prices gets a minimum of 0; an unknown symbol
		/// keeps the previous minimum. If strategy values are being shown, the new symbol is
		/// subscribed.
		/// </summary>
		private void cmbSymbol_TextChanged(object sender, EventArgs e)
		{
			this.UpdateWindowTitle();
			ISecurity security = FeedDataMngr.GetSecurityBySymbol(cmbSymbol.Text);
		    if (security != null) {
		        if (!security.AllowNegativePx)
		            nudPrice.Minimum = 0;
		        else
		            nudPrice.Minimum = PRICE_NEGATIVE_MIN;
		    }

		    if (svr.Visible)
				this.SetSvrSymbol();

		}

		/// <summary>
		/// The side word is Buy, Sell or both joined by "/". A replace puts its local order id into
		/// the title; a new order uses a different resource format without it.
		/// </summary>
		private void UpdateWindowTitle()
		{
			string buyOrSell;
			if(this.rbtBuy.Checked)
			{
				buyOrSell = Properties.Resources.Buy.ToLower();
			}
			else if(this.rbtSell.Checked)
			{
				buyOrSell = Properties.Resources.Sell.ToLower();
			}
			else
			{
				buyOrSell = Properties.Resources.Buy.ToLower() + "/" + Properties.Resources.Sell.ToLower();
			}

			if(_localRoId != -1)
			{
				string replacingWord = Properties.Resources.Replacing;
				string robotOrderString = " " + _robotRoId;
				
				this.Text =	string.Format(Properties.Resources.ManualOrderReplaceOfSymbolForRobotOrder,
				                          _localRoId, buyOrSell, this.cmbSymbol.Text.Trim(), this.GetCurrentDisplayVirtualOrderId());
			}
			else
			{
				this.Text =	string.Format(Properties.Resources.NewManualOrderOfSymbolForRobotOrder,
				                          buyOrSell, this.cmbSymbol.Text.Trim(), this.GetCurrentDisplayVirtualOrderId());
			}
		}

		/// <summary>
		/// Ignores updates for any order other than the one being replaced.
		/// </summary>
		private void OnRealOrdersUpdated(IDataSync<long, IRealOrderItem> sender, IRealOrderItem item)
		{
			if(item.RealOrderId != _localRoId)
				return;

			this.UpdateAlreadyExecuted(item);
		}

		/// <summary>
		/// Reads the order under the collection lock. For a new order (-1), or one no longer
		/// present, the label stays unchanged.
		/// </summary>
		private void UpdateAlreadyExecuted()
		{
			IRealOrderItem realOrderItem;
			using(Safe.Lock(DataManager.RealOrders.SyncRoot))
			{
				realOrderItem = DataManager.RealOrders.Get(_localRoId);
			}
			if (realOrderItem != null)
			{
				UpdateAlreadyExecuted(realOrderItem);
			}
		}

		/// <summary>
		/// An item for another order throws ArgumentException. No fills gives an empty text. With
		/// CumQty 300 and TotalQty 1000 the label shows 300 and a total of 1,000 in remaining mode,
		/// and otherwise 300 executed and 700 remaining.
		/// </summary>
		private void UpdateAlreadyExecuted(IRealOrderItem realOrder)
		{
			if(realOrder.RealOrderId != _localRoId)
				throw new ArgumentException(string.Format("Invalid RealOrderId #{0}, expected #{1}", realOrder.RealOrderId, this._localRoId));

		    string txt;
			if((realOrder.CumQty == null) || (realOrder.CumQty == 0))
			{
				txt = "";
			}
			else
			{
				if(Config.User.RealOrderUseRemainingQty)
				{
                    txt = $"{Properties.Resources.AlreadyExecQtyAbrev8}: {realOrder.CumQty.Value:N0}  {Properties.Resources.Total}: {this.TotalQty:N0}";
				}
				else
				{
					txt = $"{Properties.Resources.AlreadyExecQtyAbrev8}: {realOrder.CumQty.Value:N0}  {Properties.Resources.RemainingAbrev8}: {this.TotalQty - realOrder.CumQty.Value:N0}";
				}
			}

			// Logs only real changes, though the text is always assigned.
			if(this.lblAlreadyExecuted.Text != txt)
			{
				Log.Trace("FrmRealOrder - lblAlreadyExecuted.Text updated to: {0}", txt);
			}
			this.lblAlreadyExecuted.Text = txt;
		}

		/// <summary>
		/// "ABC _" and "ABC_" both become "ABC"; the two-character suffix is tested first so its
		/// space is removed as well.
		/// </summary>
		private string FilterSymbol(string symbol)
		{
			if(symbol.EndsWith(" _"))
			{
				return symbol.Substring(0, symbol.Length - 2); // " _"
			}
			if(symbol.EndsWith("_"))
			{
				return symbol.Substring(0, symbol.Length - 1);
			}
			return symbol;
		}

		/// <summary>
		/// The text is parsed with the current UI culture; text that does not parse is an invalid
		/// value. A price of zero or less passes only when the symbol's security allows negative
		/// prices.
		/// </summary>
		private void nudPrice_Validating(object sender, CancelEventArgs e)
		{
			if (!double.TryParse(this.nudPrice.Text, NumberStyles.AllowThousands | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
				CultureInfo.CurrentUICulture, out var value))
			{
				this.errorProvider.SetError(this.nudPrice, Properties.Resources.InvalidValue);
			}
			else if (this.nudPrice.Value <= 0)
			{
			    var s = FeedDataMngr.GetSecurityBySymbolOrDefault(this.cmbSymbol.Text);
			    if (!s.AllowNegativePx)
					this.errorProvider.SetError(this.nudPrice, string.Format(Properties.Resources.ValueMustBeGreaterThan, 0));
			    else
					this.errorProvider.SetError(this.nudPrice, null);
			}
			else
			{
				this.errorProvider.SetError(this.nudPrice, null);
			}

			Log.Trace("FrmRealOrder - Price validated: {0} - '{1}'", nudPrice.Value, errorProvider.GetError(nudPrice));
		}

		/// <summary>
		/// Unlike the other validators it sets e.Cancel, so it cannot be called with a null e.
		/// Empty text is allowed; a non-integer or a value of zero or less cancels with an error.
		/// </summary>
		private void txtMaxShow_Validating(object sender, CancelEventArgs e)
		{
			bool toWarnError = !string.IsNullOrEmpty(this.warningProvider.GetError(this.nudMaxShow));

			this.warningProvider.SetError(this.nudMaxShow, null);
			string text = this.nudMaxShow.Text.Trim();

			if(text.Length == 0)
			{
				this.errorProvider.SetError(this.nudMaxShow, null);
			}
			else if (!int.TryParse(text, NumberStyles.AllowThousands, CultureInfo.CurrentUICulture, out var result))
			{
				e.Cancel = true;
				this.errorProvider.SetError(this.nudMaxShow, "Número inteiro inválido");
			}
			else if (result <= 0)
			{
				e.Cancel = true;
				this.errorProvider.SetError(this.nudMaxShow, "Número deve ser maior que 0");
			}
			else
			{
				this.errorProvider.SetError(this.nudMaxShow, null);

				StockInfo stockInfo = DataManager.GetInfo(this.cmbSymbol.Text.Trim());
				if (stockInfo != null)
				{
					// Adding 0.5 before the int cast rounds half up for positive values: a
					// multiplier of 1 over a quotation form of 1 gives 10.5, which becomes 10.
					int minDisplayedLot = (int)(10 * (stockInfo.ContractMultiplier / stockInfo.QuotationForm) + 0.5);

					if (result < minDisplayedLot)
					{
						this.warningProvider.SetError(this.nudMaxShow, "Lote aparente deve ser maior que 10 lotes. (" + minDisplayedLot.ToString("N0") + ")");

						// A low displayed lot blocks the first time only; if the warning was
						// already showing when validation began, the same value is accepted.
						if(!toWarnError)
						{
							e.Cancel = true;
						}
					}
				}
			}

		}

		/// <summary>
		/// Selects each field's whole text so that typing replaces the preloaded value.
		/// </summary>
		private void UpdateFieldsSelection()
		{
			this.nudPrice.Select(0, this.nudPrice.Text.Length);
			this.nudMaxShow.Select(0, this.nudMaxShow.Text.Length);
			this.nudOrderQty.Select(0, this.nudOrderQty.Text.Length);
		}

		/// <summary>
		/// base.OnLoad raises Load, so FrmRealOrder_Load has already run when the side texts are
		/// set.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.btnBuy.Text = Properties.Resources.Buy;
			this.rbtBuy.Text = Properties.Resources.Buy;
			this.btnSell.Text = Properties.Resources.Sell;
			this.rbtSell.Text = Properties.Resources.Sell;
		}

		/// <summary>
		/// Revalidates on every change, whether typed or set from code.
		/// </summary>
		private void nudPrice_ValueChanged(object sender, EventArgs e)
		{
			nudPrice_Validating(null, null);
		}

		/// <summary>
		/// Makes the window's client area match the table layout whenever its size changes;
		/// PriceType calls it directly after svr visibility changes.
		/// </summary>
		private void tlp_SizeChanged(object sender, EventArgs e)
		{
			this.ClientSize = this.tlp.Size;
		}
	}
}
