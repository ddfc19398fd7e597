/*
 * Runs a FIX 4.4 acceptor that takes orders from one client, places them through the broker and
 * reports their progress back as execution reports. Init writes the dictionary file, builds the
 * server and its session, opens the port and hooks the client and order-update events; Context
 * must hold an IBroker before any order arrives. A NewOrderSingle is validated, given its own
 * ClOrdID and sent on, and its OrderData is filed under that ClOrdID and under the client's;
 * cancels and replaces are looked up by OrderID or the client's ClOrdID, filed as open requests
 * and passed to the broker. Order updates come back through OnChildOrderUpdated, which files the
 * order under its real OrderID and sends the client a trade report, a status report, or nothing
 * when nothing changed. The three maps and each order's open requests are changed under SyncRoot.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

using LorraLin.Common;
using LorraLin.Common.Utils;
using LorraLin.Fix;
using LorraLin.Logging;
using LorraLin.App.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Properties;
using LorraLin.Broker;
using LorraLin.Fix.Text;
using LorraLin.ClientServer;
using LorraLin.Common.UI;
using LorraLin.InterfaceServer.Core;

using FixClient = LorraLin.Fix.FixClient;
using FixServer = LorraLin.App.Fix.FixServer;
using IOrder = LorraLin.Broker.IOrder;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;

namespace LorraLin.Interface.Core.LocalServer {

	internal class FixOrdersServer {

		/// <summary>
		/// Everything known about one order: the broker order copy, the latest UI order, the last
		/// report the client was sent, and the client it belongs to.
		/// </summary>
		private class OrderData {
			public IOrder BrkOrder;
			public IUiOrder UiOrder;
			/// <summary>
			/// The last report sent to the client, or adopted from the sent-message log at logon;
			/// later reports are measured against it for fills and repeats.
			/// </summary>
			public IExecutionReport ExecReport;
			/// <summary>
			/// Stays null for an order not tied to the client yet; OnChildOrderUpdated sends
			/// nothing for such an order until CheckReportNewChildOrder sets it.
			/// </summary>
			public FixClient FixClient;
			public string ClOrdID; // the client's, of its new order, then of each replace done
			public Dictionary<string, IOrderCancelOrReplaceRequest> OpenRequests = new Dictionary<string, IOrderCancelOrReplaceRequest>(); // by the client's ClOrdID
		}

		private const string ClOrdIdPrefix = "fs."; // 'fs' stands for 'FIX order Server'

		/// <summary>
		/// The client whose logon was accepted last; CheckReportNewChildOrder ties prefixed orders
		/// to it.
		/// </summary>
		private FixClient _client;
		private FixServer _server;
		private TcpReceivePoll _singleReceivePool;
		private TcpListener _tcpListener;
		private IRegistry _context;
		/// <summary>
		/// The messages logged as sent to the client, taken at logon, from which
		/// CheckReportNewChildOrder recovers each order's last report.
		/// </summary>
		private IEnumerable<IMessage> _messagesAtClientConnect;
		// The last ExecID (17) sent; counting on from the start time, no ExecID repeats in the session, across runs too.
		private long _lastExecId = DateTime.UtcNow.Ticks;

		/// <summary>
		/// Keyed by the prefixed ClOrdID given to the broker order, which is how updates coming
		/// back are matched to their OrderData.
		/// </summary>
		private Dictionary<string, OrderData> _ordersByClOrdIdToOms = new Dictionary<string, OrderData>();
		/// <summary>
		/// Keyed by the client's ClOrdID: the new order's first, then each replace's once it is
		/// done; cancel and replace requests find their order here by OrigClOrdID.
		/// </summary>
		private Dictionary<string, OrderData> _ordersByClOrdIdToClient = new Dictionary<string, OrderData>();
		/// <summary>
		/// Keyed by the real OrderID once an update carries one, including orders that did not come
		/// from the client; it is also the lock object.
		/// </summary>
		private Dictionary<string, OrderData> _ordersByOrderId = new Dictionary<string, OrderData>();

		public FixOrdersServer() {
		}

		/// <summary>
		/// Reads the listener, which exists only after Init has run.
		/// </summary>
		public ConnectionStatus Status {
			get { return _tcpListener.Status; }
		}

		public IRegistry Context {
			get {
				return _context;
			}
			set {
				_context = value;
			}
		}

		/// <summary>
		/// The OrderID map doubles as the lock for all three maps and the open requests.
		/// </summary>
		protected object SyncRoot {
			get {
				return _ordersByOrderId;
			}
		}

		/// <summary>
		/// Only the first call builds anything: once _server is set, later calls return at once.
		/// Errors are logged, not thrown.
		/// </summary>
		public void Init() {
			if (_server != null) {
				return;
			}
			try {
				// Runs before factory.Load below, which reads the file this writes.
				CheckResourceFiles();

				int port = Config.User.FixOrderServerPort;
				TcpListener tcpListener = new TcpListener(IPAddress.Any, port);
				FixEncoder encoder = new FixEncoder();
				FieldSource decoder = new FieldSource();
				FixFactory factory = new FixFactory();
				factory.Load("../cfg/FixOrders_44.xml");
				TcpReceivePoll singleReceivePool = new TcpReceivePoll();
				singleReceivePool.ThreadType = ThreadTypes.LocalProcess;
				_singleReceivePool = singleReceivePool;

				FixServer server = new FixServer();
				server.FixEncoder = encoder;
				server.FixDecoder = decoder;
				server.Factory = factory;
				server.Listener = tcpListener;
				server.SingleReceivePool = singleReceivePool;
				server.FixSessionFound += OnFixSessionFound;
				FixSession session = new FixSession();
				session.Active = true;
				session.BeginString = "FIX.4.4";
				session.SenderCompId = "LORRALIN";
				session.TargetCompId = "CLIENT";
				session.ConnectionType = ConnectionType.Acceptor; // this end accepts the clients (the server refuses logons on an initiator session)
				server.Sessions.Add(session);

				_server = server;
				_tcpListener = tcpListener;

				// When disabled, the server objects exist, so Status and ReopenPort work, but no
				// port is opened and no handler is hooked.
				if (Config.User.FixOrderServerEnabled == false) {
					return;
				}

				if (_server.Status != ConnectionStatus.NotConnected) {
					ReopenPort();
				}

				// Removing before adding leaves each handler attached once if this code runs
				// again.
				_server.ClientConnected -= OnClientConnected;
				_server.ClientAccepted -= OnClientAccepted;
				_server.ClientRejected -= OnClientRejected;
				_server.ClientConnected += OnClientConnected;
				_server.ClientAccepted += OnClientAccepted;
				_server.ClientRejected += OnClientRejected;

				// Same unhook-then-hook pattern, so each order update produces one report.
				using (Safe.Lock(SyncRoot)) {
					DirOrdDataManager.ChildOrderUpdated -= OnChildOrderUpdated;
					DirOrdDataManager.ChildOrderUpdated += OnChildOrderUpdated;
					DirOrdDataManager.ChildOrderCancelRejected -= OnChildOrderCancelRejected;
					DirOrdDataManager.ChildOrderCancelRejected += OnChildOrderCancelRejected;
				}
			} catch (Exception ex) {
				Log.Exception("Unexpected error initializing FIX Order Server", ex);
			}
		}
		
		/// <summary>
		/// Stops the listener, rebinds it to the port now in config and starts the server; needs
		/// Init. A failure is logged and the method returns without throwing.
		/// </summary>
		public void ReopenPort() {
			TcpListener tcpListener = _tcpListener;
			tcpListener.Stop();
			int port = Config.User.FixOrderServerPort;
			tcpListener.SetIpAndPort(IPAddress.Any, port);
			_server.Start();
			if (_server.Status == ConnectionStatus.InternalError) {
				Log.Error("Error opening FIX Order server on pot '{0}'. Reason: {1}", port, tcpListener.LastMessage);
				return;
			}
			Log.Info("FIX Orders Server started on port {0}.", port);
		}

		/// <summary>
		/// Stops only the listener; the server and its session stay, so ReopenPort can start it
		/// again.
		/// </summary>
		public void ClosePort() {
			_tcpListener.Stop();
			Log.Info("FIX Orders Server stopped.");
		}

		/// <summary>
		/// On TCP connect, before logon: the order handlers get this client as sender, which they
		/// cast back to reply.
		/// </summary>
		private void OnClientConnected(object sender, FixClient client) {
			Log.Info("FIX Order Client connection accepted: {0}", client.Name);
			FixReceiver receiver = client.Receiver;
			receiver.NewOrderSingle += OnNewOrderSingle;
			receiver.OrderCancelRequest += OnOrderCancelRequest;
			receiver.OrderCancelReplaceRequest += OnOrderCancelReplaceRequest;
		}

		/// <summary>
		/// After logon the client becomes the current one, the log of what it was already sent is
		/// snapshotted, and every order filed by OrderID is offered to CheckReportNewChildOrder so
		/// prefixed orders without a client are tied to it.
		/// </summary>
		private void OnClientAccepted(object sender, FixClient client, ILogon logon) {
			Log.Info("FIX Order Client's logon accepted: {0}", client.Name);
			_client = client;
			_server.CheckAssignLogFile((LorraLin.App.Fix.FixClient)client);
			using (Safe.Lock(SyncRoot)) {
				IEnumerable<IMessage> messages;
				if (client.MessagesLog.GetSentMessages(0, -1, out messages)) {
					_messagesAtClientConnect = messages;
				} else {
					_messagesAtClientConnect = null;
				}
				foreach (OrderData data in _ordersByOrderId.Values) {
					CheckReportNewChildOrder(data);
				}
			}
		}

		private void OnClientRejected(object sender, FixClient client, ILogout logoutMsg) {
			Log.Warning("FIX Order Client '{0}' logon rejected: {1}", client.Name, logoutMsg.Text);
		}

		private void OnFixSessionFound(object sender, IFixClient client, FixSession session) {
		}

		/// <summary>
		/// Validates a new order, sends it to the broker under its own ClOrdID, files it, and
		/// answers with a PendingNew report; the later reports come from OnChildOrderUpdated.
		/// </summary>
		private void OnNewOrderSingle(object sender, MessageEventArgs<INewOrderSingle> e) {
			INewOrderSingle msg = e.Message;
			FixClient client = (FixClient)sender;

			// An absent TargetStrategy counts as 0, the only value accepted.
			int targetStrategy = msg.TargetStrategy ?? 0;
			// Possible resends and duplicates are dropped without any reply to the client.
			if (msg.PossResend) {
				Log.Warning("New Order ignored on FIX Order server because it was has PossResend (97) = Y");
				return;
			} else if (msg.PossDupFlag) {
				Log.Warning("New Order ignored on FIX Order server because it was has PossDupFlag (43) = Y");
				return;
			} else if (targetStrategy != 0) {
				RejectOrderWithExecReport(client, msg, null, "TargetStrategy (847) is not yet supported.");
				return;
			}

			string symbol = msg.Symbol;
			string account = msg.Account;
			double? orderQty = msg.OrderQty;
			double? price = msg.Price;
			Side side = msg.Side;
			string exchange = msg.SecurityExchangeString;
			var securityId = msg.SecurityID;

			IBroker broker = _context.Get<IBroker>();

			string clOrdId = msg.ClOrdID;
			// Every missing field is collected into one text, e.g. no Price and no Side gives
			// "Field Price (44) must be filled; Field Side (54) must be filled".
			SeparatorStringBuilder validationMessages = new SeparatorStringBuilder("; ");
			if (orderQty == null) {
				validationMessages.Append("Field OrderQty (38) must be filled");
			}
			if (price == null) {
				validationMessages.Append("Field Price (44) must be filled");
			}
			if (side == Side.Undefined) {
				validationMessages.Append("Field Side (54) must be filled");
			}
			if (account == null || account.Trim().Length == 0) {
				validationMessages.Append("Field Account (1) must be filled and non empty");
			}

			// Without SecurityExchange the exchange is taken from the security found by symbol; an
			// unknown symbol makes it a validation error.
			ISecurity securityBySymbol = null;
			if (exchange == null || exchange.Trim().Length == 0) {
				securityBySymbol = FeedDataMngr.GetSecurityBySymbol(symbol);
				if (securityBySymbol == null) {
					validationMessages.Append("Field SecurityExchange (207) must be filled and non empty");
				} else {
					exchange = securityBySymbol.ExchangeString;
				}
			}
			// For XBMF orders without SecurityID it comes from the security by symbol, reusing the
			// lookup above; if none is found it stays empty with no error.
			if (exchange == "XBMF" && string.IsNullOrEmpty(securityId)) {
				if (securityBySymbol == null) {
					securityBySymbol = FeedDataMngr.GetSecurityBySymbol(symbol);
				}
				if (securityBySymbol != null) {
					securityId = securityBySymbol.SecurityID;
				}
			}

			// Built even when validation failed, so a rejected order is still handed to
			// AddRejectedChildOrder with its own ClOrdID.
			IOrder brkOrder = broker.NewOrder();
			brkOrder.Side = side;
			brkOrder.Symbol = symbol;
			brkOrder.Account = account;
			brkOrder.OrderQty = orderQty;
			brkOrder.Price = price;
			brkOrder.SecurityExchangeString = exchange;
			brkOrder.SecurityID = securityId;
			brkOrder.HandlInst = msg.HandlInst;
			AssignClOrdId(broker, brkOrder);
			if (validationMessages.Length != 0) {
				Log.Error("FIX Order Server new order rejected: " + validationMessages);
				RejectOrderWithExecReport(client, msg, null, validationMessages.ToString());
				DirOrdDataManager.AddRejectedChildOrder(brkOrder);
				return;
			}
			// The OrderData is filed before the locks drop, so an update handled meanwhile, which
			// waits for SyncRoot in OnChildOrderUpdated, finds it.
			using (Safe.LockMulti(new object[] { DataManager.RealOrderMapper.Data.SyncRoot, DirOrdDataManager.OrderSyncRoot, SyncRoot })) {
				try {
					// If sending throws, the client gets a Rejected report with the exception text
					// and nothing is filed.
					brkOrder = broker.SendNewOrder(brkOrder);
				} catch (Exception ex) {
					Log.Exception("FIX Order Server new order rejected", ex);
					RejectOrderWithExecReport(client, msg, null, ex.Message);
					return;
				}
				OrderData data = new OrderData();
				// A copy: the order returned is the pending row Ordens shows until the first report
				// replaces it, and OnChildOrderUpdated writes the real OrderID (the row's key) here.
				data.BrkOrder = (IOrder)brkOrder.Clone();
				data.FixClient = client;
				data.ClOrdID = clOrdId;
				// Filed under the broker's prefixed ClOrdID, which updates come back with, and
				// under the client's, which its cancels and replaces name.
				_ordersByClOrdIdToOms[brkOrder.ClOrdID] = data;
				_ordersByClOrdIdToClient[clOrdId] = data;

				// OrderID is "NONE" and LeavesQty the full quantity; the ClOrdID is replaced by
				// the client's because the broker order carries its own.
				IExecutionReport report = CreateExecReport(brkOrder, null);
				report.ClOrdID = msg.ClOrdID;
				report.ExecType = ExecType.PendingNew;
				report.OrdStatus = OrdStatus.PendingNew;
				client.Sender.Send(report);
				data.ExecReport = report;
			}

			if (string.IsNullOrEmpty(brkOrder.ClOrdID)) {
				Log.Error("ClOrdID was not correctly generated for NewOrderSingle (D): " + msg);
			}
		}

		/// <summary>
		/// Builds the order's own ClOrdID from the broker's generator: a leading "i." is dropped
		/// and the prefix added, e.g. "i.123" becomes "fs.123". The prefix is what
		/// CheckReportNewChildOrder looks for. When the broker is of another type the ClOrdID is
		/// left as it was.
		/// </summary>
		private void AssignClOrdId(IBroker broker, IOrder order) {
			Broker.Broker brk = broker as Broker.Broker;
			if (brk != null) {
				string newTag = brk.GenerateClOrdId(order);
				if (newTag.StartsWith("i.")) {
					newTag = newTag.Remove(0, "i.".Length);
				}
				order.ClOrdID = ClOrdIdPrefix + newTag;
			} else {
				Log.Error("Can't cast broker to LorraLin.Broker.Broker and generate a new ClOrdID. Broker type is: '{0}'", broker.GetType().FullName);
			}
		}

		private void OnOrderCancelReplaceRequest(object sender, MessageEventArgs<IOrderCancelReplaceRequest> e) {
			// The new-order handler's lock order: a report handled meanwhile holds the order lists' lock and takes SyncRoot.
			using (Safe.LockMulti(new object[] { DataManager.RealOrderMapper.Data.SyncRoot, DirOrdDataManager.OrderSyncRoot, SyncRoot })) {
				FixClient client = (FixClient)sender;
				IOrderCancelReplaceRequest msg = e.Message;
				OrderData data = GetDataFromClient(msg.OrderID, msg.OrigClOrdID);
				string errorMsg = null;
				if (data == null || data.BrkOrder == null) {
					errorMsg = string.Format("Could not find existing order with OrigClOrdID:{0} or OrderID:{1}", msg.OrigClOrdID, msg.OrderID);
				} else if (data.UiOrder != null && data.UiOrder.OrdStatusValue == ExtendedOrdStatus.Cancelled) {
					errorMsg = string.Format("Order is already cancelled - OrderID:{0}", data.UiOrder.OrderID);
				}
				if (errorMsg != null) {
					RejectRequest(client, msg, data, CxlRejResponseTo.OrderCancelReplaceRequest, errorMsg);
					return;
				}
				// The stored copy itself, so the new price, quantity and MaxShow stay on it for
				// later requests.
				IOrder replace = data.BrkOrder;

				SeparatorStringBuilder errorMessages = new SeparatorStringBuilder("; ");
				// Side is the only field checked; price and quantity are taken as sent.
				if (replace.Side != msg.Side) {
					errorMessages.AppendFormat("Can't replace Side (54) from '{0}' to '{1}'", replace.Side, msg.Side);
				}
				if (errorMessages.Length != 0) {
					RejectRequest(client, msg, data, CxlRejResponseTo.OrderCancelReplaceRequest, errorMessages.ToString());
					return;
				}
				replace.Price = msg.Price;
				replace.OrderQty = msg.OrderQty;
				replace.MaxShow = msg.MaxShow == null ? (double?)null : msg.MaxShow.Value;

				// The broker gets a clone without the temporary id, while the stored copy keeps it
				// until OnChildOrderUpdated writes the real one.
				if (replace.OrderID.StartsWith("Int ")) {
					Log.Error("Temporary OrderID was removed from Order:{0} / ClOrdID:{1} on FIX Order Server Replace Request with ClOrdID: {2}", replace.OrderID, replace.ClOrdID, msg.ClOrdID);
					replace = (IOrder)replace.Clone();
					replace.OrderID = null;
				}
				IBroker broker = _context.Get<IBroker>();
				// Filed before it is sent on, as its pending report (150=E) leaves within the call.
				data.OpenRequests[msg.ClOrdID] = msg;
				broker.ReplaceOrder(replace);
			}
		}

		private void OnOrderCancelRequest(object sender, MessageEventArgs<IOrderCancelRequest> e) {
			// The same locks in the same order as the new-order and replace handlers.
			using (Safe.LockMulti(new object[] { DataManager.RealOrderMapper.Data.SyncRoot, DirOrdDataManager.OrderSyncRoot, SyncRoot })) {
				IOrderCancelRequest msg = e.Message;
				OrderData data = GetDataFromClient(msg.OrderID, msg.OrigClOrdID);
				FixClient client = (FixClient)sender;

				string cancelErrorMessage = null;
				if (data == null || data.BrkOrder == null) {
					cancelErrorMessage = string.Format("Order not found by OrigClOrdID:{0} or OrderID:{1}", msg.OrigClOrdID, msg.OrderID);
				} else if (data.UiOrder != null && data.UiOrder.OrdStatusValue == ExtendedOrdStatus.Cancelled) {
					cancelErrorMessage = string.Format("Order is already cancelled - OrderID:{0}", data.UiOrder.OrderID);
				}
				if (cancelErrorMessage != null) {
					// This happens when an order that did not come from the client is found by
					// OrderID: OnChildOrderUpdated files such orders without a broker order.
					if (data != null && data.BrkOrder == null) {
						cancelErrorMessage += " (Data found, but no Broker Order present)";
					}
					RejectRequest(client, msg, data, CxlRejResponseTo.OrderCancelRequest, cancelErrorMessage);
					return;
				}

				IBroker broker = _context.Get<IBroker>();
				IOrder order = data.BrkOrder;

				// Filed before it is sent on, under its own ClOrdID: an open replace stays filed.
				data.OpenRequests[msg.ClOrdID] = msg;
				broker.CancelOrder(order);
			}
		}

		/// <summary>
		/// Turns an order update into at most one report to the client: it finds the OrderData,
		/// files it under the real OrderID, settles the open request the update answers, picks the
		/// ClOrdID, then sends a trade report if the filled quantity grew, else a status report
		/// unless nothing changed.
		/// </summary>
		private void OnChildOrderUpdated(IUiOrder order) {
			OrderData odata;
			// Orders are registered under OrderID only once it is real, so temporary "Int " ids
			// never become lookup keys. A cancel of an order still under its "Int " id comes with
			// its own ClOrdID and the order's in OrigClOrdID.
			IFixOrder fixOrder = order.BrokerOrder as IFixOrder;
			string origClOrdId = fixOrder != null ? fixOrder.OrigClOrdID : null;
			lock (SyncRoot) {
				// First by OrderID or own ClOrdID, then by the OrigClOrdID the broker order
				// carries, for a cancel of an order still under its "Int " id.
				odata = GetDataFromOms(order.OrderID, order.ClOrdID) ?? GetDataFromOms(null, origClOrdId);
				if (odata != null) {
					odata.UiOrder = order;
					if (odata.BrkOrder != null) {
						// Keeps the stored copy's OrderID current, so replaces and refusals send
						// the latest one.
						odata.BrkOrder.OrderID = order.OrderID;
					}
				}
				if (!string.IsNullOrEmpty(order.OrderID) && !order.OrderID.StartsWith("Int ")) {
					// An order not matched gets an OrderData holding only the UI order;
					// CheckReportNewChildOrder ties it to the client when its ClOrdID has the
					// prefix.
					if (odata == null) {
						odata = new OrderData();
						odata.UiOrder = order;
						CheckReportNewChildOrder(odata);
					}
					// The first OrderData filed under an OrderID stays; later updates reach it
					// through the lookup above.
					if (!_ordersByOrderId.ContainsKey(order.OrderID)) {
						_ordersByOrderId[order.OrderID] = odata;
					}
				}
			}
			// An order with no client stays filed, so a later logon can take it up, but nothing is
			// sent now.
			if (odata == null || odata.FixClient == null) {
				return;
			}

			IUiOrder uiOrder = odata.UiOrder;
			IFixClient client = odata.FixClient;
			IExecutionReport lastReport = odata.ExecReport;
			// A replace's pending and done reports (150=E, 5) name the client's open replace, a cancel's (150=6, 4) its
			// open cancel; answered, the request is dropped (a replace's ClOrdID is then the order's), and other reports
			// name the order's ClOrdID.
			ExecType execType = order.ExecTypeValue;
			bool replace = execType == ExecType.PendingReplace || execType == ExecType.Replaced;
			IOrderCancelOrReplaceRequest request;
			lock (SyncRoot) {
				request = replace || execType == ExecType.PendingCancel || execType == ExecType.Canceled ? OpenRequest(odata, replace) : null;
				if (request != null && (execType == ExecType.Replaced || execType == ExecType.Canceled)) {
					odata.OpenRequests.Remove(request.ClOrdID);
					if (replace) {
						odata.ClOrdID = request.ClOrdID;
						_ordersByClOrdIdToClient[request.ClOrdID] = odata;
					}
				}
			}
			// Example: the client sends D with ClOrdID A, then a replace with ClOrdID B and
			// OrigClOrdID A. The pending report names B; on Replaced the request is dropped and
			// the order's ClOrdID becomes B, so later reports also name B.
			string clOrdId = order.ClOrdID;
			if (request != null && request.ClOrdID != null) {
				clOrdId = request.ClOrdID;
			} else if (odata.ClOrdID != null) {
				clOrdId = odata.ClOrdID;
			} else {
				// Only orders with neither an open request nor a client ClOrdID reach this, such
				// as orders tied to the client at logon.
				Broker.Broker brk = _context.Get<IBroker>() as Broker.Broker;
				clOrdId = brk.GenerateClOrdId(order.BrokerOrder);
			}

			// A fill is taken only when CumQty passes the last report's by more than 0.00001. E.g.
			// last CumQty 40, now 100, no LastQty: LastQty is 60. The status that comes with the
			// fill goes out only in this report's OrdStatus.
			double lastCumQty = 0;
			if (lastReport != null) {
				lastCumQty = lastReport.CumQty ?? 0;
			}
			if (order.CumQty > lastCumQty + 0.00001) {
				IExecutionReport execReport = CreateExecReport(order);
				execReport.ExecType = ExecType.Trade;
				execReport.LastQty = order.LastQty ?? order.CumQty - lastCumQty;
				// Without a LastPx the average price stands in.
				execReport.LastPx = order.LastPx ?? order.AvgPx;
				execReport.ClOrdID = clOrdId;
				execReport.OrderID = order.OrderID;
				client.Sender.Send(execReport);
				odata.ExecReport = execReport;
				return;
			}
			// The OrigClOrdID is set only while a request is open, i.e. on pending and done cancel
			// or replace reports.
			IExecutionReport report = CreateExecReport(order);
			report.ClOrdID = clOrdId;
			if (request != null) {
				report.OrigClOrdID = request.OrigClOrdID;
			}
			// New maps to New and Replaced to Replaced; any other status gives OrderStatus.
			if (report.ExecType == ExecType.NotSpecified) {
				report.ExecType = GetExecType(report.OrdStatus);
			}
			// The last report may be one adopted from the log at logon, so a reconnect does not
			// resend a state the client already has.
			if (lastReport != null && report.OrdStatus == lastReport.OrdStatus && report.ExecType == lastReport.ExecType && report.CumQty == lastReport.CumQty && report.LeavesQty == lastReport.LeavesQty) {
				// Same status, execution type and quantities... do not update client
				return;
			}
			// The trade report above sends the OrderID as it is; only here do temporary ids become
			// "NONE".
			report.OrderID = ClientOrderId(order.OrderID);
			client.Sender.Send(report);
			odata.ExecReport = report;
		}

		/// <summary>
		/// The server refused a client's cancel or replace (a BI order's, by the desk): the client gets the refusal
		/// (35=9) with its request's ClOrdIDs and the order's status.
		/// </summary>
		private void OnChildOrderCancelRejected(IUiOrder order, IOrderCancelReject reject) {
			IOrderCancelOrReplaceRequest request;
			OrderData odata;
			lock (SyncRoot) {
				// The client's open request of the kind refused; dropped, and the client has the order's status from the
				// 35=9, so the order's update that follows (its status put back) sends no report of it again.
				odata = GetDataFromOms(order.OrderID, reject.OrigClOrdID);
				// The kind of request is read from CxlRejResponseTo: replace when the refusal
				// answers one, cancel otherwise.
				request = odata != null ? OpenRequest(odata, reject.CxlRejResponseTo == CxlRejResponseTo.OrderCancelReplaceRequest) : null;
				if (request != null) {
					odata.OpenRequests.Remove(request.ClOrdID);
					// The status stored here is the one RejectRequest puts in the 35=9, since it
					// reads the last report.
					odata.ExecReport.OrdStatus = reject.OrdStatus;
				}
			}
			// Nothing is sent when the refused request was not one the client has open.
			if (request == null || odata.FixClient == null) {
				return;
			}
			// The client's own request is passed, so its ClOrdID and OrigClOrdID go out with the
			// server's text.
			RejectRequest(odata.FixClient, request, odata, reject.CxlRejResponseTo, reject.Text);
		}

		/// <summary>The OrderID the client is told: "NONE" while the order has none, or only a temporary "Int " one.</summary>
		private static string ClientOrderId(string orderId) {
			return string.IsNullOrEmpty(orderId) || orderId.StartsWith("Int ") ? "NONE" : orderId;
		}

		/// <summary>
		/// Every caller passes a null order, so the report has OrderID "NONE", zero quantities and
		/// price, and the ClOrdID from the client's message.
		/// </summary>
		private void RejectOrderWithExecReport(FixClient client, IOrder2 msg, IUiOrder order, string reason) {
			IExecutionReport report = CreateExecReport(msg, order);
			report.ExecType = ExecType.Rejected;
			report.OrdStatus = OrdStatus.Rejected;
			report.Text = reason;
			client.Sender.Send(report);
		}

		/// <summary>
		/// A cancel or replace refused, here or by the server (35=9): the ClOrdIDs the client sent, the order's OrderID and the status it
		/// last reported; an order not found is "NONE", rejected (FIX's unknown order).
		/// </summary>
		private void RejectRequest(FixClient client, IOrderCancelOrReplaceRequest msg, OrderData data, CxlRejResponseTo responseTo, string text) {
			// An order counts as known only with a broker order, so orders filed only from updates
			// are refused as unknown.
			bool known = data != null && data.BrkOrder != null;
			IOrderCancelReject rejection = _server.Factory.NewOrderCancelReject();
			rejection.Account = msg.Account;
			rejection.OrderID = known ? ClientOrderId(data.BrkOrder.OrderID) : "NONE";
			rejection.ClOrdID = msg.ClOrdID;
			rejection.OrigClOrdID = msg.OrigClOrdID;
			rejection.OrdStatus = known ? data.ExecReport.OrdStatus : OrdStatus.Rejected;
			rejection.CxlRejResponseTo = responseTo;
			if (!known) {
				rejection.CxlRejReason = CxlRejReason.UnknownOrder;
			}
			rejection.Text = text;
			client.Sender.Send(rejection);
		}

		/// <summary>
		/// The client's open replace (or cancel) of the order; null when none is open.
		/// </summary>
		private static IOrderCancelOrReplaceRequest OpenRequest(OrderData data, bool replace) {
			// The type test tells the two kinds apart; with a cancel and a replace open at once,
			// each is found by its own kind.
			foreach (IOrderCancelOrReplaceRequest request in data.OpenRequests.Values) {
				if (request is IOrderCancelReplaceRequest == replace) {
					return request;
				}
			}
			return null;
		}

		/// <summary>
		/// For the pending new: LeavesQty is the whole order quantity and CumQty and AvgPx fall
		/// back to 0; a given UI order supplies OrderID and OrigClOrdID.
		/// </summary>
		private IExecutionReport CreateExecReport(IOrder msg, IUiOrder order) {
			IExecutionReport report = _server.Factory.NewExecutionReport();
			// Interlocked gives each report its own value even when reports are built on several
			// threads at once.
			report.ExecID = System.Threading.Interlocked.Increment(ref _lastExecId).ToString();
			report.OrderID = "NONE"; // the pending new: no order is known yet
			report.Symbol = msg.Symbol;
			report.Side = msg.Side;
			report.ClOrdID = msg.ClOrdID;
			report.LeavesQty = msg.OrderQty;
			report.CumQty = msg.CumQty ?? 0;
			report.AvgPx = msg.AvgPx ?? 0;
			if (order != null) {
				report.OrderID = order.OrderID;
				report.OrigClOrdID = order.ClOrdID;
			}
			return report;
		}

		/// <summary>
		/// For refusals: quantities and price are zero unless a UI order supplies its fills.
		/// </summary>
		private IExecutionReport CreateExecReport(IOrder2 msg, IUiOrder order) {
			IExecutionReport report = _server.Factory.NewExecutionReport();
			report.ExecID = System.Threading.Interlocked.Increment(ref _lastExecId).ToString();
			report.OrderID = "NONE"; // a refused request: no order is known for it
			report.Symbol = msg.Symbol;
			report.Side = msg.Side;
			report.ClOrdID = msg.ClOrdID;
			report.LeavesQty = 0;
			report.CumQty = 0;
			report.AvgPx = 0;
			if (order != null) {
				report.OrderID = order.OrderID;
				report.OrigClOrdID = order.ClOrdID;
				report.CumQty = order.CumQty ?? 0;
				report.AvgPx = order.AvgPx ?? 0;
			}
			return report;
		}

		/// <summary>
		/// Passes the UI order only when the data has one, else null.
		/// </summary>
		private IExecutionReport CreateExecReportWithData(IOrder order, OrderData data) {
			IUiOrder uiOrder = data != null ? data.UiOrder : null;
			return CreateExecReport(order, uiOrder);
		}

		private IExecutionReport CreateExecReport(IUiOrder order) {
			IExecutionReport report = _server.Factory.NewExecutionReport();
			report.ExecID = System.Threading.Interlocked.Increment(ref _lastExecId).ToString();
			report.Symbol = order.Symbol;
			report.Side = order.SideValue;
			report.Text = order.Text;

			double cumQty = order.CumQty ?? 0;
			double orderQty = order.OrderQty ?? 0;
			report.CumQty = cumQty;
			report.OrderQty = orderQty;
			// Without a LeavesQty it is derived, e.g. OrderQty 100 and CumQty 40 give 60.
			report.LeavesQty = order.LeavesQty ?? orderQty - cumQty;
			report.AvgPx = order.AvgPx ?? 0;
			report.Price = order.Price;
			report.ExecType = order.ExecTypeValue;
			// Only cancel, replace, pending-replace, done for the day, pending new, pending cancel and rejected pass through; every other status is derived
			// from quantities, e.g. CumQty 0 gives New, 40 of 100 gives PartiallyFilled, 100 of
			// 100 gives Filled.
			switch (order.OrdStatusValue) {
				case ExtendedOrdStatus.Cancelled:
					report.OrdStatus = OrdStatus.Cancelled;
					break;
				case ExtendedOrdStatus.Replaced:
					report.OrdStatus = OrdStatus.Replaced;
					break;
				case ExtendedOrdStatus.PendingReplace:
					report.OrdStatus = OrdStatus.PendingReplace;
					break;
				case ExtendedOrdStatus.DoneForDay:
					report.OrdStatus = OrdStatus.DoneForDay;
					break;
				case ExtendedOrdStatus.PendingNew:
				case ExtendedOrdStatus.PendingCancel:
				case ExtendedOrdStatus.Rejected:
					report.OrdStatus = (OrdStatus)order.OrdStatusValue;
					break;
				default:
					// An OrderQty of 0 with any fill counts as Filled.
					if (cumQty < 0.00001) {
						report.OrdStatus = OrdStatus.New;
					}
					else if (cumQty < orderQty) {
						report.OrdStatus = OrdStatus.PartiallyFilled;
					}
					else {
						report.OrdStatus = OrdStatus.Filled;
					}
					break;
			}
			return report;
		}

		/// <summary>
		/// Rewrites the dictionary file from the embedded resource when the file is missing or
		/// differs; the path is relative to the working directory.
		/// </summary>
		private void CheckResourceFiles() {
			string lofileName = "../cfg/FixOrders_44.xml";
			if (!CompareResourceFileToLocalFile(Resources.FixOrders_44, lofileName)) {
				CopyResourceFileToLocalFile(Resources.FixOrders_44, lofileName);
				Log.Info("FIX Order Server dictionary file 'FixOrders_44.xml' was updated.");
			}
			else {
				Log.Info("FIX Order Server dictionary file 'FixOrders_44.xml' was already on it's latest version.");
			}
		}

		/// <summary>
		/// Checks existence and length first, then compares in 10 KB blocks and returns true at end
		/// of file with no difference found.
		/// </summary>
		private bool CompareResourceFileToLocalFile(byte[] resource, string localName) {
			if (!File.Exists(localName)) {
				return false;
			}
			if (new FileInfo(localName).Length != resource.Length) {
				return false;
			}
			byte[] buff = new byte[10240];
			int ptr = 0;
			using (FileStream fileStream = new FileStream(localName, FileMode.Open))
			using (BinaryReader binaryReader = new BinaryReader(fileStream)) {
				while (true) {
					int read = binaryReader.Read(buff, 0, buff.Length);
					if (read == 0) {
						return true;
					}
					for (int i = 0; i < read; i++) {
						if (resource[ptr + i] != buff[i]) {
							return false;
						}
					}
					ptr += read;
				}
			}
		}

		/// <summary>
		/// FileMode.Create replaces any existing file whole.
		/// </summary>
		private void CopyResourceFileToLocalFile(byte[] resource, string localName) {
			using (FileStream fileStream = new FileStream(localName, FileMode.Create))
			using (BinaryWriter binaryWriter = new BinaryWriter(fileStream)) {
				binaryWriter.Write(resource);
			}
		}

		private ExecType GetExecType(OrdStatus status) {
			switch (status) {
				case OrdStatus.New:
					return ExecType.New;
				case OrdStatus.Replaced:
					return ExecType.Replaced;
				default:
					return ExecType.OrderStatus;
			}
		}

		/// <summary>
		/// Used for the client's requests: OrderID first, then the client's ClOrdID; empty keys are
		/// skipped, and null means neither matched.
		/// </summary>
		private OrderData GetDataFromClient(string orderId, string clOrdId) {
			using (Safe.Lock(SyncRoot)) {
				OrderData data;
				if (!string.IsNullOrEmpty(orderId) && _ordersByOrderId.TryGetValue(orderId, out data)) {
					return data;
				}
				if (!string.IsNullOrEmpty(clOrdId) && _ordersByClOrdIdToClient.TryGetValue(clOrdId, out data)) {
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// Used for updates: the same lookup, but the ClOrdID is the order's own prefixed one.
		/// </summary>
		private OrderData GetDataFromOms(string orderId, string clOrdId) {
			using (Safe.Lock(SyncRoot)) {
				OrderData data;
				if (!string.IsNullOrEmpty(orderId) && _ordersByOrderId.TryGetValue(orderId, out data)) {
					return data;
				}
				if (!string.IsNullOrEmpty(clOrdId) && _ordersByClOrdIdToOms.TryGetValue(clOrdId, out data)) {
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// Ties an order with the prefixed ClOrdID and no client to the current client and recovers
		/// its last report from the sent-message log. The log entry with the highest MsgSeqNum for
		/// the OrderID wins: with the current report at 10 and entries 8 and 12, 8 is skipped and
		/// 12 adopted. A missing number counts as -2 on the current report and -1 on the entry, so
		/// an entry replaces a current report without one.
		/// </summary>
		private void CheckReportNewChildOrder(OrderData data) {
			if (_client == null || data.FixClient != null) {
				return;
			}
			string clOrdId = null;
			if (data.UiOrder == null) {
				return;
			}
			clOrdId = data.UiOrder.ClOrdID;
			if (clOrdId == null || !clOrdId.StartsWith(ClOrdIdPrefix)) {
				return;
			}
			// Found suitable client for order
			data.FixClient = _client;
			// Without a snapshot the order keeps whatever last report it had.
			if (_messagesAtClientConnect != null) {
				foreach (IMessage msg in _messagesAtClientConnect) {
					if (msg.MsgType == MsgType.ExecutionReport) {
						string orderId = msg.FieldSet.GetString(FieldTag.OrderID);
						if (data.UiOrder.OrderID == orderId) {
							if (data.ExecReport != null) {
								if ((data.ExecReport.MsgSeqNum ?? -2) >= (msg.MsgSeqNum ?? -1)) {
									continue;
								}
							}
							Log.Trace("FixOrderServer assigned OrderData.ExecReport: " + msg);
							data.ExecReport = (IExecutionReport)msg;
						}
					}
				}
			}
		}
	}
}
