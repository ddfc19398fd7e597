/*
 * Keeps the intraday position book: one InstrumentPosition per symbol, a total row and optional
 * subtotal rows, published through a CompositeDataSync keyed by UniqueName. Fills arrive as an
 * order's cumulative quantity and average price. UpdatePosition turns each increase into a swap of
 * the order's old contribution for its new one, and this is applied to the instrument, the total
 * and every subtotal containing it. CreatePostitionDataFromOrders rebuilds the book from today's
 * real and user orders after a reset. Row lookups, creation, resets, rebuilds and the total check
 * lock the real order mapper's SyncRoot, which the order data also uses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorraLin.Interface.Core.Orders
{
	using LorraLin.Common.Containers;
	using LorraLin.Common.Utils;
	using Common.UI;
	using Fix;
	using Logging;
	using Utils = LorraLin.Interface.Core.Utils;

	internal class Position
	{
		/// <summary>
		/// UniqueName of the total row. SUBTOTAL_NAME is shared by every subtotal, and
		/// CheckTotalAndPrintWarning skips rows with either name.
		/// </summary>
		internal const string TOTAL_NAME = "__Total";
		internal const string SUBTOTAL_NAME = "__Subtotal";

		private LorraLin.Common.UI.UiSignal _updated;
		private CompositeDataSync<string, InstrumentPosition> _positions;
		private RareWriteList<CompositeInstrumentPosition> _subTotals;
		private InstrumentPosition _totalPosition;

		public IEnumerable<InstrumentPosition> Instruments { get { return _positions.Data; } }
		public IParentDataSync<string, InstrumentPosition> DataSync { get { return _positions; } }

		internal InstrumentPosition TotalPosition { get { return _totalPosition; } set { _totalPosition = value; } }

		public Action<Position, InstrumentPosition> InstPositionUpdated;

		/// <summary>
		/// The total row joins the data sync at construction, so it exists before any instrument
		/// row.
		/// </summary>
		public Position()
		{
			this._positions = new CompositeDataSync<string, InstrumentPosition>(InstrumentPosition.GetKey);
			this._subTotals = new RareWriteList<CompositeInstrumentPosition>();

			this._totalPosition = new InstrumentPosition();
			this._totalPosition.Symbol = Properties.Resources.Total;
			this._totalPosition.UniqueName = TOTAL_NAME;
			this._positions.AddOrUpdate(this._totalPosition);

			this._positions.SyncRoot.SetLockName("Orders.Position.Positions");
		}

		public void Reset()
		{
			using (Safe.Lock(DataManager.RealOrderMapper.Data.SyncRoot))
			{
				foreach (var pos in _positions.Data)
					pos.Reset();
			}
		}

		/// <summary>
		/// Positions are keyed by symbol alone; the exchange argument takes no part in lookup. A
		/// new row takes its DecimalPlaces from the symbol's tick size denominator. It also raises
		/// the total's DecimalPlaces to that value when larger, so the total shows the finest
		/// precision of any instrument.
		/// </summary>
		public InstrumentPosition GetOrCreateInstrumentPosition(string symbol, Exchange exchange)
		{
			InstrumentPosition instPos;

			using (Safe.Lock(DataManager.RealOrderMapper.Data.SyncRoot))
			{
				instPos = _positions.Get(symbol);
				if (instPos != null) return instPos;

				instPos = new InstrumentPosition();
				instPos.Symbol = symbol;
				instPos.UniqueName = symbol;

				var info = DataManager.GetInfoOrDefault(symbol);
				instPos.DecimalPlaces = info.TickSizeDenominator;

				if (_totalPosition != null && instPos.DecimalPlaces > _totalPosition.DecimalPlaces)
					_totalPosition.DecimalPlaces = instPos.DecimalPlaces;

				_positions.AddOrUpdate(instPos);
			}

			return instPos;
		}

		public InstrumentPosition GetOrCreateInstrumentPosition(IRealOrderItem roItem)
		{
			return GetOrCreateInstrumentPosition(roItem.Symbol, Utils.ToLorralinFix(roItem.Exchange));
		}

		/// <summary>
		/// Returns null for an unknown symbol instead of creating a row.
		/// </summary>
		public InstrumentPosition GetInstrumentPosition(string symbol, Exchange exchange)
		{
			using (Safe.Lock(DataManager.RealOrderMapper.Data.SyncRoot))
			{
				return _positions.Get(symbol);
			}
		}

		/// <summary>
		/// Folds one order's cumulative fill into pos and returns true only when it added
		/// something. When a previous fill is on record and cumQty is larger, the previous rounded
		/// quantity and its cash are subtracted first, then the block below adds the full new
		/// amount. An equal or smaller cumQty changes nothing, and a smaller one is logged.
		/// Example: a buy goes from 100 at 10 to 150 at 10.2. BuyQty loses 100 and gains 150, so
		/// the net is +50, and the cash swaps the volume at 10 for the volume at 10.2.
		/// </summary>
		internal bool UpdatePosition(InstrumentPosition pos, IxnoZa.Structures.StockInfo info, string orderDesc, Side side, double cumQty, double avgPx, double prevCumQty, double prevAvgPx)
		{
			bool updated = false;

			if (cumQty > 1e-05 && prevCumQty > 1e-05)
			{
				// Unsubscribe from prev calculated values and leave the opening for upper
				// most 'if' condition to calculate and update new value
				if (cumQty > (prevCumQty + 1e-05))
				{
					// Rounds half up, so 99.6 shares count as 100. The add below rounds the same
					// way, so the amount removed matches the amount added earlier.
					long subQty = (long) (prevCumQty + 0.5);
					double subQty2 = Utils.CalcVolume(info, prevAvgPx, prevCumQty);

					switch (side)
					{
						case Side.BUY:
							pos.BuyQty -= subQty;
							if (prevAvgPx > 1e-05) pos.BuyCashQty -= subQty2;
							break;
						case Side.SELL:
							pos.SellQty -= subQty;
							if (prevAvgPx > 1e-05) pos.SellCashQty -= subQty2;
							break;
					}
				}
				else
				{
					updated = true;
					if (cumQty < (prevCumQty - 1e-05))
					{
						Log.Error("Decreasing CumQty ({0:N0} to {1:N0}) was ignored when updating Intraday Position on sent order #{2} of {3}",
							prevCumQty, cumQty, orderDesc, pos.Symbol);
					}
				}
			}

			// Reached for a first fill, after the subtraction above, or when a replay passes 0 as
			// the previous values.
			if (!updated && cumQty > 1e-05)
			{
				long newQty = (long) (cumQty + 0.5);
				double newQty2 = Utils.CalcVolume(info, avgPx, cumQty);

				switch (side)
				{
					case Side.BUY:
						pos.BuyQty += newQty;
						pos.BuyCashQty += newQty2;
						break;
					case Side.SELL:
						pos.SellQty += newQty;
						pos.SellCashQty += newQty2;
						break;
				}

				// Any added fill clears the reversion cash back to its no-value marker.
				pos.ReversionCashQty = double.MinValue;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Applies the fill to the instrument, the total and each subtotal whose children include
		/// pos by UniqueName. Matching subtotals are republished on every call. The instrument and
		/// total rows are republished, and the UI signal fires, only when the instrument row
		/// changed.
		/// </summary>
		internal bool UpdatePositionAndTotal(InstrumentPosition pos, IxnoZa.Structures.StockInfo info, string orderDesc, Side side, double cumQty, double avgPx, double prevCumQty, double prevAvgPx)
		{
			bool changed = UpdatePosition(pos, info, orderDesc, side, cumQty, avgPx, prevCumQty, prevAvgPx);
			UpdatePosition(TotalPosition, info, orderDesc, side, cumQty, avgPx, prevCumQty, prevAvgPx);

			foreach (var compPos in this._subTotals)
			{
				if (compPos.Contains(pos))
				{
					UpdatePosition(compPos, info, orderDesc, side, cumQty, avgPx, prevCumQty, prevAvgPx);
					this._positions.AddOrUpdate(compPos);
				}
			}

			if (changed)
			{
				_positions.AddOrUpdate(pos);
				_positions.AddOrUpdate(TotalPosition);
				this.NotifyUpdated(pos);
			}
			return changed;
		}

		internal bool UpdatePositionAndTotal(string symbol, Exchange exchange, string orderDesc, Side side, double cumQty, double avgPx, double prevCumQty, double prevAvgPx)
		{
			// An order without a symbol (the offline simulator's script sends some) counts toward no
			// position, as CreatePostitionDataFromOrders skips a real order without one.
			if (symbol == null) return false;
			// Creates the row the first time a symbol is seen, so a fill on a new instrument still
			// counts.
			InstrumentPosition pos = GetOrCreateInstrumentPosition(symbol, exchange);
			var info = DataManager.GetInfo(symbol);

			bool changed = UpdatePositionAndTotal(pos, info, orderDesc, side, cumQty, avgPx, prevCumQty, prevAvgPx);

			return changed;
		}

		/// <summary>
		/// Fires the UI signal set up by AssignUpdateCallback, if any; the row argument is not
		/// used.
		/// </summary>
		internal void NotifyUpdated(InstrumentPosition instPos)
		{
			if (this._updated != null)
			{
				this._updated.Signal();
			}
		}

		/// <summary>
		/// Raises InstPositionUpdated only when a handler is attached and the symbol already has a
		/// row.
		/// </summary>
		internal void NotifyPositionUpdated(string symbol, Exchange exchange)
		{
			var h = this.InstPositionUpdated;
			if (h == null) return;

			var pos = this.GetInstrumentPosition(symbol, exchange);
			if (pos == null) return;

			h(this, pos);
		}

		/// <summary>
		/// Rebuilds every row from scratch while holding both the real order and direct order
		/// locks. Each order is replayed with previous values of 0, which adds its whole cumulative
		/// fill. Without the reset first, fills already on the rows would be counted twice.
		/// </summary>
		internal void CreatePostitionDataFromOrders(DateTime today)
		{
			using (Safe.LockMulti(DataManager.RealOrderMapper.Data.SyncRoot, DirOrdDataManager.OrderSyncRoot))
			{
				// Clear old data

				foreach (var pos in _positions.Data)
					pos.Reset();

				foreach (var compPos in this._subTotals)
					compPos.Reset();

				// Calculate current position data

				foreach (var roItem in DataManager.RealOrderMapper.Data.Data)
				{
					// Orders with no fill data yet are skipped.
					if (!roItem.CumQty.HasValue || !roItem.AvgPx.HasValue)
						continue;

					switch (roItem.Symbol)
					{
						case "_RESULT":
						case null:
							break;

						default:
						{

						// Only orders sent on today's date count.
						if (!Filter(roItem, today))
							break;

						var pos = this.GetOrCreateInstrumentPosition(roItem);

						pos.Symbol = roItem.Symbol;
						var info = DataManager.GetInfoOrDefault(roItem.Symbol);
						pos.DecimalPlaces = info.TickSizeDenominator;

						this.UpdatePositionAndTotal(pos, info, roItem.ShortDesc, Utils.ToLorralinFix(roItem.OrderSide),	roItem.CumQty.Value, roItem.AvgPx.Value,
							0, 0);

						break;
					} // Default
					} // Switch
				}

				// Add orders created by user

				foreach (var uiorder in DirOrdDataManager.ChildOrderSync.Data)
				{
					// User orders count only when their broker order is marked as today's.
					bool filled = uiorder.BrokerOrder.IsTodayOrder;
					if (!filled) continue;

					UpdatePositionAndTotal(uiorder.Symbol, uiorder.ExchangeCode, uiorder.OrderID,
						uiorder.SideValue, uiorder.CumQty.GetValueOrDefault(), uiorder.AvgPx.GetValueOrDefault(),
						0, 0);
				}

				Log.Trace("Position.CreatePostitionDataFromOrders( today={0} ) - Created {1} rows.", today.ToShortDateString(), _positions.Count);
			}
		}

		/// <summary>
		/// Compares date parts only; an order with no SendTime is excluded.
		/// </summary>
		internal bool Filter(IRealOrderItem roItem, DateTime today)
		{
			if (roItem.SendTime.HasValue)
				return roItem.SendTime.Value.Date == today.Date;
			else
				return false;
		}

		/// <summary>
		/// Adds today's fills for compPos's instruments onto whatever compPos already holds,
		/// leaving the instrument and total rows untouched. Instruments with no row yet are
		/// skipped, since GetInstrumentPosition does not create one.
		/// </summary>
		internal void UpdateCompPositionFromOrders(CompositeInstrumentPosition compPos)
		{
			foreach (var roItem in DataManager.RealOrderMapper.Data.Data)
			{
				if (!roItem.CumQty.HasValue || !roItem.AvgPx.HasValue)
					continue;

				if (roItem.Symbol == "_RESULT")
					continue;

				// Today's date comes from the user context's time source, not from a passed-in
				// date.
				if (!Filter(roItem, FrmMain.Instance.UserContext.Get<ITimeSource>().GetCurrentDateTime().Date))
					continue;

				var pos = GetInstrumentPosition(roItem.Symbol, Utils.ToLorralinFix(roItem.Exchange));
				if (pos == null) continue;
				if (!compPos.Contains(pos)) continue;

				pos.Symbol = roItem.Symbol;
				var info = DataManager.GetInfoOrDefault(roItem.Symbol);
				pos.DecimalPlaces = info.TickSizeDenominator;

				this.UpdatePosition(compPos,
					info,
					roItem.ShortDesc, Utils.ToLorralinFix(roItem.OrderSide),
					roItem.CumQty.Value, roItem.AvgPx.Value,
					0, 0);
			}

			foreach (var uiorder in DirOrdDataManager.ChildOrderSync.Data)
			{
				bool filled = uiorder.BrokerOrder.IsTodayOrder;
				if (!filled) continue;

				var pos = this.GetInstrumentPosition(uiorder.Symbol, uiorder.ExchangeCode);
				if (pos == null) continue;
				if (!compPos.Contains(pos)) continue;

				var info = DataManager.GetInfoOrDefault(uiorder.Symbol);

				this.UpdatePosition(compPos, info, uiorder.OrderID, uiorder.SideValue, 
					uiorder.CumQty.GetValueOrDefault(), uiorder.AvgPx.GetValueOrDefault(),
					0, 0);
			}
		}

		/// <summary>
		/// The UiSignal is created for the first form passed in; later calls only add callbacks to
		/// that same signal.
		/// </summary>
		internal void AssignUpdateCallback(Form frm, DelegVoid callback)
		{
			if (_updated == null)
			{
				_updated = new UiSignal(frm);
			}

			_updated.Callback += callback;
		}

		/// <summary>
		/// Sums buy and sell quantities over the instrument rows, leaving out the total and
		/// subtotal rows. Each side whose sum differs from the total row goes into one logged
		/// warning.
		/// </summary>
		internal void CheckTotalAndPrintWarning()
		{
			long totalBuyQty = 0, totalSellQty = 0;
			double totalNetCash = 0;
			double totalReversionCashQty = 0;

			using (Safe.Lock(DataManager.RealOrderMapper.Data.SyncRoot))
			{
				foreach (var pos in _positions.Data)
				{
					if (pos.UniqueName == Position.TOTAL_NAME) continue;
					if (pos.UniqueName == Position.SUBTOTAL_NAME) continue;

					totalBuyQty += pos.BuyQty;
					totalSellQty += pos.SellQty;
					totalNetCash += pos.NetCashQty;
					totalReversionCashQty += pos.ReversionCashQty;
				}

				var buf = new SeparatorStringBuilder(", ");

				if (totalBuyQty != _totalPosition.BuyQty)
					buf.AppendFormat("Total buy qty {0:N0} != calculated {1:N0}", _totalPosition.BuyQty, totalBuyQty);

				if (totalSellQty != _totalPosition.SellQty)
					buf.AppendFormat("Total sell qty {0:N0} != calculated {1:N0}", _totalPosition.SellQty, totalSellQty);

				if (buf.Length != 0)
					Log.Warning(buf.ToString());
			}
		}

		/// <summary>
		/// The composite keeps the caller's list rather than a copy and is named SUBTOTAL_NAME. It
		/// enters the data sync only when UpdatePositionAndTotal first publishes it.
		/// </summary>
		internal CompositeInstrumentPosition AddSubTotal(List<InstrumentPosition> positions)
		{
			CompositeInstrumentPosition compInstPos = new CompositeInstrumentPosition(positions);
			compInstPos.UniqueName = SUBTOTAL_NAME;
			this._subTotals.Add(compInstPos);

			return compInstPos;
		}

		/// <summary>
		/// Stops future fills from reaching the composite.
		/// </summary>
		internal void RemoveSubTotal(CompositeInstrumentPosition compInstPos)
		{
			this._subTotals.Remove(compInstPos);
		}
	}
}
