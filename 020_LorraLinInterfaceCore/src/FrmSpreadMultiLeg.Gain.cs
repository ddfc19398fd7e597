/*
 * Drives the gain and stop parts of the multi-leg spread order form. It toggles the revert
 * tolerance, shows the profit or loss between the revert tolerance and the coefficient, and picks
 * the pay/receive title. It also validates the stop trigger, stop send and stop interval fields.
 * Gain recalculation goes through a self-update lock so that updates it causes do not re-enter it,
 * and calls from other threads are posted to the UI thread first. The stop interval and
 * suspend-close panels show only when the protocol features allow them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Robot.Strategy;
using LorraLin.Logging;

namespace LorraLin.Interface.Core
{
	internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
	{
		/// <summary>
		/// The checked state is flipped in code at the end, so a click denied for lack of revert
		/// coefficient permission leaves it as it was.
		/// </summary>
		private void chkRevertTol_Click(object sender, EventArgs e)
		{
			PermissionSet permissions = im.Get<PermissionSet>();
			if (!HasRevertCoefPermission(ProtocolVersion))
			{
				string text = string.Format(LorraLin.Interface.Core.Properties.Resources.FieldX0NotAllowedUserX1NoPermissionX2, lblRevertTol.Text, Config.User.TraderId, "Robot.Strategy.Spread.RevertCoefficient");
				Log.Error(LorraLin.Interface.Core.Properties.Resources.AlertShownToUser + text);
				MessageBox.Show(this, text, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
			{
				// Each effective leg in the fractionary segment adds a warning on the checkbox,
				// but the toggle below still happens.
				if (BlockGainSpreadOnFractionarySymbols())
				{
					int numEffectiveLegs = ucSymbolList.NumEffectiveLegs;
					for (int i = 0; i < numEffectiveLegs; i++)
					{
						UcSymbolList.LegControls legControls = ucSymbolList.Legs[i];
						IxnoZa.Structures.StockInfo info = DataManager.GetInfo(ucSymbolList.Legs[i].Symbol);
						if (info != null && info.MarketSegment == IxnoZa.Structures.MarketSegmentEF.Fractionary && info != null && info.MarketSegment == IxnoZa.Structures.MarketSegmentEF.Fractionary)
						{
							_warningValidator.ValidateError(chkRevertTol, string.Format(LorraLin.Interface.Core.Properties.Resources.RevertTolDisabledFractionary, lblRevertTolTitle.Text, legControls.cmbSymbol.Text));
						}
					}
				}
				chkRevertTol.Checked = !chkRevertTol.Checked;
			}
		}

		/// <summary>
		/// Resets _reversionGain to null, so it stays null when the revert panel is hidden, the
		/// strategy is not listed, or the tolerance does not parse. Example: tolerance 1.50 and
		/// coef 1.20, not inverted, give diff 0.30 (Profit); coef 1.60 gives -0.10, shown in bold
		/// firebrick as Loss.
		/// </summary>
		private void CalcGainFromDiff()
		{
			int numEffectiveLegs = ucSymbolList.NumEffectiveLegs;
			_reversionGain = null;
			double diff = double.NaN;
			double coef = _utils.ParseDouble(txtCoef.Text, double.MinValue);
			bool bold = false;
			Color forecolor = Color.Gray;
			if (RevertTolVisible)
			{
				IFormatProvider formatProvider = im.Get<IFormatProvider>();
				UiStrategy strategy = Strategy;
				if ((strategy == UiStrategy.SpreadMultiLeg || strategy == UiStrategy.MultiLegCross || strategy == UiStrategy.TwapMultileg || strategy == UiStrategy.TwapMultilegCross || strategy == UiStrategy.SpreadMultiLegCashRatio) ? true : false)
				{
					for (int i = 0; i < numEffectiveLegs; i++)
					{
						UcSymbolList.LegControls legControls = ucSymbolList.Legs[i];
						// Every leg reads the same tolerance and coefficient, so diff is the same
						// on each pass. Only the symbol used for formatting changes, and the last
						// leg's text is what remains.
						double revertTol = _utils.ParseDouble(txtRevertTol.Text, double.NaN);
						if (double.IsNaN(revertTol))
						{
							break;
						}
						diff = ((!Invert) ? (revertTol - coef) : (coef - revertTol));
						string text = Utils.PrintPriceDifference(legControls.cmbSymbol.Text, diff, formatProvider);
						_reversionGain = text;
						// Bold and colour are not reset inside the loop, so once a negative diff
						// is seen they stay set.
						if (!double.IsNaN(diff) && diff < 0.0)
						{
							bold = true;
							forecolor = Color.Firebrick;
						}
						Utils.SetFontBold(lblRevertInfo, bold);
						lblRevertInfo.ForeColor = forecolor;
						// A negative diff shows Loss unless chkInvert is checked; zero and
						// positive values show Profit.
						if (diff < 0.0 && !chkInvert.Checked && !double.IsNaN(diff))
						{
							lblRevertInfo.Text = LorraLin.Interface.Core.Properties.Resources.Loss + ":" + text;
							continue;
						}
						lblRevertInfo.Text = LorraLin.Interface.Core.Properties.Resources.Profit + ": " + text;
					}
				}
			}
		}

		/// <summary>
		/// Treats |dif| below 1e-5 as zero (gain 0, null title). Otherwise chkInvert flips the sign
		/// rule: dif -0.02 unchecked gives true != false, so Receive with gain 1; dif 0.02
		/// unchecked gives Pay with gain -1.
		/// </summary>
		private string GetPayReceiveTitle(double dif, out int gain)
		{
			if (Math.Abs(dif) < 1E-05)
			{
				gain = 0;
				return null;
			}
			if ((dif < 0.0) != chkInvert.Checked)
			{
				gain = 1;
				return "(" + LorraLin.Interface.Core.Properties.Resources.Receive3 + ")";
			}
			gain = -1;
			return "(" + LorraLin.Interface.Core.Properties.Resources.Pay3 + ")";
		}

		private void CalcGainFromDiffUnlessSelfUpdate_UI()
		{
			// Skips the update when the lock is already held, so changes made by the form itself
			// during a recalculation do not start another one.
			if (_selfUpdate.Locked)
			{
				return;
			}
			// Disposing the lock at the end of the using block releases it even if
			// CalcGainFromDiff throws.
			using (_selfUpdate.CreateLock())
			{
				CalcGainFromDiff();
			}
		}

		private void CalcGainFromDiffUnlessSelfUpdate_NonUI()
		{
			// Other threads post the work asynchronously, and only while the handle exists and the
			// form is not disposing; otherwise the update is dropped.
			if (base.InvokeRequired)
			{
				if (base.Created && !base.Disposing)
				{
					BeginInvoke(new DelegVoid(CalcGainFromDiffUnlessSelfUpdate_UI));
				}
			}
			else
			{
				CalcGainFromDiffUnlessSelfUpdate_UI();
			}
		}

		private void lblAboutStrategy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the help article that matches the strategy. SpreadMultiLeg and any unlisted
			// strategy share the default article, and both TWAP variants share one.
			switch (Strategy)
			{
			case UiStrategy.SpreadMultiLeg:
			default:
				System.Diagnostics.Process.Start("https://help.example/hc/pt-br/articles/5069049571483-Multileg");
				break;
			case UiStrategy.SpreadMultiLegStiff:
				System.Diagnostics.Process.Start("https://help.example/hc/pt-br/articles/5874384518811-Multileg-R%C3%ADgida");
				break;
			case UiStrategy.MultiLegCross:
				System.Diagnostics.Process.Start("https://help.example/hc/pt-br/articles/5069452053787-Cross-Multileg");
				break;
			case UiStrategy.TwapMultileg:
			case UiStrategy.TwapMultilegCross:
				System.Diagnostics.Process.Start("https://help.example/hc/pt-br/articles/5091827175067-Multileg-T-WAP-Cross-Multileg-T-WAP");
				break;
			case UiStrategy.SpreadMultiLegVol:
				System.Diagnostics.Process.Start("https://help.example/hc/pt-br/articles/5069224943899-Spread-Multileg-Skew-de-Vol");
				break;
			}
		}

		private void txtStopCoefTrigger_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// An empty stop clears any error on the trigger field.
			if (!StopFilled)
			{
				_errorValidator.ValidateSuccess(txtStopCoefTrigger);
				return;
			}
			SpreadStrategy strat = _strat;
			if (strat != null)
			{
				string controlLabel = lblStopCoefTrigger.Text;
				// The strategy comparer is turned into a validator comparison, which is inverted
				// when the revert tolerance is hidden.
				Validator.Compare compare = Validator.Conv(strat.Comparer);
				if (!RevertTolVisible)
				{
					compare = Validator.Inv(compare);
				}
				else if (IsLoaded)
				{
					// When loaded, the trigger must first pass against the revert tolerance; a
					// failure ends validation here.
					if (!_errorValidator.ValidateDoubleWithName(txtStopCoefTrigger, txtStopCoefTrigger.Text, controlLabel, compare, txtRevertTol.Text, lblRevertTol.Text))
					{
						return;
					}
					double coef = _coef;
					if (!double.IsNaN(coef))
					{
						IFormatProvider formatProvider = im.Get<IFormatProvider>();
						// A failure against the market coefficient only allows the error to be
						// bypassed instead of blocking.
						if (!_errorValidator.ValidateDoubleWithName(txtStopCoefTrigger, txtStopCoefTrigger.Text, controlLabel, compare, coef.ToString(formatProvider), LorraLin.Interface.Core.Properties.Resources.MarketCoef))
						{
							_errorValidator.SetAllowErrorBypass(txtStopCoefTrigger);
						}
					}
				}
				// When not loaded, the trigger is checked against the current coefficient, and a
				// failure adds the note that changes are only allowed when modifying the order.
				if (!IsLoaded && !_errorValidator.ValidateDoubleWithName(txtStopCoefTrigger, txtStopCoefTrigger.Text, controlLabel, compare, txtCoef.Text, lblCoef.Text))
				{
					_errorValidator.AppendError(txtStopCoefTrigger, LorraLin.Interface.Core.Properties.Resources.ChangeOnlyAllowedWhenModifyingOrder);
				}
			}
		}

		private void txtSpreadStopInterval_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The stop interval must be a whole number of at least 0.
			_errorValidator.ValidateIntWithName(txtSpreadStopInterval, txtSpreadStopInterval.Text, Validator.Compare.IsGreaterOrEqual, 0, lblSpreadStopInterval.Text);
		}

		private void txtStopCoefTrigger_TextChanged(object sender, EventArgs e)
		{
			bool intervalVisible = false;
			// The interval panel needs the stop checkbox checked, protocol support, and at least
			// one stop field filled.
			if (chkStopTol.Checked && ProtocolFeatures >= EFMsgs.Version.Features.SpreadStopInterval && (!string.IsNullOrEmpty(txtStopCoefSend.Text) || !string.IsNullOrEmpty(txtStopCoefTrigger.Text)))
				intervalVisible = true;
			flpSpreadStopInterval.Visible = (intervalVisible);
			flpSpreadStopInterval.Enabled = (intervalVisible);
		}

		private void dtpSuspendTime_ValueChanged(object sender, EventArgs e)
		{
			bool visible;
			if (ProtocolFeatures >= EFMsgs.Version.Features.SuspendSpreadClose)
			{
				// A time of exactly midnight (zero ticks) counts as no suspend time and hides the
				// panel.
				visible = dtpSuspendTime.Value.TimeOfDay.Ticks != 0;
			}
			else
				visible = false;
			flpSuspendSpreadClose.Visible = (visible);
		}

		private void txtStopCoefSend_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!StopFilled)
			{
				_errorValidator.ValidateSuccess(txtStopCoefSend);
			}
			else
			{
				// A filled stop send value only has to parse as a number; it is not compared with
				// anything.
				_errorValidator.ValidateDoubleWithName(txtStopCoefSend, txtStopCoefSend.Text, lblStopCoefSend.Text);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
