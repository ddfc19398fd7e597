/*
 * Turns the rows of an import grid into virtual order messages and sends them to the server in a
 * sliding window. Import builds an order form from a quick-order template and rejects enabled
 * columns that the strategy or protocol cannot carry. It shows the placeholder for fields that
 * rows fill and lets the user confirm the template. Each row then becomes a VirtualOrder merged
 * with that template, checked and queued. Echoes and execution reports arrive through
 * OnVirtualOrder and OnVirtualExecReport, which count confirmations per ClOrdID in
 * _pendingOrderVes, remove confirmed rows and release queued messages. That dictionary is also the
 * lock the callbacks, the timer and the row removal share.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Forms;

namespace LorraLin.Interface.Core {
	/// <summary>
	/// Implements IOrderImporter for virtual orders bound to one import form. The constructor wires
	/// a timer and two UI signals to that form. The send state lives in fields shared by Import,
	/// the server message callbacks and the timer callback: the queue, the pending counts per
	/// ClOrdID and the progress counters.
	/// </summary>
	internal class VirtualOrderImporter : IOrderImporter {
		/// <summary>
		/// Reads the user-text combo only here, so _userTextNotEmpty keeps the state the combo had
		/// when this importer was built. The timer interval is 10000 ms; as a System.Timers.Timer
		/// with default AutoReset it keeps firing until stopped, and it is started by Import and
		/// restarted by tracked execution reports. Row removals go through a TimerUiSignal with a
		/// delay of 1000, and status refreshes through a UiSignal, both built on the import form.
		/// </summary>
		public VirtualOrderImporter(LorraLin.Common.Utils.IRegistry context, FrmImport frmImport) {
			_context = context;
			_frmImport = frmImport;
			_userTextNotEmpty = _frmImport.CmbUserText.Text != "";
			_noVirtualExecReportTimer = new System.Timers.Timer(10000);
			_noVirtualExecReportTimer.Elapsed += OnNoVirtualExecReportTimer;
			_removeRowsSignal = new TimerUiSignal(frmImport);
			_removeRowsSignal.SignalDelay = 1000;
			_removeRowsSignal.Callback += OnRemoveRows;
			_updateSendProgressStatusSignal = new UiSignal(frmImport);
			_updateSendProgressStatusSignal.Callback += UpdateSendProgressStatus_UI;
		}

		#region IOrderImporter implementation

		private const string CLORDID_PREFIX = "iImp.";

		protected FrmImport _frmImport;

		/// <summary>
		/// The pending dictionary doubles as the lock object. The callbacks, the timer,
		/// OnRemoveRows and the status update take it before they touch the queue, the pending
		/// counts, the rows to remove or the stored errors.
		/// </summary>
		public object SyncRoot { get { return _pendingOrderVes; } }

		/// <summary>
		/// Always null: this importer reports its problems through message boxes and logs inside
		/// Import.
		/// </summary>
		public string ErrorMessages { get { return null; } }

		/// <summary>
		/// Counts only messages still queued for sending, not those already sent and awaiting
		/// confirmation. It is 0 before any Import reached its send step, because the queue is
		/// created there.
		/// </summary>
		public int NumPendingOrders {
			get {
				if(_pendingSendMsgs == null) {
					return 0;
				}
				using(Safe.Lock(SyncRoot)) {
					return _pendingSendMsgs.Count;
				}
			}
		}

		/// <summary>
		/// When set, Directional imports also enable the fraction-capable strategies. A merged
		/// order whose first quantity is not a multiple of its symbol's round lot is then flagged
		/// UseFraction.
		/// </summary>
		public bool UseFraction {
			get {
				return _useFraction;
			}
			set {
				_useFraction = value;
			}
		}

		public bool KeepImportDialogUntilImportIsConfirmed { get { return true; } }

		/// <summary>
		/// Case-insensitive comparison with MULTIPLE, so the placeholder matches in either letter
		/// case. A null text returns false, because string.Compare ranks null below any string.
		/// </summary>
		internal static bool IsMultipleText(string text) {
			return string.Compare(MULTIPLE, text, true) == 0;
		}

		/// <summary>
		/// Runs the whole import for one template. It returns true only after the first messages
		/// were sent. The steps run in this order: build and preset the order form under
		/// SelfUpdateLock, show it so the user sets the shared values, convert each grid row to a
		/// merged VirtualOrder, and stop on any collected error or declined dialog. It then trims
		/// the list to the licensed count, subscribes to server messages and sends the first
		/// window. Any false return before the send step leaves nothing sent and the queue
		/// untouched.
		/// </summary>
		public bool Import(FrmImport frm, VoQuickOrderNode orderTemplate) {
			LorraLin.Logging.Log.Trace("VirtualOrderImporter.Import( frm, QuickOrderNode={0} )", orderTemplate);

			// The form is built before the null check so the log names the template that failed.
			// The permission set is reused later for the book-depth limits, empty accounts and
			// at-market orders.
			FrmOrder frmOrder = OrderFormBuilder.BuildFrmOrder(orderTemplate, OrderSide.None, _context, OrderFormBuilder.Options.None);
			PermissionSet permissions = _context.Get<PermissionSet>();
			if(frmOrder == null) { LorraLin.Logging.Log.Error("No FrmOrder built for template: {0}", orderTemplate);
				return false;
			}

			// These three settings configure the shown form for basket use. The form's own send is
			// suppressed separately, by SendVirtualOrder = false after NewVirtualOrder.
			frmOrder.IsBasketImport = true;
			frmOrder.SendVoStatus = VirtualOrderStatus.SendBasketOrder;
			frmOrder.ExecuteResumedCaption = "Use com cautela";

			// Rate warnings are deduplicated by their text, so a symbol with the same working-day
			// count and rate is listed once even when many rows use it. sbErrors joins all row
			// errors with new lines, and a non-empty sbErrors after the row loop blocks the whole
			// import.
			DictionarySet<string> shownRateWarnings = new DictionarySet<string>();
			StringBuilder strDivCshCrrFeeWarnings = new StringBuilder();
			SeparatorStringBuilder sbErrors = new SeparatorStringBuilder(Environment.NewLine);
			// ret keeps the answer of the last confirmation dialog. It starts at OK so that, when
			// no dialog is shown, the Cancel test after the exchange check passes.
			DialogResult ret = DialogResult.OK;
			IFormatProvider prov = _context.Get<IFormatProvider>();
			// Taken once, so every row's working-day count is computed against the same instant.
			var currentTime = _context.Get<ITimeSource>().GetCurrentDateTime();
			// Multiple property is checked when "Multiple" text is selected in all NumericUpDown controls.
			string multipleProperty = MULTIPLE;
			FrmImport.OrderType orderType = frm.CurrentOrderType;
			// useJumpQty decides whether a row without a side aborts the import. It stays true for
			// order types the switch below leaves alone, such as ChildOrder and
			// PortfolioUpdateCashAndCarry. requireAccount is false only for PortfolioUpdate, whose
			// rows may come without a client account.
			bool useJumpQty = true;
			bool requireAccount = orderType != FrmImport.OrderType.PortfolioUpdate;
			// symbolsAdded is set in the flag loop when any row has a Symbol0 or Symbol1. A row
			// lacking Symbol0 is an error only when no row has symbols at all. The two division
			// tolerance flags are filled by ImportDivisionTol and stay true once any row set them.
			bool symbolsAdded = false;
			bool divisionTolAdded = false;
			bool divisionTol1Added = false;
			// This side is forced onto every row. The switch sets it to Sell for
			// PortfolioUpdateCashAndCarry; for every other type it stays None, and each row's Side
			// column decides.
			OrderSide portfolioSide = OrderSide.None;

			OrderFormUtils formUtils = frmOrder.ActiveOrderForm.OrderUtils;

			// SelfUpdateLock is held while the fields are preset. Every return inside this block
			// still releases it through the using.
			using(frmOrder.SelfUpdateLock.CreateLock()) {
				// Side, the financial limits and the rates are handed to EnableControl with false
				// first, because each row supplies its own values for them. The placeholder is the
				// value the form shows for the financial and rate fields.
				frmOrder.EnableControl("BuySell", "", false);
				frmOrder.EnableControl("FinancialLim", multipleProperty, false);
				frmOrder.EnableControl("FinancialLim2", multipleProperty, false);
				frmOrder.EnableControl("BuyRate", multipleProperty, false);
				frmOrder.EnableControl("SellRate", multipleProperty, false);
				// The protocol version is read once and cast to the feature flags that the
				// availability checks below take.
				IEnumerable<UiStrategy> enabledStrategies = GetEnabledStrategies(orderType);
				int protocolVersion = ClientManager.RobotClient.ProtocolVersion;
				EFMsgs.Version.Features protocolFeatures = (EFMsgs.Version.Features) protocolVersion;
				// This is the strategy to preselect on the form. The order-type branches set a
				// default, and a template with its own UiStrategy overrides it after the switch.
				UiStrategy convFromColumnTarget = UiStrategy.None;
				SpreadMethod configSpreadMethod = orderTemplate.VirtualOrder.SpreadMethod;

				// For each order type the switch loads the matching sub-form and rejects enabled
				// grid columns that the chosen strategy, spread method or protocol cannot carry.
				// It also picks a default quick order when no template is set. Each rejection
				// shows a message box and returns false, so nothing is sent.
				switch(orderType) {
					case FrmImport.OrderType.StopLoss:
						frmOrder.LoadFrmStopLossStartGain();
						convFromColumnTarget = UiStrategy.StopLossStartGain;

						frmOrder.ActiveOrderForm.JumpQty = Config.User.JumpQtyDefault;
						frmOrder.ActiveOrderForm.Proclaim = true;
						useJumpQty = true;
						if(orderTemplate == null) {
							VoQuickOrderNode userQuickOrders = Config.User.QuickOrderPrefs;
							orderTemplate = (VoQuickOrderNode)userQuickOrders.FindCategoryDefault(UiStrategy.StopLossStartGain);
						}
						break;

					case FrmImport.OrderType.SwingTrade:
						frmOrder.LoadFrmSwingTrade();
						convFromColumnTarget = UiStrategy.SwingTrade;

						frmOrder.ActiveOrderForm.JumpQty = Config.User.JumpQtyDefault;
						frmOrder.ActiveOrderForm.Proclaim = true;
						useJumpQty = true;
						if(orderTemplate == null) {
							VoQuickOrderNode userQuickOrders = Config.User.QuickOrderPrefs;
							orderTemplate = (VoQuickOrderNode)userQuickOrders.FindCategoryDefault(UiStrategy.SwingTrade);
						}
						break;

					case FrmImport.OrderType.Directional:
						// Column index 0 is the first leg. The financial limit column is accepted
						// only when FrmVWap.CheckFinancialEnable returns null for the template
						// strategy.
						if(frm.GetEnabledColumn(FrmImport.Columns.FinancialLim, 0)) {
							string strError = FrmVWap.CheckFinancialEnable(orderTemplate.UiStrategy);
							if(strError != null) {
								Log.Error(Resources.AlertShownToUser + strError);
								MessageBox.Show(frm, strError, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						// A ticked hedge-symbol column needs a strategy for which FrmVWap.HasHedge
						// is true at this protocol version.
						CheckBox chkHedgeSymbol = frm.GetColumnCheckBox(FrmImport.Columns.HedgeSymbol, 0);
						if(chkHedgeSymbol.Checked) {
							bool hasHedge = FrmVWap.HasHedge(orderTemplate.UiStrategy, protocolVersion);
							if(!hasHedge) {
								string strError = string.Format(Resources.DoNotEnableX0IfX1Selected, chkHedgeSymbol.Text, Utils.GetStrategyName(orderTemplate.UiStrategy));
								Log.Error(Resources.AlertShownToUser + strError);
								MessageBox.Show(frm, strError, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.EndDate, 0)) {
							string strError = FrmVWap.CheckEndDateAvailable(orderTemplate.UiStrategy);
							if(strError != null) {
								Log.Error(Resources.AlertShownToUser + strError);
								MessageBox.Show(frm, strError, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}

						frmOrder.LoadFrmDirectional();

						frmOrder.ActiveOrderForm.JumpQty = Config.User.JumpQtyDefault;
						frmOrder.ActiveOrderForm.Proclaim = true;
						useJumpQty = true;
						if(orderTemplate == null) {
							orderTemplate = Config.User.QuickOrderPrefs;
						}
						break;

					// Cross orders read the price-limit checkbox of the second leg (index 1) and
					// the change-interval checkbox of the first leg. Which of the two is refused
					// depends on the strategy family.
					case FrmImport.OrderType.Cross:
						CheckBox chkPricelimit = frm.GetColumnCheckBox(FrmImport.Columns.PriceLimit, 1);
						CheckBox chkChangeInterval = frm.GetColumnCheckBox(FrmImport.Columns.ChangeInterval, 0);
						if(frm.GetEnabledColumn(FrmImport.Columns.EndDate, 0)) {
							string strError = FrmVWap.CheckEndDateAvailable(orderTemplate.UiStrategy);
							if(strError != null) {
								Log.Error(Resources.AlertShownToUser + strError);
								MessageBox.Show(frm, strError, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						// CrossDir and CrossParticipate use the directional sub-form and refuse a
						// change interval. Every other cross strategy uses DirectOtd and refuses a
						// second-leg price limit. Both refusals show a warning icon but still
						// return false.
						switch(orderTemplate.UiStrategy) {
							case UiStrategy.CrossDir:
							case UiStrategy.CrossParticipate:
								if(chkChangeInterval.Checked) {
									MessageBox.Show(frm, string.Format(Resources.DoNotEnableX0IfX1Selected, chkChangeInterval.Text, Utils.GetStrategyName(orderTemplate.UiStrategy)), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									return false;
								}
								frmOrder.LoadFrmDirectional();
								break;
							default:
								if(chkPricelimit.Checked) {
									MessageBox.Show(frm, string.Format(Resources.DoNotEnableX0IfX1Selected, chkPricelimit.Text, Utils.GetStrategyName(orderTemplate.UiStrategy)), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									return false;
								}
								frmOrder.LoadFrmDirectOtd();
								break;
						}
						frmOrder.ActiveOrderForm.JumpQty = Config.User.JumpQtyDefault;
						frmOrder.ActiveOrderForm.Proclaim = true;
						// Cross and Spread set useJumpQty to false, so a row without a side does
						// not abort them.
						useJumpQty = false;
						if(orderTemplate == null) {
							VoQuickOrderNode userQuickOrders = Config.User.QuickOrderPrefs;
							orderTemplate = (VoQuickOrderNode)userQuickOrders.FindCategoryDefault(UiStrategy.DirectOtd);
						}
						break;

					// Rows of this type are forced to Sell through portfolioSide. The index-stock
					// control is passed to EnableControl with false because LoadSymbolIndex fills
					// the stock list from the index composition.
					case FrmImport.OrderType.PortfolioUpdateCashAndCarry:
						portfolioSide = OrderSide.Sell;
						frmOrder.EnableControl("IndexStocks", "", false);
						break;

					case FrmImport.OrderType.Spread:
						// Revert and stop coefficients depend on the configured spread method and
						// the protocol version. Coef2 and the change interval depend on the
						// template strategy and the protocol features. Any enabled column that is
						// not available aborts with a message naming the field and the method or
						// strategy.
						if(frm.GetEnabledColumn(FrmImport.Columns.RevertTol, 0) && !FrmSpreadMaker.RevertCoefAvailable(configSpreadMethod, protocolVersion)) {
							string str = FormatCantImportBasketMsg(Resources.RevertTolTitle, configSpreadMethod);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.Coef2, 0) && !FrmSpreadMaker.Coef2Available(orderTemplate.UiStrategy, protocolFeatures)) {
							string str = FormatCantImportBasketMsg(Resources.StiffSpreadToleranceTitle, orderTemplate.UiStrategy);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.ChangeInterval, 0) && !FrmSpreadMaker.IntervalAvailable(orderTemplate.UiStrategy, protocolFeatures)) {
							string str = FormatCantImportBasketMsg(Resources.ChangeIntervalTitle, orderTemplate.UiStrategy);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.SpreadStopSend, 0) || frm.GetEnabledColumn(FrmImport.Columns.SpreadStopTrigger, 0)) {
							if(!FrmSpreadMaker.StopCoefAvailable(configSpreadMethod, protocolVersion)) {
								string str = FormatCantImportBasketMsg(Resources.StopCoef, configSpreadMethod);
								Log.Error(str);
								MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.EndDate, 0)) {
							string strError = FrmSpreadMaker.CheckEndDateAvailable(configSpreadMethod);
							if(strError != null) {
								Log.Error(Resources.AlertShownToUser + strError);
								MessageBox.Show(frm, strError, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						frmOrder.LoadFrmSpreadMaker();
						convFromColumnTarget = UiStrategy.SpreadLongshort;

						frmOrder.ActiveOrderForm.JumpQty = Config.User.JumpQtyDefault;
						frmOrder.ActiveOrderForm.Proclaim = true;
						useJumpQty = false;
						if(orderTemplate == null) {
							VoQuickOrderNode userQuickOrders = Config.User.QuickOrderPrefs;
							orderTemplate = userQuickOrders.FindCategoryDefaultForStrategies(UiStrategy.SpreadLongshort, UiStrategy.SpreadDifference, UiStrategy.SpreadSkew, UiStrategy.SpreadBuyVol, UiStrategy.SpreadSellVol);
						}
						break;

					// Multileg checks each enabled column against the template strategy held in
					// target. The maximum and minimum volume participation and the financial limit
					// are allowed only for TwapMultileg.
					case FrmImport.OrderType.Multileg:
						frmOrder.LoadFrmSpreadMultiLeg();

						frmOrder.ActiveOrderForm.JumpQty = Config.User.JumpQtyDefault;
						frmOrder.ActiveOrderForm.Proclaim = true;
						useJumpQty = true;
						UiStrategy target = orderTemplate.UiStrategy;
						if(orderTemplate == null) {
							VoQuickOrderNode userQuickOrders = Config.User.QuickOrderPrefs;
							orderTemplate = (VoQuickOrderNode)userQuickOrders.FindCategoryDefault(UiStrategy.SpreadMultiLeg);
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.RevertTol, 0) && !FrmSpreadMultiLeg.RevertCoefAvailable(target, configSpreadMethod, protocolVersion)) {
							string str = FormatCantImportBasketMsg(Resources.RevertTolTitle, target);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.Coefficient, 0) && !FrmSpreadMultiLeg.CoefAvailable(target, protocolVersion)) {
							string str = FormatCantImportBasketMsg(Resources.Coefficient, target);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.SpreadStopSend, 0) || frm.GetEnabledColumn(FrmImport.Columns.SpreadStopTrigger, 0)) {
							if(!FrmSpreadMultiLeg.StopCoefAvailable(target, configSpreadMethod, protocolFeatures)) {
								string str = FormatCantImportBasketMsg(Resources.StopCoef, target);
								Log.Error(str);
								MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.MaxTimeSpan, 0) && !FrmSpreadMultiLeg.MaxTimeSpanAvailable(target, protocolFeatures)) {
							string str = FormatCantImportBasketMsg(Resources.MaxTimeSpan, target);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.ClientAccount2, 0) && !FrmSpreadMultiLeg.CrossAvailable(target)) {
							string str = FormatCantImportBasketMsg(Resources.ClientAccount + " - Oposto", target);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.MaxVolumeParticipation, 0) && target != UiStrategy.TwapMultileg) {
							string str = FormatCantImportBasketMsg(Resources.MaxPercentage6, target);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.MinVolumeParticipation, 0) && target != UiStrategy.TwapMultileg) {
							string str = FormatCantImportBasketMsg(Resources.MinPercentage, target);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.FinancialLim, 0) && target != UiStrategy.TwapMultileg) {
							string str = FormatCantImportBasketMsg(Resources.CashQty, target);
							Log.Error(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.EndDate, 0)) {
							string strError = FrmSpreadMultiLeg.CheckEndDateAvailable(target, configSpreadMethod);
							if(strError != null) {
								Log.Error(Resources.AlertShownToUser + strError);
								MessageBox.Show(frm, strError, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						if(frm.GetEnabledColumn(FrmImport.Columns.PriceLimit, 0) && !FrmSpreadMultiLeg.PriceAvailable(target)) {
							string str = FormatCantImportBasketMsg(Resources.Price, target);
							Log.Warning(str);
							MessageBox.Show(frm, str, FrmMain.Instance.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
						}
						break;

					case FrmImport.OrderType.PortfolioUpdate:
						useJumpQty = false;
						break;

					// When the Rate column is not enabled, the rate is calculated automatically;
					// the user can cancel the import here.
					case FrmImport.OrderType.MarketMakerFuture:
						useJumpQty = false;
						if(!frm.GetEnabledColumn(FrmImport.Columns.Rate, 0)) {
							string warningMsg = Resources.RateFieldAutomaticallyCalculated;
							Log.Warning(warningMsg);
							DialogResult warningResult = MessageBox.Show(frm, warningMsg, FrmMain.Instance.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
							if(warningResult == DialogResult.Cancel) {
								return false;
							}
						}
						break;
				}

				// Changes the strategy to the one defined inside the template.
				if(orderTemplate.UiStrategy != UiStrategy.None) {
					convFromColumnTarget = orderTemplate.UiStrategy;
				}

				// Starts a fresh VO on the form and refreshes it. SendVirtualOrder false keeps the
				// form from sending it, so Import reads it back later from LastVirtualOrder and
				// uses it as the template.
				frmOrder.NewVirtualOrder();
				frmOrder.ActiveOrderForm.UpdateForm();
				frmOrder.SendVirtualOrder = false;

				#region Set fields that are empty across all rows

				// Markers to flag if the specific field has any setting assigned among all rows.
				bool clientAcountAdded = false;
				// Each flag below turns true when at least one grid row fills the matching column.
				// A true flag makes the form show the placeholder, or a shared value, for that
				// field.
				bool priceLimitAdded = false;
				bool priceInitOrderLossIncAdded = false;
				bool orderLossIncAdded = false;
				bool minVolParticipationAdded = false;
				bool maxVolParticipationAdded = false;
				bool bookDepthAdded = false;
				bool maxShowAdded = false;
				bool missLegQtyAdded = false;
				bool userTextAdded = false;
				bool matAvgOption1Added = false;	// MatAvg option #1
				bool matAvgOption2Added = false;	// MatAvg option #2
				bool jumpQty0Added = false;
				bool coefficientAdded = false;
				bool entryTriggerPxAdded = false;
				bool entrySendPxAdded = false;
				bool reductionPercAdded = false;		// Percentage For swing trade reduction.
				bool reductionSendAdded = false;	// Price field for SwingTrade last level order reduction trigger.
				bool reductionTriggerAdded = false;	// Price field for SwingTrade last level order reduction trigger.
				bool gainSendAdded = false;
				bool gainTriggerAdded = false;
				bool stopSendPxAdded = false;
				bool stopTriggerPxAdded = false;
				bool revertTolAdded = false;
				bool onBehalfOfTraderAdded = false;
				bool coef2Added = false;
				bool maxTimeSpanAdded = false;
				bool startTimeAdded = false;
				bool endTimeAdded = false;
				bool endDateAdded = false;
				bool spreadStopTriggerAdded = false;
				bool spreadStopSendAdded = false;
				bool partialQtyAdded = false;
				bool minQtyAdded = false;
				bool crossDirectionalMethodAdded = false;
				bool userTextFromComboAdded = false;
				bool issuerAdded = false;
				bool changeIntervalAdded = false;
				bool hedgeAdded = false;
				bool invertPriceLimitAdded = false;
				bool robotIdAdded = false;
				bool divisionTol0Added = false;
				bool divisionTol1ValueAdded = false;
				bool ratellAdded = false;
				bool partialMissLegQtyAdded = false;
				bool spreadCloseIntervalAdded = false;
				bool maxReplacementAdded = false;
				bool partialQtys0Added = false;
				bool marketMakerCoefBuy0Added = false;
				bool marketMakerCoefSell0Added = false;

				// dt is read three times: for the two merged rows, for the flags, and, after the
				// form closes, row by row to build the orders.
				DataTable dt = frm.ImportedValues;
				// With notMultiple true, differing strings keep the first row's value and
				// differing doubles become NaN. So the symbol boxes first show the first row's
				// symbols, or the placeholder when no row has one. Example: Symbol0 values "A" and
				// "B" give "A" here and the placeholder in the second merge.
				DataRow rowSum = BuildMergedRow(dt, true);

				frmOrder.EnableControl("Symbol", GetRowValue(rowSum["Symbol0"]), false);
				frmOrder.EnableControl("SellSymbol", GetRowValue(rowSum["Symbol0"]), false);
				frmOrder.EnableControl("BuySymbol", GetRowValue(rowSum["Symbol1"]), false);
				formUtils.UpdateTimeUpdate();

				// In this merge differing strings become the placeholder. OrderQty, Coefficient,
				// RevertTol and the spread stops then show the common value when all rows agree
				// and the placeholder otherwise. Example: OrderQty0 values of 100 and 200 merge to
				// NaN, which GetRowValue turns into the placeholder.
				DataRow rowNonMultipleFields = BuildMergedRow(dt, false);

				object coefficient = rowNonMultipleFields["Coefficient"];
				object coef2 = rowNonMultipleFields["Coef2"];
				object revertTol = rowNonMultipleFields["RevertTol"];

				// A merged cell is DBNull only when no row has a value, so each of these flags
				// means that some row set the column.
				if(coefficient != DBNull.Value) {
					coefficientAdded = true;
				}

				if(coef2 != DBNull.Value) {
					coef2Added = true;
				}

				if(revertTol != DBNull.Value) {
					revertTolAdded = true;
				}

				// One pass over all rows sets one flag per column. Pairs such as
				// PriceLimit0/PriceLimit1, ClientAccount/ClientAccount2 or UserText/UserMemo share
				// one flag.
				foreach(DataRow importedRow in dt.Rows) {
					if((importedRow["Symbol0"] != DBNull.Value) || (importedRow["Symbol1"] != DBNull.Value)) {
						symbolsAdded = true;
					}

					if(importedRow["HedgeSymbol"] != DBNull.Value) {
						hedgeAdded = true;
					}

					if((importedRow["PriceLimit0"] != DBNull.Value) || (importedRow["PriceLimit1"] != DBNull.Value)) {
						priceLimitAdded = true;
					}

					if((importedRow["InvPriceLimit0"] != DBNull.Value) || (importedRow["InvPriceLimit1"] != DBNull.Value)) {
						invertPriceLimitAdded = true;
					}

					if((importedRow["ClientAccount"] != DBNull.Value) || (importedRow["ClientAccount2"] != DBNull.Value)) {
						clientAcountAdded = true;
					}

					if((importedRow["Issuer"] != DBNull.Value) || (importedRow["Issuer1"] != DBNull.Value)) {
						issuerAdded = true;
					}

					if(importedRow["RobotID"] != DBNull.Value) {
						robotIdAdded = true;
					}

					if(importedRow["SpreadStopTrigger"] != DBNull.Value) {
						spreadStopTriggerAdded = true;
					}

                    if (importedRow["SpreadStopSend"] != DBNull.Value)
                    {
                        spreadStopSendAdded = true;
                    }

                    if (importedRow["PriceInitOrderLossInc"] != DBNull.Value) {
						priceInitOrderLossIncAdded = true;
					}

					if(importedRow["OrderLossInc"] != DBNull.Value) {
						orderLossIncAdded = true;
					}

					if(importedRow["EntryTriggerPx"] != DBNull.Value) {
						entryTriggerPxAdded = true;
					}

					if(importedRow["EntrySendPx"] != DBNull.Value) {
						entrySendPxAdded = true;
					}

					if(importedRow["GainTriggerPx"] != DBNull.Value) {
						gainTriggerAdded = true;
					}

					if(importedRow["GainSendPx"] != DBNull.Value) {
						gainSendAdded = true;
					}

					if(importedRow["ReductionTriggerPx"] != DBNull.Value) {
						reductionTriggerAdded = true;
					}

					if(importedRow["ReductionSendPx"] != DBNull.Value) {
						reductionSendAdded = true;
					}

					if(importedRow["ReductionPerc"] != DBNull.Value) {
						reductionPercAdded = true;
					}

					if(importedRow["StopTriggerPx"] != DBNull.Value) {
						stopTriggerPxAdded = true;
					}

					if(importedRow["StopSendPx"] != DBNull.Value) {
						stopSendPxAdded = true;
					}

					if(importedRow["MaxVolumeParticipation0"] != DBNull.Value) {
						maxVolParticipationAdded = true;
					}

					if(importedRow["MinVolumeParticipation0"] != DBNull.Value) {
						minVolParticipationAdded = true;
					}

					if(importedRow["BookDepth0"] != DBNull.Value) {
						bookDepthAdded = true;
					}

					if(importedRow["MissLegQty0"] != DBNull.Value) {
						missLegQtyAdded = true;
					}

					if(importedRow["PartialQty"] != DBNull.Value) {
						partialQtyAdded = true;
					}

					if(importedRow["MinQty"] != DBNull.Value) {
						minQtyAdded = true;
					}

					if(importedRow["MaxShow0"] != DBNull.Value) {
						maxShowAdded = true;
					}

					if(importedRow["UserText"] != DBNull.Value || importedRow["UserMemo"] != DBNull.Value) {
						userTextAdded = true;
					}

					if(importedRow["DivisionTol0"] != DBNull.Value)  {
						divisionTol0Added = true;
					}

					if(importedRow["DivisionTol1"] != DBNull.Value) {
						divisionTol1ValueAdded = true;
					}

					if(importedRow["Rate"] != DBNull.Value) {
						ratellAdded = true;
					}

					if(importedRow["PartialMissLegQty"] != DBNull.Value) {
						partialMissLegQtyAdded = true;
					}

					if(importedRow["SpreadCloseInterval"] != DBNull.Value) {
						spreadCloseIntervalAdded = true;
					}

					if(importedRow["MaxReplacement"] != DBNull.Value) {
						maxReplacementAdded = true;
					}

					if(importedRow["PartialQtys0"] != DBNull.Value) {
						partialQtys0Added = true;
					}

					if(importedRow["MarketMakerCoefBuy0"] != DBNull.Value) {
						marketMakerCoefBuy0Added = true;
					}

					if(importedRow["MarketMakerCoefSell0"] != DBNull.Value) {
						marketMakerCoefSell0Added = true;
					}

					if(importedRow["OnBehalfOfTrader"] != DBNull.Value) {
						onBehalfOfTraderAdded = true;
					}

					if(importedRow["LastPriceMaxPercentVar"] != DBNull.Value) {
						matAvgOption1Added = true;
					}

					if(importedRow["AskBidMaxPercentVar"] != DBNull.Value) {
						matAvgOption2Added = true;
					}

					if(importedRow["JumpQty0"] != DBNull.Value || importedRow["JumpQty1"] != DBNull.Value) {
						jumpQty0Added = true;
					}

					if(importedRow["MaxTimeSpan"] != DBNull.Value) {
						maxTimeSpanAdded = true;
					}

					if(importedRow["StartTime"] != DBNull.Value) {
						startTimeAdded = true;
					}

					if(importedRow["EndTime"] != DBNull.Value) {
						endTimeAdded = true;
					}

					if(importedRow["EndDate"] != DBNull.Value) {
						endDateAdded = true;
					}

					if(importedRow["ChangeInterval"] != DBNull.Value) {
						changeIntervalAdded = true;
					}

					if(importedRow["CrossMethod"] != DBNull.Value) {
						crossDirectionalMethodAdded = true;
					}
				}

				// When rows carry symbols, the boxes are set again from the second merge. Wherever
				// rows differ, this replaces the first row's symbol with the placeholder.
				if(symbolsAdded) {
					frmOrder.EnableControl("Symbol", GetRowValue(rowNonMultipleFields["Symbol0"]), false);
					frmOrder.EnableControl("SellSymbol", GetRowValue(rowNonMultipleFields["Symbol0"]), false);
					frmOrder.EnableControl("BuySymbol", GetRowValue(rowNonMultipleFields["Symbol1"]), false);
				}

				// Quantities are always set from the merged row, so a column that is empty in
				// every row also shows the placeholder.
				frmOrder.EnableControl("OrderQty", GetRowValue(rowNonMultipleFields["OrderQty0"]), false);
				frmOrder.EnableControl("SellQty", GetRowValue(rowNonMultipleFields["OrderQty0"]), false);
				frmOrder.EnableControl("BuyQty", GetRowValue(rowNonMultipleFields["OrderQty1"]), false);

				if(hedgeAdded) {
					frmOrder.EnableControl("HedgeSymbol", GetRowValue(rowNonMultipleFields["HedgeSymbol"]), false);
				}

				if(changeIntervalAdded) {
					frmOrder.EnableControl("ChangeInterval", multipleProperty, false);
				}

				// Spread shows each leg's merged price, while the other order types only show the
				// placeholder.
				if(priceLimitAdded) {
					if(orderType != FrmImport.OrderType.Spread) {
						frmOrder.EnableControl("PriceLimit", multipleProperty, false);
					} else {
						frmOrder.EnableControl("PriceLimit", GetRowValue(rowNonMultipleFields["PriceLimit0"]), false);
						frmOrder.EnableControl("PriceLimit1", GetRowValue(rowNonMultipleFields["PriceLimit1"]), false);
					}
				}

				// When NumLegs is visible, MaxExposure shows the placeholder. For
				// MarketMakerFuture, the NumLegs value later becomes each row's MaxExposure.
				if(frm.NumLegs.Visible) {
					frmOrder.EnableControl("MaxExposure", multipleProperty, false);
				}

				if(invertPriceLimitAdded) {
					frmOrder.EnableControl("InvPriceLimit0", GetRowValue(rowNonMultipleFields["InvPriceLimit0"]), false);
					frmOrder.EnableControl("InvPriceLimit1", GetRowValue(rowNonMultipleFields["InvPriceLimit1"]), false);
				}

				if(clientAcountAdded) {
					frmOrder.EnableControl("ClientAccount", multipleProperty, false);
					frmOrder.EnableControl("ClientAccount2", multipleProperty, false);
				}

				if(issuerAdded) {
					frmOrder.EnableControl("Issuer", multipleProperty, false);
					frmOrder.EnableControl("Issuer1", multipleProperty, false);
				}

				if(robotIdAdded) {
					frmOrder.EnableControl("RobotID", multipleProperty, false);
				}

				if(onBehalfOfTraderAdded) {
					frmOrder.EnableControl("OnBehalfOfTrader", multipleProperty, false);
				}

				if(onBehalfOfTraderAdded) {
					frmOrder.EnableControl("OnBehalfOfTrader", multipleProperty, false);
				}

				// Directional parameters.
				if(priceInitOrderLossIncAdded) {
					frmOrder.EnableControl("PriceInitOrderLossInc", multipleProperty, false);
				}

				if(orderLossIncAdded) {
					frmOrder.EnableControl("OrderLossInc", multipleProperty, false);
				}

				if(minVolParticipationAdded) {
					frmOrder.EnableControl("MinVolumeParticipation0", multipleProperty, false);
				}

				if(maxVolParticipationAdded) {
					frmOrder.EnableControl("MaxVolumeParticipation0", multipleProperty, false);
				}

				if(divisionTol0Added) {
					frmOrder.EnableControl("DivisionTol0", multipleProperty, false);
				}

				if(divisionTol1ValueAdded) {
					frmOrder.EnableControl("DivisionTol1", multipleProperty, false);
				}

				if(ratellAdded) {
					frmOrder.EnableControl("Rate", multipleProperty, false);
				}

				if(partialMissLegQtyAdded) {
					frmOrder.EnableControl("PartialMissLegQty", multipleProperty, false);
				}

				if(spreadCloseIntervalAdded) {
					frmOrder.EnableControl("SpreadCloseInterval", multipleProperty, false);
				}

				if(maxReplacementAdded) {
					frmOrder.EnableControl("MaxReplacement", multipleProperty, false);
				}

				if(partialQtys0Added) {
					frmOrder.EnableControl("PartialQtys0", multipleProperty, false);
				}

				if(marketMakerCoefBuy0Added) {
					frmOrder.EnableControl("MarketMakerCoefBuy0", multipleProperty, false);
				}

				if(marketMakerCoefSell0Added) {
					frmOrder.EnableControl("MarketMakerCoefSell0", multipleProperty, false);
				}
				if(bookDepthAdded) {
					frmOrder.EnableControl("BookDepth", multipleProperty, false);
				}

				if(maxShowAdded) {
					frmOrder.EnableControl("MaxShow", multipleProperty, false);
				}

				// Combo text present at construction wins over any UserText column, both on the
				// form here and on every row later.
				if(_userTextNotEmpty) {
					frmOrder.EnableControl("UserText", _frmImport.CmbUserText.Text, false);
					userTextFromComboAdded = true;
				}

				if(userTextAdded && !userTextFromComboAdded) {
					frmOrder.EnableControl("UserText", multipleProperty, false);
				}

				if(missLegQtyAdded) {
					frmOrder.EnableControl("MissLegQty", multipleProperty, false);
				}

				if(matAvgOption1Added) {
					frmOrder.EnableControl("LastPriceMaxPercentVar", multipleProperty, false);
				}

				if(matAvgOption2Added) {
					frmOrder.EnableControl("AskBidMaxPercentVar", multipleProperty, false);
				}

				if(jumpQty0Added) {
					frmOrder.EnableControl("JumpQty0", multipleProperty, false);
				}

				// Coefficient, Coef2, RevertTol and the two spread stop fields show the value all
				// rows share. Most other flagged fields always show the placeholder.
				if(coefficientAdded) {

					frmOrder.EnableControl("Coefficient", GetRowValue(rowNonMultipleFields["Coefficient"]), false);
				}

				if(coef2Added) {
					frmOrder.EnableControl("Coef2", GetRowValue(rowNonMultipleFields["Coef2"]), false);
				}

				if(revertTolAdded) {
					frmOrder.EnableControl("RevertTol", GetRowValue(rowNonMultipleFields["RevertTol"]), false);
				}

				if(spreadStopTriggerAdded) {
					frmOrder.EnableControl("SpreadStopTrigger", GetRowValue(rowNonMultipleFields["SpreadStopTrigger"]), false);
				}

				if(spreadStopSendAdded) {
					frmOrder.EnableControl("SpreadStopSend", GetRowValue(rowNonMultipleFields["SpreadStopSend"]), false);
				}

				if(partialQtyAdded) {
					frmOrder.EnableControl("PartialQty", multipleProperty, false);
				}

				if(minQtyAdded) {
					frmOrder.EnableControl("MinQty", multipleProperty, false);
				}

				if(entryTriggerPxAdded) {
					frmOrder.EnableControl("EntryTriggerPx", multipleProperty, false);
				}

				if(entrySendPxAdded) {
					frmOrder.EnableControl("EntrySendPx", multipleProperty, false);
				}

				if(stopTriggerPxAdded) {
					frmOrder.EnableControl("StopTriggerPx", multipleProperty, false);
				}

				if(stopSendPxAdded) {
					frmOrder.EnableControl("StopSendPx", multipleProperty, false);
				}

				if(reductionSendAdded) {
					frmOrder.EnableControl("ReductionSendPx", multipleProperty, false);
				}

				if(reductionTriggerAdded) {
					frmOrder.EnableControl("ReductionTriggerPx", multipleProperty, false);
				}

				if(reductionPercAdded) {
					frmOrder.EnableControl("ReductionPerc", multipleProperty, false);
				}

				if(gainTriggerAdded) {
					frmOrder.EnableControl("GainTriggerPx", multipleProperty, false);
				}

				if(gainSendAdded) {
					frmOrder.EnableControl("GainSendPx", multipleProperty, false);
				}

				// Directional advanced options.
				if(maxTimeSpanAdded) {
					frmOrder.EnableControl("MaxTimeSpan", multipleProperty, false);
				}

				if(startTimeAdded) {
					frmOrder.EnableControl("StartTime", multipleProperty, false);
				}

				if(endTimeAdded) {
					frmOrder.EnableControl("EndTime", multipleProperty, false);
				}

				if(endDateAdded) {
					frmOrder.EnableControl("EndDate", multipleProperty, false);
				}

				if(crossDirectionalMethodAdded) {
					frmOrder.EnableControl("CrossMethod", multipleProperty, false);
				}

				#endregion

				// Restricts the strategy choice to the list for this order type. It then selects
				// convFromColumnTarget when one was set.
				frmOrder.SetEnabledStrategies(enabledStrategies);
				if(convFromColumnTarget != UiStrategy.None) {
					frmOrder.Strategy = convFromColumnTarget;
				}

				// Check the exchanges of the imported symbols and collect the unknown ones.
				var missingPrices = new DictionarySet<string>();
				bool hasBVSPOrders = false;
				bool hasBMFOrders = false;
				bool hasLongMinusShorts = false;

				// Every Symbol{i} column of each row is visited, until the next index has no
				// column. An unknown symbol sets both exchange flags and is collected. For
				// MarketMakerFuture the underlying's exchange counts too. A row counts as
				// long-minus-short when no known symbol in it fails DataManager.IsLongMinusShort,
				// which includes rows without symbols.
				foreach(DataRow importedRow in dt.Rows) {
					bool longMinusShort = true;
					// Loop over all symbols in a row.
					for(int i = 0; ; i++) {
						string fieldName = "Symbol" + i;
						if(!dt.Columns.Contains(fieldName)) {
							break;
						}
						object objSymbol = importedRow[fieldName];
						if(objSymbol != DBNull.Value) {
							string symbol = (string)objSymbol;
							StockInfo info = DataManager.GetInfo(symbol);

							if(info == null) {
								hasBVSPOrders = hasBMFOrders = true;
								missingPrices.Set(symbol);
							} else {
								if(info.Exchange == Exchange.Bovespa) {
									hasBVSPOrders = true;
								} else if(info.Exchange == Exchange.BMF) {
									hasBMFOrders = true;
								}

								if(convFromColumnTarget == UiStrategy.MarketMakerFuture) {
									StockInfo infounderlying = DataManager.GetInfo(info.UnderlyingSymbol);
									if(infounderlying != null) {
										if(infounderlying.Exchange == Exchange.Bovespa) {
											hasBVSPOrders = true;
										} else if(infounderlying.Exchange == Exchange.BMF) {
											hasBMFOrders = true;
										}
									}
								}
								if(DataManager.IsLongMinusShort(info) == false) {
									longMinusShort = false;
								}
							}
						}
					}

					if(longMinusShort == true) { 
						hasLongMinusShorts = true;
					}
				}

				// Set only when some symbol resolved to Exchange.Bovespa or was unknown; any
				// long-minus-short row also passes InvertCoefficient to EnableControl.
				if(hasBVSPOrders) {
					formUtils.ForceHasBvsp = true;
				}
				if(hasLongMinusShorts) {
					frmOrder.EnableControl("InvertCoefficient", "", false);
				}

				// Unknown symbols take precedence over the mixed-exchange question. With
				// BlockNewOrderIfAnySymbolIsUnknown the box offers only OK and the import stops;
				// otherwise OK continues and Cancel stops. Mixed exchanges are asked about only
				// when every symbol was found.
				bool blockImport = false;
				if(missingPrices.Count != 0) { 
					string unknownSymbolsMsg;
					MessageBoxButtons unknownSymbolsButtons;
					if(!Config.User.BlockNewOrderIfAnySymbolIsUnknown) {
						unknownSymbolsMsg = Resources.UnknownSymbolsImportedCheckParameters;
						unknownSymbolsButtons = MessageBoxButtons.OKCancel;
					} else {
						unknownSymbolsMsg = Resources.UnknownSymbolsImportedCantImport;
						unknownSymbolsButtons = MessageBoxButtons.OK;
						blockImport = true;
					}
					ret = FrmMain.Instance.ShowMsgBoxOnWin_UI(frm, unknownSymbolsButtons, MessageBoxIcon.Information, unknownSymbolsMsg, LorraLin.Common.Print.PrintEnumerable(missingPrices, ","));
				} else if(hasBVSPOrders && hasBMFOrders) {
					ret = MessageBox.Show(frm, Resources.SymbolsFromMoreThanOneExchangeImported, FrmMain.Instance.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
				}

				if(blockImport || ret == DialogResult.Cancel) {
					return false;
				}

				// Sizes the form after the sub-form and fields were set, while self-updates are
				// still blocked.
				frmOrder.ForceUpdateSize();
				frmOrder.CheckSize();
			} // Allow field updates from now on!

			frmOrder.ExportOptions = ExportOptions.All;

			Log.Trace("Import - Showning form - Disabled controls: {0}.", LorraLin.Common.Print.PrintEnumerable(frmOrder.DisabledControlNames, ", "));

			Log.Trace("Import - Form shown");

			// In this modal step the user sets the values shared by all rows. Cancel ends the
			// import with nothing built or sent.
			DialogResult retBasket = OrderFormBuilder.Show(frmOrder, frm);

			if(retBasket == DialogResult.Cancel) {
				return false;
			}

			// The form's last VO becomes the template merged into every row. Its side is cleared,
			// so only the rows set a side, from the grid or from portfolioSide.
			var templateVo = frmOrder.LastVirtualOrder;
			templateVo.OrderSide = OrderSide.None;

			// priceLimit and pxLimType start from the VWAP form when that is the active form.
			// priceLimit is then overwritten by each PriceLimit cell read, and in percentage modes
			// that value is the percentage used when a row's price is computed.
			double priceLimit = 0;
			FrmVWap.PriceLimitTypeEnum pxLimType = FrmVWap.PriceLimitTypeEnum.ByPrice;
			FrmVWap frmVw = frmOrder.ActiveOrderForm as FrmVWap;
			if (frmVw != null)
			{
				pxLimType = frmVw.PriceLimitType;
				priceLimit = frmVw.PriceLimit;
			}

			Log.Trace("VirtualOrderImport - PxLimType={0}, Px={1}, ConfiguredVO={2}", pxLimType, priceLimit, templateVo);

			// When the rows carry their own symbols, any symbols on the form are dropped from the
			// template, and the drop is logged at error level.
			if (templateVo.Symbols.Count > 0 && symbolsAdded)
			{
				Log.Error("RobotOrder import cleared template order's {0} symbols: {1}.", templateVo.Symbols.Count, LorraLin.Common.Print.PrintEnumerableFormat(templateVo.Symbols, "'{0}'", ", "));
				templateVo.Symbols.Clear();
			}

			#region Check Spread Specific Methods

			// This second revert-tolerance check uses the spread method actually chosen on the
			// form, not the configured one.
			if (templateVo.TargetStrategy == StrategyAlgorithm.SpreadMaker)
			{
				// Verify whether the revert tolerance is supported.
				bool hasRevertTol = false;
				foreach (DataRow importedRow in frm.ImportedValues.Rows)
				{
					if (importedRow["RevertTol"] != DBNull.Value)
					{
						hasRevertTol = true;
						break;
					}
				}

				if (hasRevertTol)
				{
					string errMsg = FrmSpreadMaker.IsRevertTolSupported(templateVo.SpreadMethod, ClientManager.RobotClient.ProtocolVersion);
					if (errMsg != null)
					{
						LorraLin.Logging.Log.Error(LorraLin.Interface.Core.Properties.Resources.AlertShownToUser + ": " + errMsg);
						MessageBox.Show(frm, errMsg, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
			}

			#endregion Check Spread Specific Methods
			

			// Collects the messages to send in row order. The license step later keeps only a
			// prefix of this list.
			List<EFMsgs.EFVirtualOrderMsg> vosGenByImportedVo = new List<EFMsgs.EFVirtualOrderMsg>();
			// Order IDs that fail the numeric rule, and IDs not found among the parent orders.
			// consolidatedOrderIds is built once, on first need.
			HashSet<string> badOrderIds = new HashSet<string>();
			HashSet<string> unknownOrderIds = new HashSet<string>();
			HashSet<string> consolidatedOrderIds = null;

			// prevConfVo holds the current row's VO. portfolioParentVo is used only for
			// PortfolioUpdate, to hold back one row.
			VirtualOrder prevConfVo = null;
			VirtualOrder portfolioParentVo = null;

			int rowsCount = frm.ImportedValues.Rows.Count;
			int numRowsWithoutPxLimit = 0;
			// The default options, passed to strategy validation for every row.
			ValidateOptions options = default(ValidateOptions); // Consider normal VO.

			// True only for the Twap and Vwap multileg methods with the equal-quantity setting on
			// and SpreadMultiLeg as the target. Each row's leg quantities must then match.
			bool spreadMultilegSameQty = ValidateSameQty(templateVo);
			List<double> listOfCoef1 = new List<double>();
			List<double> listOfCoef2 = new List<double>();

			#region Add Orders To Merged VOs.

			// Each row becomes one VO. Row failures add to errorMsg or sbErrors and the loop goes
			// on, so all errors are shown together later. Unexpected exceptions are logged with
			// the 1-based line and rethrown, which ends Import.
			for(int r = 0; r < rowsCount; r++) {
				try {
					string errorMsg = null;
					System.Data.DataRow importedRow = frm.ImportedValues.Rows[r];
					// The coefficient lists belong to one row, so they are emptied before the side
					// loop refills them.
					listOfCoef2.Clear();
					listOfCoef1.Clear();
					// Replaces prevConfVo with a new VO that carries a fresh grouped ClOrdID; the
					// returned bool is not read here.
					CheckCreateNewVo(ref prevConfVo, r, importedRow, sbErrors);

					// Every imported VO is given status Routed and the template's
					// InvertOnInterface.
					prevConfVo.Status = VirtualOrderStatus.Routed;
					prevConfVo.InvertOnInterface = templateVo.InvertOnInterface;

					string symbol;
					// symbol, the first leg's symbol, is used later for price lookups and
					// messages. "<empty>" is used when the cell is empty; that row is an error
					// only when no row in the grid has symbols.
					if (importedRow["Symbol0"] != DBNull.Value)
					{
						symbol = (string)importedRow["Symbol0"];
					}
					else
					{
						symbol = "<empty>";
						if (symbolsAdded == false)
						{
							errorMsg = string.Format(Resources.FieldCannotBeEmptyOn, Resources.Symbol) + " - " + string.Format(Resources.OnLineX, r);
						}
					}

					// Adds symbols accordingly to the strategy and setup sides.
					int maxSymbol = int.MaxValue;
					// Single-leg order types read only side index 0. The others keep reading side
					// indexes until a pass finds none of the per-side columns.
					switch(_frmImport.CurrentOrderType) {
						case FrmImport.OrderType.ChildOrder:
						case FrmImport.OrderType.Directional:
						case FrmImport.OrderType.StopLoss:
						case FrmImport.OrderType.Cross:
						case FrmImport.OrderType.PortfolioUpdate:
						case FrmImport.OrderType.SwingTrade:
						case FrmImport.OrderType.PortfolioUpdateCashAndCarry:
							maxSymbol = 1;
							break;
					}

					for(int sideIndex = 0; sideIndex < maxSymbol; sideIndex++) {
						try {
							bool columnFound = false;
							string symbolColumnName = "Symbol" + sideIndex;
							string sym = null;
							StockInfo info = null;
							if(frm.ImportedValues.Columns.Contains(symbolColumnName)) {
								columnFound = true;
								object objSymbol = importedRow[symbolColumnName];
								if(objSymbol != DBNull.Value) {
									sym = (string)objSymbol;
									prevConfVo.Symbols.Add(sym);

									info = DataManager.GetInfo(sym);

									// For MarketMakerFuture with a known symbol the list grows to
									// symbol, underlying, underlying, symbol.
									if(_frmImport.CurrentOrderType == FrmImport.OrderType.MarketMakerFuture && info != null) {
										prevConfVo.Symbols.Add(info.UnderlyingSymbol);
										prevConfVo.Symbols.Add(info.UnderlyingSymbol);
										prevConfVo.Symbols.Add(sym);
									}
								} else {
									// An empty symbol cell adds null, keeping Symbols aligned with
									// the side index. Multileg and MarketMakerFuture leave empty
									// legs out instead.
									switch(orderType) {
										case FrmImport.OrderType.Multileg:
										case FrmImport.OrderType.MarketMakerFuture:
											break;
										default:
											prevConfVo.Symbols.Add(null);
											break;
									}
								}
							}

							string strOrderQty = "OrderQty" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strOrderQty)) {
								columnFound = true;
								object objOrderQty = importedRow[strOrderQty];
								if(objOrderQty != DBNull.Value) {
									// Quantity cells are read as doubles and truncated, so 150.7
									// becomes 150. An empty cell adds 0, except for Multileg,
									// which leaves the leg out.
									prevConfVo.OrderQtys.Add((long)(double)objOrderQty);
								} else if(orderType != FrmImport.OrderType.Multileg) {
									prevConfVo.OrderQtys.Add(default(long));
								}
							}

							if(importedRow["HedgeSymbol"] != DBNull.Value) {
								prevConfVo.HedgeSymbols.Add((string)importedRow["HedgeSymbol"]);
							}

							// Sides
							string strSide = "Side" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strSide)) {
								columnFound = true;
								object objSide = importedRow[strSide];

								OrderSide orderSide = OrderSide.None;
								if(objSide != DBNull.Value) {
									// Cells hold a Fix side, and values other than Buy and Sell
									// give None. portfolioSide overrides the cell, and only known
									// sides are appended to OrderSides. Index 0 also sets the VO's
									// main side, which the side check further down needs when
									// useJumpQty is true.
									LorraLin.Fix.Side side = (LorraLin.Fix.Side)objSide;
									switch(side) {
										case LorraLin.Fix.Side.Buy:
											orderSide = OrderSide.Buy;
											break;
										case LorraLin.Fix.Side.Sell:
											orderSide = OrderSide.Sell;
											break;
									}
								}
								// Enforce the side.
								if(portfolioSide != OrderSide.None) {
									orderSide = portfolioSide;
								}

								if(orderSide != OrderSide.None) {
									prevConfVo.OrderSides.Add(orderSide);
								}

								if(sideIndex == 0) {
									prevConfVo.OrderSide = orderSide;
								}
							}

							string strBookDepth = "BookDepth" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strBookDepth)) {
								columnFound = true;
								object objBookDepth = importedRow[strBookDepth];
								if(objBookDepth != DBNull.Value) {
									// The minimum book depth is -1 when GetHasMinusOneBookDepth
									// allows it, else 0; the maximum comes from
									// GetMaxPlusBookDepth. PortfolioV2 raises a minimum of 0 to 1,
									// caps the maximum at 1 and reports a 0 explicitly. Example:
									// min 0 and max 5 become 1 and 1, so only 1 passes. An
									// out-of-range value is still stored; the error alone blocks
									// the import.
									int bookDepth = (int)objBookDepth;
									int minBookDepth = OrderFormUtils.GetHasMinusOneBookDepth(permissions, info) ? -1 : 0;
									int maxBookDepth = OrderFormUtils.GetMaxPlusBookDepth(permissions, info);
									if(templateVo.TargetStrategy == StrategyAlgorithm.PortfolioV2) {
										if(minBookDepth == 0) {
											minBookDepth = 1;
										}
										if(maxBookDepth > 1) {
											maxBookDepth = 1;
										}
										if(bookDepth == 0) {
											sbErrors.Append(string.Format(Resources.ValueOfX0FieldX1NotAllowed, bookDepth, Resources.BookDepthAbrev12.TrimEnd('.')) + ": " + Utils.GetStrategyName(StrategyAlgorithm.PortfolioV2));
										}
									}
									if(bookDepth < minBookDepth) {
										sbErrors.AppendFormat(Resources.ValueX0MustBeGreaterThanX1, Resources.BookDepthAbrev12 + ", " + bookDepth + ",", minBookDepth);
									} else if(bookDepth > maxBookDepth) {
										sbErrors.AppendFormat(Resources.ValueX0MustBeLessOrEqualThanX1, Resources.BookDepthAbrev12 + ", " + bookDepth + ",", maxBookDepth);
									}

									ArrayUtils.SetElem(prevConfVo.BookDepths, sideIndex, bookDepth, 0);
								}
							}

							string strMaxShow = "MaxShow" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strMaxShow)) {
								columnFound = true;
								object objMaxShow = importedRow[strMaxShow];
								if(objMaxShow != DBNull.Value) {
									// A row with its own MaxShow clears the template's list;
									// JumpQty below does the same.
									ArrayUtils.SetElem(prevConfVo.MaxShows, sideIndex, (long)(double)objMaxShow, 0);
									templateVo.MaxShows.Clear();
								}
							}

							string strMissLegQty = "MissLegQty" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strMissLegQty)) {
								columnFound = true;
								object objMissLegQty = importedRow[strMissLegQty];
								if(objMissLegQty != DBNull.Value) {
									ArrayUtils.SetElem(prevConfVo.MissLegQtys, sideIndex, (int)(double)objMissLegQty, 0);
								}
							}

							// Non-directional rows read min and max volume participation per side
							// into lists. Directional rows go through
							// ImportMaxMinVolPartForNotDirectional, which sets the scalar fields
							// from index 0.
							if(orderType != FrmImport.OrderType.Directional) {
								string strMinVol = "MinVolumeParticipation" + sideIndex;
								if(frm.ImportedValues.Columns.Contains(strMinVol)) {
									columnFound = true;
									object objMinVol = importedRow[strMinVol];
									if(objMinVol != DBNull.Value) {
										ArrayUtils.SetElem(prevConfVo.MinVolumeParticipations, sideIndex, (float)(double)objMinVol, 0);
									}
								}
								ImportMaxVolumeParticipation(prevConfVo, orderType, importedRow, frm, sideIndex);
							} else {
								ImportMaxMinVolPartForNotDirectional(prevConfVo, orderType, importedRow);
							}

							string strJumpQty = "JumpQty" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strJumpQty)) {
								columnFound = true;
								object objJumpQty = importedRow[strJumpQty];
								if(objJumpQty != DBNull.Value) {
									ArrayUtils.SetElem(prevConfVo.JumpQtys, sideIndex, (int)(double)objJumpQty, 0);
									templateVo.JumpQtys.Clear();
								}
							}

							string strFinancialLim = "FinancialLim" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strFinancialLim)) {
								columnFound = true;
								object objFinancialLim = importedRow[strFinancialLim];
								if(objFinancialLim != DBNull.Value) {
									ArrayUtils.SetElem(prevConfVo.FinancialLims, sideIndex, (float)(double)objFinancialLim, 0);
								}
							}

							string strPriceLimit = "PriceLimit" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strPriceLimit)) {
								columnFound = true;
								object objPriceLimit = importedRow[strPriceLimit];
								if(objPriceLimit != DBNull.Value) {
									// In ByPrice mode a price at or below zero is an error unless
									// the symbol is known and allows negative prices. Single-price
									// order types store a scalar PriceLimit, and the others store
									// one per side. An empty cell is counted in
									// numRowsWithoutPxLimit, and PortfolioUpdate also adds NaN so
									// its price list stays aligned.
									priceLimit = (double)objPriceLimit;
									if(pxLimType == FrmVWap.PriceLimitTypeEnum.ByPrice && priceLimit <= 0)
									{
										StockInfo noNegSec = null;
										if (symbol != null)
										{
											noNegSec = DataManager.GetInfo(symbol);
										}

										if (noNegSec == null || noNegSec.NoNegativePrice == true)
										{
											errorMsg = String.Format("Preço negativo ({0}) não pode ser importado na linha {1} ({2})", priceLimit, r, symbol);
										}
									}
									switch(orderType) {
										case FrmImport.OrderType.ChildOrder:
										case FrmImport.OrderType.Directional:
										case FrmImport.OrderType.StopLoss:
										case FrmImport.OrderType.SwingTrade:
											prevConfVo.PriceLimit = priceLimit;
											break;
										default:
											ArrayUtils.SetElem(prevConfVo.PriceLimits, sideIndex, priceLimit, double.NaN);
											break;
									}
								} else {
									if(orderType == FrmImport.OrderType.PortfolioUpdate) {
										prevConfVo.PriceLimits.Add(double.NaN);
										numRowsWithoutPxLimit++;
									} else {
										numRowsWithoutPxLimit++;
									}
								}
							}

							// These four values are not per side, so each pass of the side loop
							// sets them again from the same cells.
							if(importedRow["PartialMissLegQty"] != DBNull.Value) {
								prevConfVo.MissLegPartial2 = (int)(double)importedRow["PartialMissLegQty"];
							}

							if(importedRow["Rate"] != DBNull.Value) {
								prevConfVo.Rate = (float)(double)importedRow["Rate"];
							}

							if(importedRow["SpreadCloseInterval"] != DBNull.Value) {
								prevConfVo.SpreadCloseInterval = (int)(double)importedRow["SpreadCloseInterval"];
							}

							if(importedRow["MaxReplacement"] != DBNull.Value) {
								prevConfVo.MaxReplacement = (int)(double)importedRow["MaxReplacement"];
							}

							string strParticialQtys = "PartialQtys" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strParticialQtys)) {
								columnFound = true;
								object objParticialQtys = importedRow[strParticialQtys];
								if(objParticialQtys != DBNull.Value) {
									ArrayUtils.SetElem(prevConfVo.PartialQtys, sideIndex, (int)(double)objParticialQtys, 0);
								}
							}

							// Sell and buy coefficients are gathered per side. After the loop they
							// are appended to LdivisionTols, sells first.
							string strMarketMakerCoefSell = "MarketMakerCoefSell" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strMarketMakerCoefSell)) {
								columnFound = true;
								object objMarketMakerCoefSell = importedRow[strMarketMakerCoefSell];
								if(objMarketMakerCoefSell != DBNull.Value) {
									listOfCoef2.Add((double)objMarketMakerCoefSell);
								}
							}


							string strMarketMakerCoefBuy = "MarketMakerCoefBuy" + sideIndex;
							if(frm.ImportedValues.Columns.Contains(strMarketMakerCoefBuy)) {
								columnFound = true;
								object objMarketMakerCoefBuy = importedRow[strMarketMakerCoefBuy];
								if(objMarketMakerCoefBuy != DBNull.Value) {
									listOfCoef1.Add((double)objMarketMakerCoefBuy);
								}
							}

							// The side loop ends at the first index where none of the per-side
							// columns exists.
							if(!columnFound) {
								break;
							}
						} catch(Exception ex) {
							Log.Exception("Unexpected error processing imported symbol #{1} line #{0}", ex, r, sideIndex + 1);
							throw;
						}
					}

					// Fill DivisionTol values with `Imported Value` / 100
					ImportDivisionTol(importedRow, prevConfVo, orderType, ref divisionTolAdded, ref divisionTol1Added);
					// For PortfolioUpdateCashAndCarry, appends the index's stocks and their
					// theoretical quantities after the row's symbol.
					LoadSymbolIndex(prevConfVo, orderType, frm.CurrentPortfolioSource);

					if(frm.NumLegs.Visible) {
						NumericUpDown nudLegs = (NumericUpDown)frm.NumLegs;
						if(frm.CurrentOrderType == FrmImport.OrderType.MarketMakerFuture) {
							prevConfVo.MaxExposure = (int)nudLegs.Value;
						}
					}

					// Coefficients are stored divided by 100. Example: sells 150 and 120 and a buy
					// of 100 give LdivisionTols 1.5, 1.2, 1.0.
					if(listOfCoef2.Count != 0 || listOfCoef1.Count != 0) {
						for(int sideIndex = 0; sideIndex < listOfCoef2.Count; sideIndex++) {
							prevConfVo.LdivisionTols.Add((double)listOfCoef2[sideIndex] / 100);
						}
						for(int sideIndex = 0; sideIndex < listOfCoef1.Count; sideIndex++) {
							prevConfVo.LdivisionTols.Add((double)listOfCoef1[sideIndex] / 100);
						}
					}


					// Order IDs.
					for(int k = 0; ; k++) {
						// Reads BiOrderId0, BiOrderId1 and so on until a column is missing. IDs
						// are trimmed first; NumberStyles.None then allows digits only, so " 123 "
						// passes but "-5" and "12a" fail. Failures are gathered for one dialog
						// after the loop. Any present ID sets OrigHandlInst to ManualCountOption.
						string strBiOrderId = "BiOrderId" + k;
						if(!frm.ImportedValues.Columns.Contains(strBiOrderId)) {
							break;
						}
						object objOrderId = importedRow[strBiOrderId];
						if(objOrderId != DBNull.Value) {
							string orderId = (string)objOrderId;
							int numericOrderId;
							if(orderId != null) {
								orderId = orderId.Trim();
							}

							if(Config.User.AllowOnlyNumericOrderIds) {
								if(orderId == null || !int.TryParse(orderId, NumberStyles.None, prov, out numericOrderId)) {
									badOrderIds.Add(orderId);
								}
							}

							if(Config.User.AllowOnlyOrderIdsFromKnownValues) {
								if(consolidatedOrderIds == null) {
									// The known IDs are copied once under the parent-order lock,
									// empty ones skipped, and reused for all later rows.
									using(Safe.Lock(DirOrdDataManager.ParentOrderSync.SyncRoot)) {
										consolidatedOrderIds = new HashSet<string>();

										foreach(var parentOrder in DirOrdDataManager.ParentOrderSync.Data) {
											if(!string.IsNullOrEmpty(parentOrder.OrderID)) {
												consolidatedOrderIds.Add(parentOrder.OrderID);
											}
										}
									}
								}
								if(!consolidatedOrderIds.Contains(orderId)) {
									unknownOrderIds.Add(orderId);
								}
							}

							ArrayUtils.SetElem(prevConfVo.OrderIDs, k, orderId, "");
							prevConfVo.OrigHandlInst = HandlInst.ManualCountOption;
						}
					}

					// Account
					if(importedRow["ClientAccount"] != DBNull.Value) {
						// One client account fills both exchange accounts; after the merge, the
						// first symbol's exchange settles which of the two is kept.
						string client1 = (string)importedRow["ClientAccount"];
						prevConfVo.BVSPAccount = client1;
						prevConfVo.BMFAccount = client1;
					} else if(requireAccount && frm.GetEnabledColumn(FrmImport.Columns.ClientAccount, 0) && !permissions.Has("Interface.Accounts.AllowEmpty")) {
						// A missing account is an error only when accounts are required, the
						// column is enabled and the user lacks Interface.Accounts.AllowEmpty.
						sbErrors.AppendFormat(Resources.FieldX0MustBeFilledNoPermissionX1, Resources.ClientAccount, "Interface.Accounts.AllowEmpty");
					}

					if(importedRow["Issuer"] != DBNull.Value) {
						string issuer = (string)importedRow["Issuer"];
						prevConfVo.DeskIDBVSP = issuer;
						prevConfVo.DeskIDBMF = issuer;
					}

					// The RobotID is written to the template as well, and every merged VO takes
					// its RobotID from the template.
					if(importedRow["RobotID"] != DBNull.Value) {
						string robotID = (string)importedRow["RobotID"];
						prevConfVo.RobotID = robotID;
						templateVo.RobotID = robotID;
					}

					if(importedRow["Issuer1"] != DBNull.Value) {
						string issuer = (string)importedRow["Issuer1"];
						prevConfVo.DeskIDBVSP2 = issuer;
						prevConfVo.DeskIDBMF2 = issuer;

					}

					if(importedRow["ClientAccount2"] != DBNull.Value) {
						string client2 = (string)importedRow["ClientAccount2"];
						prevConfVo.BVSPAccount2 = client2;
						prevConfVo.BMFAccount2 = client2;
					}

					if(importedRow["OnBehalfOfTrader"] != DBNull.Value) {
						prevConfVo.OnBehalfOfTraderID = (string)importedRow["OnBehalfOfTrader"];
					}

					if(importedRow["UserText"] != DBNull.Value) {
						prevConfVo.UserText = (string)importedRow["UserText"];
					}
					// The combo's text replaces any UserText cell on every row.
					if(_userTextNotEmpty) {
						prevConfVo.UserText = _frmImport.CurrentUserText;
						frmOrder.EnableControl("UserText", multipleProperty, false);
					}

					if(importedRow["UserMemo"] != DBNull.Value) {
						prevConfVo.UserMemo = (string)importedRow["UserMemo"];
					}

					if(importedRow["AskBidMaxPercentVar"] != DBNull.Value) {
						prevConfVo.AskBidMaxPercentVar = (float)(double)importedRow["AskBidMaxPercentVar"];
					}

					if(importedRow["LastPriceMaxPercentVar"] != DBNull.Value) {
						prevConfVo.LastPriceMaxPercentVar = (float)(double)importedRow["LastPriceMaxPercentVar"];
					}

					if(importedRow["Coef2"] != DBNull.Value) {
						prevConfVo.DifferenceTol2 = (double)importedRow["Coef2"];
					}

					if(importedRow["PartialQty"] != DBNull.Value) {
						prevConfVo.PartialQty = (int)(double)importedRow["PartialQty"];
					}

					if(importedRow["MinQty"] != DBNull.Value) {
						prevConfVo.MinQty = (int)(double)importedRow["MinQty"];
					}

					if(importedRow["MaxTimeSpan"] != DBNull.Value) {
						prevConfVo.MaxTimeSpan = (TimeSpan)importedRow["MaxTimeSpan"];
					}

					// Time cells are TimeSpans added to today's date, and the template's value is
					// reset to default(DateTime) when a row supplies one. Example: StartTime 10:15
					// gives today at 10:15.
					if(importedRow["StartTime"] != DBNull.Value) {
						DateTime start = DateTime.Today;
						start = start.Add((TimeSpan)importedRow["StartTime"]);
						prevConfVo.StartTime = start;
						templateVo.StartTime = new DateTime();
					}

					if(importedRow["EndTime"] != DBNull.Value) {
						DateTime end = DateTime.Today;
						end = end.Add((TimeSpan)importedRow["EndTime"]);
						prevConfVo.Endtime = end;
						templateVo.Endtime = new DateTime();
					}

					// EndDate keeps the cell's date and takes the time of day from the template's
					// end time when that is set, else from this row's end time. Example: day D
					// with a row EndTime of 17:30 and a reset template gives D at 17:30.
					if(importedRow["EndDate"] != DBNull.Value) {
						DateTime endDate = DateTime.Today;
						endDate = (DateTime)importedRow["EndDate"];
						if(templateVo.Endtime != DateTime.MinValue) {
							endDate = endDate.Add(templateVo.Endtime.TimeOfDay);
						} else {
							endDate = endDate.Add(prevConfVo.Endtime.TimeOfDay);
						}

						prevConfVo.EndDayTime = endDate;
						templateVo.EndDayTime = new DateTime();
					}

					if(importedRow["ChangeInterval"] != DBNull.Value) {
						prevConfVo.ChangeInterval = (int)importedRow["ChangeInterval"];
					}

					// Matching is case-insensitive after ToUpper. "B"/"C", "S"/"V", EQUAL/IGUAL
					// and LIVRE/FREE map to the four methods; anything else is an error.
					if(importedRow["CrossMethod"] != DBNull.Value) {
						string toValidateMethod = (string)importedRow["CrossMethod"];
						toValidateMethod = toValidateMethod.ToUpper();
						switch(toValidateMethod) {
							case "B":
							case "C":
								prevConfVo.CrossMethod = CrossMethod.BolsaVsBmf;
								break;
							case "S":
							case "V": {
									prevConfVo.CrossMethod = CrossMethod.BMFvsBolsa;
								}
								break;
							case "EQUAL":
							case "IGUAL":
								prevConfVo.CrossMethod = CrossMethod.EqualQuantities;
								break;
							case "LIVRE":
							case "FREE":
								prevConfVo.CrossMethod = CrossMethod.Free;
								break;
							default:
								sbErrors.Append("Erro ao importar Agressão Cross");
								break;
						}
					}

					if(importedRow["ReductionSendPx"] != DBNull.Value) {
						prevConfVo.PriceSendOrderReduction = (float)(double)importedRow["ReductionSendPx"];
					}

					if(importedRow["ReductionTriggerPx"] != DBNull.Value) {
						prevConfVo.PriceStartReduction = (float)(double)importedRow["ReductionTriggerPx"];
					}

					if(importedRow["ReductionPerc"] != DBNull.Value) {
						prevConfVo.MaxLeftPercent = (float)(double)importedRow["ReductionPerc"];
					}

					if(importedRow["ReductionSendPx"] != DBNull.Value) {
						prevConfVo.PriceSendOrderReduction = (float)(double)importedRow["ReductionSendPx"];
					}

					// Entry and inverse prices use the fixed slots 0 to 3 of PriceLimits. They
					// overwrite any per-side price already stored there.
					if(importedRow["EntryTriggerPx"] != DBNull.Value) {
						ArrayUtils.SetElem(prevConfVo.PriceLimits, 0, (double)importedRow["EntryTriggerPx"], double.NaN);
					}

					if(importedRow["EntrySendPx"] != DBNull.Value) {
						ArrayUtils.SetElem(prevConfVo.PriceLimits, 1, (double)importedRow["EntrySendPx"], double.NaN);
					}

					if(importedRow["InvPriceLimit0"] != DBNull.Value) {
						ArrayUtils.SetElem(prevConfVo.PriceLimits, 2, (double)importedRow["InvPriceLimit0"], double.NaN);
					}

					if(importedRow["InvPriceLimit1"] != DBNull.Value) {
						ArrayUtils.SetElem(prevConfVo.PriceLimits, 3, (double)importedRow["InvPriceLimit1"], double.NaN);
					}

					if(importedRow["GainTriggerPx"] != DBNull.Value) {
						prevConfVo.PriceStartGain = (float)(double)importedRow["GainTriggerPx"];
					}

					if(importedRow["GainSendPx"] != DBNull.Value) {
						prevConfVo.PriceSendOrderGain = (float)(double)importedRow["GainSendPx"];
					}

					if(importedRow["StopTriggerPx"] != DBNull.Value) {
						prevConfVo.PriceStopLoss = (float)(double)importedRow["StopTriggerPx"];
					}

					if(importedRow["StopSendPx"] != DBNull.Value) {
						prevConfVo.PriceSendOrderLoss = (float)(double)importedRow["StopSendPx"];
					}

					// The template is passed as the VO whose SpreadMethod chooses which field gets
					// the coefficient.
					ImportCoefficient(importedRow, templateVo, prevConfVo);

					// StopLoss uses the loss increments. OrderLossInc is read as money or as a
					// percentage, following the StopLoss form's LossIncType.
					if(orderType == FrmImport.OrderType.StopLoss) {
						if(importedRow["PriceInitOrderLossInc"] != DBNull.Value) {
							prevConfVo.PriceInitOrderLossInc = (float)(double)importedRow["PriceInitOrderLossInc"];
						}

						if(importedRow["OrderLossInc"] != DBNull.Value) {
							FrmStopLossStartGain frmStopLoss = (FrmStopLossStartGain)frmOrder.ActiveOrderForm;
							switch(frmStopLoss.LossIncType) {
								case FrmStopLossStartGain.OrderLossIncType.Px: {
										prevConfVo.OrderLossIncMoney = (float)(double)importedRow["OrderLossInc"];
									}
									break;
								case FrmStopLossStartGain.OrderLossIncType.Percentage: {
										prevConfVo.OrderLossIncPerc = (float)(double)importedRow["OrderLossInc"];
									}
									break;
							}
						}
					} else {
						// Other types map the spread stop columns by the template's spread method.
						// With a RevertTol in the row they fill the revert-on-stop and
						// revert-on-loss tolerances, otherwise the plain stop and loss ones.
						// Difference methods and DivisionDivision use separate fields,
						// InverseRatio ignores the columns, and the remaining methods only log.
						switch(templateVo.SpreadMethod) {
							case SpreadMethod.InverseRatio:
								break;
							case SpreadMethod.LongMinusShort:
							case SpreadMethod.RatioMinus1:
							case SpreadMethod.TwapMultileg:
							case SpreadMethod.VwapMultileg:
							case SpreadMethod.RatioPlus1:
								if(importedRow["RevertTol"] != DBNull.Value) {
									if(importedRow["SpreadStopTrigger"] != DBNull.Value) {
										prevConfVo.InversibleRevertDifferenceTolOnStop = (double)importedRow["SpreadStopTrigger"];
									}

									if(importedRow["SpreadStopSend"] != DBNull.Value) {
										prevConfVo.InversibleRevertDifferenceTolOnLoss = (double)importedRow["SpreadStopSend"];
									}
								} else {
									if(importedRow["SpreadStopTrigger"] != DBNull.Value) {
										prevConfVo.InversibleStopDifferenceTol = (double)importedRow["SpreadStopTrigger"];
									}

									if(importedRow["SpreadStopSend"] != DBNull.Value) {
										prevConfVo.InversibleLossDifferenceTol = (double)importedRow["SpreadStopSend"];
									}
								}
								break;
							case SpreadMethod.DivisionDivision:
								if(importedRow["RevertTol"] != DBNull.Value) {
									if(importedRow["SpreadStopTrigger"] != DBNull.Value) {
										prevConfVo.InversibleRevertDivisionTolOnStop = (double)importedRow["SpreadStopTrigger"];
									}

									if(importedRow["SpreadStopSend"] != DBNull.Value) {
										prevConfVo.InversibleRevertDivisionTolOnLoss = (double)importedRow["SpreadStopSend"];
									}
								} else {
									if(importedRow["SpreadStopTrigger"] != DBNull.Value) {
										prevConfVo.InversibleStopDivisionTol = (double)importedRow["SpreadStopTrigger"];
									}

									if(importedRow["SpreadStopSend"] != DBNull.Value) {
										prevConfVo.InversibleLossDivisionTol = (double)importedRow["SpreadStopSend"];
									}
								}
								break;
							default:
								if(((importedRow["SpreadStopTrigger"] != DBNull.Value) || (importedRow["SpreadStopSend"] != DBNull.Value))) {
									Log.CriticalError(Resources.CantImportBasketWithSpreadMethod, templateVo.SpreadMethod);
								}
								break;
						}
					}

					// RevertTol goes to the division or difference revert tolerance, by method;
					// other methods log and set both generic tolerances.
					if(importedRow["RevertTol"] != DBNull.Value) {
						switch(templateVo.SpreadMethod) {
							case SpreadMethod.DivisionDivision:
							case SpreadMethod.InverseRatio: {
									if(importedRow["RevertTol"] != DBNull.Value) {
										prevConfVo.InversibleRevertDivisionTol = (double)importedRow["RevertTol"];
									}
								}
								break;
							case SpreadMethod.LongMinusShort:
							case SpreadMethod.RatioMinus1:
							case SpreadMethod.TwapMultileg:
							case SpreadMethod.VwapMultileg:
							case SpreadMethod.RatioPlus1:
							case SpreadMethod.LongMinusShortKey:
							case SpreadMethod.RatioMinus1Key: {
									if(importedRow["RevertTol"] != DBNull.Value) {
										prevConfVo.InversibleRevertDifferenceTol = (double)importedRow["RevertTol"];
									}
								}
								break;

							default:
								LorraLin.Logging.Log.CriticalError("Unexpected SpreadMethod: {0}", templateVo.SpreadMethod);
								double tol = (double)importedRow["RevertTol"];
								prevConfVo.RevertDivisionTol = tol;
								prevConfVo.RevertDifferenceTol = tol;
								break;
						}
					}

					// Guarantees the prevConfVo side is defined.
					if(useJumpQty && prevConfVo.OrderSide == OrderSide.None) {
						// The first row without a side ends the import at once, before later rows
						// are checked.
						MessageBox.Show(frm, string.Format("A linha importada para '{0}' não tem um lado válido (C ou V) para a estratégia '{1}'." + Environment.NewLine + Environment.NewLine + "A importação não será realizada.", LorraLin.Common.Print.PrintEnumerable(prevConfVo.Symbols, ", "), Utils.GetStrategyName(templateVo.TargetStrategy)), "Símbolo desconhecido", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}

					// Discards the template accounts when all of them are empty.
					if (templateVo.BVSPAccounts.All(ac => string.IsNullOrEmpty(ac)))
					{
						templateVo.BVSPAccounts.Clear();
					}
					if (templateVo.BMFAccounts.All(ac => string.IsNullOrEmpty(ac)))
					{
						templateVo.BMFAccounts.Clear();
					}

					VirtualOrder confVo = prevConfVo;
					// Example with three rows: row 0 is only stored, row 1 sends row 0's VO, and
					// row 2 sends row 1's. Row 2 is last, so the while loop below runs again to
					// send it. A grid with a single row sends it at once.
					if(orderType == FrmImport.OrderType.PortfolioUpdate) {
						// Portfolio update rows are merged.  A row here is sent once the next row has been visited.
						if(portfolioParentVo == null || prevConfVo == portfolioParentVo) {
							portfolioParentVo = prevConfVo;
							// The ClOrdID written back to the grid row is the one that
							// confirmations later pass to RemoveRow.
							importedRow["ClOrdID"] = prevConfVo.ClOrdID;
							if (r < rowsCount - 1)
							{
								continue;
							}
						}

						confVo = portfolioParentVo;
						portfolioParentVo = prevConfVo;
					}
					importedRow["ClOrdID"] = prevConfVo.ClOrdID;

					// Runs once per row, or twice for the last PortfolioUpdate row. A failed merge
					// leaves through break, so that row yields no message and adds nothing to
					// sbErrors.
					while(true)
					{
						#region Merge Order

						VirtualOrder merged;
						try {
							// Row values override the merge result for PartialQtys, PriceLimits
							// and LdivisionTols whenever the row has any. Division tolerances are
							// copied only when nonzero and some row so far set them.
							merged = VirtualOrder.Merge(templateVo, confVo);

							if(confVo.PartialQtys.Count != 0)
							{
								merged.PartialQtys = confVo.PartialQtys;
							}

							// The row's prices too: the template's price box, which shows "<Múltiplo>", gives
							// double.MinValue, and the merge would keep it.
							if(confVo.PriceLimits.Count != 0)
							{
								merged.PriceLimits = confVo.PriceLimits;
							}

							if(confVo.LdivisionTols.Count != 0)
							{
								merged.LdivisionTols = confVo.LdivisionTols;
							}

							if((confVo.DivisionTol != 0) & divisionTolAdded) {
								merged.DivisionTol = confVo.DivisionTol;
							}

							if((confVo.DivisionTol2 != 0) & divisionTol1Added) {
								merged.DivisionTol2 = confVo.DivisionTol2;
							}

							merged.RobotID = templateVo.RobotID;

							Log.Info("VirtualOrderImport - Merged VOs:" + Environment.NewLine + "Merged: " + merged + Environment.NewLine + "Configured: " + templateVo + Environment.NewLine + "Imported: " + confVo);
							// From protocol 73 on, the merged VO is stamped with the client's
							// message version.
							if(ClientManager.RobotClient.ProtocolVersion >= 73) {
								merged.ProtocolVersion = EFMsgs.Version.Number;
							}

						} catch(Exception ex) {
							LorraLin.Logging.Log.Exception(string.Format(LorraLin.Interface.Core.Properties.Resources.CantMergeVoForBasketImport, r + 1) + Environment.NewLine + Environment.NewLine + "conf: [ " + templateVo + "]" + Environment.NewLine + Environment.NewLine + "imp: [" + confVo + "]", ex);
							break;
						}
						#endregion

						#region Complete Book Depths
						int bookDepthCount;
						// Spread strategies need one book depth per symbol, so missing depths are
						// padded with 0.
						switch(merged.TargetStrategy) {
							case StrategyAlgorithm.SpreadMaker:
							case StrategyAlgorithm.SpreadMultiLeg: {
									while(merged.BookDepths.Count < merged.Symbols.Count) {
										merged.BookDepths.Add(0);
									}
								}
								break;
						}
						#endregion

						#region Check spread priceLimits
						// For SpreadMaker, a row price replaces a lower merged price at the same
						// index; bookDepthCount holds the merged count from before the loop.
						if(merged.TargetStrategy == StrategyAlgorithm.SpreadMaker && confVo.PriceLimits.Count != 0) {
							bookDepthCount = merged.PriceLimits.Count;

							for(int i = 0; i < confVo.PriceLimits.Count; i++) {
								if(bookDepthCount >= i && merged.PriceLimits[i] < confVo.PriceLimits[i]) {
									merged.PriceLimits[i] = confVo.PriceLimits[i];
								}
								if(bookDepthCount < i) {
									merged.PriceLimits.Add(confVo.PriceLimits[i]);
								}
							}
						}

						#endregion

						#region Calc Conversion

						// Uses the first symbol. For Exchange.BMF, a lone BVSP account moves to
						// the BMF account. With UseFraction on, a first quantity that is not a
						// multiple of RoundLot marks the VO fractional: 150 with a lot of 100
						// leaves 50. An unknown symbol is logged, and the BVSP account is copied
						// into a null BMF account.
						if(merged.Symbols.Count != 0) {
							var info = DataManager.GetInfo(merged.Symbols[0]);
							if(info != null) {
								if(info.Exchange == Exchange.BMF && !string.IsNullOrEmpty(merged.BVSPAccount) && string.IsNullOrEmpty(merged.BMFAccount)) {
									merged.BMFAccount = merged.BVSPAccount;
									merged.BVSPAccount = null;
								}

								if(_useFraction && merged.OrderQtys.Count != 0) {
									long qty = merged.OrderQtys[0];
									if(qty % info.RoundLot != 0) {
										merged.UseFraction = true;
									}
								}
							} else {
								LorraLin.Logging.Log.CriticalError("O papel '{0}' não foi encontrado para validar a conta importada ou o lote fracionário. Por favor, verifique se ela foi atribuida corretamente.", merged.Symbols[0]);
								if(merged.BMFAccount == null) {
									merged.BMFAccount = merged.BVSPAccount;
								}
							}
						}

						#endregion

						#region Add Price Limits To Rows

						// Percentage modes turn priceLimit into a price from the first symbol's
						// close or open price, and a sell inverts the sign when
						// ImportInvertSellPercentage is set. Math.Floor truncates to two decimals.
						// Example: close 20.00 with 5 gives floor(2100)/100 = 21.00, and with the
						// sell inversion floor(1900)/100 = 19.00. Close 10.37 with 3 gives
						// floor(1068.11)/100 = 10.68.
						if(pxLimType != FrmVWap.PriceLimitTypeEnum.ByPrice) {
							var priceInfo = DataManager.GetPriceInfo(symbol);
							if(priceInfo != null) {
								double refPrice;
								switch(pxLimType) {
									case FrmVWap.PriceLimitTypeEnum.ByPercentageFromClosePrice:
										refPrice = priceInfo.ClosePrice;
										break;
									case FrmVWap.PriceLimitTypeEnum.ByPercentageFromOpenPrice:
										refPrice = priceInfo.OpenPrice;
										break;
									default:
										refPrice = float.MinValue;
										break;
								}
								if(refPrice != float.MinValue) {
									double pxPercDbl = priceLimit;

									if(merged.OrderSide == OrderSide.Sell && frm.ImportInvertSellPercentage) {
										pxPercDbl = -pxPercDbl;
									}

									// The price limit must be truncated to avoid error on passing limits.
									merged.PriceLimit = (float)Math.Floor(refPrice * (100 + pxPercDbl)) / 100f;
									LorraLin.Logging.Log.Trace("PriceLimit for row[{0}] set to {1}. refPrice:{2}  priceLimitPercentage:{3}  priceLimitType:{4}", r + 1, merged.PriceLimit, refPrice, priceLimit, pxLimType);
								} else {
									errorMsg = String.Format("Preços inválido encontrados para '{0}' na linha {1} da importação.", symbol, r);
								}
							} else {
								// Without price data the row gets an error and a fixed price: 1e12
								// for sells, 0.01 otherwise.
								errorMsg = String.Format("Preços não encontrados para '{0}' na linha {1} da importação.", symbol, r);
								if(merged.OrderSide == OrderSide.Sell) {
									merged.PriceLimit = 1e12f;
								} else {
									merged.PriceLimit = 0.01f;
								}
							}
						}
						#endregion

						// Only when the row already has an error is the strategy built and
						// validated. A non-null validation result replaces the message with one
						// prefixed by the 1-based line.
						if(!String.IsNullOrEmpty(errorMsg)) {
							IStrategy isvalid = DataManager.GetStrategy(merged, out var validationMsg);
							if(isvalid != null) {
								IValidateResult validateStrategy = isvalid.Validate(options);
								if(validateStrategy != null) {
									errorMsg = string.Format(Resources.LineX0, r + 1) + ": " + validateStrategy;
								}
							} else if(!String.IsNullOrEmpty(validationMsg)) {
								LorraLin.Logging.Log.Error("Import - Error building IStrategy: " + validationMsg);
							}
						}
						#region Check Min/Max Values

						// These checks run over the NumLegs count. Each leg's partial quantity may
						// not exceed OrderQty0, and every sell coefficient must be above every buy
						// coefficient. Example: sells 1.5 and 1.2 against buys 1.0 and 1.3 fail on
						// 1.2 <= 1.3. Only the first failure is reported.
						if(frm.CurrentOrderType == FrmImport.OrderType.MarketMakerFuture) {
							if(importedRow["PartialQtys0"] != DBNull.Value && importedRow["OrderQty0"] != DBNull.Value) {
								NumericUpDown nudLegs = (NumericUpDown)frm.NumLegs;
								string partialQty = "PartialQtys";

								for(int i = 0; i < (int)nudLegs.Value; i++) {
									string strPartialQty = partialQty + i;

									if(importedRow[strPartialQty] != DBNull.Value && (double)importedRow[strPartialQty] > (double)importedRow["OrderQty0"]) {

										errorMsg = string.Format(Resources.ValueX0MustBeLessThanTheBiggerValueAtX1, Resources.PartialQtyLabel, Resources.SellQtyLabel) + " " + string.Format(Resources.LineX0, r + 1);

										break;
									}
								}
							}

							// Validation of the coefficients.
							if(importedRow["MarketMakerCoefSell0"] != DBNull.Value && importedRow["MarketMakerCoefBuy0"] != DBNull.Value) {
								NumericUpDown nudLegs = (NumericUpDown)frm.NumLegs;
								string coefSell = "MarketMakerCoefSell";
								string coefbuy = "MarketMakerCoefBuy";
								bool skipColumn = false;

								for(int i = 0; i < (int)nudLegs.Value; i++) {
									string strcoefSell = coefSell + i;
									for(int k = 0; k < (int)nudLegs.Value; k++) {
										string strcoefBuy = coefbuy + k;

										if(importedRow[strcoefSell] != DBNull.Value
											&& importedRow[strcoefBuy] != DBNull.Value
											&& (double)importedRow[strcoefSell] <= (double)importedRow[strcoefBuy]) {
											errorMsg = string.Format(Resources.ValueX0MustBeGreaterThanTheSmallerValueAtX1, Resources.SellCoefLabel, Resources.BuyCoefLabel) + " " + string.Format(Resources.LineX0, r + 1);
											skipColumn = true;
											break;
										}
									}

									if(skipColumn) {
										break;
									}
								}
							}
						}
						#endregion

						#region Check Same Total Qty
						// Compares every pair of the row's leg quantities; 100, 100, 200 fails on
						// the first differing pair.
						if(spreadMultilegSameQty == true) {
							bool invalidOrderQty = false;
							for(int i = 0; i < prevConfVo.OrderQtys.Count; i++) {
								for(int j = i + 1; j < prevConfVo.OrderQtys.Count; j++) {
									if(prevConfVo.OrderQtys[i] != prevConfVo.OrderQtys[j]) {
										invalidOrderQty = true;
										break;
									}
								}
								if(invalidOrderQty == true) {
									errorMsg = string.Format(Resources.LegsQtyMustBeEqualErrorInMethodX0LineX1, Utils.GetSpreadMethodName(templateVo.SpreadMethod), r + 1);
									break;
								}
							}
						}
						#endregion

						#region Reset Order Imported with Invalid Fields
						// An errored VO is still built and marked SendFailed, but its entry in
						// sbErrors makes Import stop before sending anything.
						if(!string.IsNullOrEmpty(errorMsg)) {
							LorraLin.Logging.Log.CriticalError(errorMsg);
							merged.Status = VirtualOrderStatus.SendFailed;
							merged.ErrorDescription = errorMsg;
							sbErrors.Append(errorMsg);
						}
						#endregion

						#region Calc Daily Rates
						// For DifferenceDivision and RatioPlus1 spreads, each leg gets its
						// working-day count from the shared current time, and a result of -1 skips
						// the leg. Legs 0 and 1 get Rate and Rate2, which are 0 when no rate is
						// known; further legs only log when a rate exists. Each distinct warning
						// line is collected once for the confirmation shown after the loop.
						if(merged.TargetStrategy == StrategyAlgorithm.SpreadMaker || merged.TargetStrategy == StrategyAlgorithm.SpreadMultiLeg) {
							if(merged.SpreadMethod == SpreadMethod.DifferenceDivision || merged.SpreadMethod == SpreadMethod.RatioPlus1) {
								for(var legId = 0; legId < merged.Symbols.Count; ++legId) {
									string symbol2 = merged.Symbols[legId];
									string settingCur = null;
									int xWorkingDays = OrderFormUtils.CalcAutoWorkDays(symbol2, currentTime, ref settingCur);
									if(xWorkingDays != -1) {
										OrderFormUtils.GetWorkDays(merged, legId, xWorkingDays);

										var refar = DataManager.GetRate(xWorkingDays);
										switch(legId) {
											case 0:
												merged.Rate = refar.GetValueOrDefault();
												break;
											case 1:
												merged.Rate2 = refar.GetValueOrDefault();
												break;
											default:
												if(refar != null) {
													LorraLin.Logging.Log.CriticalError("Erro ao gerar juros para a perna {0} da linha {1}", legId, r);
												}
												break;
										}
										string s = string.Format("  Juros para {0} ({1:N0} dias úteis): {2}" + Environment.NewLine, symbol2, xWorkingDays, refar);
										if(!shownRateWarnings.Contains(s)) {
											strDivCshCrrFeeWarnings.Append(s);
											shownRateWarnings.Set(s);
										}
									}
								}
							}
						}
						#endregion

						// Subclass hook. Errors it appends block the import like the others.
						CheckVo(merged, r, sbErrors);

						vosGenByImportedVo.Add(new EFVirtualOrderMsg(merged));
						// Leaves the while loop unless this is the last PortfolioUpdate row still
						// waiting. In that case r is advanced, which also ends the for loop, and
						// the held-back current row is sent.
						if((portfolioParentVo == confVo || orderType != FrmImport.OrderType.PortfolioUpdate || r != rowsCount - 1)) {
							break;
						} else {
							r++;
							confVo = portfolioParentVo;
						}
					}
				} catch(Exception ex) {
					Log.Exception("Unexpected error processing imported line #{0}", ex, r + 1);
					throw;
				}
			}

			#endregion

			// CashAndCarry rows without a price, when the template has no price either, run at
			// market and need confirmation. Without Robot.Strategy.OnSchedule.AtMarket the text
			// names that permission, the box offers only OK, and the answer is logged at error
			// level.
			if(templateVo.TargetStrategy == StrategyAlgorithm.CashAndCarry && numRowsWithoutPxLimit > 0 && double.IsNaN(templateVo.PriceLimit)) {
				var level = Log.Level.Warning;

				DialogResult dialogResult;
				MessageBoxButtons btns = MessageBoxButtons.OKCancel;
				MessageBoxIcon icon = MessageBoxIcon.Warning;
				string warning = LorraLin.Common.Print.PluralFormat(Resources.X0OfX1LinesHaveNoPxAndWillExecuteAtMarketPrice, numRowsWithoutPxLimit, rowsCount);

				if(!permissions.Has("Robot.Strategy.OnSchedule.AtMarket")) {
					warning += Environment.NewLine + Environment.NewLine + string.Format(Resources.PermissionXRequired, "Robot.Strategy.OnSchedule.AtMarket");
					btns = MessageBoxButtons.OK;
					icon = MessageBoxIcon.Error;
					level = Log.Level.Error;
				}

				dialogResult = MessageBox.Show(FrmMain.Instance, warning, FrmMain.Instance.Text, btns, icon);
				ret = dialogResult;
				Log.Write(level, Resources.UserAnsweredX0ToQuestionX1, dialogResult, warning);

				if(dialogResult != DialogResult.OK) {
					return false;
				}
			}

			// Any collected error stops the import here, once all rows were checked. Every error
			// goes into one message, followed by any subclass instructions.
			if(sbErrors.Length != 0) {
				string warning = Resources.CantImportBasketBecauseofX + Environment.NewLine + Environment.NewLine + sbErrors;

				string instructions = GetImportInstructions();
				if(instructions != null) {
					warning += Environment.NewLine + Environment.NewLine + instructions;
				}

				Log.Error(warning);
				MessageBox.Show(FrmMain.Instance, warning, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Automatically calculated rates must be confirmed; any answer other than OK stops the
			// import.
			if(strDivCshCrrFeeWarnings.Length != 0) {
				string warning = "As seguintes taxas de juro foram calculadas automaticamente. Por favor, verifique os valores:" + Environment.NewLine + strDivCshCrrFeeWarnings;
				ret = MessageBox.Show(warning, FrmMain.Instance.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				if(ret != DialogResult.OK) {
					return false;
				}
			}

			// With AllowInvalidOderIDSend the user may go on after a warning about bad or unknown
			// order IDs; otherwise the import stops.
			if(badOrderIds.Count != 0 || unknownOrderIds.Count != 0) {
				StringBuilder badIdsMsg = new StringBuilder();

				if(badOrderIds.Count != 0) {
					badIdsMsg.AppendFormat(LorraLin.Interface.Core.Properties.Resources.OrderIdsNotInNumericFormat, LorraLin.Common.Print.PrintEnumerable(badOrderIds, "; "));
					badIdsMsg.Append(Environment.NewLine + Environment.NewLine);
				}

				if(unknownOrderIds.Count != 0) {
					badIdsMsg.AppendFormat(LorraLin.Interface.Core.Properties.Resources.OrderIdsNotInValidList, LorraLin.Common.Print.PrintEnumerable(unknownOrderIds, "; "));
					badIdsMsg.Append(Environment.NewLine + Environment.NewLine);
				}

				if(Config.User.AllowInvalidOderIDSend) {
					badIdsMsg.Append(Resources.NotRecommentedToImportInvalidOrderIds);

					DialogResult badIdsResult = MessageBox.Show(frm, badIdsMsg.ToString(), FrmMain.Instance.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
					if(badIdsResult != DialogResult.OK) {
						return false;
					}
				} else {
					badIdsMsg.Append(Resources.NotAllowedToImportInvalidOrderIds);

					MessageBox.Show(frm, badIdsMsg.ToString(), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}

			// Check for licensing
			var license = _context.Get<IUserLicense>();
			// The license names the package the VOs need. If it differs from the active one and
			// firstUnpermitedChildOrder is 0 or more, Yes keeps the first
			// firstUnpermitedChildOrder + 1 messages: 4 keeps 5 of 10 and records 5 dropped. No
			// opens the license dialog; without an index the dialog opens directly. Leaving the
			// dialog without a package stops the import.
			if(license != null) {
				List<IxnoZa.Structures.VirtualOrder> virtualOrders = new List<IxnoZa.Structures.VirtualOrder>(vosGenByImportedVo.Count);
				foreach(var stratMsg in vosGenByImportedVo) {
					virtualOrders.Add(stratMsg.VirtualOrder);
				}

				int firstUnpermitedChildOrder;
				string unpermittedReason;
				var requiredPackage = license.GetRequiredPackageForNewOrders(virtualOrders, out firstUnpermitedChildOrder, out unpermittedReason);
				if(requiredPackage != null && requiredPackage != license.ActivePackage) {
					bool proceedToLicenseDialog = false;

					if(firstUnpermitedChildOrder >= 0) {
						ret = MessageBox.Show(_frmImport, LorraLin.Common.Print.PluralFormat(Resources.BasketImportRequiresLicenseUpgrade + Environment.NewLine + Environment.NewLine + unpermittedReason, (firstUnpermitedChildOrder + 1), vosGenByImportedVo.Count), FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						if(ret == DialogResult.Yes)	{
							// Send only the permitted orders.
							int numPermitedVirtualOrders = firstUnpermitedChildOrder + 1;
							var aceptedByLicenseOrders = new List<EFMsgs.EFVirtualOrderMsg>(numPermitedVirtualOrders);
							for(int i = 0; i < numPermitedVirtualOrders; i++) {
								aceptedByLicenseOrders.Add(vosGenByImportedVo[i]);
							}

							_pendingRowsToEnableExecuteButton = vosGenByImportedVo.Count - numPermitedVirtualOrders;
							vosGenByImportedVo = aceptedByLicenseOrders;
						} else if(ret == DialogResult.No) {
							proceedToLicenseDialog = true;
						}
					} else {
						proceedToLicenseDialog = true;
					}

					if(proceedToLicenseDialog == true) {
						bool selectedPackage = license.ShowLicenseDialog(frm, requiredPackage, Resources.Basket, unpermittedReason, LicenseDialogOptions.None);
						if(!selectedPackage) {
							return false;
						}
					}
				}
			}

			Log.Trace("VirtualOrderImport - Sending {0} VOs, generated from {1} rows", vosGenByImportedVo.Count, _frmImport.ImportedValues.Rows.Count);

			// Execute stays disabled until OnVirtualOrder finds no pending orders.
			_frmImport.ExecuteEnabled = false;

			IServer server = _context.Get<IServer>();

			// Guarantees the previous event handler is removed, in case the user previously imported orders without closing the import window.
			if(vosGenByImportedVo.Count != 0) {
				// Logs the ClOrdIDs of all grid rows before the handlers are rewired.
				var errSB = new LorraLin.Common.Utils.SeparatorStringBuilder(", ");
				for(var rowIdx = 0; rowIdx < rowsCount; rowIdx++) {
					var row = _frmImport.ImportedValues.Rows[rowIdx];
					var cliOrdIdObj = row["ClOrdID"];
					if(cliOrdIdObj == DBNull.Value) {
						errSB.Append("<DBNull>");
					} else {
						errSB.Append(cliOrdIdObj.ToString());
					}
				}
				Log.Trace("VirtualOrderImporter.Import() - Importing {0} rows with ClOrdIDs: {1}", rowsCount, errSB);

				// Removing before adding leaves exactly one subscription per handler across
				// repeated imports, since delegates for the same method and target compare equal.
				server.MessageReceiver.VirtualOrder -= new EFMsgDelegate<EFVirtualOrderMsg>(OnVirtualOrder);
				server.MessageReceiver.VirtualExecReport -= new EFMsgDelegate<EFVirtualExecReportMsg>(OnVirtualExecReport);

				server.MessageReceiver.VirtualOrder += new EFMsgDelegate<EFVirtualOrderMsg>(OnVirtualOrder);
				server.MessageReceiver.VirtualExecReport += new EFMsgDelegate<EFVirtualExecReportMsg>(OnVirtualExecReport);
			}

			// Restarted for this send, so its first tick comes 10 s later unless a tracked report
			// restarts it first.
			_noVirtualExecReportTimer.Stop();
			_noVirtualExecReportTimer.Start();

			// The window is the initial send size capped by the sliding window size, or the
			// sliding window size when the initial size is 0 or less. Example: initial 5 and
			// window 20 send 5 first. Initial 0 sends 20 and turns the error watch off by setting
			// _anyNonErrorReceived.
			int sendInitialSendSize = Config.User.ImportSendInitialSendSize;
			int sendInitialWindowSize;
			if (sendInitialSendSize > 0)
			{
				sendInitialWindowSize = Math.Min(sendInitialSendSize, Config.User.ImportSendSlidingWindowSize);
			}
			else
			{
				sendInitialWindowSize = Config.User.ImportSendSlidingWindowSize;
			}

			if(sendInitialSendSize == 0) {
				// No wait.  Dismiss the error check.
				_anyNonErrorReceived = true;
			} else {
				_anyNonErrorReceived = false;
			}
			
			// Holds the IDs of the first window that still await a report. When it empties while
			// messages are queued and only errors came back, the user is asked whether to
			// continue.
			_pendingInitialClOrdIds = new HashSet<string>(sendInitialSendSize);
			// When everything fits, each ClOrdID is marked -1 (sent, not yet seen back), all
			// messages go in one call, and the queue is left empty. A VO without a ClOrdID is
			// logged and not tracked.
			if(vosGenByImportedVo.Count <= sendInitialWindowSize) {
				for(int i = vosGenByImportedVo.Count, j = 0; j < i; j++) {
					var vo = vosGenByImportedVo[j];
					var wo = vo.VirtualOrder.ClOrdID;
					if(wo == null) {
						LorraLin.Logging.Log.Error("Basket RobotOrder #" + (j + 1) + " has no ClOrdID assigned: " + vo.VirtualOrder);
					} else {
						_pendingOrderVes[wo] = -1;
					}
				}
				Exception ex = server.Send(vosGenByImportedVo);
				if(ex != null) {
					MessageBox.Show(frm, Resources.ErrorIn + ": " + Resources.BasketImport + Environment.NewLine + Environment.NewLine + LorraLin.Common.Print.PrintException(ex), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				_numSentOrders += vosGenByImportedVo.Count;
				_pendingSendMsgs = new Queue<EFVirtualOrderMsg>();
			} else {
				// Otherwise the first window is marked 0 and sent, its ClOrdIDs go to
				// _pendingInitialClOrdIds, and the rest wait in the queue for confirmations or the
				// timer. A failed send returns false with the window already marked pending.
				var windowMsgs = vosGenByImportedVo.GetRange(0, sendInitialWindowSize);
				foreach(var msg in windowMsgs) {
					_pendingOrderVes[msg.VirtualOrder.ClOrdID] = 0;
				}
				Exception ex = server.Send(windowMsgs);
				if(ex != null) {
					MessageBox.Show(frm, Resources.ErrorIn + ": " + Resources.BasketImport + Environment.NewLine + Environment.NewLine + LorraLin.Common.Print.PrintException(ex), FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				_numSentOrders += windowMsgs.Count;

				foreach(var msg in windowMsgs) {
					var virtualOrderMsg = msg as EFVirtualOrderMsg;
					if(virtualOrderMsg != null) {
						_pendingInitialClOrdIds.Add(virtualOrderMsg.VirtualOrder.ClOrdID);
					}
				}

				if(_pendingSendMsgs == null) {
					_pendingSendMsgs = new Queue<EFVirtualOrderMsg>(vosGenByImportedVo.Count - sendInitialWindowSize);
				}
				using(Safe.Lock(SyncRoot)) {
					for(int i = sendInitialWindowSize; i < vosGenByImportedVo.Count; i++) {
						_pendingSendMsgs.Enqueue(vosGenByImportedVo[i]);
					}
				}
			}

			// In case all orders have already been received and processed, just update them directly.
			UpdateSendProgressStatus_UI();
			return true;
		}

		/// <summary>
		/// Stores side i's maximum volume participation when the column exists and the cell is not
		/// empty.
		/// </summary>
		protected virtual void ImportMaxVolumeParticipation(IxnoZa.Structures.VirtualOrder vo, FrmImport.OrderType orderType, System.Data.DataRow importedRow, FrmImport frm, int i) {
			string strMaxVol = "MaxVolumeParticipation" + i;
			if(frm.ImportedValues.Columns.Contains(strMaxVol)) {
				object objMaxVol = importedRow[strMaxVol];
				if(objMaxVol != DBNull.Value) {
					ArrayUtils.SetElem(vo.MaxVolumeParticipations, i, (float)(double)objMaxVol, 0);
				}
			}
		}

		/// <summary>
		/// Called for Directional rows, from the else branch of the side loop. It sets the scalar
		/// min and max participation from the index-0 columns on every side pass.
		/// </summary>
		protected virtual void ImportMaxMinVolPartForNotDirectional(IxnoZa.Structures.VirtualOrder vo, FrmImport.OrderType orderType, System.Data.DataRow importedRow) {
			if(importedRow["MaxVolumeParticipation0"] != DBNull.Value) {
				vo.MaxVolumeParticipation = (float)(double)importedRow["MaxVolumeParticipation0"];
			}

			if(importedRow["MinVolumeParticipation0"] != DBNull.Value) {
				vo.MinVolumeParticipation = (float)(double)importedRow["MinVolumeParticipation0"];
			}
		}

		/// <summary>
		/// True only for TwapMultileg or VwapMultileg with
		/// TicketSpreadAndMultilegKeepEqualQtyEnabled on and SpreadMultiLeg as the target.
		/// </summary>
		private bool ValidateSameQty(VirtualOrder vo) {
			bool invalidOrderQty = false;
			switch(vo.SpreadMethod) {
				case SpreadMethod.TwapMultileg:
				case SpreadMethod.VwapMultileg:
					invalidOrderQty = Config.User.TicketSpreadAndMultilegKeepEqualQtyEnabled && vo.TargetStrategy == StrategyAlgorithm.SpreadMultiLeg;
					break;
			}

			return invalidOrderQty;
		}

		/// <summary>
		/// Delegates to the main overload with a null template.
		/// </summary>
		public bool Import(FrmImport frm) {
			return Import(frm, (VoQuickOrderNode)null);
		}

		/// <summary>
		/// A non-null reference must be a VoQuickOrderNode; any other type throws
		/// InvalidCastException at the cast.
		/// </summary>
		public bool Import(FrmImport frm, object reference) {
			if(reference == null) {
				return Import(frm);
			}

			return Import(frm, (VoQuickOrderNode)reference);
		}

		/// <summary>
		/// Always returns false without touching the form.
		/// </summary>
		public bool Simulate(FrmImport frm, object reference) {
			return false;
		}

		/// <summary>
		/// Stops the timer, empties the queue under the lock and detaches both server handlers.
		/// Orders already sent stay in _pendingOrderVes.
		/// </summary>
		public void Close() {
			_noVirtualExecReportTimer.Stop();

			if(_pendingSendMsgs != null) {
				using(Safe.Lock(SyncRoot)) {
					_pendingSendMsgs.Clear();
				}
			}

			IServer server = _context.Get<IServer>();
			server.MessageReceiver.VirtualOrder -= new EFMsgDelegate<EFVirtualOrderMsg>(OnVirtualOrder);
			server.MessageReceiver.VirtualExecReport -= new EFMsgDelegate<EFVirtualExecReportMsg>(OnVirtualExecReport);
		}

		/// <summary>
		/// The menu lists quick orders for the current order type's strategies. Picking one runs
		/// Import with that node.
		/// </summary>
		public ContextMenuStrip BuildContextMenu() {
			var enabledStrategies = new DictionarySet<UiStrategy>(GetEnabledStrategies(_frmImport.CurrentOrderType));

			return AlgorithmOrderMenu.BuildAlgorithmMenu(new EventHandler(ExecuteQuickOrders_Clicked), enabledStrategies);
		}
		#endregion

		/// <summary>
		/// Text appended to the error summary when rows fail; null here adds nothing.
		/// </summary>
		public virtual string GetImportInstructions() {
			return null;
		}

		/// <summary>
		/// True for DBNull, for an empty string, or for a value whose ToString is empty.
		/// </summary>
		protected bool IsNullOrEmpty(System.Data.DataRow row, string columnName) {
			object objValue = row[columnName];

			if(objValue == DBNull.Value) {
				return true;
			}

			string strValue = objValue as string;
			if(strValue != null) {
				return string.IsNullOrEmpty(strValue);
			}

			strValue = objValue.ToString();
			return string.IsNullOrEmpty(strValue);
		}

		/// <summary>
		/// Row hook. This version always replaces vo with a new VO, so nothing carries over from
		/// one row to the next, and it returns true.
		/// </summary>
		protected virtual bool CheckCreateNewVo(ref IxnoZa.Structures.VirtualOrder vo, int rowIndex, System.Data.DataRow importedRow, SeparatorStringBuilder sbErrors) {
			vo = new IxnoZa.Structures.VirtualOrder();
			InitVoFields(vo, rowIndex == 0);
			return true;
		}

		/// <summary>
		/// Runs on each merged VO before it joins the send list; this version does nothing.
		/// </summary>
		protected virtual void CheckVo(IxnoZa.Structures.VirtualOrder vo, int rowIndex, SeparatorStringBuilder sbErrors) { }

		/// <summary>
		/// ClOrdIDs are generated as a group for the import, with the first row flagged. The lists
		/// are cleared so each row starts empty.
		/// </summary>
		protected virtual void InitVoFields(IxnoZa.Structures.VirtualOrder vo, bool firstVo) {
			vo.ClOrdID = DataManager.GenerateGroupedClOrdId(DataManager.ClOrdIdActions.Import, firstVo);
			vo.Symbols.Clear();
			vo.OrderQtys.Clear();
			vo.OrderSides.Clear();
			vo.MaxShows.Clear();
			vo.MaxVolumeParticipations.Clear();
			vo.MinVolumeParticipations.Clear();
			vo.JumpQtys.Clear();
			vo.FinancialLims.Clear();
			vo.PriceLimits.Clear();
		}

		/// <summary>
		/// Strategy lists per order type; Directional adds the fraction-capable ones when
		/// UseFraction is on. Order types without a list log an error and get an empty list.
		/// </summary>
		private IEnumerable<UiStrategy> GetEnabledStrategies(FrmImport.OrderType orderType) {
			switch(orderType) {
				case FrmImport.OrderType.Directional:
					if(_useFraction) {
						List<UiStrategy> enabledStrategies = new List<UiStrategy>(Utils.GetDirectionalStrategies());
						enabledStrategies.AddRange(Utils.SupportsFractionaryStrategyList);
						return enabledStrategies;
					} else {
						return Utils.GetDirectionalStrategies();
					}
				case FrmImport.OrderType.Spread:
					return Utils.SpreadStrategies;
				case FrmImport.OrderType.StopLoss:
					return new UiStrategy[] { UiStrategy.StopLossStartGain };
				case FrmImport.OrderType.Multileg:
					return Utils.MultilegStrategies;
				case FrmImport.OrderType.Cross:
					return Utils.CrossDirectionalStrategies;
				case FrmImport.OrderType.PortfolioUpdate:
					return new UiStrategy[] { UiStrategy.PortfolioUpdate };
				case FrmImport.OrderType.SwingTrade:
					return new UiStrategy[] { UiStrategy.SwingTrade };
				case FrmImport.OrderType.MarketMakerFuture: {
						return new UiStrategy[] { UiStrategy.MarketMakerFuture };
					}
				case FrmImport.OrderType.PortfolioUpdateCashAndCarry: {
							return new UiStrategy[] { UiStrategy.PortfolioUpdateCashCarry };
						}
				default:
					Log.Error("Strategy list not implemented for OrderType={0}", orderType);
					return new UiStrategy[0];
			}
		}

		/// <summary>
		/// The clicked item's Tag must be a VoQuickOrderNode. Any exception from the import is
		/// shown in a message box rather than escaping the event.
		/// </summary>
		private void ExecuteQuickOrders_Clicked(object sender, EventArgs e) {
			try {
				var menuItem = (ToolStripMenuItem)sender;
				if(menuItem.Tag == null) {
					Log.Error("Invalid Quick Order node item, null TAg");
					return;
				}
				var node = menuItem.Tag as VoQuickOrderNode;
				if(node == null) {
					Log.Error("Invalid Quick Order node type '{0}'", menuItem.Tag.GetType().FullName);
					return;
				}
				Import(_frmImport, node);
			} catch(Exception ex) {
				FrmMain.Instance.ShowMsgBox_UI(MessageBoxButtons.OK, MessageBoxIcon.Error, Resources.ErrorIn + " " + Resources.BasketImport + Environment.NewLine + Environment.NewLine + LorraLin.Common.Print.PrintException(ex));
			}
		}

		/// <summary>
		/// Text for a form field. DBNull, null and NaN become the placeholder, so a NaN from
		/// BuildMergedRow shows as multiple. Other values use ToString, which formats doubles in
		/// the current culture.
		/// </summary>
		private string GetRowValue(object obj) {
			if(obj == DBNull.Value || obj == null) {
				return MULTIPLE;
			}

			string ret = obj.GetType().Name;
			if(ret == "Double" && double.IsNaN((double)obj)) {
				return MULTIPLE;
			}

			return obj.ToString();
		}

		/// <summary>
		/// Handles the server's echo of a VO. An entry at -1 moves to 0 and counts as received
		/// back. With ImportSendSlidingVeCount 0 the echo alone confirms the order: its row is
		/// removed and queued messages are released. Execute is enabled when nothing is pending. An
		/// unknown ClOrdID returns inside the lock without a status refresh.
		/// </summary>
		private void OnVirtualOrder(object sender, EFVirtualOrderMsg msg) {
			VirtualOrder virtualOrder = msg.VirtualOrder;
			if(virtualOrder.ClOrdID == null) {
				// Is not an imported order
				return;
			}


			using(Safe.Lock(SyncRoot)) {
				// Until one non-error status arrives, each echo is checked for errors.
				if(!_anyNonErrorReceived) {
					CheckErrorsReceived(virtualOrder.Status, virtualOrder.ClOrdID, virtualOrder.ErrorDescription);
				}

				int veCount;
				if(!_pendingOrderVes.TryGetValue(virtualOrder.ClOrdID, out veCount)) {
					return;
				}

				if(veCount < 0) {
					_pendingOrderVes[virtualOrder.ClOrdID] = 0;
					_numReceivedBack++;
				}

				int sendAndConfSize = Config.User.ImportSendSlidingVeCount;
				if(sendAndConfSize == 0) {
					RemoveRow(virtualOrder.ClOrdID);
					_pendingOrderVes.Remove(virtualOrder.ClOrdID);

					CheckSendMorePendingMsgs();
				}

				if(_pendingOrderVes.Count == 0) {
					_frmImport.ExecuteEnabled = true;
				}
			}

			_updateSendProgressStatusSignal.Signal();
		}

		/// <summary>
		/// Only reports with SymbolIndex 0 are used, and one without a ClOrdID is resolved through
		/// DataManager by its VO id. Each tracked report restarts the timer and adds one to its
		/// ClOrdID's count; reaching ImportSendSlidingVeCount confirms the order. Example with 2:
		/// the first report sets 0 to 1, the second reaches 2 and confirms. A count still at -1,
		/// meaning a report before the echo, is logged and the report is dropped.
		/// </summary>
		private void OnVirtualExecReport(object sender, EFVirtualExecReportMsg msg) {
			VirtualExecReport virtRep = msg.VirtualExecReport;
			if(virtRep.SymbolIndex != 0) {
				// Not from this import.
				return;
			}

			string clOrdId = virtRep.ClOrdID;
			if(clOrdId == null) {
				VirtualOrder trackedVo = DataManager.GetVirtualOrder(virtRep.VirtualOrderID);
				if(trackedVo == null || trackedVo.ClOrdID == null) {
					// Was not sent from this import.
					return;
				}
				clOrdId = trackedVo.ClOrdID;
			}

			using(Safe.Lock(SyncRoot)) {
				// A null set means the initial-error warning was already scheduled, and reports
				// from then on are ignored.
				if(_pendingInitialClOrdIds != null) {
					_pendingInitialClOrdIds.Remove(clOrdId);
				} else {
					// Import already terminated
					return;
				}
				if(!_anyNonErrorReceived) {
					CheckErrorsReceived(virtRep.Status, clOrdId, virtRep.ErrorDescription);
				}

				int veCount;
				if(_pendingOrderVes.TryGetValue(clOrdId, out veCount)) {
					_noVirtualExecReportTimer.Stop();
					_noVirtualExecReportTimer.Start();

					if(veCount < 0) {
						Log.Error("Import - Negative VE count found");
						return;
					}
					else {
						veCount++;
					}

					int sendAndConfSize = Config.User.ImportSendSlidingVeCount;
					if(veCount >= sendAndConfSize) {
						_pendingOrderVes.Remove(clOrdId);

						RemoveRow(clOrdId);

						_numConfirmedOrders++;

						using(Safe.Lock(SyncRoot)) {
							CheckSendMorePendingMsgs();
						}

						_updateSendProgressStatusSignal.Signal();
						return;
					} else {
						_pendingOrderVes[clOrdId] = veCount;
					}
				}
			}
		}

		/// <summary>
		/// Routed and SendFailed count as errors: the description is stored by ClOrdID. Once the
		/// whole first window has reported and messages are still queued, the set is cleared and
		/// the warning is posted to the UI thread with BeginInvoke. Any other status ends the watch
		/// and sends until the pending count reaches the sliding window size or the queue empties.
		/// Callers hold SyncRoot.
		/// </summary>
		private void CheckErrorsReceived(VirtualOrderStatus status, string clOrdId, string errorDesc) {
			if(status == VirtualOrderStatus.Routed || status == VirtualOrderStatus.SendFailed) {
				// If error is received, check whether this row is the last.
				_errorsReceived[clOrdId] = errorDesc;
				if(_pendingInitialClOrdIds != null && _pendingInitialClOrdIds.Count == 0 && _pendingSendMsgs != null && _pendingSendMsgs.Count > 0) {
					_pendingInitialClOrdIds = null;
					_frmImport.BeginInvoke(new Action(WarnOfInitialImportErrors));
				}
			} else {
				_anyNonErrorReceived = true;
				int minWindowSize = Config.User.ImportSendSlidingWindowSize;
				while(_pendingOrderVes.Count < minWindowSize) {
					if(!CheckSendMorePendingMsgs()) {
						break;
					}
				}
			}

		}

		/// <summary>
		/// Sends queued messages until the queue is empty or the pending count reaches
		/// ImportSendInitialSendSize. Each call sends at least one message, and it returns false
		/// only when nothing was queued. Example: a size of 5 with 3 pending sends 2. Every caller
		/// here holds SyncRoot.
		/// </summary>
		private bool CheckSendMorePendingMsgs() {
			if(_pendingSendMsgs == null || _pendingSendMsgs.Count == 0) {
				return false;
			}

			int sendSize = Config.User.ImportSendInitialSendSize;
			IServer server = _context.Get<IServer>();
			while(_pendingSendMsgs.Count != 0) {
				EFVirtualOrderMsg newMsg = _pendingSendMsgs.Dequeue();
				_pendingOrderVes[newMsg.VirtualOrder.ClOrdID] = 0;

				server.Send(newMsg);
				_numSentOrders++;

				if(_pendingOrderVes.Count >= sendSize) {
					break;
				}
			}

			return true;
		}

		/// <summary>
		/// Runs on the UI thread, lists every stored error and asks whether to continue. Yes ends
		/// the error watch and calls CheckSendMorePendingMsgs once per slot missing below the
		/// window size. No empties the queue, so nothing more is sent.
		/// </summary>
		private void WarnOfInitialImportErrors() {
			StringBuilder sb = new StringBuilder(Resources.AllXImportedErrorsAreInErrorState.Length);
			sb.AppendFormat(Resources.AllXImportedErrorsAreInErrorState, _numSentOrders);
			sb.Append(Environment.NewLine + Environment.NewLine);
			using(Safe.Lock(SyncRoot)) {
				foreach(string errorMsg in _errorsReceived.Values) {
					sb.Append(errorMsg + Environment.NewLine);
				}
			}
			DialogResult ret = MessageBox.Show(_frmImport, sb.ToString(), FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
			using(Safe.Lock(SyncRoot)) {
				if(ret == DialogResult.Yes) {
					_anyNonErrorReceived = true;
					int minWindowSize = Config.User.ImportSendSlidingWindowSize;
					int pendOrdCount = _pendingOrderVes.Count;
					for(int numOrd = minWindowSize; pendOrdCount < numOrd; pendOrdCount++) {
						CheckSendMorePendingMsgs();
					}
				} else {
					_pendingSendMsgs.Clear();
				}
			}
		}

		/// <summary>
		/// Runs on a timer thread when no tracked report came within the interval. It sends up to
		/// one window size of queued messages, marking each at 0, and does nothing before an import
		/// created the queue.
		/// </summary>
		private void OnNoVirtualExecReportTimer(object sender, ElapsedEventArgs e) {
			if(_pendingSendMsgs == null) {
				return;
			}

			int windowSize = Config.User.ImportSendSlidingWindowSize;
			IServer server = _context.Get<IServer>();
			using(Safe.Lock(SyncRoot)) {
				Log.Warning("Sending more {0} / {1} basket orders  No status report received for {2}.", windowSize, _pendingSendMsgs.Count, LorraLin.Common.Print.PrintTimeInMiliseconds(_noVirtualExecReportTimer.Interval));
				for(int i = 0; i < windowSize; i++) {
					if(_pendingSendMsgs.Count == 0) {
						return;
					}
					EFVirtualOrderMsg newMsg = _pendingSendMsgs.Dequeue();
					_pendingOrderVes[newMsg.VirtualOrder.ClOrdID] = 0;
					server.Send(newMsg);
				}
			}
		}

		/// <summary>
		/// Callers hold SyncRoot. The signal later hands all collected ClOrdIDs to the form in one
		/// RemoveRows call.
		/// </summary>
		private void RemoveRow(string clOrdId) {
			_rowsToRemove.Add(clOrdId);
			_removeRowsSignal.Signal();
		}

		/// <summary>
		/// When the form is no longer created, the method returns without clearing the set.
		/// </summary>
		private void OnRemoveRows() {
			if(!_frmImport.Created) {
				// Useless to update since the form is closed.
				return;
			}

			using(Safe.Lock(SyncRoot)) {
				_frmImport.RemoveRows(_rowsToRemove);
				_rowsToRemove.Clear();
			}
		}

		/// <summary>
		/// Builds the status line from the counters and, under the lock, from the pending entries.
		/// With ImportSendSlidingVeCount 0 only the pending count is shown; otherwise entries are
		/// grouped by confirmation count in ascending order. Example: counts 0, 0 and 1 with 2
		/// needed give 2 with 0 / 2 and 1 with 1 / 2. Entries still at -1 form their own group.
		/// </summary>
		private void UpdateSendProgressStatus_UI() {
			Utils.CheckThreadUiLanguage();
			SeparatorStringBuilder sb = new SeparatorStringBuilder("; ", 16);

			if(_numSentOrders > _numConfirmedOrders && _numSentOrders < _numReceivedBack) {
				sb.AppendFormat(Resources.NumSentOrders, _numSentOrders.ToString("N0"));
			}

			if(_numReceivedBack > _numConfirmedOrders) {
				sb.AppendFormat(_numReceivedBack.ToString("N0") + " " + Resources.OnRobot);
			}

			if(_numConfirmedOrders != 0) {
				sb.AppendFormat(Resources.NumConfOrders, _numConfirmedOrders.ToString("N0"));
			}

			using(Safe.Lock(SyncRoot)) {
				int sendAndConfSize = Config.User.ImportSendSlidingVeCount;
				if(sendAndConfSize == 0) {
					sb.AppendFormat(Resources.NumWaitingSimpleConfirmation, _pendingOrderVes.Count.ToString("N0"));
				} else {
					// Count the pending messages per number of confirmations, in ascending order.
					SortedDictionary<int, int> msgsWithVeCount = new SortedDictionary<int, int>();
					foreach(var veCount in _pendingOrderVes.Values) {
						int msgCount;
						if(msgsWithVeCount.TryGetValue(veCount, out msgCount)) {
							msgCount++;
						} else {
							msgCount = 1;
						}
						msgsWithVeCount[veCount] = msgCount;
					}
					// Finally show to the user.
					foreach(var veCount in msgsWithVeCount) {
						sb.AppendFormat(Resources.X0WithX1Confirmations, veCount.Value, veCount.Key + " / " + sendAndConfSize);
					}

				}

				var pendingSendMsgs = _pendingSendMsgs;
				if(pendingSendMsgs != null && pendingSendMsgs.Count > 0) {
					sb.AppendFormat(Resources.NumWaitingSend, pendingSendMsgs.Count.ToString("N0"));
				}
			}

			_frmImport.SetStatusMsg(string.Format(Resources.BasketImportOf, sb));
		}

		// Creates a row merging all imported rows.  Cells whose values differ are flagged:
		// doubles with double.NaN and, when notMultiple is false, strings with the multiple text.
		private DataRow BuildMergedRow(DataTable dt, bool notMultiple) {
			// NewRow makes a detached row, so the table itself is not changed. Columns other than
			// Double and String keep the first row's value even when rows differ. A cell already
			// NaN or showing the placeholder keeps it on later differing values.
			DataRow dr = dt.NewRow();
			for(int i = 0, maxI = dt.Rows.Count; i < maxI; i++) {
				var impRow = dt.Rows[i];
				for(int j = 0, maxJ = dt.Columns.Count; j < maxJ; j++) {
					object impRowVal = impRow[j];
					if(impRowVal != DBNull.Value) {
						object sumVal = dr[j];
						if(sumVal == DBNull.Value) {
							// This is the first value that matches
							dr[j] = impRowVal;
						}
						else if(sumVal != null && false == sumVal.Equals(impRowVal)) {
							Type type = dt.Columns[j].DataType;
							switch(type.Name) {
								case "Double":
									dr[j] = double.NaN;       // Force all cells set to multiple.
									break;
								case "String":
									if(!notMultiple) {
										dr[j] = MULTIPLE;	//Set to multiple
									}
									break;
							}
						}
					}
				}
			}
			return dr;
		}

		// To check whether the value is double and notNaN.
		private bool IsDoubleNotNaN(object obj) {
			if(!(obj is double)) {
				return false;
			} else {
				double val = (double)obj;
				return !double.IsNaN(val);
			}
		}

		/// <summary>
		/// Message naming the rejected field and the spread method; the overload below names the
		/// strategy instead.
		/// </summary>
		private string FormatCantImportBasketMsg(string invalidFieldName, SpreadMethod method) {
			return Resources.CantImportBasketBecauseofX + " " + Resources.Field + ": " + invalidFieldName + " " + Resources.And + " " + Resources.SpreadMethodTitle + ": " + Utils.GetSpreadMethodName(method);
		}

		private string FormatCantImportBasketMsg(string invalidFieldName, UiStrategy strat) {
			return Resources.CantImportBasketBecauseofX + " " + Resources.Field + ": " + invalidFieldName + " " + Resources.And + " " + Resources.StrategyTitle + ": " + Utils.GetStrategyName(strat);
		}

		/// <summary>
		/// MarketMakerFuture stores both tolerances divided by 100, so 2.5 becomes 0.025.
		/// PortfolioUpdateCashAndCarry stores DivisionTol0 as imported. The ref flags only ever
		/// turn true, telling the merge whether any row so far set a tolerance.
		/// </summary>
		private void ImportDivisionTol(System.Data.DataRow importedRow, IxnoZa.Structures.VirtualOrder vo, FrmImport.OrderType orderType, ref bool divisionTolAdded, ref bool divisionTol1Added) {
			switch(orderType) {
				case FrmImport.OrderType.MarketMakerFuture: {
						if(importedRow["DivisionTol0"] != DBNull.Value) {
							divisionTolAdded = true;
							vo.DivisionTol = (double)importedRow["DivisionTol0"] / 100;
						}

						if(importedRow["DivisionTol1"] != DBNull.Value) {
							divisionTol1Added = true;
							vo.DivisionTol2 = (double)importedRow["DivisionTol1"] / 100;
						}
						break;
					}
				case FrmImport.OrderType.PortfolioUpdateCashAndCarry: {
						if(importedRow["DivisionTol0"] != DBNull.Value) {
							divisionTolAdded = true;
							vo.DivisionTol = (double)importedRow["DivisionTol0"];
						}
						break;
					}
			}
		}

		/// <summary>
		/// Starts from Symbols[0]. The robot's index composition is replaced by the user's site
		/// composition when the source is Site and both have the same index code. Nothing is added
		/// for an unknown stock or one without an underlying index.
		/// </summary>
		private void LoadSymbolIndex(IxnoZa.Structures.VirtualOrder vo, FrmImport.OrderType orderType, FrmImport.PortfolioSource source) {
			if(orderType == FrmImport.OrderType.PortfolioUpdateCashAndCarry) {
				var stock = DataManager.GetInfo(vo.Symbols[0]);
				if(stock != null && !string.IsNullOrEmpty(stock.UnderlyingIndex)) {
					IxnoZa.Structures.IndexComposition idxComp = DataManager.GetRobotIndexComposition(stock.UnderlyingIndex);
					if(source == FrmImport.PortfolioSource.Site && Config.User.SiteIndexComposition != null
							&& Config.User.SiteIndexComposition.IndexStocks != null && idxComp != null && idxComp.IndexCode == Config.User.SiteIndexComposition.IndexCode) {
						idxComp = Config.User.SiteIndexComposition;
					}
					foreach(IxnoZa.Structures.IndexStock idxStk in idxComp.IndexStocks) {
						vo.Symbols.Add(idxStk.Symbol);
						vo.TQtys.Add(idxStk.TheoricalQty);
					}
				}
			}
		}

		/// <summary>
		/// Coefficient goes to the division tolerance for DivisionDivision and InverseRatio, and to
		/// the difference tolerance for the difference methods. DifferenceDivision puts it in
		/// SigmaTol. Any other method logs a critical error and sets all three.
		/// </summary>
		protected virtual void ImportCoefficient(System.Data.DataRow importedRow, IxnoZa.Structures.VirtualOrder confVo, IxnoZa.Structures.VirtualOrder vo) {
			if(importedRow["Coefficient"] != DBNull.Value) {
				switch(confVo.SpreadMethod) {
					case SpreadMethod.DivisionDivision:
					case SpreadMethod.InverseRatio:
						vo.InversibleDivisionTol = (double)importedRow["Coefficient"];
						break;
					case SpreadMethod.LongMinusShort:
					case SpreadMethod.RatioMinus1:
					case SpreadMethod.TwapMultileg:
					case SpreadMethod.VwapMultileg:
					case SpreadMethod.RatioPlus1:
					case SpreadMethod.LongMinusShortKey:
					case SpreadMethod.RatioMinus1Key:
						vo.InversibleDifferenceTol = (double)importedRow["Coefficient"];
						break;
					case SpreadMethod.DifferenceDivision:
						vo.SigmaTol = (float)(double)importedRow["Coefficient"];
						break;
					default:
						Log.CriticalError("Unexpected SpreadMethod: {0}", confVo.SpreadMethod);
						double tol = (double)importedRow["Coefficient"];
						vo.DivisionTol = tol;
						vo.DifferenceTol = tol;
						vo.SigmaTol = (float)tol;
						break;
				}
			}
		}

		/// <summary>
		/// False until a non-error status arrives, or set true at send time when the initial send
		/// size is 0. While false, echoes and reports are checked for errors.
		/// </summary>
		private bool _anyNonErrorReceived;
		private bool _userTextNotEmpty;
		/// <summary>
		/// Error description per ClOrdID, the latest one kept for each ID; read when warning about
		/// initial errors.
		/// </summary>
		private Dictionary<string, string> _errorsReceived = new Dictionary<string, string>();
		/// <summary>
		/// Placeholder shown on the form for fields that rows fill, built from the localized
		/// resource.
		/// </summary>
		internal static readonly string MULTIPLE = "<" + Resources.Multiple + ">";
		internal static readonly string MULTIPLE_UP = "<" + Resources.Multiple.ToUpper() + ">";
		/// <summary>
		/// Counters for the status line. Confirmed orders reached the required report count. Sent
		/// orders include both the first send and later releases. Received back counts -1 entries
		/// that the server echoed.
		/// </summary>
		private int _numConfirmedOrders;
		private int _numSentOrders;
		private int _numReceivedBack;

		LorraLin.Common.Utils.IRegistry _context;
		/// <summary>
		/// Messages waiting for a confirmation to free a slot; null until an Import reaches its
		/// send step.
		/// </summary>
		private Queue<EFVirtualOrderMsg> _pendingSendMsgs;
		/// <summary>
		/// Number of messages dropped when the user kept only the licensed prefix.
		/// </summary>
		private int _pendingRowsToEnableExecuteButton;
		/// <summary>
		/// ClOrdIDs of the first window still without a report; null once the error warning was
		/// scheduled.
		/// </summary>
		private HashSet<string> _pendingInitialClOrdIds;
		private bool _useFraction;

		// Pending orders by ClOrdID, with the number of confirmations received.
		private Dictionary<string, int> _pendingOrderVes = new Dictionary<string, int>();
		/// <summary>
		/// ClOrdIDs waiting for OnRemoveRows, added under SyncRoot.
		/// </summary>
		private HashSet<string> _rowsToRemove = new HashSet<string>();
		private UiSignal _updateSendProgressStatusSignal;
		/// <summary>
		/// 10 s timer that sends more queued messages when no tracked report arrives; Import and
		/// each tracked report restart it.
		/// </summary>
		private System.Timers.Timer _noVirtualExecReportTimer;
		private TimerUiSignal _removeRowsSignal;

	}
}
