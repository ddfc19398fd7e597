/*
 * Loads an existing virtual order into the VWAP robot ticket and builds a VirtualOrder back from
 * the ticket's controls. SetVirtualOrderLoaded stores the loaded order in _loadedVirtualOrder and
 * locks the symbol, client and hedge controls. For direct and market-on-open/reserved strategies
 * it can refuse a replace, soft-disable execution and offer a dialog that opens a manual order or
 * keeps the robot ticket. BuildVirtualOrder starts from the stored order when there is one, so it
 * must run after SetVirtualOrderLoaded for a replace. It then writes each field only when its
 * control is visible or enabled, with ExportOptions.QuickOrderFields changing how price limit and
 * difference tolerance are read.
 */
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;
using LorraLin.Interface.Core.UiControls;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common;
using LorraLin.Common.Utils;

using LorraLin.Interface.Core.Properties;

namespace LorraLin.Interface.Core
{
	///<summary>
	/// Form de order do VWap
	///</summary>
	internal partial class FrmVWap : FrmStrategyBase, IOrderForm
	{
		/// <summary>
		/// The base class handles the load first. This override then records the order, locks its
		/// identity fields and decides whether the robot order may still be replaced from this
		/// ticket.
		/// </summary>
		public override void SetVirtualOrderLoaded(VirtualOrder vo)
		{
			base.SetVirtualOrderLoaded(vo);

			if (Log.HasTrace) Log.Trace("FrmVWap.SetVirtualOrderLoaded()");
			using (Utils.Stopwatch.StartGuardian("FrmVWAP.SetVirtualOrderLoaded()"))
			{
				// BuildVirtualOrder reads this field to start the exported order from the loaded
				// one instead of from an empty order.
				_loadedVirtualOrder = vo;

				// A loaded order keeps its instrument, hedge and accounts, so every control that
				// could change them is disabled here.
				lblSymbol.Enabled = false;
				cmbSymbol.Enabled = false;
				cmbHedgeSymbol.Enabled = false;
				btnSwap.Enabled = false;
				cmbSymbolType.Enabled = false;


				var temOfertasIndividuaisEnviadas = DataManager.GetRealOrdersExecuted(vo);

				lblClient.Enabled = false;
				cmbClient.Enabled = false;
				lblClient2.Enabled = false;
				cmbClient2.Enabled = false;
				chkProclaim.Enabled = false;

				txtHedgeRatio.Enabled = false;
				chkUseFraction.Enabled = false;
				cmbHedgeSymbol.Enabled = false;

				UpdateResetVolumeText();
				// The reset-volume box follows the user setting on every load, replacing whatever
				// the ticket showed before.
				var resetOrderOnLoad = Config.User.ResetOrderDefaultOnVirtualOrderLoad;
				chkResetVolume.Checked = resetOrderOnLoad;

				// Index 0 is the plain typed price mode, in which BuildVirtualOrder takes
				// txtPriceLimit as an absolute price.
				cmbPriceLimitType.SelectedIndex = 0;

				if (ParentFrmOrder != null)
				{
					// Replace is allowed by default; only the strategies handled in the switch
					// below can turn it off.
					var replace = true;
					var enableReplaceButton = true;
					var sentPartially = false;

					var strategy = ParentFrmOrder.Strategy;
					switch (strategy)
					{
						// For direct-order strategies, both flags are false, which leads to
						// disabling the whole form with a cannot-be-replaced message.
						case UiStrategy.DirectOrder:
						case UiStrategy.DirectOrderCross:
							replace = false;
							enableReplaceButton = false; // Ainda não sabemos se algum dia este load de ordem virtual será realizado para strategies de ofertas diretas
							break;
						// For market-on-reserved and market-on-open, replace is refused once real
						// orders for this virtual order have been sent to the exchange.
						case UiStrategy.MarketOnReserved:
						case UiStrategy.MarketOnOpen:
							sentPartially = DataManager.GetRealOrdersSent(vo);
							if (sentPartially)
								replace = false;

							sentPartially = true;
							chkProclaim.Checked = true;
							break;
					}

					if (!replace)
					{
						if (!enableReplaceButton)
						{
							// Disabling the form itself greys out every control of the ticket, not
							// only the execute action.
							Enabled = false;

							string message = Resources.OrderCantBeReplaced + ": " + Utils.GetStrategyName(Strategy);
							ParentFrmOrder.SoftDisableExecute(message);
						}
						else
						{
							ParentFrmOrder.SoftDisableExecute(Resources.OrderAlreadySent);
						}

						// In multi-edit the dialog is skipped and the ticket just stays
						// soft-disabled.
						if (ParentFrmOrder?.IsMultiEdit != true)
						{
							var vvi = DataManager.GetSingleVirtualOrderItemFor(vo.VirtualOrderID);
							// roi stays null when there is no single item for the order or it has
							// no open manual order; the dialog then offers to create a new manual
							// order instead.
							IRealOrderItem roi = null;
							if (vvi != null)
								roi = vvi.GetLastOpenManualOrder();

							string strategyName = Utils.GetStrategyName(ParentFrmOrder.Strategy);
							string option1Text;

							if (!sentPartially)
								option1Text = Resources.YouCantReplaceOrderXFromTicket;
							else
								option1Text = Resources.YouCantReplaceOrderXFromTicketAfterOrderSentToTheExchange;

							// Options are added in a fixed order: index 0 is the manual order and
							// index 1 is the robot ticket. The checks on SelectedItemIndex below
							// depend on this order.
							var dlg = new FrmMultiOptionMessageBox();
							dlg.Title = string.Format(Resources.OrderOfTypeXReplace, strategyName);
							dlg.MainText = string.Format(option1Text, strategyName);
							dlg.SubText = Resources.SelectAppropriateOption + ":";
							if (roi != null)
							{
								dlg.AddOption(Resources.OpenMostRecentManualOrder, Properties.Resources.sent_order_thumbnail);
							}
							else
							{
								dlg.AddOption(Resources.CreateNewManualOrder, Properties.Resources.sent_order_thumbnail);
							}
							dlg.AddOption(string.Format(Resources.OpenRobotTicketOfOrderX, Utils.GetStrategyName(strategy)), Properties.Resources.algo_ticket_thumbnail);

							DialogResult dr;
							if (!IsDisposed)
							{
								dr = dlg.ShowDialog(this);
							}

							// Choosing the robot ticket keeps this form open. The price limit is
							// validated again and the method returns without closing anything.
							if (dlg.SelectedItemIndex == 1)
							{
								txtPriceLimit_Validating(null, null);
								return;
							}
							else if (dlg.SelectedItemIndex == 0)
							{
								// The manual-order choice either replaces the last open manual
								// order or starts a new one tied to this virtual order id and its
								// first symbol.
								var rof = new FrmRealOrder(im);
								if (roi != null)
									rof.Replace(roi);
								else
								{
									rof.VirtualOrderId = vo.VirtualOrderID;
									rof.Symbol = vo.Symbols[0];
								}
								rof.Show();
							}

							// Any choice other than the robot ticket reaches this point, including
							// a selection index that is neither 0 nor 1. The parent is flagged as
							// closing before the top-level window is closed.
							if (ParentFrmOrder != null)
								ParentFrmOrder.IsClosing = true;

							ControlUtils.GetTopLevelForm(this).Close();
						}
					} // else deixa o ticket aberto e permite replace/cancel do robot
				}
			}
		}

		#region BuildVirtualOrder

		/// <summary>
		/// Each section below overwrites a field only when its control is active. Fields that are
		/// skipped keep what the VirtualOrder constructor gave them. A trace message is built up
		/// along the way and logged at the end.
		/// </summary>
		VirtualOrder IOrderForm.BuildVirtualOrder(ExportOptions options)
		{
			StringBuilder logMsg = new StringBuilder(64);
			logMsg.AppendFormat("FrmVWap.BuildVirtualOrder( ExportOptions={0} )", options);

			VirtualOrder vo;
			if (_loadedVirtualOrder != null)
			{
				vo = new VirtualOrder(_loadedVirtualOrder);
			}
			else
			{
				vo = new VirtualOrder();
			}

			#region ClientAccont & Symbol
			string symbolForLog = cmbSymbol.Text;

			// When the client account control is marked disabled, all four accounts are nulled.
			// For a cross strategy with the second client visible, the controls are swapped:
			// cmbClient2 gives the first account and cmbClient the second.
			if (!ParentFrmOrder.DisabledControls.ContainsKey("ClientAccount"))
			{
				if (!cmbClient2.IsVisible())
					_utils.GetClientAccount(cmbClient, ref vo);
				else if (!IsCrossStrategy)
				{
					_utils.GetClientAccount(cmbClient, ref vo);
					_utils.GetClientAccount2(cmbClient2, ref vo);
				}
				else
				{
					_utils.GetClientAccount(cmbClient2, ref vo);
					_utils.GetClientAccount2(cmbClient, ref vo);
				}
			}
			else
			{
				vo.BVSPAccount = null;
				vo.BMFAccount = null;
				vo.BVSPAccount2 = null;
				vo.BMFAccount2 = null;
			}

			#endregion

			// Work days are cleared and then rebuilt into slot 0 from the numeric box and the auto
			// checkbox.
			vo.WorkDays.Clear();

			_utils.GetWorkDays(vo, index: 0, nudWorkDays, chkAutoWorkDays, options);

			// Symbol slot 0 is replaced and the rollover legs are rebuilt from scratch. Cross
			// strategies get a Sell leg set followed by a Buy leg set.
			if (!ParentFrmOrder.DisabledControls.ContainsKey("Symbol"))
			{
				vo.Symbols.SetElem(0, cmbSymbol.Text);

				vo.LegSymbols.Clear();
				vo.LegSides.Clear();
				if (!IsCrossStrategy)
					_utils.AddRolloverLegs(symbolForLog, ParentFrmOrder.OrderSide, ref vo);
				else
				{
					_utils.AddRolloverLegs(symbolForLog, OrderSide.Sell, ref vo);
					_utils.AddRolloverLegs(symbolForLog, OrderSide.Buy, ref vo);
				}
			}

			// The hedge symbol list is replaced only when the hedge control is active and the
			// trimmed text is non-empty. The hedge ratio text goes into DivisionTol.
			string hedgeSymbol = cmbHedgeSymbol.Text.Trim();
			if ((!ParentFrmOrder.DisabledControls.ContainsKey("HedgeSymbol"))
				&&
				(hedgeSymbol.Length != 0)
				)
			{
				vo.HedgeSymbols.Clear();
				vo.HedgeSymbols.Add(hedgeSymbol);
				vo.DivisionTol = _utils.ParseDouble(txtHedgeRatio.Text);
			}

			vo.OrderSide = ParentFrmOrder.OrderSide;

			#region OrderQty

			// A disabled quantity box leaves OrderQty as it was. Unparsable text gives 0.
			if (txtOrderQty.Enabled)
			{
				vo.OrderQty = _utils.ParseLongOrDefault(txtOrderQty.Text, 0);
			}

			#endregion

			#region Price

			StrategyAlgorithm strategy = Utils.FromUiStrategy(ParentFrmOrder.Strategy);
			vo.TargetStrategy = strategy;

			var sPriceLimitType = cmbPriceLimitType.SelectedItem as DataItem<PriceLimitTypeEnum>;

			// Plain price mode, or any quick-order export. Text starting with "<" counts as no
			// price. It then becomes NaN for a normal export and double.MinValue for a quick
			// order.
			if (cmbPriceLimitType.SelectedIndex == 0 || (options & ExportOptions.QuickOrderFields) != 0)
			{
				var text = txtPriceLimit.Text;
				if (!string.IsNullOrEmpty(text) && !text.StartsWith("<"))
					vo.PriceLimit = _utils.ParseDouble(txtPriceLimit.Text, double.NaN);
				else if ((options & ExportOptions.QuickOrderFields) == 0)
					vo.PriceLimit = double.NaN;
				else
					vo.PriceLimit = double.MinValue;

				logMsg.AppendFormat(" PriceLimit={0} PriceLimitType={1}", vo.PriceLimit, sPriceLimitType.Value);
			}
			else if (cmbPriceLimitType.SelectedIndex != -1)
			{
				if (_symbols.Count == 1)
				{
					var priceInfo = DataManager.GetPriceInfo(_symbols[0]);
					double limPrice;
					if (!string.IsNullOrEmpty(txtPriceLimit.Text))
					{
						limPrice = _utils.ParseDouble(txtPriceLimit.Text, double.NaN); // Para os QuickOrders, o limPrice é o mesmo digitado
					}
					else
						limPrice = double.NaN;

					// Quick orders pass the typed percentage through unchanged. When the text is
					// empty or unparsable on a normal export, PriceLimit is left untouched.
					if ((options & ExportOptions.QuickOrderFields) != 0)
					{
						vo.PriceLimit = limPrice;
					}
					else if (!double.IsNaN(limPrice))
					{
						double refPrice = double.MinValue;
						if (priceInfo != null)
						{
							// Index 1 takes the close price as reference; any other relative index
							// takes the open price.
							if (cmbPriceLimitType.SelectedIndex == 1)
								refPrice = priceInfo.ClosePrice;
							else
								refPrice = priceInfo.OpenPrice;
						}
						// Negating for sells puts the limit below the reference. With a reference
						// of 20.00 and 2 typed, a buy gets 20 + 20·2·0.01 = 20.40 and a sell gets
						// 19.60.
						if (ParentFrmOrder.OrderSide == OrderSide.Sell)
							limPrice = -limPrice;

						if (refPrice != double.MinValue)
						{
							// Esse cálculo devia ser no Robot, lá ele tem acesso as negociaoções pela bolsa
							// e pode ser um cálculo mais bem feito
							var limitPrice = (refPrice + refPrice * limPrice * 0.01f);
							vo.PriceLimit = limitPrice;
						}
						else
						{
							// Without price info, the limit is pushed to the extreme that never
							// restricts: MinValue for a buy and MaxValue for a sell.
							if (ParentFrmOrder.OrderSide == OrderSide.Buy)
								vo.PriceLimit = double.MinValue;
							else
								vo.PriceLimit = double.MaxValue;
						}
					}

					logMsg.AppendFormat(" PriceLimit={0} txtPriceLimit.Text={1} PriceLimitType={2}", vo.PriceLimit, txtPriceLimit.Text,
						sPriceLimitType.Value);
				}
				else
				{
					// With zero or several symbols, only an error is logged, and only when the
					// order is actually being sent; PriceLimit is unchanged.
					if (ParentFrmOrder.SendVirtualOrder)
						Log.Error("Condição inválida: PriceLimitType={0} e _symbols.Count={1}",
							((DataItem<PriceLimitTypeEnum>)cmbPriceLimitType.SelectedItem).Value, _symbols.Count);
				}
			}

			// Hidden or empty optional price fields become NaN, meaning not set.
			if (txtPriceLimit2Iceberg.IsVisible() && !string.IsNullOrEmpty(txtPriceLimit2Iceberg.Text))
			{
				vo.PriceLimit2 = _utils.ParseDouble(txtPriceLimit2Iceberg.Text);
			}
			else
				vo.PriceLimit2 = double.NaN;

			if (txtAvgPriceLimit.IsVisible() && !string.IsNullOrEmpty(txtAvgPriceLimit.Text))
			{
				vo.PriceAvgLimit = _utils.ParseDouble(txtAvgPriceLimit.Text);
			}
			else
			{
				vo.PriceAvgLimit = double.NaN;
			}

			if (txtPriceStartSniper.IsVisible() && !string.IsNullOrEmpty(txtPriceStartSniper.Text) && txtPriceStartSniper.Enabled)
			{
				// Obs: O campo PriceStartSniper na legado usa LimitPrice2 quando a estratégia é ParticipateSniper
				// Esta estratégia será substituída pela Iceberg que usará o novo campo PriceStartSniper (SetPriceLimit2)
				// Para outros casos o campo PriceStartSniper (SetPriceStartSniper) será usado
				// Stratégias: Snipper e Iceberg usam o novo campo PriceStartSniper
				if (strategy == StrategyAlgorithm.XXSniper)
				{
					vo.PriceLimit2 = _utils.ParseDouble(txtPriceStartSniper.Text);
				}
				else
				{
					vo.PriceStartSniper = _utils.ParseFloatOrDefault(txtPriceStartSniper.Text, float.NaN);
				}
			}
			else
			{
				if (strategy == StrategyAlgorithm.XXSniper)
				{
					vo.PriceLimit2 = double.NaN;
				}
				vo.PriceStartSniper = float.NaN;
			}

			#endregion

			#region Qtd e Config

			if (txtStartSniperQty.IsVisible() && !string.IsNullOrEmpty(txtStartSniperQty.Text))
			{
				vo.QtdStartSniper = _utils.ParseFloatOrDefault(txtStartSniperQty.Text, float.NaN);
			}
			else
			{
				vo.QtdStartSniper = float.NaN;
			}

			if (chkResetQtdStartSniper.Visible)
				vo.ResetQtdStartSniper = chkResetQtdStartSniper.Checked;

			// Disabled partial-quantity boxes export 0; the second box must also be visible.
			if (nudPartialQty.Enabled)
				vo.PartialQty = _utils.ParseIntOrDefault(nudPartialQty.Text, 0);
			else
				vo.PartialQty = 0;

			if (nudPartialQty2.Enabled && nudPartialQty2.Visible)
				vo.PartialQty2 = _utils.ParseIntOrDefault(nudPartialQty2.Text, 0);
			else
				vo.PartialQty2 = 0;

			if (txtChangeInterval.Enabled)
				vo.ChangeInterval = _utils.ParseIntOrDefault(txtChangeInterval.Text, 0);
			#endregion

			#region DifferenceTol

			// Non-Iceberg strategies take DifferenceTol from the best-offer numeric box. Iceberg
			// reads its own text box instead, giving NaN on unparsable text and 0 when that box is
			// hidden or disabled.
			if ((nudDifferenceTolBestOffer.Visible && nudDifferenceTolBestOffer.Enabled) || (options & ExportOptions.QuickOrderFields) != 0)
			{
				if (Strategy != UiStrategy.Iceberg)
					vo.DifferenceTol = (double)nudDifferenceTolBestOffer.Value;
			}

			var visibleEnabled = txtDifferenceTolIceberg.IsVisible() && txtDifferenceTolIceberg.Enabled;
			if (visibleEnabled && Strategy == UiStrategy.Iceberg)
			{
				vo.DifferenceTol = _utils.ParseDouble(txtDifferenceTolIceberg.Text, double.NaN);
			}
			else if (!visibleEnabled && Strategy == UiStrategy.Iceberg)
				vo.DifferenceTol = 0;
			#endregion

			if (flpQuoteID.Visible)
			{
				vo.QuoteID = txtQuoteID.Text;
			}

			if (flpQuoteDuration.Visible)
			{
				var qd = _utils.ParseIntOrDefault(txtQuoteDuration.Text, 0);

				// A quote duration of 0, or text that does not parse, falls back to 300.
				if (qd != 0)
					vo.QuoteDuration = qd;
				else
					vo.QuoteDuration = 300;
			}

			#endregion

			// JumpQtys always ends up with exactly one entry, which is 0 when the box does not
			// parse.
			vo.JumpQtys.Clear();
			vo.JumpQtys.Add(_utils.ParseIntOrDefault(nudJumpQty.Text, 0));

			vo.MaxVolumeParticipation = _utils.ParseFloatOrDefault(txtMaxVolumePartic.Text, 0);
			vo.MinVolumeParticipation = _utils.ParseFloatOrDefault(txtMinVolumePartic.Text, 0);
			vo.JumpLimQtyTrades = _utils.ParseLongOrDefault(txtJumpLimQtyTrades.Text, 0);
			vo.FinancialLim = _utils.ParseFloatOrDefault(txtFinancialLim.Text, 0);

			if (ParentFrmOrder.Strategy == UiStrategy.ParticipateOption)
			{
				vo.Rate = _utils.ParseFloatOrDefault(txtRate.Text, 0);
			}

			_timeUpdate.Export(vo, options);

			#region Execution

			vo.Period = StrategyPeriod.Regular;
			vo.ForceCompletion = chkForceCompletion.Checked;
			vo.Proclaim = chkProclaim.Checked;
			vo.AggressiveProclaim = chkAggressiveProclaim.Checked;
			if (chkMaintainPrice.Visible)
			{
				vo.MaintainPrice = chkMaintainPrice.Checked;
			}

			if (chkProclaimOnlyBestOffer.Visible)
			{
				vo.ProclaimOnlyBestOffer = chkProclaimOnlyBestOffer.Checked;
			}

			if (chkMiniSymbol.Visible && chkMiniSymbol.Checked)
			{
				var si = DataManager.GetInfo(lblMiniSymbol.Text);
				vo.MiniSymbols.Clear();
				if (si != null)
					vo.MiniSymbols.Add(lblMiniSymbol.Text);
			}

			vo.AddDirects = chkAddDirect.Checked;
			// Unparsable text in the max-replacement box gives 100 rather than 0.
			vo.MaxReplacement = _utils.ParseIntOrDefault(txtMaxReplacement.Text, 100);

			vo.ResetVolume = chkResetVolume.Checked;

			if (cmbOnlyGoodFor.Visible)
			{
				// If no item is selected, None makes both auction flags false.
				var onlyGoodFor = DataItem<TimeInForce>.GetSelectedItemOrDefault(cmbOnlyGoodFor, TimeInForce.None);
				vo.OnlyGoodForAuction = (onlyGoodFor == TimeInForce.EqualAuction);
				vo.OnlyGoodForCloseAuction = (onlyGoodFor == TimeInForce.CloseAuction);
			}

			if (chkParticipateOwnVolume.Enabled && chkParticipateOwnVolume.Visible)
			{
				vo.ParticipateOwnVolume = chkParticipateOwnVolume.Checked;
			}

			if (flpIgnoreTunnel.IsVisible())
			{
				vo.IgnoreTunnel = chkIgnoreTunnel.Checked;
			}

			if (chkShowSide.Visible)
			{
				vo.ShowPrivateSide = chkShowSide.Checked;
			}

			if (chkShowQty.Visible)
			{
				vo.ShowPrivateQuantity = chkShowQty.Checked;
			}

			if (chkShowPrice.Visible)
			{
				vo.ShowPrivatePrice = chkShowPrice.Checked;
			}

			if (VwapPeriodEnabled)
				vo.VwapInterval = (int)nudVwapInterval.Value;

			if (flpJumpLimPrices.Visible && flpJumpLimPrices.Enabled)
			{
				vo.JumpLimPrices = chkJumpLimPrices.Checked;
			}

			vo.MaxShows.Clear();
			// An empty max-show box leaves the MaxShows list empty rather than holding a 0.
			if (!string.IsNullOrEmpty(txtMaxShow.Text))
			{
				vo.MaxShows.Add(_utils.ParseLongOrDefault(txtMaxShow.Text, 0));
			}

			if (flpAddSameBuySellPs.Visible)
			{
				vo.AddSameBuySellPs = chkAddSameBuySellPs.Checked;
			}

			// A non-zero value carried from the loaded order forces a re-read even when the box is
			// hidden. For example, a loaded 1.5 with an empty hidden box becomes 0.
			if (Math.Abs(vo.LastPriceMaxPercentVar) > 0.00001 || (txtLastPriceMaxPercentVar.Visible && !string.IsNullOrEmpty(txtLastPriceMaxPercentVar.Text)))
				vo.LastPriceMaxPercentVar = _utils.ParseFloatOrDefault(txtLastPriceMaxPercentVar.Text, 0);

			// Same rule using NaN as "not set": a loaded non-NaN value is always re-read, and an
			// empty box gives NaN.
			if ((!float.IsNaN(vo.LastPriceMaxIncVar)) || txtLastPriceMaxIncVar.Visible && !string.IsNullOrEmpty(txtLastPriceMaxIncVar.Text))
				vo.LastPriceMaxIncVar = _utils.ParseFloatOrDefault(txtLastPriceMaxIncVar.Text, float.NaN);

			if (Math.Abs(vo.AskBidMaxPercentVar) > 0.00001 || (txtAskBidMaxPercentVar.Visible && !string.IsNullOrEmpty(txtAskBidMaxPercentVar.Text)))
				vo.AskBidMaxPercentVar = _utils.ParseFloatOrDefault(txtAskBidMaxPercentVar.Text, 0);

			if (txtFirstTradeAsLimPrice.Visible && txtFirstTradeAsLimPrice.Text.Trim().Length != 0)
			{
				// The box holds a percentage, stored as a fraction: typing 5 stores 0.05.
				vo.FirstTradeAsLimPrice = _utils.ParseFloatOrDefault(txtFirstTradeAsLimPrice.Text, 0) * 0.01f;
			}
			else
			{
				vo.FirstTradeAsLimPrice = float.NaN;
			}

			if (pnlCondParams.Visible)
			{
				vo.PriceLimits.Clear();
				vo.MaxVolumeParticipations.Clear();
				int count = ucPriceRange.Params.Count;
				for (int i = 0; i < count; i++)
				{
					// Example: rows (10.5, 20) and (MinValue, 30) give PriceLimits [10.5, 10.5]
					// and MaxVolumeParticipations [20, 30]. A single MinValue row is kept as
					// MinValue.
					var p = ucPriceRange.Params[i];
					// If the last price range row has no price (MinValue) and follows another row,
					// it reuses the previous row's price. Other rows are copied as they are.
					if (p.Px != double.MinValue || i != count - 1 || i == 0)
					{
						vo.PriceLimits.Add(p.Px);
					}
					else
					{
						vo.PriceLimits.Add(ucPriceRange.Params[i - 1].Px);
					}
					vo.MaxVolumeParticipations.Add((float)p.VolPartic);
				}
			}

			// UseFraction is true only when the box is both visible and checked, so a hidden
			// checked box exports false.
			vo.UseFraction = chkUseFraction.IsVisible() && chkUseFraction.Checked;

			// A disabled or blank box exports NaN. Text that does not parse also gives NaN.
			if (txtPartQtdStartBOffer.Enabled && txtPartQtdStartBOffer.Text.Trim().Length != 0)
			{
				vo.PartQtdStartBOffer = _utils.ParseFloatOrDefault(txtPartQtdStartBOffer.Text, float.NaN);
			}
			else
			{
				vo.PartQtdStartBOffer = float.NaN;
			}

			// The trace message holds the export options and whichever price-limit details the
			// chosen branch appended.
			Log.Trace(logMsg.ToString());

			return vo;
		}
		#endregion
	}
}
