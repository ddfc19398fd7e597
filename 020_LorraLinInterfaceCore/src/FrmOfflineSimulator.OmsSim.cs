/*
 * Drives the offline simulator's order-management side by wiring local FIX senders that do not
 * reach a network and then feeding a scripted series of orders, execution reports and
 * notifications into the form. InitOmsSim first configures a FixClient and the feed client,
 * enables feed subscriptions and initializes securities, and only then starts injecting messages.
 * Most messages go through Receive, either as an Order or as the IExecutionReport paired with it
 * by NewIsOrder. A few orders go through InterfaceBroker.SendNewOrder instead. Several orders are
 * kept in fields (_petr4BiOrder, _vale3BiOrder, _bbdc4BiOrder, _alll11BiOrder, _vale5AppOrder) so
 * that later child orders and fills can point at their OrderID. The order of steps matters: fills
 * refer to orders created earlier, and the last block runs after the Orders_UpToDate notification.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LorraLin.Common.Utils;
using EFMsgs;
using LorraLin.Fix;
using LorraLin.Fix.Text;
using LorraLin.ClientServer;
using LorraLin.ClientServer.EFFix;
using LorraLin.Interface.Core.Orders;
using LorraLin.Interface.Core.Feeding;
using ZenraVan;
using LorraLin.Logging;
using LorraLin.InterfaceServer.Core;
using LorraLin.Common;
using IxnoZa.Structures;
using LorraLin.Interface.Core;
using LorraLin.Broker;
using System.Data.SqlClient;
using static LorraLin.Interface.Core.Utils;

namespace LorraLin.Interface.Core
{
  public partial class FrmOfflineSimulator : Form
  {
    /// <summary>
    /// Builds the whole simulated session in one pass; each Receive call sees the object state as
    /// set up to that point, so reordering blocks changes which orders exist when later fills and
    /// child orders look up an OrderID.
    /// </summary>
    public void InitOmsSim()
    {
      //only for ensuring this static method doesn't look dead
      DirOrdDataManager.DoNothing();

      //**** Our Senders ****
      _fixClient = new FixClient(_fixFactory);
      // The client gets a NullByteSender, a FieldSource decoder and a FixEncoder; the feed client
      // below gets the same byte sender type, so neither is given a network sender here.
      _fixClient.Sender.ByteSender = new NullByteSender();
      _fixClient.Decoder = new FieldSource();
      _fixClient.Sender.Encoder = new FixEncoder();

      //***** The other ones *****
      IServer server = _context.Get<IServer>();
      // The server's receiver and the broker are fetched from the shared context; the broker is
      // the object later used by SendNewOrder for application-side orders.
      LorraLin.ClientServer.EFFix.EFFixReceiver rc = server.MessageReceiver;
      LorraLin.Interface.Core.Orders.InterfaceBroker broker = _context.Get<InterfaceBroker>();

      //The FeedDataMngr's stuff
      FeedDataMngr.EFFixClient.Sender.ByteSender = new LorraLin.ClientServer.NullByteSender();

      //ask for feed updates
      FeedDataMngr.SubscriptionManager.Enabled = true;

      //Securities initialization
      if (!_securitiesInitialized) InitSecurities();

      //**** Orders *****
      LorraLin.InterfaceServer.Core.Order order;
      //Common orders
      order = _petr4BiOrder;
      // _petr4BiOrder is mutated in place without a new OrderID, so it keeps the one it already
      // holds; child orders and fills further down reference that OrderID until the field is
      // reassigned near the end.
      order.OrdStatus = OrdStatus.New;
      order.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      order.OrdType = OrdType.Market;
      order.Side = Side.Buy;
      order.Symbol = "PETR4";
      order.Price = 0;
      order.Text = "TesteRenata";
      order.Account = "1234";
      order.AccountID = 1;
      order.TargetStrategy = 1;
      Receive(order);

      // This and the next order reuse the party variable: GetOrCreateParty returns the
      // ExecutingTrader party for the given source, and its PartyID is then set to "Master".
      order = _petr3BiOrder;
      order.OrdStatus = OrdStatus.New;
      order.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      order.OrdType = OrdType.Market;
      order.Side = Side.Buy;
      order.Symbol = "PETR3";
      order.Price = 0;
      order.ExecInsts = new ExecInst[] { ExecInst.GoAlong, ExecInst.PegToVwap };
      order.Text = "TesteRenata2";
      IParty party = order.GetOrCreateParty(PartyRole.ExecutingTrader, PartyIDSource.ProprietaryCustomCode);
      party.PartyID = "Master";
      order.Account = "1234";
      order.AccountID = 1;
      Receive(order);

      order = _mgluBiOrder;
      order.OrdStatus = OrdStatus.New;
      order.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      order.OrdType = OrdType.Market;
      order.Side = Side.Buy;
      order.Symbol = "MGLU3";
      order.Price = 0;
      order.ExecInsts = new ExecInst[] { ExecInst.GoAlong, ExecInst.PegToVwap };
      order.Text = "TesteRenata3";
      party = order.GetOrCreateParty(PartyRole.ExecutingTrader, PartyIDSource.ProprietaryCustomCode);
      party.PartyID = "Master";
      order.Account = "1234";
      order.AccountID = 1;
      Receive(order);

      // Only MsgType and Side are changed here, so every other field keeps whatever the
      // _petr4BiOrderSell instance already holds.
      order = _petr4BiOrderSell;
      order.MsgType = LorraLin.Fix.MsgType.ExecutionReport;
      order.Side = Side.Sell;
      Receive(order);

      // A new Order is built from the sell order, so the side variations below are made on the new
      // instance and not on _petr4BiOrderSell; each variation gets a fresh OrderID so the receiver
      // sees a separate order.
      order = new LorraLin.InterfaceServer.Core.Order(order);
      order.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order.Side = Side.BuyMinus;
      Receive(order);

      order.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order.Side = Side.SellPlus;
      Receive(order);

      order.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order.Side = Side.SellShort;
      // MaxFloor is set only from this step on and stays 1100 for every later Receive of this same
      // instance.
      order.MaxFloor = 1100;
      Receive(order);

      order.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order.Side = Side.SellShortExempt;
      Receive(order);

      order.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order.Side = Side.Buy;
      // From here the instance carries both OrderQty and CashOrderQty; the next step clears
      // OrderQty, leaving an order expressed only by the cash amount 12345.67.
      order.CashOrderQty = 12345.67;
      Receive(order);

      order.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order.OrderQty = null;
      order.TargetStrategy = 1;
      Receive(order);

      order.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      // OrderQty goes back to 3000 and CashOrderQty is cleared, switching from a cash-sized to a
      // share-sized order, with TargetStrategy now 2009 instead of 1.
      order.OrderQty = 3000;
      order.TargetStrategy = 2009;
      order.CashOrderQty = null;
      Receive(order);

      order.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      // Adds an IntroducingFirm party alongside the parties the order already carries; it stays on
      // the instance for the VLOL11 step below.
      party = order.GetOrCreateParty(PartyRole.IntroducingFirm, PartyIDSource.ProprietaryCustomCode);
      party.PartyID = "Assessor 1";
      Receive(order);

      // No new OrderID is generated here, so this report reuses the OrderID of the previous
      // Receive with a different symbol and side.
      order.Symbol = "VLOL11";
      order.Side = Side.Buy;
      Receive(order);

      IExecutionReport er;
      // NewIsOrder hands back an order and its paired execution report; the order's fields are
      // filled in first and the paired report is what gets passed to Receive.
      InterfaceServer.Core.Order order2 = NewIsOrder(out er);
      // Kept in a field so the fills with PossibleOrderIDs further down can list its OrderID.
      _vale3BiOrder = order2;
      order2.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order2.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      order2.OrdStatus = OrdStatus.PendingNew;
      order2.OrdType = OrdType.Limit;
      order2.Side = Side.Sell;
      order2.Symbol = "VALE3";
      order2.OrderQty = 1273;
      order2.ExecInsts = new ExecInst[] { ExecInst.TrailingStopPeg, ExecInst.Work };
      order2.GetOrCreateParty(PartyRole.ExecutingTrader, PartyIDSource.ProprietaryCustomCode).PartyID = "Trader";
      order2.Account = "1235";
      order2.AccountID = 2;
      order2.SenderSubID = "Cliente FIX 1";
      Receive(er);

      //#### Obecome/CopyAs order
      InterfaceServer.Core.Order copyAsOrder;
      // NewIsOrderCopy derives copyAsOrder from order2 and returns its paired report in er; the
      // same er is received nine times below, each time after copyAsOrder gets a new OrderID and
      // new quantity and price values.
      NewIsOrderCopy(order2, out er, out copyAsOrder);
      copyAsOrder.OrderQty = null;
      copyAsOrder.Symbol = "VALE3";
      copyAsOrder.CashOrderQty = 15007.23;
      copyAsOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      Receive(er);

      copyAsOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      copyAsOrder.CashOrderQty = 12345.67;
      copyAsOrder.Price = 23.45;
      // CumQty is reset to 0 before several of these receives, so each variation starts with
      // nothing executed regardless of earlier steps.
      copyAsOrder.CumQty = 0;
      copyAsOrder.OrdStatus = OrdStatus.New;
      Receive(er);

      copyAsOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      copyAsOrder.CashOrderQty = null;
      copyAsOrder.OrderQty = 1200;
      copyAsOrder.Price = 24.56;
      copyAsOrder.CumQty = 0;
      Receive(er);

      copyAsOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      copyAsOrder.OrderQty = 2000;
      copyAsOrder.Price = 25.67;
      copyAsOrder.CumQty = 0;
      Receive(er);

      copyAsOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      copyAsOrder.OrderQty = 1000;
      copyAsOrder.CashOrderQty = null;
      copyAsOrder.Price = 0;
      copyAsOrder.CumQty = 0;
      Receive(er);

      copyAsOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      copyAsOrder.OrderQty = 2000;
      copyAsOrder.CashOrderQty = null;
      // Price is set to null here, unlike the neighbouring steps which use 0; the next step sets
      // it back to 0.
      copyAsOrder.Price = null;
      Receive(er);

      copyAsOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      copyAsOrder.OrderQty = 500;
      copyAsOrder.Price = 0;
      copyAsOrder.CumQty = 0;
      Receive(er);

      copyAsOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      copyAsOrder.OrderQty = 2000;
      copyAsOrder.Price = 0;
      copyAsOrder.CumQty = 0;
      Receive(er);

      copyAsOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      copyAsOrder.OrderQty = 3000;
      copyAsOrder.Price = 0;
      copyAsOrder.CumQty = 0;
      Receive(er);

      InterfaceServer.Core.Order order3 = NewIsOrder(out er);
      // Stored for the PossibleOrderIDs lists used by the unmatched fills.
      _bbdc4BiOrder = order3;
      order3.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order3.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      order3.OrdStatus = OrdStatus.Canceled;
      order3.OrdType = OrdType.Market;
      order3.Side = Side.Sell;
      order3.Symbol = "BBDC4";
      order3.OrderQty = 1058;
      // The text contains embedded newline characters, so it is received as a multi-line string.
      order3.Text = "Executar apenas quando\neu ligar reclamando\ne chingando todo mundo.";
      order3.GetOrCreateParty(PartyRole.ExecutingTrader, PartyIDSource.ProprietaryCustomCode).PartyID = "Broker";
      order3.Account = "1236";
      order3.AccountID = 3;
      order3.SenderSubID = "Cliente FIX 2";
      order3.ExecInsts = new ExecInst[] { ExecInst.PegToLimitPrice, ExecInst.OkToCross };
      Receive(er);

      InterfaceServer.Core.Order order4 = NewIsOrder(out er);
      // Stored so the fills below can target this order's OrderID directly.
      _alll11BiOrder = order4;
      order4.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order4.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      order4.OrdStatus = OrdStatus.PendingReplace;
      order4.OrdType = OrdType.Limit;
      order4.TimeInForce = TimeInForce.Day;
      order4.Side = Side.Buy;
      order4.Symbol = "ALL11";
      order4.CashOrderQty = 92300.17;
      order4.Text = "Executar!";
      order4.GetOrCreateParty(PartyRole.ExecutingTrader, PartyIDSource.ProprietaryCustomCode).PartyID = "Master";
      order4.Account = "1237";
      order4.AccountID = 4;
      // OrigTime is today at 11:12:13; the second report for this order moves it to 12:13:14.
      order4.OrigTime = DateTime.Today.Add(new TimeSpan(11, 12, 13));
      order4.SenderSubID = "Cliente FIX 3";
      order4.ExecInsts = new ExecInst[] { ExecInst.PegToLimitPrice, ExecInst.OkToCross };
      Receive(er);

      // The second report for the same order and OrderID changes symbol, account, side, order type
      // and time in force and is sent as a BrokerReject with PendingReplace status.
      order4.Symbol = "ALLL11";
      order4.Account = "12370";
      order4.OrdStatus = OrdStatus.PendingReplace;
      order4.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerReject;
      order4.OrderQty += 200;
      order4.OrderQty += 34000.34;
      order4.Price += 1.5;
      order4.OrdType = OrdType.Market;
      order4.Side = Side.Sell;
      order4.TimeInForce = TimeInForce.GoodTillCancel;
      order4.Text = "Agora!!!";
      order4.SenderSubID = "Cliente FIX 4";
      order4.OrigTime = DateTime.Today.Add(new TimeSpan(12, 13, 14));
      Receive(er);

      // Worked values for the reject below: OrderQty goes from 1732 to 1932 and Price from 46.78
      // to 48.28 before the second Receive.
      InterfaceServer.Core.Order order5 = NewIsOrder(out er);
      order5.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order5.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      order5.Price = 46.78;
      order5.OrdStatus = OrdStatus.PendingReplace;
      order5.OrdType = OrdType.Limit;
      order5.TimeInForce = TimeInForce.Day;
      order5.Side = Side.Buy;
      order5.Symbol = "PETR4";
      order5.OrderQty = 1732;
      order5.Text = "Spread PETR4xPETR3 - Leg #1";
      order5.OrigTime = DateTime.Today.Add(new TimeSpan(13, 14, 15));
      order5.Account = "123456789";
      // Account is set while AccountID is explicitly null, so this order carries an account code
      // with no numeric account id.
      order5.AccountID = default(int?);
      order5.ExecInsts = new ExecInst[] { ExecInst.PegToLimitPrice, ExecInst.OkToCross };
      Receive(er);
      order5.OrdStatus = OrdStatus.PendingReplace;
      order5.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerReject;
      order5.OrderQty += 200;
      order5.Price += 1.5;
      order5.OrdType = OrdType.Market;
      order5.Side = Side.Sell;
      order5.TimeInForce = TimeInForce.GoodTillCancel;
      Receive(er);

      InterfaceServer.Core.Order order6 = NewIsOrder(out er);
      order6.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order6.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      order6.OrdStatus = OrdStatus.New;
      order6.OrdType = OrdType.Limit;
      order6.TimeInForce = TimeInForce.GoodTillDate;
      // GoodTillDate needs an expiry; it is set to two days and five minutes from now, and the
      // reject below moves it to one day and 25 minutes from now before the time in force switches
      // to GoodTillCancel.
      order6.ExpireTime = DateTime.Now.AddDays(2).AddMinutes(5);
      order6.Side = Side.Sell;
      order6.OrderQty = 1622;
      order6.Symbol = "PETR3";
      order6.Text = "Spread PETR4xPETR3 - Leg #2";
      order6.Account = "123456789";
      order6.AccountID = default(int?);
      order6.ExecInsts = new ExecInst[] { ExecInst.PegToLimitPrice, ExecInst.OkToCross };
      Receive(er);
      order6.OrdStatus = OrdStatus.PendingReplace;
      order6.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerReject;
      order6.TimeInForce = TimeInForce.GoodTillDate;
      order6.ExpireTime = DateTime.Now.AddDays(1).AddMinutes(25);
      // With OrderQty 1622 this makes 1822 on the rejected report.
      order6.OrderQty += 200;
      order6.Price += 1.5;
      order6.OrdType = OrdType.Market;
      order6.Side = Side.Sell;
      order6.TimeInForce = TimeInForce.GoodTillCancel;
      Receive(er);

      // Same setup as the previous order; the only difference on the second report is ExtExecType
      // Hidden and a new text.
      InterfaceServer.Core.Order order7 = NewIsOrder(out er);
      order7.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      order7.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      order7.OrdStatus = OrdStatus.New;
      order7.OrdType = OrdType.Limit;
      order7.TimeInForce = TimeInForce.GoodTillDate;
      order7.ExpireTime = DateTime.Now.AddDays(2).AddMinutes(5);
      order7.Side = Side.Sell;
      order7.OrderQty = 1622;
      order7.Symbol = "PETR3";
      order7.Text = "BI Order will be hidden";
      order7.Account = "123456789";
      order7.AccountID = default(int?);
      order7.ExecInsts = new ExecInst[] { ExecInst.PegToLimitPrice, ExecInst.OkToCross };
      Receive(er);
      order7.OrdStatus = OrdStatus.PendingReplace;
      order7.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerReject;
      order7.TimeInForce = TimeInForce.GoodTillDate;
      order7.ExpireTime = DateTime.Now.AddDays(1).AddMinutes(25);
      order7.OrderQty += 200;
      order7.Price += 1.5;
      order7.OrdType = OrdType.Market;
      order7.Side = Side.Sell;
      order7.TimeInForce = TimeInForce.GoodTillCancel;
      // Marks the second report for this order as Hidden, while the first report for the same
      // order was received without it.
      order7.ExtExecType = ExtendedExecType.Hidden;
      order7.Text = "Hidden: Testing hide";
      Receive(er);

      //ER Orders
      InterfaceServer.Core.Order erOrder;
      IExecutionReport senderER;
      // Each of the three following reports links to the PETR4 order through BiParentOrderID, so
      // they share one parent OrderID while each has its own generated OrderID.
      erOrder = NewIsOrder(out senderER);
      erOrder.ReportType = LorraLin.InterfaceServer.Core.ReportType.Order;
      erOrder.BiParentOrderID = _petr4BiOrder.OrderID;
      erOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      erOrder.OrdStatus = OrdStatus.Calculated;
      erOrder.Side = Side.Buy;
      erOrder.Symbol = "PETR4";
      Receive(senderER);

      erOrder = NewIsOrder(out senderER);
      erOrder.ReportType = LorraLin.InterfaceServer.Core.ReportType.Order;
      erOrder.BiParentOrderID = _petr4BiOrder.OrderID;
      erOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      erOrder.OrdStatus = OrdStatus.Calculated;
      erOrder.Side = Side.Buy;
      erOrder.Symbol = "PETR4";
      Receive(senderER);

      erOrder = NewIsOrder(out senderER);
      erOrder.ReportType = LorraLin.InterfaceServer.Core.ReportType.Order;
      erOrder.BiParentOrderID = _petr4BiOrder.OrderID;
      erOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      erOrder.OrdStatus = OrdStatus.Calculated;
      erOrder.Side = Side.Buy;
      erOrder.Symbol = "PETR4";
      Receive(senderER);

      // This order is not given an OrderID here and goes through broker.SendNewOrder instead of
      // Receive; it is kept in _vale5AppOrder so a later fill can read its OrderID and Symbol
      // after SendNewOrder has run.
      erOrder = NewIsOrder(out senderER);
      erOrder.ReportType = LorraLin.InterfaceServer.Core.ReportType.Order;
      erOrder.OrdStatus = OrdStatus.Calculated;
      erOrder.Side = Side.Sell;
      erOrder.Symbol = "VALE5";
      _vale5AppOrder = erOrder;
      broker.SendNewOrder(erOrder);

      erOrder = NewIsOrder(out senderER);
      erOrder.ReportType = LorraLin.InterfaceServer.Core.ReportType.Order;
      erOrder.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      erOrder.OrdStatus = OrdStatus.Canceled;
      erOrder.Side = Side.Sell;
      erOrder.Symbol = "BBDC4";
      Receive(senderER);


      //##### New Orders - Basket #####
      string basketId = LorraLin.Interface.Core.Orders.BasketSender.GenerateNextBasketOrderId();
      erOrder = NewIsOrder(out senderER);
      erOrder.ReportType = LorraLin.InterfaceServer.Core.ReportType.Order;
      erOrder.OrdStatus = OrdStatus.PartiallyFilled;
      erOrder.Side = Side.Sell;
      erOrder.Symbol = "PETR4";
      erOrder.OrderQty = 250;
      erOrder.Account = "1234";
      // The memo is a '|'-separated list of key=value fields after a leading label; only this
      // first basket order carries a gqty field.
      erOrder.Memo = $"Int order|pid={basketId}|qtyf=54.11504851964|gqty=5";
      broker.SendNewOrder(erOrder);

      erOrder = NewIsOrder(out senderER);
      erOrder.ReportType = LorraLin.InterfaceServer.Core.ReportType.Order;
      erOrder.OrdStatus = OrdStatus.PartiallyFilled;
      erOrder.Side = Side.Sell;
      erOrder.Symbol = "OGXP3";
      erOrder.OrderQty = 1000;
      erOrder.Account = "1234";
      erOrder.Memo = $"Int order|pid={basketId}|qtyf=191.67000610150";
      broker.SendNewOrder(erOrder);

      erOrder = NewIsOrder(out senderER);
      erOrder.ReportType = LorraLin.InterfaceServer.Core.ReportType.Order;
      erOrder.OrdStatus = OrdStatus.Filled;
      erOrder.Side = Side.Sell;
      erOrder.Symbol = "VALE5";
      erOrder.OrderQty = 300;
      erOrder.Account = "1234";
      erOrder.Memo = $"Int order|pid={basketId}|qtyf=65.11504851964";
      // CumQty equals OrderQty (300) so this Filled order is fully executed.
      erOrder.CumQty = erOrder.OrderQty.Value;
      broker.SendNewOrder(erOrder);

      erOrder = NewIsOrder(out senderER);
      erOrder.ReportType = LorraLin.InterfaceServer.Core.ReportType.Order;
      erOrder.OrdStatus = OrdStatus.Calculated;
      erOrder.Side = Side.Sell;
      erOrder.Symbol = "ITUB4";
      erOrder.OrderQty = 400;
      erOrder.Account = "1234";
      erOrder.Memo = $"Int order|pid={basketId}|qtyf=73.88837305312";
      // Calculated order with 400 ordered, 200 cumulative and LeavesQty 0.
      erOrder.CumQty = 200;
      erOrder.LeavesQty = 0;
      broker.SendNewOrder(erOrder);

      //Fill ER -- Broker/Feeder order
      InterfaceServer.Core.Order erOrderFill;
      IExecutionReport senderERFill;
      // Each fill gets a fresh ExecID from GenerateExecId so the receiver treats them as separate
      // executions against _petr4BiOrder's OrderID.
      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      erOrderFill.OrderID = _petr4BiOrder.OrderID;
      erOrderFill.ExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "PETR4";
      erOrderFill.LastPx = 33.4;
      erOrderFill.LastQty = 200;
      Receive(senderERFill);

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      erOrderFill.OrderID = _petr4BiOrder.OrderID;
      erOrderFill.ExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "PETR4";
      erOrderFill.LastPx = 33.3;
      erOrderFill.LastQty = 300;
      Receive(senderERFill);

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      erOrderFill.OrderID = _petr4BiOrder.OrderID;
      erOrderFill.ExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "PETR4";
      erOrderFill.LastPx = 33.6;
      erOrderFill.LastQty = 200;
      Receive(senderERFill);

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      // The fill targets the ALLL11 order's OrderID but carries the symbol BBDC4, which differs
      // from that order's symbol.
      erOrderFill.OrderID = _alll11BiOrder.OrderID;
      erOrderFill.ExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "BBDC4";
      erOrderFill.LastPx = 23.4;
      erOrderFill.LastQty = 200;
      Receive(senderERFill);

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      erOrderFill.OrderID = _alll11BiOrder.OrderID;
      erOrderFill.ExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "PETR4";
      erOrderFill.LastPx = 33.4;
      erOrderFill.LastQty = 100;
      Receive(senderERFill);

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      erOrderFill.OrderID = _petr4BiOrder.OrderID;
      erOrderFill.ExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "PETR4";
      erOrderFill.LastPx = 33.4;
      // A zero-quantity execution against an order of 500 with nothing cumulative; the same report
      // is then received again with ExtExecType Hidden.
      erOrderFill.LastQty = 0;
      erOrderFill.CumQty = 0;
      erOrderFill.OrderQty = 500;
      erOrderFill.Text = "Will be hidden";
      Receive(senderERFill);
      erOrderFill.ExtExecType = ExtendedExecType.Hidden;
      Receive(senderERFill);

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      erOrderFill.OrderID = _alll11BiOrder.OrderID;
      // This execution has no ExecID and is identified by SystemExecID "1"; the second receive
      // differs only in LastPx (33.7 to 33.8), and the third then adds an ExecID.
      erOrderFill.ExecID = null;
      erOrderFill.SystemExecID = "1";
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "PETR4";
      erOrderFill.LastPx = 33.7;
      erOrderFill.LastQty = 300;
      Receive(senderERFill);
      erOrderFill.LastPx = 33.8;
      Receive(senderERFill);
      erOrderFill.ExecID = "7";
      Receive(senderERFill); //must be filtered

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      // With no OrderID the fill carries a ';'-joined list of candidate OrderIDs built from three
      // stored orders; the next two fills offer only two candidates.
      erOrderFill.OrderID = null;
      erOrderFill.PossibleOrderIDs = _vale3BiOrder.OrderID + ";" + _bbdc4BiOrder.OrderID + ";" + _alll11BiOrder.OrderID;
      erOrderFill.ExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "PETR4";
      erOrderFill.LastPx = 33.4;
      erOrderFill.LastQty = 200;
      Receive(senderERFill);

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      erOrderFill.OrderID = null;
      erOrderFill.PossibleOrderIDs = _vale3BiOrder.OrderID + ";" + _bbdc4BiOrder.OrderID;
      erOrderFill.ExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "PETR4";
      erOrderFill.LastPx = 33.3;
      erOrderFill.LastQty = 300;
      Receive(senderERFill);

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      erOrderFill.OrderID = null;
      erOrderFill.PossibleOrderIDs = _vale3BiOrder.OrderID + ";" + _bbdc4BiOrder.OrderID;
      // Unlike the previous fill, this one sets SystemExecID from GenerateExecId; ExecID keeps
      // whatever NewIsOrder left in it.
      erOrderFill.SystemExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.Canceled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = "PETR4";
      erOrderFill.LastPx = 33.3;
      erOrderFill.LastQty = 300;
      Receive(senderERFill);

      erOrderFill = NewIsOrder(out senderERFill);
      erOrderFill.ReportType = LorraLin.InterfaceServer.Core.ReportType.CompleteBlock;
      // Reads the OrderID and Symbol that _vale5AppOrder holds after going through
      // broker.SendNewOrder, giving a PartiallyFilled execution of 200 at 33.4.
      erOrderFill.OrderID = _vale5AppOrder.OrderID;
      erOrderFill.ExecID = GenerateExecId();
      erOrderFill.OrdStatus = OrdStatus.PartiallyFilled;
      erOrderFill.Side = Side.Sell;
      erOrderFill.Symbol = _vale5AppOrder.Symbol;
      erOrderFill.LastPx = 33.4;
      erOrderFill.LastQty = 200;
      Receive(senderERFill);


      //##### Simulated notifications #####

      //Not Connected
      Receive(new EFNotifyMsg(NotifyCodes.Info_EFProcNotConnected));
      //Orders_UpToDate
      Receive(new EFNotifyMsg(NotifyCodes.Info_Orders_UpToDate));


      //Esse precisa ser o último! 
      //É recebido após o _Orders_UpToDate, realmente roda-la após o Fill
      InterfaceServer.Core.Order petr4BiOrderSimSend;
      IExecutionReport petr4BiOrderSimSenderReport;
      petr4BiOrderSimSend = NewIsOrder(out petr4BiOrderSimSenderReport);
      // _petr4BiOrder is reassigned here, so any later reference to the field points to this new
      // order rather than the one the fills above used.
      _petr4BiOrder = petr4BiOrderSimSend;
      petr4BiOrderSimSend.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      petr4BiOrderSimSend.OrdStatus = OrdStatus.PendingNew;
      petr4BiOrderSimSend.Side = Side.Buy;
      petr4BiOrderSimSend.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      petr4BiOrderSimSend.OrdType = OrdType.Market;
      petr4BiOrderSimSend.Side = Side.Buy;
      petr4BiOrderSimSend.Symbol = "PETR4";
      petr4BiOrderSimSend.ExecInsts = new ExecInst[] { ExecInst.GoAlong, ExecInst.PegToVwap };
      petr4BiOrderSimSend.Text = "Executar Tudo!! (Após Orders_UpToDate)";
      petr4BiOrderSimSend.GetOrCreateParty(PartyRole.ExecutingTrader, PartyIDSource.ProprietaryCustomCode).PartyID = "Master";
      petr4BiOrderSimSend.Account = "1234";
      petr4BiOrderSimSend.AccountID = 1;
      Receive(petr4BiOrderSimSenderReport);
      
      // The same report is received again with a new OrderID, symbol, side, text and a single exec
      // instruction, so it arrives as a second distinct pending-new order.
      petr4BiOrderSimSend.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      petr4BiOrderSimSend.Symbol = "VALE5";
      petr4BiOrderSimSend.Text = "Ordem pend. new com popup";
      petr4BiOrderSimSend.Side = Side.Sell;
      petr4BiOrderSimSend.ExecInsts = new ExecInst[] { ExecInst.PegToVwap };
      Receive(petr4BiOrderSimSenderReport);
      
      petr4BiOrderSimSend = NewIsOrder(out petr4BiOrderSimSenderReport);
      petr4BiOrderSimSend.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      petr4BiOrderSimSend.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      petr4BiOrderSimSend.OrdStatus = OrdStatus.New;
      petr4BiOrderSimSend.OrdType = OrdType.Limit;
      petr4BiOrderSimSend.TimeInForce = TimeInForce.Day;
      petr4BiOrderSimSend.Side = Side.Buy;
      petr4BiOrderSimSend.Symbol = "VALE5";
      petr4BiOrderSimSend.OrderQty = 1732;
      petr4BiOrderSimSend.OrigTime = DateTime.Today.Add(new TimeSpan(13, 14, 15));
      petr4BiOrderSimSend.Text = "Pending repl. with popup";
      petr4BiOrderSimSend.Account = "123456789";
      petr4BiOrderSimSend.AccountID = default(int?);
      petr4BiOrderSimSend.ExecInsts = new ExecInst[] { ExecInst.PegToLimitPrice, ExecInst.OkToCross };
      Receive(petr4BiOrderSimSenderReport);
      // The same order is sent again as a BrokerReject with PendingReplace in both OrdStatus and
      // ExecType.
      petr4BiOrderSimSend.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerReject;
      petr4BiOrderSimSend.OrdStatus = OrdStatus.PendingReplace;
      petr4BiOrderSimSend.ExecType = ExecType.PendingReplace;
      Receive(petr4BiOrderSimSenderReport);

      // Last message of the run: a PendingCancel order received as a BrokerAck, with no follow-up
      // report.
      petr4BiOrderSimSend = NewIsOrder(out petr4BiOrderSimSenderReport);
      petr4BiOrderSimSend.OrderID = SimulatedInterfaceBroker.GenerateOrderID();
      petr4BiOrderSimSend.ReportType = LorraLin.InterfaceServer.Core.ReportType.BrokerAck;
      petr4BiOrderSimSend.OrdStatus = OrdStatus.PendingCancel;
      petr4BiOrderSimSend.OrdType = OrdType.Limit;
      petr4BiOrderSimSend.TimeInForce = TimeInForce.Day;
      petr4BiOrderSimSend.Side = Side.Buy;
      petr4BiOrderSimSend.Symbol = "ITUB4";
      petr4BiOrderSimSend.OrderQty = 1735;
      petr4BiOrderSimSend.OrigTime = DateTime.Today.Add(new TimeSpan(13, 14, 15));
      petr4BiOrderSimSend.Text = "Pending canc. with popup";
      petr4BiOrderSimSend.Account = "123456789";
      petr4BiOrderSimSend.AccountID = default(int?);
      Receive(petr4BiOrderSimSenderReport);
    }
  }
}
