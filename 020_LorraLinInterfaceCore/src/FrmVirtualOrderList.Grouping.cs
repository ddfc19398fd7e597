/*
 * Lets the virtual-order form regroup its real-order grid, send pending-leg price changes and open
 * filtered history windows. UpdateRealOrderSync is the hub: each grouping menu item sets _groupBy
 * (or _roFilter) and calls it, and it drops every data sync that no longer matches, attaches the
 * one that does to its DataManager source, refreshes it under that source's lock and relabels the
 * group button. The coefficient mode uses no sync and fills _roList directly from virtual exec
 * reports. The pending-leg handlers turn chosen orders into manual RealOrder messages sent through
 * IServer. They only send when the robot protocol version is 45 or higher.
 */
using EFMsgs;
using ZenraVan;
using IxnoZa.Structures;
using LorraLin.Broker;
using LorraLin.ClientServer;
using LorraLin.Common.Containers;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Logging;
using static LorraLin.Logging.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using Utils = LorraLin.Interface.Core.Utils;

namespace LorraLin.Interface.Core
{
	public partial class FrmVirtualOrderList
	{
		private void UpdateRealOrderSync()
		{
			// The read lock covers the whole teardown and rebuild, so the three sync fields and
			// _roList change together under it.
			using (var lk = _voSyncReadLock.AcquireReadLock())
			{
				RealOrderGroupBy effectiveGroupBy = _groupBy;
				if (collapsePanel.GetItem((int)ufCollapsablePanelContent.RealOrderList).Collapsed)          // ordens reais desligadas
					effectiveGroupBy = RealOrderGroupBy.None;


				// remove sync que não vai mais ser usado
				if (_roSync != null && _groupBy != RealOrderGroupBy.Orders)
				{
					// Each old sync is unsubscribed, detached from its source and nulled, and
					// _roList is cleared so rows from the previous grouping do not stay in the
					// grid. For example, going from Exec to CoefUpdate removes _roByExecSync here,
					// and UpdateRealOrdersByCoefficient then refills the emptied list.
					_roSync.RowIndexError -= OnRealOrderSyncIndexError;
					DataManager.RealOrders.RemoveSync((IChildDataSync<long, IRealOrderItem>)_roSync);
					_roSync = null;
					_roList.Clear();
				}

				if (_roByExecSync != null && _groupBy != RealOrderGroupBy.Exec)
				{
					_roByExecSync.RowIndexError -= OnRealOrderSyncIndexError;
					DataManager.RealOrdersByExec.RemoveSync((IChildDataSync<string, IRealOrderItem>)_roByExecSync);
					_roByExecSync = null;
					_roList.Clear();
				}

				if (_roByExecPriceSync != null && _groupBy != RealOrderGroupBy.ExecPrice)
				{
					_roByExecPriceSync.RowIndexError -= OnRealOrderSyncIndexError;
					DataManager.RealOrdersByExecPrices.RemoveSync((IChildDataSync<tuple<long, double>, IRealOrderItem>)_roByExecPriceSync);
					_roByExecPriceSync = null;
					_roList.Clear();
				}

				// create the sync to use, if needed
				switch (_groupBy)
				{
					case RealOrderGroupBy.Orders:

						// The sync is only built when missing, so choosing the current mode again
						// reuses it and only repeats the refresh below.
						if (_roSync == null)
						{
							// Rows are keyed by real order id and written into the shared _roList,
							// with the same _roFilter that the other groupings use.
							ListDataSync2<long, IRealOrderItem> sync =
								(ListDataSync2<long,IRealOrderItem>)
								BuildListDataSync(RealOrderItem.GetRealOrderIdKey, _roList, "RoSync");

							sync.Filter = _roFilter;
							sync.RowIndexError += OnRealOrderSyncIndexError;
							sync.AfterItemsAdded += OnAfterRoAdded;
							_roSync = sync;

							if (_roSync is ListDataSync2<long,IRealOrderItem> listDataSync)
							{
								// The sync is given 1000 and DisconnectRoList as its update limit
								// and callback; only the order-level sync gets this.
								listDataSync.SetDisconnectListOnMoreThanNumUpdates(1000, DisconnectRoList);
							}

							DataManager.RealOrders.AddSync(_roSync);
						}

						// The order-level refresh is skipped while the real-order panel is
						// collapsed. The Exec and ExecPrice refreshes below run either way.
						if (!collapsePanel.GetItem((int)ufCollapsablePanelContent.RealOrderList).Collapsed) // ordens reais ligadas
						{
							using (Safe.Lock(DataManager.RealOrders.SyncRoot))
							{
								DataManager.RealOrders.FullRefresh(_roSync);
							}
						}

						btnGroupOrdersBy.Image = Properties.Resources.group_orders_by_orders;
						btnGroupOrdersBy.Text = "";
						btnUpdateRealOrders.Visible = false;
						break;
					case RealOrderGroupBy.Exec:

						if (_roByExecSync == null)
						{
							var sync = (ListDataSync<string, IRealOrderItem>)
								BuildListDataSync(RealOrderItem.GetExecIdKey, _roList, "RoByExecSync");
							sync.Filter = _roFilter;
							sync.RowIndexError += OnRealOrderSyncIndexError;
							_roByExecSync = sync;
							DataManager.RealOrdersByExec.AddSync(_roByExecSync);
						}

						using (Safe.Lock(DataManager.RealOrdersByExec.SyncRoot))
						{
							DataManager.RealOrdersByExec.FullRefresh(_roByExecSync);
						}

						btnGroupOrdersBy.Image = Properties.Resources.group_orders_by_executions;
						btnGroupOrdersBy.Text = Properties.Resources.ExecutionsAndReplacesAbrev;
						btnUpdateRealOrders.Visible = false;
						break;
					case RealOrderGroupBy.ExecPrice:

						if (_roByExecPriceSync == null)
						{
							var sync = (ListDataSync<tuple<long, double>, IRealOrderItem>)
								BuildListDataSync(LorraLin.Strategy.Fix.States.ExecPriceRealOrderItem.GetKey, _roList, "RoByExecPriceSync");
							sync.Filter = _roFilter;
							sync.RowIndexError += OnRealOrderSyncIndexError;
							_roByExecPriceSync = sync;
							DataManager.RealOrdersByExecPrices.AddSync(_roByExecPriceSync);
						}

						using (Safe.LockMulti(DataManager.RealOrders.SyncRoot, DataManager.RealOrdersByExecPrices.SyncRoot))
						// need to lock both because the source is DataManager.RealOrders
						{
							DataManager.RealOrdersByExecPrices.FullRefresh(_roByExecPriceSync, false);
						}

						btnGroupOrdersBy.Image = Properties.Resources.group_orders_by_exec_prices;
						btnGroupOrdersBy.Text = Properties.Resources.PriceByPrice;
						btnUpdateRealOrders.Visible = false;
						break;
					case RealOrderGroupBy.CoefUpdate:
						// Only this mode shows the coefficient column. Its rows are a snapshot,
						// rebuilt only by choosing the mode again or by btnUpdateRealOrders, which
						// becomes visible here.
						dtgRo.Columns["colCoefficient"].Visible = true;
						UpdateRealOrdersByCoefficient();

						btnGroupOrdersBy.Image = Properties.Resources.group_orders_by_update;
						btnGroupOrdersBy.Text = Properties.Resources.CoefUpdate;
						btnUpdateRealOrders.Visible = true;

						break;
					default:
						btnGroupOrdersBy.Text = "";
						break;
				}

				// Appends the executed-only tag and trims. In Orders mode the text is "", so "
				// (X)" becomes "(X)" without a leading space.
				if (tsiOnlyExecutedItems.Checked)
				{
					btnGroupOrdersBy.Text += $" ({Properties.Resources.OnlyExecutedAbrev})";
					btnGroupOrdersBy.Text = btnGroupOrdersBy.Text.Trim();
				}
			}
		}

		private void UpdateRealOrdersByCoefficient()
		{
			// Rebuilds _roList from scratch under the virtual-order lock. Each exec coefficient of
			// each virtual order becomes one synthetic RealOrderItem marked BOSentToTrader.
			_roList.Clear();

			using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
			{
				foreach (var virtualOrderItem in DataManager.VirtualOrders.Data)
				{
					var voItem = virtualOrderItem as VirtualOrderItem;
					var voExecReport = voItem.VirtualExecReport;

					// Virtual orders with no exec report produce no rows.
					if (voExecReport == null) continue;

					// The id comes from the order, then from its exec report, and finally -1. Rows
					// that _roFilter does not accept are skipped.
					var voId = voItem.VirtualOrder?.VirtualOrderID ??
					           voExecReport?.VirtualOrderID ??
					           -1;
					if (!_roFilter.ContainsValidVirualOrderId(voId)) continue;

					foreach (var execCoefficient in voExecReport.ListExecCoef)
					{
						// With no side in the report, the enum's default value is used.
						OrderSide orderSide = default(OrderSide); // default value
						if ((voExecReport != null) && (voExecReport.OrderSide.HasValue))
						{
							orderSide = voExecReport.OrderSide.Value;
						}

						var realOrder = new RealOrder()
						{
							VirtualOrderID = voId,
							Symbol = virtualOrderItem.Symbol,
							RobotID = voItem.RobotId,
							OrderQty = (long)execCoefficient.Quant,
							OrderSide = orderSide,
							OrderStatus = RealOrderStatus.BOSentToTrader
						};

						var roItem = new RealOrderItem();
						roItem.RealOrder = realOrder;
						roItem.Context = _context;
						var coef = execCoefficient.Coef;
						// Only orders flagged InvertOnInterface change the coefficient. The net
						// spread methods flip its sign, so 2 becomes -2. PriceRTAgainstPriceInst
						// takes the reciprocal, so 2 becomes 0.5. Other methods keep it unchanged.
						if (voItem.VirtualOrder != null && voItem.VirtualOrder.InvertOnInterface)
						{
							switch (voItem.VirtualOrder.SpreadMethod)
							{
								case SpreadMethod.NetInstAgainstNetRT:
								case SpreadMethod.NetRTAgainstNetInst:
								case SpreadMethod.NetInstAgainstNetRTRatio:
								case SpreadMethod.NetRTAgainstNetInstRatio:
								case SpreadMethod.NetInstAgainstNetRTRatioWallPeg:
								case SpreadMethod.NetRTAgainstNetInstRatioWallPeg:
								case SpreadMethod.NetInstAgainstNetRTRatioFirstLeg:
								case SpreadMethod.NetRTAgainstNetInstRatioFirstLeg:
									coef = -coef;
									break;
								case SpreadMethod.PriceRTAgainstPriceInst: // price / price
									coef = 1 / coef;
									break;

							}

						} 

						roItem.Coefficient = coef;

						_roList.Add(roItem);
					}
				}
			}
		}

		/// <summary>
		/// Before showing the dropdown, checks and bolds the menu item for the current mode. The
		/// dropdown opens at the button's left edge, one pixel above its bottom edge.
		/// </summary>
		private void btnGroupOrdersBy_Click(object sender, EventArgs e)	
		{
			// test if it is one of the values and mark it bold

			bool isOrders = _groupBy == RealOrderGroupBy.Orders;
			bool isExecs = _groupBy == RealOrderGroupBy.Exec;
			bool isExecPrices = _groupBy == RealOrderGroupBy.ExecPrice;
			bool isCoefUpdate = _groupBy == RealOrderGroupBy.CoefUpdate;

			tsiGroupOrdersByOrders.Checked = isOrders;
			tsiGroupOrdersByExec.Checked = isExecs;
			tsiGroupOrdersByExecPrices.Checked = isExecPrices;
			tsiGroupOrdersByCoef.Checked = isCoefUpdate;

			tsiGroupOrdersByOrders.Font = new Font(tsiGroupOrdersByOrders.Font, isOrders ? FontStyle.Bold : FontStyle.Regular);
			tsiGroupOrdersByExec.Font = new Font(tsiGroupOrdersByExec.Font, isExecs ? FontStyle.Bold : FontStyle.Regular);
			tsiGroupOrdersByExecPrices.Font = new Font(tsiGroupOrdersByExecPrices.Font, isExecPrices ? FontStyle.Bold : FontStyle.Regular);
			tsiGroupOrdersByCoef.Font = new Font(tsiGroupOrdersByCoef.Font, isCoefUpdate ? FontStyle.Bold : FontStyle.Regular);
			ctxGroupOrdersBy.Show(btnGroupOrdersBy, new Point(0, btnGroupOrdersBy.Height - 1), ToolStripDropDownDirection.BelowRight);
		}

		/// <summary>
		/// Each grouping item only sets the mode; UpdateRealOrderSync does the rebuilding and
		/// relabelling.
		/// </summary>
		private void tsiGroupOrdersByOrders_Click(object sender, EventArgs e)
		{
			_groupBy = RealOrderGroupBy.Orders;
			UpdateRealOrderSync();
		}

		private void tsiGroupOrdersByExecPrices_Click(object sender, EventArgs e)
		{
			_groupBy = RealOrderGroupBy.ExecPrice;
			UpdateRealOrderSync();
		}

		private void tsiGroupOrdersByExec_Click(object sender, EventArgs e)
		{
			_groupBy = RealOrderGroupBy.Exec;
			UpdateRealOrderSync();
		}

		private void tsiGroupOrdersByCoef_Click(object sender, EventArgs e)
		{
			_groupBy = RealOrderGroupBy.CoefUpdate;
			UpdateRealOrderSync();
		}

		private void tsiOnlyExecutedItems_Click(object sender, EventArgs e)
		{
			// Zero-quantity items are shown only while the executed-only item is unchecked.
			// Rebuilding the sync makes the new filter apply to existing rows.
			_roFilter.ShowZeroQtyItems = !tsiOnlyExecutedItems.Checked;
			UpdateRealOrderSync();
		}

		private void btnUpdateRealOrders_Click(object sender, EventArgs e)
		{
			// The button is only shown in CoefUpdate mode, and it only acts in that mode.
			switch (_groupBy)
			{
				case RealOrderGroupBy.CoefUpdate:
					UpdateRealOrdersByCoefficient();
					break;
			}
		}

		private void tsiShowVirtualOrderParams_Click(object sender, EventArgs e)
		{
			StringBuilder sb = new StringBuilder();

			// Each selected order with a VirtualOrder adds an "#id - description" entry, and
			// entries are separated by a blank line. Rows whose item is not an IVirtualOrderItem
			// make the cast throw. An empty selection still shows an empty message box.
			foreach (DataGridViewRow row in dtgVo.SelectedRows)
			{
				var voItem = (IVirtualOrderItem) row.DataBoundItem;

				var vo = voItem.VirtualOrder;

				if (vo != null)
				{
					if (sb.Length > 0)
					{
						sb.Append(Environment.NewLine + Environment.NewLine);
					}

					sb.AppendFormat("#{0} - {1}", vo.VirtualOrderID, new EFVirtualOrderMsg(vo).BuildHumanReadableString());
				}
			}

			MessageBox.Show(this, sb.ToString(),
				"Parâmetros da Ordem de Algoritmo", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// The menu handlers differ only in the order set and the pricing arguments. Dec is Inc
		/// with -1 ticks. LastTrade passes 0 ticks and 0.02 as the percentage.
		/// </summary>
		private void tsiChangePendingLegCurSide_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegMenuOrders, FrmPendingLeg.RelSide.CurSide, 1, 0);
		}

		private void tsiChangePendingLegOtherSide_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegMenuOrders, FrmPendingLeg.RelSide.OtherSide, 1, 0);
		}

		private void tsiChangePendingLegLast_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegMenuOrders, FrmPendingLeg.RelSide.LastTrade, 0, 0.02);
		}

		private void tsiChangePendingLegInc_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegMenuOrders, FrmPendingLeg.RelSide.Inc, 1, 0);
		}

		private void tsiChangePendingLegDec_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegMenuOrders, FrmPendingLeg.RelSide.Inc, -1, 0);
		}

		/// <summary>
		/// Same actions, applied to the all-legs order set.
		/// </summary>
		private void tsiChangeAllPendingLegsCurSide_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegAllLegsMenuOrders, FrmPendingLeg.RelSide.CurSide, 1, 0);
		}

		private void tsiChangeAllPendingLegsOtherSide_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegAllLegsMenuOrders, FrmPendingLeg.RelSide.OtherSide, 1, 0);
		}

		private void tsiChangeAllPendingLegsLast_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegAllLegsMenuOrders, FrmPendingLeg.RelSide.LastTrade, 0, 0.02);
		}

		private void tsiChangeAllPendingLegsInc_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegAllLegsMenuOrders, FrmPendingLeg.RelSide.Inc, 1, 0);
		}

		private void tsiChangeAllPendingLegsDec_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(_voListMissLegOptions.PendingLegAllLegsMenuOrders, FrmPendingLeg.RelSide.Inc, -1, 0);
		}

		private void tsiShowPendingLegDialog_Click(object sender, EventArgs e)
		{
			// Adjusting needs exactly one selected row; any other count is logged and nothing
			// opens.
			if (dtgVo.SelectedRows.Count != 1)
			{
				Log.CriticalError("Selecione uma perna para ajustar o despernamento. Você selecionou {0} pernas.", dtgVo.SelectedRows.Count);
				return;
			}

			var dataBoundItem = dtgVo.SelectedRows[0].DataBoundItem;
			var linkedVoItem = dataBoundItem as VirtualOrderItem;

			if (linkedVoItem == null)
			{
				Log.CriticalError("Não foi possível converter o item selecionado para VirtualOrderItem");
				return;
			}

			var frmPendingLeg = new FrmPendingLeg(_context);

			// The dialog is shown first, and its VirtualOrder and Symbols are assigned afterwards.
			frmPendingLeg.Show(this);

			Log.Trace("FrmVirtualOrderList.tsiShowPendingLegDialog_Clicked");

			frmPendingLeg.VirtualOrder = linkedVoItem.VirtualOrder;
			frmPendingLeg.Symbols = new SingleEnumerable<string>(linkedVoItem.Symbol);
		}

		/// <summary>
		/// Moves ro's limit by priceInc ticks away from roItem's current limit. With limit 10.00
		/// and tick 0.01, a buy at +1 gives 10.01 and a sell gives 9.99; -1 reverses this. Sides
		/// other than Buy and Sell, or an unknown symbol, leave ro.PriceLimit as it was.
		/// </summary>
		private void IncrementPendingRoPx(RealOrder ro, IRealOrderItem roItem, double priceInc)
		{
			var symbolInfo = DataManager.GetInfo(roItem.Symbol);
			if (symbolInfo == null)
			{
				Log.Error(Properties.Resources.CantIncrementRoSymbolNotFound, roItem.Symbol);
				return; // there is nothing we can do to fix this right now measure
			}

			var tickSize = symbolInfo.MinPriceIncrement;

			switch (roItem.OrderSide)
			{
				case OrderSide.Buy:
					ro.PriceLimit = (float)(roItem.PriceLimit + (tickSize * priceInc));
					break;
				case OrderSide.Sell:
					ro.PriceLimit = (float)(roItem.PriceLimit - (tickSize * priceInc));
					break;
			}
		}

		/// <summary>
		/// These buttons act on the base items of the selected real orders rather than on a menu's
		/// order set.
		/// </summary>
		private void btnChangePendingLegOtherSide_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(GetBaseRoItems(GetSelectedRos()), FrmPendingLeg.RelSide.OtherSide, 1, 0);
		}

		private void btnChangePendingLegLast_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(GetBaseRoItems(GetSelectedRos()), FrmPendingLeg.RelSide.LastTrade, 1, 0);
		}

		private void btnChangePendingLegInc_Click(object sender, EventArgs e)
		{
			ChangeRoPendingLeg(GetBaseRoItems(GetSelectedRos()), FrmPendingLeg.RelSide.Inc, 1, 0);
		}

		/// <summary>
		/// Expands the selected virtual orders to their base virtual orders and keeps only those
		/// that still have open manual orders. It then reprices them through ChangeVoPendingLeg.
		/// </summary>
		private void ChangeSelVoRowsExpandingSelection(FrmPendingLeg.RelSide side, double priceInc, double percentageInc)
		{
			Log.Trace("FrmVirtualOrderList.ChangeSelVoRowsExpandingSelection( side={0}, priceInc={1} percentageInc={2} )", side, priceInc,
				percentageInc);

			var voSet = new DictionarySet<long>();

			foreach (DataGridViewRow row in dtgVo.SelectedRows)
			{
				var linkedVoItem = row.DataBoundItem as VirtualOrderItem;

				if (linkedVoItem == null)
				{
					Log.CriticalError("Não foi possível converter o item selecionado para VirtualOrderItem");
					continue;
				}

				// Value throws if a selected order has no id.
				voSet.Set(linkedVoItem.VirtualOrderIdValue.Value);
			}

			{
				var voItems = new List<VirtualOrderItem>();

				foreach (var voId in voSet)
				{
					var baseVoItems = DataManager.GetBaseVirtualOrderItemsFor(voId);

					foreach (var voItem in baseVoItems)
					{
						if (!voItem.HasOpenManualOrders)
						{
							// esta ordem não tem nenhuma ordem de despernamento
							continue;
						}

						voItems.Add(voItem);
					}
				}

				ChangeVoPendingLeg(voItems, side, priceInc, percentageInc);
			}
		}

		private void ChangeVoPendingLeg(IEnumerable<VirtualOrderItem> voItems, FrmPendingLeg.RelSide side,
			double priceInc, double percentageInc)
		{
			foreach (var voItem in voItems)
			{
				// Below protocol 45 nothing is sent, and an error is logged once for each virtual
				// order.
				if (ClientManager.RobotClient.ProtocolVersion >= 45)
				{
					foreach (var origRoItem in voItem.ManualOpenOrders)
					{
						if (origRoItem != null)
						{
							// A new manual order copies the original's ids, symbol, side and
							// quantity. PriceLimit starts as NaN, so only the Inc case sets a
							// concrete price. The other cases hand pricing to AutoPriceLimit.
							var ro = new RealOrder()
							{
								VirtualOrderID = origRoItem.OrigVirtualOrderIdValue,
								RealOrderID = origRoItem.OrigRealOrderId,
								RobotID = origRoItem.RobotId,
								Symbol = origRoItem.Symbol,
								OrderSide = origRoItem.OrderSide,
								OrderQty = origRoItem.OrderQty,
								Manual = true,
								PriceLimit = float.NaN
							};
							switch (side)
							{
								case FrmPendingLeg.RelSide.CurSide:
									ro.AutoPriceLimit = AutoPriceLimit.CurSide;
									break;
								case FrmPendingLeg.RelSide.OtherSide:
									ro.AutoPriceLimit = AutoPriceLimit.OtherSide;
									break;
								case FrmPendingLeg.RelSide.LastTrade:
									ro.AutoPriceLimit = AutoPriceLimit.LastTrade;
									break;
								case FrmPendingLeg.RelSide.Inc:
									IncrementPendingRoPx(ro, origRoItem, priceInc);
									break;
								default:
									Log.CriticalError("Parametro inválido ao resolver despernamento (side={0})", side);
									// An unknown side returns from the whole method, so no later
									// order in any item is sent.
									return;
							}

							var server = _context.Get<IServer>();
							server.Send(new EFRealOrderMsg(ro));
						}
						else
						{
							Log.CriticalError("Ordem simples despernada não foi encontrada para a ordem de alg #{0} com {1}", voItem.OrigVirtualOrderIdValue, voItem.Symbol);
						}
					}
				}
				else
				{
					Log.CriticalError("Robot auto-execution is not supported.");
				}
			}
		}

		/// <summary>
		/// Like ChangeVoPendingLeg, but the orders come from a real-order set and MaxShow is also
		/// copied. Each RealOrderId is sent at most once per call, and repeats are logged and
		/// skipped.
		/// </summary>
		private void ChangeRoPendingLeg(IEnumerable<RealOrderItem> roItems, FrmPendingLeg.RelSide side, double priceInc,
			double percentageInc)
		{
			var alreadyTriggeredRoSet = new HashSet<long>();

			if (ClientManager.RobotClient.ProtocolVersion >= 45)
			{
				foreach (var origRoItem in roItems)
				{
					if (alreadyTriggeredRoSet.Contains(origRoItem.RealOrderId))
					{
						// Otherwise, we may face a problem on the robot
						Log.Error("Pending leg option was already activated for sent order #{0} with side={1}",
							origRoItem.ShortDesc, side);
						continue;
					}

					var ro = new RealOrder()
					{
						RealOrderID = origRoItem.OrigRealOrderId,
						VirtualOrderID = origRoItem.OrigVirtualOrderIdValue,
						RobotID = origRoItem.RobotId,
						Symbol = origRoItem.Symbol,
						OrderSide = origRoItem.OrderSide,
						OrderQty = origRoItem.OrderQty,
						MaxShow = origRoItem.MaxShow,
						Manual = true
					};

					switch (side)
					{
						case FrmPendingLeg.RelSide.CurSide:
							ro.AutoPriceLimit = AutoPriceLimit.CurSide;
							break;
						case FrmPendingLeg.RelSide.OtherSide:
							ro.AutoPriceLimit = AutoPriceLimit.OtherSide;
							break;
						case FrmPendingLeg.RelSide.LastTrade:
							ro.AutoPriceLimit = AutoPriceLimit.LastTrade;
							break;
						case FrmPendingLeg.RelSide.Inc:
							IncrementPendingRoPx(ro, origRoItem, priceInc);
							break;
						default:
							Log.CriticalError("Parametro inválido ao resolver despernamento (side={0})", side);
							// Returning here stops the rest of the set too; orders already sent
							// are not undone.
							return;
					}

					Log.Info("FrmVirtualOrderList.ChangeRoPendingLeg( side={0}, priceInc={1}, percentageInc={2} )",
						side, priceInc, percentageInc);

					var server = _context.Get<IServer>();
					server.Send(new EFRealOrderMsg(ro));
					// The id is recorded only after a successful send call, so a skipped order
					// does not block a later duplicate.
					alreadyTriggeredRoSet.Add(origRoItem.RealOrderId);
				}
			}
		}

		private void tsiHistoryOrdersForClient_Click(object sender, EventArgs e)
		{
			// Single() throws unless exactly one virtual order is selected.
			var orderItem = GetSelectedVoItems(false).Single();

			var f = new FrmVirtualOrderList(_context);

			VirtualOrder order = orderItem.VirtualOrder;
			// Only non-empty account codes become filters, so an order with one account filters on
			// that account alone.
			if (!string.IsNullOrEmpty(order.BVSPAccount))
				f.VoFilter.AddAcceptedBvspAccount(order.BVSPAccount);
			if (!string.IsNullOrEmpty(order.BMFAccount))
				f.VoFilter.AddAcceptedBmfAccount(order.BMFAccount);

			ShowHistoryOrdersAsFloating(f, false);
		}

		private void tsiHistoryOrdersForStrategy_Click(object sender, EventArgs e)
		{
			var orderItem = GetSelectedVoItems(false).Single();

			var f = new FrmVirtualOrderList(_context);
			var order = orderItem.VirtualOrder;
			f.VoFilter.AddAcceptedStrategy(Utils.GetUiStrategy(order));
			ShowHistoryOrdersAsFloating(f, false);
		}

		private void tsiHistoryOrdersForOperator_Click(object sender, EventArgs e)
		{
			var orderItem = GetSelectedVoItems(false).Single();

			var f = new FrmVirtualOrderList(_context);
			var order = orderItem.VirtualOrder;
			f.VoFilter.AddAcceptedBroker(order.TraderID);
			ShowHistoryOrdersAsFloating(f, false);
		}

		private void tsiHistoryOrdersForSymbol_Click(object sender, EventArgs e)
		{
			var orderItem = GetSelectedVoItems(false).Single();

			var f = new FrmVirtualOrderList(_context);
			f.VoFilter.AddAcceptedSymbol(orderItem.Symbol);
			ShowHistoryOrdersAsFloating(f, false);
		}

		/// <summary>
		/// Opens the new list as a floating window showing the last HistoryDefaultNumDays days up
		/// to today; 7 gives a week back. It is centred over this form: an 800-wide form and a
		/// 600-wide window give a 100-pixel offset.
		/// </summary>
		private void ShowHistoryOrdersAsFloating(FrmVirtualOrderList frm, bool showSimpleOrders)
		{
			frm.VoFilter.MaxDate = DateTime.Today;
			frm.VoFilter.MinDate = DateTime.Today.AddDays(-Config.User.HistoryDefaultNumDays);
			frm.Location = this.Location + new Size(
							   (this.Width - frm.Width) / 2,
							   (this.Height - frm.Height) / 2
						   );
			// Filters and the connection are set before WindowManager.Show. The data load and
			// floating registration come after it.
			frm.UpdateServerConnection();
			frm.RealOrdersVisible = showSimpleOrders;
			// Unchecked, the range box makes the start date loaded at Load the end date too.
			frm.chkFilterRange.Checked = true;
			WindowManager.Show(frm);

			frm.UpdateUiFromData();
			WindowManager.AddNewFloattingWindow(frm);
		}

		/// <summary>
		/// Before opening the menu below the button, bolds and checks the item for the current
		/// ShowRoMode.
		/// </summary>
		private void btnRealOrderShowOptions_Click(object sender, EventArgs e)
		{
			tsiShowRealOrdersForSelectedVirtualOrders.Font = Utils.SetFontBold(tsiShowShortLegs.Font,
				ShowRoMode == ShowRoModes.OnlyForSelectedVirtualOrders);
			tsiShowRealOrdersForSelectedVirtualOrdersLegs.Font =
				Utils.SetFontBold(tsiShowShortLegs.Font, ShowRoMode == ShowRoModes.OnlyForSelectedVirtualOrdersLegs);
			tsiShowAllRealOrders.Font = Utils.SetFontBold(tsiShowAllRealOrders.Font, ShowRoMode == ShowRoModes.ShowAll);

			tsiShowRealOrdersForSelectedVirtualOrders.Checked = ShowRoMode == ShowRoModes.OnlyForSelectedVirtualOrders;
			tsiShowRealOrdersForSelectedVirtualOrdersLegs.Checked =
				ShowRoMode == ShowRoModes.OnlyForSelectedVirtualOrdersLegs;
			tsiShowAllRealOrders.Checked = ShowRoMode == ShowRoModes.ShowAll;

			ctxShowRealOrderModes.Show(btnRealOrderShowOptions, 0, btnRealOrderShowOptions.Height);
		}

		/// <summary>
		/// Setting ShowRoMode is all these handlers do; the property decides what the grid shows.
		/// </summary>
		private void tsiShowRealOrdersForSelectedVirtualOrders_Click(object sender, EventArgs e)
		{
			ShowRoMode = ShowRoModes.OnlyForSelectedVirtualOrders;
		}

		private void tsiShowRealOrdersForSelectedVirtualOrdersLegs_Click(object sender, EventArgs e)
		{
			ShowRoMode = ShowRoModes.OnlyForSelectedVirtualOrdersLegs;
		}

		private void tsiShowAllRealOrders_Click(object sender, EventArgs e)
		{
			ShowRoMode = ShowRoModes.ShowAll;
		}
	}
}
