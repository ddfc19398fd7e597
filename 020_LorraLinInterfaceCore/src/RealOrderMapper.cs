using System;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.UI;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Orders;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Turns the exchange orders the robots sent (EF11) and their execution reports (EF13) into
	/// rows: one per real order (Data), one per execution (ByExec) and per order and price
	/// (ByExecPrice). Each row is handed to the leg of its robot order, and fills update the
	/// intraday position once it exists.
	/// </summary>
	internal class RealOrderMapper
	{
		private readonly CompositeDataSync<long, IRealOrderItem> _data =
			new CompositeDataSync<long, IRealOrderItem>(item => item.RealOrderId);
		private readonly CompositeDataSync<string, IRealOrderItem> _byExec =
			new CompositeDataSync<string, IRealOrderItem>(item => item.ExecId ?? string.Empty);
		private readonly CompositeDataSync<tuple<long, double>, IRealOrderItem> _byExecPrice =
			new CompositeDataSync<tuple<long, double>, IRealOrderItem>(item => new tuple<long, double>(item.RealOrderId, item.RealExecReport.LastPrice));
		private Position _position;

		public CompositeDataSync<long, IRealOrderItem> Data
		{
			get { return _data; }
		}

		public CompositeDataSync<string, IRealOrderItem> ByExec
		{
			get { return _byExec; }
		}

		public CompositeDataSync<tuple<long, double>, IRealOrderItem> ByExecPrice
		{
			get { return _byExecPrice; }
		}

		/// <summary>The intraday position; null until a window asks for it.</summary>
		public Position Position
		{
			get { return _position; }
		}

		/// <summary>The intraday position, built from the day's orders the first time.</summary>
		public Position GetOrCreatePosition()
		{
			using (Safe.Lock(_data.SyncRoot))
			{
				if (_position == null)
				{
					_position = new Position();
					_position.CreatePostitionDataFromOrders(DataManager.Date);
				}
				return _position;
			}
		}

		public static string BuildStatusString(RealOrderStatus status)
		{
			return Utils.GetRoStatusName(status);
		}

		public void OnRealOrder(EFFixClient sender, EFRealOrderMsg msg)
		{
			RealOrder ro = msg.RealOrder;
			// The robot's order id becomes the local one, as for its robot order.
			if (ro.OrigVirtualOrderID == 0)
				ro.OrigVirtualOrderID = ro.VirtualOrderID;
			ro.VirtualOrderID = DataManager.VirtualOrderMapper.GetRemappedVoId(ro.OrigVirtualOrderID, ro.RobotID);

			RealOrderItem item;
			using (Safe.Lock(_data.SyncRoot))
			{
				item = GetOrCreate(ro.RealOrderID);
				item.RealOrder = ro;
				_data.AddOrUpdate(item);
			}
			UpdateLeg(item);
		}

		public void OnRealExecReport(EFFixClient sender, EFRealExecReportMsg msg)
		{
			RealExecReport re = msg.RealExecReport;
			RealOrderItem item;
			RealExecReport previous;
			using (Safe.Lock(_data.SyncRoot))
			{
				item = GetOrCreate(re.RealOrderID);
				re.VirtualOrderID = item.RealOrder != null ? item.RealOrder.VirtualOrderID
					: DataManager.VirtualOrderMapper.GetRemappedVoId(re.VirtualOrderID, re.RobotID);
				previous = item.RealExecReport;
				item.RealExecReport = re;
				_data.AddOrUpdate(item);

				// A fill: a row of its own, listed by execution and by order and price.
				if (!string.IsNullOrEmpty(re.ExecID) && re.LastQty > 0)
				{
					var fill = new RealOrderItem();
					fill.Context = item.Context;
					fill.RealOrder = item.RealOrder;
					fill.RealExecReport = re;
					item.ByExecIdItems.Insert(0, fill);
					_byExec.AddOrUpdate(fill);
					_byExecPrice.AddOrUpdate(fill);
					UpdatePosition(item, re, previous);
				}
			}
			UpdateLeg(item);
		}

		private RealOrderItem GetOrCreate(long realOrderId)
		{
			var item = _data.Get(realOrderId) as RealOrderItem;
			if (item == null)
			{
				item = new RealOrderItem();
				item.Context = ClientManager.RobotClient.Context;
			}
			return item;
		}

		private void UpdatePosition(RealOrderItem item, RealExecReport re, RealExecReport previous)
		{
			Position position = _position;
			if (position == null || item.RealOrder == null)
				return;
			double prevCumQty = previous == null ? 0 : previous.CumQty;
			double prevAvgPx = previous == null ? 0 : previous.AvgPrice;
			position.UpdatePositionAndTotal(item.Symbol, item.Exchange.ToLorralinFix(), item.ShortDesc, Utils.ToLorralinFix(item.OrderSide),
				re.CumQty, re.AvgPrice, prevCumQty, prevAvgPx);
		}

		/// <summary>The leg of the robot order keeps the row and shows it again.</summary>
		private static void UpdateLeg(RealOrderItem item)
		{
			VirtualOrderItem leg = DataManager.GetBaseVirtualOrderItemFor(item.VirtualOrderId, item.SymbolIndex);
			if (leg == null)
				return;
			using (Safe.Lock(leg.SyncRoot))
			{
				leg.UpdateChildRoItem(item);
				leg.ResetRoCalculations();
			}
			IVirtualOrderItem row = DataManager.GetVirtualOrderItemFor(item.VirtualOrderId, item.SymbolIndex);
			if (row != null)
				DataManager.VirtualOrders.AddOrUpdate(row);
		}

		/// <summary>Forgets every row (a new session).</summary>
		public void Clear()
		{
			using (Safe.LockMulti(_data.SyncRoot, _byExec.SyncRoot, _byExecPrice.SyncRoot))
			{
				_data.Clear();
				_byExec.Clear();
				_byExecPrice.Clear();
				if (_position != null)
					_position.Reset();
			}
		}
	}
}
