/*
 * Keeps the spread-maker form's field visibility and label texts in step with the selected
 * strategy, spread method, leg symbols and checkboxes. UpdateFieldsVisibility shows or hides
 * panels and system-hideable fields for the strategy. UpdateBuyAndSellLabels rebuilds the leg
 * labels, stores the entry sides in _entrySide0/_entrySide1 and calls UpdateLabelsOnVolMethod to
 * name a put-option leg. UpdateFormulaFeedbacks reads those stored sides, the invert flag and the
 * _reversion* fields to build the formula, profit and cash texts and resize their panels, so it
 * shows the sides from the latest label update.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using Structures = IxnoZa.Structures;
using OrderSide = IxnoZa.Structures.OrderSide;
using System.Drawing;
using LorraLin.Common;
using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core {
	internal partial class FrmSpreadMaker : FrmStrategyBase, IOrderForm {
        /// <summary>
        /// Works from ParentFrmOrder.Strategy alone; the spread method and symbols play no part in
        /// what is shown or hidden here.
        /// </summary>
        private void UpdateFieldsVisibility() {
			var strategy = ParentFrmOrder.Strategy;
			var isSM = strategy == UiStrategy.SpreadStiff;
			var isSMC = strategy == UiStrategy.SpreadMakerCross;
			// Both volume variants share one flag, so buy-vol and sell-vol strategies get
			// identical visibility.
			var isSSV = strategy == UiStrategy.SpreadStiffBuyVol || strategy == UiStrategy.SpreadStiffSellVol;
			flpChangeInterval.Visible = isSM || isSMC;
			flpCoef2.Visible = isSM;
			flpClient2.Visible = isSMC;
			flpMaxExposure.Visible = isSMC;
			flpSigmaTol2.Visible = isSSV;
			// Hiddeable Fields
			if (isSM || isSMC || isSSV) {
				// These fields are hidden for all three strategy groups; the nested blocks below
				// then hide more for the volume variants and for SpreadMakerCross.
				SetControlSystemInvisible(_maxReplacementHc);
				SetControlSystemInvisible(_proclaimHc);
				SetControlSystemInvisible(_ignoredQtyHc);
				SetControlSystemInvisible(_compensateCoefHc);
				SetControlSystemInvisible(_execOnlyOnPriceHc);
				SetControlSystemInvisible(_onlyTopOfferHc);
				SetControlSystemInvisible(_followProclaimHc);
				SetControlSystemInvisible(_useLargerLotMarginHc);
				SetControlSystemInvisible(_notCancelProclaimOfferHc);
				SetControlSystemInvisible(_maintainPriceHc);
				SetControlSystemInvisible(_keepExtraOrderHc);
				SetControlSystemInvisible(_respectBookDepthHc);
				SetControlSystemInvisible(_proclaimExtraOrderHc);
				SetControlSystemInvisible(_agressiveProclaimHc);
				// Book depth stays visible for plain SpreadStiff but is hidden for the volume
				// variants here and for SpreadMakerCross further down.
				if (isSSV) {
					SetControlSystemInvisible(_bookDepthHc);
				}
				if (isSMC) {
					SetControlSystemInvisible(_keepAveragePriceHc);
					SetControlSystemInvisible(_spreadCloseIntervalHc);
					SetControlSystemInvisible(_priceLimitHcInv);
					SetControlSystemInvisible(_maxVolumeParticipationHc);
					SetControlSystemInvisible(_firstTradeAsLimPriceHc);
					SetControlSystemInvisible(_minQtyHc);
					SetControlSystemInvisible(_partialQtyHc);
					SetControlSystemInvisible(_spreadTwapEfafectHc);
					SetControlSystemInvisible(_bookDepthHc);
					SetControlSystemInvisible(_suspendTimeHc);
				}
			}
			else {
				// Any other strategy makes these sixteen fields visible again; fields hidden above
				// that are not on this list are left as they are.
				SetControlSystemVisible(_maxReplacementHc, true);
				SetControlSystemVisible(_proclaimHc, true);
				SetControlSystemVisible(_ignoredQtyHc, true);
				SetControlSystemVisible(_compensateCoefHc, true);
				SetControlSystemVisible(_execOnlyOnPriceHc, true);
				SetControlSystemVisible(_onlyTopOfferHc, true);
				SetControlSystemVisible(_followProclaimHc, true);
				SetControlSystemVisible(_useLargerLotMarginHc, true);
				SetControlSystemVisible(_notCancelProclaimOfferHc, true);
				SetControlSystemVisible(_maintainPriceHc, true);
				SetControlSystemVisible(_respectBookDepthHc, true);
				SetControlSystemVisible(_spreadCloseIntervalHc, true);
				SetControlSystemVisible(_maxVolumeParticipationHc, true);
				SetControlSystemVisible(_partialQtyHc, true);
				SetControlSystemVisible(_bookDepthHc, true);
				SetControlSystemVisible(_suspendTimeHc, true);
			}
		}

		/// <summary>
		/// Resets both entry sides to Buy/Sell and both leg labels to their defaults on every call,
		/// then changes them only when the method is smVol or smPow2 and exactly one leg is a put
		/// option.
		/// </summary>
		private void UpdateBuyAndSellLabels() {
			var isVol = false;
			var method = Method;
			var suffix0 = Resources.BuySecurity;
			var suffix1 = Resources.SellSecurity;
			_entrySide0 = Structures.OrderSide.Buy;
			_entrySide1 = Structures.OrderSide.Sell;
			if (method == Structures.SpreadMethod.smVol || method == Structures.SpreadMethod.smPow2) {
				string buy = Resources.Buy, sell = Resources.Sell;
				// The two tests exclude each other (each requires the other leg not to be an
				// option), so at most one put branch runs per call.
				if (SellIsOption && !BuyIsOption) {
					var optInfo = GetOptionInfo(cmbSellSymbol.Text);
					if (optInfo != null && optInfo.OptionType == Structures.PutOrCall.kPut) {
						isVol = true;
						// With the put on the sell-symbol leg, the first row's entry side becomes
						// Sell and its label says sell-put; _entrySide1 stays Sell.
						_entrySide0 = Structures.OrderSide.Sell;
						suffix0 = Resources.Security + " " + sell + " (" + Resources.OptionPut + ")";
						UpdateLabelsOnVolMethod(Structures.OrderSide.Sell, true);
					}
				}
				if (BuyIsOption && !SellIsOption) {
					var optInfo = GetOptionInfo(cmbBuySymbol.Text);
					if (optInfo != null && optInfo.OptionType == Structures.PutOrCall.kPut) {
						isVol = true;
						_entrySide0 = Structures.OrderSide.Buy;
						// With the put on the buy-symbol leg, _entrySide0 stays Buy and it is the
						// second row's label that is rewritten as buy-put.
						suffix1 = Resources.Security + " " + buy + " (" + Resources.OptionPut + ")";
						UpdateLabelsOnVolMethod(Structures.OrderSide.Buy, true);
					}
				}
			}
			// The won't-execute marker is added only when the leg checkbox is both visible and
			// unchecked; a hidden checkbox never adds it.
			if (!chkSellSymbol.Checked && chkSellSymbol.Visible)
				suffix1 += " (" + Resources.WontExecute6 + ")";
			if (!chkBuySymbol.Checked && chkBuySymbol.Visible)
				suffix0 += " (" + Resources.WontExecute6 + ")";
			string undSuffix1;
			// The underlying labels switch to a different resource text plus the marker rather
			// than appending to the normal one.
			if (!chkSellUndSymbol.Checked && chkSellUndSymbol.Visible)
				undSuffix1 = Resources.SellUndSymbolAbrev8 + " (" + Resources.WontExecute6 + ")";
			else
				undSuffix1 = Resources.SellUndSymbolAbrev16;
			string undSuffix0;
			if (!chkBuyUndSymbol.Checked && chkBuyUndSymbol.Visible)
				undSuffix0 = Resources.BuyUndSymbolAbrev8 + " (" + Resources.WontExecute6+ ")";
			else
				undSuffix0 = Resources.BuyUndSymbolAbrev16;
			// Lowercased defaults used in the adder, work-days and rate labels whenever no symbol
			// text can be used.
			string buyS = Resources.Buy.ToLower(), sellS = Resources.Sell.ToLower();
			string undBuyS = Resources.UnderlyingSecurityAbrev4.ToLower() + " " + Resources.Buy.ToLower(),
				undSellS = Resources.UnderlyingSecurityAbrev4.ToLower() + " " + Resources.Sell.ToLower();
			// A symbol replaces its default only if ParentFrmOrder exists, the control's key is
			// absent from DisabledControls and the combo holds text; otherwise the lowercased
			// default stays.
			if (ParentFrmOrder != null) {
				if (!ParentFrmOrder.DisabledControls.ContainsKey("BuySymbol")) {
					if (!string.IsNullOrEmpty(cmbBuySymbol.Text))
						buyS = cmbBuySymbol.Text.Trim();
				}
				if (!ParentFrmOrder.DisabledControls.ContainsKey("SellSymbol")) {
					if (!string.IsNullOrEmpty(cmbSellSymbol.Text))
						sellS = cmbSellSymbol.Text.Trim();
				}
				if (!ParentFrmOrder.DisabledControls.ContainsKey("BuyUndSymbol")) {
					if (!string.IsNullOrEmpty(cmbBuyUndSymbol.Text))
						undBuyS = cmbBuyUndSymbol.Text.Trim();
				}
				if (!ParentFrmOrder.DisabledControls.ContainsKey("SellUndSymbol")) {
					if (!string.IsNullOrEmpty(cmbSellUndSymbol.Text))
						undSellS = cmbSellUndSymbol.Text.Trim();
				}
			}
			lblBuySymbol.Text = suffix0;
			lblSellSymbol.Text = suffix1;
			lblBuyUndSymbol.Text = undSuffix0;
			lblSellUndSymbol.Text = undSuffix1;
			// When no put leg was found, this resets every side label to plain buy/sell, which
			// also clears put texts left by an earlier call.
			if (!isVol)
				UpdateLabelsOnVolMethod(Structures.OrderSide.Unknown, false);
			// Px adders
			lblBuyAdder.Text = Resources.AddToPxAbrev8 + " " + buyS;
			lblSellAdder.Text = Resources.AddToPxAbrev8 + " " + sellS;
			lblBuyUnderlyingAdder.Text = Resources.AddToPxAbrev8 + " " + undBuyS;
			lblSellUnderlyingAdder.Text = Resources.AddToPxAbrev8 + " " + undSellS;
			// These overwrite the work-days texts UpdateLabelsOnVolMethod has just set, so the
			// underlying work-days labels always name the underlying symbol or its default.
			lblBuyUndWorkDays.Text = Resources.WorkDaysAbrev8 + " " + undBuyS;
			lblSellUndWorkDays.Text = Resources.WorkDaysAbrev8 + " " + undSellS;
			// RateForSymbolPerYear is used as a composite format string, with the symbol name
			// filling its placeholder.
			lblBuyRate.Text = string.Format(Resources.RateForSymbolPerYear, buyS);
			lblSellRate.Text = string.Format(Resources.RateForSymbolPerYear, sellS);
			lblBuyUndRate.Text = string.Format(Resources.RateForSymbolPerYear, undBuyS);
			lblSellUndRate.Text = string.Format(Resources.RateForSymbolPerYear, undSellS);
		}

		/// <summary>
		/// With isVol true, side names the ordinary leg: its row keeps buy/sell wording while the
		/// opposite row is labelled with "put"; an Unknown side then changes nothing. With isVol
		/// false, side is ignored and both rows get their plain wording.
		/// </summary>
		private void UpdateLabelsOnVolMethod(Structures.OrderSide side, bool isVol) {
			string buy = Resources.Buy.ToLower(), sell = Resources.Sell.ToLower();
			// A literal, so the put labels read the same whichever resource culture is loaded.
			var op = "put";
			if (isVol) {
				if (side == Structures.OrderSide.Buy) {
					lblSellQty.Text = string.Format(Resources.LabelXQty, op);
					lblSellFinancial.Text = string.Format(Resources.LabelXCashQty, op);
					lblSellWorkDays.Text = string.Format(Resources.LabelXWorkDays, op);
					lblSellUndWorkDays.Text = string.Format(Resources.LabelXUndWorkDays, op);
					lblSellTol.Text = string.Format(Resources.LabelXTol, op);
					lblSellMissLegQty.Text = string.Format(Resources.LabelXMissLegQty, op);
					lblSellMaxVolumeParticipation.Text = string.Format(Resources.LabelXMaxVolumeParticipation, op);
					lblSellMaxPriceLimit.Text = string.Format(Resources.LabelXMaxPriceLimit, op);
					lblSellPriceLimit.Text = string.Format(Resources.LabelXPriceLimitMin, op);
					lblSellPartialMissLegQty.Text = string.Format(Resources.LabelXPartialMissLegQty, op);
					lblSellJumpQty.Text = string.Format(Resources.LabelXJumpQty, op);
					lblSellBookDepth.Text = string.Format(Resources.LabelXBookDepth, op);
					// Only when the buy leg is ordinary does the partial-quantity label name the
					// put; every other path names the sell side.
					lblPartialQty.Text = Resources.PlaceQty8 + " " + op;

					lblBuyQty.Text = string.Format(Resources.LabelXQty, buy);
					lblBuyFinancial.Text = string.Format(Resources.LabelXCashQty, buy);
					lblBuyWorkDays.Text = string.Format(Resources.LabelXWorkDays, buy);
					lblBuyUndWorkDays.Text = string.Format(Resources.LabelXUndWorkDays, buy);
					lblBuyTol.Text = string.Format(Resources.LabelXTol, buy);
					// Some labels use the BuyAbrev/SellAbrev resources instead of the lowercased
					// words, and in a put row they use "put" like the rest.
					lblBuyMissLegQty.Text = string.Format(Resources.LabelXMissLegQty, Resources.BuyAbrev);
					lblBuyMaxVolumeParticipation.Text = string.Format(Resources.LabelXMaxVolumeParticipation, Resources.BuyAbrev);
					lblBuyPriceLimit.Text = string.Format(Resources.LabelXPriceLimitMax, buy);
					lblBuyMinPriceLimit.Text = string.Format(Resources.LabelXMinPriceLimit, buy);
					lblBuyPartialMissLegQty.Text = string.Format(Resources.LabelXPartialMissLegQty, Resources.BuyAbrev);
					lblBuyJumpQty.Text = string.Format(Resources.LabelXJumpQty, buy);
					lblBuyBookDepth.Text = string.Format(Resources.LabelXBookDepth, buy);
				}
				else if (side == Structures.OrderSide.Sell) {
					lblBuyQty.Text = string.Format(Resources.LabelXQty, op);
					lblBuyFinancial.Text = string.Format(Resources.LabelXCashQty, op);
					lblBuyWorkDays.Text = string.Format(Resources.LabelXWorkDays, op);
					lblBuyUndWorkDays.Text = string.Format(Resources.LabelXUndWorkDays, op);
					lblBuyTol.Text = string.Format(Resources.LabelXTol, op);
					lblBuyMissLegQty.Text = string.Format(Resources.LabelXMissLegQty, op);
					lblBuyMaxVolumeParticipation.Text = string.Format(Resources.LabelXMaxVolumeParticipation, op);
					lblBuyPriceLimit.Text = string.Format(Resources.LabelXPriceLimitMax, op);
					lblBuyMinPriceLimit.Text = string.Format(Resources.LabelXMinPriceLimit, op);
					lblBuyPartialMissLegQty.Text = string.Format(Resources.LabelXPartialMissLegQty, op);
					lblBuyJumpQty.Text = string.Format(Resources.LabelXJumpQty, op);
					lblBuyBookDepth.Text = string.Format(Resources.LabelXBookDepth, op);
					lblPartialQty.Text = Resources.PlaceQty8 + " " + sell;

					lblSellQty.Text = string.Format(Resources.LabelXQty, sell);
					lblSellFinancial.Text = string.Format(Resources.LabelXCashQty, sell);
					lblSellWorkDays.Text = string.Format(Resources.LabelXWorkDays, sell);
					lblSellUndWorkDays.Text = string.Format(Resources.LabelXUndWorkDays, sell);
					lblSellTol.Text = string.Format(Resources.LabelXTol, sell);
					lblSellMaxPriceLimit.Text = string.Format(Resources.LabelXMaxPriceLimit, sell);
					lblSellPriceLimit.Text = string.Format(Resources.LabelXPriceLimitMin, sell);
					lblSellJumpQty.Text = string.Format(Resources.LabelXJumpQty, sell);
					lblSellBookDepth.Text = string.Format(Resources.LabelXBookDepth, sell);
					lblSellMissLegQty.Text = string.Format(Resources.LabelXMissLegQty, Resources.SellAbrev);
					lblSellMaxVolumeParticipation.Text = string.Format(Resources.LabelXMaxVolumeParticipation, Resources.SellAbrev);
					lblSellPartialMissLegQty.Text = string.Format(Resources.LabelXPartialMissLegQty, Resources.SellAbrev);
				}
			}
			else {
				lblBuyQty.Text = string.Format(Resources.LabelXQty, buy);
				lblBuyFinancial.Text = string.Format(Resources.LabelXCashQty, buy);
				lblBuyWorkDays.Text = string.Format(Resources.LabelXWorkDays, buy);
				lblBuyUndWorkDays.Text = string.Format(Resources.LabelXUndWorkDays, buy);
				lblBuyTol.Text = string.Format(Resources.LabelXTol, buy);
				lblBuyPriceLimit.Text = string.Format(Resources.LabelXPriceLimitMax, buy);
				lblBuyMinPriceLimit.Text = string.Format(Resources.LabelXMinPriceLimit, buy);
				lblBuyJumpQty.Text = string.Format(Resources.LabelXJumpQty, buy);
				lblBuyBookDepth.Text = string.Format(Resources.LabelXBookDepth, buy);
				lblBuyMissLegQty.Text = string.Format(Resources.LabelXMissLegQty, Resources.BuyAbrev);
				lblBuyMaxVolumeParticipation.Text = string.Format(Resources.LabelXMaxVolumeParticipation, Resources.BuyAbrev);
				lblBuyPartialMissLegQty.Text = string.Format(Resources.LabelXPartialMissLegQty, Resources.BuyAbrev);

				lblSellQty.Text = string.Format(Resources.LabelXQty, sell);
				lblSellFinancial.Text = string.Format(Resources.LabelXCashQty, sell);
				lblSellWorkDays.Text = string.Format(Resources.LabelXWorkDays, sell);
				lblSellUndWorkDays.Text = string.Format(Resources.LabelXUndWorkDays, sell);
				lblSellTol.Text = string.Format(Resources.LabelXTol, sell);
				lblSellMaxPriceLimit.Text = string.Format(Resources.LabelXMaxPriceLimit, sell);
				lblSellPriceLimit.Text = string.Format(Resources.LabelXPriceLimitMin, sell);
				lblSellJumpQty.Text = string.Format(Resources.LabelXJumpQty, sell);
				lblSellBookDepth.Text = string.Format(Resources.LabelXBookDepth, sell);
				lblSellMissLegQty.Text = string.Format(Resources.LabelXMissLegQty, Resources.SellAbrev);
				lblSellMaxVolumeParticipation.Text = string.Format(Resources.LabelXMaxVolumeParticipation, Resources.SellAbrev);
				lblSellPartialMissLegQty.Text = string.Format(Resources.LabelXPartialMissLegQty, Resources.SellAbrev);
				lblPartialQty.Text = Resources.PlaceQty8 + " " + sell;
			}
		}

		/// <summary>
		/// Returns null with gain 0 when the difference is within 0.00001 of zero. Otherwise a
		/// negative difference means receive (gain 1) and a positive one pay (gain -1), and
		/// chkInvert swaps the two: dif -2 unchecked gives "(Receive)" and 1, dif -2 checked gives
		/// the pay text and -1.
		/// </summary>
		private string GetPayReceiveTitle(double dif, out int gain) {
			if (Math.Abs(dif) < 0.00001) {
				gain = 0;
				return null;
			}
			if ((dif < 0) != chkInvert.Checked) {
				gain = 1;
				return "(" + Resources.Receive3 + ")";
			}
			gain = -1;
			return "(" + Resources.Pay3 + ")";
		}

		/// <summary>
		/// Builds the operator text, the formula, the profit line and the cash lines, resizes their
		/// panels, and signals only when the preview formula differs from the last one.
		/// </summary>
		private void UpdateFormulaFeedbacks() {
			var ip = im.Get<IFormatProvider>();
			var method = Method;
			string spreadOp;
			// Difference-type methods join the legs with "-", smXRatio and smX with "/", and any
			// other method with a comma.
			switch (method) {
				default: spreadOp = ", "; break;
				case Structures.SpreadMethod.smPow2:
				case Structures.SpreadMethod.smLinear:
				case Structures.SpreadMethod.smDollarNeutral:
				case Structures.SpreadMethod.smBetaAdj:
				case Structures.SpreadMethod.smBetaAdjBin:
				case Structures.SpreadMethod.smVarRatio:
				case Structures.SpreadMethod.smTracking:
				case Structures.SpreadMethod.smVol:
				case Structures.SpreadMethod.smWeighted: spreadOp = "-"; break;
				case Structures.SpreadMethod.smXRatio:
				case Structures.SpreadMethod.smX: spreadOp = "/"; break;
			}
			var entrySide0 = _entrySide0;
			var entrySide1 = _entrySide1;
			// Works on local copies so flipping both sides for display leaves the stored
			// _entrySide fields unchanged.
			if (RevertTolVisible) {
				entrySide0 = Utils.Inv(entrySide0);
				entrySide1 = Utils.Inv(entrySide1);
			}
			var str0 = Utils.GetSideAbreviation(entrySide0);
			var str1 = Utils.GetSideAbreviation(entrySide1);
			// A blank symbol leaves only the side abbreviation.
			if (cmbBuySymbol.Text.Trim().Length != 0)
				str0 += " " + cmbBuySymbol.Text.Trim();
			if (cmbSellSymbol.Text.Trim().Length != 0)
				str1 += " " + cmbSellSymbol.Text.Trim();
			var invert = Invert;
			// Invert swaps operand order: with str0 "A", str1 "B" and "-", the result is "A - B"
			// or, inverted, "B - A".
			string formula = !invert ? str0 + " " + spreadOp + " " + str1 : str1 + " " + spreadOp + " " + str0;
            lblStopInfo.Text = formula;
			// Each text row is given 13 pixels: the formula alone is 13, with a profit row 26, and
			// the panel ends 3 pixels below the label.
			int lines = 1;
			var revert = formula;
			var reversionGain = _reversionGain;
			if (reversionGain != null ) {
				lines++;
				string profit = Resources.Profit;
				revert += Environment.NewLine + profit + ": " + reversionGain;
			}
			lblRevertInfo.Text = revert;
			lblRevertInfo.Height = 13 * lines;
			flpRevertTol.Height = lblRevertInfo.Bottom + 3;
			// When _reversionCash is NaN or within 0.00001 of zero, revert still holds the
			// formula/profit text and that is what lblCashInfo0 receives.
			var r = _reversionCash;
			if (!double.IsNaN(r)) {
				if (r > 0.00001)
					revert = Resources.CashGain + " " +
					         Resources.Exit.ToLower() + ": " +
					         Utils.PrintPriceDifference(cmbBuySymbol.Text, cmbSellSymbol.Text, r, ip);
				else if (r < -0.00001)
					revert = Resources.CashLoss + " " +
					         Resources.Exit.ToLower() + ": " +
					         Utils.PrintPriceDifference(cmbBuySymbol.Text, cmbSellSymbol.Text, -r, ip);
			}
			lblCashInfo0.Text = revert;
			// The total goes to lblCashInfo0 if that is empty, otherwise to lblCashInfo1.
			r = _reversionCashGain;
			Label lbl;
			if (!double.IsNaN(r)) {
				lines++;
				if (String.IsNullOrEmpty(lblCashInfo0.Text))
					lbl = lblCashInfo0;
				else
					lbl = lblCashInfo1;
				// A gain, zero included, is shown grey and regular; a loss is negated to its
				// magnitude and shown firebrick and bold.
				if (r >= 0) {
					revert = Resources.CashGain;
					lbl.ForeColor = Color.Gray;
					Utils.SetFontBold(lbl, false);
				}
				else {
					r = -r;
					revert = Resources.CashLoss;
					lbl.ForeColor = Color.Firebrick;
					Utils.SetFontBold(lbl, true);
				}
				// When the total is not in lblCashInfo1, that label is reset to grey regular and
				// emptied so no stale styling or text remains.
				if (lbl != lblCashInfo1) {
					lblCashInfo1.ForeColor = Color.Gray;
					Utils.SetFontBold(lblCashInfo1, false);
				}
				revert = revert + " " + Resources.Total.ToLower() + ": " + Utils.PrintPriceDifference(cmbBuySymbol.Text, cmbSellSymbol.Text, r, ip);
				lbl.Text = revert;
				if (lbl != lblCashInfo1)
					lblCashInfo1.Text = "";
			}
			else
				lblCashInfo1.Text = "";
			// The cash panel height follows the last non-empty cash label plus 3 pixels.
			if (string.IsNullOrEmpty(lblCashInfo1.Text))
				flpCash.Height = lblCashInfo0.Bottom + 3;
			else
				flpCash.Height = lblCashInfo1.Bottom + 3;
			// The preview uses the untrimmed symbol text after a Buy1/Sell1 caption, or the bare
			// Buy/Sell word when the symbol is blank; it ignores entry sides and RevertTolVisible.
			string symDif0, symDif1;
			if (cmbBuySymbol.Text.Trim().Length > 0)
				symDif0 = Resources.Buy1 + " " + cmbBuySymbol.Text;
			else
				symDif0 = Resources.Buy;
			if (cmbSellSymbol.Text.Trim().Length > 0)
				symDif1 = Resources.Sell1 + " " + cmbSellSymbol.Text;
			else
				symDif1 = Resources.Sell;
			string preview;
			if (!invert)
				preview = string.Format("{0} {1} {2}", symDif0, spreadOp, symDif1);
			else
				preview = string.Format("{0} {1} {2}", symDif1, spreadOp, symDif0);
			// Comparing with the stored preview means repeated calls with the same symbols, method
			// and invert flag do not raise the signal again.
			if (preview != _formulaFeedback) {
				_formulaFeedback = preview;
				_updateCurSpreadLabel.Signal();
			}
		}
	}
}
