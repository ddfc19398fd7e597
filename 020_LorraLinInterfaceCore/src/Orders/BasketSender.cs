using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Threading;
using LorraLin.Broker;
using LorraLin.Common.Utils;
using LorraLin.Common.UI;
using LorraLin.Fix;
using LorraLin.Interface.Core.Feeding;
using LorraLin.InterfaceServer.Core;
using LorraLin.Logging;
using IOrder = LorraLin.InterfaceServer.Core.IOrder;
using ISecurity = LorraLin.Interface.Core.Feeding.ISecurity;

namespace LorraLin.Interface.Core.Orders
{
    internal class BasketSender
    {
        /// <summary>
        /// The counter is static, so basket IDs are unique per process, not per sender.
        /// </summary>
        private static int _lastBasketOrderId = 0;

        private LorraLin.Common.Utils.IRegistry _context;
        private SubscriptionSet _subscriptions;
        private TradingClient _client;
        private string _basketSymbol;
        private double _price = double.MinValue;
        private PriceType _priceType = PriceType.Manual;
        private RoundingOptions _roundingOptions = RoundingOptions.NoRounding;
        private StringBuilder _errorMessages = new StringBuilder();
        private BasketUiOrder _basketOrder;
        private bool _keepSubscriptions = false;
        private IList<IOrder> _lastOrders;
        private IList<IOrder> _lastRejectedOrders;
        private bool _invertOnSell = true;
        /// <summary>
        /// The default of 1 is the quantity used for each group when none is set.
        /// </summary>
        private decimal _groupTotalQty = 1;
        private static int _basketItemId = 0;

        public BasketSender(LorraLin.Common.Utils.IRegistry context)
        {
            _context = context;
            
            _subscriptions = new SubscriptionSet();
            _subscriptions.AddType(MDEntryType.BID, MDEntryType.OFFER, MDEntryType.TRADE);
        }

        public event DelegVoid _subscriptionUpdated;
        public event DelegVoid SubscriptionUpdated
        {
            add
            {
                _subscriptionUpdated += value;
                // Rewiring on add and remove keeps feed handlers attached only while someone
                // listens.
                UpdateCallbacks();
            }
            remove
            {
                _subscriptionUpdated -= value;
                UpdateCallbacks();
            }
        }


        public IList<IOrder> Orders
        {
            get
            {
                return _lastOrders;
            }
        }


        public string BasketSymbol
        {
            get { return _basketSymbol; }
            set { _basketSymbol = value; }
        }

        public TradingClient Client
        {
            get { return _client; }
            set { _client = value; }
        }

        public double Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public PriceType PriceType
        {
            get { return _priceType; }
            // Changing the price type changes which feed events are needed, so the handlers are
            // rewired.
            set { _priceType = value; UpdateCallbacks(); }
        }

        public RoundingOptions RoundingOptions
        {
            get { return _roundingOptions; }
            set { _roundingOptions = value; }
        }

        public string ErrorMessages
        {
            get { return _errorMessages.ToString(); }
        }

        /// <summary>
        /// BasketOrder is a UiOrder created in GenericMainForm, who contains  
        /// a IOrder member with BrokerOrder. This IOrder with BrokerOrder is used in
        /// BrokerOrder.GroupTotalQty
        /// </summary>
        public BasketUiOrder BasketOrder
        {
            get
            {
                return _basketOrder;
            }
            set
            {
                _basketOrder = value;
            }
        }

        /// <summary>
        /// When this flag is true, the subscriptions aren` unsubscribed after building ou sending the basket.
        /// </summary>
        public bool KeepSubscriptions
        {
            get { return _keepSubscriptions; }
            set { _keepSubscriptions = value; }
        }

        /// <summary>
        /// When true, the prices placed by "Relative to last trade" and "relative to counter offer" will be
        /// inverted if order is a sell order. This means that the order will be made more aggressive when
        /// Increasing the percentage.
        /// </summary>
        public bool InvertOnSell
        {
            get { return _invertOnSell; }
            set { _invertOnSell = value; }
        }

        /// <summary>
        /// Contains a value default = 1 that will be used in each order of the group by
        /// BrokerLogin, to make it possible to split orders in ways different than 
        /// lot sizes.
        /// </summary>
        public decimal GroupTotalQty
        {
            get
            {
                return _groupTotalQty;
            }
            set
            {
                _groupTotalQty = value;
            }
        }

        /// <summary>
        /// Gets or sets /n field _lastBasketOrderId;
        /// This fields is forced to be equal to BasketOrderId an a saved simulation, ww have a partial simulation
        /// results (Matches or Rejections), which means that those clordids are exploded children of parable BasketOrderId,;
        /// since we are using GroupID of BasketOrderId to join partial matches. When the BL receives those partial matches
        /// it creates an empty OrdinaryOrders that awaits its population when the  OE finally receives those informations
        /// This treatment occurs both on live orders and using SimulatedBrokers.;;
        /// </summary>
        public static int LastBasketOrderId
        {
            get { return BasketSender._lastBasketOrderId; }
            // Forcing the counter makes the next generated basket ID equal to value + 1.
            set
            {
                Log.Trace("Forced BasketSender._lastBasketOrderId: {0}->{1}", _lastBasketOrderId, value);
                BasketSender._lastBasketOrderId = value;
            }
        }

        public static string GenerateNextBasketOrderId()
        {
            // A ordem da basket é uma ordem válida
            int orderId = Interlocked.Increment(ref _lastBasketOrderId);
            // Interlocked keeps concurrent callers from getting the same number. Example: after a
            // forced value of 7, the next ID is "*B 8".
            return "*B " + orderId;
        }

        public IList<IOrder> Build(DataTable table, IList<IOrder> rejectedOrders)
        {
            _lastOrders = null;
            _errorMessages = new StringBuilder();
            StringBuilder statusMessages = new StringBuilder();
            string clientAccount = null;
            List<IOrder> orders = new List<IOrder>();
            IBroker broker = _context.Get<IBroker>();

            // Se for usado preço percentual do último ou melhor contraparte, tem que recupor
            // os prêmios de book e trade atuais
            bool useCurrentPrices = false;
            // Only these two price types read live book or trade data. Manual and Market rows need
            // no subscriptions.
            if (_priceType == PriceType.PercentagemFromLastTrade
                || _priceType == PriceType.BestCounterOffer)
            {
                useCurrentPrices = true;
            }

            // Precisa ler todos os símbolos do table para determinar os tipos de preços a serem recuperados
            // de cada um
            if (useCurrentPrices)
            {
                List<ISecurity> securities = new List<ISecurity>();
                foreach (DataRow row in table.Rows)
                {
                    // ignorar linhas deletadas
                    if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    string symbol = (string)row["Symbol0"];

                    // Sempre recuperar a TRADE data
                    ISecurity security = FeedDataMngr.GetSecurityBySymbol(symbol);
                    securities.Add(security);

                    // Se for a melhor contraparte sem rounding, ou seja, a busca do MDIncGrp,
                    // também precisa recuperar o papel fracionário associado nas mesmas condições
                    if (_priceType == PriceType.BestCounterOffer && _roundingOptions == RoundingOptions.NoRounding && row["OrderQty0"] != DBNull.Value)
                    {
                        double qty = (double)row["OrderQty0"];
                        // A default of 100 is used here only to decide whether the fractional
                        // symbol must also be subscribed. The build loop below uses its own
                        // default.
                        int roundLot = 100;
                        if (security != null && security.RoundLot != null)
                        {
                            roundLot = (int)security.RoundLot;
                        }

                        // Papel fracionário necessário, precisa recuperar também
                        if (qty % roundLot > 1e-05)
                        {
                            IUiSecurity fracSecurity = FeedDataMngr.GetFractionalUiSecurity(security);
                            if (fracSecurity != null)
                            {
                                securities.Add(fracSecurity.Security);
                            }
                        }
                    }
                }

                // Subscreve todos os símbolos usados e remove outros porventura subscritos
                _subscriptions.Subscribe(securities);
                _subscriptions.UnsubscribeNotInList(securities);
            }

            int rowCount = table.Rows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                DataRow row = table.Rows[i];
                // ignorar linhas deletadas
                if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                try
                {
                    IOrder order = (IOrder)broker.NewOrder();

                    object side = row["Side0"];
                    object orderQty = row["OrderQty0"];
                    object factor = row["GroupQtyFactor"];
                    object price = row["PriceLimit0"];
                    string symbol = (string)row["Symbol0"];

                    order.Symbol = symbol;

                    // Null cells leave the broker's defaults on the order instead of throwing on
                    // the cast.
                    if (orderQty != DBNull.Value)
                    {
                        order.OrderQty = (double)orderQty;
                    }

                    if (side != DBNull.Value)
                    {
                        order.Side = (Side)side;
                    }
                    
                    if(factor != DBNull.Value)
                    {
                        order.GroupQtyFactor = (double)factor;
                    }

                    // salva o dataRow dentro da ordem para recuperar informações
                    // de conta e flag de ordem
                    ((LorraLin.Broker.IOrder)order).UserData = row;

                    if (price != DBNull.Value)
                    {
                        order.Price = (double)price;
                    }

                    IFixOrder fixOrder = order as IFixOrder;

                    // Todas as ordens da basket, qualquer que seja seu priceType, serão
                    // IOC (HandlInst 3) ou NonAuto (HandlInst 4)
                    order.HandlInst = HandlInst.IOC;

                    // No caso de Validade, é possível usar o valor de Ordens individuais, ou determinar por
                    // parâmetros. Por enquanto vai por Day mesmo.
                    if (fixOrder != null)
                    { 
                        fixOrder.TimeInForce = TimeInForce.Day;
                    }

                    // Schema da tabela: Symbol,Side,OrderQty,PriceType,PriceLimit, GroupQtyFactorClOrdId,ClientAccount
                    // PriceType: M=Market; *=Usar preço de importação; N=negócio; O=melhor oferta (+1c)
                    //            C=melhor compra; V=melhor venda; P=percentual do último negócio; F=percentual da melhor contraparte
                    // PriceLimit0: pode ter formatos: "1,50" ou "2%"
                    //              Se o preço de campos numéricos não for numérico, o valor será descartado

                    // No caso do importer, o preço é ignorado e a ordem sempre e a mercado
                    switch (_priceType)
                    {
                        case PriceType.Market:
                            order.Price = null;
                            order.OrdType = OrdType.Market;
                            break;
                        case PriceType.PercentagemFromLastTrade:
                            IUiSecurity sec = GetSecurity(symbol);
                            if (sec != null)
                            {
                                double? lastPrice = sec.LastPrice;
                                if (lastPrice == null)
                                {
                                    Log.Error("Não foi possível determinar o preço de último trade de '{0}'. Esta linha importada será descartada.", sec.Symbol);
                                    rejectedOrders.Add(order);
                                    // This continue leaves the switch and moves the enclosing for
                                    // loop to the next row. The order goes only to rejectedOrders
                                    // and never reaches orders.
                                    continue;
                                }
                                double refPercentage = _price;
                                if (_invertOnSell && order.Side == Side.Sell)
                                    refPercentage = -refPercentage;
                                // The percentage is applied to the last trade and then snapped to
                                // the tick. Example: last 20.00 at +2% gives 20.40. For a sell
                                // with InvertOnSell the sign flips to -2%, giving 19.60.
                                order.Price = Utils.RoundPx(sec, lastPrice.Value * (1 + refPercentage * 0.01d));
                                Log.Trace("OrderImporter.Import() - Assigning order.Price={0} (order.Symbol={3}, PercentagemFromLastTrade) using reference last price {1} with percentage {2}%",
                                    order.Price, lastPrice, refPercentage, order.Symbol);
                            }
                            else
                            {
                                Log.Error("O papel '{0}' não foi reconhecido. Esta linha importada será descartada.", symbol);
                                rejectedOrders.Add(order);
                                continue;
                            }
                            break;
                        case PriceType.BestCounterOffer:
                            // The symbol is subscribed here before its book is read, even if the
                            // first pass already covered it.
                            _subscriptions.SubscribeSync(symbol);
                            sec = GetSecurity(symbol);
                            if (sec != null)
                            {
                                double? counterOfferPx = null;
                                // A buy takes the best ask and a sell the best bid. Any other side
                                // leaves the price null, and the row is rejected.
                                switch (order.Side)
                                {
                                    case Side.Buy:
                                        counterOfferPx = sec.AskPrice;
                                        break;
                                    case Side.Sell:
                                        counterOfferPx = sec.BidPrice;
                                        break;
                                }
                                if (counterOfferPx == null)
                                {
                                    // Unlike the log-only rejections, this message goes to
                                    // _errorMessages. Send refuses to send anything while that
                                    // buffer is non-empty.
                                    _errorMessages.AppendFormat("Book vazio na contraparte de '{0}'. Esta linha importada será descartada.", sec.Symbol);
                                    rejectedOrders.Add(order);
                                    continue;
                                }
                                Log.Trace("OrderImporter.Import() - Assigning order.Price={0} using counteroffer at price {1}", order.Price, counterOfferPx);
                                order.Price = Utils.RoundPx(sec, (double)counterOfferPx);
                            }
                            else
                            {
                                Log.Error("O papel '{0}' não foi reconhecido. Esta linha importada será descartada.", symbol);
                                rejectedOrders.Add(order);
                                continue;
                            }
                            break;
                        case PriceType.Manual:
                        default:
                            break;
                    }

                    // This runs for every price type, so manual prices are snapped to the tick as
                    // well. Market orders have a null price and are skipped.
                    IUiSecurity irowSec = GetSecurity(symbol);
                    if (irowSec != null && order.Price != null && irowSec.MinPriceIncrement != null)
                    {
                        order.Price = Utils.RoundPx(irowSec, (double)order.Price);
                    }

                    // Obter a conta do cliente da planilha ou do tradingClient
                    if (row["ClientAccount"] != DBNull.Value)
                    {
                        order.Account = (string)row["ClientAccount"];
                    }
                    else if (_client != null)
                    {
                        clientAccount = OrderFormUtils.GetClientAccount(_client, symbol);
                        order.Account = clientAccount;
                    }
                    else
                    {
                        // Algum problema com a string de conta. Ignorar essa importação
                        _errorMessages.AppendFormat("Ordem de '{0}' não tem conta de cliente atribuída." + Environment.NewLine, symbol);
                        // One row with no resolvable account aborts the whole build. No orders are
                        // returned, and subscriptions are released unless KeepSubscriptions is
                        // set.
                        FinishBasketBuilding();
                        // After this null return, BuildAndSend still calls Send. Send stops at the
                        // _errorMessages check before it iterates the orders.
                        return null;
                    }

                    // Verifica se é lote fracionário para reduzir a ordem regular à quantidade da Round Lot size e criar uma 
                    // fracionária separada
                    IUiSecurity uiSecurity = GetSecurity(symbol);
                    if (uiSecurity != null)
                    {
                        // The default lot of 1 applies when the security has no RoundLot. Whole
                        // quantities then leave no remainder, but 12.5 still splits off 0.5.
                        double roundLot = 1;
                        if (uiSecurity.RoundLot != null)
                        {
                            roundLot = (int)uiSecurity.RoundLot;
                        }

                        // The remainder is taken in floating point, so it is compared against
                        // 1e-05 below rather than zero. Example: 250 with a round lot of 100 gives
                        // 50. With NoRounding this becomes a regular order of 200 plus a
                        // fractional order of 50.
                        double fracQty = (double)order.OrderQty % roundLot;
                        if (fracQty > 1e-05)
                        {
                            switch (_roundingOptions)
                            {
                                case RoundingOptions.NoRounding:
                                    {
                                        IUiSecurity fracSecurity = FeedDataMngr.GetFractionalUiSecurity(symbol);
                                        if (fracSecurity != null)
                                        {
                                            // Cria uma ordem fracionária com sufixo 'F' na venda e reduz a quantidade da 
                                            // ordem regular para a parte inteira
                                            order.OrderQty -= fracQty;
                                            IOrder fracOrder = (IOrder)broker.NewOrder();
                                            fracOrder.Symbol = fracSecurity.Symbol;
                                            fracOrder.OrderQty = fracQty;
                                            fracOrder.Side = order.Side;
                                            fracOrder.Price = order.Price;
                                            fracOrder.HandlInst = order.HandlInst;
                                            fracOrder.Account = order.Account;
                                            fracOrder.GroupQtyFactor = order.GroupQtyFactor;

                                            // Transferir validade da ordem findor
                                            IFixOrder fracFixOrder = fracOrder as IFixOrder;
                                            // If either order is not an IFixOrder, the fractional
                                            // order keeps its own default TimeInForce.
                                            if (fixOrder != null && fracFixOrder != null)
                                            {
                                                fracFixOrder.TimeInForce = fixOrder.TimeInForce;
                                            }
                                            else
                                            {
                                                Log.Error("Can't convert order to FIX Order when creating Fractionary order on Basket Import");
                                            }

                                            // No caso especial de counteroffer, precisa recuperar o preço do melhor book fracionário
                                            if (_priceType == PriceType.BestCounterOffer)
                                            {
                                                double? counterOfferPx = null;
                                                switch (fracOrder.Side)
                                                {
                                                    case Side.Buy:
                                                        counterOfferPx = fracSecurity.AskPrice;
                                                        break;
                                                    case Side.Sell:
                                                        counterOfferPx = fracSecurity.BidPrice;
                                                        break;
                                                }
                                                // For BestCounterOffer the fractional order does not
                                                // keep the regular price it copied above. It takes
                                                // this side's book price instead.
                                                fracOrder.Price = counterOfferPx != null ? Utils.RoundPx(fracSecurity, (double)counterOfferPx) : (double?)null;
                                                // The regular order has already been reduced. If no
                                                // price is found here, the remainder is dropped from
                                                // the basket.
                                                if (fracOrder.Price != null)
                                                {
                                                    orders.Add(fracOrder);
                                                }
                                                else
                                                {
                                                    Log.Error("Book vazio na contraparte fracionária de '{0}'. Esta linha importada será descartada.", uiSecurity.Symbol);
                                                }
                                            }
                                            else
                                            {
                                                orders.Add(fracOrder);
                                            }
                                        }
                                        else
                                        {
                                            // Papel fracionário não existente: anula qty fracionária silenciosamente
                                            order.OrderQty -= fracQty;
                                        }
                                    }
                                    break;
                                case RoundingOptions.RoundToNearest:
                                    // Arredonda a quantidade da ordem regular para o multiplo mais próximo da RoundLot size
                                    order.OrderQty = Math.Round(((double)(order.OrderQty) / roundLot)) * roundLot;
                                    break;
                                case RoundingOptions.RoundUp:
                                    // Arredonda a quantidade da ordem regular para cima para a RoundLot size
                                    order.OrderQty = Math.Ceiling((double)(order.OrderQty) / roundLot) * roundLot;
                                    break;
                                case RoundingOptions.RoundDown:
                                    // Arredonda a quantidade da ordem regular para baixo para a RoundLot size
                                    order.OrderQty = Math.Floor((double)(order.OrderQty) / roundLot) * roundLot;
                                    break;
                            }
                        }
                    }

                    // Só adiciona a ordem se a quantidade for diferente de 0: usado para linhas que contem apenas quantidade
                    // fracionária mas o rouding é por round lot
                    if (order.OrderQty.GetValueOrDefault() > 1e-05)
                    {
                        orders.Add(order);
                    }
                    else
                    {
                        statusMessages.AppendFormat(
                            "Suppressed '{0}' because quantity was too small: {1}",
                            symbol,
                            order.OrderQty);
                    }
                }
                catch (Exception e)
                {
                    Log.Exception("Erro gerando item do basket para '{0}'", e, row["Symbol0"]);
                }
            }
            Log.Trace("Built {0} basket orders. {1}", orders.Count, statusMessages);

            // No caso do basket, todas as ordens geradas são convertidas em children do parent 
            // BasketOrder, para que possam se enviadas a partir do form manager.
            _lastOrders = orders;
            _lastRejectedOrders = rejectedOrders;

            // Every build copies GroupTotalQty into the parent, so a changed value takes effect on
            // the next build.
            if(_basketOrder != null)
                ((IOrder)(_basketOrder.BrokerOrder)).GroupTotalQty = _groupTotalQty;

            return orders;
        }

        public bool BuildAndSend(DataTable table)
        {
            List<IOrder> rejectedOrders = new List<IOrder>();
            IList<IOrder> orders = Build(table, rejectedOrders);
            _lastOrders = orders;
            return Send(orders, rejectedOrders);
        }

        /// <summary>
        /// Irá verificar se há uma simulação anterior, que já contém as ordens geradas.
        /// Caso exista, manda estas ordens ao invés de gerar novamente.
        /// </summary>
        /// <returns></returns>
        public bool SendLastSimulationOrBuildAndSend(DataTable table)
        {
            // _lastOrders is non-null only after a Build that got past the account check. A
            // simulation whose rows were refused (e.g. a book still empty when it ran) left its
            // errors, so the table is built again then too, with the market data now received.
            if (_lastOrders != null && _errorMessages.Length == 0)
            {
                return Send(_lastOrders, _lastRejectedOrders);
            }
            return BuildAndSend(table);
        }

        /// <summary>
        /// Envia as ordens geradas pelo Build. A variação do SendInBasketOrder é que as ordens serão enviadas
        /// da forma como estão configuradas no InterfaceImporter, não mais usando a do Form Principal
        /// E as ordens individuais serão roteadas para suas respectivas subCorretoras.
        /// </summary>
        public bool Send(IList<IOrder> orders, IList<IOrder> rejectedOrders)
        {
            BasketUiOrder basketOrder = _basketOrder;
            if (basketOrder == null)
            {
                _errorMessages.AppendFormat("Nenhuma BasketUiOrder atribuída." + Environment.NewLine);
                return false;
            }

            IOrder brokerOrder = (IOrder)basketOrder.BrokerOrder;
            // decimal.MinValue is treated as the unset value of GroupTotalQty.
            if (brokerOrder.GroupTotalQty == decimal.MinValue)
            {
                _errorMessages.Append("BasketOrder.GroupTotalQty nulo." + Environment.NewLine);
            }

            // Se ocorreram erros ao gerar os children, não envia nada, só registra os erros em statusLabel
            // e sai fora.
            if (_errorMessages.Length > 0)
            {
                return false;
            }

            // Listed before its orders are sent: CheckGroup files each order under it, and each order's
            // report, which may come before the next order is sent.
            if (basketOrder != null)
            {
                ((ChildDataSyncBase<IUiOrder>)DirOrdDataManager.ParentOrderSync).AddOrUpdate(basketOrder);
            }

            // Manda ordens.
            bool first = true;
            InterfaceBroker broker = (InterfaceBroker)_context.Get<IBroker>();
            foreach (IOrder order in orders)
            {
                // Only the first child carries GroupSymbol and GroupTotalQty. All children get the
                // parent OrderID and their own ClOrdID.
                if (first)
                {
                    order.GroupSymbol = _basketOrder.Symbol;
                    first = false;
                    order.GroupTotalQty = brokerOrder.GroupTotalQty;
                }
                order.ParentOrderID = basketOrder.OrderID;

                // Cria ClOrdId staticamente para poder imprimir depois no GenericMainForm o nome correto
                // da child order que está sendo enviada.
                order.ClOrdID = GenerateBasketClOrdId();
                broker.SendNewOrder2(order);
            }

            // Rows rejected during Build are registered as rejected children, so they still appear
            // under the parent.
            foreach (LorraLin.Broker.IOrder order in rejectedOrders)
            {
                DirOrdDataManager.AddRejectedChildOrder(order);
            }

            // Se não tem nenhum cliente logado, todas ordens foram rejeitadas e nada será recebido,
            // então removemos o subscribe
            _subscriptions.UnsubscribeAll();


            return true;
        }

        public BasketUiOrder BuildBasketOrder()
        {
            InterfaceBroker broker = _context.Get<InterfaceBroker>();
            IOrder order = (IOrder)broker.NewOrder();
            order.OrderID = GenerateNextBasketOrderId();
            if (_basketSymbol != null)
            {
                order.Symbol = _basketSymbol;
            }

            BasketUiOrder bkorder = new BasketUiOrder(order);

            // Inicializa o GroupTotalQty como 1. Esta será a quantidade usada em cada grupo
            // Indicada pelo GroupLotSize. Fatores, como 1000 AZUL4 são guardados individualmente em cada Order
            // Para permitir o split por BrokerLogin.
            order.GroupTotalQty = _groupTotalQty;

            return bkorder;
        }


        private IUiSecurity GetSecurity(string sym)
        {
            return FeedDataMngr.GetUiSecurity(sym);
        }

        private void FinishBasketBuilding()
        {
            // Subscriptions are kept only when the caller asked for them to survive a failed
            // build.
            if (!_keepSubscriptions)
            {
                _subscriptions.UnsubscribeAll();
            }
        }

        private void OnTradeUpdated(IUiSecurity sec, UiTrade trade)
        {
            _subscriptionUpdated();
        }

        private void OnBidsUpdated(IUiSecurity sec, BindingList<UiOffer> trade)
        {
            _subscriptionUpdated();
        }

        private void OnAsksUpdated(IUiSecurity sec, BindingList<UiOffer> trade)
        {
            _subscriptionUpdated();
        }

        /// <summary>
        /// Every branch detaches all three handlers before attaching. Repeated calls therefore
        /// never attach a handler twice.
        /// </summary>
        private void UpdateCallbacks()
        {
            switch (_priceType)
            {
                case PriceType.Market:
                case PriceType.Manual:
                    _subscriptions.Trade -= OnTradeUpdated;
                    _subscriptions.BidsUpdated -= OnBidsUpdated;
                    _subscriptions.AsksUpdated -= OnAsksUpdated;
                    break;

                case PriceType.PercentagemFromLastTrade:
                    _subscriptions.BidsUpdated -= OnBidsUpdated;
                    _subscriptions.AsksUpdated -= OnAsksUpdated;
                    _subscriptions.Trade -= OnTradeUpdated; 
                    // Handlers are attached only while the event has subscribers. This is what
                    // lets OnTradeUpdated and the book handlers invoke _subscriptionUpdated
                    // without a null check.
                    if (_subscriptionUpdated != null)
                    {
                        _subscriptions.Trade += OnTradeUpdated; 
                    }
                    break;
                case PriceType.BestCounterOffer:
                    _subscriptions.Trade -= OnTradeUpdated;
                    _subscriptions.BidsUpdated -= OnBidsUpdated;
                    _subscriptions.AsksUpdated -= OnAsksUpdated;
                    if (_subscriptionUpdated != null)
                    {
                        _subscriptions.BidsUpdated += OnBidsUpdated;
                        _subscriptions.AsksUpdated += OnAsksUpdated;
                    }
                    break;
                default:
                    break;
            }
        }

        private string GenerateBasketClOrdId()
        {
            int itemId = Interlocked.Increment(ref _basketItemId);
            return string.Format("bskt.{0}.{1}", _basketOrder.OrderID, itemId);
        }
    }
}
