/*
 * Keeps a multileg spread order form's controls consistent with the chosen method, the strategy
 * and the server's protocol level. Event handlers either signal _updateEstCoefSignal so the
 * estimated coefficient is recomputed, or call the Update* helpers that set visibility and
 * enablement. Helpers that return bool report whether a panel's visibility flipped, and
 * CheckRedrawIsNeeded then repositions the grid layout. UpdateStrategy and GetStrategy build a
 * SpreadStrategy from the form's virtual order and cache it in _strat, which
 * txtRevertTol_Validating reads for its comparer. The static *Available methods decide, from
 * strategy, method and protocol alone, which fields a combination accepts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LorraLin.ClientServer;
using LorraLin.Logging;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Properties;
using LorraLin.Interface.Core.Robot;
using LorraLin.Interface.Core.Robot.Strategy;

namespace LorraLin.Interface.Core
{
	internal partial class FrmSpreadMultiLeg : FrmStrategyBase, IOrderForm
	{
		/// <summary>
		/// Builds a virtual order from the current form contents with no export options and asks
		/// GetStrategy for the matching strategy. If creation throws or yields something other than
		/// a SpreadStrategy, an empty MultilegStrategy is used instead, so _strat is non-null after
		/// this call.
		/// </summary>
		private void UpdateStrategy()
		{
			SpreadStrategy spreadStrategy = null;
			try
			{
				string description;
				spreadStrategy = this.GetStrategy(((IOrderForm)this).BuildVirtualOrder(ExportOptions.None), out description) as SpreadStrategy;
			}
			catch (Exception ex)
			{
				// The failure is logged with the parent order window's title and swallowed; the
				// still-null result then takes the fallback below.
				Log.Exception(Log.Level.Error, "Não foi possivel criar objeto Robot.Strategy para '{0}'.", ex, new object[]
				{
					base.ParentFrmOrder.Text
				});
			}
			if (spreadStrategy == null)
			{
				spreadStrategy = new MultilegStrategy(null);
			}
			this._strat = spreadStrategy;
		}

		private void cmbMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Programmatic changes made under the _selfUpdate lock must not cascade into strategy
			// switching and layout work.
			if (this._selfUpdate.Locked)
			{
				return;
			}
			this._updateEstCoefSignal.Signal();
			this.cmbMethod_Validating(null, null);
			this.UpdateColumns();
			this.UpdateLblTolerance();
			UiStrategy uiStrategy = this.Strategy;
			SpreadMethod method = this.Method;
			// For pure multileg strategies the method selects the UiStrategy variant: for example,
			// Cash maps to SpreadMultiLegCashDif, and any method not listed maps back to plain
			// SpreadMultiLeg. For other strategies uiStrategy stays as this.Strategy.
			if (Utils.IsPureMultileg(uiStrategy))
			{
				switch (method)
				{
				case SpreadMethod.Difference:
				case SpreadMethod.AutoSpreadMultiLegDi:
				case SpreadMethod.HighAndLow:
					uiStrategy = UiStrategy.SpreadMultiLegDif;
					break;
				case SpreadMethod.Cash:
					uiStrategy = UiStrategy.SpreadMultiLegCashDif;
					break;
				case SpreadMethod.Manual:
					uiStrategy = UiStrategy.SpreadMultiLegManualDif;
					break;
				case SpreadMethod.Volatility:
					uiStrategy = UiStrategy.SpreadMultiLegVol;
					break;
				case SpreadMethod.CashRatioMultileg:
					uiStrategy = UiStrategy.SpreadMultiLegCashRatio;
					break;
				case SpreadMethod.Fra:
					uiStrategy = UiStrategy.SpreadMultiLegFraDif;
					break;
				case SpreadMethod.RatePriceDifference:
					uiStrategy = UiStrategy.SpreadMultilegRatePriceDif;
					break;
				default:
					uiStrategy = UiStrategy.SpreadMultiLeg;
					break;
				}
			}
			// Uses the same rule as the rates column in UpdateColumns: Volatility, but not under
			// SwaptionsDI.
			bool visible = method == SpreadMethod.Volatility && this.Strategy != UiStrategy.SwaptionsDI;
			this.btnUpdateUndSymbols.Visible = visible;
			if (base.ParentFrmOrder != null)
			{
				// ForceStrategy is called only when the parent's strategy really differs from the
				// one derived above.
				if (base.ParentFrmOrder.Strategy != uiStrategy)
				{
					base.ParentFrmOrder.ForceStrategy(uiStrategy);
				}
				if (base.ParentFrmOrder.Visible)
				{
					base.ParentFrmOrder.CheckUpdateSimulExecButton();
				}
			}
			// Each helper is called into its own variable, so all three always apply their
			// visibility before the flags are ORed; a short-circuiting OR in a single expression
			// would skip the later helpers.
			bool redraw = this.UpdateEndDateVisibility();
			bool stopChanged = this.UpdateStopFields();
			bool revertChanged = this.UpdateRevertFields();
			this.UpdateMissLegPartial();
			this.CheckRedrawIsNeeded(revertChanged || stopChanged || redraw);
			this.InitHelp();
		}

		/// <summary>
		/// The WorkDays column shows only for Fra, Volatility and RatePriceDifference. Its setter
		/// and the rates setter are guarded by a comparison, so unchanged values are not
		/// reassigned. The QtyMult column is always hidden here.
		/// </summary>
		private void UpdateColumns()
		{
			bool visible = this.Method == SpreadMethod.Fra || this.Method == SpreadMethod.Volatility || this.Method == SpreadMethod.RatePriceDifference;
			if (this.ucSymbolList.WorkDaysVisible != visible)
			{
				this.ucSymbolList.WorkDaysVisible = visible;
			}
			this.ucSymbolList.WorkDays2Visible = (this.Strategy == UiStrategy.SwaptionsDI);
			this.ucSymbolList.QtyMultVisible = false;
			bool ratesVisible = this.Method == SpreadMethod.Volatility && this.Strategy != UiStrategy.SwaptionsDI;
			if (this.ucSymbolList.RatesVisible != ratesVisible)
			{
				this.ucSymbolList.RatesVisible = ratesVisible;
			}
		}

		/// <summary>
		/// The end-date controls show only for multileg or cross strategies other than
		/// SpreadMultiLegVol, with one of the five difference-style methods, at protocol version 92
		/// or later. Returns true only when flpEndDate's visibility flips, which callers use to
		/// request a layout redraw.
		/// </summary>
		private bool UpdateEndDateVisibility()
		{
			UiStrategy strategy = this.Strategy;
			bool visible = false;
			if (Utils.IsMultilegOrCross(strategy) && strategy != UiStrategy.SpreadMultiLegVol)
			{
				switch (this.Method)
				{
				case SpreadMethod.Difference:
				case SpreadMethod.AutoSpreadMultiLegDi:
				case SpreadMethod.Cash:
				case SpreadMethod.HighAndLow:
				case SpreadMethod.Manual:
					visible = (this.ProtocolVersion >= 92);
					break;
				}
			}
			bool changed = visible != this.flpEndDate.Visible;
			if (changed)
			{
				this.chkEndDate.Visible = visible;
				this.dtpEndDate.Visible = visible;
				this.flpEndDate.Visible = visible;
			}
			return changed;
		}

		/// <summary>
		/// As a side effect, caches the result in _strat when it is a SpreadStrategy. Any other
		/// strategy type is still returned, but leaves the previous _strat in place.
		/// </summary>
		private IStrategy GetStrategy(VirtualOrder vo, out string description)
		{
			IStrategy strategy = DataManager.GetStrategy(vo, out description);
			SpreadStrategy spreadStrategy = strategy as SpreadStrategy;
			if (spreadStrategy != null)
			{
				this._strat = spreadStrategy;
			}
			return strategy;
		}

		private void chkProclaim_CheckedChanged(object sender, EventArgs e)
		{
			// Book depth and max replacement follow the proclaim checkbox. The larger-lot margin
			// checkbox follows it only at robot-client protocol version 33 or later; below that it
			// is always disabled.
			this.ucSymbolList.BookDepthEnabled = this.chkProclaim.Checked;
			this.lblMaxReplacement.Enabled = this.chkProclaim.Checked;
			this.txtMaxReplacement.Enabled = this.chkProclaim.Checked;
			if (ClientManager.RobotClient.ProtocolVersion >= 33)
			{
				this.chkUseLargerLotMargin.Enabled = this.chkProclaim.Checked;
				return;
			}
			this.chkUseLargerLotMargin.Enabled = false;
		}

		private void FrmSpreadMultiLeg_Shown(object sender, EventArgs e)
		{
			this._utils.UpdateClientAccounts();
			base.AutoSize = true;
			base.FocusFirstControlOnActivate(this.ucSymbolList);
			this.CheckSuggestQtys();
			// The strategy is built last, after accounts, focus and suggested quantities have been
			// handled.
			this.UpdateStrategy();
		}

		private void btnPaste_Click(object sender, EventArgs e)
		{
			// The whole paste runs under the _selfUpdate lock, so handlers that check it ignore
			// the control changes the paste makes.
			using (this._selfUpdate.CreateLock())
			{
				Form topLevelForm = ControlUtils.GetTopLevelForm(base.ParentFrmOrder);
				bool topMost = topLevelForm.TopMost;
				// The top-level form's TopMost flag is cleared while the paste dialog is open and
				// is restored only if it was set before.
				if (topMost)
				{
					topLevelForm.TopMost = false;
				}
				// Strategy values and the change-to menu are refreshed only when the dialog
				// reports a successful paste.
				if (this.ucSymbolList.ShowPasteDialog(true))
				{
					this.UpdateStrategyValues(false);
					this.UpdateChangeToMenu();
				}
				if (topMost)
				{
					topLevelForm.TopMost = true;
				}
			}
		}

		private void chkCalculateBrokerage_CheckedChanged(object sender, EventArgs e)
		{
			// The handler does nothing at all unless brokerage and fee calculation is enabled in
			// the application configuration.
			if (!Config.Application.EnableBrokerageAndFeesCalculation)
			{
				return;
			}
			bool enabled = this.chkCalculateBvspBrokerage.Checked;
			this.lblBvspFee.Enabled = enabled;
			this.txtBvspFee.Enabled = enabled;
			this.lblBvspBrokerageDeduction.Enabled = enabled;
			this.txtBvspBrokerageDeduction.Enabled = enabled;
			this._updateEstCoefSignal.Signal();
		}

		private void txtBvspFee_TextChanged(object sender, EventArgs e)
		{
			// Fee edits reschedule the coefficient estimate, except while the form itself is
			// writing the controls.
			if (!this._selfUpdate.Locked)
			{
				this._updateEstCoefSignal.Signal();
			}
		}

		private void txtBvspBrokerageDeduction_TextChanged(object sender, EventArgs e)
		{
			if (!this._selfUpdate.Locked)
			{
				this._updateEstCoefSignal.Signal();
			}
		}

		private void lblEstDiff_MouseMove(object sender, MouseEventArgs e)
		{
			if (base.ParentFrmOrder != null)
			{
				base.ParentFrmOrder.Activate();
			}
			// The formula tooltip is switched on only once. A failure while activating it is
			// logged rather than propagated out of the mouse handler.
			if (!this.formulaToolTip.Active)
			{
				try
				{
					this.formulaToolTip.Active = true;
				}
				catch (Exception ex)
				{
					Log.Exception("Error activating Multileg Form ToolTip", ex);
				}
			}
		}

		private void chkInvert_CheckedChanged(object sender, EventArgs e)
		{
			// Inverting changes the estimate, the tolerance label and the tolerance titles, so all
			// three are refreshed.
			this._updateEstCoefSignal.Signal();
			this.UpdateLblTolerance();
			this.UpdateToleranceControls();
		}

		private void txtChangeInterval_TextChanged(object sender, EventArgs e)
		{
			this.UpdateMaxExposure();
		}

		private void UpdateMaxExposure()
		{
			// Max exposure is enabled only for MultiLegCross, with a change interval that is not
			// blank after trimming, at protocol version 100 or later. For example, an interval of
			// "  " trims to empty and disables it.
			bool enabled = this.Strategy == UiStrategy.MultiLegCross;
			bool maxExposureEnabled = this.txtChangeInterval.Text.Trim().Length != 0 & enabled && this.ProtocolVersion >= 100;
			this.lblMaxExposure.Enabled = maxExposureEnabled;
			this.txtMaxExposure.Enabled = maxExposureEnabled;
		}

		/// <summary>
		/// When every leg is a long-minus-short instrument, the invert box is locked to the side of
		/// the leg with the latest maturity. Example: legs maturing in January and July, with the
		/// July leg sold, leave it checked. On a tie the first such leg wins, because the
		/// comparison is strict. With no legs, allLongMinusShort stays true, so the box ends disabled and
		/// unchecked.
		/// </summary>
		private void CheckInvert()
		{
			bool allLongMinusShort = true;
			bool longIsSell = false;
			DateTime longMaturityDate = DateTime.MinValue;
			for (int i = 0; i < this.ucSymbolList.NumEffectiveLegs; i++)
			{
				UcSymbolList.LegControls legControls = this.ucSymbolList.Legs[i];
				string sym = legControls.cmbSymbol.Text.Trim();
				StockInfo info = DataManager.GetInfo(sym);
				if (!DataManager.IsLongMinusShort(info))
				{
					allLongMinusShort = false;
				}
				else if (info != null && info.MaturityDate > longMaturityDate)
				{
					longMaturityDate = info.MaturityDate;
					longIsSell = legControls.rbtSell.Checked;
				}
			}
			if (!allLongMinusShort)
			{
				this.chkInvert.Enabled = true;
				this.chkInvert.Text = Resources.InvertCoefficient;
			}
			else
			{
				this.chkInvert.Enabled = false;
				this.lblInvert.Text = Resources.Long + " - " + Resources.Short.ToLower();
				this._longSymbolIsSell = longIsSell;
				this.chkInvert.Checked = longIsSell;
			}
			Log.Trace("FrmSpreadMultiLeg - CheckInvert() - allDiOrFrc={0} longIsSell={1} longMaturityDate={2} chkInvert:[Text={3} Checked={4} Enabled={5}]", new object[]
			{
				allLongMinusShort,
				longIsSell,
				longMaturityDate,
				this.lblInvert.Text,
				this.chkInvert.Checked,
				this.chkInvert.Enabled
			});
		}

		private void nudPartialQty_ValueChanged(object sender, EventArgs e)
		{
			this._updateEstCoefSignal.Signal();
		}

		private void OnCmbMultiplierChanged(object sender, EventArgs e)
		{
			// The multiplier feeds the estimate only in the Manual method; other methods ignore
			// changes to it.
			if (this.Method != SpreadMethod.Manual)
			{
				return;
			}
			this._updateEstCoefSignal.Signal();
		}

		private void ucSymbolList_NumLegsChanged(object sender)
		{
			// A change in the leg count can change which legs are long-minus-short, so the invert
			// lock is derived again.
			this.CheckInvert();
		}

		private void ucSymbolList_QtyControlLeave(object sender, EventArgs e)
		{
			this.ValidateQtyProportions();
		}

		private void ucSymbolList_SymbolTextChanged(object sender, EventArgs e)
		{
			this.UpdateColumns();
			this.UpdatePartialQty();
			this.BlockGainSpreadOnFractionarySymbols();
		}

		private void UpdatePartialQty()
		{
			// The partial-quantity spinner steps by the smallest round lot among legs whose symbol
			// resolves. For example, lots of 100 and 5 give a step of 5.
			int smallestLot = int.MaxValue;
			foreach (UcSymbolList.LegControls legControls in this.ucSymbolList.EffectiveLegs)
			{
				StockInfo info = DataManager.GetInfo(legControls.cmbSymbol.Text);
				if (info != null && info.RoundLot < smallestLot)
				{
					smallestLot = info.RoundLot;
				}
			}
			int increment;
			// If no leg symbol resolves, smallestLot stays at int.MaxValue, and the user's default
			// round lot is used instead.
			if (smallestLot != int.MaxValue)
			{
				increment = smallestLot;
			}
			else
			{
				increment = Config.User.DefaultRoundLot;
			}
			if (this.nudPartialQty.Increment != (decimal)increment)
			{
				this.nudPartialQty.Increment = increment;
			}
		}

		private void UpdateChangeToMenu()
		{
			// Works out which exchanges the legs trade on. When the legs report neither exchange,
			// both are assumed, so both suffixed permissions get checked.
			bool bvsp;
			bool bmf;
			this._utils.GetSymbolTypesExchanges(out bvsp, out bmf);
			if (!bvsp && !bmf)
			{
				bvsp = (bmf = true);
			}
			PermissionSet permissionSet = this.im.Get<PermissionSet>();
			ToolStripMenuItem[] depthMenuItems = new ToolStripMenuItem[]
			{
				this.tsiChangeBookDepthToLess1,
				this.tsiChangeBookDepthTo0,
				this.tsiChangeBookDepthTo1,
				this.tsiChangeBookDepthTo2,
				this.tsiChangeBookDepthTo3,
				this.tsiChangeBookDepthTo4
			};
			// Array index i maps to book depth i - 1, so item 0 is depth -1 and item 5 is depth 4.
			// The generic permission is tried first, then the ".BVSP" and ".BMF" forms for the
			// exchanges in play. For example, i = 0 checks "Robot.Order.Proclaim.Pos-1" before its
			// suffixed forms.
			for (int i = 0; i <= 5; i++)
			{
				int bookDepth = i - 1;
				string permissionName = "Robot.Order.Proclaim.Pos" + bookDepth;
				bool allowed = permissionSet.Has(permissionName);
				if (!allowed & bvsp)
				{
					allowed = permissionSet.Has(permissionName + ".BVSP");
				}
				if (!allowed & bmf)
				{
					allowed = permissionSet.Has(permissionName + ".BMF");
				}
				depthMenuItems[i].Visible = allowed;
			}
		}

		private void multilegFormula_Resize(object sender, EventArgs e)
		{
			if (base.ParentFrmOrder != null)
			{
				// Resizing the formula area asks the parent window to schedule its own size
				// update.
				base.ParentFrmOrder.ScheduleUpdateSize();
			}
		}

		private void btnUpdateUndSymbols_Click(object sender, EventArgs e)
		{
			try
			{
				// For each leg still needing an underlying whose symbol info resolves, opens a
				// dialog that offers two kinds of choice. It can assign an existing underlying leg
				// whose symbol is among the leg's candidates, or create a new leg for a candidate
				// that no underlying leg carries yet. Any exception during the process is logged.
				this.ucSymbolList.ClearInvalidUnderlyings();
				// The working set starts with every leg. Legs that have an underlying, and the
				// legs serving as underlyings, are removed from it. What is left is the legs still
				// needing an underlying; underlyingLegs collects the legs already used as underlyings.
				HashSet<UcSymbolList.LegControls> legsNeedingUnderlying = new HashSet<UcSymbolList.LegControls>(this.ucSymbolList.EffectiveLegs);
				HashSet<UcSymbolList.LegControls> underlyingLegs = new HashSet<UcSymbolList.LegControls>();
				foreach (UcSymbolList.LegControls legControls in this.ucSymbolList.EffectiveLegs)
				{
					if (legControls.UnderlyingLeg != null)
					{
						legsNeedingUnderlying.Remove(legControls);
						legsNeedingUnderlying.Remove(legControls.UnderlyingLeg);
						underlyingLegs.Add(legControls.UnderlyingLeg);
					}
				}
				// This becomes true once any dialog has been shown. If none was, the user is told
				// that every leg already has an underlying.
				bool anyLegOffered = false;
				using (IEnumerator<UcSymbolList.LegControls> legEnumerator = legsNeedingUnderlying.GetEnumerator())
				{
					while (legEnumerator.MoveNext())
					{
						UcSymbolList.LegControls leg = legEnumerator.Current;
						StockInfo info = DataManager.GetInfo(leg.Symbol);
						if (info != null)
						{
							FrmMultiOptionMessageBox frmMultiOptionMessageBox = new FrmMultiOptionMessageBox();
							frmMultiOptionMessageBox.Title = FrmMain.Instance.Text;
							frmMultiOptionMessageBox.MainText = Resources.SelectOptionToCreateOrAssignUnderlying;
							frmMultiOptionMessageBox.SubText = string.Format(Resources.LegIdSideOfSymbol, leg.lblId.Text, Utils.GetSideName(leg.Side), leg.Symbol);
							// Candidates come from the info's underlying symbol, its BMF
							// underlying, its underlying index and its forced underlyings. The set
							// removes duplicates, so a symbol that appears in two of these sources
							// yields one option.
							HashSet<string> candidateSymbols = new HashSet<string>();
							if (!string.IsNullOrEmpty(info.UnderlyingSymbol))
							{
								candidateSymbols.Add(info.UnderlyingSymbol);
							}
							if (!string.IsNullOrEmpty(info.UnderlyingSymbolBMF))
							{
								candidateSymbols.Add(info.UnderlyingSymbolBMF);
							}
							if (!string.IsNullOrEmpty(info.UnderlyingIndex))
							{
								candidateSymbols.Add(info.UnderlyingIndex);
							}
							foreach (string item in info.ForcedUnderlyings)
							{
								if (!candidateSymbols.Contains(item))
								{
									candidateSymbols.Add(item);
								}
							}
							foreach (UcSymbolList.LegControls underlyingLeg in underlyingLegs)
							{
								if (candidateSymbols.Contains(underlyingLeg.Symbol))
								{
									frmMultiOptionMessageBox.AddOption(string.Format(Resources.AssignLegIdWithSymbol, underlyingLeg.lblId.Text, underlyingLeg.Symbol), null, underlyingLeg);
								}
							}
							using (HashSet<string>.Enumerator symbolEnumerator = candidateSymbols.GetEnumerator())
							{
								while (symbolEnumerator.MoveNext())
								{
									string sym = symbolEnumerator.Current;
									// Creation is offered only for candidates that no underlying
									// leg already carries. So each symbol appears as either an
									// assign option or a create option, never both.
									if (!underlyingLegs.Any((UcSymbolList.LegControls ul) => ul.Symbol == sym))
									{
										frmMultiOptionMessageBox.AddOption(string.Format(Resources.CreateUndSymbolX, sym), null, sym);
									}
								}
							}
							anyLegOffered = true;
							if (frmMultiOptionMessageBox.ShowDialog(this) != DialogResult.Cancel)
							{
								// The user data is a string for a create option and a LegControls
								// for an assign option; the two as-casts below therefore run
								// exactly one branch.
								object selectedItemUserData = frmMultiOptionMessageBox.SelectedItemUserData;
								string newSymbol = selectedItemUserData as string;
								if (newSymbol != null)
								{
									Log.Trace("UcSymbolList increasing NumLegs, underlying added.", new object[0]);
									this.ucSymbolList.NumLegs++;
									// After NumLegs grows, the new leg is taken to be the last
									// effective leg, and it receives the chosen symbol.
									int newLegIndex = this.ucSymbolList.NumEffectiveLegs - 1;
									UcSymbolList.LegControls newUnderlyingLeg = this.ucSymbolList.Legs[newLegIndex];
									newUnderlyingLeg.Symbol = newSymbol;
									leg.UnderlyingLeg = newUnderlyingLeg;
									// A newly created underlying joins underlyingLegs so later legs
									// sharing it are offered an assignment instead of a second
									// copy. Only underlyingLegs changes here, never the set being
									// enumerated.
									underlyingLegs.Add(newUnderlyingLeg);
									this.ucSymbolList.RefreshLegId(newLegIndex);
									this._utils.UpdateAutoWorkDays(newUnderlyingLeg.cmbSymbol, newUnderlyingLeg.nudWorkDays);
									this._utils.UpdateProportionalQtys(newUnderlyingLeg.cmbSymbol);
									if (newUnderlyingLeg.nudWorkDays.Value == -1m)
									{
										newUnderlyingLeg.nudWorkDays.Value = 0m;
									}
								}
								UcSymbolList.LegControls chosenLeg = selectedItemUserData as UcSymbolList.LegControls;
								if (chosenLeg != null)
								{
									leg.UnderlyingLeg = chosenLeg;
									this.ucSymbolList.RefreshLegId(chosenLeg);
								}
							}
						}
					}
				}
				if (!anyLegOffered)
				{
					MessageBox.Show(this, Resources.AllLegsHaveUndSymbolsAssigned, FrmMain.Instance.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				// The estimate is refreshed and the underlying links are validated even when every
				// dialog was cancelled.
				this._updateEstCoefSignal.Signal();
				this.ValidateUnderlyingLegs();
			}
			catch (Exception ex)
			{
				Log.Exception("Error assigning Multileg underlying", ex);
			}
		}

		private void UpdateClientLabel()
		{
			// For MultiLegCross, client 1 is the pivot and client 2 the opposite side. When the
			// first leg has a symbol and a known side, both labels get a side abbreviation plus
			// the symbol, with client 2 on the inverse side. Otherwise, outside cross, the first
			// label is just the client title.
			bool isCross = this.Strategy == UiStrategy.MultiLegCross;
			this.lblClient2.Text = Resources.Client + " 2 - " + Resources.Opposite;
			if (isCross)
			{
				this.lblClient.Text = Resources.Client + " 1 - " + Resources.Pivot;
				if (this.ucSymbolList.Legs.Count != 0)
				{
					UcSymbolList.LegControls legControls = this.ucSymbolList.Legs[0];
					string symbol = legControls.cmbSymbol.Text;
					OrderSide side = legControls.Side;
					if (side != OrderSide.Unknown && !string.IsNullOrEmpty(symbol))
					{
						string formatedSideAbreviation = Utils.GetSideAbreviation(side);
						string formatedSideAbreviation2 = Utils.GetSideAbreviation(Utils.Inv(side));
						this.lblClient.Text += string.Format(" ({0} {1})", formatedSideAbreviation, symbol);
						this.lblClient2.Text += string.Format(" ({0} {1})", formatedSideAbreviation2, symbol);
						return;
					}
				}
			}
			else
			{
				this.lblClient.Text = Resources.Client;
			}
		}

		private void UpdateSpreadCloseInterval()
		{
			bool visible = false;
			UiStrategy strategy = this.Strategy;
			// The close-interval controls show and are enabled for any strategy other than
			// MultiLegCross, at protocol version 69 or later.
			if (strategy != UiStrategy.MultiLegCross && this.ProtocolVersion >= 69)
			{
				visible = true;
			}
			this.lblSpreadCloseInterval.Visible = visible;
			this.lblSpreadCloseInterval.Enabled = visible;
			this.txtSpreadCloseInterval.Visible = visible;
			this.txtSpreadCloseInterval.Enabled = visible;
			this.flpCloseInterval.Visible = visible;
		}

		private void UpdateMissLegPartial()
		{
			bool visible = false;
			// The missed-leg partial column shows only for pure multileg with the seven listed
			// methods and a protocol features value of at least 105; Manual and
			// AutoSpreadMultiLegDi are excluded.
			if (Utils.IsPureMultileg(this.Strategy))
			{
				SpreadMethod method = this.Method;
				switch (method)
				{
				case SpreadMethod.Difference:
				case SpreadMethod.Volatility:
				case SpreadMethod.Cash:
				case SpreadMethod.HighAndLow:
				case SpreadMethod.Fra:
				case SpreadMethod.CashRatioMultileg:
				case SpreadMethod.RatePriceDifference:
					if ((int)this.ProtocolFeatures >= 105)
					{
						visible = true;
					}
					break;
				}
			}
			this.ucSymbolList.MissLegPartialVisible = visible;
		}

		private void cmbClient_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void txtAutoQtyCalculation_TextChanged(object sender, EventArgs e)
		{
		}

		private void chkProclaimExtraOrder_CheckedChanged(object sender, EventArgs e)
		{
			// The keep-extra-order panel needs all three conditions: the box checked, protocol
			// version 78 or later, and a strategy other than SpreadMultiLegStiff.
			this.flpKeepExtraOrder.Visible = (this.chkProclaimExtraOrder.Checked && this.ProtocolVersion >= 78 && this.Strategy != UiStrategy.SpreadMultiLegStiff);
		}

		private void chkFollowProclaim_CheckedChanged(object sender, EventArgs e)
		{
			// This checkbox and the larger-lot margin checkbox both feed the same larger-lot
			// feedback refresh.
			this.UpdateLargerLotFeedback();
		}

		private void chkUseLargerLotMargin_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateLargerLotFeedback();
		}

		private void txtFirstTradeAsLimPrice_TextChanged(object sender, EventArgs e)
		{
			// A first-trade limit price enables the jump-price panel and disables the per-leg
			// price fields. Prices already typed on effective legs are cleared, so the two ways of
			// pricing are not both filled. Emptying the field re-enables the leg prices.
			if (!string.IsNullOrEmpty(this.txtFirstTradeAsLimPrice.Text))
			{
				this.flpJumpLimPrices.Enabled = true;
				this.ucSymbolList.PriceEnabled = false;
				int numEffectiveLegs = this.ucSymbolList.NumEffectiveLegs;
				for (int i = 0; i < numEffectiveLegs; i++)
				{
					UcSymbolList.LegControls legControls = this.ucSymbolList.Legs[i];
					if (!string.IsNullOrEmpty(legControls.nudPrice.Text))
					{
						legControls.nudPrice.Text = "";
					}
				}
				return;
			}
			this.ucSymbolList.PriceEnabled = true;
		}

		private bool HasRevertCoefPermission(int protocolVersion)
		{
			// The answer comes solely from the user's permission set.
			PermissionSet permissionSet = this.im.Get<PermissionSet>();
			return permissionSet.Has("Robot.Strategy.Spread.RevertCoefficient");
		}

		private void UpdateToleranceControls()
		{
			UiStrategy strategy = this.Strategy;
			// Applies only to the four strategies from SpreadMultiLeg through SpreadMultiLeg + 3,
			// and to SpreadMultiLegCashRatio; other strategies keep their current labels. Text
			// that fails to parse counts as 0.
			if ((strategy >= UiStrategy.SpreadMultiLeg && strategy <= UiStrategy.SpreadMultiLeg + 3) || strategy == UiStrategy.SpreadMultiLegCashRatio)
			{
				double coef;
				if (!double.TryParse(this.txtCoef.Text, out coef))
				{
					coef = 0.0;
				}
				double revertTol;
				if (!double.TryParse(this.txtRevertTol.Text, out revertTol))
				{
					revertTol = 0.0;
				}
				this.lblStopCoefTrigger.Text = Resources.TriggerDifference;
				this.lblStopCoefSend.Text = Resources.StopDifference;
				this.lblSpreadStopInterval.Text = Resources.StopIntervalTitle;
				int gain;
				// The pay/receive title is derived from the negated revert tolerance. For example,
				// a tolerance of 0.5 asks for the title of -0.5.
				this.lblRevertTolTitle.Text = Resources.DiffAbrev + " " + Resources.ExitGain.ToLower() + " " + this.GetPayReceiveTitle(-revertTol, out gain) + this.InvComparerSymbolInsideParens;
			}
		}

		private bool UpdateRevertFields()
		{
			UiStrategy strategy = this.Strategy;
			SpreadMethod method = this.Method;
			int protocolVersion = this.ProtocolVersion;
			// Whether the field is available comes from RevertCoefAvailable. For the six
			// difference-style methods, protocol features up to 101 reapply the gain-spread block
			// on fractionary symbols. Without the permission, the controls are grayed out but stay
			// visible.
			bool visible = FrmSpreadMultiLeg.RevertCoefAvailable(strategy, method, protocolVersion);
			if (Utils.IsPureMultileg(this.Strategy))
			{
				switch (method)
				{
				case SpreadMethod.Difference:
				case SpreadMethod.AutoSpreadMultiLegDi:
				case SpreadMethod.Cash:
				case SpreadMethod.HighAndLow:
				case SpreadMethod.Manual:
				case SpreadMethod.CashRatioMultileg:
					if ((int)this.ProtocolFeatures <= 101)
					{
						this.BlockGainSpreadOnFractionarySymbols();
					}
					if (!this.HasRevertCoefPermission(protocolVersion))
					{
						this.chkRevertTol.ForeColor = Color.Gray;
						this.lblRevertTol.ForeColor = Color.Gray;
					}
					break;
				}
			}
			this.chkRevertTol.Visible = visible;
			this.lblRevertTol.Visible = visible;
			// A hidden field is unchecked, so a revert tolerance cannot stay active while it is
			// invisible.
			if (!visible)
			{
				this.chkRevertTol.Checked = false;
			}
			// The panel shows only when the field is both available and checked. The return value
			// reports whether the panel toggled, and the text box is editable only if
			// _revertDisabled is not set.
			visible &= this.chkRevertTol.Checked;
			bool changed = this.flpRevertTol.Visible != visible;
			if (changed)
			{
				this.flpRevertTol.Visible = visible;
			}
			this.txtRevertTol.Enabled = (visible && !this._revertDisabled);
			return changed;
		}

		private bool UpdateStopFields()
		{
			bool visible = false;
			// Uses the same availability rule as StopCoefAvailable, applied to the form's current
			// strategy and method.
			if (Utils.IsPureMultileg(this.Strategy))
			{
				switch (this.Method)
				{
				case SpreadMethod.Difference:
				case SpreadMethod.AutoSpreadMultiLegDi:
				case SpreadMethod.Cash:
				case SpreadMethod.HighAndLow:
				case SpreadMethod.Manual:
				case SpreadMethod.CashRatioMultileg:
					if (this.ProtocolFeatures >= EFMsgs.Version.Features.StopCoefOnMultileg)
					{
						visible = true;
					}
					break;
				}
			}
			if (this.chkStopTol.Visible != visible)
			{
				this.chkStopTol.Visible = visible;
				this.lblStopTol.Visible = visible;
			}
			if (!visible)
			{
				this.chkStopTol.Checked = false;
			}
			visible &= this.chkStopTol.Checked;
			// Either panel disagreeing with the target counts as a change, so both panels are
			// brought back in step.
			bool changed = visible != Utils.IsVisible(this.flpStopCoefTrigger) || visible != Utils.IsVisible(this.flpStopCoefSend);
			if (changed)
			{
				this.flpStopCoefSend.Visible = visible;
				this.flpStopCoefTrigger.Visible = visible;
			}
			bool intervalVisible = false;
			// The stop interval needs both stop panels visible, the SpreadStopInterval feature,
			// and text in at least one of the send and trigger fields.
			intervalVisible = (this.flpStopCoefSend.Visible && this.flpStopCoefTrigger.Visible && this.ProtocolFeatures >= EFMsgs.Version.Features.SpreadStopInterval && (!string.IsNullOrEmpty(this.txtStopCoefSend.Text) || !string.IsNullOrEmpty(this.txtStopCoefTrigger.Text)));
			this.flpSpreadStopInterval.Visible = intervalVisible;
			this.flpSpreadStopInterval.Enabled = intervalVisible;
			return changed;
		}

		private void CheckRedrawIsNeeded(bool redraw)
		{
			// The layout is enabled before its controls move to their final positions, and only
			// when a helper reported a visibility change.
			if (redraw)
			{
				this._gridLayout.Enabled = true;
				this._gridLayout.MoveToFinalPositions();
			}
		}

		private void txtRevertTol_TextChanged(object sender, EventArgs e)
		{
			// Once _revertInfoVisible is set, the info label is shown on any edit; nothing here
			// hides it again.
			if (this._revertInfoVisible)
			{
				this.lblRevertInfo.Visible = true;
			}
			this.CalcGainFromDiffUnlessSelfUpdate_NonUI();
			this.UpdateToleranceControls();
		}

		private void txtRevertTol_Validating(object sender, CancelEventArgs e)
		{
			// Hidden or disabled revert fields always validate as successful.
			if (!this.RevertTolVisible)
			{
				this._errorValidator.ValidateSuccess(this.txtRevertTol);
				return;
			}
			if (!this.txtRevertTol.Enabled)
			{
				this._errorValidator.ValidateSuccess(this.txtRevertTol);
				return;
			}
			SpreadStrategy strat = this._strat;
			// With no cached strategy there is no comparer, so validation is skipped and the
			// previous error state stays as it was.
			if (strat == null)
			{
				return;
			}
			// The tolerance is checked against the coefficient using the inverse of the strategy's
			// comparer.
			this._errorValidator.ValidateDoubleWithName(this.txtRevertTol, this.txtRevertTol.Text, this.lblRevertTolTitle.Text, Validator.Inv(Validator.Conv(strat.Comparer)), this.txtCoef.Text, this.lblCoef.Text);
		}

		private void chkRevertTol_CheckedChanged(object sender, EventArgs e)
		{
			// Visibility is recomputed first, so a redraw happens only when the panel actually
			// toggled.
			this.CheckRedrawIsNeeded(this.UpdateRevertFields());
			this.UpdateToleranceControls();
		}

		private void chkStopTol_CheckedChanged(object sender, EventArgs e)
		{
			this.CheckRedrawIsNeeded(this.UpdateStopFields());
		}

		internal static bool RevertCoefAvailable(UiStrategy strat, SpreadMethod method, int protocolVersion)
		{
			// Revert is available for pure multileg with the six difference-style methods at
			// protocol version 101 or later. Volatility, Fra and RatePriceDifference never
			// qualify.
			if (Utils.IsPureMultileg(strat))
			{
				switch (method)
				{
				case SpreadMethod.Difference:
				case SpreadMethod.AutoSpreadMultiLegDi:
				case SpreadMethod.Cash:
				case SpreadMethod.HighAndLow:
				case SpreadMethod.Manual:
				case SpreadMethod.CashRatioMultileg:
					return protocolVersion >= 101;
				}
			}
			return false;
		}

		internal static bool StopCoefAvailable(UiStrategy strat, SpreadMethod method, EFMsgs.Version.Features prot)
		{
			// Same strategy and method rule as RevertCoefAvailable, but gated on the
			// StopCoefOnMultileg feature instead of a version number.
			if (Utils.IsPureMultileg(strat))
			{
				switch (method)
				{
				case SpreadMethod.Difference:
				case SpreadMethod.AutoSpreadMultiLegDi:
				case SpreadMethod.Cash:
				case SpreadMethod.HighAndLow:
				case SpreadMethod.Manual:
				case SpreadMethod.CashRatioMultileg:
					return prot >= EFMsgs.Version.Features.StopCoefOnMultileg;
				}
			}
			return false;
		}

		internal static string CheckEndDateAvailable(UiStrategy strat, SpreadMethod method)
		{
			// Returns null when an end date is allowed. Otherwise it returns a formatted message
			// naming the end-date field and the strategy. Pure multileg and SpreadMultiLegStiff
			// with the five difference-style methods qualify.
			if (Utils.IsPureMultileg(strat) || strat == UiStrategy.SpreadMultiLegStiff)
			{
				switch (method)
				{
				case SpreadMethod.Difference:
				case SpreadMethod.AutoSpreadMultiLegDi:
				case SpreadMethod.Cash:
				case SpreadMethod.HighAndLow:
				case SpreadMethod.Manual:
					return null;
				}
			}
			return string.Format(Resources.FieldXNotAllowedToStrategyY, Resources.EndDateTitle, Utils.GetStrategyName(strat));
		}

		internal static bool CoefAvailable(UiStrategy strat, int protocolVersion)
		{
			// True for the six strategies from SpreadMultiLeg through SpreadMultiLeg + 5, both
			// ends inclusive, and for SpreadMultiLegStiff.
			return (strat >= UiStrategy.SpreadMultiLeg && strat <= UiStrategy.SpreadMultiLeg + 5) || strat == UiStrategy.SpreadMultiLegStiff;
		}

		internal static bool MaxTimeSpanAvailable(UiStrategy strat, EFMsgs.Version.Features prot)
		{
			// Only TwapMultileg accepts a maximum time span, and only with a protocol features
			// value of at least 101.
			return strat == UiStrategy.TwapMultileg && (int)prot >= 101;
		}

		internal static bool PriceAvailable(UiStrategy strat)
		{
			return strat == UiStrategy.MultiLegCross || strat == UiStrategy.TwapMultileg;
		}

		internal static bool CrossAvailable(UiStrategy strat)
		{
			// True for TwapCross, for the value after it, and for TwapMultilegCross.
			return (strat >= UiStrategy.TwapCross && strat <= UiStrategy.TwapCross + 1) || strat == UiStrategy.TwapMultilegCross;
		}
	}
}
