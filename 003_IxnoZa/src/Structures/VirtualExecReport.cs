/*
 * Holds the mutable state of one virtual order execution report: order identifiers, recent fills,
 * message counters, model and market metrics, quantities, averages, statuses and error text. The
 * recent fill quantities, fill prices, exec IDs and parent exec IDs are each kept in a window of
 * at most five entries. Each window is reached through a single-value property that takes a lock
 * on its list, appends on set and returns the newest entry on get. The setters for trader, robot,
 * firm and error text rewrite newlines, "=" and the FIX separator before storing. A copy
 * constructor, a debugging ToString and a field-by-field Equals work over the same fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace IxnoZa.Structures
{
    /// <summary>
    /// Instances are freely mutable, and several list properties hand out the internal List
    /// instances themselves, so a caller that keeps one of those lists sees later changes made
    /// through this report.
    /// </summary>
    public class VirtualExecReport
    {
        /// <summary>
        /// Defaults to false. The copy constructor copies it, but neither Equals nor ToString reads
        /// it.
        /// </summary>
        private bool stopRevertOrderClassSM = false;
        public bool StopRevertOrderClassSM
        {
            get
            {
                return stopRevertOrderClassSM;
            }
            set
            {
                stopRevertOrderClassSM = value;
            }
        }

        /// <summary>
        /// Backed by wPriceCode, which is declared further down and starts as WPriceCodes.none.
        /// </summary>
        public WPriceCodes WPriceCode
        {
            get
            {
                return wPriceCode;
            }
            set
            {
                wPriceCode = value;
            }
        }

        /// <summary>
        /// The six S-price and six W-price properties are plain pass-throughs to protected fields
        /// that start as NaN. The copy constructor copies them, but Equals and ToString leave them
        /// out.
        /// </summary>
        public float S3_SPrice
        {
            get
            {
                return s3_SPrice;
            }
            set
            {
                s3_SPrice = value;
            }
        }

        public float S2_SPrice
        {
            get
            {
                return s2_SPrice;
            }
            set
            {
                s2_SPrice = value;
            }
        }

        public float S_SPrice
        {
            get
            {
                return s_SPrice;
            }
            set
            {
                s_SPrice = value;
            }
        }

        public float BL_SPrice
        {
            get
            {
                return bL_SPrice;
            }
            set
            {
                bL_SPrice = value;
            }
        }

        public float L_SPrice
        {
            get
            {
                return l_SPrice;
            }
            set
            {
                l_SPrice = value;
            }
        }

        public float SPrice
        {
            get
            {
                return sPrice;
            }
            set
            {
                sPrice = value;
            }
        }

        /// <summary>
        /// The W-price group mirrors the S-price group above, with one property per prefix (S3, S2,
        /// S, BL, L and the bare one).
        /// </summary>
        public float S3_WPrice
        {
            get
            {
                return s3_WPrice;
            }
            set
            {
                s3_WPrice = value;
            }
        }

        public float S2_WPrice
        {
            get
            {
                return s2_WPrice;
            }
            set
            {
                s2_WPrice = value;
            }
        }

        public float S_WPrice
        {
            get
            {
                return s_WPrice;
            }
            set
            {
                s_WPrice = value;
            }
        }

        public float BL_WPrice
        {
            get
            {
                return bL_WPrice;
            }
            set
            {
                bL_WPrice = value;
            }
        }

        public float L_WPrice
        {
            get
            {
                return l_WPrice;
            }
            set
            {
                l_WPrice = value;
            }
        }

        public float WPrice
        {
            get
            {
                return wPrice;
            }
            set
            {
                wPrice = value;
            }
        }

        private WPriceCodes wPriceCode = WPriceCodes.none;

        /// <summary>
        /// NaN is the "not set" value for these prices. Any arithmetic with NaN yields NaN, and NaN
        /// compares unequal to every value including itself, so test for it with float.IsNaN, not
        /// ==.
        /// </summary>
        protected float sPrice = float.NaN;
        protected float l_SPrice = float.NaN;
        protected float bL_SPrice = float.NaN;
        protected float s_SPrice = float.NaN;
        protected float s2_SPrice = float.NaN;
        protected float s3_SPrice = float.NaN;

        protected float wPrice = float.NaN;
        protected float l_WPrice = float.NaN;
        protected float bL_WPrice = float.NaN;
        protected float s_WPrice = float.NaN;
        protected float s2_WPrice = float.NaN;
        protected float s3_WPrice = float.NaN;

        /// <summary>
        /// Equals compares this list element by element, and ToString prints it as Quant/Coef
        /// pairs.
        /// </summary>
        private List<ExecCoef> listExecCoef = new List<ExecCoef>();
        /// <summary>
        /// lastQtys and lastPrices grow only through the LastQty and LastPrice setters, which trim
        /// each list to its five newest entries. The newest value is always at the end.
        /// </summary>
        private List<double> lastQtys = new List<double>();
        private List<double> lastPrices = new List<double>();
        /// <summary>
        /// execIDs and parentExecIDs follow the same five-entry rolling rule through ExecID and
        /// ParentExecID, and they also keep the newest entry last.
        /// </summary>
        private List<string> execIDs = new List<string>();
        private List<string> parentExecIDs = new List<string>();
        /// <summary>
        /// These three history lists are read index by index in ToString, which treats entry i of
        /// each list as one event. Nothing here keeps their lengths equal.
        /// </summary>
        private List<DateTime> pastStatusTimes = new List<DateTime>();
        private List<string> pastErrorDescriptions = new List<string>();
        private List<VirtualOrderStatus> pastStatus = new List<VirtualOrderStatus>();

        /// <summary>
        /// -1 until a caller assigns an index.
        /// </summary>
        private int symbolIndex = -1;

        private string orderID;
        private string clOrdID;
        private string origClOrdID;

        /// <summary>
        /// A new report starts with Status OnHold and Status2 OK.
        /// </summary>
        private VirtualOrderStatus status = VirtualOrderStatus.OnHold;
        private VirtualOrderStatus status2 = VirtualOrderStatus.OK;

        /// <summary>
        /// ToString prints the error code only when it differs from NoError.
        /// </summary>
        private ErrorCodes errorCode = ErrorCodes.NoError;

        /// <summary>
        /// Starts as NaN. ToString leaves InputPrice out while it is still NaN.
        /// </summary>
        private float inputPrice = float.NaN;

        // financial limit determined
        private float financialLim = 0;

        // control on the numbers of messages sent by FusionAPI
        private long nrRejected = 0;
        /// <summary>
        /// These counters change only through their setters. NrSent adds the canceled, executed and
        /// rejected counts, and it leaves replaced and overrun out.
        /// </summary>
        private long nrCanceled = 0;
        private long nrReplaced = 0;
        private long nrExecuted = 0;
        private long nrOverrun = 0;

        // used in external models
        private Nullable<float> usedDif = null;
        private Nullable<float> usedRatio = null;
        private Nullable<float> usedSigma = null;

        /// <summary>
        /// The exec and market differences are double, while the matching ratio, sigma, delta and
        /// vega values are float. A null value means it was never set, and ToString skips most of
        /// them while null.
        /// </summary>
        private Nullable<double> execDif = null;
        private Nullable<double> execDif2 = null;
        private Nullable<double> execDif3 = null;
        private Nullable<float> execRatio = null;
        private Nullable<float> execSigma = null;
        // only the first vega computed
        private Nullable<float> execDelta = null;
        private Nullable<float> execVega = null;

        private Nullable<float> marketSigma = null;
        private Nullable<float> marketDelta = null;
        private Nullable<float> marketVega = null;
        private Nullable<float> marketRatio = null;
        private Nullable<double> marketDif = null;
        private Nullable<double> _strategyCoefficient = null;

        // This sequentially controls the number of virtual exec reports generated on this ticker.
        // The objective is to be able to send virtual execution reports corresponding to the same shares received
        // by the order provider and with the same ClOrdID, but with different ExecQty.
        private long virtualOrderID;

        /// <summary>
        /// The flags from here down to allOrderIDs are copied, compared in Equals and printed in
        /// ToString.
        /// </summary>
        private bool shortLeg = false;

        private bool isFake = false;

        private bool outOfLimPrice = false;

        // true when order is out of limit price either based on TWAP M5 or CPO.
        private bool outOfLimPriceLTMPV = false;

        private float shortVol;
        private float shortPrice;

        // Flag indicating if all order IDs are sent or partial.
        private bool allOrderIDs;

        // Speed level.
        //  0 - Slow
        //  1 - Normal
        //  2 - Fast
        private int virtualOrderSpeed;

        // Priority in which this quote must be checked.
        // Priority = 1 (first quote to be analysed, usually the alpha portfolio orders)
        // Priority = 2 (second to be analysed, usually the optimise portfolio orders)
        // When closing GL and Profile positions, the priority is inverted, in order to optimise time during unconstrained time
        // When the profile is very far positioned, order should come from Optimise first priority.
        private int priority = 1;
        private int subPriority = 1;

        private string robotID;
        private string enteringFirmName;
        private string traderID;

        /// <summary>
        /// DateTime.MinValue means "not set", and ToString omits SendingTime while it has that
        /// value.
        /// </summary>
        private DateTime sendingTime = DateTime.MinValue;

        private string symbol;
        /// <summary>
        /// The sent and confirmed accumulated quantities are int, while orderQty below is long.
        /// </summary>
        private float sentAveragePrice = 0;
        private int sentAccumQty = 0;
        private double confAveragePrice = 0;
        // % Sent
        private double percentSent = 0;
        // NLot = maxranking..    
        private double nLot = 0;
        private double confAccumQtyNManualOrderLVol = 0;
        private int confAccumQty = 0;
        private int lConfAccumQty = 0;
        private int marketAccumQty = 0;
        private int marketIgnoredQty = 0;
        private int lMarketAccumQty;
        private float vwapVariable = 0;
        private float vwapDay = 0;
        private float vwapPeriod = 0;
        private long orderQty = 0;

        /// <summary>
        /// Null whenever the last value given to ErrorDescription was null or whitespace only.
        /// </summary>
        private string errorDescription = null;
        private DateTime errorDescriptionTime = DateTime.MinValue;

        // Order Side
        private Nullable<OrderSide> orderSide = null;

        /// <summary>
        /// Copied and compared like the other scalars, and printed in ToString.
        /// </summary>
        private float bestOffer;
        private bool overReplaced = false;
        /// <summary>
        /// The copy constructor gives a copy its own list instance. Equals does not compare hops,
        /// and ToString does not print them.
        /// </summary>
        private List<Hop> hops = new List<Hop>();

        // Groups Status
        private QuotationGroupStatusTypes groupStatus = QuotationGroupStatusTypes.Open;

        // Stock Status
        private SISecurityStatus stockStatus = SISecurityStatus.Opened;

        // phase of the stock when ending
        private TradingPhase stockphase = TradingPhase.ContinuousTrading;


        /// <summary>
        /// Encodes a FIX field separator into the string.
        /// </summary>
        public const char interFieldSeparator = '\x1';

        /// <summary> 
        /// Default constructor.
        /// </summary>
        public VirtualExecReport()
        {
        }

        /// <summary>
        /// Perform a copy contructor for this class.
        /// </summary>
        /// <param name="other"></param>
        public VirtualExecReport(VirtualExecReport other)
        {
            // Most reference-type members are assigned by reference. The coefficient, fill,
            // exec-ID and hop lists get new List instances, so adding a fill to one report leaves
            // the other unchanged.
            this.traderID = other.traderID;
            // This assignment goes through the setter, so the value is sanitized again. An
            // already-sanitized name has no newline or "=" and no outer spaces, so it passes
            // through unchanged.
            this.EnteringFirmName = other.EnteringFirmName;
            this.robotID = other.robotID;
            // Each new List copies the element references of the source list. The ExecCoef objects
            // themselves stay shared between the two reports.
            this.listExecCoef = new List<ExecCoef>(other.listExecCoef);
            this.lastQtys = new List<double>(other.lastQtys);
            this.lastPrices = new List<double>(other.lastPrices);
            this.execIDs = new List<string>(other.execIDs);
            this.parentExecIDs = new List<string>(other.parentExecIDs);
            this.orderID = other.orderID;
            this.clOrdID = other.clOrdID;
            this.origClOrdID = other.origClOrdID;
            this.financialLim = other.financialLim;
            this.nrRejected = other.nrRejected;
            this.nrCanceled = other.nrCanceled;
            this.nrReplaced = other.nrReplaced;
            this.nrExecuted = other.nrExecuted;
            this.nrOverrun = other.nrOverrun;
            this.symbolIndex = other.symbolIndex;
            this.usedDif = other.usedDif;
            this.usedRatio = other.usedRatio;
            this.usedSigma = other.usedSigma;
            this.execDif = other.execDif;
            this.execDif2 = other.execDif2;
            this.execDif3 = other.execDif3;
            this.execRatio = other.execRatio;
            this.execSigma = other.execSigma;
            this.execDelta = other.execDelta;
            this.execVega = other.execVega;
            this.marketSigma = other.marketSigma;
            this.marketDelta = other.marketDelta;
            this.marketVega = other.marketVega;
            this.marketRatio = other.marketRatio;
            this.marketDif = other.marketDif;
            this._strategyCoefficient = other._strategyCoefficient;
            this.stopRevertOrderClassSM = other.stopRevertOrderClassSM;
            this.wPriceCode = other.wPriceCode;
            this.sPrice = other.sPrice;
            this.l_SPrice = other.l_SPrice;
            this.bL_SPrice = other.bL_SPrice;
            this.s_SPrice = other.s_SPrice;
            this.s2_SPrice = other.s2_SPrice;
            this.s3_SPrice = other.s3_SPrice;
            this.wPrice = other.wPrice;
            this.l_WPrice = other.l_WPrice;
            this.bL_WPrice = other.bL_WPrice;
            this.s_WPrice = other.s_WPrice;
            this.s2_WPrice = other.s2_WPrice;
            this.s3_WPrice = other.s3_WPrice;
            this.virtualOrderID = other.virtualOrderID;
            this.shortLeg = other.shortLeg;
            this.isFake = other.isFake;
            this.outOfLimPrice = other.outOfLimPrice;
            this.outOfLimPriceLTMPV = other.outOfLimPriceLTMPV;
            this.shortVol = other.shortVol;
            this.shortPrice = other.shortPrice;
            this.allOrderIDs = other.allOrderIDs;
            this.virtualOrderSpeed = other.virtualOrderSpeed;
            this.symbol = other.symbol;
            this.sentAveragePrice = other.sentAveragePrice;
            this.sentAccumQty = other.sentAccumQty;
            this.confAveragePrice = other.confAveragePrice;
            this.percentSent = other.percentSent;
            this.nLot = other.nLot;
            this.confAccumQtyNManualOrderLVol = other.confAccumQtyNManualOrderLVol;
            this.confAccumQty = other.confAccumQty;
            // This goes through the property, which is a plain pass-through, so the effect matches
            // a direct field copy.
            this.LConfAccumQty = other.LConfAccumQty;
            this.marketAccumQty = other.marketAccumQty;
            this.marketIgnoredQty = other.marketIgnoredQty;
            this.lMarketAccumQty = other.lMarketAccumQty;
            this.vwapDay = other.vwapDay;
            this.vwapVariable = other.vwapVariable;
            this.vwapPeriod = other.vwapPeriod;
            this.orderQty = other.orderQty;
            this.errorDescription = other.errorDescription;
            this.errorDescriptionTime = other.errorDescriptionTime;
            this.errorCode = other.errorCode;
            this.status = other.status;
            this.status2 = other.status2;
            this.groupStatus = other.groupStatus;
            this.stockStatus = other.stockStatus;
            this.stockphase = other.stockphase;
            this.orderSide = other.orderSide;
            this.overReplaced = other.overReplaced;
            this.bestOffer = other.bestOffer;
            this.inputPrice = other.inputPrice;
            this.priority = other.priority;
            this.subPriority = other.subPriority;
            this.sendingTime = other.sendingTime;
            // Like the other lists, the copy gets a new list that holds the same Hop references.
            this.hops = new List<Hop>(other.hops);

            // The three history lists also get new List instances. Appending a status to the copy
            // leaves the source's history untouched.
            this.pastStatusTimes = new List<DateTime>(other.pastStatusTimes);
            this.pastErrorDescriptions = new List<String>(other.pastErrorDescriptions);
            this.pastStatus = new List<VirtualOrderStatus>(other.pastStatus);
        }

        #region Auxiliari properties

        /// <summary>
        /// The properties below are mostly plain pass-throughs. The lines below note the ones that
        /// lock, compute or sanitize.
        /// </summary>
        public float BestOffer
        {
            get { return bestOffer; }
            set { bestOffer = value; }
        }

        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        public int SubPriority
        {
            get { return subPriority; }
            set { subPriority = value; }
        }

        /// <summary>
        /// The setter stores the caller's list reference, so the caller and this report then share
        /// one list.
        /// </summary>
        public List<ExecCoef> ListExecCoef
        {
            get { return listExecCoef; }
            set { listExecCoef = value; }
        }

        /// <summary>
        /// This returns the live list. Changes made through it bypass both the lock and the
        /// five-entry trim that LastQty applies.
        /// </summary>
        public List<double> LastQtys
        {
            get { return lastQtys; }
            set { lastQtys = value; }
        }

        /// <summary>
        /// Reads and writes of the newest fill quantity both lock on the current lastQtys instance.
        /// A copied report locks on its own list.
        /// </summary>
        public double LastQty
        {
            get
            {
                // Locks on the list instance itself; a copy has its own list and its own lock.
                lock (lastQtys)
                {
                    // An empty list reads as 0, so a report with no fills looks the same as one
                    // whose last fill was 0.
                    if (lastQtys.Count > 0)
                        return lastQtys[lastQtys.Count - 1];
                    else
                        return 0;
                }
            }
            // Setting this property appends a fill and does not overwrite the previous one.
            set
            {
                lock (lastQtys)
                {
                    // notice that i won't report more than 5 lastpQTY/lastPrice
                    lastQtys.Add(value);
                    // For example, when a sixth value is added the count is 6, so RemoveRange(0,
                    // 1) drops the oldest entry and leaves the five newest.
                    if (lastQtys.Count > 5)
                    {
                        lastQtys.RemoveRange(0, lastQtys.Count - 5);
                    }
                }
            }
        }

        /// <summary>
        /// This is the live list, in the same way as LastQtys.
        /// </summary>
        public List<double> LastPrices
        {
            get { return lastPrices; }
            set { lastPrices = value; }
        }

        /// <summary>
        /// Behaves like LastQty for prices: it returns 0 when empty and the newest entry otherwise.
        /// </summary>
        public double LastPrice
        {
            get
            {
                lock (lastPrices)
                {
                    if (lastPrices.Count > 0)
                        return lastPrices[lastPrices.Count - 1];
                    else
                        return 0;
                }
            }
            set
            {
                lock (lastPrices)
                {
                    // notice that i won't report more than 5 lastpQTY/lastPrice
                    lastPrices.Add(value);
                    if (lastPrices.Count > 5)
                    {
                        // For example, a list grown to 6 entries loses its first entry here and
                        // keeps the five newest.
                        lastPrices.RemoveRange(0, lastPrices.Count - 5);
                    }
                }
            }
        }

        /// <summary>
        /// There is no setter, but the returned list is the internal one and can still be changed
        /// by a caller.
        /// </summary>
        public List<string> ParentExecIDs
        {
            get { return parentExecIDs; }
        }

        /// <summary>
        /// Returns null rather than 0 when no parent exec ID has been recorded.
        /// </summary>
        public string ParentExecID
        {
            get
            {
                lock (parentExecIDs)
                {
                    if (parentExecIDs.Count > 0)
                        return parentExecIDs[parentExecIDs.Count - 1];
                    else
                        return null;
                }
            }
            set
            {
                lock (parentExecIDs)
                {
                    // notice that i won't report more than 5 ExecIDs
                    parentExecIDs.Add(value);
                    // Adding a null is allowed, and afterwards the getter returns that null as the
                    // newest parent exec ID.
                    if (parentExecIDs.Count > 5)
                    {
                        parentExecIDs.RemoveRange(0, parentExecIDs.Count - 5);
                    }
                }
            }
        }

        /// <summary>
        /// The internal exec ID list is returned directly.
        /// </summary>
        public List<string> ExecIDs
        {
            get { return execIDs; }
        }

        /// <summary>
        /// The newest exec ID, or null when none has been set. Equals and ToString rely on this
        /// value.
        /// </summary>
        public string ExecID
        {
            get
            {
                lock (execIDs)
                {
                    if (execIDs.Count > 0)
                        return execIDs[execIDs.Count - 1];
                    else
                        return null;
                }
            }
            set
            {
                lock (execIDs)
                {
                    // notice that i won't report more than 5 ExecIDs
                    execIDs.Add(value);
                    // A sixth exec ID pushes out the oldest, so at most five remain.
                    if (execIDs.Count > 5)
                    {
                        execIDs.RemoveRange(0, execIDs.Count - 5);
                    }
                }
            }
        }

        public string OrderID
        {
            get { return orderID; }
            set { orderID = value; }
        }

        public string ClOrdID
        {
            get { return clOrdID; }
            set { clOrdID = value; }
        }

        public string OrigClOrdID
        {
            get { return origClOrdID; }
            set { origClOrdID = value; }
        }

        /// <summary>
        /// Holds NaN until it is set, in the same way as the S- and W-price fields.
        /// </summary>
        public float InputPrice
        {
            get { return inputPrice; }
            set { inputPrice = value; }
        }

        public float FinancialLim
        {
            get { return financialLim; }
            set { financialLim = value; }
        }

        public bool OverReplaced
        {
            get { return overReplaced; }
            set { overReplaced = value; }
        }

        public long NrRejected
        {
            get { return nrRejected; }
            set { nrRejected = value; }
        }

        public long NrCanceled
        {
            get { return nrCanceled; }
            set { nrCanceled = value; }
        }

        public long NrReplaced
        {
            get { return nrReplaced; }
            set { nrReplaced = value; }
        }

        public long NrExecuted
        {
            get { return nrExecuted; }
            set { nrExecuted = value; }
        }

        public long NrOverrun
        {
            get { return nrOverrun; }
            set { nrOverrun = value; }
        }

        public int SymbolIndex
        {
            get { return symbolIndex; }
            set { symbolIndex = value; }
        }

        /// <summary>
        /// Derived on each read and never stored. For example, 2 canceled, 3 executed and 1
        /// rejected give NrSent = 6, whatever NrReplaced and NrOverrun hold.
        /// </summary>
        public long NrSent
        {
            get { return nrCanceled + nrExecuted + nrRejected; }
        }

        public Nullable<float> UsedDif
        {
            get { return usedDif; }
            set { usedDif = value; }
        }

        public Nullable<float> UsedRatio
        {
            get { return this.usedRatio; }
            set { usedRatio = value; }
        }

        public Nullable<float> UsedSigma
        {
            get { return usedSigma; }
            set { usedSigma = value; }
        }

        public Nullable<double> ExecDif
        {
            get { return execDif; }
            set { execDif = value; }
        }

        public Nullable<double> ExecDif2
        {
            get { return execDif2; }
            set { execDif2 = value; }
        }

        public Nullable<double> ExecDif3
        {
            get { return execDif3; }
            set { execDif3 = value; }
        }

        public Nullable<float> ExecRatio
        {
            get { return execRatio; }
            set { execRatio = value; }
        }

        public Nullable<float> ExecSigma
        {
            get { return execSigma; }
            set { execSigma = value; }
        }

        public Nullable<float> ExecDelta
        {
            get { return execDelta; }
            set { execDelta = value; }
        }

        public Nullable<float> ExecVega
        {
            get { return execVega; }
            set { execVega = value; }
        }

        public Nullable<float> MarketSigma
        {
            get { return marketSigma; }
            set { marketSigma = value; }
        }

        public Nullable<float> MarketDelta
        {
            get { return marketDelta; }
            set { marketDelta = value; }
        }

        public Nullable<float> MarketVega
        {
            get { return marketVega; }
            set { marketVega = value; }
        }

        public Nullable<float> MarketRatio
        {
            get { return marketRatio; }
            set { marketRatio = value; }
        }

        public Nullable<double> MarketDif
        {
            get { return marketDif; }
            set { marketDif = value; }
        }

        public int VirtualOrderSpeed
        {
            get { return virtualOrderSpeed; }
            set { virtualOrderSpeed = value; }
        }

        /// <summary>
        /// Null or whitespace-only input stores null. Any other value has each Environment.NewLine
        /// replaced with " - ", each "=" with "::" and each separator character with '_', and the
        /// value is not trimmed.
        /// </summary>
        public string TraderID
        {
            get { return traderID; }
            set
            {
                // For example, "desk=A" is stored as "desk::A", and "   " is stored as null.
                if ((value != null) && (value.Trim().Length > 0))
                {
                    // Eliminates "="
                    this.traderID = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace(interFieldSeparator, '_');
                }
                else
                {
                    this.traderID = null;
                }
            }
        }

        /// <summary>
        /// This sanitizer differs from the TraderID one: newlines and "=" both become a single
        /// space, the result is trimmed, and the separator character is left as it is.
        /// </summary>
        public string EnteringFirmName
        {
            get { return enteringFirmName; }
            set
            {
                if ((value != null) && (value.Trim().Length > 0))
                {
                    // Eliminates "="
                    this.enteringFirmName = value.Replace(Environment.NewLine, " ").Replace("=", " ").Trim();
                }
                else
                {
                    this.enteringFirmName = null;
                }
            }
        }

        /// <summary>
        /// Uses the same rewriting as TraderID: newline becomes " - ", "=" becomes "::", the
        /// separator becomes '_', and null or blank input stores null.
        /// </summary>
        public string RobotID
        {
            get { return robotID; }
            set
            {
                if ((value != null) && (value.Trim().Length > 0))
                {
                    // Eliminates "="
                    this.robotID = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace(interFieldSeparator, '_');
                }
                else
                {
                    this.robotID = null;
                }
            }
        }

        /// <summary>
        /// A plain counter value set by callers. Per the field's comment, it tells apart reports
        /// that share a ClOrdID.
        /// </summary>
        public long VirtualOrderID
        {
            get { return virtualOrderID; }
            set { virtualOrderID = value; }
        }

        public bool AllOrderIDs
        {
            get { return allOrderIDs; }
            set { allOrderIDs = value; }
        }

        public bool ShortLeg
        {
            get { return shortLeg; }
            set { shortLeg = value; }
        }


        public bool IsFake
        {
            get { return isFake; }
            set { isFake = value; }
        }

        public bool OutOfLimPrice
        {
            get { return outOfLimPrice; }
            set { outOfLimPrice = value; }
        }

        public bool OutOfLimPriceLTMPV
        {
            get { return outOfLimPriceLTMPV; }
            set { outOfLimPriceLTMPV = value; }
        }



        public float ShortVol
        {
            get { return shortVol; }
            set { shortVol = value; }
        }

        public float ShortPrice
        {
            get { return shortPrice; }
            set { shortPrice = value; }
        }

        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        public float SentAveragePrice
        {
            get { return sentAveragePrice; }
            set { sentAveragePrice = value; }
        }

        public int SentAccumQty
        {
            get { return sentAccumQty; }
            set { sentAccumQty = value; }
        }

        public double ConfAveragePrice
        {
            get { return confAveragePrice; }
            set { confAveragePrice = value; }
        }

        public double PercentSent
        {
            get { return percentSent; }
            set { percentSent = value; }
        }

        public double NLot
        {
            get { return nLot; }
            set { nLot = value; }
        }

        public double ConfAccumQtyNManualOrderLVol
        {
            get { return confAccumQtyNManualOrderLVol; }
            set { confAccumQtyNManualOrderLVol = value; }
        }

        public int ConfAccumQty
        {
            get { return confAccumQty; }
            set { confAccumQty = value; }
        }

        public int LConfAccumQty
        {
            get { return lConfAccumQty; }
            set { lConfAccumQty = value; }
        }

        public int MarketAccumQty
        {
            get { return marketAccumQty; }
            set { marketAccumQty = value; }
        }

        public int MarketIgnoredQty
        {
            get { return marketIgnoredQty; }
            set { marketIgnoredQty = value; }
        }

        public int LMarketAccumQty
        {
            get { return lMarketAccumQty; }
            set { lMarketAccumQty = value; }
        }

        public float VwapVariable
        {
            get { return vwapVariable; }
            set { vwapVariable = value; }
        }

        public float VWAPDay
        {
            get { return vwapDay; }
            set { vwapDay = value; }
        }

        public float VWAPPeriod
        {
            get { return vwapPeriod; }
            set { vwapPeriod = value; }
        }

        /// <summary>
        /// Setting Status does not add anything to pastStatus, pastStatusTimes or
        /// pastErrorDescriptions. Callers fill those lists themselves.
        /// </summary>
        public VirtualOrderStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public VirtualOrderStatus Status2
        {
            get { return status2; }
            set { status2 = value; }
        }

        public Nullable<OrderSide> OrderSide
        {
            get { return orderSide; }
            set { orderSide = value; }
        }

        public ErrorCodes ErrorCode
        {
            get
            {
                return this.errorCode;
            }
            set
            {
                this.errorCode = value;
            }
        }

        /// <summary>
        /// Null or blank input stores null. Other input is rewritten like TraderID and then
        /// trimmed, and only after trimming is the length checked.
        /// </summary>
        public string ErrorDescription
        {
            get
            {
                return errorDescription;
            }
            set
            {
                if ((value != null) && (value.Trim().Length > 0))
                {
                    // Eliminates "="
                    this.errorDescription = value.Replace(Environment.NewLine, " - ").Replace("=", "::").Replace(interFieldSeparator, '_').Trim();
                    // For example, a 620-character message keeps only its first 500 characters
                    // after the rewrite and trim.
                    if (this.errorDescription.Length > 500)
                        //i CAN TRUNCATE it safely since it's used in the ToString method
                        this.errorDescription = errorDescription.Substring(0, 500);
                }
                else
                {
                    this.errorDescription = null;
                }
            }
        }

        public long OrderQty
        {
            get { return orderQty; }
            set { orderQty = value; }
        }

        public QuotationGroupStatusTypes GroupStatus
        {
            get { return this.groupStatus; }
            set { this.groupStatus = value; }
        }

        public SISecurityStatus StockStatus
        {
            get { return this.stockStatus; }
            set { this.stockStatus = value; }
        }

        public TradingPhase Stockphase
        {
            get { return this.stockphase; }
            set { this.stockphase = value; }
        }

        public Nullable<double> StrategyCoefficient
        {
            get { return this._strategyCoefficient; }
            set { this._strategyCoefficient = value; }
        }

        /// <summary>
        /// The setter stores the caller's list reference directly.
        /// </summary>
        public List<Hop> Hops
        {
            get { return this.hops; }
            set { this.hops = value; }
        }

        public DateTime SendingTime
        {
            get { return sendingTime; }
            set { sendingTime = value; }
        }

        public DateTime ErrorDescriptionTime
        {
            get { return errorDescriptionTime; }
            set { errorDescriptionTime = value; }
        }

        /// <summary>
        /// These setters replace whole lists. ToString lines the three lists up by index, so
        /// replacing one list alone shifts how events are paired.
        /// </summary>
        public List<DateTime> PastStatusTimes
        {
            get { return pastStatusTimes; }
            set { pastStatusTimes = value; }
        }

        public List<string> PastErrorDescriptions
        {
            get { return pastErrorDescriptions; }
            set { pastErrorDescriptions = value; }
        }

        public List<VirtualOrderStatus> PastStatus
        {
            get { return pastStatus; }
            set { pastStatus = value; }
        }

        #endregion

        /// <summary>
        /// Generates a string with the contents of this object. Used for debugging purposes.
        /// </summary>
        /// <returns>The string representation of the object.</returns>
        public override string ToString()
        {
            // 128 is only the starting capacity. The builder grows as fields are appended.
            StringBuilder t = new StringBuilder(128);

            // Identifiers appear only when they are non-null. Most numeric fields further down
            // appear always.
            if (OrderID != null) t.Append(" BI OrderID=" + OrderID);
            if (ClOrdID != null) t.Append(" ClOrdID=" + ClOrdID);
            if (OrigClOrdID != null) t.Append(" OrigClOrdID=" + OrigClOrdID);

            // Prints the time of day to the millisecond, and skips the value while it is
            // DateTime.MinValue.
            if (this.SendingTime != DateTime.MinValue)
                t.Append(" SendingTime=" + this.SendingTime.ToString("HH:mm:ss.fff"));

            t.Append(" VirtualOrderSpeed=" + this.VirtualOrderSpeed.ToString());
            t.Append(" Priority=" + Priority.ToString() + "/" + SubPriority.ToString());
            if (this.RobotID != null) t.Append(" RobotID=" + this.RobotID);

            if (this.TraderID != null) t.Append(" TraderID=" + this.TraderID);
            if (this.EnteringFirmName != null) t.Append(" EnteringFirmName=" + this.EnteringFirmName);

            t.Append(" VirtualOrderID=" + VirtualOrderID.ToString());
            t.Append(" AllOrderIDs=" + AllOrderIDs.ToString());
            // A null side prints as "<null>" rather than as an empty value.
            t.Append(" Side=" + (this.orderSide.HasValue ? orderSide.Value.ToString() : "<null>"));

            t.Append(" ShortLeg=" + ShortLeg.ToString());
            t.Append(" IsFake=" + IsFake.ToString());
            t.Append(" outOfLimPrice=" + outOfLimPrice.ToString());
            t.Append(" outOfLimPriceLTMPV=" + outOfLimPriceLTMPV.ToString());
            t.Append(" ShortVol=" + ShortVol.ToString());
            t.Append(" ShortPrice=" + ShortPrice.ToString());
            t.Append(" BestOffer=" + BestOffer.ToString());
            // A null symbol appends nothing after "Symbol=".
            t.Append(" Symbol=" + Symbol);

            t.Append(" SentAveragePrice=" + SentAveragePrice.ToString());
            t.Append(" SentAccumQty=" + SentAccumQty.ToString());
            t.Append(" ConfAveragePrice=" + ConfAveragePrice.ToString());
            t.Append(" PercentSent=" + PercentSent.ToString());

            t.Append(" nLot=" + NLot.ToString());
            t.Append(" confAccumQtyNManualOrderLVol" + confAccumQtyNManualOrderLVol.ToString());

            t.Append(" ConfAccumQty=" + ConfAccumQty.ToString());
            t.Append(" LConfAccumQty=" + LConfAccumQty.ToString());

            t.Append(" VWAPDay=" + VWAPDay.ToString());
            t.Append(" VwapVariable=" + VwapVariable.ToString());
            t.Append(" VWAPPeriod=" + VWAPPeriod.ToString());

            t.Append(" Status=" + Status.ToString());
            t.Append(" Status2=" + Status2.ToString());

            // A null description prints as ErrorDescription='' and the quotes remain.
            t.Append(" ErrorDescription='" + ErrorDescription + "'");

            // Appending a DateTime directly uses the current culture's default date and time
            // format.
            if (this.ErrorDescriptionTime != DateTime.MinValue)
            {
                t.Append(" ErrorDescriptionTime=");
                t.Append(this.ErrorDescriptionTime);
            }

            int count = Math.Max(this.pastStatusTimes.Count, Math.Max(this.pastErrorDescriptions.Count, this.pastStatus.Count));

            if (count > 0)
            {
                t.Append(" PastStatus=[");
                for (int i = 0; i < count; ++i)
                {
                    if (i != 0)
                        t.Append(", ");

                    t.Append(i);
                    t.Append(": ");

                    if (this.pastStatus.Count > i)
                    {
                        t.Append(this.pastStatus[i]);
                    }
                    else
                    {
                        t.Append("<none>");
                    }

                    if (this.pastErrorDescriptions.Count > i)
                    {
                        t.Append(" - '");
                        t.Append(this.pastErrorDescriptions[i]);
                        t.Append("'");
                    }

                    if (this.pastStatusTimes.Count > i)
                    {
                        t.Append(" at ");
                        // ToLongTimeString follows the current culture, so this text varies
                        // between machines.
                        t.Append(this.pastStatusTimes[i].ToLongTimeString());
                    }
                }

                t.Append("]");
            }

            if (this.errorCode != ErrorCodes.NoError)
            {
                t.Append(" ErrorCode=");
                t.Append(this.errorCode);
            }


            t.Append(" OrderQty=" + OrderQty.ToString());
            t.Append(" StockStatus=" + StockStatus.ToString());
            t.Append(" GroupStatus=" + GroupStatus.ToString());
            // A null Nullable prints as an empty string, so an unset coefficient appears as
            // "StrategyCoefficient=" with nothing after it.
            t.Append(" StrategyCoefficient=" + StrategyCoefficient.ToString());

            // Unlike StrategyCoefficient and the Used values, the exec and market values are
            // printed only when they are set.
            if (ExecDif != null)
                t.Append(" ExecDif=" + ExecDif.ToString());

            if (ExecDif2 != null)
                t.Append(" ExecDif2=" + ExecDif2.ToString());

            if (ExecDif3 != null)
                t.Append(" ExecDif3=" + ExecDif3.ToString());

            if (ExecSigma != null)
                t.Append(" ExecSigma=" + ExecSigma.ToString());

            if (ExecDelta != null)
                t.Append(" ExecDelta=" + ExecDelta.ToString());

            if (ExecVega != null)
            {
                t.Append(" ExecVega=" + ExecVega.ToString());
            }

            if (ExecRatio != null)
            {
                t.Append(" ExecRatio=" + ExecRatio.ToString());
            }
            if (MarketSigma != null)
            {
                t.Append(" MarketSigma=" + MarketSigma.ToString());
            }
            if (MarketDelta != null)
            {
                t.Append(" MarketDelta=" + MarketDelta.ToString());
            }
            if (MarketVega != null)
            {
                t.Append(" MarketVega=" + MarketVega.ToString());
            }
            if (MarketRatio != null)
            {
                t.Append(" MarketRatio=" + MarketRatio.ToString());
            }
            if (MarketDif != null)
            {
                t.Append(" MarketDif=" + MarketDif.ToString());
            }
            t.Append(" MarketAccumQty=" + MarketAccumQty.ToString());
            t.Append(" LMarketAccumQty=" + LMarketAccumQty.ToString());
            t.Append(" MarketIgnoredQty=" + marketIgnoredQty);

            // These reads go through the locking properties, so each one briefly takes its list's
            // lock.
            if (ExecID != null) t.Append(" ExecID=" + ExecID);
            if (ParentExecID != null) t.Append(" ParentExecID=" + ParentExecID);

            t.Append(" LastQty=" + LastQty.ToString());
            t.Append(" LastPrice=" + LastPrice.ToString());

            // These are printed without a null check, so an unset value shows as an empty text
            // after "=".
            t.Append(" UsedDif=" + UsedDif.ToString());
            t.Append(" UsedSigma=" + UsedSigma.ToString());
            t.Append(" UsedRatio=" + UsedRatio.ToString());

            t.Append(" NrSent=" + NrSent.ToString());
            t.Append(" NrExecuted=" + NrExecuted.ToString());
            t.Append(" NrCanceled=" + NrCanceled.ToString());
            t.Append(" NrRejected=" + NrRejected.ToString());
            t.Append(" NrReplaced=" + NrReplaced.ToString());
            t.Append(" NrOverrun=" + NrOverrun.ToString());
            t.Append(" SymbolIndex=" + SymbolIndex.ToString());
            t.Append(" OverReplaced=" + OverReplaced.ToString());

            t.Append(" FinancialLim=" + FinancialLim.ToString());

            // A NaN input price is left out entirely rather than printed as "NaN".
            if (!float.IsNaN(InputPrice))
                t.Append(" InputPrice=" + InputPrice.ToString());

            // For example, coefficients (100, 0.5) and (200, 1) print as "[100/0.5 200/1]", and an
            // empty list prints as "[]".
            t.Append(" ExecQuant/ExecCoef=[");

            for (int i = 0; i < ListExecCoef.Count; ++i)
            {
                if (i != 0)
                    t.Append(' ');

                t.Append(ListExecCoef[i].Quant);
                t.Append("/");
                t.Append(ListExecCoef[i].Coef);
            }

            t.Append("]");

            return t.ToString();
        }

        /// <summary>
        /// Compares the two reports field by field and returns false at the first difference found.
        /// </summary>
        public bool Equals(VirtualExecReport o)
        {
            // Only the newest exec ID takes part in this check, not the full five-entry window.
            if (this.ExecID != o.ExecID) return false;

            // Different counts end the check early. Equal counts are then compared pairwise, in
            // order, using ExecCoef.Equals.
            if (listExecCoef.Count != o.listExecCoef.Count) return false;

            for (int i = 0; i < listExecCoef.Count; ++i)
            {
                ExecCoef tmpCoef = listExecCoef[i];

                if (!tmpCoef.Equals(o.listExecCoef[i])) return false;
            }
            // Only the newest quantity and price are compared, so two reports with different older
            // fills but the same last fill pass this step.
            if (LastQty != o.LastQty) return false;
            if (LastPrice != o.LastPrice) return false;

            if (this.orderID != o.orderID) return false;
            if (this.clOrdID != o.clOrdID) return false;
            if (this.bestOffer != o.bestOffer) return false;
            if (this.origClOrdID != o.origClOrdID) return false;
            if (this.financialLim != o.financialLim) return false;
            if (this.nrRejected != o.nrRejected) return false;
            if (this.nrCanceled != o.nrCanceled) return false;
            if (this.nrReplaced != o.nrReplaced) return false;
            if (this.nrExecuted != o.nrExecuted) return false;
            if (this.nrOverrun != o.nrOverrun) return false;

            // Nullable comparison here treats two nulls as equal and a null against any value as
            // unequal.
            if (this.usedDif != o.usedDif) return false;
            if (this.usedRatio != o.usedRatio) return false;
            if (this.usedSigma != o.usedSigma) return false;

            if (this.execDif != o.execDif) return false;
            if (this.execDif2 != o.execDif2) return false;
            if (this.execDif3 != o.execDif3) return false;
            if (this.execRatio != o.execRatio) return false;
            if (this.execSigma != o.execSigma) return false;
            if (this.execDelta != o.execDelta) return false;
            if (this.execVega != o.execVega) return false;

            if (this.marketSigma != o.marketSigma) return false;
            if (this.marketDelta != o.marketDelta) return false;
            if (this.marketVega != o.marketVega) return false;
            if (this.marketRatio != o.marketRatio) return false;
            if (this.marketDif != o.marketDif) return false;
            if (this._strategyCoefficient != o._strategyCoefficient) return false;

            // String comparison with != compares by value, so two separate strings with the same
            // text count as equal.
            if (this.robotID != o.robotID) return false;
            // Because the setters have already sanitized these values, "a=b" and "a::b" given to
            // TraderID end up equal.
            if (this.TraderID != o.TraderID) return false;
            if (this.EnteringFirmName != o.EnteringFirmName) return false;

            if (this.virtualOrderID != o.virtualOrderID) return false;
            if (this.shortLeg != o.shortLeg) return false;
            if (this.IsFake != o.IsFake) return false;
            if (this.outOfLimPrice != o.outOfLimPrice) return false;
            if (this.outOfLimPriceLTMPV != o.outOfLimPriceLTMPV) return false;
            if (this.shortVol != o.shortVol) return false;
            if (this.shortPrice != o.shortPrice) return false;
            if (this.allOrderIDs != o.allOrderIDs) return false;
            if (this.virtualOrderSpeed != o.virtualOrderSpeed) return false;
            if (this.symbol != o.symbol) return false;
            if (this.sentAveragePrice != o.sentAveragePrice) return false;
            if (this.sentAccumQty != o.sentAccumQty) return false;
            if (this.confAveragePrice != o.confAveragePrice) return false;
            if (this.PercentSent != o.PercentSent) return false;
            if (this.NLot != o.NLot) return false;
            if (this.confAccumQtyNManualOrderLVol != o.confAccumQtyNManualOrderLVol) return false;
            if (this.confAccumQty != o.confAccumQty) return false;
            if (this.LConfAccumQty != o.LConfAccumQty) return false;
            if (this.marketAccumQty != o.marketAccumQty) return false;
            if (this.marketIgnoredQty != o.marketIgnoredQty) return false;
            if (this.lMarketAccumQty != o.lMarketAccumQty) return false;
            if (this.vwapDay != o.vwapDay) return false;
            if (this.vwapVariable != o.vwapVariable) return false;
            if (this.vwapPeriod != o.vwapPeriod) return false;
            if (this.orderQty != o.orderQty) return false;
            // Only the current statuses are compared. The past-status lists, the error code and
            // the group status take no part.
            if (this.status != o.status) return false;
            if (this.status2 != o.status2) return false;
            if (this.errorDescription != o.errorDescription) return false;
            if (this.stockStatus != o.stockStatus) return false;
            if (this.stockphase != o.stockphase) return false;
            if (this.orderSide != o.orderSide) return false;
            if (this.overReplaced != o.overReplaced) return false;
            if (this.inputPrice != o.inputPrice) return false;

            if (this.priority != o.priority) return false;
            if (this.subPriority != o.subPriority) return false;

            return true;
        }

        /// <summary>
        /// Uses `as` so that a null argument or an object of an unrelated type returns false
        /// instead of throwing. Any other argument goes on to the typed overload.
        /// </summary>
        public override bool Equals(object other)
        {
            VirtualExecReport o = other as VirtualExecReport;

            if (o == null)
                return false;

            return Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
