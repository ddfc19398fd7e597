/*
 * Sends manual orders to the server as EF messages and turns the real orders that come back into
 * child order updates. A new order either opens a marked direct-order virtual order or becomes a
 * manual real order under a matching one. Before sending, it is parked as a pending child order.
 * Init hooks real order updates so that OnRoItemUpdated can pair each unclaimed real order with a
 * pending order. Other order types are handed to the InterfaceBroker for replace and cancel.
 */
namespace LorraLin.Interface.Core.Orders
{
	using System;
	using System.Collections.Generic;

	using LorraLin.Broker;
	using LorraLin.Common.Utils;
	using Fix;
	using Common.UI;
	using IxnoZa.Structures;
	using Logging;
	using Utils = LorraLin.Interface.Core.Utils;
	using IOrder = LorraLin.Broker.IOrder;

	class RobotBroker : Broker
	{
		/// <summary>
		/// Marker put in the UserText of virtual orders this broker creates; both order matching
		/// paths require it as a prefix.
		/// </summary>
		private const string VO_USER_TEXT = "FIXS_O";

		IRegistry _context;
		Dictionary<long, RobotBrokerOrder> _orders = new Dictionary<long, RobotBrokerOrder>();

		public RobotBroker() { }
		public RobotBroker(IRegistry context, FixClient client) : base(client) { _context = context; }

		public override LorraLin.Broker.IOrder NewOrder()
		{
			return new RobotBrokerOrder();
		}

		/// <summary>
		/// Throws when Account is empty. Reuses a marked direct-order virtual order with the same
		/// symbol, account and side. If there is none, a new virtual order is sent with the order's
		/// quantity (-1 when unset) and limit (NaN when unset).
		/// </summary>
		public override LorraLin.Broker.IOrder SendNewOrder(LorraLin.Broker.IOrder order)
		{
			if (string.IsNullOrEmpty(order.Account))
				throw new ApplicationException("Order must have a valid Account on RobotBroker.SendNewOrder()");

			IVirtualOrderItem virOrd = null;
			using (Safe.Lock(DataManager.VirtualOrders.SyncRoot))
			{
				foreach (var vo in DataManager.VirtualOrders.Data)
				{
					if (vo.UiStrategy != UiStrategy.DirectOrder) continue;
					if (vo.Symbol != order.Symbol) continue;
					if (vo.ClientAccount != order.Account) continue;
					if (vo.UserText == null) continue;
					if (!vo.UserText.StartsWith(VO_USER_TEXT)) continue;
					if (Utils.ToLorralinFix(vo.OrderSideValue) != order.Side) continue;
					virOrd = vo;
					break;
				}
			}

			EFMsgs.EFMsg msg;
			if (virOrd == null)
			{
				VirtualOrder vo = new VirtualOrder();
				vo.OrderSide = Utils.ToEfFix(order.Side);
				vo.OrderQty = (long) Math.Round(order.OrderQty ?? -1);
				vo.PriceLimit = order.Price ?? double.NaN;
				vo.ClientAccount = order.Account;
				vo.UserText = VO_USER_TEXT;
				vo.TargetStrategy = StrategyAlgorithm.FIXFIXSIMULATOR_or_EFA3;
				vo.Symbols.Add(order.Symbol);

				msg = new EFMsgs.EFVirtualOrderMsg(vo);
			}
			else
			{
				var ro = new RealOrder();
				this.CopyFrom(ro, order);
				ro.Manual = true;
				ro.VirtualOrderID = virOrd.OrigVirtualOrderIdValue ?? -1;
				ro.RobotID = virOrd.RobotId;

				msg = new EFMsgs.EFRealOrderMsg(ro);
			}

			if (order.ClOrdID == null)
			{
				order.ClOrdID = GenerateClOrdId(order);

			}
			// Registered before sending, so OnRoItemUpdated can find it among the pending orders
			// when the real order comes back.
			DirOrdDataManager.AddPendingNewChildOrder(order, "r");

			IServer server = _context.Get<IServer>();
			server.Send(msg);

			return order;
		}

		/// <summary>
		/// Needs RoItem, which UpdateOrder sets once the real order is matched. It supplies the
		/// robot, virtual order and real order IDs that tie the replacement to the existing order.
		/// </summary>
		public override void ReplaceOrder(LorraLin.Broker.IOrder order)
		{
			var robotOrder = order as RobotBrokerOrder;
			if (robotOrder == null)
			{
				var interfaceBroker = _context.Get<InterfaceBroker>();
				interfaceBroker.ReplaceOrder(order);
				return;
			}

			if (robotOrder.RoItem == null)
			{
				Log.Error("Can't replace Order '{0}', no RealOrderItem is assigned", order.OrderID);
				return;
			}

			var ro = new RealOrder();
			this.CopyFrom(ro, robotOrder);

			var origRo = robotOrder.RoItem;
			ro.RobotID = origRo.RobotId;
			ro.VirtualOrderID = origRo.OrigVirtualOrderIdValue;
			ro.RealOrderID = origRo.OrigRealOrderId;
			ro.Manual = true;
			ro.TransactionTime = DateTime.UtcNow;

			IServer server = _context.Get<IServer>();
			server.Send(new EFMsgs.EFRealOrderMsg(ro));
		}

		public override void CancelOrder(LorraLin.Broker.IOrder order)
		{
			var robotOrder = order as RobotBrokerOrder;
			if (robotOrder == null)
			{
				var interfaceBroker = _context.Get<InterfaceBroker>();
				interfaceBroker.CancelOrder(order);
				return;
			}
		}

		public void Init()
		{
			DataManager.RealOrders.ItemAddedOrUpdated += OnRoItemUpdated;
		}

		/// <summary>
		/// A real order already claimed through UserData is only refreshed. Otherwise the first
		/// pending robot order that matches is cloned, set to NEW and stored in UserData. A match
		/// needs a marked virtual order and the same symbol, side, account and quantity (within
		/// 1e-05). Later updates for this real order then take the first branch.
		/// </summary>
		private void OnRoItemUpdated(IDataSync<long, IRealOrderItem> dataSync, IRealOrderItem roItem)
		{
			object identity = roItem.UserData;
			if (identity != null)
			{
				var order = identity as RobotBrokerOrder;
				if (order != null)
				{
					this.UpdateOrder(order, roItem);
				}

				return;
			}

			var pendingOrders = DirOrdDataManager.PendingChildOrders;
			foreach (var order in pendingOrders)
			{
				var robotOrder = order as RobotBrokerOrder;
				if (robotOrder != null)
				{
					var vo = DataManager.GetVirtualOrder(roItem.VirtualOrderId);
					if (vo == null) continue;
					if (vo.UserText == null) continue;
					if (!vo.UserText.StartsWith(VO_USER_TEXT)) continue;

					if (robotOrder.Symbol != roItem.Symbol) continue;
					if (robotOrder.Side != Utils.ToLorralinFix(roItem.OrderSide)) continue;
					if (robotOrder.Account != roItem.ClientAccount) continue;
					if (Math.Abs((robotOrder.OrderQty ?? -1) - roItem.OrderQty) > 1e-05) continue;

					robotOrder = (RobotBrokerOrder) robotOrder.Clone();
					robotOrder.OrdStatus = OrdStatus.NEW;
					roItem.UserData = robotOrder;
					this.UpdateOrder(robotOrder, roItem);
					return;
				}
			}
		}

		/// <summary>
		/// Sets OrderID from the real order's ShortDesc and keeps the real order for ReplaceOrder
		/// before passing the order to DirOrdDataManager.
		/// </summary>
		private void UpdateOrder(RobotBrokerOrder order, IRealOrderItem roItem)
		{
			order.OrderID = roItem.ShortDesc;
			order.RoItem = roItem;
			DirOrdDataManager.OnChildOrder(order);
		}

		/// <summary>
		/// A missing quantity becomes -1 and a missing price NaN, and the price is narrowed to
		/// float.
		/// </summary>
		private void CopyFrom(RealOrder ro, LorraLin.Broker.IOrder order)
		{
			ro.ClientAccount = order.Account;
			ro.Symbol = order.Symbol;
			ro.OrderSide = Utils.ToEfFix(order.Side);
			ro.OrderQty = (long) Math.Round(order.OrderQty ?? -1);
			ro.PriceLimit = (float) (order.Price ?? double.NaN);
		}
	}
}
