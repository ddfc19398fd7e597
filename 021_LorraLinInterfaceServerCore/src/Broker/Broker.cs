using System.Collections.Generic;
using System.Threading;
using LorraLin.ClientServer;
using LorraLin.Common.Utils;
using LorraLin.Fix;

namespace LorraLin.Broker
{
	/// <summary>
	/// Sends orders as FIX messages over a FIX connection and turns the execution reports it
	/// receives into orders, raised through Execution; a replace or cancel the other side
	/// refuses is raised through CancelReject.
	/// </summary>
	public class Broker : IBroker
	{
		/// <summary>
		/// Raised for every execution report received, with the order built from it.
		/// </summary>
		public event Deleg<Broker, IOrder, IExecutionReport> Execution;

		/// <summary>
		/// Raised for every order cancel reject received (a replace or cancel refused).
		/// </summary>
		public event Deleg<Broker, IOrderCancelReject> CancelReject;

		protected IFixClient _fixClient;
		protected IFixSender _fixSender;
		protected FixReceiver _fixReceiver;
		protected IFixFactory _factory;
		protected IFieldIndexMapper _indexMapper = new FieldIndexMapper(true);

		private static int _lastClOrdId = (int)System.DateTime.Now.TimeOfDay.TotalMilliseconds;
		private readonly Dictionary<string, IOrder> _confirmedOrders = new Dictionary<string, IOrder>();

		public Broker()
		{
		}

		public Broker(FixClient client)
			: this(client.Sender, client.Receiver, client.Factory)
		{
			_fixClient = client;
		}

		public Broker(IFixSender sender, FixReceiver receiver, IFixFactory factory)
		{
			_fixSender = sender;
			_fixReceiver = receiver;
			_factory = factory;
			_fixReceiver.ExecutionReport += OnExecutionReport;
			_fixReceiver.OrderCancelReject += OnOrderCancelReject;
		}

		public virtual ConnectionStatus Status => _fixClient.Status;

		public virtual IOrder NewOrder()
		{
			return new Order(new DefaultMappedFieldSet(_indexMapper));
		}

		/// <summary>
		/// Sends the order as a NewOrderSingle; an order without ClOrdID gets one.
		/// </summary>
		public virtual IOrder SendNewOrder(IOrder order)
		{
			if (order.ClOrdID == null)
				order.ClOrdID = GenerateClOrdId(order);
			INewOrderSingle msg = _factory.NewNewOrderSingle();
			Copy(order, msg);
			_fixSender.Send(msg);
			return order;
		}

		/// <summary>
		/// Sends an OrderCancelReplaceRequest with the order's fields and a new ClOrdID.
		/// </summary>
		public virtual void ReplaceOrder(IOrder order)
		{
			IOrderCancelReplaceRequest msg = _factory.NewOrderCancelReplaceRequest();
			Copy(order, msg);
			msg.OrigClOrdID = GetOrigClOrdId(order);
			msg.ClOrdID = GenerateClOrdId(order);
			_fixSender.Send(msg);
		}

		public virtual void CancelOrder(IOrder order)
		{
			IOrderCancelRequest msg = _factory.NewOrderCancelRequest();
			Copy(order, msg);
			msg.OrigClOrdID = GetOrigClOrdId(order);
			msg.ClOrdID = GenerateClOrdId(order);
			_fixSender.Send(msg);
		}

		/// <summary>
		/// The order's fields that the message has, and the program's own tags (FIX's user-defined
		/// range: report type, BI parent, manual fill, memo...), which no FIX 4.4 message lists,
		/// keeping the message's own header (type, sequence number, comp ids, times): an order built
		/// from a received report carries the header of that report.
		/// </summary>
		private static void Copy(IOrder order, IMessage msg)
		{
			IFieldSet fields = msg.FieldSet;
			int[] header = FieldIndexMapper.MessageHeader;
			IData[] headerData = new IData[header.Length];
			for (int i = 0; i < header.Length; i++)
				headerData[i] = fields.GetData((FieldTag)header[i]);
			msg.CopyFields((IFieldMapper)order, true);
			foreach (var field in ((IFieldMapper)order).FieldSet.BaseFields)
				if ((int)field.Key >= 5000)
					fields.SetData(field.Key, (IData)field.Value.Clone());
			for (int i = 0; i < header.Length; i++)
			{
				if (headerData[i] != null)
					fields.SetData((FieldTag)header[i], headerData[i]);
				else
					fields.Remove((FieldTag)header[i]);
			}
		}

		/// <summary>
		/// A new ClOrdID: "i." and a number counted on from the millisecond of the day the program
		/// started, so a restart the same day repeats none given before (fewer than 1000 a second).
		/// </summary>
		public virtual string GenerateClOrdId(IOrder order)
		{
			return "i." + Interlocked.Increment(ref _lastClOrdId);
		}

		/// <summary>
		/// Keeps the order as the last one the broker confirmed under its OrderID: a later replace
		/// or cancel names that order's ClOrdID as OrigClOrdID.
		/// </summary>
		public virtual void AssignConfirmedOrder(IOrder order)
		{
			lock (_confirmedOrders)
				_confirmedOrders[order.OrderID] = order;
		}

		private string GetOrigClOrdId(IOrder order)
		{
			lock (_confirmedOrders)
				return order.OrderID != null && _confirmedOrders.TryGetValue(order.OrderID, out var confirmed) ? confirmed.ClOrdID : order.ClOrdID;
		}

		private void OnExecutionReport(object sender, MessageEventArgs<IExecutionReport> e)
		{
			IOrder order = NewOrder();
			((IFieldMapper)order).CopyFields(e.Message, false);
			Execution?.Invoke(this, order, e.Message);
		}

		private void OnOrderCancelReject(object sender, MessageEventArgs<IOrderCancelReject> e)
		{
			CancelReject?.Invoke(this, e.Message);
		}
	}
}
