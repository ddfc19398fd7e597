/*
 * Collects the parameters of an index-future strategy order: future symbol, client, rate,
 * quantities, price limits, time window and a list of index stocks. The constructor connects the
 * error and warning validators, a TimeUpdate that drives the time controls and an OrderFormUtils
 * that configures and validates the field controls. It then builds the attached stock list and the
 * execution options. InitGridLayout places the panels into columns, and the basket-update and
 * on-close strategies get a narrower form without the quantity column. The parent order window
 * calls into the form through IOrderForm: UpdateForm after a side change, NewVirtualOrder to
 * reset, and ValidateFields before sending. ValidateFields checks the stock list and the index
 * composition date before the generic control checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using LorraLin.App;
using LorraLin.Common;
using LorraLin.Common.Containers;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using Print = LorraLin.Common.Print;
using LorraLin.App.Fix;
using LorraLin.ClientServer;
using LorraLin.Interface.Core.Properties;
using LorraLin.InterfaceServer.Core;
using LorraLin.Fix;
using IxnoZa.Structures;
using System.Management;
using Microsoft.Win32;
using LorraLin.AutoUpdate;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LorraLin.Interface.Core;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace LorraLin.Interface.Core
{
	internal partial class FrmCashCarry : FrmStrategyBase, IOrderForm
	{
		private const int HEIGHT_WITH_PASTE_OPTIONS = 580;
		private const int HEIGHT_WITH_REMOVE_STOCK_OPTIONS = 700;
		private const double IndexDifEpsilon = 1.0E-07;
		/// <summary>
		/// Owns the start, suspend and end time, end date and time-span controls. The constructor
		/// also gives it the error validator and the OrderFormUtils instance.
		/// </summary>
		private TimeUpdate _timeUpdate;
		private FrmIndexStocks _frmIndexStocks;
		private FrmIndexStocks _detachedFrmIndexStocks;
		/// <summary>
		/// Index composition that ValidateFields compares against today's date. When it is null or
		/// dated on another day, the user is asked before the order can be sent.
		/// </summary>
		private IndexComposition _indexComp;
		private IndexComposition _siteIndexComp;
		private IndexComposition _robotIndexComp;
		private VirtualOrder _loadedVirtualOrder;
		private System.Diagnostics.Stopwatch _stopWatch;
		private GridLayout _gridLayout;
		private BoolLock _selfUpdate = new BoolLock();
		private string _indexLoadUrl;
		private string _siteIndexCompRemarks = "";
		/// <summary>
		/// The three portfolio query addresses differ only in their index parameter. Each one
		/// embeds the robot client's login and server name as they are when the form instance is
		/// created.
		/// </summary>
		private string IBrAApiUrl = "https://wrapper-ibov.portfolio.example/GetPortfolioDay?language=pt-br&pageNumber=1&pageSize=1000&index=IBrA&segment=1&TraderID=" + ClientManager.RobotClient.Login + "&ServerName=" + ClientManager.RobotClient.ServerName;
		private string IbovApiUrl = "https://wrapper-ibov.portfolio.example/GetPortfolioDay?language=pt-br&pageNumber=1&pageSize=1000&index=IBOV&segment=1&TraderID=" + ClientManager.RobotClient.Login + "&ServerName=" + ClientManager.RobotClient.ServerName;
		private string IbxlApiUrl = "https://wrapper-ibov.portfolio.example/GetPortfolioDay?language=pt-br&pageNumber=1&pageSize=1000&index=IBXL&segment=1&TraderID=" + ClientManager.RobotClient.Login + "&ServerName=" + ClientManager.RobotClient.ServerName;

		public FrmCashCarry(IRegistry context)
			: base(context)
		{
			// Runs outside the stopwatch guard, so the designer controls exist before any of the
			// steps below reference them.
			InitializeComponent();
			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmCashCarry.FrmCashCarry()"))
			{
				AutoValidate = AutoValidate.EnableAllowFocusChange;
				// Errors and warnings go to separate ErrorProviders, and both validators use the
				// UI format provider for number parsing and display.
				_errorValidator = new Validator( new ErrorProviderValidatorResult(errorProvider) );
				_errorValidator.FormatProvider = im.Get<IFormatProvider>();

				_warningValidator = new Validator(new ErrorProviderValidatorResult(warningProvider));
				_warningValidator.FormatProvider = im.Get<IFormatProvider>();
				
				var infoReq = im.Get<IStrategyValueRequest>();
				var uiFormatProvider = im.Get<IFormatProvider>();
				// Every strategy-value refresh recomputes the formula panel, and so does the
				// explicit UpdateFormula call after setup.
				infoReq.AllStrategyValuesUpdated += UpdateFormula;

				_timeUpdate = new TimeUpdate(im);
				_timeUpdate.Validator = _errorValidator;
				
				// The time controls must all be attached before UpdateEndTimeToEndOfDay and Update
				// run, because those calls read and write them.
				_timeUpdate.SetChkStartTime(chkUseExecutionStartTime, false, true);
				_timeUpdate.CmbMaxTimeSpan = cmbTimeSpan;
				_timeUpdate.DtpStartTime = dtpStartTime;
				_timeUpdate.SetLblStartTime(lblStartTime, true);
				_timeUpdate.DtpEndTime = dtpEndTime;
				_timeUpdate.LblEndTime = lblEndTime;
				_timeUpdate.DtpEndDate = dtpEndDate;
				_timeUpdate.SetChkEndDate(chkEndDate, true);
				_timeUpdate.DtpSuspendTime = dtpSuspendTime;
				_timeUpdate.ErrorProvider = errorProvider;
				_timeUpdate.SetLblStartTime(lblStartTime, false);
				_timeUpdate.TimeSource = im.Get<ITimeSource>();
				_timeUpdate.UpdateEndTimeToEndOfDay();
				_timeUpdate.Update();

				chkUseExecutionStartTime.Text = Properties.Resources.UseAutomaticStartTimeTitle;
				lblTimeSpan.Text = Resources.MaxTimeSpan;
				chkFollowProclaim.Text = Resources.FollowProclaim;
				chkUseFraction.Text = Resources.UseFractionary;
				lblCoef2.Text = Resources.Tolerance;

				_utils = new OrderFormUtils();
				_utils.ForceHasBvsp = true;
				_utils.ForceHasBmf = true;

				_utils.WarningValidator = _warningValidator;
				_utils.WarningProvider = warningProvider;
				// The link is made in both directions: TimeUpdate receives the utils here, and the
				// utils receive the TimeUpdate in Init below.
				_timeUpdate.OrderFormUtils = _utils;

				OrderUtils = _utils;
				_utils.Init( im, errorProvider, _errorValidator, _timeUpdate);
				_utils.ConfigureSymbolCtrl(cmbSymbol, true);
				// Order quantity and partial quantity get the same checks: greater than zero,
				// still greater than zero after the proportion is applied, and a multiple of 100.
				_utils.ConfigureQtyCtrl(nudOrderQty, cmbSymbol,
					OrderFormUtils.ValidationOptions.CheckIfQtyIsBiggerThanZero |
					OrderFormUtils.ValidationOptions.CheckIfQtyIsBiggerThanZeroAfterApplyingProp |
					OrderFormUtils.ValidationOptions.CheckIfQtyIsMod100);
				_utils.ConfigureProportionalQtyCtrl(nudPartialQty, cmbSymbol,
					OrderFormUtils.ValidationOptions.CheckIfQtyIsBiggerThanZero |
					OrderFormUtils.ValidationOptions.CheckIfQtyIsBiggerThanZeroAfterApplyingProp |
					OrderFormUtils.ValidationOptions.CheckIfQtyIsMod100);
				_utils.ConfigureClientAccountsCtrl(cmbClient, lblClient);
				_utils.ConfigureRateCtrl(txtRate, cmbSymbol, lblRateSource);
				_utils.ConfigureWorkDaysCtrl(nudWorkDays, lblWorkDays, cmbSymbol, chkAutoWorkDays);
				_utils.ConfigureBookDepthCtrl(cmbBookDepth, cmbSymbol);
				// Starts the book-depth combo on the item at index 1.
				cmbBookDepth.SetSelectedItem( 1 );

				// Max replacement only gets the multiple-of-100 option, without the
				// greater-than-zero options given to the quantity fields.
				_utils.ConfigureQtyCtrl(txtMaxReplacement, OrderFormUtils.ValidationOptions.CheckIfQtyIsMod100);

				// Only the controls listed here take part in ValidateAllControls when
				// ValidateFields reaches its final step.
				_utils.AddValidatedControls(cmbSymbol, txtRate, cmbClient, nudDifference, nudOrderQty, nudPartialQty, nudWorkDays,
					txtMaxReplacement, chkJumpCorrectQty,
					cmbExecutionOption, dtpEndDate, txtCoef2, chkEndDate);

				ThousandsSepInputMaskHandler inputMaskHandler = new ThousandsSepInputMaskHandler(uiFormatProvider);
				// Thousands-separator input masks are created over the hedge ratio and tolerance
				// text boxes, and both share one handler built from the UI format provider.
				var hRIpm = new InputMask( new TextBoxTextControl(txtHedgeRatio), inputMaskHandler );
				var cf2ipm = new InputMask(new TextBoxTextControl(txtCoef2), inputMaskHandler);

				lblTheoreticalQtyBvsp.Text = "";

				_utils.ApplyDefaultValidatingSettings();//Enables the validation for all controls
				// Fills the symbol combo with index-future symbols only.
				_utils.UpdateSymbols(cmbSymbol, SymbolType.BmfIndexFut);

				UpdateFormula();

				BuildAttachedFrmIndexStock();
				InitExecutionOptions();
				// Keeps the designer height of the index-composition-date panel so that
				// InitGridLayout can resize it from the original value on every rebuild, not from
				// an already enlarged size.
				_tlpIndexCompDateHeigh = tlpIndexCompDate.Size.Height;

				// When the top-price-only setting is off, jump-correct-quantity is forced on and
				// the user cannot clear it.
				if (!Config.Application.CashCarryAllowOnlyTopPrice)
				{
					chkJumpCorrectQty.Enabled = false;
					chkJumpCorrectQty.Checked = true;
				}
				AfterConstructorInit();
			}
		}

		/// <summary>
		/// Original height of tlpIndexCompDate, recorded once in the constructor.
		/// </summary>
		int _tlpIndexCompDateHeigh = 0;
		/// <summary>
		/// Places the panels in vertical columns joined by one horizontal string. pnlIndexStocks
		/// and tlpFormula close several columns so they sit below them, and pnlIndexStocks and
		/// flpCheckboxes are marked as long controls.
		/// </summary>
		private void InitGridLayout()
		{
			// Basket update and on-close are the two strategies that replace the default
			// four-column layout.
			var isBasketUpdate = Strategy == UiStrategy.PortfolioUpdateCashCarry;
			var isCashCarryOnClose = Strategy == UiStrategy.CashCarryOnClose;

			// The layout is made again on each strategy set. Each control's Tag holds its item of the
			// old layout, which the new one would reuse without listing: it then measures nothing
			// (Bottom 0, so UpdateFormSize put tlpFormula above the form) while the old one still lays out.
			if (_gridLayout != null)
			{
				_gridLayout.Enabled = false;
				foreach (var item in _gridLayout.Items)
					item.Control.Tag = null;
			}
			_gridLayout = new GridLayout(this);
			_gridLayout.ParentControl = this;
			_gridLayout.AreaUpdated += OnGridLayoutAreaUpdated;
			_gridLayout.Start = 6;
			_gridLayout.RowSizeErrorMargin = 30;

			var c1 = _gridLayout.CreateString(GridLayout.Direction.Vertical,
				pnlSymbol,
				flpHedgeRatio,
				pnlRate,
				pnlClient,
				pnlIndexStocks, tlpFormula);
			c1.Name = "Symbol Column";

			GridLayout.ControlString c2 = null;
			// The quantity column exists only for the default strategies. On close, only the order
			// quantity panel is kept, moved into column 3.
			if (!isBasketUpdate && !isCashCarryOnClose)
			{
				c2 = _gridLayout.CreateString(GridLayout.Direction.Vertical,
				pnlOrderQty,
				pnlPartialQty,
				pnlWorkDays,
				pnlMaxReplacement,
				pnlIndexStocks, tlpFormula);
				c2.Name = "Quantity Column";
			}

			var c3List = new List<Control>(13);
			c3List.AddRange(new Control[]
			{
				pnlDifference,
				flpCoef2,
				pnlBookDepth,
				pnlExecutionOption,
				pnlChangeInterval,
				pnlLastPricePercentLimit,
				pnlMaxJumpPercent,
				pnlMaxJumpPercent2,
				pnlMaxLostPoints,
				pnlMaxLeftPercent,
				pnlIntervalAdder
			});
			// Basket update moves the index stock list under column 3, and on-close moves the
			// order quantity panel there.
			if (isBasketUpdate)
			{
				c3List.Add(pnlIndexStocks);
				c3List.Add(tlpFormula);
			}
			if (isCashCarryOnClose)
			{
				c3List.Add(pnlOrderQty);
				c3List.Add(tlpFormula);
			}
			var c3 = _gridLayout.CreateString(GridLayout.Direction.Vertical, 	c3List);
			c3.Name = "Column [3]";

			var c4 = _gridLayout.CreateString(
				GridLayout.Direction.Vertical,
				pnlStartTime,
				pnlSuspendTime,
				pnlEndTime,
				pnlEndDate,
				pnlTimeSpan,
				flpCheckboxes,
				tlpIndexCompDate,
				tlpFormula
			);
			c4.Name = "Column [4]";

			_gridLayout.SetLongControl(pnlIndexStocks);
			_gridLayout.SetLongControl(flpCheckboxes);

			if (!isBasketUpdate && !isCashCarryOnClose)//Estrutura padrão
			{
				var lf1 = _gridLayout.CreateString(
					GridLayout.Direction.Horizontal,
					c1, c2, c3, c4
				);
			}
			else
			{
				// Widens the date panel to the start-time width plus 40 and makes it 1.5 times its
				// original height, so an original height of 30 becomes 45.
				tlpIndexCompDate.Size = new Size(pnlStartTime.Width+40, _tlpIndexCompDateHeigh + _tlpIndexCompDateHeigh / 2);

				_gridLayout.Add(c3, pnlIndexStocks);

				// Shifts columns 3 and 4 left into the space freed by the missing quantity column,
				// so they start where the difference and order-quantity panels sit.
				c4.Left = pnlDifference.Left;
				c3.Left = pnlOrderQty.Left;

				// Trims the width to the right edge of the start-time panel plus 58 and asks the
				// parent window to resize to match.
				ClientSize = new Size(pnlStartTime.Right + 58, ClientSize.Height);
				ParentFrmOrder.ScheduleUpdateSize();

				var lf1 = _gridLayout.CreateString(
					GridLayout.Direction.Horizontal,
					c1, c3, c4
				);
			}

		}

		/// <summary>
		/// Returns the first error message found, after showing it on the matching control. The
		/// final return is whatever ValidateAllControls gives for the registered controls.
		/// </summary>
		string IOrderForm.ValidateFields()
		{
			bool ok = true;
			

			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmCashCarry.ValidateFields()"))
			{
				List<string> errors = new List<string>();
				DictionarySet<string> checker = new DictionarySet<string>();
				bool hasErrors = false;
				IList<FrmIndexStocks.UiIndexStock> stocksList = _frmIndexStocks.Stocks;
				foreach (var stock in stocksList)
				{
					// A stock with no symbol stops validation immediately, marks the stock panel
					// with the error and logs the offending stock.
					if (stock.Symbol == null)
					{
						var msg = string.Format(Resources.CashCarryStockNullSymbolError);
						_errorValidator.ValidateError( pnlIndexStocks, msg);
						var allowErrorBypass = _errorValidator.GetAllowErrorBypass(pnlIndexStocks);
						ok = false;
						hasErrors = true;
						Log.Error("Cash and Carry stock has null Symbol: {0}", stock);
						return msg;
					}
					else if (checker.Contains(stock.Symbol))
					{
						errors.Add(stock.Symbol);
					}

					checker.Set(stock.Symbol);
				}

				if (!hasErrors)
				{
					if (errors.Count > 0)
					{
						var msg = Resources.DuplicatedSecurities + ": " + Print.PrintEnumerable(errors, ",");
						_errorValidator.ValidateError(pnlIndexStocks, msg);
						return msg;
					}
					else
					{
						_errorValidator.ValidateSuccess(pnlIndexStocks);
					}
				}

				// The composition counts as outdated when none is loaded or its update date is not
				// today. For example, a composition dated yesterday triggers the question.
				if (_indexComp == null || DateTime.Today.Date != _indexComp.UpdateDate.Date)
				{
					if (!ParentFrmOrder.IsBasketImport)
					{
						// The question is skipped for basket imports and for edited stock lists
						// that were pasted or come from a loaded virtual order.
						if (!_frmIndexStocks.Edit || (!_frmIndexStocks.StocksPasted && ParentFrmOrder.LoadedVirtualOrder == null))//Had to create this condition because Paste may possibly change everything again to a not uptodate state inside the control
						{
							// Shows "<no index>" when no composition is loaded and "<no date>"
							// when its update date was never set.
							var date = _indexComp != null ? _indexComp.UpdateDate == DateTime.MinValue ? "<no date>" : _indexComp.UpdateDate.Date.ToShortDateString() : "<no index>";
							var msgText = Resources.IndexIsNotUpToDateWithDatesXAndYCantExecute.FormatWith(date, DateTime.Today.Date.ToShortDateString());
							var msg = msgText + Environment.NewLine + Environment.NewLine + Resources.ExecuteAnywayQuestion;
							DialogResult r = MessageBox.Show(this, msg, FrmMain.Instance.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
							Log.Info("Cash and Carry - User answered {0} to question '{1}'", r, msg);
							// Any answer other than Yes blocks the order and returns the message
							// without the question text.
							if (r != DialogResult.Yes)
								return msgText;
						}
					}
				}
				return _utils.ValidateAllControls(this, ref ok);
			}
		}


		void IOrderForm.UpdateForm()
		{
			using (MultilevelStopwatch.StartGuardian(Utils.Stopwatch, "FrmCashCarry.UpdateForm()"))
			{
				if (ParentFrmOrder != null)
				{
					// The symbol caption names the leg for the current side: Buy is paired with
					// financiate reversion and Sell with financiate.
					switch (ParentFrmOrder.OrderSide)
					{
						case OrderSide.Buy:
							lblSymbol.Text = string.Format("{0} ({1}/{2})", Resources.FutureIndex12, Resources.Buy.ToLower(), Resources.FinanciateReversion.ToLower());
							break;
						case OrderSide.Sell:
							lblSymbol.Text = string.Format("{0} ({1}/{2})", Resources.FutureIndex12, Resources.Sell.ToLower(), Resources.Financiate.ToLower());
							break;
						default:
							lblSymbol.Text = Resources.FutureIndex12;
							break;
					}
					// The stock list always takes the side opposite to the future order.
					_frmIndexStocks.IndexSide = Utils.Inv(ParentFrmOrder.OrderSide);
					UpdateFormula();
				}
			}
		}

		void IOrderForm.TicketClosed()
		{			
		}

		void IOrderForm.NewVirtualOrder()
		{
			// Resets the shared field state, re-prepares the book-depth combo and puts the first
			// focus on the symbol when the form is activated.
			_utils.NewVirtualOrder();
			_utils.PrepareCmbBookDepth(cmbBookDepth);
			FocusFirstControlOnActivate( cmbSymbol );
		}

		private System.Windows.Forms.TextBox txtMaxReplacement;
		private System.Windows.Forms.Label lblMaxReplacement;
		private System.Windows.Forms.Button btnCalendar;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.CheckBox chkAutoWorkDays;
		private System.Windows.Forms.NumericUpDown nudWorkDays;
		private System.Windows.Forms.Label lblOrderQty;
		private System.Windows.Forms.Label lblWorkDays;
		/// <summary>
		/// Backs _errorValidator and the TimeUpdate error display.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Label lblSymbol;
		private System.Windows.Forms.ComboBox cmbSymbol;
		private System.Windows.Forms.ComboBox cmbClient;
		private System.Windows.Forms.Label lblRate;
		private System.Windows.Forms.Label lblClient;
		private System.Windows.Forms.TextBox txtRate;
		private System.Windows.Forms.Timer tmTimeUpdate;
		private System.Windows.Forms.ComboBox cmbBookDepth;
		private System.Windows.Forms.Label lblBookDepth;
		private System.Windows.Forms.NumericUpDown nudOrderQty;
		private System.Windows.Forms.NumericUpDown nudDifference;
		private System.Windows.Forms.Label lblDifference;
		private System.Windows.Forms.NumericUpDown nudPartialQty;
		private System.Windows.Forms.Label lblPartialQty;
		private System.Windows.Forms.CheckBox chkJumpCorrectQty;
		private System.Windows.Forms.NumericUpDown nudMaxJumpPercent;
		private System.Windows.Forms.Label lblMaxJumpPercent;
		private System.Windows.Forms.Label lblFormulaTitle;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.FlowLayoutPanel flpFormula;
		private System.Windows.Forms.Label lblMktDiff;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.FlowLayoutPanel flpBuy;
		private System.Windows.Forms.Label lblCurFut;
		private System.Windows.Forms.Label lblCurFutInfo;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.FlowLayoutPanel flpSell;
		private System.Windows.Forms.Label lblCurInd;
		private System.Windows.Forms.Label lblCurIndInfo;
		private System.Windows.Forms.Label lblExecCondition;
		private System.Windows.Forms.Label label10;
		private LblSelCoef lblEstDiff;
		private System.Windows.Forms.CheckBox chkCompensateSigma;
		private System.Windows.Forms.Label lblBvspTheoreticalQty;
		private System.Windows.Forms.Label lblTheoreticalQtyBvsp;
		/// <summary>
		/// ValidateFields shows the null-symbol and duplicate-symbol errors on this panel.
		/// </summary>
		private System.Windows.Forms.Panel pnlIndexStocks;
		private System.Windows.Forms.Label lblDetachIndexStocks;
		private System.Windows.Forms.CheckBox chkInvert;
		private System.Windows.Forms.Label lblRateSource;
		private System.Windows.Forms.ComboBox cmbExecutionOption;
		private System.Windows.Forms.Label lblExecutionOption;
		private System.Windows.Forms.Label lblIndexCompDate;
		private System.Windows.Forms.PictureBox picIndexCompDate;
		private System.Windows.Forms.LinkLabel lnkLoadFromSite;
		private System.Windows.Forms.LinkLabel lnkUseFromSiteOrRobot;
		private System.Windows.Forms.Label lblIndexLoadedFromSite;
		private System.Windows.Forms.CheckBox chkAggressiveProclaim;
		private System.Windows.Forms.CheckBox chkFollowProclaim;
		private System.Windows.Forms.FlowLayoutPanel flpCheckboxes;
		private System.Windows.Forms.CheckBox chkIgnoreCumQuantity;
		private System.Windows.Forms.CheckBox chkUsePriority;
		private System.Windows.Forms.NumericUpDown nudMaxLostPoints;
		private System.Windows.Forms.Label lblMaxLostPoints;
		private System.Windows.Forms.Label lblMaxJumpPercent2;
		private System.Windows.Forms.NumericUpDown nudMaxJumpPercent2;
		private System.Windows.Forms.NumericUpDown nudLastPricePercentLimit;
		private System.Windows.Forms.Label lblLastPricePercentLimit;
		private System.Windows.Forms.NumericUpDown nudMaxLeftPercent;
		private System.Windows.Forms.Label lblMaxLeftPercent;
		/// <summary>
		/// Listed last in every layout column, so it sits below all of them.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel tlpFormula;
		private System.Windows.Forms.Panel pnlTheoricalQty;
		private System.Windows.Forms.FlowLayoutPanel flpFormulaTitle;
		private System.Windows.Forms.Panel pnlClient;
		private System.Windows.Forms.Panel pnlRate;
		private System.Windows.Forms.Panel pnlSymbol;
		private System.Windows.Forms.Panel pnlWorkDays;
		private System.Windows.Forms.Panel pnlPartialQty;
		private System.Windows.Forms.Panel pnlMaxReplacement;
		private System.Windows.Forms.Panel pnlOrderQty;
		private System.Windows.Forms.Panel pnlBookDepth;
		private System.Windows.Forms.Panel pnlDifference;
		private System.Windows.Forms.Panel pnlExecutionOption;
		private System.Windows.Forms.Panel pnlLastPricePercentLimit;
		private System.Windows.Forms.Panel pnlMaxJumpPercent2;
		private System.Windows.Forms.Panel pnlMaxJumpPercent;
		private System.Windows.Forms.Panel pnlMaxLeftPercent;
		private System.Windows.Forms.Panel pnlMaxLostPoints;
		private System.Windows.Forms.Panel pnlSuspendTime;
		private System.Windows.Forms.Label lblSuspendTime;
		private System.Windows.Forms.DateTimePicker dtpSuspendTime;
		private System.Windows.Forms.Panel pnlTimeSpan;
		private System.Windows.Forms.Label lblTimeSpan;
		private System.Windows.Forms.ComboBox cmbTimeSpan;
		private System.Windows.Forms.Panel pnlEndTime;
		private System.Windows.Forms.Label lblEndTime;
		private System.Windows.Forms.DateTimePicker dtpEndTime;
		private System.Windows.Forms.Panel pnlStartTime;
		private System.Windows.Forms.DateTimePicker dtpStartTime;
		private System.Windows.Forms.Label lblStartTime;
		private System.Windows.Forms.CheckBox chkUseExecutionStartTime;
		private System.Windows.Forms.Panel pnlChangeInterval;
		private System.Windows.Forms.Label lblChangeInterval;
		private System.Windows.Forms.NumericUpDown nudChangeInterval;
		private System.Windows.Forms.CheckBox chkResetOrder;
		private System.Windows.Forms.Panel pnlFormulaTitle;
		private System.Windows.Forms.FlowLayoutPanel flplIndexCompDate;
		/// <summary>
		/// Separate provider for _warningValidator and the OrderFormUtils warnings, so warnings are
		/// shown apart from errors.
		/// </summary>
		private System.Windows.Forms.ErrorProvider warningProvider;
		private System.Windows.Forms.CheckBox chkKeepAveragePrice;
		private System.Windows.Forms.CheckBox chkOnlyGoodForAuction;
		private System.Windows.Forms.CheckBox chkProclaim;
		private System.Windows.Forms.Panel pnlIntervalAdder;
		private System.Windows.Forms.NumericUpDown nudIntervalAdder;
		private System.Windows.Forms.Label lblIntervalAdder;
		private System.Windows.Forms.CheckBox chkOperateSymbol0;
		private System.Windows.Forms.Label lblApiResponseTime;
		private System.Windows.Forms.LinkLabel lblUpdateSite;
		private System.Windows.Forms.FlowLayoutPanel flpCoef2;
		private System.Windows.Forms.Label lblCoef2;
		private System.Windows.Forms.Button btnCoef2;
		private System.Windows.Forms.TextBox txtCoef2;
		private System.Windows.Forms.Panel pnlEndDate;
		private System.Windows.Forms.DateTimePicker dtpEndDate;
		private System.Windows.Forms.CheckBox chkEndDate;
		private System.Windows.Forms.CheckBox chkTwapEffect;
		private System.Windows.Forms.CheckBox chkUseFraction;
		private System.Windows.Forms.FlowLayoutPanel flpHedgeRatio;
		private System.Windows.Forms.Label lblHedgeRatio;
		private System.Windows.Forms.TextBox txtHedgeRatio;
		/// <summary>
		/// Resized by InitGridLayout for the basket-update and on-close layouts, using the height
		/// saved in _tlpIndexCompDateHeigh.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel tlpIndexCompDate;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.CheckBox chkSuspendSpreadClose;
	}
}
