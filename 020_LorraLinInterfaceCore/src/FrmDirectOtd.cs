/*
 * Edits a crossing order in which one symbol is both sold and bought, with separate buy and sell
 * client accounts, and converts it to and from a VirtualOrder. The constructor wires two
 * validators, a TimeUpdate helper for the start and end time controls, and an OrderFormUtils
 * instance that receives the form's controls. The parent order window drives the form through
 * IOrderForm to validate, build, import and enable or disable fields. Edits to quantity or
 * financial limit recompute estimate labels from the last trade price held by
 * IStrategyValueRequest. Choosing a symbol requests fresh values, and their arrival event
 * recomputes the estimates again. ProtocolVersion decides whether price limits, cross method and
 * proclaim are offered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using IxnoZa.Structures;

using LorraLin.Common.Utils;
using LorraLin.Common.Containers;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using LorraLin.Interface.Core.Orders;

namespace LorraLin.Interface.Core
{
	#region FrmDirectOtd
	internal class FrmDirectOtd : FrmStrategyBase, IOrderForm
	{
		/// <summary>
		/// Lock shared with TimeUpdate and with OrderFormUtils.UpdateUseFraction.
		/// ImportVirtualOrder holds it while it sets chkUseFraction itself.
		/// </summary>
		private BoolLock _selfUpdate = new BoolLock();
		private TimeUpdate _timeUpdate;
		/// <summary>
		/// When non-null, BuildVirtualOrder starts from a copy of this order and keeps its
		/// TargetStrategy. When null, it builds a fresh order from Strategy.
		/// </summary>
		private VirtualOrder _loadedVirtualOrder;
		/// <summary>
		/// Set to true on the first user click of chkUseFraction and never reset here. It is passed
		/// on every UpdateUseFraction call.
		/// </summary>
		private bool _fractionByUser;

		public FrmDirectOtd(IRegistry context)
			: base(context)
		{
			// Must run first, because every later statement uses the designer-created controls.
			InitializeComponent();

			IFormatProvider provider = context.Get<IFormatProvider>();

			// Errors are shown through errorProvider and warnings through warningProvider, which
			// has its own icon. Both validators parse numbers with the registry's format provider.
			_errorValidator = new Validator(new ErrorProviderValidatorResult(errorProvider));
			_errorValidator.FormatProvider = provider;
			_warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
			_warningValidator.FormatProvider = provider;

			// setup time end update component
			_timeUpdate = new TimeUpdate(context);
			// The validator, controls, lock and time source are all assigned before
			// UpdateEndTimeToEndOfDay and Update, because those calls act on them.
			_timeUpdate.Validator = _errorValidator;
			_timeUpdate.SetChkStartTime(chkUseExecutionStartTime, false, true);
			_timeUpdate.CmbMaxTimeSpan = cmbMaxTimeSpan;
			_timeUpdate.DtpEndTime = dtpEndTime;
			_timeUpdate.LblEndTime = lblEndTime;
			_timeUpdate.DtpStartTime = dtpStartTime;
			_timeUpdate.SelfUpdate = _selfUpdate;
			_timeUpdate.SetLblStartTime(lblStartTime, true);
			_timeUpdate.ErrorProvider = errorProvider;
			_timeUpdate.TimeSource = context.Get<ITimeSource>();
			_timeUpdate.UpdateEndTimeToEndOfDay();
			_timeUpdate.SetLblStartTime(lblStartTime, false);
			_timeUpdate.Update();

			chkUseExecutionStartTime.Text = LorraLin.Interface.Core.Properties.Resources.UseAutomaticStartTimeTitle;
			lblTimeSpan.Text = LorraLin.Interface.Core.Properties.Resources.MaxTimeSpan;

			// Utils shares the error validator and TimeUpdate. Client account index 0 is the buy
			// combo and index 1 is the sell combo. Each Configure call sets the validation options
			// for its control.
			_utils = new OrderFormUtils();
			_utils.Init(context, errorProvider, _errorValidator, _timeUpdate);
			_utils.WarningValidator = _warningValidator;
			_utils.WarningProvider = warningProvider;
			OrderUtils = _utils;
			_utils.ConfigureSymbolCtrl(cmbSymbol, true);
			_utils.ConfigureClientAccountsCtrl(cmbBuyClient, lblBuyClient, 0);
			_utils.ConfigureClientAccountsCtrl(cmbSellClient, lblSellClient, 1);
			_utils.ConfigureProportionalQtyCtrl(txtOrderQty, cmbSymbol, OrderFormUtils.ValidationOptions.QtyFatFinger | OrderFormUtils.ValidationOptions.UpdateQtyMultiple | OrderFormUtils.ValidationOptions.StartZero | OrderFormUtils.ValidationOptions.FatFinger);
			_utils.ConfigureQtyCtrl(txtChangeInterval, OrderFormUtils.ValidationOptions.QtyFatFinger | OrderFormUtils.ValidationOptions.StartZero);
			_utils.ConfigurePriceCtrl(txtFinancialLim, cmbSymbol, false);
			_utils.ConfigurePriceCtrl(nudBuyPx, cmbSymbol, false);
			_utils.ConfigurePriceCtrl(nudSellPx, cmbSymbol, false);

			_utils.ConfigureCashQtyCtrl(txtFinancialLim, cmbSymbol,
				OrderFormUtils.ValidationOptions.FatFinger);

			_utils.AddValidatedControls(new Control[] {cmbSymbol, txtOrderQty, cmbBuyClient, cmbSellClient,
				txtChangeInterval, txtFinancialLim, nudBuyPx, nudSellPx});
			_utils.ToolTip = toolTip;

			// Both volume-participation boxes share one thousands-separator handler. The InputMask
			// objects are not kept in fields.
			ThousandsSepInputMaskHandler handler = new ThousandsSepInputMaskHandler(provider);
			InputMask maskMax = new InputMask(new TextBoxTextControl(txtMaxVolumePartic), handler);
			InputMask maskMin = new InputMask(new TextBoxTextControl(txtMinVolumePartic), handler);

			txtOrderQty.TextChanged += new EventHandler(txtOrderQty_TextChanged);
			txtFinancialLim.TextChanged += new EventHandler(txtFinancialLim_TextChanged);

			// This subscription closes the loop opened in cmbSymbol_ValidSecuritySet: requested
			// values arrive here and refresh the estimate labels.
			IStrategyValueRequest valueRequest = context.Get<IStrategyValueRequest>();
			valueRequest.AllStrategyValuesUpdated += OnStrategyValuesUpdated;

			// Runs once after base initialization so the estimate labels start cleared, since the
			// empty fields don't parse.
			AfterConstructorInit();
			UpdateQtyFinancialLimEstimation();

			// Price limit controls are enabled only when ProtocolVersion is at least 64. Their
			// text is cleared so they show empty instead of 0. BuildVirtualOrder reads a price
			// only from an enabled box.
			bool isLegacy = (ProtocolVersion >= 64);
			lblBuyPx.Enabled = isLegacy;
			lblSellPx.Enabled = isLegacy;
			nudBuyPx.Enabled = isLegacy;
			nudSellPx.Enabled = isLegacy;
			nudBuyPx.Text = "";
			nudSellPx.Text = "";

			// Items are DataItem<CrossMethod> wrappers with Portuguese captions. Method and
			// SetSelectedItem look items up through this wrapper.
			cmbCrossMethod.Items.Add(new DataItem<CrossMethod>(CrossMethod.Aggressive, "Agressão livre"));
			cmbCrossMethod.Items.Add(new DataItem<CrossMethod>(CrossMethod.BothFinish, "Ambos em qtd iguais"));
			cmbCrossMethod.Items.Add(new DataItem<CrossMethod>(CrossMethod.Passive, "Comprador"));
			cmbCrossMethod.Items.Add(new DataItem<CrossMethod>(CrossMethod.Seller, "Vendedor"));

			// Below protocol 101 the combo is hidden and disabled, so BuildVirtualOrder leaves
			// CrossMethod at its default or loaded value.
			if (ProtocolVersion < 101)
			{
				lblCrossMethod.Visible = false;
				cmbCrossMethod.Visible = false;
				cmbCrossMethod.Enabled = false;
			}
		}

		#region IOrderForm Members

		/// <summary>
		/// includeHidden is true, so hidden controls are validated too. The string from
		/// ValidateAllControls is returned unchanged.
		/// </summary>
		string IOrderForm.ValidateFields()
		{
			bool includeHidden = true;
			return _utils.ValidateAllControls(this, ref includeHidden);
		}

		void IOrderForm.UpdateForm()
		{
		}

		void IOrderForm.TicketClosed()
		{
		}

		/// <summary>
		/// A checked box that is hidden does not count.
		/// </summary>
		public override bool UseFraction
		{
			get { return chkUseFraction.Visible && chkUseFraction.Checked; }
		}

		/// <summary>
		/// A new order always starts with reset volume checked and locked, and focus goes to the
		/// symbol when the form activates.
		/// </summary>
		void IOrderForm.NewVirtualOrder()
		{
			FocusFirstControlOnActivate(cmbSymbol);
			_utils.NewVirtualOrder();
			chkResetVolume.Enabled = false;
			chkResetVolume.Checked = true;
		}

		/// <summary>
		/// TargetStrategy is set only for a fresh order: DirectOtd maps to OTD, DirectOtd2 to OTD2
		/// and DirectOrderCross to OrderCross. Any other strategy throws ArgumentException.
		/// </summary>
		VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
		{
			VirtualOrder vo;
			if (_loadedVirtualOrder != null)
			{
				vo = new VirtualOrder(_loadedVirtualOrder);
			}
			else
			{
				vo = new VirtualOrder();
				switch (Strategy)
				{
					case UiStrategy.DirectOtd: vo.TargetStrategy = StrategyAlgorithm.OTD; break;
					case UiStrategy.DirectOtd2: vo.TargetStrategy = StrategyAlgorithm.OTD2; break;
					case UiStrategy.DirectOrderCross: vo.TargetStrategy = StrategyAlgorithm.OrderCross; break;
					default: throw new ArgumentException("Invalid Strategy on FrmDirectOrd: " + this.Strategy);
				}
			}

			// The sell combo fills the primary account fields and the buy combo fills the second
			// set, which mirrors ImportVirtualOrder. When the parent disabled ClientAccount, all
			// four account fields are nulled.
			if ( !(ParentFrmOrder.DisabledControls.ContainsKey("ClientAccount")) )
			{
				_utils.GetClientAccount(cmbSellClient, ref vo);
				_utils.GetClientAccount2(cmbBuyClient, ref vo);
			}
			else
			{
				vo.BMFAccount = vo.BVSPAccount = null;
				vo.BMFAccount2 = vo.BVSPAccount2 = null;
			}

			string symbol = cmbSymbol.Text;
			// The symbol is added twice, once per leg, sell then buy, matching LegsDescription and
			// the AddRolloverLegs order. An empty symbol leaves Symbols empty, but rollover legs
			// are still requested with it.
			if (!(ParentFrmOrder.DisabledControls.ContainsKey("Symbol")))
			{
				vo.Symbols.Clear();
				if (!string.IsNullOrEmpty(symbol))
				{
					vo.Symbols.Add(symbol);
					vo.Symbols.Add(symbol);
				}
				vo.LegSymbols.Clear();
				vo.LegSides.Clear();
				_utils.AddRolloverLegs(symbol, OrderSide.Sell, ref vo);
				_utils.AddRolloverLegs(symbol, OrderSide.Buy, ref vo);
			}

			//Order Qty
			vo.OrderQtys.Clear();
			// The per-leg lists are cleared so that only the single values apply. Unparsable text
			// becomes 0 for every numeric field below.
			vo.OrderQty = this.OrderQty;
			//Financial Lim
			vo.FinancialLims.Clear();
			vo.FinancialLim = _utils.ParseFloatOrDefault(txtFinancialLim.Text, 0f);

			// Max Volume Participation
			vo.MaxVolumeParticipation = _utils.ParseFloatOrDefault(txtMaxVolumePartic.Text, 0f);

			// Min Volume Participation
			vo.MinVolumeParticipation = _utils.ParseFloatOrDefault(txtMinVolumePartic.Text, 0f);

			// Interval
			vo.ChangeInterval = _utils.ParseIntOrDefault(txtChangeInterval.Text, 0);

			// Start and end times are written by TimeUpdate according to options.
			_timeUpdate.Export(vo, options);

			vo.ResetVolume = chkResetVolume.Checked;
			vo.UseFraction = Utils.IsVisible(chkUseFraction) && chkUseFraction.Checked;

			// The sell box feeds PriceLimit and the buy box feeds PriceLimit2. Text that doesn't
			// parse yields NaN. A disabled box leaves the copied or default value untouched.
			if (nudSellPx.Enabled)
				vo.PriceLimit = _utils.ParseDouble(nudSellPx.Text, double.NaN);
			if (nudBuyPx.Enabled)
				vo.PriceLimit2 = _utils.ParseDouble(nudBuyPx.Text, double.NaN);
			// chkProclaim is enabled only when FrmDirectOtd_Load found protocol 91 or higher and a
			// DirectOtd or DirectOtd2 strategy.
			if (chkProclaim.Enabled)
				vo.Proclaim = chkProclaim.Checked;
			// When the cross method combo is disabled (protocol below 101) or has no method
			// selected, CrossMethod keeps its default or loaded value.
			if (cmbCrossMethod.Enabled && cmbCrossMethod.SelectedItem is DataItem<CrossMethod>)
				vo.CrossMethod = this.Method;
			return vo;
		}

		/// <summary>
		/// After a load, the symbol and the fraction option are locked, and reset volume follows
		/// the user's configured default.
		/// </summary>
		public override void SetVirtualOrderLoaded(VirtualOrder vo)
		{
			base.SetVirtualOrderLoaded(vo);
			chkResetVolume.Checked = Config.User.ResetOrderDefaultOnVirtualOrderLoad;
			chkUseFraction.Enabled = false;
			lblSymbol.Enabled = false;
			cmbSymbol.Enabled = false;
		}

		/// <summary>
		/// The first symbol becomes the combo text. The security looked up from the trimmed text is
		/// later used to check whether the price limits are valid. Zero values display as empty
		/// boxes. For example, an OrderQty of 1500 is shown with "N0" as 1,500 in a comma-grouping
		/// culture.
		/// </summary>
		public override void ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
		{
			IFormatProvider provider = im.Get<IFormatProvider>();

			string symbol = "";
			if (vo.Symbols.Count >= 1)
			{
				symbol = vo.Symbols[0];
				cmbSymbol.Text = symbol;
				_utils.ResetProportionalQtys(cmbSymbol);
			}

			ISecurity sec = FeedDataMngr.GetSecurityBySymbolOrDefault(cmbSymbol.Text.Trim());

			_utils.UpdateClientAccounts();

			// The primary accounts go to the sell combo and the second set to the buy combo, the
			// reverse pairing of BuildVirtualOrder's reads.
			cmbSellClient.SetClient(vo.BVSPAccount, vo.BMFAccount, LorraLin.Interface.Core.Properties.Resources.ImportVirtualOrder);
			cmbBuyClient.SetClient(vo.BVSPAccount2, vo.BMFAccount2, LorraLin.Interface.Core.Properties.Resources.ImportVirtualOrder);

			if (vo.OrderQty != 0)
				txtOrderQty.Text = vo.OrderQty.ToString("N0", provider);
			else
				txtOrderQty.Text = "";

			// The financial limit is formatted through PrintPrice with the symbol, so it uses that
			// symbol's price formatting. A zero value leaves the box empty.
			if (vo.FinancialLim != 0)
				txtFinancialLim.Text = _utils.PrintPrice(symbol, vo.FinancialLim);
			if (vo.OrderQty == 0)
				txtOrderQty.Text = "";
			if (vo.FinancialLim == 0)
				txtFinancialLim.Text = "";
			
			if (vo.ChangeInterval != 0)
				txtChangeInterval.Text = vo.ChangeInterval.ToString("N0", provider);
			else
				txtChangeInterval.Text = "";

			if (vo.MaxVolumeParticipation != 0)
				txtMaxVolumePartic.Text = vo.MaxVolumeParticipation.ToString("N2", provider);
			else
				txtMaxVolumePartic.Text = "";

			if (vo.MinVolumeParticipation != 0)
				txtMinVolumePartic.Text = vo.MinVolumeParticipation.ToString("N2", provider);
			else
				txtMinVolumePartic.Text = "";

			// An invalid price sets the value to 0 and blanks the inner text box. ValidatePrices
			// then treats 0 as "not set".
			if (_utils.IsValidPx(sec, vo.PriceLimit))
				nudSellPx.Value = (decimal) vo.PriceLimit;
			else
			{
				nudSellPx.Value = 0;
				Utils.GetNumericUpDownTextBox(nudSellPx).Text = "";
			};
			// The lock is held while the checkbox changes. The box is made visible only when
			// UseFraction is true and is not hidden when it is false.
			using (_selfUpdate.CreateLock())
				chkUseFraction.Checked = vo.UseFraction;
			if (vo.UseFraction)
				chkUseFraction.Visible = true;
			if (_utils.IsValidPx(sec, vo.PriceLimit2))
				nudBuyPx.Value = (decimal) vo.PriceLimit2;
			else
			{
				nudBuyPx.Value = 0;
				Utils.GetNumericUpDownTextBox(nudBuyPx).Text = "";
			}

			DataItem<CrossMethod>.SetSelectedItem(cmbCrossMethod, vo.CrossMethod);
			chkProclaim.Checked = vo.Proclaim;
			chkResetVolume.Checked = vo.ResetVolume;

			_timeUpdate.Import(vo);
		}

		/// <summary>
		/// Returns true for control names handled here and false for any other. For ChangeInterval,
		/// FinancialLim, ClientAccount and CrossMethod it also writes the supplied text into the
		/// field.
		/// </summary>
		bool IOrderForm.EnableControl(string controlName, string text, bool enabled)
		{
			switch (controlName)
			{
				case "Symbol":
					lblSymbol.Enabled = enabled;
					cmbSymbol.Enabled = enabled;
					return true;
				case "OrderQty":
					lblOrderQty.Enabled = enabled;
					txtOrderQty.Enabled = enabled;
					lblOrderQtyEst.Enabled = enabled;
					return true;
				case "ChangeInterval":
					lblChangeInterval.Enabled = enabled;
					txtChangeInterval.Enabled = enabled;
					txtChangeInterval.Text = text;
					return true;
				case "PriceLimit":
					lblBuyPx.Enabled = enabled;
					nudBuyPx.Enabled = enabled;
					lblSellPx.Enabled = enabled;
					nudSellPx.Enabled = enabled;
					return true;
				case "FinancialLim":
					// The InputMask kept in Tag is disabled before the raw text is written.
					InputMask mask = txtFinancialLim.Tag as InputMask;
					if (mask != null)
						mask.Enabled = false;           

					lblFinancialLim.Enabled = enabled;
					txtFinancialLim.Enabled = enabled;
					txtFinancialLim.Text = text;
					lblFinancialLimEst.Enabled = enabled;
					return true;
				case "MinVolumeParticipation0":
					lblMinVolumePartic.Enabled = enabled;
					txtMinVolumePartic.Enabled = enabled;
					return true;
				case "MaxVolumeParticipation0":
					lblMaxVolumePartic.Enabled = enabled;
					txtMaxVolumePartic.Enabled = enabled;
					return true;
                // Only the buy combo receives the text. ClientAccount2 merely toggles the sell
                // combo.
                case "ClientAccount":
					lblBuyClient.Enabled = enabled;
					cmbBuyClient.Enabled = enabled;
					_utils.AssignClientAccount(cmbBuyClient, text);
					cmbBuyClient.Text = text;
					return true;
				case "ClientAccount2":
					lblSellClient.Enabled = enabled;
					cmbSellClient.Enabled = enabled;
					return true;
				case "CrossMethod":
					lblCrossMethod.Enabled = enabled;
					// Text with no exact match is added as a plain string item rather than a
					// DataItem.
					if (cmbCrossMethod.FindStringExact(text) < 0)
						cmbCrossMethod.Items.Add(text);
					cmbCrossMethod.Text = text;
					cmbCrossMethod.Enabled = enabled;
					return true;
				// DirectOrderCross and DirectOrder defer to the base form. Otherwise the label
				// shows the title plus text. Outside a basket import the picker is reset to today
				// at midnight. Inside one, a blank custom format makes it display nothing.
				case "StartTime":
					switch (Strategy)
					{
						case UiStrategy.DirectOrderCross:
						case UiStrategy.DirectOrder:
							return base.EnableControl(controlName, text, enabled);
						default:
							StartTimeEnabled = enabled;
							lblStartTime.Text = LorraLin.Interface.Core.Properties.Resources.StartTimeTitle + " " + text;
							if (!ParentFrmOrder.IsBasketImport)
								dtpStartTime.Value = DateTime.Today;
							else
							{
								dtpStartTime.Format = DateTimePickerFormat.Custom;
								dtpStartTime.CustomFormat = " ";
							}
							return true;
					}
				// For MULTIPLE outside a basket import, a picker sitting exactly at today's
				// midnight is moved forward by 10,000,000 ticks, which is one second. In a basket
				// import the picker is blanked with a custom format of a single space.
				case "EndTime":
					switch (Strategy)
					{
						case UiStrategy.DirectOrderCross:
							return base.EnableControl(controlName, text, enabled);
						default:
							EndTimeEnabled = enabled;
							lblEndTime.Text = LorraLin.Interface.Core.Properties.Resources.EndTimeTitle + " " + text;
							if (text == VirtualOrderImporter.MULTIPLE)
							{
								if (!ParentFrmOrder.IsBasketImport)
								{
									DateTime today = DateTime.Today;
									if (dtpEndTime.Value == today)
										dtpEndTime.Value = today.AddTicks(10000000);
								}
								else
								{
									dtpEndTime.Format = DateTimePickerFormat.Custom;
									dtpEndTime.CustomFormat = " ";
								}
							}
							return true;
					}
				default:
					return false;
			}
		}

		/// <summary>
		/// These setters accept and discard the value.
		/// </summary>
		UiStrategy IOrderForm.Strategy
		{
			set
			{
			}
		}

		private void UpdateMarketOnCloseTimes()
		{
		}

		int IOrderForm.JumpQty
		{
			set
			{
			}
		}

		double IOrderForm.PriceLimit
		{
			set
			{
			}
		}

		string IOrderForm.ClientAccount
		{
			set
			{
			}
		}

		/// <summary>
		/// The getter returns the same symbol once per leg. The setter uses only the first element,
		/// and an empty sequence leaves the text unchanged.
		/// </summary>
		IEnumerable<string> IOrderForm.Symbols
		{
			get
			{
				return new string[] { cmbSymbol.Text, cmbSymbol.Text };
			}
			set
			{
				IEnumerator<string> enumerator = value.GetEnumerator();
				if (enumerator.MoveNext())
					cmbSymbol.Text = enumerator.Current;
			}
		}

		List<SymbolType> IOrderForm.SymbolTypes
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Sell comes first, then buy, matching the leg order used in BuildVirtualOrder.
		/// </summary>
		IEnumerable<string> IOrderForm.LegsDescription
		{
			get
			{
				return new string[]
				{
					string.Format("{0} {1}", cmbSymbol.Text, LorraLin.Interface.Core.Properties.Resources.Sell1),
					string.Format("{0} {1}", cmbSymbol.Text, LorraLin.Interface.Core.Properties.Resources.Buy1)
				};
			}
		}

		public override IList<OrderSide> Sides
		{
			set
			{
			}
		}

		bool IOrderForm.AllowResizing
		{
			get { return false; }
		}

		bool IOrderForm.Proclaim
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Delegates to the static Handles, which accepts DirectOtd and DirectOtd2.
		/// </summary>
		bool IOrderForm.Handles(UiStrategy strategy)
		{
			return Handles(strategy);
		}

		bool IOrderForm.Visible
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}

		#endregion

		#region IJumpQty Members

		/// <summary>
		/// legIndex is ignored. "N0" uses the current culture and rounds, so 1500.6 becomes 1,501
		/// under comma grouping.
		/// </summary>
		public void SetQuantity(int legIndex, double qty)
		{
			this.txtOrderQty.Text = qty.ToString("N0");
		}

		#endregion

		/// <summary>
		/// The base and utils must receive the parent before CreateNavigator and UpdateOnlineHelp,
		/// because both read ParentFrmOrder.
		/// </summary>
		public override FrmOrder ParentFrmOrder
		{
			set
			{
				base.ParentFrmOrder = value;
				_utils.ParentFrmOrder = value;
				CreateNavigator();
				UpdateOnlineHelp();
			}
		}

		/// <summary>
		/// With two or more orders, the first order's side decides which combo each of the first
		/// two accounts goes to. Later orders are ignored. Sides other than Buy, BuyMinus, Sell and
		/// SellShort change nothing, and an empty list changes nothing.
		/// </summary>
		public override void SetParentOrders(IList<IUiOrder> orders)
		{
			if (orders.Count >= 2)
			{
				switch (orders[0].SideValue)
				{
					case LorraLin.Fix.Side.Buy:
					case LorraLin.Fix.Side.BuyMinus:
						cmbBuyClient.Text = orders[0].ClientAccount;
						cmbSellClient.Text = orders[1].ClientAccount;
						break;
					case LorraLin.Fix.Side.Sell:
					case LorraLin.Fix.Side.SellShort:
						cmbBuyClient.Text = orders[1].ClientAccount;
						cmbSellClient.Text = orders[0].ClientAccount;
						break;
				}
			}
			else if (orders.Count == 1)
			{
				switch (orders[0].SideValue)
				{
					case LorraLin.Fix.Side.Buy:
					case LorraLin.Fix.Side.BuyMinus:
						cmbBuyClient.Text = orders[0].ClientAccount;
						break;
					case LorraLin.Fix.Side.Sell:
					case LorraLin.Fix.Side.SellShort:
						cmbSellClient.Text = orders[0].ClientAccount;
						break;
				}
			}
		}

		public List<string> GetMultiEditColumnDefault()
		{
			return new List<string>() { "Side", "Symbol", "OrderQty", "BuySymbol", "SellSymbol" };
		}

		public IDisposable CreateSelfUpdateLock()
		{
			return null;
		}

		public void UpdateFormSize()
		{
		}

		#region IOrderTarget Members

		/// <summary>
		/// Each value is parsed from its text box with utils, and text that doesn't parse yields 0.
		/// </summary>
		protected long OrderQty
		{
			get { return _utils.ParseLongOrDefault(txtOrderQty.Text, 0); }
		}

		protected float FinancialLim
		{
			get { return _utils.ParseFloatOrDefault(txtFinancialLim.Text, 0f); }
		}

		protected float MinVolumePartic
		{
			get { return _utils.ParseFloatOrDefault(txtMinVolumePartic.Text, 0f); }
		}

		protected float MaxVolumePartic
		{
			get { return _utils.ParseFloatOrDefault(txtMaxVolumePartic.Text, 0f); }
		}

		#endregion

		#region IDirectOtcFormState
		/// <summary>
		/// The getter casts SelectedItem, so it needs a DataItem to be selected. BuildVirtualOrder
		/// checks for that before calling it.
		/// </summary>
		private CrossMethod Method
		{
			get { return ((DataItem<CrossMethod>)cmbCrossMethod.SelectedItem).Value; }
			set { DataItem<CrossMethod>.SetSelectedItem(this.cmbCrossMethod, value); }
		}

		/// <summary>
		/// The setter toggles the label, the automatic-start checkbox and the picker together. The
		/// getter reads only the picker.
		/// </summary>
		internal bool StartTimeEnabled
		{
			get { return dtpStartTime.Enabled; }
			set
			{
				lblStartTime.Enabled = value;
				chkUseExecutionStartTime.Enabled = value;
				dtpStartTime.Enabled = value;
			}
		}

		internal bool EndTimeEnabled
		{
			get { return dtpEndTime.Enabled; }
			set { lblEndTime.Enabled = dtpEndTime.Enabled = value; }
		}
		#endregion

		#region FrmStrategyBase overrides

		public static new bool Handles(UiStrategy strategy)
		{
			switch (strategy)
			{
				case UiStrategy.DirectOtd:
				case UiStrategy.DirectOtd2:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Proclaim is offered only on protocol 91 or higher and for DirectOtd or DirectOtd2.
		/// Otherwise the checkbox stays disabled, and BuildVirtualOrder skips it.
		/// </summary>
		private void FrmDirectOtd_Load(object sender, EventArgs e)
		{
			bool proclaimSupported = false;
			if (ProtocolVersion >= 91)
			{
				switch (Strategy)
				{
					case UiStrategy.DirectOtd:
					case UiStrategy.DirectOtd2:
						proclaimSupported = true;
						break;
				}
			}

			chkProclaim.Text = LorraLin.Interface.Core.Properties.Resources.ProclaimTitle;
			chkProclaim.Enabled = proclaimSupported;
		}

		/// <summary>
		/// A request is sent only when SetSymbols reports that the symbol set changed. The answer
		/// arrives through AllStrategyValuesUpdated.
		/// </summary>
		private void cmbSymbol_ValidSecuritySet(object sender, ISecurity sec, ISecurity prevSec)
		{
			IStrategyValueRequest valueRequest = im.Get<IStrategyValueRequest>();
			bool updated = valueRequest.SetSymbols(new SingleEnumerable<string>(sec.Symbol));
			if (updated)
				valueRequest.RequestStrategyValues();
		}

		/// <summary>
		/// Both text boxes refresh the estimates and the fraction option. UpdateUseFraction reads
		/// both texts.
		/// </summary>
		private void txtOrderQty_TextChanged(object sender, EventArgs e)
		{
			UpdateQtyFinancialLimEstimation();
			UpdateUseFraction();
		}

		private void txtFinancialLim_TextChanged(object sender, EventArgs e)
		{
			UpdateQtyFinancialLimEstimation();
			UpdateUseFraction();
		}

		private void txtOrderQty_ValueChanged(object sender, EventArgs e)
		{
			UpdateQtyFinancialLimEstimation();
		}

		private void nudFinancialLim_ValueChanged(object sender, EventArgs e)
		{
			UpdateQtyFinancialLimEstimation();
		}

		/// <summary>
		/// A change to either participation box revalidates both, because each bounds the other.
		/// </summary>
		private void txtMaxVolumePartic_TextChanged(object sender, EventArgs e)
		{
			ValidateVolumePartics();
		}

		private void txtMinVolumePartic_TextChanged(object sender, EventArgs e)
		{
			ValidateVolumePartics();
		}

		/// <summary>
		/// Leaving either field rechecks both, since each may be required only when the other is
		/// zero.
		/// </summary>
		private void txtOrderQty_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateQtyAndFinancialLim();
		}

		private void txtFinancialLim_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateQtyAndFinancialLim();
		}

		private void nudBuyPx_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidatePrices();
		}

		private void nudSellPx_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidatePrices();
		}

		/// <summary>
		/// Needs ParentFrmOrder, because it reads the parent's OnlineHelp. The about link caption
		/// is built from the strategy name.
		/// </summary>
		private void UpdateOnlineHelp()
		{
			UcOnlineHelp onlineHelp = ParentFrmOrder.OnlineHelp;
			lblAboutStrategy.Text = string.Format("Sobre a '{0}'", Utils.GetStrategyName(this.Strategy));

			onlineHelp.SetHelpText(cmbSymbol, OnlineHelpTexts.Symbol);
			onlineHelp.SetRelatedControl(cmbSymbol, lblSymbol);

			onlineHelp.SetHelpText(txtOrderQty, OnlineHelpTexts.OrderQty);
			onlineHelp.SetRelatedControl(txtOrderQty, lblOrderQty);

			onlineHelp.SetHelpText(txtFinancialLim, OnlineHelpTexts.FinancialLim);
			onlineHelp.SetRelatedControl(txtFinancialLim, lblFinancialLim);

			onlineHelp.SetHelpText(dtpStartTime, OnlineHelpTexts.StartTime);
			onlineHelp.SetRelatedControl(dtpStartTime, lblStartTime);

			onlineHelp.SetHelpText(dtpEndTime, OnlineHelpTexts.EndTime);
			onlineHelp.SetRelatedControl(dtpEndTime, lblEndTime);

			onlineHelp.SetHelpText(txtMinVolumePartic, lblMinVolumePartic.Text, LorraLin.Interface.Core.Properties.Resources.MinMaxVolumeParticHelp, OnlineHelpTexts.Optional);
			onlineHelp.SetRelatedControl(txtMinVolumePartic, lblMinVolumePartic);

			onlineHelp.SetHelpText(txtMaxVolumePartic, lblMaxVolumePartic.Text, LorraLin.Interface.Core.Properties.Resources.MaxVolumeParticipationHelp, OnlineHelpTexts.Optional);
			onlineHelp.SetRelatedControl(txtMaxVolumePartic, lblMaxVolumePartic);

			onlineHelp.SetHelpText(cmbBuyClient, lblBuyClient.Text, LorraLin.Interface.Core.Properties.Resources.SingleDirectOtherClientAccountHelp, OnlineHelpTexts.Mandatory);
			onlineHelp.SetHelpText(cmbSellClient, lblSellClient.Text, LorraLin.Interface.Core.Properties.Resources.SingleDirectOtherClientAccountHelp, OnlineHelpTexts.Mandatory);
			onlineHelp.SetRelatedControl(cmbBuyClient, lblBuyClient);
			onlineHelp.SetRelatedControl(cmbSellClient, lblSellClient);

			onlineHelp.SetHelpText(nudBuyPx, lblBuyPx.Text, LorraLin.Interface.Core.Properties.Resources.CrossTwapBuyPx, LorraLin.Interface.Core.Properties.Resources.Optional);
			onlineHelp.SetRelatedControl(nudBuyPx, lblBuyPx);

			onlineHelp.SetHelpText(nudSellPx, lblSellPx.Text, LorraLin.Interface.Core.Properties.Resources.CrossTwapSellPx, LorraLin.Interface.Core.Properties.Resources.Optional);
			onlineHelp.SetRelatedControl(nudSellPx, lblSellPx);

			onlineHelp.SetHelpText(txtChangeInterval, OnlineHelpTexts.ChangeInterval);
			onlineHelp.SetRelatedControl(txtChangeInterval, lblChangeInterval);

			onlineHelp.SetHelpText(chkProclaim, OnlineHelpTexts.Proclaim);

			// Strategy help is set only for DirectOtd and DirectOtd2.
			switch (Strategy)
			{
				case UiStrategy.DirectOtd: onlineHelp.SetHelpText(lblAboutStrategy, OnlineHelpTexts.StrategyOtd);
					break;
				case UiStrategy.DirectOtd2: onlineHelp.SetHelpText(lblAboutStrategy, OnlineHelpTexts.StrategyOtd2);
					break;
			}

			onlineHelp.SetRelatedControl(lblAboutStrategy, picAboutStrategy);
		}

		/// <summary>
		/// Keyboard order covers this form's inputs first, then the parent's strategy selector and
		/// its buy and sell radio buttons.
		/// </summary>
		private void CreateNavigator()
		{
			AutoKeyboardNavigator keyboardManager = new AutoKeyboardNavigator();
			keyboardManager.ParentForm = ParentFrmOrder;
			keyboardManager.AddControl(cmbSymbol);
			keyboardManager.AddControl(cmbBuyClient);
			keyboardManager.AddControl(cmbSellClient);
			keyboardManager.AddControl(cmbCrossMethod);
			keyboardManager.AddControl(txtOrderQty);
			keyboardManager.AddControl(txtFinancialLim);
			keyboardManager.AddControl(txtMaxVolumePartic);
			keyboardManager.AddControl(txtMinVolumePartic);
			keyboardManager.AddControl(txtChangeInterval);
			keyboardManager.AddControl(dtpStartTime);
			keyboardManager.AddControl(dtpEndTime);
			keyboardManager.AddControl(cmbMaxTimeSpan);
			keyboardManager.AddControl(ParentFrmOrder.StrategyControl);
			keyboardManager.AddControl(ParentFrmOrder.RbtBuy);
			keyboardManager.AddControl(ParentFrmOrder.RbtSell);
		}

		private void OnStrategyValuesUpdated()
		{
			UpdateQtyFinancialLimEstimation();
		}

		/// <summary>
		/// double.MinValue marks a missing trade price or text that doesn't parse, and any missing
		/// input clears the matching label. TryParse uses the current culture. For example,
		/// quantity 1000 at trade price 25.5 shows a financial estimate of 25500 in the security's
		/// price format, and a financial limit of 10000 at 25 shows a quantity estimate of 400.
		/// </summary>
		private void UpdateQtyFinancialLimEstimation()
		{
			ISecurity security = cmbSymbol.SecurityOrDefault;

			IStrategyValueRequest valueRequest = im.Get<IStrategyValueRequest>();
			StrategyValue data = valueRequest.GetStrategyValue(security.Symbol);
			double tradePrice;
			if (data != null)
				tradePrice = data.tradePrice;
			else
				tradePrice = double.MinValue;

			double qty;
			if (!double.TryParse(txtOrderQty.Text, out qty))
				qty = double.MinValue;
			double financialLim;
			if (!double.TryParse(txtFinancialLim.Text, out financialLim))
				financialLim = double.MinValue;

			if (tradePrice != double.MinValue && qty != double.MinValue)
			{
				double qtyMultiply = qty * tradePrice;
				lblFinancialLimEst.Text = Utils.PrintPrice(security, qtyMultiply);
			}
			else
				lblFinancialLimEst.Text = "";

			if (tradePrice != double.MinValue && financialLim != double.MinValue)
			{
				double qtyEst = financialLim / tradePrice;
				lblOrderQtyEst.Text = qtyEst.ToString("N0");
			}
			else
				lblOrderQtyEst.Text = "";
		}

		/// <summary>
		/// An empty or zero maximum is treated as 100 when bounding the minimum. The minimum must
		/// lie between 0 and the maximum, and the maximum between the minimum and 100. For example,
		/// min 30 with max 20 flags both boxes.
		/// </summary>
		private void ValidateVolumePartics()
		{
			double maxPartic = this.MaxVolumePartic;
			if (maxPartic == 0)
				maxPartic = 100;

			double minPartic = this.MinVolumePartic;

			if (!_errorValidator.ValidateEmpty(txtMinVolumePartic, txtMinVolumePartic.Text))
			{
				_errorValidator.ValidateDouble(txtMinVolumePartic, txtMinVolumePartic.Text,
					Validator.Compare.IsLessOrEqual, maxPartic, Validator.Compare.IsGreaterOrEqual, 0);
			}

			if (!_errorValidator.ValidateEmpty(txtMaxVolumePartic, txtMaxVolumePartic.Text))
			{
				_errorValidator.ValidateDouble(txtMaxVolumePartic, txtMaxVolumePartic.Text,
					Validator.Compare.IsGreaterOrEqual, minPartic, Validator.Compare.IsLessOrEqual, 100);
			}
		}

		/// <summary>
		/// A field disabled by the parent is marked valid without checks. For a field that is
		/// checked, the positive-value check runs whenever the other field is zero, otherwise it
		/// depends on the ValidateEmpty result, and the fat-finger check runs only after the
		/// positive check passes.
		/// </summary>
		private void ValidateQtyAndFinancialLim()
		{
			Dictionary<string, string> customControl = ParentFrmOrder.DisabledControls;

			if (!customControl.ContainsKey("FinancialLim"))
			{
				if ((OrderQty == 0 || !_errorValidator.ValidateEmpty(txtFinancialLim, txtFinancialLim.Text)) &&
				_errorValidator.ValidateDouble(txtFinancialLim, txtFinancialLim.Text, Validator.Compare.IsGreater, 0))
				{
					_utils.ValidateCashQtyFatFinger(txtFinancialLim, null);
				}
			}
			else
			{
				_errorValidator.ValidateSuccess(txtFinancialLim);
			}

			if (!customControl.ContainsKey("OrderQty"))
			{
				if ((FinancialLim == 0 || !_errorValidator.ValidateEmpty(txtOrderQty, txtOrderQty.Text))
				&& _errorValidator.ValidateInt(txtOrderQty, txtOrderQty.Text, Validator.Compare.IsGreater, 0))
				{
					_utils.ValidateQtyFatFinger(txtOrderQty, null);
				}
			}
			else
			{
				_errorValidator.ValidateSuccess(txtOrderQty);
			}


		}

		/// <summary>
		/// When both prices are set, buy must be at least sell, and each box carries its own error.
		/// For example, buy 10.00 with sell 10.50 flags both. A zero price counts as unset and
		/// clears that box's error.
		/// </summary>
		private void ValidatePrices()
		{
			if (nudBuyPx.Value != 0 && nudSellPx.Value != 0)
			{
				_errorValidator.ValidateDecimal(nudBuyPx, nudBuyPx.Value, Validator.Compare.IsGreaterOrEqual,
					nudSellPx.Value, lblBuyPx.Text);
				
				_errorValidator.ValidateDecimal(nudSellPx, nudSellPx.Value, Validator.Compare.IsLessOrEqual,
					nudBuyPx.Value, lblSellPx.Text);
			}
			if (nudBuyPx.Value == 0)
				_errorValidator.ValidateSuccess(nudBuyPx);
			if (nudSellPx.Value == 0)
				_errorValidator.ValidateSuccess(nudSellPx);
		}
		#endregion

		/// <summary>
		/// Passes the current texts and whether the user has touched the checkbox. Utils may change
		/// the checkbox under the shared lock.
		/// </summary>
		private void UpdateUseFraction()
		{
			_utils.UpdateUseFraction(_selfUpdate, this.Strategy,
				chkUseFraction, cmbSymbol.Text,
				lblOrderQty, lblOrderQtyEst,
				txtOrderQty.Text, txtFinancialLim.Text, _fractionByUser);
		}

		/// <summary>
		/// Click, not CheckedChanged, sets the flag, so changes made in code don't count as a user
		/// choice.
		/// </summary>
		private void chkUseFraction_Click(object sender, EventArgs e)
		{
			_fractionByUser = true;
		}

		private void chkUseFraction_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void cmbSymbol_TextChanged(object sender, EventArgs e)
		{
			UpdateUseFraction();
		}

		/// <summary>
		/// Opens the strategy help article with the shell's default handler.
		/// </summary>
		private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start("https://suporte.example/hc/pt-br/articles/5091995069467-Cross-TWAP-e-Cross-TWAP-Hist-Volume-");
		}

		#region Designer

		private System.ComponentModel.IContainer components;
		private Label lblSymbol;
		private PictureBox picAboutStrategy;
		private CmbSymbol cmbSymbol;
		private Label lblOrderQty;
		private CmbClientAccount cmbBuyClient;
		private Label lblBuyClient;
		private Label lblSellClient;
		private CmbClientAccount cmbSellClient;
		private DateTimePicker dtpStartTime;
		private CheckBox chkUseExecutionStartTime;
		private Label lblStartTime;
		private ComboBox cmbMaxTimeSpan;
		private Label lblEndTime;
		private Label lblTimeSpan;
		private DateTimePicker dtpEndTime;
		private ErrorProvider errorProvider;
		private Label lblFinancialLim;
		private Label lblChangeInterval;
		private TextBox txtChangeInterval;
		private Label lblMaxVolumePartic;
		private Label lblMinVolumePartic;
		private TextBox txtMinVolumePartic;
		private TextBox txtMaxVolumePartic;
		private Label lblFinancialLimEst;
		private Label lblOrderQtyEst;
		private CheckBox chkResetVolume;
		private NumericUpDown nudSellPx;
		private NumericUpDown nudBuyPx;
		private Label lblSellPx;
		private Label lblBuyPx;
		private ErrorProvider warningProvider;
		private CheckBox chkProclaim;
		private LinkLabel lblAboutStrategy;
		private Label lblCrossMethod;
		private ComboBox cmbCrossMethod;
		/// <summary>
		/// chkUseFraction and lblOrderQtyEst share the top-down flpOrderQtyOptions panel, so
		/// showing the checkbox pushes the quantity estimate down.
		/// </summary>
		private CheckBox chkUseFraction;
		private TextBox txtOrderQty;
		private TextBox txtFinancialLim;
		private FlowLayoutPanel flpOrderQtyOptions;
		private ToolTip toolTip;

		/// <summary>
		/// Disposing components also disposes both error providers and the tooltip created with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Besides positions, it wires the symbol events, the Validating handlers,
		/// the participation TextChanged handlers and Load, keeps chkUseFraction hidden until code
		/// shows it, and reads UserHiddenControlNames from resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDirectOtd));
			this.lblSymbol = new Label();
			this.cmbSymbol = new CmbSymbol();
			this.picAboutStrategy = new PictureBox();
			this.lblOrderQty = new Label();
			this.cmbBuyClient = new CmbClientAccount();
			this.lblBuyClient = new Label();
			this.lblSellClient = new Label();
			this.cmbSellClient = new CmbClientAccount();
			this.dtpStartTime = new DateTimePicker();
			this.chkUseExecutionStartTime = new CheckBox();
			this.lblStartTime = new Label();
			this.cmbMaxTimeSpan = new ComboBox();
			this.lblEndTime = new Label();
			this.lblTimeSpan = new Label();
			this.dtpEndTime = new DateTimePicker();
			this.errorProvider = new ErrorProvider(this.components);
			this.txtChangeInterval = new TextBox();
			this.txtMinVolumePartic = new TextBox();
			this.txtMaxVolumePartic = new TextBox();
			this.chkUseFraction = new CheckBox();
			this.txtOrderQty = new TextBox();
			this.txtFinancialLim = new TextBox();
			this.lblFinancialLim = new Label();
			this.lblChangeInterval = new Label();
			this.lblMaxVolumePartic = new Label();
			this.lblMinVolumePartic = new Label();
			this.lblFinancialLimEst = new Label();
			this.lblOrderQtyEst = new Label();
			this.chkResetVolume = new CheckBox();
			this.lblBuyPx = new Label();
			this.nudBuyPx = new NumericUpDown();
			this.lblSellPx = new Label();
			this.nudSellPx = new NumericUpDown();
			this.warningProvider = new ErrorProvider(this.components);
			this.chkProclaim = new CheckBox();
			this.lblAboutStrategy = new LinkLabel();
			this.cmbCrossMethod = new ComboBox();
			this.lblCrossMethod = new Label();
			this.flpOrderQtyOptions = new FlowLayoutPanel();
			this.toolTip = new ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBuyPx)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSellPx)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
			this.flpOrderQtyOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSymbol
			// 
			this.lblSymbol.AutoSize = true;
			this.lblSymbol.BackColor = Color.Transparent;
			this.lblSymbol.Location = new Point(19, 13);
			this.lblSymbol.Name = "lblSymbol";
			this.lblSymbol.Size = new Size(31, 13);
			this.lblSymbol.TabIndex = 0;
			this.lblSymbol.Text = "Ativo";
			// 
			// cmbSymbol
			// 
			this.cmbSymbol.AllItemsText = null;
			this.cmbSymbol.AllowClickToResize = false;
			this.cmbSymbol.AlwaysDirty = false;
			this.cmbSymbol.AutoCompleteMode = AutoCompleteMode.Suggest;
			this.cmbSymbol.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cmbSymbol.ChangedByUser = false;
			this.cmbSymbol.DefaultSelectedIndex = -1;
			this.cmbSymbol.EnumerateSymbolsCallback = null;
			this.cmbSymbol.FirstItemIsAllItems = false;
			this.cmbSymbol.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.cmbSymbol, ErrorIconAlignment.MiddleLeft);
			this.cmbSymbol.Location = new Point(22, 29);
			this.cmbSymbol.Name = "cmbSymbol";
			this.cmbSymbol.Size = new Size(130, 21);
			this.cmbSymbol.TabIndex = 1;
			this.cmbSymbol.UpdateAutoCompleteOnTextUpdate = true;
			this.cmbSymbol.ValidSecuritySet += new Deleg<object, ISecurity, ISecurity>(this.cmbSymbol_ValidSecuritySet);
			this.cmbSymbol.TextChanged += new EventHandler(this.cmbSymbol_TextChanged);
			// 
			// picAboutStrategy
			// 
			this.picAboutStrategy.Image = LorraLin.Interface.Core.Properties.Resources.symbol_information;
			this.picAboutStrategy.Location = new Point(518, 193);
			this.picAboutStrategy.Name = "picAboutStrategy";
			this.picAboutStrategy.Size = new Size(16, 16);
			this.picAboutStrategy.TabIndex = 112;
			this.picAboutStrategy.TabStop = false;
			// 
			// lblOrderQty
			// 
			this.lblOrderQty.AutoSize = true;
			this.lblOrderQty.BackColor = Color.Transparent;
			this.lblOrderQty.Location = new Point(185, 12);
			this.lblOrderQty.Name = "lblOrderQty";
			this.lblOrderQty.Size = new Size(62, 13);
			this.lblOrderQty.TabIndex = 2;
			this.lblOrderQty.Text = "Quantidade";
			// 
			// cmbBuyClient
			// 
			this.cmbBuyClient.AllowListUpdates = true;
			this.cmbBuyClient.CreateVirtualClientForTypedAccount = false;
			this.cmbBuyClient.DefaultSelectedIndex = -1;
			this.cmbBuyClient.DropDownWidth = 290;
			this.cmbBuyClient.DuplicateOnAllExchangesForSingleTypedAccount = false;
			this.cmbBuyClient.Exchange = default(LorraLin.Fix.Exchange);
			this.cmbBuyClient.FirstItemIsAllItems = false;
			this.cmbBuyClient.FormattingEnabled = true;
			this.cmbBuyClient.HasBmf = true;
			this.cmbBuyClient.HasBvsp = true;
			this.errorProvider.SetIconAlignment(this.cmbBuyClient, ErrorIconAlignment.MiddleLeft);
			this.cmbBuyClient.IsAllClientsSelected = false;
			this.cmbBuyClient.ListGroups = false;
			this.cmbBuyClient.Location = new Point(22, 107);
			this.cmbBuyClient.Name = "cmbBuyClient";
			this.cmbBuyClient.ShowBlankClient = false;
			this.cmbBuyClient.Size = new Size(130, 21);
			this.cmbBuyClient.TabIndex = 7;
			// 
			// lblBuyClient
			// 
			this.lblBuyClient.AutoSize = true;
			this.lblBuyClient.BackColor = Color.Transparent;
			this.lblBuyClient.Location = new Point(19, 91);
			this.lblBuyClient.Name = "lblBuyClient";
			this.lblBuyClient.Size = new Size(77, 13);
			this.lblBuyClient.TabIndex = 6;
			this.lblBuyClient.Text = "Cliente compra";
			// 
			// lblSellClient
			// 
			this.lblSellClient.AutoSize = true;
			this.lblSellClient.BackColor = Color.Transparent;
			this.lblSellClient.Location = new Point(19, 150);
			this.lblSellClient.Name = "lblSellClient";
			this.lblSellClient.Size = new Size(72, 13);
			this.lblSellClient.TabIndex = 12;
			this.lblSellClient.Text = "Cliente venda";
			// 
			// cmbSellClient
			// 
			this.cmbSellClient.AllowListUpdates = true;
			this.cmbSellClient.CreateVirtualClientForTypedAccount = false;
			this.cmbSellClient.DefaultSelectedIndex = -1;
			this.cmbSellClient.DropDownWidth = 290;
			this.cmbSellClient.DuplicateOnAllExchangesForSingleTypedAccount = false;
			this.cmbSellClient.Exchange = default(LorraLin.Fix.Exchange);
			this.cmbSellClient.FirstItemIsAllItems = false;
			this.cmbSellClient.FormattingEnabled = true;
			this.cmbSellClient.HasBmf = true;
			this.cmbSellClient.HasBvsp = true;
			this.errorProvider.SetIconAlignment(this.cmbSellClient, ErrorIconAlignment.MiddleLeft);
			this.cmbSellClient.IsAllClientsSelected = false;
			this.cmbSellClient.ListGroups = false;
			this.cmbSellClient.Location = new Point(22, 166);
			this.cmbSellClient.Name = "cmbSellClient";
			this.cmbSellClient.ShowBlankClient = false;
			this.cmbSellClient.Size = new Size(130, 21);
			this.cmbSellClient.TabIndex = 13;
			// 
			// dtpStartTime
			// 
			this.dtpStartTime.Format = DateTimePickerFormat.Time;
			this.errorProvider.SetIconAlignment(this.dtpStartTime, ErrorIconAlignment.MiddleLeft);
			this.dtpStartTime.Location = new Point(514, 29);
			this.dtpStartTime.Name = "dtpStartTime";
			this.dtpStartTime.ShowUpDown = true;
			this.dtpStartTime.Size = new Size(123, 20);
			this.dtpStartTime.TabIndex = 19;
			// 
			// chkUseExecutionStartTime
			// 
			this.chkUseExecutionStartTime.AutoSize = true;
			this.chkUseExecutionStartTime.BackColor = Color.Transparent;
			this.chkUseExecutionStartTime.Font = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.chkUseExecutionStartTime.Location = new Point(514, 49);
			this.chkUseExecutionStartTime.Name = "chkUseExecutionStartTime";
			this.chkUseExecutionStartTime.Size = new Size(97, 17);
			this.chkUseExecutionStartTime.TabIndex = 20;
			this.chkUseExecutionStartTime.Text = "Usar hora atual";
			this.chkUseExecutionStartTime.UseVisualStyleBackColor = false;
			// 
			// lblStartTime
			// 
			this.lblStartTime.AutoSize = true;
			this.lblStartTime.BackColor = Color.Transparent;
			this.lblStartTime.Location = new Point(511, 13);
			this.lblStartTime.Name = "lblStartTime";
			this.lblStartTime.Size = new Size(59, 13);
			this.lblStartTime.TabIndex = 18;
			this.lblStartTime.Text = "Hora inicial";
			// 
			// cmbMaxTimeSpan
			// 
			this.cmbMaxTimeSpan.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.cmbMaxTimeSpan, ErrorIconAlignment.MiddleLeft);
			this.cmbMaxTimeSpan.Location = new Point(514, 167);
			this.cmbMaxTimeSpan.Name = "cmbMaxTimeSpan";
			this.cmbMaxTimeSpan.Size = new Size(123, 21);
			this.cmbMaxTimeSpan.TabIndex = 24;
			// 
			// lblEndTime
			// 
			this.lblEndTime.AutoSize = true;
			this.lblEndTime.BackColor = Color.Transparent;
			this.lblEndTime.Location = new Point(511, 94);
			this.lblEndTime.Name = "lblEndTime";
			this.lblEndTime.Size = new Size(52, 13);
			this.lblEndTime.TabIndex = 21;
			this.lblEndTime.Text = "Hora final";
			// 
			// lblTimeSpan
			// 
			this.lblTimeSpan.AutoSize = true;
			this.lblTimeSpan.BackColor = Color.Transparent;
			this.lblTimeSpan.Location = new Point(511, 151);
			this.lblTimeSpan.Name = "lblTimeSpan";
			this.lblTimeSpan.Size = new Size(75, 13);
			this.lblTimeSpan.TabIndex = 23;
			this.lblTimeSpan.Text = "Horas corridas";
			// 
			// dtpEndTime
			// 
			this.dtpEndTime.Format = DateTimePickerFormat.Time;
			this.errorProvider.SetIconAlignment(this.dtpEndTime, ErrorIconAlignment.MiddleLeft);
			this.dtpEndTime.Location = new Point(514, 109);
			this.dtpEndTime.Name = "dtpEndTime";
			this.dtpEndTime.ShowUpDown = true;
			this.dtpEndTime.Size = new Size(123, 20);
			this.dtpEndTime.TabIndex = 22;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// txtChangeInterval
			// 
			this.errorProvider.SetIconAlignment(this.txtChangeInterval, ErrorIconAlignment.MiddleLeft);
			this.txtChangeInterval.Location = new Point(22, 221);
			this.txtChangeInterval.Name = "txtChangeInterval";
			this.txtChangeInterval.Size = new Size(130, 20);
			this.txtChangeInterval.TabIndex = 17;
			// 
			// txtMinVolumePartic
			// 
			this.errorProvider.SetIconAlignment(this.txtMinVolumePartic, ErrorIconAlignment.MiddleLeft);
			this.txtMinVolumePartic.Location = new Point(353, 166);
			this.txtMinVolumePartic.Name = "txtMinVolumePartic";
			this.txtMinVolumePartic.Size = new Size(120, 20);
			this.txtMinVolumePartic.TabIndex = 11;
			this.txtMinVolumePartic.TextChanged += new EventHandler(this.txtMinVolumePartic_TextChanged);
			// 
			// txtMaxVolumePartic
			// 
			this.errorProvider.SetIconAlignment(this.txtMaxVolumePartic, ErrorIconAlignment.MiddleLeft);
			this.txtMaxVolumePartic.Location = new Point(353, 108);
			this.txtMaxVolumePartic.Name = "txtMaxVolumePartic";
			this.txtMaxVolumePartic.Size = new Size(120, 20);
			this.txtMaxVolumePartic.TabIndex = 5;
			this.txtMaxVolumePartic.TextChanged += new EventHandler(this.txtMaxVolumePartic_TextChanged);
			// 
			// chkUseFraction
			// 
			this.chkUseFraction.AutoSize = true;
			this.errorProvider.SetIconAlignment(this.chkUseFraction, ErrorIconAlignment.MiddleLeft);
			this.warningProvider.SetIconAlignment(this.chkUseFraction, ErrorIconAlignment.MiddleLeft);
			this.chkUseFraction.Location = new Point(3, 3);
			this.chkUseFraction.Name = "chkUseFraction";
			this.chkUseFraction.Size = new Size(93, 17);
			this.chkUseFraction.TabIndex = 118;
			this.chkUseFraction.Text = "# Use fraction";
			this.chkUseFraction.UseVisualStyleBackColor = true;
			this.chkUseFraction.Visible = false;
			this.chkUseFraction.CheckedChanged += new EventHandler(this.chkUseFraction_CheckedChanged);
			this.chkUseFraction.Click += new EventHandler(this.chkUseFraction_Click);
			// 
			// txtOrderQty
			// 
			this.errorProvider.SetIconAlignment(this.txtOrderQty, ErrorIconAlignment.MiddleLeft);
			this.warningProvider.SetIconAlignment(this.txtOrderQty, ErrorIconAlignment.MiddleLeft);
			this.txtOrderQty.Location = new Point(188, 29);
			this.txtOrderQty.Margin = new Padding(15, 2, 12, 1);
			this.txtOrderQty.Name = "txtOrderQty";
			this.txtOrderQty.Size = new Size(130, 20);
			this.txtOrderQty.TabIndex = 119;
			this.txtOrderQty.TextChanged += new EventHandler(this.txtOrderQty_TextChanged);
			this.txtOrderQty.Validating += new System.ComponentModel.CancelEventHandler(this.txtOrderQty_Validating);
			// 
			// txtFinancialLim
			// 
			this.errorProvider.SetIconAlignment(this.txtFinancialLim, ErrorIconAlignment.MiddleLeft);
			this.warningProvider.SetIconAlignment(this.txtFinancialLim, ErrorIconAlignment.MiddleLeft);
			this.txtFinancialLim.Location = new Point(353, 29);
			this.txtFinancialLim.Margin = new Padding(15, 2, 12, 1);
			this.txtFinancialLim.Name = "txtFinancialLim";
			this.txtFinancialLim.Size = new Size(120, 20);
			this.txtFinancialLim.TabIndex = 120;
			this.txtFinancialLim.TextChanged += new EventHandler(this.txtFinancialLim_TextChanged);
			this.txtFinancialLim.Validating += new System.ComponentModel.CancelEventHandler(this.txtFinancialLim_Validating);
			// 
			// lblFinancialLim
			// 
			this.lblFinancialLim.AutoSize = true;
			this.lblFinancialLim.BackColor = Color.Transparent;
			this.lblFinancialLim.Location = new Point(350, 13);
			this.lblFinancialLim.Name = "lblFinancialLim";
			this.lblFinancialLim.Size = new Size(56, 13);
			this.lblFinancialLim.TabIndex = 8;
			this.lblFinancialLim.Text = "Financeiro";
			// 
			// lblChangeInterval
			// 
			this.lblChangeInterval.AutoSize = true;
			this.lblChangeInterval.BackColor = Color.Transparent;
			this.lblChangeInterval.Location = new Point(19, 205);
			this.lblChangeInterval.Name = "lblChangeInterval";
			this.lblChangeInterval.Size = new Size(62, 13);
			this.lblChangeInterval.TabIndex = 16;
			this.lblChangeInterval.Text = "Intervalo (s)";
			// 
			// lblMaxVolumePartic
			// 
			this.lblMaxVolumePartic.AutoSize = true;
			this.lblMaxVolumePartic.BackColor = Color.Transparent;
			this.lblMaxVolumePartic.Location = new Point(350, 92);
			this.lblMaxVolumePartic.Name = "lblMaxVolumePartic";
			this.lblMaxVolumePartic.Size = new Size(74, 13);
			this.lblMaxVolumePartic.TabIndex = 4;
			this.lblMaxVolumePartic.Text = "Max. % de qtd";
			// 
			// lblMinVolumePartic
			// 
			this.lblMinVolumePartic.AutoSize = true;
			this.lblMinVolumePartic.BackColor = Color.Transparent;
			this.lblMinVolumePartic.Location = new Point(350, 150);
			this.lblMinVolumePartic.Name = "lblMinVolumePartic";
			this.lblMinVolumePartic.Size = new Size(71, 13);
			this.lblMinVolumePartic.TabIndex = 10;
			this.lblMinVolumePartic.Text = "Min. % de qtd";
			// 
			// lblFinancialLimEst
			// 
			this.lblFinancialLimEst.AutoSize = true;
			this.lblFinancialLimEst.BackColor = Color.Transparent;
			this.lblFinancialLimEst.ForeColor = Color.Silver;
			this.lblFinancialLimEst.Location = new Point(350, 51);
			this.lblFinancialLimEst.Name = "lblFinancialLimEst";
			this.lblFinancialLimEst.Size = new Size(66, 13);
			this.lblFinancialLimEst.TabIndex = 8;
			this.lblFinancialLimEst.Text = "# Financeiro";
			// 
			// lblOrderQtyEst
			// 
			this.lblOrderQtyEst.AutoSize = true;
			this.lblOrderQtyEst.BackColor = Color.Transparent;
			this.lblOrderQtyEst.ForeColor = Color.Silver;
			this.lblOrderQtyEst.Location = new Point(3, 23);
			this.lblOrderQtyEst.Name = "lblOrderQtyEst";
			this.lblOrderQtyEst.Size = new Size(72, 13);
			this.lblOrderQtyEst.TabIndex = 8;
			this.lblOrderQtyEst.Text = "# Quantidade";
			// 
			// chkResetVolume
			// 
			this.chkResetVolume.Location = new Point(353, 193);
			this.chkResetVolume.Name = "chkResetVolume";
			this.chkResetVolume.Size = new Size(120, 17);
			this.chkResetVolume.TabIndex = 113;
			this.chkResetVolume.Text = "Resetar ordem";
			this.chkResetVolume.UseVisualStyleBackColor = true;
			// 
			// lblBuyPx
			// 
			this.lblBuyPx.AutoSize = true;
			this.lblBuyPx.BackColor = Color.Transparent;
			this.lblBuyPx.Location = new Point(185, 91);
			this.lblBuyPx.Name = "lblBuyPx";
			this.lblBuyPx.Size = new Size(73, 13);
			this.lblBuyPx.TabIndex = 2;
			this.lblBuyPx.Text = "Preço compra";
			// 
			// nudBuyPx
			// 
			this.nudBuyPx.Location = new Point(188, 108);
			this.nudBuyPx.Name = "nudBuyPx";
			this.nudBuyPx.Size = new Size(130, 20);
			this.nudBuyPx.TabIndex = 3;
			this.nudBuyPx.ThousandsSeparator = true;
			this.nudBuyPx.Validating += new System.ComponentModel.CancelEventHandler(this.nudBuyPx_Validating);
			// 
			// lblSellPx
			// 
			this.lblSellPx.AutoSize = true;
			this.lblSellPx.BackColor = Color.Transparent;
			this.lblSellPx.Location = new Point(185, 150);
			this.lblSellPx.Name = "lblSellPx";
			this.lblSellPx.Size = new Size(68, 13);
			this.lblSellPx.TabIndex = 2;
			this.lblSellPx.Text = "Preço venda";
			// 
			// nudSellPx
			// 
			this.nudSellPx.Location = new Point(188, 167);
			this.nudSellPx.Name = "nudSellPx";
			this.nudSellPx.Size = new Size(130, 20);
			this.nudSellPx.TabIndex = 3;
			this.nudSellPx.ThousandsSeparator = true;
			this.nudSellPx.Validating += new System.ComponentModel.CancelEventHandler(this.nudSellPx_Validating);
			// 
			// warningProvider
			// 
			this.warningProvider.ContainerControl = this;
			this.warningProvider.Icon = ((Icon)(resources.GetObject("warningProvider.Icon")));
			// 
			// chkProclaim
			// 
			this.chkProclaim.AutoSize = true;
			this.chkProclaim.Location = new Point(353, 211);
			this.chkProclaim.Name = "chkProclaim";
			this.chkProclaim.Size = new Size(76, 17);
			this.chkProclaim.TabIndex = 114;
			this.chkProclaim.Text = "# Proclaim";
			this.chkProclaim.UseVisualStyleBackColor = true;
			// 
			// lblAboutStrategy
			// 
			this.lblAboutStrategy.ActiveLinkColor = Color.DodgerBlue;
			this.lblAboutStrategy.LinkBehavior = LinkBehavior.HoverUnderline;
			this.lblAboutStrategy.LinkColor = Color.Black;
			this.lblAboutStrategy.Location = new Point(536, 193);
			this.lblAboutStrategy.Name = "lblAboutStrategy";
			this.lblAboutStrategy.Size = new Size(112, 27);
			this.lblAboutStrategy.TabIndex = 115;
			this.lblAboutStrategy.TabStop = true;
			this.lblAboutStrategy.Text = "# Sobre 'Spread - Long Short'";
			this.lblAboutStrategy.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblAboutStrategy_LinkClicked);
			// 
			// cmbCrossMethod
			// 
			this.cmbCrossMethod.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbCrossMethod.FormattingEnabled = true;
			this.cmbCrossMethod.Location = new Point(188, 220);
			this.cmbCrossMethod.Name = "cmbCrossMethod";
			this.cmbCrossMethod.Size = new Size(130, 21);
			this.cmbCrossMethod.TabIndex = 116;
			// 
			// lblCrossMethod
			// 
			this.lblCrossMethod.AutoSize = true;
			this.lblCrossMethod.BackColor = Color.Transparent;
			this.lblCrossMethod.Location = new Point(185, 205);
			this.lblCrossMethod.Name = "lblCrossMethod";
			this.lblCrossMethod.Size = new Size(95, 13);
			this.lblCrossMethod.TabIndex = 117;
			this.lblCrossMethod.Text = "Agressão da Cross";
			// 
			// flpOrderQtyOptions
			// 
			this.flpOrderQtyOptions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.flpOrderQtyOptions.BackColor = Color.White;
			this.flpOrderQtyOptions.Controls.Add(this.chkUseFraction);
			this.flpOrderQtyOptions.Controls.Add(this.lblOrderQtyEst);
			this.flpOrderQtyOptions.FlowDirection = FlowDirection.TopDown;
			this.flpOrderQtyOptions.Location = new Point(185, 50);
			this.flpOrderQtyOptions.Margin = new Padding(9, 0, 0, 0);
			this.flpOrderQtyOptions.Name = "flpOrderQtyOptions";
			this.flpOrderQtyOptions.Size = new Size(120, 37);
			this.flpOrderQtyOptions.TabIndex = 121;
			this.flpOrderQtyOptions.WrapContents = false;
			// 
			// FrmDirectOtd
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.ClientSize = new Size(659, 277);
			this.Controls.Add(this.flpOrderQtyOptions);
			this.Controls.Add(this.txtFinancialLim);
			this.Controls.Add(this.txtOrderQty);
			this.Controls.Add(this.lblCrossMethod);
			this.Controls.Add(this.cmbCrossMethod);
			this.Controls.Add(this.lblAboutStrategy);
			this.Controls.Add(this.chkProclaim);
			this.Controls.Add(this.chkResetVolume);
			this.Controls.Add(this.lblMaxVolumePartic);
			this.Controls.Add(this.lblMinVolumePartic);
			this.Controls.Add(this.txtMinVolumePartic);
			this.Controls.Add(this.txtMaxVolumePartic);
			this.Controls.Add(this.lblChangeInterval);
			this.Controls.Add(this.txtChangeInterval);
			this.Controls.Add(this.lblFinancialLim);
			this.Controls.Add(this.dtpStartTime);
			this.Controls.Add(this.chkUseExecutionStartTime);
			this.Controls.Add(this.lblStartTime);
			this.Controls.Add(this.cmbMaxTimeSpan);
			this.Controls.Add(this.lblEndTime);
			this.Controls.Add(this.lblTimeSpan);
			this.Controls.Add(this.dtpEndTime);
			this.Controls.Add(this.cmbSellClient);
			this.Controls.Add(this.cmbBuyClient);
			this.Controls.Add(this.nudSellPx);
			this.Controls.Add(this.nudBuyPx);
			this.Controls.Add(this.picAboutStrategy);
			this.Controls.Add(this.lblSellPx);
			this.Controls.Add(this.lblSellClient);
			this.Controls.Add(this.lblBuyPx);
			this.Controls.Add(this.lblOrderQty);
			this.Controls.Add(this.lblBuyClient);
			this.Controls.Add(this.lblSymbol);
			this.Controls.Add(this.cmbSymbol);
			this.Controls.Add(this.lblFinancialLimEst);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FrmDirectOtd";
			this.Sides = new OrderSide[0];
			this.Text = "FrmOtd";
			this.UserHiddenControlNames = ((List<string>)(resources.GetObject("$this.UserHiddenControlNames")));
			this.Load += new EventHandler(this.FrmDirectOtd_Load);
			((System.ComponentModel.ISupportInitialize)(this.picAboutStrategy)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudBuyPx)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSellPx)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
			this.flpOrderQtyOptions.ResumeLayout(false);
			this.flpOrderQtyOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

	}
	#endregion
}
