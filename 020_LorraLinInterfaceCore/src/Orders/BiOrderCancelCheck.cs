#if !NET5_0
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Common.Utils;
using LorraLin.Interface.Core.Robot.Orders;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;

namespace LorraLin.Interface.Core.Orders
{
	internal class BiOrderCancelCheck
	{
		protected IRegistry _context;
		private List<VirtualOrderItem> _activeRobotOrders = new List<VirtualOrderItem>();
		private List<IRealOrderItem> _activeRobotManualSentOrders = new List<IRealOrderItem>();
		private List<IUiOrder> _activeChildOrders = new List<IUiOrder>();
		private List<tuple<Deleg<object>, object>> _afterChildOrdersCancelledCallback = new List<tuple<Deleg<object>, object>>();

		public BiOrderCancelCheck(IRegistry context)
		{
			_context = context;
		}
		
		public bool HasPendingCancels
		{
			get
			{
				lock (_activeRobotOrders)
				{
					lock (_activeRobotManualSentOrders)
					{
						lock (_activeChildOrders)
						{
							return _activeRobotOrders.Count != 0 || _activeRobotManualSentOrders.Count != 0 || _activeChildOrders.Count != 0;
						}
					}
				}
			}
		}

		public bool CheckChildOrders(ICollection<IUiOrder> orders)
		{
			foreach (var order in orders)
			{
				if (order.Category != UiOrderCategory.Bi)
				{
					Log.Warning("Order is not a BI order: {0}", order);
				}

				var orderID = order.OrderID;

				using (Safe.LockMulti(DataManager.VirtualOrders.SyncRoot, DataManager.RealOrders.SyncRoot))
				{
					foreach (VirtualOrderItem voi in DataManager.GetAllFirstBaseVirtualOrderItems())
					{
						if (voi.OrderID != orderID)
							continue;
						if (voi.IsComplete)
							continue;
						{
							_activeRobotOrders.Add(voi);

							foreach (IRealOrderItem real in DataManager.RealOrders.Data)
							{
								if (real.VirtualOrderId == voi.VirtualOrderIdValue && real.Manual)
								{
									_activeRobotManualSentOrders.Add(real);
								}
							}
						}
					}
				}

				using (Safe.Lock(DirOrdDataManager.OrderSyncRoot))
				{
					foreach (IUiOrder child in DirOrdDataManager.ChildOrderSync.Data)
					{
						if (child.ParentOrderID != orderID)
							continue;
						if (!child.IsReplaceable)
							continue;
						if (child is IRealOrderItem)
						{
							continue;
						}
						_activeChildOrders.Add(child);
					}
				}
			}

			return _activeRobotOrders.Count != 0 || _activeChildOrders.Count != 0 || _activeRobotManualSentOrders.Count != 0;
		}

		public bool CheckShowChildCancelDialog()
		{
			try
			{
				if (_activeRobotOrders.Count != 0 || _activeChildOrders.Count != 0 || _activeRobotManualSentOrders.Count != 0)
				{
					StringBuilder msg = new StringBuilder();
					msg.AppendLine(Properties.Resources.BiOrderHasChildOrdersShowCancelThem);
					msg.AppendLine();
					if (_activeRobotOrders.Count != 0)
					{
						msg.AppendLine(Common.Print.PluralFormat(" - {0} orde{PLURAL:0:m:ns} de Robô.", _activeRobotOrders.Count));
					}
					if (_activeRobotManualSentOrders.Count != 0)
					{
						int qty = 0;
						foreach (IRealOrderItem real in _activeRobotManualSentOrders)
						{
							switch (real.Status)
							{
								case RealOrderStatus.Cancelled:
								case RealOrderStatus.Rejected:
								case RealOrderStatus.Complete:
									qty++;
									break;
							}
						}
						msg.AppendLine(Common.Print.PluralFormat(" - {0} orde{PLURAL:0:m:ns} enviada{PLURAL:0::s} manua{PLURAL:0:l:is} de Robô ({1}) já finalizada{PLURAL:1::s}.", _activeRobotManualSentOrders.Count, qty));
					}
					if (_activeChildOrders.Count != 0)
					{
						msg.AppendLine(Common.Print.PluralFormat(" - {0} orde{PLURAL:0:m:ns} enviada{PLURAL:0::s} à bolsa.", _activeChildOrders.Count));
					}
					DialogResult result = MessageBox.Show(FrmMain.Instance, msg.ToString(), FrmMain.Instance.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					Log.Write(result == DialogResult.Yes ? Log.Level.Info : Log.Level.Debug, "User selected '{0}' to BI Cancel Check dialog: {1}", result, msg);
					switch (result)
					{
						case DialogResult.Yes:
							// Listening before the cancels go, so an answer that comes back at once is not missed (the
							// lists are passed as copies, as an answer takes its order out of them).
							ClientManager.RobotClient.EfFixClient.Receiver.VirtualExecReport += OnVe;
							ClientManager.RobotClient.EfFixClient.Receiver.RealExecReport += OnRe;
							DirOrdDataManager.ChildOrderSync.ItemAddedOrUpdated += OnChildOrderUpdated;
							if (_activeRobotOrders.Count != 0)
							{
								RobotAlgoControl robotControl = _context.Get<RobotAlgoControl>();
								robotControl.Cancel(_activeRobotOrders);
							}
							if (_activeRobotManualSentOrders.Count != 0)
							{
								RobotSentOrderControl robotControl = _context.Get<RobotSentOrderControl>();
								robotControl.Cancel(_activeRobotManualSentOrders.ToList());
							}
							if (_activeChildOrders.Count != 0)
							{
								ChildOrderControl child = _context.Get<ChildOrderControl>();
								child.Cancel(_activeChildOrders.ToList());
							}
							return true;

						case DialogResult.No:
							_activeRobotOrders.Clear();
							_activeRobotManualSentOrders.Clear();
							_activeChildOrders.Clear();
							return true;
					}
					return false;
				}
			}
			catch (Exception ex)
			{
				Log.Exception("Error cancelling BI Order's related orders", ex);
			}

			return true;
		}

		public void AddAfterChildOrdersCancelledCallback(Deleg<object> callback, object data)
		{
			lock (_activeRobotOrders)
			{
				_afterChildOrdersCancelledCallback.Add(tuple.Make<Deleg<object>, object>(callback, data));
				// The child orders may all have ended before the callback was added.
				CheckAllOrdersCancelled();
			}
		}

		private void OnVe(object sender, EFVirtualExecReportMsg ve)
		{
			lock (_activeRobotOrders)
			{
				for (int i = _activeRobotOrders.Count, j = 0; j < i; j++)
				{
					VirtualOrderItem v = _activeRobotOrders[j];
					if (v.VirtualOrderIdValue == ve.VirtualExecReport.VirtualOrderID)
					{
						switch (ve.VirtualExecReport.Status)
						{
							case VirtualOrderStatus.Cancelled:
							case VirtualOrderStatus.Complete:
								break;
							default:
								continue;
						}
						_activeRobotOrders.RemoveAt(j);
						break;
					}
				}
				CheckAllOrdersCancelled();
			}
		}

		private void OnRe(object sender, EFRealExecReportMsg re)
		{
			lock (_activeRobotManualSentOrders)
			{
				for (int i = _activeRobotManualSentOrders.Count, j = 0; j < i; j++)
				{
					var v = _activeRobotManualSentOrders[j];
					if (v.RealOrderId == re.RealExecReport.RealOrderID)
					{
						switch (re.RealExecReport.OrderStatus)
						{
							case RealOrderStatus.Cancelled:
							case RealOrderStatus.Rejected:
							case RealOrderStatus.Complete:
								break;
							default:
								continue;
						}
						_activeRobotManualSentOrders.RemoveAt(j);
						break;
					}
				}
			}
			// Outside its lock: CheckAllOrdersCancelled takes the locks in their one order.
			CheckAllOrdersCancelled();
		}

		private void OnChildOrderUpdated(object sender, IUiOrder order)
		{
			lock (_activeChildOrders)
			{
				for (int i = _activeChildOrders.Count, j = 0; j < i; j++)
				{
					var o = _activeChildOrders[j];
					if (o.OrderID == order.OrderID)
					{
						switch (order.OrdStatusValue)
						{
							case ExtendedOrdStatus.Cancelled:
							case ExtendedOrdStatus.Rejected:
							case ExtendedOrdStatus.Complete:
								break;
							default:
								continue;
						}
						_activeChildOrders.RemoveAt(j);
						break;
					}
				}
			}
			// Outside its lock: CheckAllOrdersCancelled takes the locks in their one order.
			CheckAllOrdersCancelled();
		}

		private void CheckAllOrdersCancelled()
		{
			lock (_activeRobotOrders)
			{
				lock (_activeRobotManualSentOrders)
				{
					lock (_activeChildOrders)
					{
						if (HasPendingCancels)
						{
							return;
						}

						foreach (var cb in _afterChildOrdersCancelledCallback)
						{
							cb.First(cb.Second);
						}

						_afterChildOrdersCancelledCallback.Clear();
						ClientManager.RobotClient.EfFixClient.Receiver.VirtualExecReport -= OnVe;
						ClientManager.RobotClient.EfFixClient.Receiver.RealExecReport -= OnRe;
						DirOrdDataManager.ChildOrderSync.ItemAddedOrUpdated -= OnChildOrderUpdated;
					}
				}
			}
		}
	}
}
#endif
