/*
 * Fills a strategy order form from a VirtualOrder and exposes the form's state through IOrderForm.
 * Import copies order fields into controls, blanking a control when its value is zero, NaN or
 * double.MinValue, and then refreshes dependent controls and re-runs time validation.
 * EnableControl records each disabled control in the parent order form's DisabledControls
 * dictionary, which import later checks for FinancialLim, and then applies per-control handling.
 * Anything not handled there goes to the base class. ValidateFields runs the volume checks and the
 * price range grid before the general control validation, while Symbols and LegsDescription build
 * leg lists from the symbol combos.
 */
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.UiControls;

namespace LorraLin.Interface.Core
{
	partial class FrmVWap : FrmStrategyBase, IOrderForm
	{
		/// <summary>
		/// With EditedFields set, every order field is copied. Without it, the jump and partial
		/// quantities are copied only where the user has not changed them, and the price range grid
		/// and the trailing price-variation fields are copied in both cases. The method ends by
		/// refreshing dependent controls and validating the start and end times.
		/// </summary>
		void IOrderForm.ImportVirtualOrder(VirtualOrder vo, ImportOptions options)
		{
			var culture = im.Get<IFormatProvider>();

			var editedFields = (options & ImportOptions.EditedFields) != 0;
			// A nonzero VirtualOrderID marks an existing order; this only affects the price limit
			// check box under OnSchedule.
			var isEdition = vo.VirtualOrderID != 0;

			if (editedFields)
			{
				// The symbol is kept for the security lookup and for every PrintPrice call below,
				// so an order without symbols formats prices against the default symbol value.
				string symbol = "";
				if (vo.Symbols.Count >= 1)
				{
					symbol = vo.Symbols[0];
					cmbSymbol.Text = symbol;
					_utils.ResetProportionalQtys(cmbSymbol);
				}

			    // When a mini symbol exists, its panel is shown but locked read-only, and the
			    // check box is ticked only if the first mini symbol text is not empty.
			    if (vo.MiniSymbols != null && vo.MiniSymbols.Count >= 1)
			    {
			        var operate = Properties.Resources.OperateX0;
                    lblMiniSymbol.Text = vo.MiniSymbols[0];
			        lblOperate.Text = operate;
			        pnlMiniSymbol.Visible = true;
			        chkMiniSymbol.Checked = lblMiniSymbol.Text != string.Empty;
			        chkMiniSymbol.Enabled = false;
			        btnMiniSymbol.Enabled = false;
			        lblMiniSymbol.Enabled = false;
			        lblOperate.Enabled = false;
			    }
			    else
			    {
			        chkMiniSymbol.Checked = false;
			        pnlMiniSymbol.Visible = false;
			    }

			    if (vo.Rate != 0)
					txtRate.Text = vo.Rate.ToString("N6", culture);
				else
					txtRate.Text = "";

				// Non-cross strategies put the primary accounts in cmbClient and the second pair
				// in cmbClient2; cross strategies swap them. The primary pair needs a non-empty
				// string here, while the other tests accept an empty string.
				if (!IsCrossStrategy)
				{
					if (!string.IsNullOrEmpty(vo.BVSPAccount) || !string.IsNullOrEmpty(vo.BMFAccount))
					{
						// The account list and combo list are refreshed before SetClient so the
						// combo is searched against current accounts.
						_utils.UpdateClientAccounts();
						cmbClient.ForceUpdateList();
	                    cmbClient.SetClient( vo.BVSPAccount, vo.BMFAccount, Properties.Resources.ImportVirtualOrder);
					}

					if (vo.BVSPAccount2 != null || vo.BMFAccount2 != null)
					{
	                    _utils.AssignClientAccount(cmbClient2, vo.BVSPAccount2, vo.BMFAccount2, Properties.Resources.ImportVirtualOrder);
					}
				}
				else
				{
					if (vo.BVSPAccount != null || vo.BMFAccount != null)
					{
	                    _utils.AssignClientAccount(cmbClient2, vo.BVSPAccount, vo.BMFAccount, Properties.Resources.ImportVirtualOrder);
					}

					if (vo.BVSPAccount2 != null || vo.BMFAccount2 != null)
					{
	                    _utils.AssignClientAccount(cmbClient, vo.BVSPAccount2, vo.BMFAccount2, Properties.Resources.ImportVirtualOrder);
					}
				}

				if (vo.HedgeSymbols.Count >= 1)
				{
					cmbHedgeSymbol.Text = vo.HedgeSymbols[0];
				}

				// NaN and double.MinValue both mean the hedge ratio is unset, so the box is
				// blanked.
				if (!double.IsNaN(vo.DivisionTol) && vo.DivisionTol != double.MinValue)
					txtHedgeRatio.Text = vo.DivisionTol.ToString(culture);
				else
					txtHedgeRatio.Text = "";

				// The security is looked up once and reused by every IsValidPx check below.
				ISecurity sec = FeedDataMngr.GetSecurityBySymbolOrDefault(symbol);
				_utils.CheckSymbolType(cmbSymbol, cmbSymbolType);
				UiStrategy strategy = Strategy;

				// When the price is not valid, the check box still follows the strategy. Any
				// strategy other than OnSchedule ticks it, and an OnSchedule edit clears it. A new
				// OnSchedule order ticks it for NaN or any value above double.MinValue / 2, so
				// double.MinValue leaves it clear while -1e300 ticks it.
				if (_utils.IsValidPx(sec, vo.PriceLimit))
				{
					try
					{
						txtPriceLimit.Text = _utils.PrintPrice(symbol, vo.PriceLimit);
						chkPriceLimit.Checked = true;
					}
					catch (Exception ex)
					{
						throw new ApplicationException(string.Format("Can't assign PriceLimit='{0}' to NumericUpDown", vo.PriceLimit), ex);
					}
				}
				else
				{
					txtPriceLimit.Text = "";

					if (strategy != UiStrategy.OnSchedule)
					{
						chkPriceLimit.Checked = true;
					}
					else if (isEdition)
					{
						chkPriceLimit.Checked = false;
					}
					else
					{
						if (double.IsNaN(vo.PriceLimit))
							chkPriceLimit.Checked = true;
						else
							chkPriceLimit.Checked = vo.PriceLimit > double.MinValue / 2;

					}
				}

				// An empty WorkDays list passes 0, and SetWorkDays also gets the options
				// calculator for the trimmed symbol text.
				int workDays = 0;

				if (vo.WorkDays.Count >= 1)
				{
					workDays = vo.WorkDays[0];
				}

				_utils.SetWorkDays(nudWorkDays, chkAutoWorkDays, GetOptionsCalculator(cmbSymbol.Text.Trim()), workDays);

				if (vo.ChangeInterval != 0)
					txtChangeInterval.Text = vo.ChangeInterval.ToString("N0", culture);
				else
					txtChangeInterval.Text = "";

				if (vo.MaxVolumeParticipation != 0)
					txtMaxVolumePartic.Text = vo.MaxVolumeParticipation.ToString("N2", culture);
				else
					txtMaxVolumePartic.Text = "";

				if (vo.MinVolumeParticipation != 0)
					txtMinVolumePartic.Text = vo.MinVolumeParticipation.ToString("N2", culture);
				else
					txtMinVolumePartic.Text = "";

				// A zero limit blanks the box only when FinancialLim was not disabled, so text
				// placed by EnableControl survives the import.
				if (vo.FinancialLim != 0)
					txtFinancialLim.Text = _utils.PrintPrice(symbol, vo.FinancialLim);
				else if (!ParentFrmOrder.DisabledControls.ContainsKey("FinancialLim"))
					txtFinancialLim.Text = "";

				if (vo.OrderQty != 0)
					txtOrderQty.Text = vo.OrderQty.ToString("N0", culture);
				else
					txtOrderQty.Text = "";

				// PriceLimit2 fills the sniper start price under BestOfferSniper and the second
				// iceberg limit under Iceberg, while an invalid value clears only the iceberg box.
				var priceLimit2 = vo.PriceLimit2;

				if (_utils.IsValidPx(sec, priceLimit2))
				{
					if (Strategy == UiStrategy.BestOfferSniper)
						txtPriceStartSniper.Text = _utils.PrintPrice(symbol, priceLimit2);

					if (Strategy == UiStrategy.Iceberg)
						txtPriceLimit2Iceberg.Text = _utils.PrintPrice(symbol, priceLimit2);
				}
				else
				{
					txtPriceLimit2Iceberg.Text = "";
				}

				// Outside BestOfferSniper the start price comes from PriceStartSniper instead;
				// under BestOfferSniper with an invalid PriceLimit2 the start price box is left as
				// it was.
				if (Strategy != UiStrategy.BestOfferSniper)
				{
					if (!double.IsNaN(vo.PriceStartSniper))
						txtPriceStartSniper.Text = _utils.PrintPrice(symbol, vo.PriceStartSniper);
					else
						txtPriceStartSniper.Text = "";
				}


				if (!float.IsNaN(vo.QtdStartSniper))
					txtStartSniperQty.Text = vo.QtdStartSniper.ToString("N0", culture);
				else
					txtStartSniperQty.Text = "";

				// A NaN partial quantity leaves the existing text in place rather than clearing
				// it.
				if (!float.IsNaN(vo.PartQtdStartBOffer))
					txtPartQtdStartBOffer.Text = vo.PartQtdStartBOffer.ToString("N0", culture);

				chkResetQtdStartSniper.Checked = vo.ResetQtdStartSniper;

				// These check boxes are revealed when their value is true but are never hidden
				// here.
				if (chkResetQtdStartSniper.Checked)
				{
					chkResetQtdStartSniper.Visible = true;
				}

				if (_utils.IsValidPx(sec, vo.PriceAvgLimit))
					txtAvgPriceLimit.Text = _utils.PrintPrice(symbol, vo.PriceAvgLimit);
				else
					txtAvgPriceLimit.Text = "";

				// The cast to decimal throws for values outside the control's range, and the
				// wrapped exception carries the value.
				if (vo.DifferenceTol != double.MinValue && !double.IsNaN(vo.DifferenceTol) && Strategy != UiStrategy.Iceberg)
				{
					try
					{
						nudDifferenceTolBestOffer.Value = (decimal) vo.DifferenceTol;
						nudDifferenceTolBestOffer.ChangedByUser = true;
					}
					catch (Exception ex)
					{
						throw new ApplicationException(string.Format("Can't assign DifferenceTol='{0}' to NumericUpDown", vo.DifferenceTol), ex);
					}
				}

				// Iceberg shows DifferenceTol as a price in its own text box, and every other case
				// blanks that box.
				if ( vo.DifferenceTol != double.MinValue && !double.IsNaN(vo.DifferenceTol) && Strategy == UiStrategy.Iceberg)
					txtDifferenceTolIceberg.Text = _utils.PrintPrice(symbol, vo.DifferenceTol);
				else
					txtDifferenceTolIceberg.Text = "";

				_timeUpdate.Import(vo);
				chkAddDirect.Checked = vo.AddDirects;
				chkForceCompletion.Checked = vo.ForceCompletion;
				chkProclaim.Checked = vo.Proclaim;
				chkResetVolume.Checked = vo.ResetVolume;

				// The auction flag wins over the close-auction flag, and with neither set
				// CrossNone is selected.
				if (vo.OnlyGoodForAuction)
				{
					cmbOnlyGoodFor.SetSelectedItem(TimeInForce.Auction);
				}
				else if (vo.OnlyGoodForCloseAuction)
				{
					cmbOnlyGoodFor.SetSelectedItem(TimeInForce.AtClose);
				}
				else
				{
					cmbOnlyGoodFor.SetSelectedItem(TimeInForce.CrossNone);
				}

				chkJumpLimPrices.Checked = vo.JumpLimPrices;
				chkMaintainPrice.Checked = vo.MaintainPrice;
				chkProclaimOnlyBestOffer.Checked = vo.ProclaimOnlyBestOffer;
				chkParticipateOwnVolume.Checked = vo.ParticipateOwnVolume;
				chkAggressiveProclaim.Checked = vo.AggressiveProclaim;

				if (vo.AggressiveProclaim)
				{
					chkAggressiveProclaim.Visible = true;
				} 
				nudVwapInterval.Value = vo.VwapInterval;

				// A zero MaxReplacement leaves whatever text the box already had.
				if (vo.MaxReplacement != 0)
					txtMaxReplacement.Text = vo.MaxReplacement.ToString("N0", culture);

				// The first max-show quantity is formatted with the culture and parsed back, and
				// the check box is ticked only when that parsed value is nonzero.
				if (vo.MaxShows != null && vo.MaxShows.Count >= 1)
				{
					long maxShowQty = vo.MaxShows[0];
					string maxShowQtyString = maxShowQty.ToString("N0", culture);
					double maxShowQtyD = _utils.ParseDouble(maxShowQtyString);

					txtMaxShow.Text = maxShowQtyString;
					chkMaxShow.Checked = maxShowQtyD != 0;
				}
				else
				{
					txtMaxShow.Text = "";
					chkMaxShow.Checked = false;
				}

				// This quantity is formatted without the culture argument, so the current thread
				// culture applies.
				if (vo.JumpLimQtyTrades != 0)
					txtJumpLimQtyTrades.Text = vo.JumpLimQtyTrades.ToString("N0");
				else
					txtJumpLimQtyTrades.Text = "";

				chkIgnoreTunnel.Checked = vo.IgnoreTunnel;

				if (!string.IsNullOrEmpty(vo.QuoteID))
				{
					txtQuoteID.Text = vo.QuoteID;
				}
				else
				{
					txtQuoteID.Text = "";
				}

				txtQuoteDuration.Text = vo.QuoteDuration.ToString("N0", culture);
				chkShowSide.Checked = vo.ShowPrivateSide;
				chkShowQty.Checked = vo.ShowPrivateQuantity;
				chkShowPrice.Checked = vo.ShowPrivatePrice;
			}

			// Without EditedFields, a quantity the user has changed is kept. An empty JumpQtys
			// list sets Value to 0 on an enabled control and blanks the text on a disabled one.
			if ((editedFields || !nudJumpQty.ChangedByUser) )
			{
				if (vo.JumpQtys.Count >= 1)
				{
					nudJumpQty.Text = vo.JumpQtys[0].ToString("N0", culture);
				}
				else if (nudJumpQty.Enabled)
					nudJumpQty.Value = 0;
				else
					nudJumpQty.Text = "";
			}

			if ((editedFields || !nudPartialQty.ChangedByUser) )
			{
				if (vo.PartialQty != 0)
					nudPartialQty.Text = vo.PartialQty.ToString("N0", culture);
				else
					nudPartialQty.Text = "";
			}

			if ((editedFields || !nudPartialQty2.ChangedByUser) )
			{
				if (vo.PartialQty2 != 0)
					nudPartialQty2.Text = vo.PartialQty2.ToString("N0", culture);
				else
					nudPartialQty2.Text = "";
			}

			// For this target strategy value, the price range grid is rebuilt from the parallel
			// PriceLimits and MaxVolumeParticipations lists.
			if ((int) vo.TargetStrategy == 777)
			{
				ucPriceRange.ClearParams();

				// The row count is the longer list, and the shorter list's missing entries are
				// padded with double.MinValue.
				int nRows = Math.Max(vo.MaxVolumeParticipations.Count, vo.PriceLimits.Count);
				for (int i = 0; i < nRows; i++)
				{
					var priceLimit = vo.PriceLimits.Count > i ? vo.PriceLimits[i] : double.MinValue;
					var vol = vo.MaxVolumeParticipations.Count > i ? vo.MaxVolumeParticipations[i] : double.MinValue;

					// A last row (not the only row) whose price repeats the previous one gets
					// double.MinValue. For example, prices [10.5, 11.0, 11.0] with volumes [0.1,
					// 0.2, 0.3] give rows (10.5, 0.1), (11.0, 0.2) and (MinValue, 0.3).
					if (i == nRows - 1 && i != 0 && i < vo.PriceLimits.Count && vo.PriceLimits[i] == vo.PriceLimits[i - 1])
					{
						priceLimit = double.MinValue;
					}
					else
					{
						priceLimit = Math.Round(priceLimit, 5);
					}

					vol = Math.Round(vol, 5);

					ucPriceRange.AddParam(priceLimit, vol);
				}

				// The grid replaces the single price limit and sniper start price, so both boxes
				// are blanked.
				txtPriceLimit.Text = "";
				txtPriceStartSniper.Text = "";
			}

			chkAddSameBuySellPs.Checked = vo.AddSameBuySellPs;

			// The lock from _selfUpdate is held only for this one assignment and is released by
			// the using block.
			using(_selfUpdate.CreateLock())
				chkUseFraction.Checked = vo.UseFraction;

			if (vo.UseFraction)
			{
				chkUseFraction.Visible = true;
			}

			// Magnitudes up to 0.00001 count as zero and leave the box text unchanged.
			if (Math.Abs(vo.LastPriceMaxPercentVar) > 0.00001)
				txtLastPriceMaxPercentVar.Text = vo.LastPriceMaxPercentVar.ToString("N4", culture);

			if (!float.IsNaN(vo.LastPriceMaxIncVar))
			{
				txtLastPriceMaxIncVar.Text = vo.LastPriceMaxIncVar.ToString("N4", culture);
				LastPriceMaxIncVarVisible  = true;
			}
			else
			{
				txtLastPriceMaxIncVar.Text = "";
				LastPriceMaxIncVarVisible = false;
			}

			if (!float.IsNaN(vo.FirstTradeAsLimPrice))
			{
				// The value is stored as a fraction and shown as a percentage: 0.015 becomes 1.5
				// and prints as 1.5000 with N4.
				txtFirstTradeAsLimPrice.Text = (vo.FirstTradeAsLimPrice * 100f).ToString("N4", culture);
				FirstTradeAsLimPrice = true;
			}
			else
			{
				txtFirstTradeAsLimPrice.Text = "";
				FirstTradeAsLimPrice = false;
			}

			if (Math.Abs(vo.AskBidMaxPercentVar) > 0.00001)
			{
				txtAskBidMaxPercentVar.Text = vo.AskBidMaxPercentVar.ToString("N4", culture);
				AskBidMaxPercentVarVisible = true;
			}
			else
			{
				AskBidMaxPercentVarVisible = false;
			}

			// The last-price percent box is hidden only when it is empty and one of the other two
			// boxes has text. The ask/bid box is not cleared above, so any earlier text in it
			// still counts.
			if (txtLastPriceMaxPercentVar.Text == "" && (txtLastPriceMaxIncVar.Text != "" || txtAskBidMaxPercentVar.Text != ""))
				LastPriceMaxPercentVarVisible = false;
			else
				LastPriceMaxPercentVarVisible = true;

			// Dependent controls are refreshed after all fields are set, and the time validation
			// runs last on the imported times.
			_utils.UpdatePriceControlsFromSymbol(cmbSymbol);
			FocusFirstControlOnActivate(cmbSymbol);
			UpdateWorkDaysRateAndVwapPeriodControls();
			_timeUpdate.ValidateStartTime(null, null);
			_timeUpdate.ValidateEndTime(false);
		}

		/// <summary>
		/// Returns an error message, or whatever ValidateAllControls returns. The price range grid
		/// is validated only while its panel is visible, and its failure returns a fixed message
		/// before the other controls are checked.
		/// </summary>
		string IOrderForm.ValidateFields()
		{
			ValidateMinMaxVolParicTooNear();
			ValidateMinVolParicAndProclaim();

			if (pnlCondParams.Visible && !ucPriceRange.ValidateChildren())
			{
				return "Price range validation error";
			}

			bool allFieldsCorrect = true;
			return _utils.ValidateAllControls(this, ref allFieldsCorrect);
		}

		/// <summary>
		/// The check box flow panel is sized first, and then the grid layout is enabled and moved
		/// to its final positions.
		/// </summary>
		public override void LoadInterfaceInvisibleControls()
		{
			var panelAutoSize = new PanelAutoSize(flpCheckBoxes);

			panelAutoSize.UpdateSize();

			_gridLayout.Enabled = true;
			_gridLayout.MoveToFinalPositions();
		}

		/// <summary>
		/// The grid layout is enabled before base initialisation runs.
		/// </summary>
		public override void InitAfterShown()
		{
			_gridLayout.Enabled = true;
			base.InitAfterShown();
		}

		void IOrderForm.UpdateForm()
		{
            UpdateClientLabels();
            ValidateBestOfferSniperPriceLimit();
		}

		void IOrderForm.TicketClosed()
		{
		}

		public override void FocusFirstControlOnActivate()
		{
			FocusFirstControlOnActivate(cmbSymbol);
		}

		/// <summary>
		/// The disabled text is recorded or removed for any name, even ones this switch does not
		/// handle. Handled names return true, and other names defer to the base class.
		/// </summary>
		public override bool EnableControl(string controlName, string text, bool enabled)
		{
			if (!enabled)
			{
				ParentFrmOrder.DisabledControls[controlName] = text;
			}
			else
			{
			    ParentFrmOrder.DisabledControls.Remove(controlName);
			}

			switch (controlName)
			{
				case "Symbol":
					cmbSymbol.Enabled = enabled;
					lblSymbol.Enabled = enabled;
					cmbSymbol.Text = text;
					return true;
				case "HedgeSymbol":
					cmbHedgeSymbol.Enabled = enabled;
					lblHedgeSymbol.Enabled = enabled;
					cmbHedgeSymbol.Text = text;
					return true;
				case "OrderQty":
					txtOrderQty.Enabled = enabled;
					lblOrderQty.Enabled = enabled;
					txtOrderQty.Text = text;
					return true;
				case "FinancialLim":
					InputMask mfinLim = txtFinancialLim.Tag as InputMask;

					if (mfinLim != null)
						mfinLim.Enabled = false;

					lblFinancialLim.Enabled = enabled;
					txtFinancialLim.Enabled = enabled;
					txtFinancialLim.Text = text;
					return true;
				
				case "PriceLimit":
					InputMask mpriceLim = txtPriceLimit.Tag as InputMask;

					if (mpriceLim != null)
						mpriceLim.Enabled = false;

					// For the price limit, the enabled flag is not applied directly;
					// UpdatePriceLimitEnabled decides the state.
					UpdatePriceLimitEnabled();
					txtPriceLimit.Text = text;
					return true;
				case "MinVolumeParticipation0":
					InputMask mminVol = txtMinVolumePartic.Tag as InputMask;

					if (mminVol != null)
						mminVol.Enabled = false;

					lblMinVolumePartic.Enabled = enabled;
					txtMinVolumePartic.Enabled = enabled;
					// The volume participation boxes are blanked instead of showing the given
					// text.
					txtMinVolumePartic.Text = "";
					return true;
				case "MaxVolumeParticipation0":
					InputMask mmaxVol = txtMaxVolumePartic.Tag as InputMask;

					if (mmaxVol != null)
						mmaxVol.Enabled = false;

					// This flag is set to false whether the control is being enabled or disabled.
					_maxMinVolParticEnabled = false;
					lblMaxVolumePartic.Enabled = enabled;
					txtMaxVolumePartic.Enabled = enabled;
					txtMaxVolumePartic.Text = "";
					return true;
				case "StartTime":
					StartTimeEnabled = enabled;
					chkStartTime.Text = Properties.Resources.StartTimeTitle + " " + text;

					// A non-basket import resets the start picker to today, while a basket import
					// makes the picker show blank through a single-space custom format.
					if (!ParentFrmOrder.IsBasketImport)
					{
						dtpStartTime.Value = DateTime.Today;
					}
					else
					{
						dtpStartTime.Format = DateTimePickerFormat.Custom;
						dtpStartTime.CustomFormat = " ";
					}

					return true;
				case "EndTime":
					EndTimeEnabled = enabled;
					lblEndTime.Text = Properties.Resources.EndTimeTitle + " " + text;

					// With multiple end times outside a basket import, an end picker at today's
					// midnight moves forward 10,000,000 ticks, which is one second.
					if (text == VirtualOrderImporter.MULTIPLE)
					{
						if (!ParentFrmOrder.IsBasketImport)
						{
							DateTime today = DateTime.Today;
							if (dtpEndTime.Value == today) dtpEndTime.Value = today.AddTicks(10000000);
						}
						else
						{
							dtpEndTime.Format = DateTimePickerFormat.Custom;
							dtpEndTime.CustomFormat = " ";
						}
					}

					return true;
				case "EndDate":
					EndDateEnabled = enabled;
					chkEndDate.Text = Properties.Resources.EndDateTitle + " " + text;
					_timeUpdate.ForceCheckEndDate = true;

					// The end date picker is blanked only for multiple values during a basket
					// import.
					if (text == VirtualOrderImporter.MULTIPLE && ParentFrmOrder.IsBasketImport)
					{
						dtpEndDate.Format = DateTimePickerFormat.Custom;
						dtpEndDate.CustomFormat = " ";
					}

					return true;
				case "Client":
					lblClient.Enabled = enabled;
					cmbClient.Enabled = enabled;
					_utils.AssignClientAccount(cmbClient, text);
					cmbClient.Text = text;
					return true;
				case "Client2":
					lblClient2.Enabled = enabled;
					cmbClient2.Enabled = enabled;
					_utils.AssignClientAccount(cmbClient2, text);
					cmbClient2.Text = text;
					return true;
				case "ClientAccount":
					lblClient.Enabled = enabled;
					cmbClient.Enabled = enabled;
					// The text is inserted at the top of both client combos and selected, so each
					// call adds another item.
					cmbClient.Items.Insert(0, text);
					cmbClient.SelectedIndex = 0;
					cmbClient.Text = text;

					lblClient2.Enabled = enabled;
					cmbClient2.Enabled = enabled;
					cmbClient2.Items.Insert(0, text);
					cmbClient2.SelectedIndex = 0;
					cmbClient2.Text = text;
					return true;
				case "MaxShow":
					lblMaxShow.Enabled = enabled;
					txtMaxShow.Enabled = enabled;
					chkMaxShow.Enabled = enabled;
					txtMaxShow.Text = text;
					return true;
				case "JumpQty0":
					lblJumpQty.Enabled = enabled;
					nudJumpQty.Enabled = enabled;
					// Only the inner text box is cleared, so the control's Value is left as it
					// was.
					nudJumpQty.GetNumericUpDownTextBox().Text = "";
					return true;
				case "LastPriceMaxPercentVar":
					lblLastPriceMaxPercentVar.Enabled = enabled;
					txtLastPriceMaxPercentVar.Enabled = enabled;
					txtLastPriceMaxPercentVar.Text = text;

					lblLastPriceMaxIncVar.Enabled = enabled;
					txtLastPriceMaxIncVar.Enabled = enabled;
					txtLastPriceMaxIncVar.Text = text;
					return true;
				case "AskBidMaxPercentVar":
					lblAskBidMaxPercentVar.Enabled = enabled;
					txtAskBidMaxPercentVar.Enabled = enabled;
					txtAskBidMaxPercentVar.Text = text;
					return true;

				case "MaxTimeSpan":
					// Any listed time spans are removed before the given text is shown.
					cmbMaxTimeSpan.Items.Clear();
					cmbMaxTimeSpan.ResetText();
					lblMaxTimeSpan.Enabled = enabled;
					cmbMaxTimeSpan.Enabled = enabled;
					cmbMaxTimeSpan.Text = text;
					return true;
			}

			return base.EnableControl(controlName, text, enabled);
		}

		int IOrderForm.JumpQty
		{
			set
			{
				nudJumpQty.Value = value;
			}
		}

		/// <summary>
		/// The setter stores the raw value and prints it with N2 even when it is NaN or
		/// double.MinValue. It ticks the check box only for a real price and never clears it.
		/// </summary>
		public override double PriceLimit
		{
			get
			{
				return _priceLimit;
			}
			set
			{
				var culture = im.Get<IFormatProvider>();

				_priceLimit = value;
				txtPriceLimit.Text = value.ToString("N2", culture);

				if (!double.IsNaN(value) && value != double.MinValue)
				{
					chkPriceLimit.Checked = true;
				}
			}
		}

		/// <summary>
		/// The order is at market when the price limit check box is visible but unticked.
		/// </summary>
		public bool PriceLimitAtMarket
		{
			get
			{
				return chkPriceLimit.Visible && !chkPriceLimit.Checked;
			}
		}

		string IOrderForm.ClientAccount
		{
			set
			{
				_utils.AssignClientAccount(cmbClient, value);
			}
		}

		/// <summary>
		/// Cross strategies list the main symbol twice, and otherwise the hedge symbol is added
		/// when present. The setter reads only the first element, so First throws on an empty
		/// sequence.
		/// </summary>
		IEnumerable<string> IOrderForm.Symbols
		{
			get
			{
				if (IsCrossStrategy)
				{
					return new[] { cmbSymbol.Text, cmbSymbol.Text };
				}
				else if (!string.IsNullOrEmpty(cmbHedgeSymbol.Text))
				{
					return new[] { cmbSymbol.Text, cmbHedgeSymbol.Text };
				}
				else
				{
					return new[] { cmbSymbol.Text };
				}
			}

			set
			{
				cmbSymbol.Text = value.First();
			}
		}

		/// <summary>
		/// Only the main symbol's type is exposed, and the setter applies just the first entry.
		/// </summary>
		public List<SymbolType> SymbolTypes
		{
			get => new List<SymbolType> { cmbSymbol.SymbolType };
            set => cmbSymbol.SymbolType = ( SymbolType ) value.First();
        }

        /// <summary>
        /// The loaded order is fetched again from DataManager, and it counts as an edition when it
        /// has an OrderID or a non-empty OrderIDs list. For cross strategies, an edition with a
        /// hedge symbol describes both legs with the hedge symbol and otherwise with the main
        /// symbol, always the sell leg then the buy leg.
        /// </summary>
        IEnumerable<string> IOrderForm.LegsDescription
		{
			get
			{
				var frmOrder = ParentFrmOrder;
				VirtualOrder loadedVo = null;
				bool isEdition = false;

				if (frmOrder != null)
					loadedVo = frmOrder.LoadedVirtualOrder;

				if (loadedVo != null)
				{
					loadedVo = DataManager.GetVirtualOrder(loadedVo.VirtualOrderID); //this ensures to fetch the most updated copy
					isEdition = !string.IsNullOrEmpty(loadedVo.OrderID) || (loadedVo.OrderIDs != null && loadedVo.OrderIDs.Count != 0);
				}

				if (!IsCrossStrategy)
				{
					return Symbols;
				}
				else 
				{
					if (isEdition && !string.IsNullOrEmpty(cmbHedgeSymbol.Text))
					{
						return new[]
						{
							string.Format("{0} {1}", cmbHedgeSymbol.Text, Properties.Resources.Sell1),
							string.Format("{0} {1}", cmbHedgeSymbol.Text, Properties.Resources.Buy1),
						};
					}
					else
					{
						return new[]
						{
							string.Format("{0} {1}", cmbSymbol.Text, Properties.Resources.Sell1),
							string.Format("{0} {1}", cmbSymbol.Text, Properties.Resources.Buy1),
						};
					}
				}
			}
		}
	}
}
