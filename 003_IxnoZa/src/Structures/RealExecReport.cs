/*
 * Holds exchange limits and order execution reports as mutable data objects. QuantityBand and
 * PriceBand carry per-symbol volume and price limits. RateDU pairs an integer with a rate, and
 * C_RateDU orders such pairs. RealExecReport gathers the state of one real order and its fills:
 * scalar fields for the latest fill, parallel lists for several fills, and a price-to-quantity
 * table built through InsertExec_price. Several string setters strip newlines, '=' and the field
 * separator so the values can sit inside the key=value text that ToString builds. The copy
 * constructor, ToString and Equals each list the fields by hand, so a new field has to be added to
 * each of them to be copied, printed or compared.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IxnoZa.Structures
{
    /// <summary>
    /// Структура <b>QuantityBand</b> описывает ограничение на объем заявки
    /// на инструмент <b>Symbol</b>.
    /// Если это ограничение устанавливнно, заявки с объемом бОльше MaximumTradeVolume
    /// будут получать статус Кроме этого для каждого инструмента считается среднее дневное объемы торгов
    /// за определенный период AverageDailyTradedQuantity
    /// </summary>
    public class QuantityBand
    {
        /// <summary>
        /// Код торгового инструмента ее торее идет торговля
        /// </summary>
        string symbol;
        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }
        
        /// <summary>
        /// Volume cap for a single order on Symbol; the class only stores it and checks nothing
        /// itself.
        /// </summary>
        long maximumTradeVolume;
        /// <summary>
        /// Макимальный объем заявки
        /// </summary>
        public long MaximumTradeVolume
        {
            get { return maximumTradeVolume; }
            set { maximumTradeVolume = value; }
        }

        /// <summary>
        /// Stored as a long and never derived here; whoever fills the band supplies the figure.
        /// </summary>
        long averageDailyTradedQuantity;
        /// <summary>
        /// Средний дневной объем торгов для инструмента Symbol. 
        /// </summary>
        public long AverageDailyTradedQuantity
        {
            get { return averageDailyTradedQuantity; }
            set { averageDailyTradedQuantity = value; }
        }
        /// <summary>
        /// Starts at DateTime.MinValue until a value is assigned; nothing in this class reads it.
        /// </summary>
        DateTime updateTime = DateTime.MinValue;
        public DateTime UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }
    }


    /// <summary>
    /// Структура <b>PriceBand</b> описывает ценовой диапазон в которых возможны заявки для инструмента
    /// Symbol
    /// </summary>
    public class PriceBand
    {
        /// <summary>
        /// Код торгового инструмента ее торее идет торговля
        /// </summary>
        string symbol;
        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }
        /// <summary>
        /// Способ установки границ ценовго диапазона
        /// </summary>
        PxBandType priceBandType;
        /// <summary>
        /// PxBandType and PxLimitType are only stored; nothing in this class interprets them, so
        /// what HighLimitPrice and LowLimitPrice mean depends on how these two are set.
        /// </summary>
        public PxBandType PriceBandType
        {
            get { return priceBandType; }
            set { priceBandType = value; }
        }

        /// <summary>
        /// Тип цены, для которой установлены границы <b>PriceBand</b>
        /// </summary>
        PxLimitType priceLimitType;
        public PxLimitType PriceLimitType
        {
            get { return priceLimitType; }
            set { priceLimitType = value; }
        }

        DateTime updateTime = DateTime.MinValue;
        public DateTime UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }

        /// <summary>
        /// Both limits and TradingReferencePrice start at double.MinValue rather than zero, so a
        /// band that was never filled reports that value and a reader can tell an unassigned bound
        /// from a real price.
        /// </summary>
        double highLimitPrice = double.MinValue;
        /// <summary>
        /// Верхняя граница ценового диапазона
        /// </summary>
        public double HighLimitPrice
        {
            get { return highLimitPrice; }
            set { highLimitPrice = value; }
        }
        double lowLimitPrice = double.MinValue;
        /// <summary>
        /// Нижняя граница ценового диапазона
        /// </summary>
        public double LowLimitPrice
        {
            get { return lowLimitPrice; }
            set { lowLimitPrice = value; }
        }
        double tradingReferencePrice = double.MinValue;
        /// <summary>
        /// Поле <b>TradingReferencePrice</b> содержит информацию о рассчетной цене закрытия предыдущего дня.
        /// Расчетная цена закрытия определяется как цена первой новой сделки внутри дневной сессии.
        /// Восстановление рассчетной цены закрытия предыдущего дня необходимо для использования данных о
        /// ценовых диапазонах в случае, когда инструмент допущен к торгам предыдущей день, но не допущен 
        /// к торгам в текущий день. 
        /// </summary>
        public double TradingReferencePrice
        {
            get { return tradingReferencePrice; }
            set { tradingReferencePrice = value; }
        }
    }


    /// <summary>
    /// Plain pair of public fields, an int DU and a float Rate, set together by the constructor and
    /// still writable afterwards.
    /// </summary>
    public class RateDU
    {
        public RateDU(int _DU, float _Rate) { DU = _DU; Rate = _Rate; }
        public int DU;
        public float Rate;
    }

    /// <summary>
    /// Orders RateDU items by DU ascending and, within the same DU, by Rate descending. Example:
    /// (1, 0.5), (0, 0.1), (1, 0.7) sort to (0, 0.1), (1, 0.7), (1, 0.5).
    /// </summary>
    public class C_RateDU : System.Collections.Generic.Comparer<RateDU>
    {
        public override int Compare(RateDU o1, RateDU o2)
        {
            try
            {


                // Larger DU sorts after the other item.
                if (o1.DU > o2.DU)
                {
                    return 1;
                }

                if (o1.DU < o2.DU)
                {
                    return -1;
                }
                else
                {
                    // Within the same DU the sense is reversed, so the higher Rate comes first; a
                    // NaN rate fails both tests and the pair compares as equal.
                    if (o1.Rate < o2.Rate)
                    {
                        return 1;
                    }

                    if (o1.Rate > o2.Rate)
                    {
                        return -1;
                    }
                    return 0;
                }
            }
            catch
            {
                // Any exception while comparing, for example from a null item, is swallowed and
                // the pair is reported as equal, so the comparer itself never throws.
                return 0;
            }
        }
    }


    /// <summary>
    /// Структура <b>RealExecReport</b> используется для получения информации о
    /// реальной заявке и ее исполнениях
    /// </summary>
    public class RealExecReport
    {
        /// <summary>
        /// Разделитель полей. Используется для конвертации в/из ExtLog 
        /// </summary>
        public const char interFieldSeparator = '\x0001';
        /// <summary>
        /// Код торгового инструмента ее торее идет торговля
        /// </summary>
        string stock;
        public string Stock
        {
            get { return stock; }
            set { stock = value; }
        }

        /// <summary>
        /// В случае статуса <b>Replaced</b> или <b>PendingReplace</b>
        /// поле <b>NewOrdType</b> сожержит информацию о ТИПЕ заявки,
        /// на которую будет заменена заявка.
        /// </summary>
        OrderType newOrdType = OrderType.NOCHANGE;
        /// <summary>
        /// Defaults to OrderType.NOCHANGE, which ToString treats as absent and does not print.
        /// </summary>
        public OrderType NewOrdType
        {
            get { return newOrdType; }
            set { newOrdType = value; }
        }
        /// <summary>
        /// В случае статуса <b>Replaced</b> или <b>PendingReplace</b>
        /// поле <b>NewPrice</b> сожержит информацию о ЦЕНЕ заявки,
        /// на которую будет заменена заявка.
        /// </summary>
        float newPrice = float.NaN;
        /// <summary>
        /// NewPrice and PriceLimit start as NaN to mean not set; ToString tests Single.IsNaN before
        /// printing either, and Equals compares them through Order.AreEqual rather than ==.
        /// </summary>
        public float NewPrice
        {
            get { return newPrice; }
            set { newPrice = value; }
        }
        /// <summary>
        /// В случае статуса <b>Replaced</b> или <b>PendingReplace</b>
        ///  поле <b>PriceLimit</b> сожержит информацию о ЛИМИТНОЙ ЦЕНЕ заявки,
        /// на которую будет заменена заявка.
        /// </summary>
        float priceLimit = float.NaN;
        public float PriceLimit
        {
            get { return priceLimit; }
            set { priceLimit = value; }
        }

        /// <summary>
        /// ClOrdID заменяемой заявки
        /// </summary>
        string origClOrdID;
        public string OrigClOrdID
        {
            get { return origClOrdID; }
            set { origClOrdID = value; }
        }

        /// <summary>
        /// Поле <b>omsSpan</b> содержит временной интервал
        /// между получением новой заявки от СК и регистрацией принятия к исполнению новой заявки.
        /// Если нет причин для задержения заявки, заявка принимается на исполнение.
        /// Если есть причины для задержания заявки, то заявка задерживается на время omsSpan
        /// </summary>
        TimeSpan omsSpan = new TimeSpan(0);
        /// <summary>
        /// All three spans start at zero. ToString omits any span still at zero, while the copy
        /// constructor and Equals carry all three.
        /// </summary>
        public TimeSpan OmsSpan
        {
            get { return omsSpan; }
            set
            {
                omsSpan = value;
            }
        }

        TimeSpan omsSpan2 = new TimeSpan(0);
        public TimeSpan OmsSpan2
        {
            get { return omsSpan2; }
            set
            {
                omsSpan2 = value;
            }
        }


        TimeSpan omsSpan3 = new TimeSpan(0);
        public TimeSpan OmsSpan3
        {
            get { return omsSpan3; }
            set
            {
                omsSpan3 = value;
            }
        }

        /// <summary>
        /// Уникальный код реальной заявки,
        /// полученный ПО ШЛЮЗА от ТС
        /// </summary>
        long realOrderID;
        /// <summary>
        /// Always printed by ToString, unlike VirtualOrderID, which appears only when positive.
        /// </summary>
        public long RealOrderID
        {
            get { return realOrderID; }
            set { realOrderID = value; }
        }


        /// <summary>
        /// Если <b>canReplace= true</b>, возможны только следующие ответные сообщения
        /// Replaced, PendingReplace
        /// </summary>
        bool canReplace;
        public bool CanReplace
        {
            get { return canReplace; }
            set { canReplace = value; }
        }

        /// <summary>
        /// Уникальный код урезанной заявки,
        /// полученный ПО ШЛЮЗА от ТС.
        /// См. поле  <b>virtualOrderID</b> структуры RealExecReport
        /// </summary>
        long virtualOrderID;
        /// <summary>
        /// ToString prints this only when it is greater than zero, so zero or a negative value
        /// counts as absent there.
        /// </summary>
        public long VirtualOrderID
        {
            get { return virtualOrderID; }
            set { virtualOrderID = value; }
        }

        string robotID;
        /// <summary>
        /// Торговый счет EF, под которым СК вводил заявку
        /// </summary>
        public string RobotID
        {
            get { return robotID; }
            set { robotID = value; }
        }

        string enteringFirmName;
        public string EnteringFirmName
        {
            get { return enteringFirmName; }
            set
            {
                // Null, empty or whitespace-only input is stored as null. Other input has each
                // Environment.NewLine sequence and each '=' turned into a space, then is trimmed,
                // e.g. " Firm=A " becomes "Firm A", so the name cannot break the key=value pairs
                // in ToString.
                if (value != null && value.Trim().Length > 0)
                    enteringFirmName = value.Replace(Environment.NewLine, " ").Replace("=", " ").Trim();
                else enteringFirmName = null;
            }
        }


        double avgPrice;
        /// <summary>
        /// Цена старого исполнения. В случаях:
        /// Pending_new,
        /// Pending_replace,
        /// Pending_cancel,
        /// NewAccepted,
        /// Replaced
        /// AvgPrice= 0
        /// </summary>
        public double AvgPrice
        {
            get { return avgPrice; }
            set { avgPrice = value; }
        }

        /// <summary>
        /// Held as a double, so fractional cumulative quantities are possible; Equals compares it
        /// through Order.AreEqual.
        /// </summary>
        double cumQty;
        /// <summary>
        /// Совокупный объем исполнений по заявке
        /// </summary>
        public double CumQty
        {
            get { return cumQty; }
            set { cumQty = value; }
        }

        /// <summary>
        /// The only per-fill list created up front. LastQtys, TransactionTimes, LastPrices,
        /// ExecIDs, ParentExecIDs and UniqueTradeIDs stay null until assigned. ToString reads index
        /// i of every list as one fill entry, so the lists are kept parallel.
        /// </summary>
        List<bool> aggressorIndicators = new List<bool>();
        public List<bool> AggressorIndicators
        {
            get { return aggressorIndicators; }
            set { aggressorIndicators = value; }
        }


        List<double> lastQtys;
        public List<double> LastQtys
        {
            get { return lastQtys; }
            set { lastQtys = value; }
        }

        List<DateTime> transactionTimes;

        public List<DateTime> TransactionTimes
        {
            get { return transactionTimes; }
            set { transactionTimes = value; }
        }

        List<double> lastPrices;
        public List<double> LastPrices
        {
            get { return lastPrices; }
            set { lastPrices = value; }
        }

        List<string> execIDs;
        public List<string> ExecIDs
        {
            get { return execIDs; }
            set { execIDs = value; }
        }

        List<string> parentExecIDs;

        public List<string> ParentExecIDs
        {
            get { return parentExecIDs; }
            set { parentExecIDs = value; }
        }

        List<string> uniqueTradeIDs;

        public List<string> UniqueTradeIDs
        {
            get { return uniqueTradeIDs; }
            set { uniqueTradeIDs = value; }
        }

        double lastPrice;
        /// <summary>
        /// Цена текущего исполнения. 
        /// </summary>
        public double LastPrice
        {
            get { return lastPrice; }
            set { lastPrice = value; }
        }

        double lastQty;
        /// <summary>
        /// Объем текущего исполнения.
        /// </summary>
        public double LastQty
        {
            get { return lastQty; }
            set { lastQty = value; }
        }

        /// <summary>
        /// Left at default(DateTime), which equals DateTime.MinValue, until set; ToString prints it
        /// without any check.
        /// </summary>
        DateTime transactionTime;
        public DateTime TransactionTime
        {
            get { return transactionTime; }
            set { transactionTime = value; }
        }

        /// <summary>
        /// Время генерации ответного сообщения
        /// </summary>
        DateTime sendingTime = DateTime.MinValue;
        /// <summary>
        /// ToString prints this only when it differs from DateTime.MinValue.
        /// </summary>
        public DateTime SendingTime
        {
            get { return sendingTime; }
            set { sendingTime = value; }
        }

        RealOrderStatus orderStatus;
        bool aggressorIndicator;
        public bool AggressorIndicator
        {
            get { return aggressorIndicator; }
            set { aggressorIndicator = value; }
        }

        /// <summary>
        /// Copied and compared in Equals but not printed by ToString; the same holds for
        /// PossResend.
        /// </summary>
        bool overrun;
        public bool Overrun
        {
            get { return overrun; }
            set { overrun = value; }
        }

        public RealOrderStatus OrderStatus
        {
            get { return orderStatus; }
            set
            {
                orderStatus = value;
            }
        }

        /// <summary>
        /// В случае статуса  <b>Rejected</b> содержит причину отказа
        /// </summary>
        string rejectReason = "";

        public string RejectReason
        {
            get { return rejectReason; }
            set
            {
                // Non-null values have newlines replaced by " - ", '=' by "::" and the U+0001
                // separator by '_', so the text fits the key=value and separator-delimited
                // formats; e.g. "bad=price" becomes "bad::price". No trimming is done here.
                if (value != null)
                    rejectReason = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace(interFieldSeparator, '_');
                else rejectReason = null;
            }
        }

        string clientId;
        /// <summary>
        /// Лояльная торговая система указывает опциональное поле ClientId
        /// </summary>
        public string ClientId
        {
            get { return clientId; }
            set { clientId = value; }
        }

        string execID = "";

        public string ExecID
        {
            get { return execID; }
            set
            {
                // Same replacements as RejectReason, followed by trimming of surrounding
                // whitespace.
                execID = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace(interFieldSeparator, '_').Trim();
            }
        }

        string uniqueTradeID;
        public string UniqueTradeID
        {
            get { return uniqueTradeID; }
            set
            {
                // Same replacements as ExecID, but the result is not trimmed.
                uniqueTradeID = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace(interFieldSeparator, '_');
            }
        }

        /// <summary>
        /// Уникальный идентификатор сделки со спецификой инструмента
        /// </summary>
        string parentExecID;
        /// <summary>
        /// Stored as given, without the replacements the neighbouring ID setters apply.
        /// </summary>
        public string ParentExecID
        {
            get { return parentExecID; }
            set { parentExecID = value; }
        }


        string orderID;
        public string OrderID
        {
            get { return orderID; }
            set { orderID = value; }
        }

        string secOrderID;
        public string SecOrderID
        {
            get { return secOrderID; }
            set { secOrderID = value; }
        }

        /// <summary>
        /// Пока только для ФОРТС
        /// </summary>
        bool possResend;
        public bool PossResend
        {
            get { return possResend; }
            set { possResend = value; }
        }

        /// <summary>
        /// Printed only when non-zero; copied by the copy constructor but not part of Equals.
        /// </summary>
        long _position;
        public long Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Total filled quantity per price, kept in ascending price order by SortedList. It is
        /// filled through InsertExec_price, and the list object itself is the lock used by the
        /// methods that touch it.
        /// </summary>
        SortedList<double, long> exec_prices = new SortedList<double, long>();
        public SortedList<double, long> ExecByPrices
        {
            get { return exec_prices; }
            set { exec_prices = value; }
        }

        /// <summary>
        /// Snaps price to the nearest multiple of minPriceIncrement, e.g. 100.07 with increment
        /// 0.05 gives 100.07 / 0.05 = 2001.4, rounded to 2001, so 100.05; Math.Round sends exact
        /// halves to the even neighbour. Prices that land below one increment and quantities under
        /// 0.5 are dropped before the two-argument overload rounds the price again to five
        /// decimals.
        /// </summary>
        public void InsertExec_price(double price, double quant, float minPriceIncrement)
        {
            price = Math.Round(price / minPriceIncrement) * minPriceIncrement;
            if (price < minPriceIncrement || quant < 0.5)
                return;
            InsertExec_price(price, quant);
        }
        /// <summary>
        /// Adds quant to the entry for price, creating the entry if it is missing. The price is
        /// rounded to five decimals so values that differ only by floating-point noise share a key.
        /// Prices under 0.00001 and quantities under 0.5 are ignored. The quantity is cast to long,
        /// which truncates: 2.9 adds 2. Example: inserting (100.05, 3) and then (100.05, 2) leaves
        /// 100.05 mapped to 5.
        /// </summary>
        public void InsertExec_price(double price, double quant)
        {
            price = Math.Round(price, 5);
            if (price < 0.00001 || quant < 0.5)
            {
                return;
            }
            // Locks the same object as Exec_pricesToString, so inserts and formatting do not run
            // over each other.
            lock (exec_prices)
            {
                // The Contains test and the add or update happen as one step under the lock, so
                // two threads cannot both add the same key, which would make SortedList.Add throw.
                if (exec_prices.Keys.Contains(price))
                {
                    exec_prices[price] += (long)quant;
                }
                else
                {
                    exec_prices.Add(price, (long)quant);
                }
            }
        }

        public string Exec_pricesToString()
        {
            lock (exec_prices)
            {
                // Returns null for an empty table, which is why ToString checks Count before
                // calling this.
                if (exec_prices.Count <= 0)
                    return null;
                // Capacity is a rough 16 characters per entry; the builder grows if the text is
                // longer.
                StringBuilder sb = new StringBuilder(exec_prices.Count * 16);
                foreach (KeyValuePair<double, long> keyValue in exec_prices)
                {
                    // Produces one " Price= p Quant= q" chunk per entry in ascending price order,
                    // e.g. " Price= 100.05 Quant= 5 Price= 100.1 Quant= 2".
                    sb.Append(" Price= " + keyValue.Key.ToString() + " Quant= " + keyValue.Value.ToString());
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Copies every field of other. Collections are rebuilt as new instances rather than
        /// shared, so later adds to one report's lists or price table do not show up in the other;
        /// the element values themselves are copied as they are.
        /// </summary>
        public RealExecReport(RealExecReport other)
        {
            avgPrice = other.avgPrice;
            clientId = other.clientId;
            cumQty = other.cumQty;
            // Entries are read by index through the sorted keys, so they are added back in
            // ascending price order.
            exec_prices = new SortedList<double, long>();
            if (other.exec_prices != null)
                for (int i = 0; i < other.exec_prices.Count; i++)
                {
                    double price = other.ExecByPrices.Keys[i];
                    long quant = other.ExecByPrices[price];
                    exec_prices.Add(price, quant);

                }
            // TransactionTimes, ParentExecIDs and UniqueTradeIDs are recreated whenever the source
            // list is non-null, even when it is empty.
            if (other.TransactionTimes != null)
            {
                this.TransactionTimes = new List<DateTime>();
                if (other.TransactionTimes.Count > 0)
                    TransactionTimes.AddRange(other.TransactionTimes);
            }
            sendingTime = other.sendingTime;
            if (other.parentExecIDs != null)
            {
                this.parentExecIDs = new List<string>();
                if (other.parentExecIDs.Count > 0)
                    this.parentExecIDs.AddRange(other.parentExecIDs);
            }
            if (other.UniqueTradeIDs != null)
            {
                this.UniqueTradeIDs = new List<string>();
                if (other.UniqueTradeIDs.Count > 0)
                    this.UniqueTradeIDs.AddRange(other.UniqueTradeIDs);
            }
            // AggressorIndicators, ExecIDs, LastPrices and LastQtys are recreated only when the
            // source list has items. Otherwise the field keeps its initial value: an empty list
            // for AggressorIndicators and null for the other three.
            if (other.AggressorIndicators != null && other.AggressorIndicators.Count > 0)
            {
                this.AggressorIndicators = new List<bool>();
                this.AggressorIndicators.AddRange(other.AggressorIndicators);
            }
            if (other.execIDs != null && other.execIDs.Count > 0)
            {
                this.execIDs = new List<string>();
                this.execIDs.AddRange(other.execIDs);
            }
            if (other.LastPrices != null && other.LastPrices.Count > 0)
            {
                this.LastPrices = new List<double>();
                this.LastPrices.AddRange(other.LastPrices);
            }
            if (other.lastQtys != null && other.lastQtys.Count > 0)
            {
                this.lastQtys = new List<double>();
                this.lastQtys.AddRange(other.lastQtys);
            }
            NewPrice = other.NewPrice;
            PriceLimit = other.PriceLimit;
            NewOrdType = other.NewOrdType;
            origClOrdID = other.origClOrdID;
            // execID and uniqueTradeID are assigned to the fields directly, so the source values,
            // already cleaned by their setters, are not processed again.
            execID = other.execID;
            uniqueTradeID = other.UniqueTradeID;
            lastPrice = other.lastPrice;
            lastQty = other.lastQty;
            omsSpan = other.omsSpan;
            OmsSpan2 = other.OmsSpan2;
            omsSpan3 = other.omsSpan3;
            orderID = other.orderID;
            SecOrderID = other.SecOrderID;
            Stock = other.Stock;
            orderStatus = other.orderStatus;
            overrun = other.overrun;
            aggressorIndicator = other.aggressorIndicator;
            parentExecID = other.parentExecID;
            possResend = other.possResend;
            realOrderID = other.realOrderID;
            canReplace = other.canReplace;
            rejectReason = other.rejectReason;
            robotID = other.robotID;
            // Passes through the setter again; because the source value is already null or
            // normalised, the result is unchanged.
            EnteringFirmName = other.EnteringFirmName;
            transactionTime = other.transactionTime;
            virtualOrderID = other.virtualOrderID;
            Position = other.Position;

        }

        public RealExecReport()
        {
        }

        /// <summary>
        /// Builds one line of space-prefixed key=value pairs. ID fields such as ExecID, OrderID and
        /// SecOrderID are always written, even when empty or null. Optional values are skipped
        /// while at their defaults: NaN prices, NOCHANGE type, MinValue sending time, zero spans,
        /// zero Position, an empty price table, and null reject reason or client id.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(64);
            if (RobotID != null)
                sb.Append(" RobotID=" + RobotID);
            if (EnteringFirmName != null)
                sb.Append(" EnteringFirmName=" + EnteringFirmName);
            if (this.VirtualOrderID > 0)
                sb.Append(" VirtualOrderID=" + VirtualOrderID.ToString());
            sb.Append(" RealOrderID=" + RealOrderID.ToString());
            if (!String.IsNullOrEmpty(Stock))
                sb.Append(" Stock=" + Stock);
            sb.Append(" TransactTime=" + TransactionTime.ToString());
            sb.Append(" ExecID=" + ExecID);
            sb.Append(" OrderID=" + OrderID);
            sb.Append(" SecOrderID=" + SecOrderID);

            // The per-fill block needs LastPrices, LastQtys and ExecIDs all non-null. Its length
            // is the larger of ExecIDs.Count and the shorter of the price and quantity lists, e.g.
            // 1 exec id, 3 prices and 2 quantities give max(1, min(3, 2)) = 2 entries. Each list
            // is bounds-checked per index, so a shorter list just leaves its field out of an
            // entry.
            if (LastPrices != null && LastQtys != null && ExecIDs != null)
            {
                int sz = Math.Max(ExecIDs.Count, Math.Min(LastPrices.Count, LastQtys.Count));
                sb.Append(" LastExecs: [");
                for (int i = 0; i < sz; i++)
                {
                    if (i != 0)
                        sb.Append("  ");
                    sb.AppendFormat("{0}:", i);
                    if (TransactionTimes != null && TransactionTimes.Count > i)
                        sb.Append(" Trade TransactionTime=" + TransactionTimes[i].ToString());
                    if (ParentExecIDs != null && ParentExecIDs.Count > i)
                        sb.Append(" Trade ParentExecID=" + ParentExecIDs[i]);
                    if (UniqueTradeIDs != null && UniqueTradeIDs.Count > i)
                        sb.Append(" Trade UniqueTradeID=" + UniqueTradeIDs[i]);
                    if (ExecIDs.Count > i)
                        sb.Append(" Trade ExecID=" + ExecIDs[i]);
                    if (LastPrices.Count > i)
                        sb.Append(" Trade Px=" + LastPrices[i].ToString());
                    if (LastQtys.Count > i)
                        sb.Append(" Trade Qty=" + LastQtys[i].ToString() + "  ");
                    if (AggressorIndicators != null && AggressorIndicators.Count > i)
                        sb.Append(" Aggressor=" + AggressorIndicators[i].ToString() + "  ");
                }
                sb.Append("]");
            }

            sb.Append(" CanReplace=" + CanReplace.ToString());
            sb.Append(" OrigClOrdID=" + OrigClOrdID);
            sb.Append(" UniqueTradeID=" + UniqueTradeID);
            sb.Append(" ParentExecID=" + ParentExecID);
            sb.Append(" AvgPrice=" + AvgPrice.ToString());
            sb.Append(" CumQty=" + CumQty.ToString());
            sb.Append(" LastPrice=" + LastPrice.ToString());
            sb.Append(" LastQty=" + LastQty.ToString());
            if (NewOrdType != OrderType.NOCHANGE)
                sb.Append(" NewOrdType=" + NewOrdType.ToString());
            if (!Single.IsNaN(NewPrice))
                sb.Append(" NewPrice=" + NewPrice.ToString());
            if (!Single.IsNaN(PriceLimit))
                sb.Append(" PriceLimit=" + PriceLimit.ToString());
            if (sendingTime != DateTime.MinValue)
                sb.Append(" SendingTime=" + sendingTime.ToString());
            sb.Append(" OrderStatus=" + OrderStatus.ToString());
            // Guarded by Count, so the null that Exec_pricesToString returns for an empty table is
            // never appended.
            if (ExecByPrices.Count > 0)
                sb.Append(" Exec_prices=" + Exec_pricesToString());
            if (RejectReason != null)
                sb.Append(" RejectReason=" + RejectReason);
            if (ClientId != null)
                sb.Append(" ClientId=" + ClientId);
            if (OmsSpan != TimeSpan.Zero)
                sb.Append(" OmsSpan=" + OmsSpan.ToString());
            if (OmsSpan2 != TimeSpan.Zero)
                sb.Append(" OmsSpan2=" + OmsSpan2.ToString());
            if (OmsSpan3 != TimeSpan.Zero)
                sb.Append(" OmsSpan3=" + OmsSpan3.ToString());
            if (Position != 0)
                sb.Append(" Position=" + Position.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Compares field by field and returns false at the first difference. Floating-point values
        /// and all per-fill lists go through Order.AreEqual rather than ==, while strings use
        /// ordinal == comparison. ExecByPrices and Position take no part, so two reports that
        /// differ only there are equal.
        /// </summary>
        public bool Equals(RealExecReport other)
        {
            if (RealOrderID != other.RealOrderID)
                return false;
            if (VirtualOrderID != other.VirtualOrderID)
                return false;
            if (OrderStatus != other.OrderStatus)
                return false;
            if (Overrun != other.Overrun)
                return false;
            if (CanReplace != other.CanReplace)
                return false;
            if (PossResend != other.PossResend)
                return false;
            if (AggressorIndicator != other.AggressorIndicator)
                return false;
            if (OmsSpan != other.OmsSpan)
                return false;
            if (OmsSpan2 != other.OmsSpan2)
                return false;
            if (OmsSpan3 != other.OmsSpan3)
                return false;
            if (TransactionTime != other.TransactionTime)
                return false;
            if (SendingTime != other.SendingTime)
                return false;
            if (UniqueTradeID != other.UniqueTradeID)
                return false;
            if (ParentExecID != other.ParentExecID)
                return false;
            if (OrderID != other.OrderID)
                return false;
            if (SecOrderID != other.SecOrderID)
                return false;
            if (Stock != other.Stock)
                return false;
            if (ClientId != other.ClientId)
                return false;
            if (ExecID != other.ExecID)
                return false;
            if (RobotID != other.RobotID)
                return false;
            if (EnteringFirmName != other.EnteringFirmName)
                return false;

            if (OrigClOrdID != other.OrigClOrdID)
                return false;
            if (RejectReason != other.RejectReason)
                return false;
            if (NewOrdType != other.NewOrdType)
                return false;
            if (!Order.AreEqual(NewPrice, other.NewPrice))
                return false;
            if (!Order.AreEqual(PriceLimit, other.PriceLimit))
                return false;
            if (!Order.AreEqual(AvgPrice, other.AvgPrice))
                return false;
            if (!Order.AreEqual(CumQty, other.CumQty))
                return false;
            if (!Order.AreEqual(LastPrice, other.LastPrice))
                return false;
            if (!Order.AreEqual(LastQty, other.LastQty))
                return false;

            // The per-fill lists are compared as whole lists through Order.AreEqual, including the
            // cases where one or both are null.
            if (!Order.AreEqual(AggressorIndicators, other.AggressorIndicators))
                return false;

            if (!Order.AreEqual(LastQtys, other.LastQtys))
                return false;
            if (!Order.AreEqual(TransactionTimes, other.TransactionTimes))
                return false;

            if (!Order.AreEqual(LastPrices, other.LastPrices))
                return false;
            if (!Order.AreEqual(ExecIDs, other.ExecIDs))
                return false;
            if (!Order.AreEqual(ParentExecIDs, other.ParentExecIDs))
                return false;
            if (!Order.AreEqual(UniqueTradeIDs, other.UniqueTradeIDs))
                return false;

            return true;
        }
        public override bool Equals(object other)
        {
            // Delegates to the typed overload for any RealExecReport. Anything else, including
            // null, falls back to object.Equals, which is reference equality and so returns false.
            RealExecReport otherReport = other as RealExecReport;
            if (otherReport != null)
                return Equals(otherReport);
            return base.Equals(other);
        }
    }
}
