using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
namespace IxnoZa.Structures
{
    /// / <summary> Stock with all market info (ex: position, quotations) </summary>
    [Serializable]
    public class StockInfo : SecurityInfo
    {
        private long position;									///< Position held for this instrument

        private ExerciseStyle exerciseStyle;

        private bool isNew;                                     ///< Indicates that an instrument was created by security down event.

        private StockInfo newStockInfo;                         ///< Indicates that an instrument updated) by a security down event. 
        // This value is filled on the Dictionary to locate the Updated StockInfo
        private long totalCount = long.MinValue;											///< Total count of shares of this instrument

        private DateTime startOfTradingDay = DateTime.MinValue;									///< Start Time for the Continuous trading,(this is the opening time without consider the auction time )
        private DateTime effectiveEndOfTradingDay = DateTime.MinValue;									///< End Time of the daily trading.
        private DateTime endOfTradingDay = DateTime.MinValue;						///< End Time of the After Market.
        private MarketSegmentEF marketSegment = MarketSegmentEF.Cash;							///< Market Segment for the instrument
        private string uMDFchannel;								///< UMDF channel for this instrument

        private String asset;													///< Underlying available Asset for this instrument

        /// Theorical Quantity of the underlying asset to be used, example: WIN*5 FUT has 5 as TheoricalQty, WDO*1000 has 1000 as TheoricalQty

        private double theoricalQty;

        private int uniqueId;													///< Unique id created by UMDF adapter

        private int quotationForm = 1;							///< Forming of the quotations (For TD Options, this is 2 )
        private double contractMultiplier = 1;				///< Contract Multiplier for the instrument (for TD Options, this is 100 )
        private float pricePercentLimit = 1;							///< The PU price percent limit (for TD Options, this is 30 )
        private float averageSharesPercentLimit;						///< The PU average shares percent limit 
        private float totalSharesPercentLimit;						///< The PU total shares percent limit 

        private String underlyingIndex;						///< Undelying Index symbol for the FUT (example: "WIN" for "WINv06")
        private String underlyingSymbol;						///< Undelying symbol for the OPTION (example: "PETR4" for "PETRE450")
        private String underlyingSymbolBMF;						///< Undelying symbol used on BMF for the OPTION (example: "PETR" for "PETRE450")
        /// <summary>
        /// Always non-null at construction, so ForcedUnderlyings can be appended to without a null
        /// check.
        /// </summary>
        private List<String> forcedUnderlying = new List<String>();				///< Undelying symbol used in the DV adapter (example: "PETR" for "VGBLF@")
        private String quotationGroup;						///< Security group for quotations ("VISTA", "BM&F", "DOLLAR", etc)

        private List<String> legSymbols;
        private List<OrderSide> legSides;                    ///< Security leg sides for spread orders
        private List<float> legRatioQtys;

        private float strikePrice;								///< The option strike price
        private DateTime maturityDate = DateTime.MinValue;									///< The option and future maturity date
        private PutOrCall optionType = PutOrCall.Call;							///< The option type, call or put
        private bool noNegativePrice = true;
        private bool rateDI;
        private bool testrolloveragain;
        private bool rollover;
        private bool noMarketData;
        private String futureShort;
        private String futureLong;

        public StockInfo() { }

        /// <summary>
        /// forcedUnderlying is shared with the source list, not copied, so adding to one instance's
        /// ForcedUnderlyings changes the other; Clone copies it by value instead. Position, trading
        /// hours, leg lists, totalCount and testrolloveragain are not copied here.
        /// </summary>
        public StockInfo(StockInfo other) : base(other)
        {
            asset = other.asset;
            theoricalQty = other.theoricalQty;
            uniqueId = other.uniqueId;
            marketSegment = other.marketSegment;
            this.ExerciseStyle = other.ExerciseStyle;
            quotationGroup = other.quotationGroup;
            quotationForm = other.quotationForm;
            contractMultiplier = other.contractMultiplier;
            pricePercentLimit = other.pricePercentLimit;
            averageSharesPercentLimit = other.averageSharesPercentLimit;
            totalSharesPercentLimit = other.totalSharesPercentLimit;
            underlyingIndex = other.underlyingIndex;
            underlyingSymbol = other.underlyingSymbol;
            underlyingSymbolBMF = other.underlyingSymbolBMF;
            forcedUnderlying = other.forcedUnderlying;
            strikePrice = other.strikePrice;
            maturityDate = other.maturityDate;
            optionType = other.optionType;
            rateDI = other.rateDI;
            rollover = other.rollover;
            futureShort = other.futureShort;
            futureLong = other.futureLong;
            uMDFchannel = other.uMDFchannel;
            noNegativePrice = other.NoNegativePrice;
            noMarketData = other.noMarketData;
        }

        /// / <summary>
		/// <para>
		/// IxnoZa.Structures.ExerciseStyle.</para>
		/// </summary>
		public ExerciseStyle ExerciseStyle {
			get { return exerciseStyle; }
			set { exerciseStyle = value; }
		}

        /// / <summary>
        /// <para>
        /// Indicates that an instrument was created by security down event.</para>
        /// </summary>
        public bool IsNew
		{
			get { return isNew; }
			set { isNew = value; }
		}
	
        public bool NoNegativePrice
	    {
		    get { return noNegativePrice; }
		    set { noNegativePrice = value; }
	    }
	
        /// / <summary>
		/// <para>
		/// Indicates that instrument updated by a security down event. This value is filled on 
		/// the Dictionary to locate the Updated StockInfo.</para>
		/// </summary>
        public StockInfo NewStockInfo
        {
            get { return newStockInfo; }
            set 
            {
                // Invalid links are ignored silently: self, a target already pointing onward, or a
                // different symbol. This keeps the chain one step long and within one symbol.
                if (value == this)
                {
                    return;
                }
                // A null value throws here; the property cannot be reset to null through the
                // setter.
                if (value.NewStockInfo != null)
                {
                    return;
                }
                if (!value.Symbol.Equals(this.Symbol))
                {
                    return;
                }
                newStockInfo = value;
            }
        }

        /// / <summary>
        /// <para>
        /// Gets or sets Position held for this instrument.</para>
        /// </summary>
        public long Position
	    {
		    get { return position; }
		    set { position = value; }
	    }
	
        /// / <summary>
		/// <para>
		/// Gets or sets Total count of shares of this instrument.</para>
		/// </summary>
        public long TotalCount
        {
            get { return totalCount; }
            set { totalCount = value; }
        }
		
        /// / <summary>
		/// <para>
		/// Gets or sets Start Time for the Continuous trading, (this is the opening time without consider the auction time).</para>
		/// </summary>
        public DateTime StartOfTradingDay
        {
            get { return startOfTradingDay; }
            set { startOfTradingDay = value; }
        }
						
        /// / <summary>
		/// <para>
		/// Gets or sets End Time of the daily trading.</para>
		/// </summary>
        public DateTime EffectiveEndOfTradingDay
        {
            get { return effectiveEndOfTradingDay; }
            set { effectiveEndOfTradingDay = value; }
        }
						
        /// / <summary>
		/// <para>
		/// Gets or sets End Time of the After Market.</para>
		/// </summary>
        public DateTime EndOfTradingDay
        {
            get { return endOfTradingDay; }
            set { endOfTradingDay = value; }
        }
	
	    /// / <summary>
		/// <para>
		/// UMDF channel for this instrument.</para>
		/// </summary>
	    public String UMDFchannel
	    {
		    get { return uMDFchannel; }
		    set { uMDFchannel = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// Underlying available Asset for this instrument.</para>
		/// </summary>
	    public String Asset 
	    {
		    get { return asset; }
		    set { asset = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// Market Segment for the instrument.</para>
		/// </summary>
	    public MarketSegmentEF MarketSegment
	    {
		    get { return marketSegment; }
		    set { marketSegment = value; }
	    }

	    /// / <summary>
		/// <para>
		/// Theorical Quantity of the underlying asset to be used, example: 
		/// WIN*5 FUT has 5 as TheoricalQty, WDO*1000 has 1000 as TheoricalQty.</para>
		/// </summary>
	    public double TheoricalQty 
		{
		    get { return theoricalQty; }
		    set { theoricalQty = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// Unique id created by UMDF adapter.</para>
		/// </summary>
	    public int UniqueId 
		{
		    get { return uniqueId; }
		    set { uniqueId = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// Security group for quotations ("VISTA", "BM&F", "DOLLAR", etc).</para>
		/// </summary>
	    public String QuotationGroup 
		{
		    get { return quotationGroup; }
		    set { quotationGroup = value; }
	    }

	    /// / <summary>
		/// <para>
		/// Forming of the quotations (For TD Options, this is 2 ).</para>
		/// </summary>
	    public int QuotationForm
	    {
		    get { return quotationForm; }
		    set { quotationForm = value; }
	    }
       
      
        /// / <summary>
		/// <para>
		/// Contract Multiplier for the instrument (for TD Options, this is 100).</para>
		/// </summary>
	    public double ContractMultiplier
	    {
		    get { return contractMultiplier; }
		    set { contractMultiplier = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// The PU price percent limit (for TD Options, this is 30 ).</para>
		/// </summary>
	    public float PricePercentLimit
	    {
		    get { return pricePercentLimit; }
		    set { pricePercentLimit = value; }
	    }
	
	    public float AverageSharesPercentLimit
	    {
		    set { this.averageSharesPercentLimit = value; }
		    get { return this.averageSharesPercentLimit; }
	    }
	
	    public float TotalSharesPercentLimit
	    {
		    set { this.totalSharesPercentLimit = value; }
		    get { return this.totalSharesPercentLimit; }
	    }

	    /// / <summary>
		/// <para>
		///  Undelying Index symbol for the FUT (example: "WIN" for "WIN" ).</para>
		/// </summary>
	    public String UnderlyingIndex
	    {
		    get { return underlyingIndex; }
		    set { underlyingIndex = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// Undelying symbol for the OPTION (example: "PETR4" for "PETRE450").</para>
		/// </summary>
	    public String UnderlyingSymbol
	    {
		    get { return underlyingSymbol; }
		    set { underlyingSymbol = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// Undelying symbol used on BMF for the OPTION (example: "PETR" for "PETRE450").</para>
		/// </summary>
	    public String UnderlyingSymbolBMF
	    {
		    get { return underlyingSymbolBMF; }
		    set { underlyingSymbolBMF = value; }
	    }
	
	    public List<String> ForcedUnderlyings
	    {
		    get { return forcedUnderlying; }
	    }

        /// / <summary>
		/// <para>
		/// Security leg symbols for multileg instruments.</para>
		/// </summary>
	    public List<String> LegSymbols
	    {
		    get { return legSymbols; }
		    set { legSymbols = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// Security leg sides for spread orders.</para>
		/// </summary>
	    public List<OrderSide> LegSides
	    {
		    get { return legSides; }
		    set { legSides = value; }
	    }
	
	    public List<float> LegRatioQtys
	    {
		    get { return legRatioQtys; }
		    set { legRatioQtys = value; }
	    }
        /// / <summary>
		/// <para>
		/// The option strike price.</para>
		/// </summary>
	    public float StrikePrice
	    {
		    get { return strikePrice; }
		    set { strikePrice = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// The option and future maturity date.</para>
		/// </summary>
	    public DateTime MaturityDate
	    {
		    get { return maturityDate; }
		    set { maturityDate = value; }
	    }
	
	    /// / <summary>
		/// <para>
		/// The option type, call or put.</para>
		/// </summary>
	    public PutOrCall OptionType
	    {
		    get { return optionType; }
		    set { optionType = value; }
	    }
		
	    public bool RateDI 
	    {
		    get { return rateDI; }
		    set { rateDI = value; }
	    }
	
	    public bool TestRolloverAgain 
	    {
		    get { return testrolloveragain; }
		    set { testrolloveragain = value; }
	    }
        public bool Rollover
        {
            get { return rollover; }
            set { rollover = value; }
        }
        public bool NoMarketData
        {
            get { return noMarketData; }
            set { noMarketData = value; }
        }
        public String FutureShort
        {
            get { return futureShort; }
            set { futureShort = value; }
        }

        public String FutureLong
        {
            get { return futureLong; }
            set { futureLong = value; }
        }

        /// / <summary>
        /// <para>
        /// Function to clone StockInfo.</para>
        /// </summary>
        public System.Object Clone()
		{
			StockInfo r = new StockInfo();

			// Runs first so the base fields, including the trimmed Symbol and normalized
			// SecurityID, are in place before the derived fields are set.
			r.CopyFrom(this);
			r.NoNegativePrice = NoNegativePrice;

			r.Position = Position;

			r.StartOfTradingDay = StartOfTradingDay;
            r.EffectiveEndOfTradingDay = EffectiveEndOfTradingDay;
			r.EndOfTradingDay = EndOfTradingDay;
			r.UMDFchannel = UMDFchannel;
			r.Asset = Asset;
			r.TheoricalQty = TheoricalQty;
			r.UniqueId = UniqueId;
			r.MarketSegment = MarketSegment;
			r.ExerciseStyle = ExerciseStyle;
			r.QuotationGroup = QuotationGroup;
			r.QuotationForm = QuotationForm;
			r.ContractMultiplier = ContractMultiplier;
			r.PricePercentLimit = PricePercentLimit;
			r.AverageSharesPercentLimit = AverageSharesPercentLimit;
			r.TotalSharesPercentLimit = TotalSharesPercentLimit;
			r.UnderlyingIndex = UnderlyingIndex;
			r.UnderlyingSymbol = UnderlyingSymbol;
			r.UnderlyingSymbolBMF = UnderlyingSymbolBMF;
			// The new instance's list starts empty, so AddRange yields an exact copy rather than
			// appending to shared data.
			r.ForcedUnderlyings.AddRange(ForcedUnderlyings);//by value
			r.StrikePrice = StrikePrice;
			r.MaturityDate = MaturityDate;
			r.OptionType = OptionType;
			r.RateDI = RateDI;
			r.Rollover = Rollover;
			r.NoMarketData = NoMarketData;
			r.FutureShort = FutureShort;
			r.FutureLong = FutureLong;

            if (LegSymbols != null && LegSymbols.Count > 0)
            {
                r.LegSymbols = new List<String>(LegSymbols); //by value
            }
            if (LegSides != null && LegSides.Count > 0)
            {
                r.LegSides = new List<OrderSide>(LegSides); //by value
            }
            if (LegRatioQtys != null && LegRatioQtys.Count > 0)
            {
                r.LegRatioQtys = new List<float>(LegRatioQtys); //by value
            }
			
			return r;
		}

		/// <summary>
		/// Checks the derived fields first and then defers to the base comparison; position,
		/// trading hours, totalCount and the leg lists are not part of equality.
		/// </summary>
		public override bool Equals(Object other)
		{
			StockInfo o = other as StockInfo;
			if (o == null)
			{
				return false;
			}

			if (this.asset != o.asset)
			{
				return false;
			}
			if (this.theoricalQty != o.theoricalQty)
			{
				return false;
			}
			if (this.uniqueId != o.uniqueId)
			{
				return false;
			}

			if (this.marketSegment != o.marketSegment)
			{
				return false;
			}
			if (this.ExerciseStyle != o.ExerciseStyle)
			{
				return false;
			}
			if (this.quotationGroup != o.quotationGroup)
			{
				return false;
			}
			if (this.quotationForm != o.quotationForm)
			{
				return false;
			}
			if (this.contractMultiplier != o.contractMultiplier)
			{
				return false;
			}
			if (this.pricePercentLimit != o.pricePercentLimit)
			{
				return false;
			}
			if(this.averageSharesPercentLimit != o.averageSharesPercentLimit) {
				return false;
			}
			if(this.totalSharesPercentLimit != o.totalSharesPercentLimit) {
				return false;
			}

			if (this.underlyingIndex != o.underlyingIndex)
			{
				return false;
			}

			if (this.underlyingSymbol != o.underlyingSymbol)
			{
				return false;
			}
			if (this.underlyingSymbolBMF != o.underlyingSymbolBMF)
			{
				return false;
			}
			// Order matters: the same underlyings in a different order make the instances unequal.
			if(this.forcedUnderlying.Count != o.forcedUnderlying.Count) {
				return false;
			}
			for	(int i =0; i< forcedUnderlying.Count; i++) {
				if (this.forcedUnderlying[i] != o.forcedUnderlying[i])
				{
					return false;
				}
			}
			
			if (this.strikePrice != o.strikePrice)
			{
				return false;
			}
			if (this.maturityDate != o.maturityDate)
			{
				return false;
			}
			if (this.optionType != o.optionType)
			{
				return false;
			}
			if (this.rateDI != o.rateDI)
			{
				return false;
			}

			if (this.Currency != o.Currency)
            {
                return false;
            }

			if (this.rollover != o.rollover)
            {
                return false;
            }
            if (this.futureShort != o.futureShort)
            {
                return false;
            }
            if (this.futureLong != o.futureLong)
            {
                return false;
            }

            if (this.uMDFchannel != o.uMDFchannel)
			{
				return false;
			}
			
			if (this.noNegativePrice != o.noNegativePrice)
			{
				return false;
			}
			if (this.noMarketData != o.noMarketData)
			{
				return false;
			}


			// The base check repeats the type test, so equality holds only between two StockInfo
			// instances.
			return base.Equals(other);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

        /// / <summary>
        /// <para>
        /// Provides a human readable representation of StockInfo.</para>
        /// </summary>
        public override String ToString()
		{
			// Most fields are printed only when they differ from their defaults, such as round lot
			// 100, quotation form 1 or tick denominator 2, to keep log lines short.
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			sb.Append(base.ToString());
            sb.Append(" Position=" + this.Position);
			if ((MarketSegment == MarketSegmentEF.Options)
				|| (MarketSegment == MarketSegmentEF.FOptions))
			{
				sb.Append(" OptionType=" + this.OptionType);
			}
			else
			{
				// For non-option segments the text "Option=null" is written, but OptionType may
				// still be printed later when it is not Call.
				sb.Append(" Option=null");
			}
			sb.Append(" ExerciseStyle=" + this.ExerciseStyle);
			if (TheoricalQty > 0.0f)
			{
				sb.Append(" TheoricalQty=" + this.TheoricalQty);
			}
            if (SecurityID != _Unknown)
            {
                sb.Append(" SecurityID=" + this.SecurityID);
            }
            if (SecurityIDSource != _Unknown)
            {
                sb.Append(" SecurityIDSource=" + this.SecurityIDSource);
            }
			if (this.Exchange != IxnoZa.Structures.Exchange.Unknown)
			{
				sb.Append(" Exchange=" + this.Exchange);
			}
			if (!String.IsNullOrEmpty(this.Currency))
			{
				sb.Append(" Currency=" + this.Currency);
			}
			if (this.SecuritySubType != EFSecuritySubType.Unknown)
			{
				sb.Append(" SecuritySubType=" + this.SecuritySubType);
			}
			if (this.Product != SecurityProduct.Unknown)
			{
				sb.Append(" Product=" + this.Product);
			}
			if (this.Commodity != IxnoZa.Structures.Commodity.UNKNOWN)
			{
				sb.Append(" Commodity=" + this.Commodity);
			}
			sb.Append(" MarketSegment=" + this.MarketSegment);
			if (MarketSegmentID != 0)
			{
				sb.Append(" MarketSegmentID=" + this.MarketSegmentID);
			}
			if (QuotationGroup != null)
			{
				sb.Append(" QuotationGroup=" + this.QuotationGroup);
			}
			if (RoundLot != 100)
			{
				sb.Append(" RoundLot=" + this.RoundLot);
			}
			if (MinQuantity > 0)
			{
				sb.Append(" MinQuantity=" + this.MinQuantity);
			}
            if (MaxOrderQty > 0)
            {
                sb.Append(" MaxOrderQty=" + this.MaxOrderQty);
            }
			if (QuotationForm != 1)
			{
				sb.Append(" QuotationForm=" + this.QuotationForm);
			}
			sb.Append(" ContractMultiplier=" + this.ContractMultiplier);
			if (PricePercentLimit != 1.0f)
			{
				sb.Append(" PricePercentLimit=" + this.PricePercentLimit);
			}
			if(AverageSharesPercentLimit != 0.0f) {
				sb.Append(" AverageSharesPercentLimit=" + AverageSharesPercentLimit);
			}
			if(TotalSharesPercentLimit != 0.0f) {
				sb.Append(" TotalSharesPercentLimit=" + TotalSharesPercentLimit);
			}
			sb.Append(" MinPriceIncrement=" + this.MinPriceIncrement);
			if (TickSizeDenominator != 2)
			{
				sb.Append(" TickSizeDenominator=" + this.TickSizeDenominator);
			}
			sb.Append(" NoNegativePrice=" + this.NoNegativePrice);
			if (NoMarketData )
			{
				sb.Append(" NoMarketData=" + NoMarketData);
			}
			if (UnderlyingSymbol != null)
			{
				sb.Append(" UnderlyingSymbol=" + this.UnderlyingSymbol);
			}
			if (UnderlyingSymbolBMF != null)
			{
				sb.Append(" UnderlyingSymbolBMF=" + this.UnderlyingSymbolBMF);
			}
			foreach(String value in this.ForcedUnderlyings) {
				sb.Append(" ForcedUnderlyingSymbol=" + value);
			}
			if (UnderlyingIndex != null)
			{
				sb.Append(" UnderlyingIndex=" + this.UnderlyingIndex);
			}
			if (UMDFchannel != null)
			{
				sb.Append(" UMDFchannel=" + this.UMDFchannel);
			}
			if (StrikePrice != 0.0f)
			{
				sb.Append(" StrikePrice=" + this.StrikePrice);
			}
			if (MaturityDate != DateTime.MinValue)
			{
				sb.Append(" MaturityDate=" + this.MaturityDate);
			}
			if (this.OptionType != PutOrCall.Call)
			{
				sb.Append(" OptionType=" + this.OptionType);
			}
			sb.Append(" RateDI=" + this.RateDI);
			// FutureShort and FutureLong are shown only for rollover instruments, even when set
			// otherwise.
			if (this.Rollover)
			{
				sb.Append(" Rollover=" + this.Rollover);
                if (this.FutureShort != null) 
                {
					sb.Append(" FutureShort=" + this.FutureShort.ToString());
                }
                if (this.FutureLong != null)
                {
					sb.Append(" FutureLong=" + this.FutureLong.ToString());
				}
			}
			
			if (Asset != null)
			{
				sb.Append(" Asset=" + Asset);
			}
	
			// Invariant culture keeps timestamps in a stable format regardless of machine locale.
			sb.Append(" StartOfTradingDay=" + StartOfTradingDay.ToString(CultureInfo.InvariantCulture));
			sb.Append(" EffectiveEndOfTradingDay=" + EffectiveEndOfTradingDay.ToString(CultureInfo.InvariantCulture));
			sb.Append(" EndOfTradingDay=" + EndOfTradingDay.ToString(CultureInfo.InvariantCulture));
			if (totalCount != long.MinValue)
			{
				sb.Append(" TotalCount=" + totalCount.ToString(CultureInfo.InvariantCulture));
			}


			if (LegSymbols != null && LegSymbols.Count > 0)
			{
				foreach (string sym in this.LegSymbols)
				{
					sb.Append(" LegSymbol=" + sym);
				}
			}

			if (LegSides != null && LegSides.Count > 0)
			{
				foreach (OrderSide side in this.LegSides)
				{
					sb.Append(" LegSide=" + side.ToString());
				}
			}

			if (LegRatioQtys != null && LegRatioQtys.Count > 0)
			{
				foreach (float qty in this.LegRatioQtys)
				{
					sb.Append(" LegRatioQty=" + qty.ToString());
				}
			}
            sb.Append("] ");
			return sb.ToString();
		}
    }
}
