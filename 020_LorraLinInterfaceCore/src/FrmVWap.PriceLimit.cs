/*
 * Turns the price-limit, quantity, financial-limit and hedge fields into estimate labels, warnings
 * and validation results for the order form. UpdateEstimatedQtyAndVolume derives a volume from
 * quantity and a quantity from the financial limit. It stores the volume in _financialEstim, which
 * UpdateEstimatedHedgeQtyAndVolume then reads as a fallback, so the hedge update must run after
 * it. UpdatePriceLimitFeedback writes lblPxAlert before calling UpdatePriceLimitsAppearance,
 * because that method picks long or short titles from whether lblPxAlert is empty. The Validating
 * handlers report through _errorValidator, and some of them add or remove warnings on
 * ParentFrmOrder.UcWarning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using LorraLin.Common.Utils;
using System.Threading;
using System.Windows.Forms;
using IxnoZa.Structures;
using LorraLin.Logging;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.LocalServer;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
	partial class FrmVWap : FrmStrategyBase, IOrderForm
	{
		/// <summary>
		/// Recomputes every estimate label from the current field texts. Calls from another thread
		/// are re-queued with BeginInvoke and return at once, so the update then happens
		/// asynchronously on the UI thread.
		/// </summary>
		private void UpdateEstimatedQtyAndVolume()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new DelegVoid(UpdateEstimatedQtyAndVolume));
				return;
			}

			// Labels are cleared first so that any early return below leaves them blank rather
			// than showing stale figures.
			lblOrderQtyEstim.Visible = false;
			lblOrderQtyEstim.Text = "";
			lblFinancialLimEstim.Text = "";

			var sValue = im.Get<IStrategyValueRequest>();
			var svalue = sValue.GetStrategyValue(cmbSymbol.Text.Trim());
			// ParseDouble with a default of 0 means empty or unparseable text counts as zero,
			// which is what the "not filled" checks below rely on.
			var priceLimitTaget = _utils.ParseDouble(txtPriceLimit.Text, 0);
			double orderQty = _utils.ParseDouble(txtOrderQty.Text, 0);
			var FinanceLimit = _utils.ParseDouble(txtFinancialLim.Text, 0);
			var estim = "";

			// With neither quantity nor financial limit filled, the stored estimate is reset to
			// double.MinValue so the hedge estimate cannot reuse an old volume; it fails the
			// hedge's > 0.00001 check.
			if (orderQty < 0.00001 && FinanceLimit < 0.00001)
			{
				_financialEstim = double.MinValue;
			}

			if (svalue == null)
			{
				// Without market data, a volume is shown only when both price limit and quantity
				// are given: price 10.5 and quantity 200 give 2,100.00, tagged with the
				// price-limit abbreviation. The raw field value is multiplied here.
				if (priceLimitTaget != 0 && orderQty != 0)
				{
					var volume = priceLimitTaget * orderQty;
					estim = volume.ToString("N2") + " (" + Resources.PriceLimitAbrev6 + ")";
					lblFinancialLimEstim.Text = estim;
					_financialEstim = volume;

					UpdateEstimatedHedgeQtyAndVolume();
				}

				return;
			}

			var lastTradePrice = Utils.GetLastPrice(svalue);

			// A zero last price ends the update with the labels cleared; the interval info and the
			// later hedge update are skipped.
			if (lastTradePrice == 0)
				return;
			
			// Volume is first based on the last trade price, then replaced by a price-limit based
			// volume when a limit is filled.
			if (orderQty != 0) // cálculo de volume a partir da quantidade
			{
				string pricePerShareDescr;
				var volume = Utils.CalcVolume(cmbSymbol.Text.Trim(), lastTradePrice, orderQty, out pricePerShareDescr);

				var si = DataManager.GetInfoOrDefault(cmbSymbol.Text.Trim());
				var pi = DataManager.GetPriceInfo(cmbSymbol.Text.Trim());
				if (priceLimitTaget != 0)
				{
					// For percentage types the field holds an offset: 5 with a close of 20.00
					// gives 1.05 * 20.00 = 21.00, rounded to si.TickSizeDenominator decimal
					// places.
					if (_priceLimitType == PriceLimitTypeEnum.ByPercentageFromClosePrice)
					{
						priceLimitTaget = Math.Round(((1 + (priceLimitTaget / 100)) * pi.ClosePrice), si.TickSizeDenominator);
					}
					else if (_priceLimitType == PriceLimitTypeEnum.ByPercentageFromOpenPrice)
					{
						priceLimitTaget = Math.Round(((1 + (priceLimitTaget / 100)) * pi.OpenPrice), si.TickSizeDenominator);
					}

					volume = Utils.CalcVolume(cmbSymbol.Text.Trim(), priceLimitTaget, orderQty, out pricePerShareDescr);

					estim = Utils.PrintPrice(si, volume) + " (" + Resources.PriceLimitAbrev6 + ")";
				} else
				{
					estim = Utils.PrintPrice(si, volume);
				}
			
				lblFinancialLimEstim.Text = estim;

				// Non-BRL amounts get their currency code as a prefix. For USD, a dollar quote
				// from CheckSubscribeCurrency is scaled by 0.001 and multiplied into the volume to
				// show a BRL figure alongside.
				if (!string.IsNullOrEmpty(si.Currency) && si.Currency != "BRL")
				{
					estim = si.Currency + " " + estim;
					lblFinancialLimEstim.Text = estim;

					var strCurrency = si.Currency;
					if (strCurrency == "USD")
					{
						var usdValue = CheckSubscribeCurrency(si);
						if (usdValue != null)
						{
							var siUsd = DataManager.GetInfo(usdValue.securitySymbol);
							var value = Utils.GetLastPrice(usdValue);
							if (value != float.MinValue)
							{
								value *= 0.001f;

								var estimBRL = "BRL " + Utils.PrintPrice(si, volume * value);
								// When the conversion succeeds, the label shows the BRL amount
								// followed by lblFinancialLim's text, and the tooltip chains both
								// descriptions.
								lblFinancialLimEstim.Text = estimBRL + " / " + lblFinancialLim.Text;
								pricePerShareDescr = estimBRL + " // " + estim 
									+ Environment.NewLine + pricePerShareDescr + " * " + Utils.PrintPrice(siUsd, value) + " // " + pricePerShareDescr;
							}
						}
					}
				}

				// The stored estimate and the warning colour both use the volume before currency
				// conversion.
				_financialEstim = volume;
				toolTip.SetToolTip(lblFinancialLimEstim, pricePerShareDescr);
				UpdateCashQtyWarningColor(lblFinancialLimEstim, volume);
				UpdateEstimatedHedgeQtyAndVolume();
			}

			// cálculo de quantidade a partir de volume
			var fmt = im.Get<IFormatProvider>();

			// Quantity-label styling is reset before the financial-limit branch, which may mark it
			// red. Both branches can run in one call, so both estimates can be visible together.
			lblOrderQtyEstim.ForeColor = Color.Gray;
			lblOrderQtyEstim.SetBold(false);

			// Quantity from the financial amount is derived only when the limit is filled and its
			// box is enabled; the "volume" variable here holds a share quantity. Quantities below
			// 1 are shown with N4 instead of PrintQuantity.
			if (FinanceLimit != 0 && txtFinancialLim.Enabled)
			{
				string pricePerShareDescr;

				var volume = Utils.CalcQuantityFromVolume(cmbSymbol.Text.Trim(), lastTradePrice, FinanceLimit, out pricePerShareDescr);

				var si = DataManager.GetInfoOrDefault(cmbSymbol.Text.Trim());

				string qtyShares;
				if (volume >= 1)
					qtyShares = Utils.PrintQuantity(si, volume);
				else
					qtyShares = volume.ToString("N4", fmt);

				// Without fractional trading, the quantity is rounded to whole round lots. With
				// RoundLot 100, 1,260 gives round(12.6) = 13 lots = 1,300, which differs by more
				// than 1, so the label reads "1,300 (1,260)". If rounding gives zero lots (30 /
				// 100), one lot is used and the label turns red and bold.
				if (!Utils.IsVisible(chkUseFraction) || !chkUseFraction.Checked)
				{
					if (si.RoundLot > 1)
					{
						double qtyRounded = Math.Round(volume / si.RoundLot);
						if (qtyRounded > 0.00001)
						{
							qtyRounded *= si.RoundLot;
						}
						else
						{
							qtyRounded = si.RoundLot;
							lblOrderQtyEstim.ForeColor = Color.Red;
							lblOrderQtyEstim.SetBold(true);
						}

						if (Math.Abs(qtyRounded - volume) > 1)
						{
							qtyShares = Utils.PrintQuantity(si, qtyRounded) + " (" + qtyShares + ")";
						}

						// The rounding warning depends on the unrounded quantity being below 75,
						// whatever the lot size; at 75 or more it is removed.
						if (Math.Round(volume) < 75)
						{
							ParentFrmOrder.UcWarning.AddWarning(EXECUTE_QTY_ORDER_INSTEAD_QTY_FRAC, string.Format(Resources.ExecuteRoundInsteadFracQty, qtyRounded, Math.Round(volume)));
						}
						else
						{
							ParentFrmOrder.UcWarning.RemoveWarning(EXECUTE_QTY_ORDER_INSTEAD_QTY_FRAC);
						}
					}
				}

				// This test reads the checkbox without the visibility check used above. In
				// fractional mode a quantity below one share is flagged in red with a
				// zero-quantity warning, and the round-lot warning is always removed.
				if (chkUseFraction.Checked)
				{
					if (volume < 1)
					{
						lblOrderQtyEstim.ForeColor = Color.Red;
						lblOrderQtyEstim.SetBold(true);
						ParentFrmOrder.UcWarning.AddWarning(EXECUTE_QTY_ZERO,
							string.Format(Resources.ExecuteQtyZero, FinanceLimit));
					}
					else
					{
						ParentFrmOrder.UcWarning.RemoveWarning(EXECUTE_QTY_ZERO);
					}

					ParentFrmOrder.UcWarning.RemoveWarning(EXECUTE_QTY_ORDER_INSTEAD_QTY_FRAC);
				}
				else
				{
					ParentFrmOrder.UcWarning.RemoveWarning(EXECUTE_QTY_ZERO);
				}

				lblOrderQtyEstim.Text = qtyShares;
				lblOrderQtyEstim.Visible = true;

				toolTip.SetToolTip(lblOrderQtyEstim, pricePerShareDescr);

				if (orderQty == 0)
				{
					orderQty = volume;
				}
			}

			// An empty financial limit clears the zero-quantity warning, which only the branch
			// above can add.
			if (FinanceLimit == 0)
				ParentFrmOrder.UcWarning.RemoveWarning(EXECUTE_QTY_ZERO);

			UpdateIntervalInfo();

			UpdateEstimatedHedgeQtyAndVolume();
		}

		/// <summary>
		/// Shows how much of the hedge symbol matches the financial amount times the hedge ratio.
		/// It reads _financialEstim when the financial field is empty, so it depends on
		/// UpdateEstimatedQtyAndVolume having run first. It has no thread check of its own.
		/// </summary>
		private void UpdateEstimatedHedgeQtyAndVolume()
		{
			if (string.IsNullOrEmpty(txtHedgeRatio.Text) || string.IsNullOrEmpty(cmbHedgeSymbol.Text))
			{
				lblHedgeEstim.Visible = false;
				lblHedgeEstim.Text = "";
				return;
			}

			var fmt = im.Get<IFormatProvider>();

			var sValue = im.Get<IStrategyValueRequest>();
			var svalue = sValue.GetStrategyValue(cmbHedgeSymbol.Text.Trim());
			var hedgeValue = _utils.ParseDouble(txtHedgeRatio.Text, 0);
			var si = DataManager.GetInfoOrDefault(cmbHedgeSymbol.Text.Trim());

			// Without market data for the hedge symbol the label is hidden; a zero last price
			// below returns without touching it.
			if (svalue == null)
			{
				lblHedgeEstim.Visible = false;
				lblHedgeEstim.Text = "";
				return;
			}

			var lastTradePrice = Utils.GetLastPrice(svalue);

			if (lastTradePrice == 0)
				return;

			var cashQtyValue = 0.0;
			// Non-empty financial text wins even when it parses to zero, which then hides the
			// label. Example: 10,000 with ratio 0.5 gives a hedge amount of 5,000.
			if (!string.IsNullOrEmpty(txtFinancialLim.Text))
			{
				cashQtyValue = _utils.ParseDouble(txtFinancialLim.Text, 0);
			}
			else if (_financialEstim > 0.00001)
			{
				cashQtyValue = _financialEstim;
			}

			if (cashQtyValue < 0.00001 || hedgeValue < 0.00001)
			{
				lblHedgeEstim.Visible = false;
				lblHedgeEstim.Text = "";
				return;
			}

			var hedgeVolume = cashQtyValue * hedgeValue;

			string pricePerShareDescr;
			var volume = Utils.CalcQuantityFromVolume(cmbHedgeSymbol.Text.Trim(), lastTradePrice, hedgeVolume, out pricePerShareDescr);

			string qtyShares;
			if (volume >= 1)
				qtyShares = Utils.PrintQuantity(si, volume);
			else
				qtyShares = volume.ToString("N4", fmt);

			// The round-lot path mirrors the main estimate but never marks red, and recomputes the
			// amount from the rounded quantity. Otherwise the amount uses the floored quantity
			// (12.7 becomes 12), while the label keeps the unfloored quantity text.
			if (!UseFraction && si.RoundLot > 1)
			{
				double qtyRounded = Math.Round(volume / si.RoundLot);
				if (qtyRounded > 0.00001)
				{
					qtyRounded *= si.RoundLot;
				}
				else
				{
					qtyRounded = si.RoundLot;
				}

				if (Math.Abs(qtyRounded - volume) > 1)
				{
					qtyShares = Utils.PrintQuantity(si, qtyRounded);
				}

				hedgeVolume = Utils.CalcVolume(cmbHedgeSymbol.Text.Trim(), lastTradePrice, qtyRounded, out pricePerShareDescr);
			}
			else
			{
				hedgeVolume = Utils.CalcVolume(cmbHedgeSymbol.Text.Trim(), lastTradePrice, Math.Floor(volume), out pricePerShareDescr);
			}

			lblHedgeEstim.Text = string.Format(Resources.HedgeQtyAndCashQtyEstimate, qtyShares, Utils.PrintPrice(si, hedgeVolume));
			lblHedgeEstim.Visible = true;
		}

		/// <summary>
		/// Returns the dollar quote for USD securities, or null for other currencies or when
		/// DataManager finds no symbol. The symbol is added to the subscription, and values are
		/// requested only when AddSymbol reports a change, so repeated calls do not re-request. The
		/// quote itself may still be null until data arrives.
		/// </summary>
		private StrategyValue CheckSubscribeCurrency(StockInfo info)
		{
			var currency = info.Currency;
			if (currency == "USD")
			{
				var si = DataManager.GetShortesDol();
				if (si != null)
				{
					var sValue = im.Get<IStrategyValueRequest>();
					var change = sValue.AddSymbol(si.Symbol);
					if (change)
					{
						sValue.RequestStrategyValues();
					}

					return sValue.GetStrategyValue(si.Symbol);

				}
			}

			return null;
		}

		/// <summary>
		/// Scans configured thresholds from the highest index down and takes the first one the
		/// volume reaches, with 0.00001 tolerance. With levels [0, 50000, 100000, 500000], a volume
		/// of 120,000 matches index 2 and turns OrangeRed and bold. An index of 1 or more is bold.
		/// Only index 3 starts blinking; any other match stops the timer. Below every threshold, or
		/// with an empty list, the label is gray and regular.
		/// </summary>
		void UpdateCashQtyWarningColor(Label lbl, double volume)
		{
			var warningLevels = Config.User.CashQtyWarningLevels;

			for (int i = warningLevels.Count - 1; i >= 0; i--)
			{
				if (volume >= warningLevels[i] - 0.00001)
				{
					var mustBlink = false;
					lbl.Font = Utils.SetFontBold(lbl.Font, i >= (int) FrmVWap.CashQtyWarningLevel.Warning);

					switch (i)
					{
						case (int) FrmVWap.CashQtyWarningLevel.Normal:
						case (int) FrmVWap.CashQtyWarningLevel.Warning:
							lbl.ForeColor = Color.Black;
							break;
						case (int) FrmVWap.CashQtyWarningLevel.Red:
							lbl.ForeColor = Color.OrangeRed;
							break;
						case (int) FrmVWap.CashQtyWarningLevel.Blinking:
							// The blinking helper is created once and bound to the label from its
							// first call; later calls only reset its colours.
							if (_cashQtyBlinkingForeColor == null)
							{
								_cashQtyBlinkingForeColor = new BlinkingForeColor();
								_cashQtyBlinkingForeColor.Control = lbl;
							}

							mustBlink = true;
							_cashQtyBlinkingForeColor.Colors = new List<Color>(new[] { Color.OrangeRed, Color.Black });

							break;
					}

					if (_cashQtyBlinkingForeColor != null)
					{
						_cashQtyBlinkingForeColor.Timer.Enabled = mustBlink;
					}

					return;
				}
			}

			lbl.ForeColor = Color.Gray;
			lbl.Font = Utils.SetFontBold(lbl.Font, false);
		}

		/// <summary>
		/// The values are used as indices into Config.User.CashQtyWarningLevels, so their order
		/// must match that list.
		/// </summary>
		enum CashQtyWarningLevel
		{
			Normal = 0,
			Warning = 1,
			Red = 2,
			Blinking = 3
		}

		/// <summary>
		/// Opens the client dialog modally, with a target built from the parent order form's title.
		/// </summary>
		private void tsiPriceLimitExternalLink_Click(object sender, EventArgs e)
		{
			var form = new FrmDdeClient();
			form.Target = "Preço limite - " + this.ParentFrmOrder.Text;
			form.ShowDialog(this);
		}

		/// <summary>
		/// The price limit is disabled when the parent lists "PriceLimit" in DisabledControls or
		/// the strategy is Shortfall; only Shortfall also disables the type combo.
		/// </summary>
		private void UpdatePriceLimitEnabled()
		{
			var priceLimitEnabled = true;
			var priceLimitTypeEnabled = true;

			if (ParentFrmOrder != null
			    && ParentFrmOrder.DisabledControls != null
			    && ParentFrmOrder.DisabledControls.ContainsKey("PriceLimit"))
			{
				priceLimitEnabled = false;
			}

			if (Strategy == UiStrategy.Shortfall)
			{
				priceLimitEnabled = false;
				priceLimitTypeEnabled = false;
			}

			chkPriceLimit.Enabled = priceLimitEnabled;

			// When the checkbox is visible, the text box also needs it checked, while the checkbox
			// itself stays enabled.
			if (Utils.IsVisible(chkPriceLimit))
			{
				priceLimitEnabled = priceLimitEnabled && chkPriceLimit.Checked;
			}

			lblPriceLimit.ForeColor = priceLimitEnabled ? SystemColors.ControlText : SystemColors.GrayText;

			txtPriceLimit.Enabled = priceLimitEnabled;
			cmbPriceLimitType.Enabled = priceLimitTypeEnabled;
		}

		/// <summary>
		/// The long title is used only when lblPxAlert is empty and the price-limit checkbox, if
		/// this strategy has one, is checked. BestOfferSniper, and Iceberg with a tolerance filled,
		/// return early and skip the common title, sizing and market suffix below.
		/// </summary>
		private void UpdatePriceLimitsAppearance()
		{
			var hasPriceLimitChk = this.Strategy == UiStrategy.OnSchedule;
			var showLongTitle = this.lblPxAlert.Text.Length == 0 && (!hasPriceLimitChk || this.chkPriceLimit.Checked);

			switch (this.Strategy)
			{
				case UiStrategy.BestOfferSniper:

					if (showLongTitle)
					{
						lblPriceLimit.Text = Resources.PriceLimitBestOfferTitle;
					}
					else
					{
						lblPriceLimit.Text = Resources.PriceLimitBestOfferTitleAbrev8;
					}

					this.lblPriceStartSniper.Text = Resources.PriceLimitSniperTitle;
					lblPriceStartSniper.Enabled = true;
					txtPriceStartSniper.Enabled = true;
					this.lblPxAlert.MaximumSize = new Size(80, 1000000);
					return;

				case UiStrategy.BestOffer:
					// BestOffer enables the start-sniper price only when the protocol features
					// reach v1_02.
					var shouldBeEnabledStartSniper = this.ProtocolFeatures >= EFMsgs.Version.Features.v1_02;
					txtPriceStartSniper.Enabled = shouldBeEnabledStartSniper;
					lblPriceStartSniper.Enabled = shouldBeEnabledStartSniper;
					break;

				case UiStrategy.MarketOnReserved:
				case UiStrategy.MarketOnClose:
				case UiStrategy.MarketOnReservedParticipate:
					// Market-type strategies show the start-sniper row only when a maximum
					// participation volume is filled.
					var hasMaxVol = !StringUtils.IsNullOrWhiteSpace(this.txtMaxVolumePartic.Text);
					lblPriceStartSniper.Visible = hasMaxVol;
					lblPriceStartSniper.Enabled = hasMaxVol;
					txtPriceStartSniper.Visible = hasMaxVol;
					txtPriceStartSniper.Enabled = hasMaxVol;
					flpPriceStartSniper.Visible = hasMaxVol;
					break;

				case UiStrategy.Iceberg:
					if (this.txtDifferenceTolIceberg.Text.Length > 0 && this.txtDifferenceTolIceberg.Visible)
					{
						lblPriceLimit.Text = Resources.InitialPriceInc;
						return;
					}

					break;

				default:
					var hasStartSniperPx = HasStartSniperPx;
					lblPriceStartSniper.Enabled = hasStartSniperPx;
					txtPriceStartSniper.Enabled = hasStartSniperPx;
					break;
			}

			if (showLongTitle)
			{
				lblPriceLimit.Text = Resources.PriceLimitTitle;
			}
			else
			{
				lblPriceLimit.Text = Resources.PriceLimitAbrev6;	
			}

			this.lblPriceStartSniper.Text = Resources.StartSniperPxTitle;
			this.lblPxAlert.MaximumSize = new Size(90, 1000000);

			// On OnSchedule with the box unchecked, the title and its tooltip get the market order
			// type appended.
			if (hasPriceLimitChk && !this.chkPriceLimit.Checked)
			{
				this.lblPriceLimit.Text += " (" + Resources.OrdTypeMarket + ")";
				this.toolTip.SetToolTip(this.lblPriceLimit, this.lblPriceLimit.Text);
			}
		}

		/// <summary>
		/// Refreshes enablement, resolves the effective price limit, writes its percentage distance
		/// from the last trade into lblPxAlert, and finally updates the titles.
		/// </summary>
		private void UpdatePriceLimitFeedback()
		{
			var symbol = this.cmbSymbol.Text.Trim();
			var ver = ProtocolVersion;

			var priceLimitType = cmbPriceLimitType.GetSelectedItemOrDefault(PriceLimitTypeEnum.None); // tipo de preço limite para exibição de feedback

			// atualiza started
			UpdatePriceLimitEnabled();

			var priceOrVol = ""; // preço ou volume

			var priceLimit = double.MinValue;
			var plimit = double.MinValue;
			// double.TryParse uses the current culture; double.MinValue marks an empty or
			// unparseable limit.
			var sPriceLimit = !StringUtils.IsNullOrWhiteSpace(txtPriceLimit.Text) ? txtPriceLimit.Text : "";
			if (!double.TryParse(sPriceLimit, out plimit))
				plimit = double.MinValue;

			var side = OrderSide.Buy;
			if (ParentFrmOrder != null)
				side = ParentFrmOrder.Side;

			if (plimit != double.MinValue)
			{
				// For percentage types the absolute price comes from BuildVirtualOrder. MinValue
				// and MaxValue mean it could not be computed, and only a computed price is shown
				// in the alert.
				if (priceLimitType == PriceLimitTypeEnum.ByPercentageFromClosePrice
				    || priceLimitType == PriceLimitTypeEnum.ByPercentageFromOpenPrice)
				{
					var virtualOrder = ((IOrderForm)this).BuildVirtualOrder(ExportOptions.None);
					var fmt = im.Get<IFormatProvider>();

					if (virtualOrder.PriceLimit != double.MinValue && virtualOrder.PriceLimit != double.MaxValue)
					{
						priceLimit = virtualOrder.PriceLimit;
						priceOrVol = _utils.PrintPrice(cmbSymbol.Text, priceLimit);
					}
				}
				else
				{
					priceLimit = plimit;
				}
			}

			// Without a value service this returns before clearing the alert and updating
			// appearance.
			var sValue = im.Get<IStrategyValueRequest>();
			if (sValue == null)
				return;

			var svalue = sValue.GetStrategyValue(symbol);

			lblPxAlert.Text = "";
			if (svalue != null)
			{
				var closePx = DataManager.GetClosePrice(symbol);
				var lastPx = Utils.GetLastPrice(svalue);
				var lastPxIsValid = lastPx != 0;

				var refPx = 0.0;
				// With no last price the alert stays empty and appearance is not updated; the
				// close price is only used to log a warning.
				if (lastPxIsValid)
				{
					refPx = lastPx;
				}
				else
				{
					refPx = DataManager.GetClosePrice(symbol);

					if (refPx == double.MinValue)
					{
						Log.Warning("No reference price (Last or Close Price) exists for '{0}' when showing price alert.", symbol);
					}
					return;
				}

				var exceeds = false;

				lblPxAlert.Text = "";

				if (priceLimit != double.MinValue)
				{
					// A limit of 22 with a last price of 20 gives 10.0%, which is not flagged
					// because the test is strictly above 10; 22.2 gives 11% and turns red and
					// bold.
					var perc = ((priceLimit - lastPx) / lastPx) * 100.0;
					lblPxAlert.Text = String.Format(Resources.X0PercFromLastTradeAbrev4, perc.ToString("N1"));

					Log.Trace(
						"Price alert shown: {0} - LastPX={1}   ClosePx={2}   Price limit field={3}   Parsed or calc price={4}",
						lblPxAlert.Text,
						lastPx,
						closePx,
						txtPriceLimit.Text,
						priceLimit
					);

					if (perc > 10 || perc < -10)
					{
						exceeds = true;
						lblPxAlert.ForeColor = Color.Red;
						lblPxAlert.Font = Utils.SetFontBold(lblPxAlert.Font, true);
					}
					else
					{
						lblPxAlert.ForeColor = Color.Gray;
						lblPxAlert.Font = Utils.SetFontBold(lblPxAlert.Font, false);
					}
				}
				else
				{
					lblPxAlert.ForeColor = Color.Gray;
					lblPxAlert.Font = Utils.SetFontBold(lblPxAlert.Font, false);
				}

				// The computed price follows the percentage normally, but goes first when the
				// percentage is flagged.
				if (priceOrVol.Length != 0)
				{
					if (!exceeds)
					{
						if (lblPxAlert.Text.Length != 0)
							lblPxAlert.Text += " / ";

						lblPxAlert.Text += priceOrVol;
					}
					else
					{
						lblPxAlert.Text = priceOrVol + " / " + lblPxAlert.Text;
					}
				}
			}

			UpdatePriceLimitsAppearance();
		}

		/// <summary>
		/// When the box is disabled or there is no parent, only a market-order send is checked. It
		/// is rejected for a known exchange when the price-limit box is unchecked, unless the order
		/// comes from a basket import. OnSchedule also needs the AtMarket permission unless the
		/// text starts with "&lt;".
		/// </summary>
		private void txtPriceLimit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var info = DataManager.GetInfo(cmbSymbol.Text.Trim());

			var strategy = Strategy;

			if (!txtPriceLimit.Enabled || ParentFrmOrder == null)
			{
				if (info != null
					&& info.Exchange != Exchange.Unknown
					&& (ParentFrmOrder == null || !ParentFrmOrder.IsBasketImport)
					&& !chkPriceLimit.Checked
				)
				{
					_errorValidator.ValidateError(txtPriceLimit, Resources.CantSendX0ForX1,
						new object[] { Resources.OrdTypeMarket,
							Utils.ToControlText(Utils.GetExchangeName(info.Exchange)) });
					return;
				}

				if (!txtPriceLimit.Text.StartsWith("<")
				    && strategy == UiStrategy.OnSchedule)
				{
					var permSet = im.Get<PermissionSet>();
					var permAtMarket = "Robot.Strategy.OnSchedule.AtMarket";
					if (!permSet.Has(permAtMarket))
					{
						_errorValidator.ValidateError(txtPriceLimit, Resources.PermissionXRequired, permAtMarket);
						return;
					}
				}

				_errorValidator.ValidateSuccess(txtPriceLimit);
				return;
			}

			// These strategies require a price limit; Sniper and Iceberg accept either the price
			// limit or the average limit.
			switch (strategy)
			{
				case UiStrategy.DirectOrder:
				case UiStrategy.MarketOnOpen:
				case UiStrategy.OnSchedule:
				case UiStrategy.DirectOrderCross:
				case UiStrategy.SniperCrossOTD:
				case UiStrategy.InvisibleOrder:
					if (!_errorValidator.ValidateNotEmptyWithName(txtPriceLimit, txtPriceLimit.Text, lblPriceLimit.Text))
						return;

					break;

				case UiStrategy.Sniper:
				case UiStrategy.Iceberg:
					if (string.IsNullOrEmpty(txtPriceLimit.Text) && string.IsNullOrEmpty(txtAvgPriceLimit.Text))
					{
						_errorValidator.ValidateNotEmptyWithName(txtPriceLimit, txtPriceLimit.Text, lblPriceLimit.Text);
						return;
					}

					break;
			}

			// This switch reads the parent's strategy. For a loaded order, changing the limit by
			// more than 0.00001 while a manual order is still open adds a warning.
			switch (ParentFrmOrder.Strategy)
			{
				case UiStrategy.MarketOnClose:
				case UiStrategy.MarketOnReserved:
				case UiStrategy.MarketOnReservedParticipate:
				case UiStrategy.OnSchedule:
					if (_loadedVirtualOrder != null)
					{
						var vot = DataManager.GetBaseVirtualOrderItemFor(_loadedVirtualOrder.VirtualOrderID, 0);
						var oldLimit = _loadedVirtualOrder.PriceLimit;
						var newLimit = _utils.ParseDouble(txtPriceLimit.Text, oldLimit);

						if (vot != null)
						{
							var set = vot.GetLastOpenManualOrder();
							if (Math.Abs(oldLimit - newLimit) > 0.00001 && set != null)
							{
								ParentFrmOrder.UcWarning.AddWarning(PX_LIMIT_WITH_ACTIVE_SENT_ORDER,
									Resources.PxLimitWithActiveSentOrder);
							}
							else
							{
								ParentFrmOrder.UcWarning.RemoveWarning(PX_LIMIT_WITH_ACTIVE_SENT_ORDER);
							}
						}
					}
					break;
			}

			// Cross-field checks run next. A specific price must then be greater than 0 unless the
			// security allows negative prices; other types only need to be a number.
			ValidateBestOfferSniperPriceLimit();

			ValidateSecondPxField();

			ValidateAvgPriceLimit();

			if (PriceLimitType == PriceLimitTypeEnum.SpecificPrice)
			{
				if (_errorValidator.ValidateEmpty(txtPriceLimit)) return;

				var security = DataManager.GetSecurityOrDefault(cmbSymbol.Text);

				if (!security.AllowNegativePx)
				{
					_errorValidator.ValidateDoubleWithName(txtPriceLimit, txtPriceLimit.Text, Validator.Compare.IsGreater, 0.0, lblPriceLimit.Text);
				}
				else
				{
					_errorValidator.ValidateDoubleWithName(txtPriceLimit, txtPriceLimit.Text, lblPriceLimit.Text);
				}
			}
			else
			{
				_errorValidator.ValidateDoubleWithName(txtPriceLimit, txtPriceLimit.Text, lblPriceLimit.Text);
			}
		}

		private void txtPriceLimit2Iceberg_Validating(object sender, CancelEventArgs e)
		{
			ValidateDifferenceTolIceberg();
			
			ValidateChangeInterval();
			
			ValidateSecondPxField();
		}

		/// <summary>
		/// The second iceberg price must lie strictly beyond the first in the order's direction:
		/// higher for buys, lower for sells, with equality within 1e-10 rejected. For a buy at
		/// 10.00, 10.50 passes and 9.80 fails. An empty first price counts as 0, and unparseable
		/// second text becomes NaN and fails.
		/// </summary>
		private void ValidateSecondPxField()
		{
			double p1 = default(double);
			double p2 = default(double);

			if (!string.IsNullOrEmpty(txtPriceLimit.Text))
			{
				p1 = _utils.ParseDouble(txtPriceLimit.Text, double.NaN);
			}

			if (!string.IsNullOrEmpty(txtPriceLimit2Iceberg.Text))
			{
				p2 = _utils.ParseDouble(txtPriceLimit2Iceberg.Text, double.NaN);
			}

			var side = OrderSide;

			if (!string.IsNullOrEmpty(txtPriceLimit2Iceberg.Text))
			{
				if (side == OrderSide.Buy)
				{
					if (double.IsNaN(p2) || p1 > p2 || Math.Abs(p1 - p2) < 1e-10)
					{
						_errorValidator.ValidateDoubleWithName(txtPriceLimit2Iceberg, txtPriceLimit2Iceberg.Text, Validator.Compare.IsGreater, p1, lblPriceLimit2Iceberg.Text);
					}
					else
						_errorValidator.ValidateSuccess(txtPriceLimit2Iceberg);
				}
				else
				{
					if (double.IsNaN(p2) || p1 < p2 || Math.Abs(p1 - p2) < 1e-10)
					{
						_errorValidator.ValidateDoubleWithName(txtPriceLimit2Iceberg, txtPriceLimit2Iceberg.Text, Validator.Compare.IsLess, p1, lblPriceLimit2Iceberg.Text);
					}
					else
						_errorValidator.ValidateSuccess(txtPriceLimit2Iceberg);
				}
			}
			else
				_errorValidator.ValidateSuccess(txtPriceLimit2Iceberg);
		}

		private void txtAvgPriceLimit_Validating(object sender, CancelEventArgs e)
		{
			ValidateAvgPriceLimit();
		}

		/// <summary>
		/// For Sniper and Iceberg, filling both the price limit and the average limit is an error;
		/// every other case clears the field's error.
		/// </summary>
		private void ValidateAvgPriceLimit()
		{
			var strategy = this.Strategy;

			if (strategy == UiStrategy.Sniper || strategy == UiStrategy.Iceberg)
			{
				if (!string.IsNullOrEmpty(txtPriceLimit.Text) && !string.IsNullOrEmpty(txtAvgPriceLimit.Text))
				{
					_errorValidator.ValidateError(txtAvgPriceLimit,
						string.Format(
							LorraLin.Interface.Core.Properties.Resources.DoNotFillPxLimitAndPxAvgLimit,
							lblAvgPriceLimit.Text,
							lblPriceLimit.Text,
							Utils.GetStrategyName(this.Strategy))
						);
				}
				else
					_errorValidator.ValidateSuccess(txtAvgPriceLimit);
			}
			else
				_errorValidator.ValidateSuccess(txtAvgPriceLimit);
		}

		private void txtDifferenceTolIceberg_Validating(object sender, CancelEventArgs e)
		{
			ValidateDifferenceTolIceberg();
		}

		/// <summary>
		/// Only Iceberg is checked; for other strategies the field keeps its previous state. With a
		/// visible, filled second price the tolerance only needs to be positive. Otherwise it must
		/// be a multiple of MinPriceIncrement: with 0.01, 0.05 gives 5 and passes, 0.055 gives 5.5
		/// and fails, and unparseable text fails.
		/// </summary>
		private void ValidateDifferenceTolIceberg()
		{
			var si = DataManager.GetSecurityOrDefault(this.cmbSymbol.Text);

			double v = _utils.ParseDoubleOrMinValue(txtDifferenceTolIceberg.Text);
			var errorMsg = "";

			var strategy = ParentFrmOrder.Strategy;
			var inc = si.MinPriceIncrement;
			var modVal = v / inc;

			if (strategy == UiStrategy.Iceberg)
			{				
				if (!string.IsNullOrEmpty(txtPriceLimit2Iceberg.Text) && 
					Utils.IsVisible(txtPriceLimit2Iceberg))
				{
					_errorValidator.ValidateDoubleWithName(
						txtDifferenceTolIceberg, 
						txtDifferenceTolIceberg.Text, 
						Validator.Compare.IsGreater, 
						0, 
						lblDifferenceTolIceberg.Text);
					
					return;
				}

				if ((v == double.MinValue && !string.IsNullOrEmpty(txtDifferenceTolIceberg.Text))
					|| Math.Abs(modVal - Math.Round(modVal)) > 0.0001)
				{
					errorMsg = string.Format(
						Resources.ValueOfControlX1MustBeMultipleOfX2,
						txtDifferenceTolIceberg.Text,
						lblDifferenceTolIceberg.Text, si.MinPriceIncrement);
					_errorValidator.ValidateError(txtDifferenceTolIceberg, errorMsg);
				}
				else
					_errorValidator.ValidateSuccess(txtDifferenceTolIceberg);
			}
		}

		/// <summary>
		/// Each edit of the tolerance refreshes the increment fields and their help text.
		/// </summary>
		private void txtDifferenceTolIceberg_TextChanged(object sender, EventArgs e)
		{
			UpdateIncrementFieldsOnIceberg();
			UpdateIncrementFieldsHelp();
		}
	}
}
